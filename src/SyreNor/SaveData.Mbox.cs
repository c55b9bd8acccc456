/*
 * Exports mail from the entries in sourceFileListData into mbox files, and runs the background
 * export job that chooses among the export routines. LoadData runs as a DoWork handler. It
 * disables the form's controls, dispatches on saveAsType, then re-enables the controls and reports
 * the result. MBOXToMBOX reads two kinds of source: OLM folders through olmConverter, and IMAP
 * folders page by page through source_imap_client. Each message makes a round trip through a
 * temporary .eml file before an MboxrdStorageWriter appends it. checkBox1 decides whether one mbox
 * file takes a whole source or each folder gets its own file; the PST helpers share the pst field.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Aspose.Email;
using Aspose.Email.Storage.Pst;
using MRG.Controls.UI;
using System.Linq;

using Aspose.Email.Mapi;
using System.Collections;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Storage.Mbox;
using SevenZip;

namespace SyreNor
{
    public partial class SaveData : System.Windows.Forms.Form
    {
        /// <summary>
        /// Walks every source entry and fills mbox files, sharing sw and mboxNewFilePath across the
        /// branches. When checkBox1 is checked, one writer spans all folders of a source and is
        /// disposed after them. When it is unchecked, a writer is opened and closed per folder.
        /// Per-folder and per-message errors are caught inside the loops, so one bad folder does
        /// not stop the run; anything that escapes to the outer catch ends the whole export with a
        /// message box.
        /// </summary>
        private void MBOXToMBOX()
        {
            try
            {
                foreach (sourceFileList Item in sourceFileListData)
                {
                    // This path is the single target file in combined mode; in per-folder mode it
                    // is replaced by each folder's own .mbox path before anything is written.
                    string mboxNewFilePath = CrateFolderHirarchyFromPath(_destinationPath, StringConstants.failedEmailFolderName);
                    MboxStorageWriter sw = null;
                    if (checkBox1.Checked)
                    {
                        // Combined mode: this writer is reused for every folder of the current
                        // source and disposed after the source's folder loop ends.
                        sw = new MboxrdStorageWriter(mboxNewFilePath, false);
                    }
                    if (FileType == StringConstants.MailBoxOLM)
                    {
                        // The converter must carry this source's folder info, archive and metadata
                        // setting before IsExtracted, ExtractSelectedEntries or any message read
                        // further down.
                        olmConverter.SetFolderInfo(Item.olmfolderInfo);
                        olmConverter.SetZipFile(Item.zipfile);
                        olmConverter.SetIgnoreMetafile(IgnoreMetafile);
                        currentSource = Item;
                        // For a file source, the store name is the file name with every ".up" and
                        // ".csv" removed, wherever they occur; "box.csv.up" becomes logFolderName
                        // + "box".
                        if (!currentSource.isFolderSelectionOption)
                        {
                            String fn = Path.GetFileName(Item.FilePath);
                            fn = fn.Replace(".up", "");
                            fn = fn.Replace(".csv", "");
                            DestinationStoreName = StringConstants.logFolderName + fn;
                        }
                        else
                        {
                            DestinationStoreName = StringConstants.strMigratedMailFolder;
                        }
                        if (currentSource != null)
                        {
                            foreach (OLMFolderInfo folder in currentSource.olmfolderInfo)
                            {
                                // Cancellation is checked before each folder; breaking here leaves
                                // the remaining folders of this source unvisited.
                                if (dataExportCancelled)
                                {
                                    break;
                                }
                                try
                                {
                                    // The filter result is written back to the tree node so the
                                    // check below uses it; if filtering throws, the node keeps
                                    // whatever checked state it already had.
                                    bool isFolderChecked = FilterFolder(folder.TreeNode.FullPath);
                                    folder.TreeNode.Checked = isFolderChecked;
                                }
                                catch
                                {
                                }
                                if (folder.TreeNode.Checked)
                                {
                                    try
                                    {
                                        string sfolderName = "";
                                        sfolderName = folder.FolderTreePath;
                                        // Turns the folder's tree path into a path relative to the
                                        // source by removing every occurrence of the source path.
                                        // For example, with source "C:\Data", "C:\Data\Inbox"
                                        // becomes "\Inbox". In folder-selection mode, a folder
                                        // equal to the source path maps to strRoot.
                                        if (!currentSource.isFolderSelectionOption)
                                        {
                                            sfolderName = sfolderName.Replace(currentSource.FilePath, "");
                                        }
                                        else
                                        {
                                            if (sfolderName == currentSource.FilePath)
                                            {
                                                sfolderName = StringConstants.strRoot;
                                            }
                                            else
                                            {
                                                sfolderName = sfolderName.Replace(currentSource.FilePath, "");
                                            }
                                        }
                                        // If a colon survives, only the text between the first and
                                        // second colon is kept; "C:\x\Inbox" becomes "\x\Inbox".
                                        if (sfolderName.Contains(":"))
                                        {
                                            string[] foldarr = sfolderName.Split(':');
                                            sfolderName = foldarr[1];
                                        }
                                        try
                                        {
                                            // UI writes are marshalled with Invoke when this runs
                                            // on the worker thread, and done directly otherwise.
                                            if (progressBar1.InvokeRequired)
                                            {
                                                progressBar1.Invoke(new MethodInvoker(delegate
                                                {
                                                    this.label1.Text = StringConstants.strMigratingFolder + sfolderName;
                                                    this.progressBar1.Value = 0;
                                                    this.label1.Refresh();
                                                }));
                                            }
                                            else
                                            {
                                                this.label1.Text = StringConstants.strMigratingFolder + sfolderName;
                                                this.progressBar1.Value = 0;
                                                this.label1.Refresh();
                                            }
                                            // selectedFolderPath is shared form state and is set
                                            // before the folder's file list is gathered from it.
                                            selectedFolderPath = folder.FolderPath;
                                            List<xFileInfo> fileList = new List<xFileInfo>();
                                            fileList = _FindAllFilesInSelectedFolder(selectedFolderPath);

                                            olmConverter.SetTempPath(tempPath);
                                            // Extraction happens only when the converter reports
                                            // nothing extracted yet. Before that, an existing
                                            // temporary folder under tempPath is deleted, and any
                                            // failure to delete it is ignored.
                                            if (!olmConverter.IsExtracted())
                                            {
                                                string tempEmlFolder = tempPath + CommonMethods.GetValueFromKey(11740);
                                                if (Directory.Exists(tempEmlFolder))
                                                {
                                                    try
                                                    {
                                                        DirectoryInfo baseDir1 = new DirectoryInfo(tempEmlFolder);
                                                        olmConverter.DeleteDirectory(baseDir1);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                olmConverter.ExtractSelectedEntries(fileList);
                                            }

                                            int itemCount = 0;
                                            // fileCount is the denominator shown in the progress
                                            // text and includes messages that the date filter or
                                            // the item limit later skip.
                                            int fileCount = fileList.Count;

                                            if (progressBar1.InvokeRequired)
                                            {
                                                progressBar1.Invoke(new MethodInvoker(delegate
                                                {
                                                    // The maximum is fileCount + 2. Only the invoked
                                                    // branch also sets Value to 1; the direct branch
                                                    // keeps the 0 set above.
                                                    this.progressBar1.Maximum = fileCount + 2;
                                                    this.progressBar1.Value = 1;
                                                }));
                                            }
                                            else
                                            {
                                                this.progressBar1.Maximum = fileCount + 2;
                                            }
                                            string dtdn = CrateFolderHirarchyFromPath(_destinationPath, sfolderName);

                                            // Per-folder mode: the mbox file is placed inside the
                                            // folder's directory and named after its last segment,
                                            // so "...\Inbox" gets "...\Inbox\Inbox.mbox".
                                            if (!checkBox1.Checked)
                                            {
                                                Directory.CreateDirectory(dtdn);
                                                DirectoryInfo di = new DirectoryInfo(dtdn);
                                                string folderNameText = di.Name;
                                                mboxNewFilePath = CrateFolderHirarchyFromPath(dtdn, folderNameText + ".mbox");
                                                sw = new MboxrdStorageWriter(mboxNewFilePath, false);
                                            }
                                            foreach (xFileInfo flist in fileList)
                                            {
                                                if (dataExportCancelled)
                                                {
                                                    break;
                                                }
                                                SevenZip.ArchiveFileInfo astr = flist.entry;

                                                string exportEMLFile = "";
                                                MapiMessage dmsg = null;
                                                // In folder-selection mode, messages are loaded from
                                                // extracted file paths; otherwise they are read
                                                // straight from the archive entry, which also
                                                // reports the extracted file path.
                                                if (currentSource.isFolderSelectionOption)
                                                {
                                                    dmsg = olmConverter.LoadItemAsMapiMessage(flist.FilePath);
                                                    exportEMLFile = flist.FilePath;
                                                }
                                                else
                                                {
                                                    dmsg = olmConverter.ReadMessageFromArchive(astr, astr.FileName, out exportEMLFile);
                                                }
                                                if (dmsg != null)
                                                {
                                                    // Unless the software is the full version, a folder
                                                    // stops after 30 counted messages (itemCount 0 to
                                                    // 29). Date-skipped messages also count toward the
                                                    // 30.
                                                    if (SoftwareAs != StringConstants.isFullVersion)
                                                    {
                                                        if (itemCount > 29)
                                                        {
                                                            break;
                                                        }
                                                    }

                                                    bool isSkipMsgFound = false;
                                                    // With checkBox3 checked, a message is kept only
                                                    // when its delivery time passes
                                                    // ShowHiddenTargetFolderDateByDateRange for the two
                                                    // picker values; otherwise it is counted but not
                                                    // written.
                                                    if (checkBox3.Checked)
                                                    {
                                                        if (ShowHiddenTargetFolderDateByDateRange(dmsg.DeliveryTime, dateTimePicker1.Value, dateTimePicker2.Value))
                                                        {
                                                            isSkipMsgFound = false;
                                                        }
                                                        else
                                                        {
                                                            isSkipMsgFound = true;
                                                        }
                                                    }

                                                    if (isSkipMsgFound == false)
                                                    {
                                                        // The MapiMessage is saved as a temporary .eml named
                                                        // by itemCount, reloaded as a MailMessage for the
                                                        // mbox writer, then deleted. The name can therefore
                                                        // repeat across folders without collisions.
                                                        string emlFilePath = "";
                                                        emlFilePath = Path.Combine(tempPath, itemCount.ToString() + ".eml");
                                                        dmsg.Save(emlFilePath, SaveOptions.DefaultEml);
                                                        sw.WriteMessage(MailMessage.Load(emlFilePath));
                                                        File.Delete(emlFilePath);
                                                    }
                                                    // The count rises for skipped messages too, so
                                                    // "n/fileCount" reports messages examined, not
                                                    // messages written.
                                                    itemCount++;
                                                    if (label2.InvokeRequired)
                                                    {
                                                        label2.Invoke(new MethodInvoker(delegate
                                                        {
                                                            // The subject is shown only when it is not null;
                                                            // otherwise the label keeps its previous text.
                                                            if (dmsg.Subject != null)
                                                                this.label2.Text = StringConstants.strExportedItem + itemCount.ToString() + "/" + fileCount.ToString() + "  " + dmsg.Subject.ToString();
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        if (dmsg.Subject != null)
                                                            this.label2.Text = StringConstants.strExportedItem + itemCount.ToString() + "/" + fileCount.ToString() + "  " + dmsg.Subject.ToString();
                                                    }

                                                    dmsg = null;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Failures are recorded against the folder's tree
                                            // path, and the loop moves on to the next folder.
                                            NoteNotExported(folder.TreeNode.FullPath, ex);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        NoteNotExported(folder.TreeNode.FullPath, ex);
                                    }
                                }
                                // Per-folder mode: the writer is closed after each folder. If the
                                // file ended up zero bytes, nothing was written, so it is deleted;
                                // any error while checking or deleting is ignored.
                                if (!checkBox1.Checked)
                                {
                                    if (sw != null)
                                    {
                                        sw.Dispose();
                                    }
                                    try
                                    {
                                        FileInfo fi1 = new FileInfo(mboxNewFilePath);
                                        if (fi1.Length == 0)
                                        {
                                            File.Delete(mboxNewFilePath);
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                    }
                    else if (FileType == StringConstants.MailBoxEMl)
                    {
                        // IMAP source: the store name is built the same way from Item.FileName.
                        // The client and folder list are copied into form fields that the loop
                        // below reads.
                        String fn = Item.FileName;
                        fn = fn.Replace(".up", "");
                        fn = fn.Replace(".csv", "");
                        DestinationStoreName = StringConstants.logFolderName + fn;
                        source_imap_client = Item.source_imap_client;
                        FolderList = Item.FolderList;
                        foreach (clsFolderList xtmFolderIdNmList in FolderList)
                        {
                            if (dataExportCancelled)
                            {
                                break;
                            }
                            else
                            {
                                // The filter result is only read here and is not written back to
                                // the tree node.
                                bool isFolderChecked = FilterFolder(xtmFolderIdNmList.TreeNode.FullPath);
                                if (isFolderChecked)
                                {
                                    try
                                    {
                                        var _Folder = xtmFolderIdNmList.folderInfo;
                                        int countCurrFolderMsg = 0;
                                        ImapMessageInfoCollection msgInfo = null;
                                        // The folder must be selected before listing. The first
                                        // page of up to 100 messages also supplies TotalCount, and
                                        // a folder reporting zero messages is skipped without
                                        // creating any mbox file.
                                        source_imap_client.SelectFolder(_Folder.Name);
                                        ImapPageInfo pageInfo = source_imap_client.ListMessagesByPage(100);
                                        countCurrFolderMsg = pageInfo.TotalCount;
                                        String folderName = _Folder.Name.ToString();
                                        if (countCurrFolderMsg > 0)
                                        {
                                            try
                                            {
                                                if (label2.InvokeRequired)
                                                {
                                                    label2.Invoke(new MethodInvoker(delegate
                                                    {
                                                        // The maximum is the message total + 1 for this
                                                        // folder.
                                                        this.progressBar1.Maximum = countCurrFolderMsg + 1;
                                                        if (_Folder.Name != null)
                                                        {
                                                            this.label1.Text = xtmFolderIdNmList.TreeNode.FullPath;
                                                            this.label2.Text = StringConstants.strMigratingMessage + _Folder.Name;
                                                        }
                                                    }));
                                                }
                                                else
                                                {
                                                    this.progressBar1.Maximum = countCurrFolderMsg + 1;
                                                    if (_Folder.Name != null)
                                                    {
                                                        this.label1.Text = xtmFolderIdNmList.TreeNode.FullPath;
                                                        this.label2.Text = StringConstants.strMigratingMessage + _Folder.Name;
                                                    }
                                                }
                                                if (countCurrFolderMsg > 0)
                                                {
                                                    int itemCount = 0;
                                                    int xcnt = 0;
                                                    string convertedfolderName = folderName;
                                                    // The destination folder is built from the IMAP
                                                    // folder name, and in per-folder mode the mbox file
                                                    // is named after its last segment, as in the OLM
                                                    // branch.
                                                    string dtdn = CrateFolderHirarchyFromPath(_destinationPath, convertedfolderName);
                                                    if (!checkBox1.Checked)
                                                    {
                                                        Directory.CreateDirectory(dtdn);
                                                        DirectoryInfo di = new DirectoryInfo(dtdn);
                                                        string folderNameText = di.Name;
                                                        mboxNewFilePath = CrateFolderHirarchyFromPath(dtdn, folderNameText + ".mbox");
                                                        sw = new MboxrdStorageWriter(mboxNewFilePath, false);
                                                    }
                                                    // Walks pages until the last one. In the full
                                                    // version, NextPage is requested after each page;
                                                    // otherwise only the first page is processed.
                                                    while (true)
                                                    {
                                                        if (pageInfo != null)
                                                        {
                                                            msgInfo = pageInfo.Items;
                                                            if (msgInfo != null)
                                                            {
                                                                foreach (ImapMessageInfo msgInfonew in msgInfo)
                                                                {
                                                                    itemCount++;
                                                                    xcnt++;
                                                                    // itemCount rises before this check, so a limited
                                                                    // version writes at most 30 messages: the 31st
                                                                    // raises it to 31 and breaks out of the page. A
                                                                    // cancel breaks out of the current page the same
                                                                    // way.
                                                                    if (dataExportCancelled || (SoftwareAs != StringConstants.isFullVersion && itemCount > 30))
                                                                    {
                                                                        break;
                                                                    }
                                                                    try
                                                                    {
                                                                        MapiMessage dmsg = null;
                                                                        if (msgInfonew != null)
                                                                        {
                                                                            // Each message is fetched by its sequence number in
                                                                            // the selected folder and converted to a
                                                                            // MapiMessage. A null fetch leaves dmsg null and
                                                                            // nothing is written.
                                                                            MailMessage stmceml = source_imap_client.FetchMessage(msgInfonew.SequenceNumber);
                                                                            if (stmceml != null)
                                                                            {
                                                                                dmsg = MapiMessage.FromMailMessage(stmceml);
                                                                            }
                                                                        }
                                                                        if (dmsg != null)
                                                                        {
                                                                            // The same temporary .eml round trip as the OLM
                                                                            // branch, keyed by the running itemCount.
                                                                            String emlPathIMAP = Path.Combine(tempPath, itemCount.ToString() + ".eml");
                                                                            dmsg.Save(emlPathIMAP, SaveOptions.DefaultEml);
                                                                            sw.WriteMessage(MailMessage.Load(emlPathIMAP));
                                                                            File.Delete(emlPathIMAP);
                                                                        }
                                                                        if (label2.InvokeRequired)
                                                                        {
                                                                            label2.Invoke(new MethodInvoker(delegate
                                                                            {
                                                                                if (dmsg.Subject != null)
                                                                                    this.label2.Text = StringConstants.strExportedItem + itemCount.ToString() + "/" + countCurrFolderMsg.ToString() + "  " + dmsg.Subject.ToString();
                                                                            }));
                                                                        }
                                                                        else
                                                                        {
                                                                            if (dmsg.Subject != null)
                                                                                this.label2.Text = StringConstants.strExportedItem + itemCount.ToString() + "/" + countCurrFolderMsg.ToString() + "  " + dmsg.Subject.ToString();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {

                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // Paging goes through ListMessagesByPage with the
                                                        // previous page's NextPage; LastPage ends the loop.
                                                        if (SoftwareAs == StringConstants.isFullVersion)
                                                        {
                                                            if (pageInfo.LastPage)
                                                            {
                                                                break;
                                                            }
                                                            pageInfo = source_imap_client.ListMessagesByPage(pageInfo.NextPage);
                                                        }
                                                        else
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Errors while exporting a folder are recorded
                                                // against its folder list entry, and the remaining
                                                // folders continue.
                                                NoteNotExported(xtmFolderIdNmList, ex);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        NoteNotExported(xtmFolderIdNmList, ex);
                                    }
                                }
                                // Per-folder mode: close the writer and delete an empty result
                                // file, ignoring any errors, the same way as the OLM branch.
                                if (!checkBox1.Checked)
                                {
                                    if (sw != null)
                                    {
                                        sw.Dispose();
                                    }
                                    try
                                    {
                                        FileInfo fi1 = new FileInfo(mboxNewFilePath);
                                        if (fi1.Length == 0)
                                        {
                                            File.Delete(mboxNewFilePath);
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                    }
                    // Combined mode: the source's single writer is closed only after all its
                    // folders are processed.
                    if (checkBox1.Checked)
                    {
                        sw.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error that escapes the inner handlers stops the processing of all remaining
                // sources.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Background worker entry point; it does nothing when sourceFileListData is null. It locks
        /// the UI, reads splitSize from comboBox1 and creates olmConverter on first use, reusing it
        /// across runs. It then dispatches on saveAsType: the OLM protocol value goes to
        /// ConvertToPST, MBOX to MBOXToMBOX, CSV to ExportFolder, NSF to ConvertToNSF, and the
        /// listed file and image formats to SaveAllMessage. A type matching none of these skips
        /// export but still shows the finished message.
        /// </summary>
        public void LoadData(object sender, DoWorkEventArgs e)
        {
            if (this.sourceFileListData != null)
            {
                try
                {
                    _statusText = "";
                    if (BrowseButton.InvokeRequired)
                    {
                        BrowseButton.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                        {
                            this.BrowseButton.Enabled = false;
                            this.button1.Enabled = false;
                            this.groupBox3.Enabled = false;
                            this.treeView2.Enabled = false;
                            this.fastObjectListView1.Enabled = false;

                            // Convert.ToInt32 throws on non-numeric combo text; the catch below
                            // then restores the controls and shows the error.
                            splitSize = Convert.ToInt32(comboBox1.Text);
                            panel1.Visible = true;
                            loadingCircle1.Active = true;
                        }));
                    }
                    else
                    {
                        this.BrowseButton.Enabled = false;
                        this.button1.Enabled = false;
                        this.groupBox3.Enabled = false;
                        this.treeView2.Enabled = false;
                        this.fastObjectListView1.Enabled = false;

                        splitSize = Convert.ToInt32(comboBox1.Text);
                        panel1.Visible = true;
                        loadingCircle1.Active = true;
                    }

                    // The converter is kept after a run, so a later run reuses the same instance
                    // and any extraction state it holds.
                    if (olmConverter == null)
                    {
                        olmConverter = new Converters.OlmConverter();
                    }

                    if (saveAsType == StringConstants.fileProtocolOLM)
                    {
                        ConvertToPST();
                    }
                    else if (saveAsType == StringConstants.formatMSG)
                    {
                        SaveAllMessage();
                    }
                    else if (saveAsType == StringConstants.formatEML)
                    {
                        SaveAllMessage();
                    }
                    else if (saveAsType == StringConstants.formatMBOX)
                    {
                        MBOXToMBOX();
                    }
                    else if (saveAsType == StringConstants.formatHTML || saveAsType == StringConstants.formatMHTML || saveAsType == StringConstants.formatPDF || saveAsType == StringConstants.formatDOC || saveAsType == StringConstants.formatDOCX || saveAsType == StringConstants.formatRTF || saveAsType == StringConstants.formatTXT || saveAsType == StringConstants.formatXPS || saveAsType == StringConstants.formatTIFF || saveAsType == StringConstants.formatPNG || saveAsType == StringConstants.formatJPG)
                    {
                        SaveAllMessage();
                    }
                    else if (saveAsType == StringConstants.formatEMLX || saveAsType == StringConstants.formatVCF || saveAsType == StringConstants.formatICS || saveAsType == StringConstants.formatALL)
                    {
                        SaveAllMessage();
                    }
                    else if (saveAsType == StringConstants.formatCSV)
                    {
                        ExportFolder();
                    }
                    else if (saveAsType == StringConstants.formatNSF)
                    {
                        ConvertToNSF();
                    }

                    // Unlocks the UI and resets progress, then appends _statusText to the finished
                    // message and opens the destination folder with Process.Start.
                    if (BrowseButton.InvokeRequired)
                    {
                        BrowseButton.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                        {
                            this.BrowseButton.Enabled = true;
                            treeView2.Enabled = true;
                            this.button1.Enabled = true;
                            this.groupBox3.Enabled = true;
                            this.fastObjectListView1.Enabled = true;

                            this.progressBar1.Value = 0;
                            this.label1.Text = "";
                            panel1.Visible = false;
                            loadingCircle1.Active = false;
                            this.label2.Text = StringConstants.strMigrationFinished;
                            MessageBox.Show(StringConstants.strMigrationFinished + _statusText, pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            Process.Start(_destinationPath);
                        }));
                    }
                    else
                    {
                        this.BrowseButton.Enabled = true;
                        this.treeView2.Enabled = true;
                        this.button1.Enabled = true;
                        this.groupBox3.Enabled = true;
                        this.fastObjectListView1.Enabled = true;

                        this.progressBar1.Value = 0;
                        this.label1.Text = "";
                        panel1.Visible = false;
                        loadingCircle1.Active = false;
                        this.label2.Text = StringConstants.strMigrationFinished;
                        MessageBox.Show(StringConstants.strMigrationFinished + _statusText, pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Process.Start(_destinationPath);
                    }

                }
                catch (Exception ex)
                {
                    // The error path always goes through Invoke. It restores the controls and
                    // shows the error only while BrowseButton is still disabled, so an exception
                    // thrown after the finish block re-enabled the UI produces no message.
                    BrowseButton.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                    {
                        if (!this.BrowseButton.Enabled)
                        {
                            this.BrowseButton.Enabled = true;
                            this.treeView2.Enabled = true;
                            this.button1.Enabled = true;
                            this.groupBox3.Enabled = true;
                            this.fastObjectListView1.Enabled = true;
                            panel1.Visible = false;
                            loadingCircle1.Active = false;
                            MessageBox.Show(ex.GetBaseException().Message, pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }));
                }
            }
        }
        /// <summary>
        /// Sets the directory's attributes to Normal and deletes its files. It then recurses into
        /// each subdirectory before deleting the directory itself; a file that cannot be deleted
        /// throws out of the whole call.
        /// </summary>
        public static void RecursiveDelete(DirectoryInfo baseDir)
        {
            baseDir.Attributes = FileAttributes.Normal;
            foreach (var childDir in baseDir.GetFiles())
                childDir.Delete();
            foreach (var childDir in baseDir.GetDirectories())
                RecursiveDelete(childDir);
            baseDir.Delete(true);
        }
        /// <summary>
        /// Returns the string's length; a null string throws inside the try and yields 0.
        /// </summary>
        private int getLength(string str)
        {
            int sum = 0;
            try
            {
                sum = str.Length;
            }
            catch { }
            return sum;
        }
        private string RemoveWhiteSpaces(string EmailStr)
        {
            EmailStr = EmailStr.Replace("Email:No email addresses", "");
            EmailStr = EmailStr.Replace("Email:", "");
            EmailStr = EmailStr.Replace("FILETYPE:EMAIL", "");
            EmailStr = EmailStr.Replace(":", "");
            EmailStr = EmailStr.Replace("Emails_Enabled_List", "");
            EmailStr = EmailStr.Replace("/", "");
            EmailStr = EmailStr.Replace(":", "");
            EmailStr = EmailStr.Replace("\u200f", "");
            EmailStr = EmailStr.Replace(StringConstants.strHiddenMark, "");

            return EmailStr.Replace(" ", string.Empty); //finally removes white spaces within the string
        }
        /// <summary>
        /// Splits on both "\" and "/", drops empty pieces and returns the last one, so "C:\a\b\"
        /// gives "b". An empty or separator-only path gives null.
        /// </summary>
        public string GetLastPathSegment(string path)
        {
            return path.Split(new[] { @"\", "/" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
        }
        /// <summary>
        /// Creates or truncates the file and writes the whole array. Any exception, such as a bad
        /// path or a null array, is written to the console and returns false instead of
        /// propagating.
        /// </summary>
        public bool ByteArrayToFile(string _FileName, byte[] _ByteArray)
        {
            try
            {
                System.IO.FileStream _FileStream =
                   new System.IO.FileStream(_FileName, System.IO.FileMode.Create,
                                            System.IO.FileAccess.Write);
                // Writes a block of bytes to this stream using data from
                // a byte array.
                _FileStream.Write(_ByteArray, 0, _ByteArray.Length);

                // close file stream
                _FileStream.Close();

                return true;
            }
            catch (Exception _Exception)
            {
                Console.WriteLine("Exception caught in process: {0}", _Exception.ToString());
            }

            // error occured, return false
            return false;
        }

        /// <summary>
        /// Resolves a slash- or backslash-separated path inside pst, starting from its root folder.
        /// Each segment is matched by DisplayName, and the last match wins if names repeat; a
        /// missing segment is created with AddSubFolder, so "Inbox/Work" yields root, then Inbox,
        /// then Work. A segment that fails leaves pf at its parent for the next segment. If setup
        /// itself throws, for example when pst is null, the previous _folderInfo is returned
        /// unchanged.
        /// </summary>
        private FolderInfo GetDirectoryInfo(string pth)
        {
            try
            {
                string[] folders = pth.Split(new string[2] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries);
                FolderInfo pf = pst.RootFolder;
                foreach (string folder in folders)
                {
                    if (pst != null)
                    {
                        try
                        {
                            IEnumerable<FolderInfo> fnfInfo = pf.EnumerateFolders();
                            bool isFolderFound = false;
                            foreach (FolderInfo fInfo in fnfInfo)
                            {
                                if (fInfo.DisplayName == folder)
                                {
                                    isFolderFound = true;
                                    pf = fInfo;
                                }
                            }
                            if (!isFolderFound)
                            {
                                pf = pf.AddSubFolder(folder);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                _folderInfo = pf;
            }
            catch
            {

            }
            return _folderInfo;
        }

        /// <summary>
        /// Disposes any open store, then creates a new Unicode PST at Path or opens the existing
        /// file. The PSTStoreName argument is replaced by the pstStoreName field whichever way
        /// checkBox2 is set.
        /// </summary>
        public void CreatePST(string Path, string PSTStoreName)
        {
            ReleaseStore();
            if (checkBox2.Checked)
            {
                PSTStoreName = pstStoreName;
            }
            else
            {
                PSTStoreName = pstStoreName;
            }

            if (!System.IO.File.Exists(Path))
            {
                pst = PersonalStorage.Create(Path, FileFormatVersion.Unicode);
            }
            else
            {
                pst = PersonalStorage.FromFile(Path, true);
            }

            // With a non-empty name, the store is renamed and the predefined folders are created
            // in order; the first failure skips the remaining creations silently.
            if (PSTStoreName != "")
            {
                pst.Store.ChangeDisplayName(PSTStoreName);
                try
                {
                    pst.CreatePredefinedFolder(StringConstants.contactFolderName, StandardIpmFolder.Contacts);
                    pst.CreatePredefinedFolder(StringConstants.calendarFolderName, StandardIpmFolder.Appointments);
                    pst.CreatePredefinedFolder(StringConstants.taskFolderName, StandardIpmFolder.Tasks);
                    pst.CreatePredefinedFolder(StringConstants.strRoot, StandardIpmFolder.Outbox);
                    pst.CreatePredefinedFolder(StringConstants.strArchiveFolder, StandardIpmFolder.Journal);
                    pst.CreatePredefinedFolder(StringConstants.strInboxFolder, StandardIpmFolder.Inbox);
                    pst.CreatePredefinedFolder(StringConstants.strSentItemFolder, StandardIpmFolder.SentItems);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Disposes the current store, ignoring any error. pst keeps its reference afterwards, and
        /// CreatePST assigns a new store to it right after calling this.
        /// </summary>
        public void ReleaseStore()
        {
            try
            {
                if (pst != null)
                {
                    pst.Dispose();
                }
            }
            catch
            {

            }
        }
    }
}
