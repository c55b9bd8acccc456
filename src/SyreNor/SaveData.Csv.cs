/*
 * Exports the selected folders of each loaded source to CSV files, one file per folder, from
 * either an OLM source (an archive, or a folder on disk) or an IMAP account, depending on
 * FileType. For every folder that FilterFolder accepts, it builds an output directory, opens an
 * ExportCSVLib writer, writes a header, then writes one record per item chosen by the item's
 * message class, and closes the writer. Progress labels and the progress bar are updated through
 * Invoke when called off the UI thread. Cancellation is read from dataExportCancelled, and unless
 * SoftwareAs is the full version, each folder stops after 30 items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Aspose.Email.Mapi;
using Aspose.Email;
using Directory = System.IO.Directory;
using Aspose.Email.Clients.Imap;
using SevenZip;

namespace SyreNor
{
    public partial class SaveData : Form
    {
        /// <summary>
        /// Walks sourceFileListData and, per source, sets shared fields (currentSource,
        /// DestinationStoreName, source_imap_client, FolderList) that the helpers it calls read; a
        /// folder that throws is passed to NoteNotExported so later folders still run.
        /// </summary>
        private void ExportFolder()
        {
            // Only errors that escape the per-folder handlers reach this try; they end the whole
            // export and are shown in a message box.
            try
            {
                foreach (sourceFileList filelist in sourceFileListData)
                {
                    ///////////////////////////////////
                    //////////// OLM Export ///////////
                    //////////////////////////////////
                    if (FileType == "OLM")
                    {
                        // The converter is shared across sources, so its folder info, zip file and
                        // metafile setting are reset here before any folder of this source is
                        // read.
                        olmConverter.SetFolderInfo(filelist.olmfolderInfo);
                        olmConverter.SetZipFile(filelist.zipfile);
                        olmConverter.SetIgnoreMetafile(IgnoreMetafile);
                        currentSource = filelist;

                        // For an archive source, the output store name comes from the file name
                        // with its extension removed, e.g. "Archive.olmx" becomes "Olm-Archive";
                        // ".olmx" is stripped before ".olm" because the reverse order would leave
                        // a stray "x".
                        if (!currentSource.isFolderSelectionOption)
                        {
                            string _destinationPath = Path.GetFileName(filelist.FilePath);
                            _destinationPath = _destinationPath.Replace(".olmx", "");
                            _destinationPath = _destinationPath.Replace(".olm", "");
                            DestinationStoreName = "Olm-" + _destinationPath;
                        }
                        else
                        {
                            // A source picked as a folder on disk has no file name to use, so
                            // every such source shares the fixed store name "Olm-Folder".
                            DestinationStoreName = "Olm-Folder";
                        }

                        if (currentSource != null)
                        {
                            foreach (OLMFolderInfo folder in currentSource.olmfolderInfo)
                            {
                                if (dataExportCancelled)
                                {
                                    break;
                                }
                                // FilterFolder's verdict overwrites the tree node's check state;
                                // if it throws, the error is swallowed and the node keeps whatever
                                // check state it already had.
                                try
                                {
                                    bool folderSelect = FilterFolder(folder.TreeNode.FullPath);
                                    folder.TreeNode.Checked = folderSelect;
                                }
                                catch { }
                                if (folder.TreeNode.Checked)
                                {
                                    try
                                    {
                                        // The display path is made relative by removing the source
                                        // path from the folder's tree path; in folder-selection
                                        // mode the source folder itself, whose path equals
                                        // FilePath, is shown as "Root".
                                        string folderPath = folder.FolderTreePath;
                                        if (!currentSource.isFolderSelectionOption)
                                        {
                                            folderPath = folderPath.Replace(currentSource.FilePath, "");
                                        }
                                        else if (folderPath == currentSource.FilePath)
                                        {
                                            folderPath = "Root";
                                        }
                                        else
                                        {
                                            folderPath = folderPath.Replace(currentSource.FilePath, "");
                                        }
                                        // Anything before the first colon is dropped and so is
                                        // anything after a second one, e.g. "C:\Mail\Inbox" splits
                                        // into "C" and "\Mail\Inbox" and keeps the latter.
                                        if (folderPath.Contains(":"))
                                        {
                                            string[] pathParts = folderPath.Split(new char[] { ':' });
                                            folderPath = pathParts[1];
                                        }
                                        try
                                        {
                                            // When running off the UI thread the label and bar
                                            // updates go through Invoke, which waits for the UI
                                            // thread, so the label shows this folder before its
                                            // files are read.
                                            if (progressBar1.InvokeRequired)
                                            {
                                                progressBar1.Invoke((MethodInvoker)delegate
                                                {
                                                    label1.Text = "Reading folder: " + folderPath;
                                                    progressBar1.Value = 0;
                                                    label1.Refresh();
                                                });
                                            }
                                            else
                                            {
                                                label1.Text = "Reading folder: " + folderPath;
                                                progressBar1.Value = 0;
                                                label1.Refresh();
                                            }
                                            // selectedFolderPath is a shared field, set before
                                            // _FindAllFilesInSelectedFolder collects the entries
                                            // of this folder that the loop below reads.
                                            selectedFolderPath = folder.FolderPath;
                                            List<xFileInfo> fileList = _FindAllFilesInSelectedFolder(selectedFolderPath);
                                            // The temp path must be set before IsExtracted and
                                            // ExtractSelectedEntries, which run against it.
                                            olmConverter.SetTempPath(tempPath);
                                            // Extraction runs only while the converter reports
                                            // nothing extracted; before it, any Extract directory
                                            // left under tempPath is deleted, and a failed delete
                                            // is ignored so extraction still goes ahead.
                                            if (!olmConverter.IsExtracted())
                                            {
                                                string extractPath = tempPath + "\\Extract";
                                                if (Directory.Exists(extractPath))
                                                {
                                                    try
                                                    {
                                                        DirectoryInfo extractDirectory = new DirectoryInfo(extractPath);
                                                        olmConverter.DeleteDirectory(extractDirectory);
                                                    }
                                                    catch { }
                                                }
                                                olmConverter.ExtractSelectedEntries(fileList);
                                            }
                                            // emailRecordIndex is zero-based here; it is passed to
                                            // each record writer and also drives the trial limit
                                            // and the progress label.
                                            int emailRecordIndex = 0;
                                            int totalCountInFolder = fileList.Count;
                                            if (progressBar1.InvokeRequired)
                                            {
                                                progressBar1.Invoke((MethodInvoker)delegate
                                                {
                                                    // The bar's maximum is the folder's item count plus
                                                    // two, e.g. 48 files give a maximum of 50, and the
                                                    // value was reset to 0 above.
                                                    progressBar1.Maximum = totalCountInFolder + 2;
                                                });
                                            }
                                            else
                                            {
                                                progressBar1.Maximum = totalCountInFolder + 2;
                                            }
                                            // The relative folder path is turned into the output
                                            // directory under the destination, which is created if
                                            // it does not yet exist so the CSV writer has
                                            // somewhere to write.
                                            folderPath = CrateFolderHirarchyFromPath(_destinationPath, folderPath);
                                            if (!Directory.Exists(folderPath))
                                            {
                                                Directory.CreateDirectory(folderPath);
                                            }

                                            // A fresh writer per folder gives each folder its own
                                            // CSV, named after the last segment of the output
                                            // directory.
                                            ExportCSVLib exportCSVLib = new ExportCSVLib();
                                            exportCSVLib.destonationPath = _destinationPath;
                                            exportCSVLib.folderPath = folderPath;

                                            string folderName = GetLastPathSegment(folderPath);

                                            // If the CSV cannot be opened the folder is skipped
                                            // without writing or closing; if only the header
                                            // fails, no records are written but the file is still
                                            // closed.
                                            if (exportCSVLib.CSVOpen(folderName))
                                            {
                                                if (exportCSVLib.WriteCSVHeader())
                                                {
                                                    foreach (xFileInfo fileInfo in fileList)
                                                    {
                                                        if (dataExportCancelled)
                                                        {
                                                            break;
                                                        }
                                                        // Folder-selection sources load each item from its
                                                        // file on disk, while archive sources read it from
                                                        // the zip entry; either path can yield null, and a
                                                        // null item is skipped without advancing the index.
                                                        ArchiveFileInfo entry = fileInfo.entry;
                                                        string messagePath = "";
                                                        MapiMessage mapiMessage = null;
                                                        if (currentSource.isFolderSelectionOption)
                                                        {
                                                            mapiMessage = olmConverter.LoadItemAsMapiMessage(fileInfo.FilePath);
                                                            messagePath = fileInfo.FilePath;
                                                        }
                                                        else
                                                        {
                                                            mapiMessage = olmConverter.ReadMessageFromArchive(entry, entry.FileName, out messagePath);
                                                        }
                                                        if (mapiMessage != null)
                                                        {
                                                            // The trial limit is checked only for items that
                                                            // loaded; with the index starting at 0, items 0 to
                                                            // 29 are processed and the 31st loaded item ends the
                                                            // folder, so each folder gives at most 30.
                                                            if (SoftwareAs.ToLower() != "full version" && emailRecordIndex > 29)
                                                            {
                                                                break;
                                                            }
                                                            bool skipMessage = false;
                                                            // With checkBox3 ticked, only items whose
                                                            // DeliveryTime ShowHiddenTargetFolderDateByDateRange
                                                            // accepts for the two picker dates are written; a
                                                            // skipped item still advances the index and so
                                                            // counts toward the 30-item limit.
                                                            if (checkBox3.Checked)
                                                            {
                                                                if (ShowHiddenTargetFolderDateByDateRange(mapiMessage.DeliveryTime, dateTimePicker1.Value, dateTimePicker2.Value))
                                                                {
                                                                    skipMessage = false;
                                                                }
                                                                else
                                                                {
                                                                    skipMessage = true;
                                                                }
                                                            }
                                                            if (!skipMessage)
                                                            {
                                                                // The record type is chosen by a case-insensitive
                                                                // substring of MessageClass, tested in the order
                                                                // contact, appointment, task, so "IPM.Contact" goes
                                                                // to the contact writer and a class matching none,
                                                                // such as "IPM.Note", goes to the mail writer.
                                                                if (mapiMessage.MessageClass.ToLower().Contains("contact"))
                                                                {
                                                                    // If ToMapiMessageItem returns a different type, the
                                                                    // cast throws and the folder's catch records the
                                                                    // folder as not exported, ending that folder's loop.
                                                                    MapiContact mapicontact = (MapiContact)mapiMessage.ToMapiMessageItem();
                                                                    if (mapicontact != null)
                                                                    {
                                                                        exportCSVLib.WriteContactRecord(mapicontact, emailRecordIndex);
                                                                    }
                                                                }
                                                                else if (mapiMessage.MessageClass.ToLower().Contains("appointment"))
                                                                {
                                                                    MapiCalendar mapiCalendar = (MapiCalendar)mapiMessage.ToMapiMessageItem();
                                                                    if (mapiCalendar != null)
                                                                    {
                                                                        exportCSVLib.WriteCalendarRecord(mapiCalendar, emailRecordIndex);
                                                                    }
                                                                }
                                                                else if (mapiMessage.MessageClass.ToLower().Contains("task"))
                                                                {
                                                                    MapiTask mapiTask = (MapiTask)mapiMessage.ToMapiMessageItem();
                                                                    if (mapiTask != null)
                                                                    {
                                                                        exportCSVLib.WriteTaskRecord(mapiTask, emailRecordIndex);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    exportCSVLib.WriteMailRecord(mapiMessage, emailRecordIndex);
                                                                }
                                                            }
                                                            // Incrementing before the label update makes the
                                                            // label one-based, e.g. the first item shows "[ 1 of
                                                            // 48 ]".
                                                            emailRecordIndex++;
                                                            // The subject label is refreshed only when the item
                                                            // has a subject; items without one leave the
                                                            // previous text in place.
                                                            if (label2.InvokeRequired)
                                                            {
                                                                label2.Invoke((MethodInvoker)delegate
                                                                {
                                                                    if (mapiMessage.Subject != null)
                                                                    {
                                                                        label2.Text = "[ " + emailRecordIndex.ToString() + " of " + totalCountInFolder.ToString() + " ]  :  " + mapiMessage.Subject.ToString();
                                                                    }
                                                                });
                                                            }
                                                            else if (mapiMessage.Subject != null)
                                                            {
                                                                label2.Text = "[ " + emailRecordIndex.ToString() + " of " + totalCountInFolder.ToString() + " ]  :  " + mapiMessage.Subject.ToString();
                                                            }
                                                            // Invoke runs the delegate synchronously, so the
                                                            // subject has already been read when the reference
                                                            // is cleared here.
                                                            mapiMessage = null;
                                                        }
                                                    }
                                                }
                                                // The writer is closed after the loop whether it
                                                // finished, hit the trial limit or was cancelled.
                                                exportCSVLib.CSVClose();
                                            }
                                        }
                                        catch (Exception ex) { NoteNotExported(folder.TreeNode.FullPath, ex); }
                                    }
                                    catch (Exception ex) { NoteNotExported(folder.TreeNode.FullPath, ex); }
                                }
                            }
                        }
                    }
                    ///////////////////////////////////
                    //////////// IMAP Export ///////////
                    //////////////////////////////////
                    else if (FileType == "IMAP")
                    {
                        // The IMAP store name uses the source's FileName with the same extension
                        // stripping as the archive branch, so names follow the same "Olm-"
                        // pattern.
                        string _destinationPath = filelist.FileName;
                        _destinationPath = _destinationPath.Replace(".olmx", "");
                        _destinationPath = _destinationPath.Replace(".olm", "");
                        DestinationStoreName = "Olm-" + _destinationPath;
                        // The client and folder list are copied into shared fields, so this
                        // source's folders and messages are read through this client until the
                        // next IMAP source replaces it.
                        source_imap_client = filelist.source_imap_client;
                        FolderList = filelist.FolderList;

                        foreach (clsFolderList folderInfo in FolderList)
                        {
                            if (dataExportCancelled)
                                break;
                            // Unlike the archive branch, FilterFolder's result here decides
                            // directly and the tree node's check state is not changed.
                            if (FilterFolder(folderInfo.TreeNode.FullPath))
                            {
                                try
                                {
                                    ImapFolderInfo folder = folderInfo.folderInfo;
                                    int totalCountInFetchFolder = 0;
                                    ImapMessageInfoCollection collection = null;
                                    // The folder must be selected on the client before listing,
                                    // since the paged listing and later FetchMessage calls work on
                                    // the selected folder.
                                    source_imap_client.SelectFolder(folder.Name);
                                    // Messages are listed in pages of 100; the first page's
                                    // TotalCount sizes the progress bar and the progress label,
                                    // and a folder reporting zero messages is skipped with no
                                    // directory or CSV created.
                                    ImapPageInfo ItemCollection = source_imap_client.ListMessagesByPage(100);
                                    totalCountInFetchFolder = ItemCollection.TotalCount;
                                    String rootFolderPath = folder.Name.ToString();
                                    if (totalCountInFetchFolder > 0)
                                    {
                                        try
                                        {
                                            if (label2.InvokeRequired)
                                            {
                                                label2.Invoke((MethodInvoker)delegate
                                                {
                                                    progressBar1.Maximum = totalCountInFetchFolder + 1;
                                                    if (folder.Name != null)
                                                    {
                                                        label1.Text = folderInfo.TreeNode.FullPath;
                                                        label2.Text = "Exporting folder:" + folder.Name;
                                                    }
                                                });
                                            }
                                            else
                                            {
                                                progressBar1.Maximum = totalCountInFetchFolder + 1;
                                                if (folder.Name != null)
                                                {
                                                    label1.Text = folderInfo.TreeNode.FullPath;
                                                    label2.Text = "Exporting folder:" + folder.Name;
                                                }
                                            }
                                            if (totalCountInFetchFolder > 0)
                                            {
                                                int emailRecordIndex = 0;
                                                // The output directory is built from the IMAP folder
                                                // name rather than the tree path shown in label1.
                                                rootFolderPath = CrateFolderHirarchyFromPath(_destinationPath, rootFolderPath);
                                                if (!Directory.Exists(rootFolderPath))
                                                {
                                                    Directory.CreateDirectory(rootFolderPath);
                                                }

                                                ExportCSVLib exportCSVLib = new ExportCSVLib();
                                                exportCSVLib.destonationPath = _destinationPath;
                                                exportCSVLib.folderPath = rootFolderPath;

                                                string folderName = GetLastPathSegment(rootFolderPath);

                                                // As in the archive branch, a failed open skips the
                                                // folder and a failed header still closes the file.
                                                if (exportCSVLib.CSVOpen(folderName))
                                                {
                                                    if (exportCSVLib.WriteCSVHeader())
                                                    {
                                                        // Each pass handles one page; the loop fetches the
                                                        // next page until one comes back with no items.
                                                        do
                                                        {
                                                            if (ItemCollection != null)
                                                            {
                                                                collection = ItemCollection.Items;
                                                                if (collection != null)
                                                                {
                                                                    foreach (ImapMessageInfo items in collection)
                                                                    {
                                                                        // Pre-incrementing makes the index one-based here,
                                                                        // so the trial check stops on the 31st message after
                                                                        // 30 are processed, matching the archive branch's
                                                                        // count.
                                                                        ++emailRecordIndex;
                                                                        // && binds tighter than ||, so this reads as
                                                                        // cancelled, or (not full version and past 30); the
                                                                        // comparison is exact and case-sensitive, unlike the
                                                                        // lowercased check in the archive branch.
                                                                        if (dataExportCancelled || SoftwareAs != "Full Version" && emailRecordIndex > 30)
                                                                        {
                                                                            break;
                                                                        }
                                                                        // A failure on one message is swallowed and the loop
                                                                        // moves on to the next, so a single bad message does
                                                                        // not stop the folder.
                                                                        try
                                                                        {
                                                                            MapiMessage mapiMessage = null;
                                                                            if (items != null)
                                                                            {
                                                                                // Each message is fetched by its sequence number in
                                                                                // the selected folder and converted to a
                                                                                // MapiMessage, so the same class-based record
                                                                                // dispatch as the archive branch applies.
                                                                                MailMessage message = source_imap_client.FetchMessage(items.SequenceNumber);
                                                                                if (message != null)
                                                                                {
                                                                                    mapiMessage = MapiMessage.FromMailMessage(message);
                                                                                }
                                                                            }
                                                                            if (mapiMessage != null)
                                                                            {
                                                                                if (mapiMessage.MessageClass.ToLower().Contains("contact"))
                                                                                {
                                                                                    MapiContact mapicontact = (MapiContact)mapiMessage.ToMapiMessageItem();
                                                                                    if (mapicontact != null)
                                                                                    {
                                                                                        exportCSVLib.WriteContactRecord(mapicontact, emailRecordIndex);
                                                                                    }
                                                                                }
                                                                                else if (mapiMessage.MessageClass.ToLower().Contains("appointment"))
                                                                                {
                                                                                    MapiCalendar mapiCalendar = (MapiCalendar)mapiMessage.ToMapiMessageItem();
                                                                                    if (mapiCalendar != null)
                                                                                    {
                                                                                        exportCSVLib.WriteCalendarRecord(mapiCalendar, emailRecordIndex);
                                                                                    }
                                                                                }
                                                                                else if (mapiMessage.MessageClass.ToLower().Contains("task"))
                                                                                {
                                                                                    MapiTask mapiTask = (MapiTask)mapiMessage.ToMapiMessageItem();
                                                                                    if (mapiTask != null)
                                                                                    {
                                                                                        exportCSVLib.WriteTaskRecord(mapiTask, emailRecordIndex);
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    exportCSVLib.WriteMailRecord(mapiMessage, emailRecordIndex);
                                                                                }
                                                                                if (label2.InvokeRequired)
                                                                                {
                                                                                    label2.Invoke((MethodInvoker)delegate
                                                                                    {
                                                                                        if (mapiMessage.Subject != null)
                                                                                        {
                                                                                            label2.Text = "[ " + emailRecordIndex.ToString() + " of " + totalCountInFetchFolder.ToString() + " ]  :  " + mapiMessage.Subject.ToString();
                                                                                        }
                                                                                    });
                                                                                }
                                                                                else if (mapiMessage.Subject != null)
                                                                                {
                                                                                    label2.Text = "[ " + emailRecordIndex.ToString() + " of " + totalCountInFetchFolder.ToString() + " ]  :  " + mapiMessage.Subject.ToString();
                                                                                }
                                                                            }
                                                                        }
                                                                        catch { }
                                                                    }
                                                                }
                                                            }
                                                            // Outside the full version only the first page is
                                                            // read, so at most 100 messages are listed and at
                                                            // most 30 of them written per folder.
                                                            if (SoftwareAs != "Full Version")
                                                                break;
                                                            // The next page is requested from the current one's
                                                            // NextPage; an empty Items collection ends the
                                                            // do-while.
                                                            ItemCollection = source_imap_client.ListMessagesByPage(ItemCollection.NextPage);
                                                        }
                                                        while (ItemCollection.Items.Count > 0);
                                                    }
                                                    // The writer is closed once paging ends, whether it
                                                    // ran to the last page, hit the trial limit or was
                                                    // cancelled.
                                                    exportCSVLib.CSVClose();
                                                }
                                            }
                                        }
                                        catch (Exception ex) { NoteNotExported(folderInfo, ex); }
                                    }
                                }
                                catch (Exception ex) { NoteNotExported(folderInfo, ex); }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is shown, and any sources not yet reached are not
                // exported.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
