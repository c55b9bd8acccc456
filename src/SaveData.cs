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
        private void MBOXToMBOX()
        {
            try
            {
                foreach (sourceFileList Item in sourceFileListData)
                {
                    string mboxNewFilePath = GetLocationUnique(M1cBVTYfBs, StringConstants.failedEmailFolderName);
                    MboxStorageWriter sw = null;
                    if (D7cscN3IKK.Checked)
                    {
                        sw = new MboxrdStorageWriter(mboxNewFilePath, false);
                    }
                    if (FileType == StringConstants.MailBoxOLM)
                    {
                        duGsoc24Qd.dFolderList = Item.olmfolderInfo;
                        duGsoc24Qd.sevenZip = Item.zipfile;
                        duGsoc24Qd.IgnoreMetafile = IgnoreMetafile;
                        Gmhsk8OBJJ = Item;
                        if (!Gmhsk8OBJJ.isFolderSelectionOption)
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
                        if (Gmhsk8OBJJ != null)
                        {
                            foreach (OLMFolderInfo folder in Gmhsk8OBJJ.olmfolderInfo)
                            {
                                try
                                {
                                    bool isFolderChecked = IsTreeNodeChecked(folder.TreeNode.FullPath);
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
                                        if (!Gmhsk8OBJJ.isFolderSelectionOption)
                                        {
                                            sfolderName = sfolderName.Replace(Gmhsk8OBJJ.FilePath, "");
                                        }
                                        else
                                        {
                                            if (sfolderName == Gmhsk8OBJJ.FilePath)
                                            {
                                                sfolderName = StringConstants.strRoot;
                                            }
                                            else
                                            {
                                                sfolderName = sfolderName.Replace(Gmhsk8OBJJ.FilePath, "");
                                            }
                                        }
                                        if (sfolderName.Contains(":"))
                                        {
                                            string[] foldarr = sfolderName.Split(':');
                                            sfolderName = foldarr[1];
                                        }
                                        try
                                        {
                                            if (dTwsbGScfq.InvokeRequired)
                                            {
                                                dTwsbGScfq.Invoke(new MethodInvoker(delegate
                                                {
                                                    this.mVcsahiwxY.Text = StringConstants.strMigratingFolder + sfolderName;
                                                    this.dTwsbGScfq.Value = 0;
                                                    this.mVcsahiwxY.Refresh();
                                                }));
                                            }
                                            else
                                            {
                                                this.mVcsahiwxY.Text = StringConstants.strMigratingFolder + sfolderName;
                                                this.dTwsbGScfq.Value = 0;
                                                this.mVcsahiwxY.Refresh();
                                            }
                                            sA7BnidvLm = folder.FolderPath;
                                            List<xFileInfo> fileList = new List<xFileInfo>();
                                            fileList = GetFileList(sA7BnidvLm);

                                            duGsoc24Qd.tempExtractPath = tempPath;
                                            if (!duGsoc24Qd.HasExportFolderCreated())
                                            {
                                                string tempEmlFolder = tempPath + @"MBOXEmailFolder_" + @"\";
                                                if (Directory.Exists(tempEmlFolder))
                                                {
                                                    try
                                                    {
                                                        DirectoryInfo baseDir1 = new DirectoryInfo(tempEmlFolder);
                                                        duGsoc24Qd.RecursiveDelete(baseDir1);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                duGsoc24Qd.ExtractAllFile(fileList);
                                            }

                                            int itemCount = 0;
                                            int fileCount = fileList.Count;

                                            if (dTwsbGScfq.InvokeRequired)
                                            {
                                                dTwsbGScfq.Invoke(new MethodInvoker(delegate
                                                {
                                                    this.dTwsbGScfq.Maximum = fileCount + 2;
                                                    this.dTwsbGScfq.Value = 1;
                                                }));
                                            }
                                            else
                                            {
                                                this.dTwsbGScfq.Maximum = fileCount + 2;
                                            }
                                            string dtdn = GetLocationUnique(M1cBVTYfBs, sfolderName);

                                            if (!D7cscN3IKK.Checked)
                                            {
                                                Directory.CreateDirectory(dtdn);
                                                DirectoryInfo di = new DirectoryInfo(dtdn);
                                                string folderNameText = di.Name;
                                                mboxNewFilePath = GetLocationUnique(dtdn, folderNameText + ".mbox");
                                                sw = new MboxrdStorageWriter(mboxNewFilePath, false);
                                            }
                                            foreach (xFileInfo flist in fileList)
                                            {
                                                SevenZip.ArchiveFileInfo astr = flist.entry;

                                                string exportEMLFile = "";
                                                MapiMessage dmsg = null;
                                                if (Gmhsk8OBJJ.isFolderSelectionOption)
                                                {
                                                    dmsg = duGsoc24Qd.GetMessage(flist.FilePath, out exportEMLFile);
                                                    exportEMLFile = flist.FilePath;
                                                }
                                                else
                                                {
                                                    dmsg = duGsoc24Qd.GetMessage(astr, astr.FileName, out exportEMLFile);
                                                }
                                                if (dmsg != null)
                                                {
                                                    if (SoftwareAs.ToLower() != StringConstants.isDemoVersion)
                                                    {
                                                        if (itemCount > 29)
                                                        {
                                                            break;
                                                        }
                                                    }

                                                    bool isSkipMsgFound = false;
                                                    if (RlhfkB8FGu.Checked)
                                                    {
                                                        if (IsInRange(dmsg.DeliveryTime, gnnf2w9wdH.Value, IW1fyysYMA.Value))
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
                                                        string emlFilePath = "";
                                                        emlFilePath = tempPath + @"\" + itemCount.ToString() + ".eml";
                                                        dmsg.Save(emlFilePath, SaveOptions.DefaultEml);
                                                        sw.WriteMessage(MailMessage.Load(emlFilePath));
                                                        File.Delete(emlFilePath);
                                                    }
                                                    itemCount++;
                                                    if (VFFsRkmdHR.InvokeRequired)
                                                    {
                                                        VFFsRkmdHR.Invoke(new MethodInvoker(delegate
                                                        {
                                                            this.VFFsRkmdHR.Text = StringConstants.strExportedItem + itemCount.ToString() + "/" + fileCount.ToString() + "  " + dmsg.Subject.ToString();
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        if (dmsg.Subject != null)
                                                            this.VFFsRkmdHR.Text = StringConstants.strExportedItem + itemCount.ToString() + "/" + fileCount.ToString() + "  " + dmsg.Subject.ToString();
                                                    }

                                                    dmsg = null;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (!D7cscN3IKK.Checked)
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
                        String fn = Item.FileName;
                        fn = fn.Replace(".up", "");
                        fn = fn.Replace(".csv", "");
                        DestinationStoreName = StringConstants.logFolderName + fn;
                        source_imap_client = Item.source_imap_client;
                        FolderList = Item.FolderList;
                        foreach (clsFolderList xtmFolderIdNmList in FolderList)
                        {
                            if (pPdsvcW9mq)
                            {
                                break;
                            }
                            else
                            {
                                bool isFolderChecked = IsImapTreeNodeChecked(xtmFolderIdNmList.TreeNode.FullPath);
                                if (isFolderChecked)
                                {
                                    try
                                    {
                                        var _Folder = xtmFolderIdNmList.folderInfo;
                                        int countCurrFolderMsg = 0;
                                        ImapMessageInfoCollection msgInfo = null;
                                        source_imap_client.SelectFolder(_Folder.Name);
                                        ImapPageInfo pageInfo = source_imap_client.ListMessagesByPage(100);
                                        countCurrFolderMsg = pageInfo.TotalCount;
                                        String folderName = _Folder.Name.ToString();
                                        if (countCurrFolderMsg > 0)
                                        {
                                            try
                                            {
                                                if (VFFsRkmdHR.InvokeRequired)
                                                {
                                                    VFFsRkmdHR.Invoke(new MethodInvoker(delegate
                                                    {
                                                        this.dTwsbGScfq.Maximum = countCurrFolderMsg + 1;
                                                        if (_Folder.Name != null)
                                                        {
                                                            this.mVcsahiwxY.Text = xtmFolderIdNmList.TreeNode.FullPath;
                                                            this.VFFsRkmdHR.Text = StringConstants.strMigratingMessage + _Folder.Name;
                                                        }
                                                    }));
                                                }
                                                else
                                                {
                                                    this.dTwsbGScfq.Maximum = countCurrFolderMsg + 1;
                                                    if (_Folder.Name != null)
                                                    {
                                                        this.mVcsahiwxY.Text = xtmFolderIdNmList.TreeNode.FullPath;
                                                        this.VFFsRkmdHR.Text = StringConstants.strMigratingMessage + _Folder.Name;
                                                    }
                                                }
                                                if (countCurrFolderMsg > 0)
                                                {
                                                    int itemCount = 0;
                                                    int xcnt = 0;
                                                    string convertedfolderName = folderName;
                                                    string dtdn = GetLocationUnique(M1cBVTYfBs, convertedfolderName);
                                                    if (!D7cscN3IKK.Checked)
                                                    {
                                                        Directory.CreateDirectory(dtdn);
                                                        DirectoryInfo di = new DirectoryInfo(dtdn);
                                                        string folderNameText = di.Name;
                                                        mboxNewFilePath = GetLocationUnique(dtdn, folderNameText + ".mbox");
                                                        sw = new MboxrdStorageWriter(mboxNewFilePath, false);
                                                    }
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
                                                                    if (pPdsvcW9mq || (SoftwareAs != StringConstants.isFullVersion && itemCount > 30))
                                                                    {
                                                                        break;
                                                                    }
                                                                    try
                                                                    {
                                                                        MapiMessage dmsg = null;
                                                                        if (msgInfonew != null)
                                                                        {
                                                                            MailMessage stmceml = source_imap_client.FetchMessage(msgInfonew.SequenceNumber);
                                                                            if (stmceml != null)
                                                                            {
                                                                                dmsg = MapiMessage.FromMailMessage(stmceml);
                                                                            }
                                                                        }
                                                                        if (dmsg != null)
                                                                        {
                                                                            String emlPathIMAP = tempPath + @"\" + itemCount.ToString() + ".eml";
                                                                            dmsg.Save(emlPathIMAP, SaveOptions.DefaultEml);
                                                                            sw.WriteMessage(MailMessage.Load(emlPathIMAP));
                                                                            File.Delete(emlPathIMAP);
                                                                        }
                                                                        if (VFFsRkmdHR.InvokeRequired)
                                                                        {
                                                                            VFFsRkmdHR.Invoke(new MethodInvoker(delegate
                                                                            {
                                                                                this.VFFsRkmdHR.Text = StringConstants.strExportedItem + itemCount.ToString() + "/" + countCurrFolderMsg.ToString() + "  " + dmsg.Subject.ToString();
                                                                            }));
                                                                        }
                                                                        else
                                                                        {
                                                                            if (dmsg.Subject != null)
                                                                                this.VFFsRkmdHR.Text = StringConstants.strExportedItem + itemCount.ToString() + "/" + countCurrFolderMsg.ToString() + "  " + dmsg.Subject.ToString();
                                                                        }
                                                                    }
                                                                    catch
                                                                    {

                                                                    }
                                                                }
                                                            }
                                                        }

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
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (!D7cscN3IKK.Checked)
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
                    if (D7cscN3IKK.Checked)
                    {
                        sw.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void LoadData(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            if (this.sourceFileListData != null)
            {
                try
                {
                    if (bNkshl5ffT.InvokeRequired)
                    {
                        bNkshl5ffT.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                        {
                            this.bNkshl5ffT.Enabled = false;
                            this.rtXsLUmwBv.Enabled = false;
                            this.jNysdMcNbr.Enabled = false;
                            this.EPJsY58t94.Enabled = false;
                            this.ohqfZ1aRIo.Enabled = false;

                            iKKs8YV7Ae = Convert.ToInt32(EhysxWM92r.Text);
                            Tv1s6Bklug.Visible = true;
                            eUHsgVGwHy.Active = true;
                        }));
                    }
                    else
                    {
                        this.bNkshl5ffT.Enabled = false;
                        this.rtXsLUmwBv.Enabled = false;
                        this.jNysdMcNbr.Enabled = false;
                        this.EPJsY58t94.Enabled = false;
                        this.ohqfZ1aRIo.Enabled = false;

                        iKKs8YV7Ae = Convert.ToInt32(EhysxWM92r.Text);
                        Tv1s6Bklug.Visible = true;
                        eUHsgVGwHy.Active = true;
                    }

                    if (duGsoc24Qd == null)
                    {
                        duGsoc24Qd = new Converters.OlmConverter();
                    }

                    if (Q9XBXEy9Ix == StringConstants.fileProtocolOLM)
                    {
                        ConvertToPST();
                    }
                    else if (Q9XBXEy9Ix == StringConstants.formatMSG)
                    {
                        ConvertToMSG();
                    }
                    else if (Q9XBXEy9Ix == StringConstants.formatEML)
                    {
                        ConvertToEML();
                    }
                    else if (Q9XBXEy9Ix == StringConstants.formatMBOX)
                    {
                        MBOXToMBOX();
                    }
                    else if (Q9XBXEy9Ix == StringConstants.formatHTML || Q9XBXEy9Ix == StringConstants.formatMHTML || Q9XBXEy9Ix == StringConstants.formatPDF || Q9XBXEy9Ix == StringConstants.formatDOC || Q9XBXEy9Ix == StringConstants.formatDOCX || Q9XBXEy9Ix == StringConstants.formatRTF || Q9XBXEy9Ix == StringConstants.formatTXT || Q9XBXEy9Ix == StringConstants.formatXPS || Q9XBXEy9Ix == StringConstants.formatTIFF || Q9XBXEy9Ix == StringConstants.formatPNG || Q9XBXEy9Ix == StringConstants.formatJPG)
                    {
                        ConvertToDocument();
                    }

                    if (bNkshl5ffT.InvokeRequired)
                    {
                        bNkshl5ffT.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                        {
                            this.bNkshl5ffT.Enabled = true;
                            EPJsY58t94.Enabled = true;
                            this.rtXsLUmwBv.Enabled = true;
                            this.jNysdMcNbr.Enabled = true;
                            this.ohqfZ1aRIo.Enabled = true;

                            this.dTwsbGScfq.Value = 0;
                            this.mVcsahiwxY.Text = "";
                            Tv1s6Bklug.Visible = false;
                            eUHsgVGwHy.Active = false;
                            this.VFFsRkmdHR.Text = StringConstants.strMigrationFinished;
                            MessageBox.Show(StringConstants.strMigrationFinished, pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            Process.Start(M1cBVTYfBs);
                        }));
                    }
                    else
                    {
                        this.bNkshl5ffT.Enabled = true;
                        this.EPJsY58t94.Enabled = true;
                        this.rtXsLUmwBv.Enabled = true;
                        this.jNysdMcNbr.Enabled = true;
                        this.ohqfZ1aRIo.Enabled = true;

                        this.dTwsbGScfq.Value = 0;
                        this.mVcsahiwxY.Text = "";
                        Tv1s6Bklug.Visible = false;
                        eUHsgVGwHy.Active = false;
                        this.VFFsRkmdHR.Text = StringConstants.strMigrationFinished;
                        MessageBox.Show(StringConstants.strMigrationFinished, pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Process.Start(M1cBVTYfBs);
                    }

                }
                catch
                {

                }
            }
        }
        public static void RecursiveDelete(DirectoryInfo baseDir)
        {
            baseDir.Attributes = FileAttributes.Normal;
            foreach (var childDir in baseDir.GetFiles())
                childDir.Delete();
            foreach (var childDir in baseDir.GetDirectories())
                RecursiveDelete(childDir);
            baseDir.Delete(true);
        }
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
            EmailStr = EmailStr.Replace(":", "");
            EmailStr = EmailStr.Replace("Email:", "");
            EmailStr = EmailStr.Replace("FILETYPE:EMAIL", "");
            EmailStr = EmailStr.Replace(":", "");
            EmailStr = EmailStr.Replace("Emails_Enabled_List", "");
            EmailStr = EmailStr.Replace("/", "");
            EmailStr = EmailStr.Replace("Email:No email addresses", "");
            EmailStr = EmailStr.Replace("\u200f", "");
            EmailStr = EmailStr.Replace(StringConstants.strHiddenMark, "");

            return EmailStr.Replace(" ", string.Empty); //finally removes white spaces within the string
        }
        public string GetLastPathSegment(string path)
        {
            return path.Split(new[] { @"\", "/" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
        }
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

        private FolderInfo GetDirectoryInfo(string pth)
        {
            try
            {
                string[] folders = pth.Split(System.IO.Path.DirectorySeparatorChar);
                FolderInfo pf = VRdBd4nFYc.RootFolder;
                foreach (string folder in folders)
                {
                    if (VRdBd4nFYc != null)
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
                VB4BELIFu2 = pf;
            }
            catch
            {

            }
            return VB4BELIFu2;
        }

        public void CreatePST(string Path, string PSTStoreName)
        {
            if (RVDsjtqGrq.Checked)
            {
                PSTStoreName = uWHBFPf0pq;
            }
            else
            {
                PSTStoreName = uWHBFPf0pq;
            }

            if (!System.IO.File.Exists(Path))
            {
                VRdBd4nFYc = PersonalStorage.Create(Path, FileFormatVersion.Unicode);
            }
            else
            {
                VRdBd4nFYc = PersonalStorage.FromFile(Path, true);
            }

            if (PSTStoreName != "")
            {
                VRdBd4nFYc.Store.ChangeDisplayName(PSTStoreName);
                try
                {
                    VRdBd4nFYc.CreatePredefinedFolder(StringConstants.contactFolderName, StandardIpmFolder.Tasks);
                    VRdBd4nFYc.CreatePredefinedFolder(StringConstants.calendarFolderName, StandardIpmFolder.Inbox);
                    VRdBd4nFYc.CreatePredefinedFolder(StringConstants.taskFolderName, StandardIpmFolder.Outbox);
                    VRdBd4nFYc.CreatePredefinedFolder(StringConstants.strRoot, StandardIpmFolder.Appointments);
                    VRdBd4nFYc.CreatePredefinedFolder(StringConstants.strArchiveFolder, StandardIpmFolder.Journal);
                    VRdBd4nFYc.CreatePredefinedFolder(StringConstants.strInboxFolder, StandardIpmFolder.Notes);
                    VRdBd4nFYc.CreatePredefinedFolder(StringConstants.strSentItemFolder, StandardIpmFolder.DeletedItems);
                }
                catch
                {

                }
            }
        }

        public void ReleaseStore()
        {
            try
            {
                if (VRdBd4nFYc != null)
                {
                    VRdBd4nFYc.Dispose();
                }
            }
            catch
            {

            }
        }
    }
}
