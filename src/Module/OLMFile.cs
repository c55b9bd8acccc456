/*
 * Turns one item XML file, already extracted from an OLM archive by the converter, into an
 * OLMMessageInfo. Both GetMessageDetails overloads build the file's path under the converter's
 * working directory, strip characters that XML 1.0 forbids, write the cleaned text back over the
 * file, load it and pass the root to ParseRootElement. ParseRootElement dispatches each child
 * element by name to the converter or to the shared util, collecting contacts, appointments, tasks
 * and notes into lists. The converter must have extracted the entries before these methods run; a
 * missing file yields an empty result.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using SevenZip;

namespace SyreNor.Module
{
    internal partial class OLMFile
    {
        /// <summary>
        /// Supplies the temp path and the email and contact parsers; set once in the constructor
        /// and never replaced.
        /// </summary>
        private readonly Converters.OlmConverter converter;
        /// <summary>
        /// Parses appointments, tasks and notes for ParseRootElement; one instance per OLMFile.
        /// </summary>
        private readonly SyreNor.Utility.OlmUtil util = new SyreNor.Utility.OlmUtil();

        public OLMFile(Converters.OlmConverter converter)
        {
            this.converter = converter;
        }

        // The folder the converter extracts the archive's entries to.
        private string GetWorkingDirectory()
        {
            // The temp path and the looked-up subfolder are joined, then any trailing separators
            // are trimmed, so callers can append the next segment and get one consistent base
            // whether or not the joined text ended in a separator.
            return (converter.GetTempPath() + CommonMethods.GetValueFromKey(11740)).TrimEnd(Path.DirectorySeparatorChar);
        }

        // Drops the characters that XML 1.0 does not allow, which OLM items may hold.
        private static string CleanXmlContents(string xml)
        {
            // The pattern keeps tab, line feed and carriage return (0x09, 0x0A, 0x0D) and removes
            // the other control characters below 0x20; for example "a\x01b" becomes "ab".
            return System.Text.RegularExpressions.Regex.Replace(xml, "[\\x00-\\x08\\x0B\\x0C\\x0E-\\x1F]", "");
        }

        /// <summary>
        /// Returns an empty OLMMessageInfo when fileName is null, when the file does not exist, or
        /// when any step throws.
        /// </summary>
        public SyreNor.OLMMessageInfo GetMessageDetails(string fileName)
        {

            SyreNor.OLMMessageInfo messageDetails = new SyreNor.OLMMessageInfo();
            if (fileName != null)
            {
                try
                {
                    string xmlContents = string.Empty;
                    // fileName is appended as it is after the looked-up subfolder, so it must be
                    // relative to that folder.
                    string path = this.GetWorkingDirectory() + CommonMethods.GetValueFromKey(11566) + fileName;

                    if (File.Exists(path))
                    {
                        StreamReader sr = new StreamReader(path);
                        xmlContents = sr.ReadToEnd();
                        // Cleaning has to happen before loading, because the XML reader rejects
                        // these characters and Load would throw.
                        xmlContents = CleanXmlContents(xmlContents);
                        // The reader is closed before the rewrite so it no longer holds the file
                        // open.
                        sr.Close();
                        // The cleaned text replaces the file on disk, so later reads of the same
                        // file find it already cleaned; the document is then loaded from the file,
                        // not from the string.
                        File.WriteAllText(path, xmlContents);
                        var doc = System.Xml.Linq.XDocument.Load(path);
                        messageDetails = ParseRootElement(doc.Root);
                    }
                }
                catch (Exception ex)
                {

                }
            }
            return messageDetails;

        }

        /// <summary>
        /// Follows the same steps as the string overload, keyed by the archive entry's FileName,
        /// with a containment check in place of the existence check; a missing file throws inside
        /// the try and so also yields the empty result.
        /// </summary>
        public SyreNor.OLMMessageInfo GetMessageDetails(ArchiveFileInfo file)
        {
            SyreNor.OLMMessageInfo messageDetails = new SyreNor.OLMMessageInfo();
            try
            {
                string xmlContents = string.Empty;
                string path = this.GetWorkingDirectory() + CommonMethods.GetValueFromKey(11566) + file.FileName;
                // When IsInsideFolder reports that the combined path lies outside the extraction
                // subfolder, nothing is read and the empty info is returned.
                if (!Converters.OlmConverter.IsInsideFolder(this.GetWorkingDirectory() + CommonMethods.GetValueFromKey(11566), path))
                    return messageDetails;
                StreamReader sr = new StreamReader(path);
                xmlContents = sr.ReadToEnd();
                xmlContents = CleanXmlContents(xmlContents);
                sr.Close();
                File.WriteAllText(path, xmlContents);
                XmlReader reader = XmlReader.Create(path);
                var doc = System.Xml.Linq.XDocument.Load(reader);
                messageDetails = ParseRootElement(doc.Root);
                reader.Close();
            }
            catch (Exception ex)
            {

            }
            return messageDetails;

        }

        /// <summary>
        /// Walks only the root's direct children. messagetype ends up as the name of the last
        /// recognised child, so a root holding a contact and then a note reports the note's type
        /// while both lists get an entry. MessageInfo is overwritten by each later email child,
        /// whereas contacts, appointments, tasks and notes accumulate. A recognised child with no
        /// sub-elements still sets the type but adds nothing.
        /// </summary>
        public SyreNor.OLMMessageInfo ParseRootElement(XElement rootElement)
        {
            SyreNor.OLMMessageInfo messageDetails = new SyreNor.OLMMessageInfo();
            List<SyreNor.ContactInfoData> contctInfoList = new List<SyreNor.ContactInfoData>();
            List<SyreNor.AppointmentInfoData> appointmentInfoList = new List<SyreNor.AppointmentInfoData>();
            List<SyreNor.TaskInfoData> taskInfoData = new List<SyreNor.TaskInfoData>();
            List<SyreNor.NoteInfoData> noteInfoData = new List<SyreNor.NoteInfoData>();

            foreach (XElement e in rootElement.Elements())
            {
                string elementName = e.Name.ToString();
                if (elementName == CommonMethods.GetValueFromKey(37814))
                {
                    messageDetails.messagetype = CommonMethods.GetValueFromKey(37814);
                    if (e.HasElements)
                        messageDetails.MessageInfo = converter.GetEmailInfo(e);
                }
                else if (elementName == CommonMethods.GetValueFromKey(10492))
                {
                    messageDetails.messagetype = CommonMethods.GetValueFromKey(10492);
                    if (e.HasElements)
                    {
                        contctInfoList.Add(converter.GetContactInfoData(e));
                    }
                }
                else if (elementName == CommonMethods.GetValueFromKey(10530))
                {
                    messageDetails.messagetype = CommonMethods.GetValueFromKey(10530);
                    if (e.HasElements)
                    {
                        appointmentInfoList.Add(util.ParseAppointmentInfo(e));
                    }
                }
                else if (elementName == CommonMethods.GetValueFromKey(10594))
                {
                    messageDetails.messagetype = CommonMethods.GetValueFromKey(10594);
                    if (e.HasElements)
                    {
                        taskInfoData.Add(util.ParseTaskInfo(e));
                    }
                }
                else if (elementName == CommonMethods.GetValueFromKey(27160))
                {
                    messageDetails.messagetype = CommonMethods.GetValueFromKey(27160);
                    if (e.HasElements)
                    {
                        noteInfoData.Add(util.ParseNoteInfo(e));
                    }
                }
                else
                {
                    // An unrecognised child only writes a console message and leaves the result
                    // unchanged.
                    Console.WriteLine(CommonMethods.GetValueFromKey(38492));
                }
            }
            // The four lists are assigned on every call, empty when no matching child exists, so
            // this method never leaves them null.
            messageDetails.ContactInfo = contctInfoList;
            messageDetails.appointmentList = appointmentInfoList;
            messageDetails.taskList = taskInfoData;
            messageDetails.noteList = noteInfoData;
            return messageDetails;

        }
    }
}
