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
        private void Thread_open_email(object sender, DoWorkEventArgs e)
        {
            if (WMCOxvkwFl.InvokeRequired)
            {
                WMCOxvkwFl.Invoke(new MethodInvoker(delegate
                {
                    WMCOxvkwFl.Enabled = false;
                    CrlOiuVPoT.ClearObjects();
                    EeP3K5F387.Visible = true;
                    yv93GeBZ1E.Active = true;
                    Mf63WxSo1W.Visible = true;
                }));
            }
            else
            {
                WMCOxvkwFl.Enabled = false;
                CrlOiuVPoT.ClearObjects();
                EeP3K5F387.Visible = true;
                yv93GeBZ1E.Active = true;
                Mf63WxSo1W.Visible = true;
            }

            if (fPvOHjWVOh == "OLM")
            {
                int loadedCount;

                try
                {
                    VlrOk9Ueqs = new List<clsMessageHeader>();
                }
                catch (Exception)
                {
                    
                }

                iZjPI8IVWi = new List<xFileInfo>();
                iZjPI8IVWi = GetFolderFiles(yXkPw9gLH6);

                if (WMCOxvkwFl.InvokeRequired)
                {
                    WMCOxvkwFl.Invoke(new MethodInvoker(delegate
                    {
                        GHyOXR65Sx.Text = "Sender";
                        tIvOV0kZSI.Text = "Subject";
                        oNxOQvq8nH.Text = "Date";
                    }));
                }
                else
                {
                    GHyOXR65Sx.Text = "Sender";
                    tIvOV0kZSI.Text = "Subject";
                    oNxOQvq8nH.Text = "Date";
                }

                string attachmentFolderPath = gdBPil2ZTc + "OLMAttachments";

                loadedCount = 0;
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

                qgbPQRJi2T.SetTempPath(gdBPil2ZTc);
                if (!imZO2bDHag.isFolderSelectionOption)
                {
                    qgbPQRJi2T.ExtractSelectedEntries(iZjPI8IVWi);
                }

                foreach (xFileInfo xfile in iZjPI8IVWi)
                {
                    if (WkCPFENyCk)
                    {
                        break;
                    }

                    SevenZip.ArchiveFileInfo entry = xfile.entry;
                    string emlfilepath = "";
                    MapiMessage msg = null;

                    clsMessageHeader messageheader = new clsMessageHeader();

                    if (!imZO2bDHag.isFolderSelectionOption)
                    {
                        if (entry.FileName != null)
                        {
                            messageheader.entry = entry;

                            msg = qgbPQRJi2T.ReadMessageFromArchive(entry, entry.FileName, out emlfilepath);
                            messageheader.emlfilepath = emlfilepath;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(xfile.FilePath))
                        {
                            messageheader.cPath = xfile.FilePath;
                            messageheader.emlfilepath = xfile.FilePath;
                            msg = qgbPQRJi2T.LoadItemAsMapiMessage(xfile.FilePath);
                        }
                    }

                    if (msg != null)
                    {
                        messageheader.Att = false;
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
                        messageheader.szDate = msg.DeliveryTime.ToString();

                        CrlOiuVPoT.Invoke(new MethodInvoker(() => CrlOiuVPoT.AddObject(messageheader)));
                        VlrOk9Ueqs.Add(messageheader);
                        loadedCount++;

                        if (WMCOxvkwFl.InvokeRequired)
                        {
                            WMCOxvkwFl.Invoke(new MethodInvoker(delegate
                            {
                                tgBOFXFKEL.Text = messageheader.szSubject;
                                vE83uxGCJx.Text = "Loading emails from olm file. Message " + loadedCount.ToString() + " of " + iZjPI8IVWi.Count.ToString() + ".";
                                vE83uxGCJx.Refresh();
                            }));
                        }
                        else
                        {
                            tgBOFXFKEL.Text = messageheader.szSubject;
                            vE83uxGCJx.Text = "Loading emails from olm file. Message " + loadedCount.ToString() + " of " + iZjPI8IVWi.Count.ToString() + ".";
                            vE83uxGCJx.Refresh();
                        }
                    }
                }
            }
            else if (fPvOHjWVOh == "IMAP")
            {
                GetMessageListFromSelectedFolder(C6IPp1i8ix);
            }

            if (WMCOxvkwFl.InvokeRequired)
            {
                WMCOxvkwFl.Invoke(new MethodInvoker(delegate
                {
                    ehPOc3IIl6.Value = 0;
                    tgBOFXFKEL.Text = "Loaded successfully.";
                    WMCOxvkwFl.Enabled = true;
                    EeP3K5F387.Visible = false;
                    yv93GeBZ1E.Active = false;
                    Mf63WxSo1W.Visible = false;
                }));
                return;
            }

            ehPOc3IIl6.Value = 0;
            tgBOFXFKEL.Text = "Loaded successfully.";
            WMCOxvkwFl.Enabled = true;
            EeP3K5F387.Visible = false;
            yv93GeBZ1E.Active = false;
            Mf63WxSo1W.Visible = false;
        }

        private void GetMessageListFromSelectedFolder(clsFolderList folderList)
        {
            int messageCount = 0;

            try
            {
                if (!WkCPFENyCk)
                {
                    Pk6Pg0Ston = false;

                    if (source_imap_client != null)
                    {
                        if (folderList.folderInfo != null)
                        {
                            messageCount = 0;

                            List<Aspose.Email.Clients.Imap.ImapPageInfo> pageInfoList = new List<Aspose.Email.Clients.Imap.ImapPageInfo>();
                            ImapMessageInfoCollection messageInfoCollection = null;
                            source_imap_client.SelectFolder(folderList.folderInfo.Name);
                            Aspose.Email.Clients.Imap.ImapPageInfo pageInfo = source_imap_client.ListMessagesByPage(100);
                            pageInfoList.Add(pageInfo);
                            messageCount = messageCount + pageInfo.TotalCount;
                            messageCount = pageInfo.TotalCount;

                            if (WMCOxvkwFl.InvokeRequired)
                            {
                                WMCOxvkwFl.Invoke(new MethodInvoker(delegate
                                {
                                    ehPOc3IIl6.Maximum = messageCount;
                                }));
                            }
                            else
                            {
                                ehPOc3IIl6.Maximum = messageCount;
                            }

                            if (messageCount > 0)
                            {
                                int messageIndex = 0;
                                bool lastPage = false;

                                do
                                {
                                    if (!WkCPFENyCk)
                                    {
                                        if (pageInfo != null)
                                        {
                                            messageInfoCollection = pageInfo.Items;
                                            if (messageInfoCollection != null)
                                            {
                                                foreach (ImapMessageInfo messageInfo in messageInfoCollection)
                                                {
                                                    if (!WkCPFENyCk)
                                                    {
                                                        try
                                                        {
                                                            ME1PXH4N7M.Add(messageInfo);

                                                            clsMessageHeader header = new clsMessageHeader();
                                                            header.Att = false;
                                                            header.no = messageIndex;
                                                            header.szDate = messageInfo.Date.ToString();
                                                            header.szFrom = messageInfo.From.DisplayName;
                                                            header.szTYPE = "email";

                                                            if (messageInfo.From.Address != "" && messageInfo.From.Address != null)
                                                            {
                                                                if (!messageInfo.From.Address.ToLower().Contains("<noreply@"))
                                                                {
                                                                    header.szFrom += " <" + messageInfo.From.Address + ">";
                                                                }
                                                            }
                                                            header.szSubject = messageInfo.Subject;
                                                            if (CrlOiuVPoT.InvokeRequired)
                                                            {
                                                                CrlOiuVPoT.Invoke(new MethodInvoker(delegate
                                                                {
                                                                    CrlOiuVPoT.AddObject(header);
                                                                }));
                                                            }
                                                            else
                                                            {
                                                                CrlOiuVPoT.AddObject(header);
                                                            }
                                                            hY5PVSglas.Add(header);

                                                            try
                                                            {
                                                                if (WMCOxvkwFl.InvokeRequired)
                                                                {
                                                                    WMCOxvkwFl.Invoke(new MethodInvoker(delegate
                                                                    {
                                                                        if (messageInfo.Subject != null)
                                                                        {
                                                                            ehPOc3IIl6.Value = messageIndex;
                                                                            tgBOFXFKEL.Text = "Message " + messageIndex.ToString() + " of " + messageCount.ToString() + " : " + messageInfo.Subject.ToString() + " is loading";
                                                                            vE83uxGCJx.Text = "Loading emails from olm file. Message " + messageIndex.ToString() + " of " + messageCount.ToString() + ".";
                                                                            vE83uxGCJx.Refresh();
                                                                        }
                                                                    }));
                                                                }
                                                                else
                                                                {
                                                                    if (messageInfo.Subject != null)
                                                                    {
                                                                        ehPOc3IIl6.Value = messageIndex;
                                                                        tgBOFXFKEL.Text = "Message " + messageIndex.ToString() + " of " + messageCount.ToString() + " : " + messageInfo.Subject.ToString() + " is loading";
                                                                        vE83uxGCJx.Text = "Loading emails from olm file. Message " + messageIndex.ToString() + " of " + messageCount.ToString() + ".";
                                                                        vE83uxGCJx.Refresh();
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

                                        lastPage = pageInfo.LastPage;
                                        pageInfo = source_imap_client.ListMessagesByPage(pageInfo.NextPage);
                                    }
                                }
                                while (!WkCPFENyCk && !lastPage);
                            }
                        }

                        folderList.MessageList = ME1PXH4N7M;
                        folderList.MessageHeaderList = hY5PVSglas;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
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
        private void Node_Move()
        {
            bool matched = false;

            foreach (sourceFileList item in sourceFileListData)
            {
                if (matched == true)
                    break;

                yLTP56aUfF = item;
                JTPP7wu7YM = item.FolderList;
                yQUPnA0Uom = yLTP56aUfF.FilePath;
                Pk6Pg0Ston = false;

                TreeNode selectedNode = WMCOxvkwFl.SelectedNode;
                string filterPath = "";
                yXkPw9gLH6 = "";

                filterPath = selectedNode.FullPath;
                filterPath = filterPath.Replace(yLTP56aUfF.FilePath + @"\", "");

                if (filterPath != "" && yLTP56aUfF.olmfolderInfo != null)
                {
                    foreach (OLMFolderInfo folderItem in yLTP56aUfF.olmfolderInfo)
                    {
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
                            if (!folderItem.FolderPath.Contains(@"Root - archive\"))
                            {
                                yXkPw9gLH6 = folderItem.FolderPath;
                            }
                            matched = true;
                            break;
                        }
                    }
                }
            }
        }

        private void treeViewOLMFolder_AfterSelect(object sender, TreeViewEventArgs e)
        {
            WkCPFENyCk = false;
            vE83uxGCJx.Text = "Select a email to view";

            try
            {
                if (!lo0PDGwm0N)
                {
                    return;
                }

                TreeNode currentTreeNode = WMCOxvkwFl.SelectedNode;

                if (fPvOHjWVOh == "OLM")
                {
                    while (currentTreeNode.Parent != null)
                    {
                        currentTreeNode = currentTreeNode.Parent;
                    }

                    foreach (sourceFileList item in sourceFileListData)
                    {
                        if (item.FilePath == currentTreeNode.Text)
                        {
                            qgbPQRJi2T.SetFolderInfo(item.olmfolderInfo);
                            qgbPQRJi2T.SetZipFile(item.zipfile);
                            imZO2bDHag = item;
                            qgbPQRJi2T.SetIgnoreMetafile(v22OyxJJKM);
                            qgbPQRJi2T.SetExtracted(item.isFolderSelectionOption);
                        }
                    }

                    try
                    {
                        Pk6Pg0Ston = false;
                        TreeNode node = WMCOxvkwFl.SelectedNode;

                        string filterPath = "";
                        yXkPw9gLH6 = "";

                        filterPath = node.FullPath;
                        filterPath = filterPath.Replace(imZO2bDHag.FilePath + @"\", "");
                        filterPath = filterPath.Replace(imZO2bDHag.FilePath, "");

                        if (!string.IsNullOrEmpty(filterPath))
                        {
                            foreach (OLMFolderInfo item in imZO2bDHag.olmfolderInfo)
                            {
                                string path = item.FolderTreePath;
                                if (filterPath == path)
                                {
                                    yXkPw9gLH6 = item.FolderPath;
                                    break;
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(yXkPw9gLH6))
                        {
                            z89PawLHOS = yXkPw9gLH6;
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
                    if (source_connecting_thread)
                    {
                        if (source_imap_client != null)
                        {
                            try
                            {
                                Pk6Pg0Ston = false;
                                TreeNode node = WMCOxvkwFl.SelectedNode;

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
        private void SetImapMessagesFromFolderPath(TreeNode node)
        {
            try
            {
                if (node != null)
                {
                    string path = "";
                    yXkPw9gLH6 = "";

                    path = node.FullPath;
                    C6IPp1i8ix = null;

                    try
                    {
                        foreach (sourceFileList item in sourceFileListData)
                        {
                            source_imap_client = item.source_imap_client;
                            JTPP7wu7YM = item.FolderList;

                            z89PawLHOS = path.Replace(item.FilePath, "");

                            if (JTPP7wu7YM != null)
                            {
                                foreach (var folderlist in JTPP7wu7YM)
                                {
                                    if (folderlist.FullPath == node.FullPath)
                                    {
                                        C6IPp1i8ix = folderlist;
                                        break;
                                    }
                                }

                                if (C6IPp1i8ix != null)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    catch
                    {

                    }

                    if (C6IPp1i8ix != null)
                    {
                        CrlOiuVPoT.ClearObjects();
                        if (C6IPp1i8ix.folderInfo != null)
                        {
                            hY5PVSglas = new List<clsMessageHeader>();
                            ME1PXH4N7M = new List<ImapMessageInfo>();

                            C6IPp1i8ix.MessageHeaderList = null;
                            if (C6IPp1i8ix.MessageHeaderList == null)
                            {
                                System.ComponentModel.BackgroundWorker loadEmail = new System.ComponentModel.BackgroundWorker();
                                loadEmail.DoWork += new DoWorkEventHandler(Thread_open_email);
                                loadEmail.RunWorkerAsync();
                            }
                            else
                            {
                                CrlOiuVPoT.AddObjects(C6IPp1i8ix.MessageHeaderList);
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

        private void listViewMessageList_DoubleClick(object sender, EventArgs e)
        {
            object selectedObject = CrlOiuVPoT.SelectedObject;

            if (selectedObject == null)
            {
                return;
            }

            if (fPvOHjWVOh == "OLM")
            {
                clsMessageHeader messageHeader = (clsMessageHeader)selectedObject;
                WR2fcspcAT(messageHeader);
            }
            else if (fPvOHjWVOh == "IMAP")
            {
                clsMessageHeader messageHeader = (clsMessageHeader)selectedObject;
                dgmfx6elHl(messageHeader);
            }
        }
    }
}
