/*
 * Exports the mail items of every source in sourceFileListData into folders under
 * _destinationPath, writing each item in the format chosen by saveAsType. FileType picks one of
 * two paths for all sources: an archive path driven by olmConverter, which walks each source's
 * olmfolderInfo list and reads items from extracted files or straight from archive entries, and an
 * IMAP path that pages through each selected folder with source_imap_client. In both paths each
 * item becomes a MapiMessage, is sorted by message class into contact, calendar, task or
 * plain-message saving, and is named after a running per-folder counter. Progress goes to label1,
 * label2 and progressBar1, through Invoke when off the UI thread. Both paths check the form-level
 * dataExportCancelled flag between folders and between items, and report folder-level failures
 * through NoteNotExported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Clients.Imap;
using Aspose.Email;
using Aspose.Email.Mapi;
using System.Linq;
using SevenZip;
using MRG.Controls.UI;
using Microsoft.Win32;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange;

namespace SyreNor
{
    public partial class SaveData : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs the whole export synchronously and returns nothing. Results are files written to
        /// disk, plus the side effects on form fields such as currentSource, DestinationStoreName,
        /// selectedFolderPath, source_imap_client, FolderList and ph. Most per-item errors are
        /// swallowed. Errors for a whole folder go to NoteNotExported. Anything that escapes those
        /// handlers ends the method with a message box.
        /// </summary>
        private void SaveAllMessage()
        {
            // The outer handler catches everything the inner handlers let through. Once it fires,
            // any sources not yet processed are abandoned, because the source loop sits inside
            // this try.
            try
            {
                // One PDFCreator serves every source and item in this run. It gets tempPath once,
                // here, before any PDF conversion is attempted.
                PDFCreator p = new PDFCreator();
                p.tempPath = tempPath;
                // outPutFolderPath holds the output directory of the folder being processed. Each
                // path assigns it once per folder, and every item file name in that folder is
                // built on it.
                string outPutFolderPath = "";
                // FileType is a form-level value, not a property of the source. Every source in
                // the list therefore takes the same one of the two branches below, and a source
                // that matches neither is skipped without notice.
                foreach (sourceFileList source in sourceFileListData)
                {
                    try
                    {
                        // A fresh ProHandleMethods is stored in ph for each source. The two
                        // convertToPST branches later do nothing when ph is null. Errors from the
                        // constructor or from KillAsposeLic are discarded. If the constructor
                        // throws, ph keeps whatever it held before.
                        ph = new ProHandleMethods();
                        ph.KillAsposeLic();

                    }
                    catch
                    {

                    }
                    // Archive branch. The converter is given this source's folder list, zip file
                    // and the IgnoreMetafile setting before the folder loop below calls
                    // IsExtracted, ExtractSelectedEntries and ReadMessageFromArchive on it.
                    if (FileType == (CommonMethods.GetValueFromKey(11606)))
                    {
                        olmConverter.SetFolderInfo(source.olmfolderInfo);
                        olmConverter.SetZipFile(source.zipfile);
                        olmConverter.SetIgnoreMetafile(IgnoreMetafile);

                        // currentSource is a form field. The folder loop reads
                        // isFolderSelectionOption, FilePath and olmfolderInfo through it rather
                        // than through the loop variable.
                        currentSource = source;
                        if (!(currentSource.isFolderSelectionOption))
                        {
                            // For a single-file source, the store name is the key prefix followed
                            // by the file name with two key-supplied substrings removed. Replace
                            // removes every occurrence, not only a trailing one.
                            string sourcefile = Path.GetFileName(source.FilePath);
                            sourcefile = sourcefile.Replace((CommonMethods.GetValueFromKey(236)), "");

                            sourcefile = sourcefile.Replace((CommonMethods.GetValueFromKey(11624)), "");
                            DestinationStoreName = CommonMethods.GetValueFromKey(11636) + sourcefile;
                        }
                        else
                        {
                            // A folder-selection source has no single file to name the store
                            // after, so it gets one fixed key-supplied name.
                            DestinationStoreName = CommonMethods.GetValueFromKey(11656);
                        }

                        if (currentSource != null)
                        {
                            // Visits every folder of the source in list order. Cancellation stops
                            // the loop before the next folder starts. A folder is exported only if
                            // its tree node ends up checked after the filter step below.
                            foreach (OLMFolderInfo info in currentSource.olmfolderInfo)
                            {
                                if (dataExportCancelled)
                                {
                                    break;
                                }
                                try
                                {
                                    // The FilterFolder result overwrites the node's Checked state,
                                    // so the filter, not the user's earlier tick, decides what is
                                    // exported. If FilterFolder or the node access throws, the
                                    // empty catch keeps the previous Checked value.
                                    bool isfoldertype = FilterFolder(info.TreeNode.FullPath);
                                    info.TreeNode.Checked = isfoldertype;
                                }
                                catch
                                {

                                }
                                if (info.TreeNode.Checked)
                                {

                                    try
                                    {
                                        // finalPath becomes the folder's path relative to the
                                        // source. It is used for display and for building the
                                        // output directory. For example, with source path D:\mail
                                        // and folder tree path D:\mail\Inbox, the result is
                                        // \Inbox.
                                        string finalPath = "";

                                        finalPath = info.FolderTreePath;

                                        if (!(currentSource.isFolderSelectionOption))
                                        {
                                           finalPath= finalPath.Replace(currentSource.FilePath, "");

                                        }
                                        else
                                        {
                                            // In folder-selection mode, the selected root folder
                                            // would reduce to an empty string, so it gets a
                                            // key-supplied name instead. Any deeper folder has the
                                            // source path removed as in single-file mode.
                                            if (finalPath == currentSource.FilePath)
                                            {
                                                finalPath = CommonMethods.GetValueFromKey(9840);
                                            }
                                            else
                                            {
                                                finalPath = finalPath.Replace(currentSource.FilePath, "");

                                            }

                                        }
                                        // When the relative path still contains the key-supplied
                                        // marker, it is split on ':' and only the second piece is
                                        // kept. For example, a:b:c becomes b. Text after a second
                                        // colon is dropped.
                                        if (finalPath.Contains(CommonMethods.GetValueFromKey(7006)))
                                        {
                                            string[] val = finalPath.Split(':');
                                            finalPath = val[1];
                                        }
                                        try
                                        {
                                            // This is the same UI update in two forms. Invoke
                                            // marshals it onto the control's thread when the
                                            // method runs on a worker thread; otherwise it runs
                                            // directly. The label shows the key prefix plus the
                                            // relative folder path, and the bar restarts at 0 for
                                            // each folder.
                                            if (progressBar1.InvokeRequired)
                                            {
                                                progressBar1.Invoke(new MethodInvoker(delegate
                                                {
                                                    label1.Text = (CommonMethods.GetValueFromKey(11688)) + finalPath;
                                                    progressBar1.Value = 0;
                                                    label1.Refresh();
                                                }));
                                            }
                                            else
                                            {
                                                label1.Text = (CommonMethods.GetValueFromKey(11688)) + finalPath;
                                                progressBar1.Value = 0;
                                                label1.Refresh();
                                            }
                                            // selectedFolderPath is set on the form before
                                            // _FindAllFilesInSelectedFolder runs with the same
                                            // folder path. The returned list is the item set for
                                            // this folder. Its Count feeds the progress maximum
                                            // and the counters below.
                                            selectedFolderPath = info.FolderPath;
                                            List<xFileInfo> files = new List<xFileInfo>();

                                            files = _FindAllFilesInSelectedFolder(@info.FolderPath);


                                            // The converter's temp path is refreshed on every
                                            // folder. Extraction happens only while the converter
                                            // reports nothing extracted. Before extracting, the
                                            // key-named directory under tempPath is deleted, and
                                            // failures there are ignored. That directory path is a
                                            // plain string concatenation, so any separator must
                                            // come from tempPath or the key value.
                                            olmConverter.SetTempPath(tempPath);
                                            if (!(olmConverter.IsExtracted()))
                                            {
                                                string d = tempPath + (CommonMethods.GetValueFromKey(11740));
                                                if (System.IO.Directory.Exists(d))
                                                {
                                                    try
                                                    {
                                                        DirectoryInfo directory = new DirectoryInfo(d);
                                                        olmConverter.DeleteDirectory(directory);
                                                    }
                                                    catch
                                                    {

                                                    }
                                                }
                                                // Only the entries listed for the current folder are
                                                // passed to the converter for extraction.
                                                olmConverter.ExtractSelectedEntries(files);

                                            }
                                            // currentRecord starts at 0 for each folder. It counts
                                            // non-null items, serves as the file-name stem, and
                                            // drives the limit check. totalRecords is fixed at the
                                            // list size for the progress text.
                                            int currentRecord = 0;
                                            int totalRecords = files.Count;
                                            if (progressBar1.InvokeRequired)
                                            {
                                                progressBar1.Invoke(new MethodInvoker(delegate
                                                {
                                                    // The maximum is the item count plus 2. An empty
                                                    // folder therefore still gets a maximum of 2 rather
                                                    // than 0.
                                                    progressBar1.Maximum = totalRecords + 2;
                                                }));

                                            }
                                            else
                                            {
                                                progressBar1.Maximum = totalRecords + 2;

                                            }

                                            {
                                                // The output directory is the destination path
                                                // joined with the cleaned relative folder path.
                                                // Directory.CreateDirectory also creates missing
                                                // parents and does nothing if the directory already
                                                // exists.
                                                outPutFolderPath = CrateFolderHirarchyFromPath(_destinationPath, CleanInvalidPath(finalPath));

                                                System.IO.Directory.CreateDirectory(outPutFolderPath);



                                                // Processes this folder's items in list order. The
                                                // cancel flag is checked before each item. Breaking
                                                // here ends only this folder; the outer folder
                                                // loop's own check then stops the rest.
                                                foreach (xFileInfo fi in files)
                                                {
                                                    if (dataExportCancelled)
                                                    {
                                                        break;
                                                    }
                                                    SevenZip.ArchiveFileInfo entry = fi.entry;
                                                    string filePath = "";
                                                    MapiMessage msg = null;
                                                    // In folder-selection mode, each item is loaded from
                                                    // its file path on disk. Otherwise it is read from
                                                    // its archive entry, and the out parameter receives
                                                    // the path the reader reports.
                                                    if (currentSource.isFolderSelectionOption)
                                                    {

                                                        msg = olmConverter.LoadItemAsMapiMessage(fi.FilePath);

                                                        filePath = fi.FilePath;

                                                    }
                                                    else
                                                    {
                                                        msg = olmConverter.ReadMessageFromArchive(entry, entry.FileName, out filePath);
                                                    }



                                                    // A null message is skipped entirely. It is not
                                                    // counted in currentRecord, not shown in label2, and
                                                    // does not move the limit check forward.
                                                    if (msg != null)
                                                    {
                                                        // Unless the lower-cased SoftwareAs equals the key
                                                        // value, the folder stops once 30 non-null messages
                                                        // (records 0 to 29) have been handled. After the
                                                        // thirtieth, currentRecord is 30, and the next
                                                        // non-null message hits the break before anything is
                                                        // written.
                                                        if (SoftwareAs.ToLower() != (CommonMethods.GetValueFromKey(11774)))
                                                        {


                                                            if (currentRecord > 29)
                                                            {
                                                                break;
                                                            }

                                                        }
                                                        // With checkBox3 ticked, a message whose
                                                        // DeliveryTime fails the range check against the two
                                                        // pickers is not written. It is still counted and
                                                        // still shown in label2, so skipped messages count
                                                        // toward the 30-item limit and leave gaps in the
                                                        // file numbering.
                                                        bool isSkip = false;
                                                        if (checkBox3.Checked)
                                                        {
                                                            if (ShowHiddenTargetFolderDateByDateRange(msg.DeliveryTime, dateTimePicker1.Value, dateTimePicker2.Value))
                                                            {
                                                                isSkip = false;
                                                            }
                                                            else
                                                            {
                                                                isSkip = true;
                                                            }
                                                        }
                                                        if (!(isSkip))
                                                        {
                                                            // finalFilePath stays empty unless a branch below
                                                            // assigns it. The PDF branch passes it to
                                                            // NoteNotExported on failure, so an error before its
                                                            // assignment is reported with an empty path.
                                                            string finalFilePath = "";
                                                            try
                                                            {


                                                                // The lower-cased message class is tested against
                                                                // three key values in order: contact, calendar, then
                                                                // task. The first match wins, and only messages
                                                                // matching none reach the plain-message chain. A
                                                                // contact or calendar item whose saveAsType fits
                                                                // neither of its own options is not written at all.
                                                                if (((MapiMessageItemBase)msg).MessageClass.ToLower().Contains(CommonMethods.GetValueFromKey(10492)))
                                                                {
                                                                    // ToMapiMessageItem converts the message to its
                                                                    // typed form, and the cast assumes a contact. A
                                                                    // mismatched type throws InvalidCastException, which
                                                                    // the empty catch below absorbs, so the item is
                                                                    // silently not written.
                                                                    MapiContact contact = (MapiContact)msg.ToMapiMessageItem();
                                                                    if ((contact != null))
                                                                    {
                                                                        // Contacts are saved as Unicode MSG for the MSG key.
                                                                        // Two other keys produce a vCard instead. The file
                                                                        // name is the counter followed by a key-supplied
                                                                        // suffix, for example 7 plus the suffix for the
                                                                        // eighth non-null message.
                                                                        if (saveAsType == (CommonMethods.GetValueFromKey(41976)))
                                                                        {
                                                                            finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(41986)));
                                                                            contact.Save(finalFilePath, ContactSaveFormat.MsgUnicode);

                                                                        }
                                                                        else if (saveAsType == (CommonMethods.GetValueFromKey(41998)) || saveAsType == (CommonMethods.GetValueFromKey(42008)))
                                                                        {
                                                                            finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(42018)));
                                                                            contact.Save(finalFilePath, ContactSaveFormat.VCard);

                                                                        }
                                                                    }


                                                                }
                                                                else if (((MapiMessageItemBase)msg).MessageClass.ToLower().Contains(CommonMethods.GetValueFromKey(10530)))
                                                                {


                                                                    MapiCalendar appointment = (MapiCalendar)msg.ToMapiMessageItem();
                                                                    if ((appointment != null))
                                                                    {


                                                                        // Calendar items follow the contact pattern: MSG for
                                                                        // the MSG key, ICS for either of two other keys, and
                                                                        // nothing for any other saveAsType.
                                                                        if (saveAsType == (CommonMethods.GetValueFromKey(41976)))
                                                                        {
                                                                            finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(41986)));
                                                                            appointment.Save(finalFilePath, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);

                                                                        }
                                                                        else if (saveAsType == (CommonMethods.GetValueFromKey(42030)) || saveAsType == (CommonMethods.GetValueFromKey(42008)))
                                                                        {
                                                                            finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(42040)));
                                                                            appointment.Save(finalFilePath, Aspose.Email.Calendar.AppointmentSaveFormat.Ics);

                                                                        }

                                                                    }

                                                                }
                                                                else if (((MapiMessageItemBase)msg).MessageClass.ToLower().Contains(CommonMethods.GetValueFromKey(10594)))
                                                                {
                                                                    // Tasks ignore saveAsType and are always written as
                                                                    // MSG with the MSG suffix, whatever format the user
                                                                    // picked.
                                                                    MapiTask task = (MapiTask)msg.ToMapiMessageItem();
                                                                    if ((task != null))
                                                                    {
                                                                        finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(41986)));
                                                                        task.Save(finalFilePath, TaskSaveFormat.Msg);
                                                                    }

                                                                }
                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(41976)))
                                                                {
                                                                    // For plain messages and the MSG key,
                                                                    // MapiMessage.Save with no options writes the
                                                                    // message in its native MSG form.
                                                                    finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(41986)));

                                                                    msg.Save(finalFilePath);
                                                                }
                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(42052)) || saveAsType == (CommonMethods.GetValueFromKey(42008)))
                                                                {
                                                                    // The EML branch shares its second key with the
                                                                    // contact and calendar text branches. One saveAsType
                                                                    // can therefore yield vCard, ICS or EML files
                                                                    // depending on each item's class.
                                                                    finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(11542)));

                                                                    msg.Save(finalFilePath, Aspose.Email.SaveOptions.DefaultEml);
                                                                }
                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(42062)))
                                                                {
                                                                    finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(42074)));

                                                                    // EMLX, HTML and MHTML each go through Aspose
                                                                    // SaveOptions created for the matching
                                                                    // MailMessageSaveType, with a key-supplied suffix
                                                                    // per format.
                                                                    msg.Save(finalFilePath, Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.EmlxFormat));
                                                                }
                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(7328)))
                                                                {
                                                                    finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(38550)));

                                                                    msg.Save(finalFilePath, Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.HtmlFormat));
                                                                }
                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(42088)))
                                                                {
                                                                    finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(42102)));

                                                                    msg.Save(finalFilePath, Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.MHtmlFormat));
                                                                }
                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(42118)))
                                                                {
                                                                    // PDF conversion is delegated to the shared
                                                                    // PDFCreator. Unlike the other formats, a failure
                                                                    // here is reported through NoteNotExported with the
                                                                    // target path instead of being swallowed.
                                                                    try
                                                                    {
                                                                        finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(42128)));

                                                                        p.CreatePDFFromHTMLFile(msg, finalFilePath);

                                                                    }
                                                                    catch (Exception ex)
                                                                    {
                                                                        NoteNotExported(finalFilePath, ex);
                                                                    }
                                                                }
                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(7340)))
                                                                {
                                                                    // Two-step PST branch. The message is first saved as
                                                                    // MSG into tempPath under the counter name. If that
                                                                    // file exists, convertToPST gets the temp file, the
                                                                    // unchanged saveAsType and the output path. All
                                                                    // errors are swallowed, and nothing happens when ph
                                                                    // is null.
                                                                    try
                                                                    {
                                                                        if (ph != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                // The temp file name reuses the MSG suffix and the
                                                                                // per-folder counter. The output path is built under
                                                                                // the current output folder with its own key suffix.
                                                                                string tmpFile = System.IO.Path.Combine(tempPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(41986)));
                                                                                string oldPST = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(42140)));

                                                                                msg.Save(tmpFile);
                                                                                if (System.IO.File.Exists(tmpFile))
                                                                                {
                                                                                    ph.convertToPST(tmpFile, saveAsType, oldPST);

                                                                                }
                                                                            }
                                                                            catch
                                                                            {

                                                                            }

                                                                        }


                                                                    }
                                                                    catch
                                                                    {

                                                                    }
                                                                }
                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(7370)))
                                                                {
                                                                    // This mirrors the previous branch for the second
                                                                    // PST-type key. The only differences are the
                                                                    // saveAsType value passed through and the suffix of
                                                                    // the output file.
                                                                    try
                                                                    {
                                                                        if (ph != null)
                                                                        {
                                                                            try
                                                                            {
                                                                                string tmpFile = System.IO.Path.Combine(tempPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(41986)));
                                                                                string newPST = CrateFolderHirarchyFromPath(outPutFolderPath, currentRecord.ToString() + (CommonMethods.GetValueFromKey(42152)));
                                                                                msg.Save(tmpFile);
                                                                                if (System.IO.File.Exists(tmpFile))
                                                                                {
                                                                                    ph.convertToPST(tmpFile, saveAsType, newPST);

                                                                                }
                                                                            }
                                                                            catch
                                                                            {

                                                                            }

                                                                        }


                                                                    }
                                                                    catch
                                                                    {

                                                                    }
                                                                }

                                                            }
                                                            catch
                                                            {

                                                            }
                                                        }


                                                        // Counts every non-null message, whether it was
                                                        // written, filtered out by date, or failed while
                                                        // saving. The count is already updated when the
                                                        // label shows it, so the first message displays as 1
                                                        // even though its file stem is 0.
                                                        currentRecord++;

                                                        // label2 shows the key prefix, the count, a
                                                        // separator, the folder total, another separator and
                                                        // the subject. A message with a null subject leaves
                                                        // the label as it was. In the Invoke case, the
                                                        // delegate reads msg and currentRecord when it runs
                                                        // on the UI thread.
                                                        if (label2.InvokeRequired)
                                                        {
                                                            label2.Invoke(new MethodInvoker(delegate
                                                            {
                                                                if (msg.Subject != null)
                                                                {
                                                                    label2.Text = (CommonMethods.GetValueFromKey(11786)) + currentRecord.ToString() + (CommonMethods.GetValueFromKey(11560)) + totalRecords.ToString() + (CommonMethods.GetValueFromKey(11820)) + msg.Subject.ToString();
                                                                }
                                                            }));

                                                        }
                                                        else if (msg.Subject != null)
                                                        {
                                                            label2.Text = (CommonMethods.GetValueFromKey(11786)) + currentRecord.ToString() + (CommonMethods.GetValueFromKey(11560)) + totalRecords.ToString() + (CommonMethods.GetValueFromKey(11820)) + msg.Subject.ToString();


                                                        }

                                                        // Drops this loop's reference to the message before
                                                        // the next item is read.
                                                        msg = null;

                                                    }

                                                }


                                            }

                                        }

                                        catch (Exception ex)
                                        {
                                            // Errors while handling one folder, including errors
                                            // from listing, extracting or reading items, are
                                            // logged against the folder's tree path. The loop then
                                            // moves on to the next folder.
                                            NoteNotExported(info.TreeNode.FullPath, ex);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A second handler at the same level catches failures in
                                        // the path computation above. It reports them the same way
                                        // and continues with the next folder.
                                        NoteNotExported(info.TreeNode.FullPath, ex);
                                    }


                                }
                            }
                        }
                    }
                    else if (FileType == (CommonMethods.GetValueFromKey(11830)))
                    {
                        // IMAP branch. The store name comes from source.FileName with the same two
                        // substitutions and the same prefix as the archive branch. The source's
                        // IMAP client and folder list are copied into form fields before the
                        // folder loop uses them.
                        string sourcefile = source.FileName;

                        sourcefile = sourcefile.Replace((CommonMethods.GetValueFromKey(236)), "");

                        sourcefile = sourcefile.Replace((CommonMethods.GetValueFromKey(11624)), "");


                        DestinationStoreName = CommonMethods.GetValueFromKey(11636) + sourcefile;

                        source_imap_client = source.source_imap_client;

                        FolderList = source.FolderList;

                        // Visits every listed IMAP folder in order and stops at the next folder
                        // once cancelled. Here FilterFolder alone decides which folders are
                        // exported, and tree node Checked states are left untouched.
                        foreach (clsFolderList clsFolderList in FolderList)
                        {

                            //skip cancelled email
                            if (dataExportCancelled)
                            {
                                break;
                            }
                            if (FilterFolder(clsFolderList.TreeNode.FullPath))
                            {
                                try
                                {
                                    // The folder must be selected on the client before paging.
                                    // ListMessagesByPage(100) fetches the first page of up to 100
                                    // message summaries, and its TotalCount is the folder's full
                                    // message count. A folder with a count of 0 is skipped without
                                    // creating a directory.
                                    ImapFolderInfo folderInfo = clsFolderList.folderInfo;
                                    int totalMessages = 0;
                                    ImapMessageInfoCollection imapMessageInfoCollection = null;
                                    source_imap_client.SelectFolder(folderInfo.Name);
                                    ImapPageInfo imapPageInfo = source_imap_client.ListMessagesByPage(100);
                                    totalMessages = imapPageInfo.TotalCount;
                                    string folderName = folderInfo.Name.ToString();

                                    if (totalMessages > 0)
                                    {
                                        try
                                        {   //update folder and total messages count

                                    // A single Invoke on label2 updates the progress maximum and
                                    // both labels, since all three controls belong to this form.
                                    // The maximum is the message count plus 1.
                                    if (this.label2.InvokeRequired)
                                            {
                                                label2.Invoke(new MethodInvoker(delegate

                                            {
                                                        progressBar1.Maximum = totalMessages + 1;
                                                        if (folderInfo.Name != null)
                                                        {
                                                            label1.Text = clsFolderList.TreeNode.FullPath;
                                                            label2.Text = (CommonMethods.GetValueFromKey(11846)) + folderInfo.Name;
                                                        }
                                                    }));

                                            }
                                            else
                                            {

                                                progressBar1.Maximum = totalMessages + 1;
                                                if (folderInfo.Name != null)
                                                {
                                                    label1.Text = clsFolderList.TreeNode.FullPath;
                                                    label2.Text = (CommonMethods.GetValueFromKey(11846)) + folderInfo.Name;
                                                }

                                            }

                                            if (totalMessages > 0)
                                            {
                                                // savedCount is this folder's running counter for
                                                // file names, the limit check and the progress text.
                                                // noOfMsgSaved is incremented alongside it.
                                                int savedCount = 0;
                                                int noOfMsgSaved = 0;

                                                // The output directory is the destination path
                                                // joined with the IMAP folder's own name, not its
                                                // tree path. It is created if missing and then
                                                // becomes outPutFolderPath for every item file
                                                // below.
                                                folderName = CrateFolderHirarchyFromPath(_destinationPath, folderName);
                                                if (false == System.IO.Directory.Exists(folderName))
                                                {
                                                    System.IO.Directory.CreateDirectory(folderName);
                                                }

                                                outPutFolderPath = folderName;
                                                // Reads page by page. Each pass handles the current
                                                // page's items, then either stops or requests the
                                                // next page, ending when a page comes back with no
                                                // items.
                                                do
                                                {


                                                    // A missing page or a missing item collection skips
                                                    // straight to the paging decision below without
                                                    // touching the counters.
                                                    if (imapPageInfo != null)
                                                    {
                                                        imapMessageInfoCollection = imapPageInfo.Items;
                                                        if (imapMessageInfoCollection != null)
                                                        {
                                                            foreach (ImapMessageInfo item in imapMessageInfoCollection)
                                                            {

                                                                // Both counters advance before the cancel and limit
                                                                // test, so the first message is numbered 1, unlike
                                                                // the archive branch, which starts at 0. Without the
                                                                // matching SoftwareAs key, messages 1 to 30 are
                                                                // processed and the 31st breaks out. A cancelled run
                                                                // breaks on the next message.
                                                                savedCount += 1;
                                                                noOfMsgSaved += 1;
                                                                //skip cancelled email
                                                                if (dataExportCancelled || (SoftwareAs != (CommonMethods.GetValueFromKey(11918))) && savedCount > 30)
                                                                {
                                                                    break;
                                                                }
                                                                else
                                                                {
                                                                    try
                                                                    {
                                                                        MapiMessage mapiMessage = null;
                                                                        if ((item != null))
                                                                        {
                                                                            // The full message is fetched by its sequence number
                                                                            // and converted with MapiMessage.FromMailMessage. A
                                                                            // null item or a null fetch leaves mapiMessage null,
                                                                            // so the message is skipped silently even though the
                                                                            // counters have already advanced.
                                                                            MailMessage msgg = source_imap_client.FetchMessage(item.SequenceNumber);
                                                                            if ((msgg != null))
                                                                            {
                                                                                mapiMessage = MapiMessage.FromMailMessage(msgg);
                                                                            }
                                                                        }

                                                                        if (mapiMessage != null)
                                                                        {

                                                                            string finalFilePath = "";
                                                                            try
                                                                            {
                                                                                // This routes the message by class with the same
                                                                                // three key tests and the same format chain as the
                                                                                // archive branch. The only differences are that
                                                                                // savedCount names the files and that no date filter
                                                                                // is consulted.
                                                                                if (((MapiMessageItemBase)mapiMessage).MessageClass.ToLower().Contains(CommonMethods.GetValueFromKey(10492)))
                                                                                {
                                                                                    MapiContact contact = (MapiContact)mapiMessage.ToMapiMessageItem();
                                                                                    if ((contact != null))
                                                                                    {
                                                                                        if (saveAsType == (CommonMethods.GetValueFromKey(41976)))
                                                                                        {
                                                                                            finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(41986)));
                                                                                            contact.Save(finalFilePath, ContactSaveFormat.MsgUnicode);

                                                                                        }
                                                                                        else if (saveAsType == (CommonMethods.GetValueFromKey(41998)) || saveAsType == (CommonMethods.GetValueFromKey(42008)))
                                                                                        {
                                                                                            finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(42018)));
                                                                                            contact.Save(finalFilePath, ContactSaveFormat.VCard);

                                                                                        }
                                                                                    }


                                                                                }
                                                                                else if (((MapiMessageItemBase)mapiMessage).MessageClass.ToLower().Contains(CommonMethods.GetValueFromKey(10530)))
                                                                                {


                                                                                    MapiCalendar appointment = (MapiCalendar)mapiMessage.ToMapiMessageItem();
                                                                                    if ((appointment != null))
                                                                                    {


                                                                                        if (saveAsType == (CommonMethods.GetValueFromKey(41976)))
                                                                                        {
                                                                                            finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(41986)));
                                                                                            appointment.Save(finalFilePath, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);

                                                                                        }
                                                                                        else if (saveAsType == (CommonMethods.GetValueFromKey(42030)) || saveAsType == (CommonMethods.GetValueFromKey(42008)))
                                                                                        {
                                                                                            finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(42040)));
                                                                                            appointment.Save(finalFilePath, Aspose.Email.Calendar.AppointmentSaveFormat.Ics);

                                                                                        }

                                                                                    }

                                                                                }
                                                                                else if (((MapiMessageItemBase)mapiMessage).MessageClass.ToLower().Contains(CommonMethods.GetValueFromKey(10594)))
                                                                                {
                                                                                    // As in the archive branch, a task is written as MSG
                                                                                    // whatever saveAsType says.
                                                                                    MapiTask task = (MapiTask)mapiMessage.ToMapiMessageItem();
                                                                                    if ((task != null))
                                                                                    {
                                                                                        finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(41986)));
                                                                                        task.Save(finalFilePath, TaskSaveFormat.Msg);
                                                                                    }

                                                                                }
                                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(41976)))
                                                                                {
                                                                                    finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(41986)));

                                                                                    mapiMessage.Save(finalFilePath);
                                                                                }
                                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(42052)) || saveAsType == (CommonMethods.GetValueFromKey(42008)))
                                                                                {
                                                                                    finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(11542)));

                                                                                    mapiMessage.Save(finalFilePath, Aspose.Email.SaveOptions.DefaultEml);
                                                                                }
                                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(42062)))
                                                                                {
                                                                                    finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(42074)));

                                                                                    mapiMessage.Save(finalFilePath, Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.EmlxFormat));
                                                                                }
                                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(7328)))
                                                                                {
                                                                                    finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(38550)));

                                                                                    mapiMessage.Save(finalFilePath, Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.HtmlFormat));
                                                                                }
                                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(42088)))
                                                                                {
                                                                                    finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(42102)));

                                                                                    mapiMessage.Save(finalFilePath, Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.MHtmlFormat));
                                                                                }
                                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(42118)))
                                                                                {
                                                                                    try
                                                                                    {
                                                                                        finalFilePath = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(42128)));

                                                                                        // A PDF failure is reported with the target path,
                                                                                        // and the loop continues with the next message.
                                                                                        p.CreatePDFFromHTMLFile(mapiMessage, finalFilePath);

                                                                                    }
                                                                                    catch (Exception ex)
                                                                                    {
                                                                                        NoteNotExported(finalFilePath, ex);
                                                                                    }
                                                                                }
                                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(7340)))
                                                                                {
                                                                                    // This two-step PST conversion mirrors the archive
                                                                                    // branch: save MSG to tempPath, then call
                                                                                    // convertToPST if the temp file exists. Errors are
                                                                                    // swallowed and ph must be non-null.
                                                                                    try
                                                                                    {
                                                                                        if (ph != null)
                                                                                        {
                                                                                            try
                                                                                            {
                                                                                                string tmpFile = System.IO.Path.Combine(tempPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(41986)));
                                                                                                string oldPST = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(42140)));

                                                                                                mapiMessage.Save(tmpFile);
                                                                                                if (System.IO.File.Exists(tmpFile))
                                                                                                {
                                                                                                    ph.convertToPST(tmpFile, saveAsType, oldPST);

                                                                                                }
                                                                                            }
                                                                                            catch
                                                                                            {

                                                                                            }

                                                                                        }


                                                                                    }
                                                                                    catch
                                                                                    {

                                                                                    }
                                                                                }
                                                                                else if (saveAsType == (CommonMethods.GetValueFromKey(7370)))
                                                                                {
                                                                                    try
                                                                                    {
                                                                                        if (ph != null)
                                                                                        {
                                                                                            try
                                                                                            {
                                                                                                string tmpFile = System.IO.Path.Combine(tempPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(41986)));
                                                                                                string newPST = CrateFolderHirarchyFromPath(outPutFolderPath, savedCount.ToString() + (CommonMethods.GetValueFromKey(42152)));
                                                                                                mapiMessage.Save(tmpFile);
                                                                                                if (System.IO.File.Exists(tmpFile))
                                                                                                {
                                                                                                    ph.convertToPST(tmpFile, saveAsType, newPST);

                                                                                                }
                                                                                            }
                                                                                            catch
                                                                                            {

                                                                                            }

                                                                                        }


                                                                                    }
                                                                                    catch
                                                                                    {

                                                                                    }
                                                                                }

                                                                            }
                                                                            catch
                                                                            {
                                                                            }
                                                                        }

                                                                        // Progress text is shown for every converted
                                                                        // message, including one whose save failed, as long
                                                                        // as its subject is not null.
                                                                        if ((mapiMessage != null))
                                                                        {
                                                                            if (label2.InvokeRequired)
                                                                            {
                                                                                label2.Invoke(new MethodInvoker(delegate
                                                                               {
                                                                                   if (((MapiMessageItemBase)mapiMessage).Subject != null)
                                                                                   {
                                                                                       label2.Text = (CommonMethods.GetValueFromKey(11786)) + savedCount.ToString() + (CommonMethods.GetValueFromKey(11560)) + totalMessages.ToString() + (CommonMethods.GetValueFromKey(11820)) + ((MapiMessageItemBase)mapiMessage).Subject.ToString();
                                                                                   }
                                                                               }));
                                                                            }
                                                                            else if (((MapiMessageItemBase)mapiMessage).Subject != null)
                                                                            {
                                                                                label2.Text = (CommonMethods.GetValueFromKey(11786)) + savedCount.ToString() + (CommonMethods.GetValueFromKey(11560)) + totalMessages.ToString() + (CommonMethods.GetValueFromKey(11820)) + ((MapiMessageItemBase)mapiMessage).Subject.ToString();


                                                                            }
                                                                        }

                                                                    }
                                                                    catch
                                                                    {

                                                                    }
                                                                }
                                                            }

                                                        }
                                                    }


                                                    // Without the matching SoftwareAs key, only the
                                                    // first page is read, so at most 100 summaries are
                                                    // considered per folder before the 30-message limit
                                                    // applies. With the key, the next page is requested
                                                    // from the current page's NextPage.
                                                    if (!(SoftwareAs == (CommonMethods.GetValueFromKey(11918))))
                                                    {
                                                        break;
                                                    }
                                                    else
                                                    {

                                                        imapPageInfo = source_imap_client.ListMessagesByPage(imapPageInfo.NextPage);

                                                    }

                                                } while (imapPageInfo.Items.Count > 0);


                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure while listing or processing a folder's
                                            // pages is reported with the folder list entry itself,
                                            // and the loop continues with the next folder.
                                            NoteNotExported(clsFolderList, ex);
                                        }

                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The outer handler catches failures in folder selection and
                                    // first-page listing. It reports them the same way and moves
                                    // on.
                                    NoteNotExported(clsFolderList, ex);
                                }

                            }
                        }
                    }

                }


            }
            catch (Exception ex)
            {

                // Only the exception message is shown to the user. No details are logged here, and
                // any sources still waiting are not processed.
                MessageBox.Show(ex.Message);
            }
        }

    }
}
