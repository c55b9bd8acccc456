/*
 * Builds the message list for the folder picked in the tree, either from an OLM archive through
 * olmConverter or from an IMAP server through source_imap_client, and adds one clsMessageHeader
 * row per message to listViewMessageList. The tree selection handler finds the source that owns
 * the selected node and maps the node path to a folder. It then starts a new BackgroundWorker that
 * runs Thread_open_email, which marshals every UI change through Invoke. For IMAP, the worker
 * calls GetMessageListFromSelectedFolder, which pages through the folder. Shared fields such as
 * FileType, currentSource, selectedFolderPath, selectedImapFolder and cancelProcess must be set
 * before the worker starts. Helpers for erasing folders, writing bytes, converting RTF and opening
 * a double-clicked message complete the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using SevenZip;
using Aspose.Email.Mapi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Aspose.Email.Clients;
using System.Net.Mail;
using System.Net.NetworkInformation;
using CsvHelper;
using Aspose.Email.Clients.Imap;
using Aspose.Email;
using MRG.Controls.UI;
using CsvHelper.Configuration;

namespace SyreNor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Worker body started from the tree handlers; it reads FileType, selectedFolderPath,
        /// currentSource and selectedImapFolder, which those handlers set before calling
        /// RunWorkerAsync, and stops early when cancelProcess becomes true.
        /// </summary>
        private void Thread_open_email(object sender, DoWorkEventArgs e)
        {
            // The same UI steps are written twice so the method works both on the worker thread,
            // where controls must be reached through Invoke, and on the UI thread; the tree stays
            // disabled until the final block re-enables it.
            if (folderTreeView.InvokeRequired)
            {
                folderTreeView.Invoke(new MethodInvoker(delegate
                {
                    folderTreeView.Enabled = false;
                    listViewMessageList.ClearObjects();
                    waitPanel.Visible = true;
                    loadingCircle.Active = true;
                    lblPleaseWait.Visible = true;
                }));
            }
            else
            {
                folderTreeView.Enabled = false;
                listViewMessageList.ClearObjects();
                waitPanel.Visible = true;
                loadingCircle.Active = true;
                lblPleaseWait.Visible = true;
            }

            // Only "OLM" and "IMAP" load anything; any other FileType falls straight through to
            // the closing UI reset.
            if (FileType == "OLM")
            {
                int loadedCount;

                try
                {
                    // A new list per run keeps headers from the previously selected folder out of
                    // olmMessageHeaders.
                    olmMessageHeaders = new List<clsMessageHeader>();
                }
                catch (Exception)
                {
                    
                }

                folderFiles = new List<xFileInfo>();
                folderFiles = GetFolderFiles(selectedFolderPath);

                if (folderTreeView.InvokeRequired)
                {
                    folderTreeView.Invoke(new MethodInvoker(delegate
                    {
                        columnSender.Text = "Sender";
                        columnSubject.Text = "Subject";
                        columnDate.Text = "Date";
                    }));
                }
                else
                {
                    columnSender.Text = "Sender";
                    columnSubject.Text = "Subject";
                    columnDate.Text = "Date";
                }

                // Plain concatenation, so tempPath must already end with a separator; with
                // "C:\Temp\" this gives "C:\Temp\OLMAttachments".
                string attachmentFolderPath = tempPath + "OLMAttachments";

                loadedCount = 0;
                // Attachments extracted by an earlier load are removed first; a failed delete is
                // ignored so that listing still goes ahead.
                if (Directory.Exists(attachmentFolderPath))
                {
                    try
                    {
                        DirectoryInfo attachmentDirectory = new DirectoryInfo(attachmentFolderPath);
                        RecursiveDelete(attachmentDirectory);
                    }
                    catch
                    {

                    }
                }

                olmConverter.SetTempPath(tempPath);
                // A source that is not opened as an extracted folder has its entries extracted
                // from the archive before the loop reads them one by one.
                if (!currentSource.isFolderSelectionOption)
                {
                    olmConverter.ExtractSelectedEntries(folderFiles);
                }

                // cancelProcess is checked once per file, so a cancel takes effect before the next
                // message is read and the closing UI reset still runs.
                foreach (xFileInfo xfile in folderFiles)
                {
                    if (cancelProcess)
                    {
                        break;
                    }

                    SevenZip.ArchiveFileInfo entry = xfile.entry;
                    string emlfilepath = "";
                    MapiMessage msg = null;

                    clsMessageHeader messageheader = new clsMessageHeader();

                    // Archive sources read through the 7-Zip entry and folder sources through a
                    // file path; a null FileName or empty FilePath leaves msg null, so that file
                    // is skipped and not counted.
                    if (!currentSource.isFolderSelectionOption)
                    {
                        if (entry.FileName != null)
                        {
                            messageheader.entry = entry;

                            msg = olmConverter.ReadMessageFromArchive(entry, entry.FileName, out emlfilepath);
                            messageheader.emlfilepath = emlfilepath;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(xfile.FilePath))
                        {
                            messageheader.cPath = xfile.FilePath;
                            messageheader.emlfilepath = xfile.FilePath;
                            msg = olmConverter.LoadItemAsMapiMessage(xfile.FilePath);
                        }
                    }

                    if (msg != null)
                    {
                        messageheader.Att = false;
                        // Att is true only when the message has at least one attachment.
                        if (msg.Attachments != null && msg.Attachments.Count > 0)
                        {
                            messageheader.Att = true;
                        }
                        messageheader.isRead = false;

                        string strFrom = msg.SenderName;
                        if (msg.SenderEmailAddress != "" && msg.SenderEmailAddress != null)
                        {
                            strFrom += " <" + msg.SenderEmailAddress + ">";
                        }
                        messageheader.szTYPE = msg.MessageClass;

                        messageheader.szFrom = strFrom;
                        messageheader.szSubject = msg.Subject;
                        // DeliveryTime is turned into text with the current culture's format, so
                        // the date column is stored as a string.
                        messageheader.szDate = msg.DeliveryTime.ToString();

                        // Control.Invoke runs the delegate synchronously on the UI thread, and
                        // also works when already on it, so the row is in the list before the
                        // header is recorded.
                        listViewMessageList.Invoke(new MethodInvoker(() => listViewMessageList.AddObject(messageheader)));
                        olmMessageHeaders.Add(messageheader);
                        // loadedCount counts only messages that produced a MapiMessage, while the
                        // total shown is folderFiles.Count, so skipped files make the last
                        // "Message n of m" show n below m.
                        loadedCount++;

                        if (folderTreeView.InvokeRequired)
                        {
                            folderTreeView.Invoke(new MethodInvoker(delegate
                            {
                                statusLabel.Text = messageheader.szSubject;
                                lblWaitStatus.Text = "Loading emails from olm file. Message " + loadedCount.ToString() + " of " + folderFiles.Count.ToString() + ".";
                                lblWaitStatus.Refresh();
                            }));
                        }
                        else
                        {
                            statusLabel.Text = messageheader.szSubject;
                            lblWaitStatus.Text = "Loading emails from olm file. Message " + loadedCount.ToString() + " of " + folderFiles.Count.ToString() + ".";
                            lblWaitStatus.Refresh();
                        }
                    }
                }
            }
            else if (FileType == "IMAP")
            {
                GetMessageListFromSelectedFolder(selectedImapFolder);
            }

            // The closing reset runs after either branch and after a cancel; the return after
            // Invoke keeps the direct-path copy below from running a second time.
            if (folderTreeView.InvokeRequired)
            {
                folderTreeView.Invoke(new MethodInvoker(delegate
                {
                    progressBar.Value = 0;
                    statusLabel.Text = "Loaded successfully.";
                    folderTreeView.Enabled = true;
                    waitPanel.Visible = false;
                    loadingCircle.Active = false;
                    lblPleaseWait.Visible = false;
                }));
                return;
            }

            progressBar.Value = 0;
            statusLabel.Text = "Loaded successfully.";
            folderTreeView.Enabled = true;
            waitPanel.Visible = false;
            loadingCircle.Active = false;
            lblPleaseWait.Visible = false;
        }

        /// <summary>
        /// Lists an IMAP folder 100 messages at a time and appends to imapMessageList and
        /// imapMessageHeaders, which SetImapMessagesFromFolderPath replaces just before the worker
        /// starts; both lists are then stored on folderList so the folder object keeps its listing.
        /// Any exception outside the per-message handlers ends the listing and is shown in a
        /// message box.
        /// </summary>
        private void GetMessageListFromSelectedFolder(clsFolderList folderList)
        {
            int messageCount = 0;

            try
            {
                if (!cancelProcess)
                {
                    Pk6Pg0Ston = false;

                    if (source_imap_client != null)
                    {
                        if (folderList.folderInfo != null)
                        {
                            messageCount = 0;

                            List<Aspose.Email.Clients.Imap.ImapPageInfo> pageInfoList = new List<Aspose.Email.Clients.Imap.ImapPageInfo>();
                            ImapMessageInfoCollection messageInfoCollection = null;
                            // The folder must be selected first because ListMessagesByPage lists
                            // the currently selected folder.
                            source_imap_client.SelectFolder(folderList.folderInfo.Name);
                            // The first page's TotalCount is the size of the whole folder; with
                            // 250 messages the pages hold 100, 100 and 50 items and the progress
                            // bar maximum is 250.
                            Aspose.Email.Clients.Imap.ImapPageInfo pageInfo = source_imap_client.ListMessagesByPage(100);
                            pageInfoList.Add(pageInfo);
                            messageCount = messageCount + pageInfo.TotalCount;
                            messageCount = pageInfo.TotalCount;

                            if (folderTreeView.InvokeRequired)
                            {
                                folderTreeView.Invoke(new MethodInvoker(delegate
                                {
                                    progressBar.Maximum = messageCount;
                                }));
                            }
                            else
                            {
                                progressBar.Maximum = messageCount;
                            }

                            // An empty folder skips paging, but the (empty) lists are still
                            // assigned to folderList below.
                            if (messageCount > 0)
                            {
                                int messageIndex = 0;
                                bool lastPage = false;

                                // Each pass handles the current page, then records LastPage and
                                // requests the next page before the loop condition is tested, so
                                // the loop ends after the page flagged as last or on cancel.
                                do
                                {
                                    if (!cancelProcess)
                                    {
                                        if (pageInfo != null)
                                        {
                                            messageInfoCollection = pageInfo.Items;
                                            if (messageInfoCollection != null)
                                            {
                                                foreach (ImapMessageInfo messageInfo in messageInfoCollection)
                                                {
                                                    // Each message has its own try, so an exception
                                                    // while building one header skips that message and
                                                    // messageIndex is not advanced for it.
                                                    if (!cancelProcess)
                                                    {
                                                        try
                                                        {
                                                            imapMessageList.Add(messageInfo);

                                                            clsMessageHeader header = new clsMessageHeader();
                                                            header.Att = false;
                                                            header.no = messageIndex;
                                                            header.szDate = messageInfo.Date.ToString();
                                                            header.szFrom = messageInfo.From.DisplayName;
                                                            header.szTYPE = "email";

                                                            // The address is appended in the "Name <address>"
                                                            // form unless, ignoring case, it contains
                                                            // "<noreply@".
                                                            if (messageInfo.From.Address != "" && messageInfo.From.Address != null)
                                                            {
                                                                if (!messageInfo.From.Address.ToLower().Contains("<noreply@"))
                                                                {
                                                                    header.szFrom += " <" + messageInfo.From.Address + ">";
                                                                }
                                                            }
                                                            header.szSubject = messageInfo.Subject;
                                                            if (listViewMessageList.InvokeRequired)
                                                            {
                                                                listViewMessageList.Invoke(new MethodInvoker(delegate
                                                                {
                                                                    listViewMessageList.AddObject(header);
                                                                }));
                                                            }
                                                            else
                                                            {
                                                                listViewMessageList.AddObject(header);
                                                            }
                                                            imapMessageHeaders.Add(header);

                                                            // Progress display failures are caught separately so
                                                            // they never drop a message; the update is skipped
                                                            // for messages with a null Subject.
                                                            try
                                                            {
                                                                if (folderTreeView.InvokeRequired)
                                                                {
                                                                    folderTreeView.Invoke(new MethodInvoker(delegate
                                                                    {
                                                                        if (messageInfo.Subject != null)
                                                                        {
                                                                            // messageIndex starts at 0 and is increased after
                                                                            // this update, so the bar stays below its maximum;
                                                                            // for 250 messages the last value set is 249.
                                                                            progressBar.Value = messageIndex;
                                                                            statusLabel.Text = "Message " + messageIndex.ToString() + " of " + messageCount.ToString() + " : " + messageInfo.Subject.ToString() + " is loading";
                                                                            lblWaitStatus.Text = "Loading emails from olm file. Message " + messageIndex.ToString() + " of " + messageCount.ToString() + ".";
                                                                            lblWaitStatus.Refresh();
                                                                        }
                                                                    }));
                                                                }
                                                                else
                                                                {
                                                                    if (messageInfo.Subject != null)
                                                                    {
                                                                        progressBar.Value = messageIndex;
                                                                        statusLabel.Text = "Message " + messageIndex.ToString() + " of " + messageCount.ToString() + " : " + messageInfo.Subject.ToString() + " is loading";
                                                                        lblWaitStatus.Text = "Loading emails from olm file. Message " + messageIndex.ToString() + " of " + messageCount.ToString() + ".";
                                                                        lblWaitStatus.Refresh();
                                                                    }
                                                                }
                                                            }
                                                            catch
                                                            {

                                                            }
                                                            messageIndex++;
                                                        }
                                                        catch
                                                        {

                                                        }

                                                    }
                                                }
                                            }
                                        }

                                        // LastPage has to be read from the page just processed,
                                        // before pageInfo is replaced by the next request.
                                        lastPage = pageInfo.LastPage;
                                        pageInfo = source_imap_client.ListMessagesByPage(pageInfo.NextPage);
                                    }
                                }
                                while (!cancelProcess && !lastPage);
                            }
                        }

                        // The folder keeps references to the same list objects the worker filled,
                        // not copies.
                        folderList.MessageList = imapMessageList;
                        folderList.MessageHeaderList = imapMessageHeaders;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported to the user and not rethrown, so Thread_open_email still
                // runs its closing UI reset.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Deletes the files in folderPath and, if recursive, its subfolders depth first, then the
        /// folder itself. Single file or subfolder failures are ignored; the result is false when
        /// the folder is missing or the final Directory.Delete fails, which also happens when
        /// anything is left inside, such as subfolders when recursive is false.
        /// </summary>
        public static bool EraseDirectory(string folderPath, bool recursive)
        {
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    return false;
                }

                try
                {
                    foreach (string filename in Directory.GetFiles(folderPath))
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch
                        {

                        }
                    }
                }
                catch
                {

                }

                // Subfolders are emptied and removed before this folder, because Directory.Delete
                // without the recursive flag only removes an empty directory.
                if (recursive)
                {
                    try
                    {
                        foreach (string folder in Directory.GetDirectories(folderPath))
                        {
                            try
                            {
                                EraseDirectory(folder, recursive);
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


                try
                {
                    Directory.Delete(folderPath);
                }
                catch
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Walks sourceFileListData and, for each source tried, overwrites nodeSource, FolderList
        /// and SourceOLMPath, stopping after the first folder match, so these fields refer to the
        /// matching source or, if none matches, to the last one. folderTreeView.SelectedNode must
        /// not be null here.
        /// </summary>
        private void Node_Move()
        {
            bool matched = false;

            foreach (sourceFileList item in sourceFileListData)
            {
                if (matched == true)
                    break;

                nodeSource = item;
                FolderList = item.FolderList;
                SourceOLMPath = nodeSource.FilePath;
                Pk6Pg0Ston = false;

                TreeNode selectedNode = folderTreeView.SelectedNode;
                string filterPath = "";
                selectedFolderPath = "";

                filterPath = selectedNode.FullPath;
                // Removing the source path and its separator from FullPath leaves the node's path
                // inside that source.
                filterPath = filterPath.Replace(nodeSource.FilePath + @"\", "");

                if (filterPath != "" && nodeSource.olmfolderInfo != null)
                {
                    foreach (OLMFolderInfo folderItem in nodeSource.olmfolderInfo)
                    {
                        // Both sides drop the root labels and every backslash before comparing, so
                        // "Root - mailbox\Inbox\Sub" and "Inbox\Sub" both reduce to "InboxSub".
                        string path = folderItem.FolderTreePath;
                        path = path.Replace(@"Root - mailbox", "");
                        path = path.Replace(@"Root - archive", "");
                        path = path.Replace(@"Orphans", "");
                        path = path.Replace(@"\", "");

                        filterPath = filterPath.Replace(@"\", "");
                        filterPath = filterPath.Replace(@"Root - mailbox", "");
                        filterPath = filterPath.Replace(@"Root - archive", "");
                        filterPath = filterPath.Replace(@"Orphans", "");

                        if (filterPath == path)
                        {
                            // A match under "Root - archive\" still ends the search, but leaves
                            // selectedFolderPath empty.
                            if (!folderItem.FolderPath.Contains(@"Root - archive\"))
                            {
                                selectedFolderPath = folderItem.FolderPath;
                            }
                            matched = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tree selection handler: clears cancelProcess so the next load can run, ignores
        /// selections made while the tree is still being built, then starts an OLM load or hands
        /// IMAP nodes to SetImapMessagesFromFolderPath.
        /// </summary>
        private void treeViewOLMFolder_AfterSelect(object sender, TreeViewEventArgs e)
        {
            cancelProcess = false;
            lblWaitStatus.Text = "Select a email to view";

            try
            {
                if (!isTreeLoaded)
                {
                    return;
                }

                TreeNode currentTreeNode = folderTreeView.SelectedNode;

                if (FileType == "OLM")
                {
                    // The root node's Text is the source file path, and that is how the owning
                    // source is found; if none matches, currentSource and the converter keep their
                    // previous settings.
                    while (currentTreeNode.Parent != null)
                    {
                        currentTreeNode = currentTreeNode.Parent;
                    }

                    foreach (sourceFileList item in sourceFileListData)
                    {
                        if (item.FilePath == currentTreeNode.Text)
                        {
                            // The converter is reconfigured for the owning source before any
                            // worker reads messages through it.
                            olmConverter.SetFolderInfo(item.olmfolderInfo);
                            olmConverter.SetZipFile(item.zipfile);
                            currentSource = item;
                            olmConverter.SetIgnoreMetafile(ignoreMetafile);
                            olmConverter.SetExtracted(item.isFolderSelectionOption);
                        }
                    }

                    try
                    {
                        Pk6Pg0Ston = false;
                        TreeNode node = folderTreeView.SelectedNode;

                        string filterPath = "";
                        selectedFolderPath = "";

                        filterPath = node.FullPath;
                        // The first Replace removes "source\" from child paths; the second handles
                        // the root node itself, which becomes empty and so starts no load.
                        filterPath = filterPath.Replace(currentSource.FilePath + @"\", "");
                        filterPath = filterPath.Replace(currentSource.FilePath, "");

                        if (!string.IsNullOrEmpty(filterPath))
                        {
                            foreach (OLMFolderInfo item in currentSource.olmfolderInfo)
                            {
                                string path = item.FolderTreePath;
                                // Unlike Node_Move, the relative path must equal FolderTreePath
                                // exactly, backslashes and root labels included.
                                if (filterPath == path)
                                {
                                    selectedFolderPath = item.FolderPath;
                                    break;
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(selectedFolderPath))
                        {
                            currentFolderPath = selectedFolderPath;
                            // A new worker is created per selection with no completion handler;
                            // Thread_open_email restores the UI itself when it finishes.
                            System.ComponentModel.BackgroundWorker loadEmail = new System.ComponentModel.BackgroundWorker();
                            loadEmail.DoWork += new DoWorkEventHandler(Thread_open_email);
                            loadEmail.RunWorkerAsync();
                        }
                    }
                    catch
                    {

                    }
                }
                else
                {
                    // IMAP folders are listed only while source_connecting_thread is true and a
                    // client exists.
                    if (source_connecting_thread)
                    {
                        if (source_imap_client != null)
                        {
                            try
                            {
                                Pk6Pg0Ston = false;
                                TreeNode node = folderTreeView.SelectedNode;

                                SetImapMessagesFromFolderPath(node);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }
        /// <summary>
        /// Finds the IMAP folder whose FullPath equals the node's, switching source_imap_client,
        /// FolderList and currentFolderPath to each source in turn so that after the break they
        /// belong to the matching source. It then clears the list and starts Thread_open_email to
        /// fetch the headers.
        /// </summary>
        private void SetImapMessagesFromFolderPath(TreeNode node)
        {
            try
            {
                if (node != null)
                {
                    string path = "";
                    selectedFolderPath = "";

                    path = node.FullPath;
                    selectedImapFolder = null;

                    try
                    {
                        foreach (sourceFileList item in sourceFileListData)
                        {
                            source_imap_client = item.source_imap_client;
                            FolderList = item.FolderList;

                            // With a node path "acct\Inbox" and a source FilePath "acct",
                            // currentFolderPath becomes "\Inbox".
                            currentFolderPath = path.Replace(item.FilePath, "");

                            if (FolderList != null)
                            {
                                foreach (var folderlist in FolderList)
                                {
                                    if (folderlist.FullPath == node.FullPath)
                                    {
                                        selectedImapFolder = folderlist;
                                        break;
                                    }
                                }

                                if (selectedImapFolder != null)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    {

                    }

                    if (selectedImapFolder != null)
                    {
                        // The list is cleared here on the UI thread; Thread_open_email clears it
                        // again before loading.
                        listViewMessageList.ClearObjects();
                        if (selectedImapFolder.folderInfo != null)
                        {
                            // Fresh lists are created before the worker starts, because
                            // GetMessageListFromSelectedFolder only appends to them.
                            imapMessageHeaders = new List<clsMessageHeader>();
                            imapMessageList = new List<ImapMessageInfo>();

                            // Clearing the stored headers makes each selection fetch the listing
                            // from the server again.
                            selectedImapFolder.MessageHeaderList = null;
                            if (selectedImapFolder.MessageHeaderList == null)
                            {
                                System.ComponentModel.BackgroundWorker loadEmail = new System.ComponentModel.BackgroundWorker();
                                loadEmail.DoWork += new DoWorkEventHandler(Thread_open_email);
                                loadEmail.RunWorkerAsync();
                            }
                            else
                            {
                                listViewMessageList.AddObjects(selectedImapFolder.MessageHeaderList);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }
        /// <summary>
        /// Writes the whole byte array to outFile, creating it or overwriting an existing file, and
        /// returns true; any failure, including a null array, is written to the console and gives
        /// false.
        /// </summary>
        private bool CreateFile(string outFile, byte[] outbyteArray)
        {

            try
            {
                using (FileStream outStream = new FileStream(outFile,
                    FileMode.Create,
                    FileAccess.Write))
                {
                    // Write the contents to the file
                    outStream.Write(outbyteArray, 0, outbyteArray.Length);
                    outStream.Close();
                }

                return true;

            }
            catch (Exception ex)
            {
                Console.WriteLine("Unable to create file : {0}", ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// A RichTextBox parses the RTF and its Text property gives the plain text; RTF it cannot
        /// parse throws, which is caught, so the result is then an empty string.
        /// </summary>
        private string ConvertRtfToPlainText(string rtf)
        {
            string plainText = "";

            try
            {
                // Create a new RichTextBox
                System.Windows.Forms.RichTextBox rtBox = new System.Windows.Forms.RichTextBox
                {
                    Rtf = rtf
                };

                // Retrieve the plain text from the RichTextBox
                plainText = rtBox.Text;
            }
            catch { }

            return plainText;

        }

        /// <summary>
        /// Opens the message in the selected row with the viewer for the current FileType; nothing
        /// happens when no row is selected or FileType is neither "OLM" nor "IMAP".
        /// </summary>
        private void listViewMessageList_DoubleClick(object sender, EventArgs e)
        {
            object selectedObject = listViewMessageList.SelectedObject;

            if (selectedObject == null)
            {
                return;
            }

            if (FileType == "OLM")
            {
                // Every row added by this form is a clsMessageHeader, so the cast matches what the
                // loaders put in the list.
                clsMessageHeader messageHeader = (clsMessageHeader)selectedObject;
                ShowOlmMessage(messageHeader);
            }
            else if (FileType == "IMAP")
            {
                clsMessageHeader messageHeader = (clsMessageHeader)selectedObject;
                ShowImapMessage(messageHeader);
            }
        }
    }
}
