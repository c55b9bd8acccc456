/*
 * Renders an email, given either as an Aspose MailMessage or as a MapiMessage, to a PDF by way of
 * a temporary HTML file. Each CreatePDFFromHTMLFile overload builds an HTML header block (sender,
 * sent time, recipients, subject, attachment names), saves the message as HTML under tempPath with
 * a random hex name, and prepends the header bytes to that file. It then runs wkhtmltopdf on the
 * file, waits for it to finish and deletes the HTML. GetReciepent formats the recipient lists,
 * GetFormNumber supplies the file names, and prepend with Combine does the byte-level join.
 * tempPath is shared state: if it is empty, the first conversion fills it with the system temp
 * folder.
 */
using System.IO;
using System.Linq;
using Aspose.Email.Mapi;
using Aspose.Email;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace SyreNor
{
    public class PDFCreator
    {
        /// <summary>
        /// Backing field for tempPath; it stays null until it is set or until the first conversion
        /// fills it.
        /// </summary>
        string _tempPath;

        public string tempPath
        {
            get { return _tempPath; }
            set { _tempPath = value; }
        }

        /// <summary>
        /// Folds the 16 GUID bytes into 32 bits by XORing its four 4-byte words, then writes the
        /// result as uppercase hex without leading zeros, giving 1 to 8 characters. For example,
        /// words 0x1, 0x2, 0x4 and 0x8 XOR to 0xF, which gives "F".
        /// </summary>
        public string GetFormNumber()
        {
            byte[] bytes = Guid.NewGuid().ToByteArray();
            uint value = BitConverter.ToUInt32(bytes, 0) ^
                         BitConverter.ToUInt32(bytes, 4) ^
                         BitConverter.ToUInt32(bytes, 8) ^
                         BitConverter.ToUInt32(bytes, 12);
            return value.ToString("X");
        }

        /// <summary>
        /// Joins recipients of the given type as "Name &amp;lt;address&amp;gt;", or as whichever of
        /// name and address is present, each followed by ";". The angle brackets are already
        /// HTML-escaped because the text goes into the HTML header. A recipient with neither a name
        /// nor an address still adds a bare ";". If enumeration throws, the text built so far is
        /// returned.
        /// </summary>
        public string GetReciepent(MapiMessage message, Aspose.Email.Mapi.MapiRecipientType type)
        {
            string reciepent = "";
            try
            {
                foreach (var rec in message.Recipients)
                {
                    if (rec.RecipientType == type)
                    {
                        if (!string.IsNullOrEmpty(rec.DisplayName) && !string.IsNullOrEmpty(rec.EmailAddress))
                        {
                            reciepent += rec.DisplayName + " &lt;" + rec.EmailAddress + "&gt;";
                        }
                        else if (!string.IsNullOrEmpty(rec.DisplayName))
                        {
                            reciepent += rec.DisplayName;
                        }
                        else if (!string.IsNullOrEmpty(rec.EmailAddress))
                        {
                            reciepent += rec.EmailAddress;
                        }
                        reciepent += ";";
                    }
                }
                // Drops the final separator: two recipients give "A;B;", which becomes "A;B". A
                // single recipient with no name and no address gives ";", whose length is 1, so it
                // is returned as it is.
                if (reciepent.Length > 1)
                {
                    reciepent = reciepent.Substring(0, reciepent.Length - 1);
                }
            }
            catch
            {

            }
            return reciepent;
        }

        /// <summary>
        /// Formats every address in the collection the same way as the MAPI overload, with no type
        /// filter; an empty collection returns "".
        /// </summary>
        public string GetReciepent(MailAddressCollection address)
        {
            string reciepent = "";
            try
            {
                foreach (var rec in address)
                {
                    if (!string.IsNullOrEmpty(rec.DisplayName) && !string.IsNullOrEmpty(rec.Address))
                    {
                        reciepent += rec.DisplayName + " &lt;" + rec.Address + "&gt;";
                    }
                    else if (!string.IsNullOrEmpty(rec.DisplayName))
                    {
                        reciepent += rec.DisplayName;
                    }
                    else if (!string.IsNullOrEmpty(rec.Address))
                    {
                        reciepent += rec.Address;
                    }
                    reciepent += ";";
                }
                if (reciepent.Length > 1)
                {
                    reciepent = reciepent.Substring(0, reciepent.Length - 1);
                }
            }
            catch
            {

            }
            return reciepent;
        }

        public void CreatePDFFromHTMLFile(Aspose.Email.MailMessage message, string FileName)
        {
            try
            {
                // Fills the shared tempPath on first use, so later calls to either overload write
                // into the same folder.
                if (string.IsNullOrEmpty(tempPath))
                {
                    tempPath = System.IO.Path.GetTempPath();
                }
                // Each call draws a new random name from GetFormNumber for its HTML file.
                string htmlPath = System.IO.Path.Combine(tempPath, GetFormNumber() + ".html");
                string strDetails = "<div>";
                // Failures while building the header are swallowed, so the conversion still runs
                // with whatever header text exists; a null From, for example, throws at the first
                // line and leaves just "<div>".
                try
                {
                    strDetails += "<b>From: </b>" + message.From.DisplayName;
                    if (!string.IsNullOrEmpty(message.From.Address))
                    {
                        strDetails += " &lt;" + message.From.Address + "&gt;<br/>" + Environment.NewLine;
                    }
                    else
                    {
                        strDetails += "<br/>" + Environment.NewLine;
                    }

                    strDetails += "<b>Sent: </b>" + message.Date.ToString() + "<br/>" + Environment.NewLine;
                    strDetails += "<b>To: </b>" + GetReciepent(message.To) + "<br/>" + Environment.NewLine;
                    // Cc and Bcc lines are added only when the formatted list is non-empty; each
                    // list is formatted twice, once for the test and once to append.
                    if (!string.IsNullOrEmpty(GetReciepent(message.CC)))
                    {
                        strDetails += "<b>Cc: </b>" + GetReciepent(message.CC) + "<br/>" + Environment.NewLine;
                    }
                    if (!string.IsNullOrEmpty(GetReciepent(message.Bcc)))
                    {
                        strDetails += "<b>Bcc: </b>" + GetReciepent(message.Bcc) + "<br/>" + Environment.NewLine;
                    }
                    strDetails += "<b>Subject: </b>" + message.Subject + "<br/>" + Environment.NewLine;
                    try
                    {
                        if (message.Attachments != null && message.Attachments.Count > 0)
                        {
                            // Each attachment's name is listed in the header, and the attachment
                            // is also saved into tempPath; GetFileName strips any directory part
                            // from the name first.
                            strDetails += "<div><b>Attachments: <b/> <br/>";
                            foreach (var att in message.Attachments)
                            {
                                strDetails += att.Name + "<br/>";
                                string pth = System.IO.Path.Combine(tempPath, System.IO.Path.GetFileName(att.Name));
                                att.Save(pth);
                            }
                            strDetails += "<br/>" + Environment.NewLine;
                        }
                    }
                    catch
                    {

                    }
                }
                catch { }
                // The header always ends with a line break before the body, even when building it
                // failed part-way.
                strDetails += "<br/>" + Environment.NewLine;
                try
                {
                    try
                    {
                        // The body is saved first and the header is prepended afterwards; prepend
                        // runs only when the save produced a file.
                        message.Save(htmlPath, Aspose.Email.SaveOptions.CreateSaveOptions(MailMessageSaveType.HtmlFormat));
                        if (File.Exists(htmlPath))
                        {
                            prepend(strDetails, htmlPath);
                        }
                    }
                    catch
                    {
                        throw;
                    }
                    // wkhtmltopdf is looked up beside the running application; if it is not there,
                    // the bare name is left for the system's process lookup to resolve.
                    string ExePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "wkhtmltopdf.exe");
                    if (!File.Exists(ExePath)) ExePath = "wkhtmltopdf";
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = ExePath;
                    // Shell execution is turned off so that CreateNoWindow takes effect and no
                    // console window appears.
                    startInfo.UseShellExecute = false;
                    startInfo.CreateNoWindow = true;
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    // Both paths are quoted so that spaces in tempPath or in the output name stay
                    // inside one argument each, for example "C:\Temp\A1.html" "C:\Out\mail.pdf".
                    startInfo.Arguments = "\"" + htmlPath + "\" \"" + FileName + "\"";

                    using (Process proc = Process.Start(startInfo))
                    {
                        // Waits for the converter to exit so the HTML file is no longer in use
                        // when it is deleted.
                        proc.WaitForExit();
                    }
                    // Only the HTML file is removed; the attachment files saved into tempPath
                    // remain there.
                    File.Delete(htmlPath);
                }
                catch (Exception ex)
                {
                    // Save and process failures reach the caller, whereas header-building failures
                    // are swallowed.
                    throw;
                }
            }
            catch (Exception exx)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a new array holding first's bytes followed by second's, leaving both inputs
        /// unchanged; for example, {1,2} and {3} give {1,2,3}.
        /// </summary>
        public static byte[] Combine(byte[] first, byte[] second)
        {
            byte[] ret = new byte[first.Length + second.Length];
            Buffer.BlockCopy(first, 0, ret, 0, first.Length);
            Buffer.BlockCopy(second, 0, ret, first.Length, second.Length);
            return ret;
        }

        /// <summary>
        /// Writes the text as UTF-8 bytes in front of the file's existing bytes, so the header sits
        /// ahead of whatever markup the save wrote at the start of the file. An empty file is left
        /// untouched, and any read or write failure is swallowed, so the caller gets no sign of
        /// whether the header was added.
        /// </summary>
        public void prepend(string text, string file)
        {
            try
            {

                byte[] textBuffer = System.Text.Encoding.UTF8.GetBytes(text);
                byte[] bt = File.ReadAllBytes(file);
                if (bt.Count() > 0)
                {
                    File.WriteAllBytes(file, Combine(textBuffer, bt));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs the same pipeline as the MailMessage overload, but takes the sender, delivery time
        /// and recipients from MAPI properties, filtering recipients by MAPI_TO, MAPI_CC and
        /// MAPI_BCC.
        /// </summary>
        public void CreatePDFFromHTMLFile(MapiMessage message, string FileName)
        {
            try
            {
                if (string.IsNullOrEmpty(tempPath))
                {
                    tempPath = System.IO.Path.GetTempPath();
                }
                string htmlPath = System.IO.Path.Combine(tempPath, GetFormNumber() + ".html");
                string strDetails = "<div>";
                try
                {
                    strDetails += "<b>From: </b>" + message.SenderName;
                    if (!string.IsNullOrEmpty(message.SenderEmailAddress))
                    {
                        strDetails += " &lt;" + message.SenderEmailAddress + "&gt;<br/>" + Environment.NewLine;
                    }
                    else
                    {
                        strDetails += "<br/>" + Environment.NewLine;
                    }

                    strDetails += "<b>Sent: </b>" + message.DeliveryTime.ToString() + "<br/>" + Environment.NewLine;
                    strDetails += "<b>To: </b>" + GetReciepent(message, Aspose.Email.Mapi.MapiRecipientType.MAPI_TO) + "<br/>" + Environment.NewLine;
                    if (!string.IsNullOrEmpty(GetReciepent(message, Aspose.Email.Mapi.MapiRecipientType.MAPI_CC)))
                    {
                        strDetails += "<b>Cc: </b>" + GetReciepent(message, Aspose.Email.Mapi.MapiRecipientType.MAPI_CC) + "<br/>" + Environment.NewLine;
                    }
                    if (!string.IsNullOrEmpty(GetReciepent(message, Aspose.Email.Mapi.MapiRecipientType.MAPI_BCC)))
                    {
                        strDetails += "<b>Bcc: </b>" + GetReciepent(message, Aspose.Email.Mapi.MapiRecipientType.MAPI_BCC) + "<br/>" + Environment.NewLine;
                    }
                    strDetails += "<b>Subject: </b>" + message.Subject + "<br/>" + Environment.NewLine;
                    try
                    {
                        if (message.Attachments != null && message.Attachments.Count > 0)
                        {
                            strDetails += "<div><b>Attachments: <b/> <br/>";
                            foreach (var att in message.Attachments)
                            {
                                // MAPI attachments are named and saved by FileName rather than by
                                // Name.
                                strDetails += att.FileName + "<br/>";
                                string pth = System.IO.Path.Combine(tempPath, System.IO.Path.GetFileName(att.FileName));
                                att.Save(pth);
                            }
                            strDetails += "<br/>" + Environment.NewLine;
                        }
                    }
                    catch
                    {

                    }
                }
                catch { }
                strDetails += "<br/>" + Environment.NewLine;
                try
                {
                    try
                    {
                        message.Save(htmlPath, Aspose.Email.SaveOptions.CreateSaveOptions(MailMessageSaveType.HtmlFormat));
                        if (File.Exists(htmlPath))
                        {
                            prepend(strDetails, htmlPath);
                        }
                    }
                    catch
                    {
                        throw;
                    }
                    // Unlike the MailMessage overload, this looks for the executable in the
                    // current working directory rather than beside the application, so the result
                    // depends on the directory the process was started from.
                    string ExePath = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), "wkhtmltopdf.exe");
                    if (!File.Exists(ExePath)) ExePath = "wkhtmltopdf";
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = ExePath;
                    startInfo.UseShellExecute = false;
                    startInfo.CreateNoWindow = true;
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    startInfo.Arguments = "\"" + htmlPath + "\" \"" + FileName + "\"";

                    using (Process proc = Process.Start(startInfo))
                    {
                        proc.WaitForExit();
                    }
                    // This line is reached only after a successful save and run; if the save or
                    // the launch throws, it is skipped.
                    File.Delete(htmlPath);
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            catch (Exception exx)
            {
                throw;
            }
        }
    }
}
