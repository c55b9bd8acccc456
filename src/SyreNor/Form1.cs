using Aspose.Email;
using Microsoft.Identity.Client;
using Newtonsoft.Json;
using OutlookStyleControls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

namespace SyreNor
{
    public partial class Form1 : Form
    {
        public static bool IsOS64Bit()
        {
            // A 64-bit process can only run on a 64-bit OS. A 32-bit process may still be running
            // under WOW64 on a 64-bit OS, so that case needs the extra check.
            if (IntPtr.Size == 8
                || (IntPtr.Size == 4
                    && Is32BitProcessOn64BitProcessor()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// IsWow64Process is looked up at run time rather than bound statically. This way a
        /// kernel32 without that export gives null instead of a load failure.
        /// </summary>
        static IsWow64ProcessDelegate GetIsWow64ProcessDelegate()
        {
            IntPtr handle = LoadLibrary("kernel32");

            if (handle != IntPtr.Zero)
            {
                IntPtr fnPtr = GetProcAddress(handle, "IsWow64Process");

                if (fnPtr != IntPtr.Zero)
                {
                    return (IsWow64ProcessDelegate)Marshal.GetDelegateForFunctionPointer(fnPtr, typeof(IsWow64ProcessDelegate));
                }
            }

            return null;
        }


        private static bool Is32BitProcessOn64BitProcessor()
        {
            IsWow64ProcessDelegate fnDelegate = GetIsWow64ProcessDelegate();

            // A missing export, or a failed call below, counts as "not WOW64", so the caller
            // reports a 32-bit OS.
            if (fnDelegate == null)
            {
                return false;
            }

            bool isWow64;
            bool retVal = fnDelegate.Invoke(Process.GetCurrentProcess().Handle, out isWow64);

            if (retVal == false)
            {
                return false;
            }

            return isWow64;
        }
        public void RecursiveDelete(System.IO.DirectoryInfo baseDir)
        {
            // This clears attributes such as ReadOnly on the directory itself before it is
            // deleted. The attributes of files inside are left unchanged.
            baseDir.Attributes = System.IO.FileAttributes.Normal;
            foreach (var file in baseDir.GetFiles())
                file.Delete();

            foreach (var childDir in baseDir.GetDirectories())
                RecursiveDelete(childDir);

            // Children have already been removed, and true also removes anything that remains.
            baseDir.Delete(true);
        }

        /// <summary>
        /// The first matching branch wins, so exact name checks take precedence over the substring
        /// checks on the second argument. AddFolderPath passes the folder type as that second
        /// argument, with null turned into "".
        /// </summary>
        private int GetFolderImageIndex(string FolderName, string receivedpath)
        {
            int imageInt = 0;
            if (FolderName == "INBOX" || FolderName == "Inbox")
            {
                imageInt = 3;
            }
            else if (FolderName == "Notes" || FolderName == "Notes")
            {
                imageInt = 0;
            }
            else if (FolderName == "Sent Items")
            {
                imageInt = 7;
            }
            else if (FolderName == "Spam")
            {
                imageInt = 5;
            }
            else if (FolderName == "Draft")
            {
                imageInt = 4;
            }
            else if (FolderName == "Deleted Items" || FolderName.Contains("Deleted Items"))
            {
                imageInt = 9;
            }
            else if (FolderName == "Contacts" || FolderName == "Personne-ressource" || receivedpath.Contains("IPF.Contact") || receivedpath.Contains("Personne-ressource"))
            {
                imageInt = 2;
            }
            else if (FolderName == "Calendar" || receivedpath.Contains("IPF.Appointment") || receivedpath.Contains("Calendrier"))
            {
                imageInt = 1;
            }
            else if (FolderName == "Tasks" || receivedpath.Contains("IPF.Task") || receivedpath.Contains("Tâches"))
            {
                imageInt = 8;
            }
            else if (FolderName == "Journal" || receivedpath.Contains("IPF.Journal") || receivedpath.Contains("Journal"))
            {
                imageInt = 6;
            }
            else
            {
                imageInt = 0;
            }
            return imageInt;
        }
        /// <summary>
        /// Only the name is examined here, including the substring checks. Anything unmatched falls
        /// back to "IPF.Note".
        /// </summary>
        private string GetFolderContainerClass(string FolderName)
        {
            string imageInt = "IPF.Note";
            if (FolderName == "INBOX" || FolderName == "Inbox")
            {
                imageInt = "IPF.Note";
            }
            else if (FolderName == "Notes" || FolderName == "Notes")
            {
                imageInt = "IPF.Note";
            }
            else if (FolderName == "Outbox")
            {
                imageInt = "IPF.Note";
            }
            else if (FolderName == "Sent Items")
            {
                imageInt = "IPF.Note";
            }
            else if (FolderName == "Spam")
            {
                imageInt = "IPF.Note";
            }
            else if (FolderName == "Deleted Items")
            {
                imageInt = "IPF.Note";
            }
            else if (FolderName == "Draft")
            {
                imageInt = "IPF.Note";
            }
            else if (FolderName == "Contacts" || FolderName == "Personne-ressource" || FolderName.Contains("IPF.Contact") || FolderName.Contains("Personne-ressource"))
            {
                imageInt = "IPF.Contact";
            }
            else if (FolderName == "Calendar" || FolderName.Contains("IPF.Appointment") || FolderName.Contains("Calendrier"))
            {
                imageInt = "IPF.Appointment";
            }
            else if (FolderName == "Tasks" || FolderName.Contains("IPF.Task") || FolderName.Contains("Tâches"))
            {
                imageInt = "IPF.Task";
            }
            else if (FolderName == "Journal" || FolderName.Contains("IPF.Journal") || FolderName.Contains("Journal"))
            {
                imageInt = "IPF.Journal";
            }
            else
            {
                imageInt = "IPF.Note";
            }
            return imageInt;
        }
        /// <summary>
        /// Every exception is swallowed, so the form carries on whether or not the license was
        /// applied.
        /// </summary>
        private void ApplyEmailLicense()
        {
            try
            {
                try
                {
                    string msg = "InvalidLicense";
                    FileInfo fin = new System.IO.FileInfo(System.Windows.Forms.Application.StartupPath + @"\Configurations.xml");
                    string dt = fin.LastWriteTimeUtc.Year.ToString() + fin.LastWriteTimeUtc.Month.ToString() + fin.LastWriteTimeUtc.Day.ToString() + fin.LastWriteTimeUtc.Hour.ToString() + fin.LastWriteTimeUtc.Minute.ToString() + fin.LastWriteTimeUtc.Second.ToString();
                    dt = dt.Replace("12", "").Replace("17", "").Replace("20", "");
                    Aspose.Email.License licenseM = new Aspose.Email.License();
                    msg = DecryptFile(msg);
                    string UL = UnCompressStringFunFile(msg);
                    System.IO.Stream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(UL));
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                    licenseM.SetLicense(stream);
                    stream.Close();
                }
                catch { }
            }
            catch (Exception ex)
            {

            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                BrowseLoadDialog browseLoadDialog = new BrowseLoadDialog();
                browseLoadDialog.StartPosition = FormStartPosition.CenterScreen;
                // The dialog gets the same list instance as the form, and
                // BrowseLoadDialog_FormClosed runs when the dialog closes.
                browseLoadDialog.sourceFileListData = sourceFileListData;
                browseLoadDialog.isFolderSelectionOption = isFolderSelectionOption;
                browseLoadDialog.FormClosed += new FormClosedEventHandler(BrowseLoadDialog_FormClosed);
                browseLoadDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void folderTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // CHECK_PATH runs between the Begin and End calls, so the checks it propagates to
            // related nodes happen inside that bracket.
            folderTreeView.Invoke(new MethodInvoker(BeginTargetTreeUpdate));
            if (e.Node.Checked)
            {
                CHECK_PATH(e.Node, true);
            }
            else
            {
                CHECK_PATH(e.Node, false);
            }
            folderTreeView.Invoke(new MethodInvoker(EndTargetTreeUpdate));
        }

        private void PopulateFolderTree(string category)
        {
            // An empty tree is left empty; the rebuild only runs when nodes already exist.
            if (folderTreeView.Nodes.Count == 0)
            {
                return;
            }
            folderTreeView.Nodes.Clear();
            char separator = '\\';

            // "mail" shows every folder. Any category not listed below leaves typeFilter null, so
            // each source gets only its root node.
            bool showAll = category == "mail";
            string typeFilter = null;
            if (category == "contact")
            {
                typeFilter = "contact";
            }
            else if (category == "msg")
            {
                typeFilter = "appointment";
            }
            else if (category == "tasks")
            {
                typeFilter = "task";
            }
            else if (category == "note")
            {
                typeFilter = "note";
            }
            else if (category == "journal")
            {
                typeFilter = "journal";
            }

            foreach (sourceFileList fileList in sourceFileListData)
            {
                // This field is overwritten for each source, so after the loop it holds the last
                // source's folder list.
                FolderList = fileList.FolderList;
                TreeNode rootNode = folderTreeView.Nodes.Add(fileList.FilePath, fileList.FilePath, 0, 0);
                foreach (clsFolderList folder in FolderList)
                {
                    if (!showAll && typeFilter == null)
                    {
                        continue;
                    }
                    string folderPath = folder.FullPath;
                    if (folderPath == null)
                    {
                        continue;
                    }
                    // This is a case-insensitive substring match on the type. A null type becomes
                    // "" and is excluded whenever a filter applies.
                    if (!showAll && !(folder.type ?? "").ToLower().Contains(typeFilter))
                    {
                        continue;
                    }
                    // Replace removes every occurrence of the source path, not only a leading one,
                    // before the remainder is split into nodes.
                    AddFolderPath(rootNode, folderPath.Replace(fileList.FilePath, ""), folder.type, separator);
                }
            }
            folderTreeView.ExpandAll();
        }

        /// <summary>
        /// nodeKey accumulates each part plus a trailing separator, e.g. "Inbox\" then
        /// "Inbox\Sub\". It is both the lookup key and the new node's key, so each distinct path
        /// prefix becomes one node.
        /// </summary>
        private void AddFolderPath(TreeNode rootNode, string relativePath, string folderType, char separator)
        {
            string nodeKey = "";
            TreeNode currentNode = null;
            foreach (string part in relativePath.Split(new char[] { separator }))
            {
                // Leading, trailing or doubled separators produce empty parts, which are skipped.
                if (part != "")
                {
                    nodeKey = string.Concat(nodeKey, part, separator.ToString());
                    int imageIndex = GetFolderImageIndex(part, folderType ?? "");
                    // searchAll is true, so a match at any depth under rootNode is reused, and the
                    // first one found wins.
                    TreeNode[] foundNodes = rootNode.Nodes.Find(nodeKey, true);
                    if (foundNodes.Length == 0)
                    {
                        // The first part that is not yet present hangs off rootNode. Later parts
                        // nest under the node just added or found.
                        if (currentNode == null)
                        {
                            currentNode = rootNode.Nodes.Add(nodeKey, part, imageIndex, imageIndex);
                        }
                        else
                        {
                            currentNode = currentNode.Nodes.Add(nodeKey, part, imageIndex, imageIndex);
                        }
                    }
                    else
                    {
                        currentNode = foundNodes[0];
                    }
                    currentNode.Expand();
                }
            }
        }

        private void outlookBar_ButtonClicked(object sender, OutlookBar.ButtonClickEventArgs e)
        {
            // Buttons are matched by position. The Calendar button (index 2) passes "msg", which
            // filters on "appointment".
            switch (outlookBar.Buttons.IndexOf(e.SelectedButton))
            {
                case 0:
                    PopulateFolderTree("mail");
                    lblFolderCaption.Text = "Mail";
                    return;
                case 1:
                    PopulateFolderTree("contact");
                    lblFolderCaption.Text = "Contacts";
                    return;
                case 2:
                    PopulateFolderTree("msg");
                    lblFolderCaption.Text = "Calendar";
                    return;
                case 3:
                    PopulateFolderTree("note");
                    lblFolderCaption.Text = "Notes";
                    return;
                case 4:
                    PopulateFolderTree("tasks");
                    lblFolderCaption.Text = "Tasks";
                    return;
                case 5:
                    PopulateFolderTree("journal");
                    lblFolderCaption.Text = "Journal";
                    return;
                default:
                    PopulateFolderTree("mail");
                    lblFolderCaption.Text = "Mail Folders";
                    return;
            }
        }

        /// <summary>
        /// Each match gets a fresh xFileInfo carrying either FilePath (folder selection) or entry
        /// (the other mode), never both. An empty list means no item in currentSource has exactly
        /// this FolderPath.
        /// </summary>
        private List<xFileInfo> GetFolderFiles(string FolderPath)
        {
            List<xFileInfo> olmFileList = new List<xFileInfo>();
            foreach (var fileinfo in currentSource.olmfileInfo)
            {
                xFileInfo olmFileInfo = new xFileInfo();
                if (currentSource.isFolderSelectionOption && FolderPath == fileinfo.FolderPath)
                {
                    // With ignoreMetafile set, items whose path contains "fichier de sauvegarde"
                    // are kept only if the path also contains "msg" or "eml" anywhere in it. This
                    // is a substring test, not an extension test.
                    if (fileinfo.FullFilePath.ToLower().Contains("fichier de sauvegarde") && ignoreMetafile)
                    {
                        if (fileinfo.FullFilePath.ToLower().Contains("msg"))
                        {
                            olmFileInfo.FilePath = fileinfo.FullFilePath;
                            olmFileList.Add(olmFileInfo);
                        }
                        else if (fileinfo.FullFilePath.ToLower().Contains("eml"))
                        {
                            olmFileInfo.FilePath = fileinfo.FullFilePath;
                            olmFileList.Add(olmFileInfo);
                        }
                    }
                    else
                    {
                        olmFileInfo.FilePath = fileinfo.FullFilePath;
                        olmFileList.Add(olmFileInfo);
                    }

                }
                // This mode matches on FolderPath as well, but it tests the entry's FileName
                // instead of a file-system path.
                if (!currentSource.isFolderSelectionOption && FolderPath == fileinfo.FolderPath)
                {
                    if (fileinfo.entry.FileName.ToLower().Contains("fichier de sauvegarde") && ignoreMetafile)
                    {
                        if (fileinfo.entry.FileName.ToLower().Contains("msg"))
                        {
                            olmFileInfo.entry = fileinfo.entry;
                            olmFileList.Add(olmFileInfo);
                        }
                        else if (fileinfo.entry.FileName.ToLower().Contains("eml"))
                        {
                            olmFileInfo.entry = fileinfo.entry;
                            olmFileList.Add(olmFileInfo);
                        }
                    }
                    else
                    {
                        olmFileInfo.entry = fileinfo.entry;
                        olmFileList.Add(olmFileInfo);
                    }

                }

            }
            return olmFileList;
        }
    }
}
