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
        private void ExportFolder()
        {
            try
            {
                foreach (sourceFileList filelist in sourceFileListData)
                {
                    ///////////////////////////////////
                    //////////// OLM Export ///////////
                    //////////////////////////////////
                    if (FileType == "OLM")
                    {
                        duGsoc24Qd.SetFolderInfo(filelist.olmfolderInfo);
                        duGsoc24Qd.SetZipFile(filelist.zipfile);
                        duGsoc24Qd.SetIgnoreMetafile(IgnoreMetafile);
                        Gmhsk8OBJJ = filelist;

                        if (!Gmhsk8OBJJ.isFolderSelectionOption)
                        {
                            string destinationPath = Path.GetFileName(filelist.FilePath);
                            destinationPath = destinationPath.Replace(".olmx", "");
                            destinationPath = destinationPath.Replace(".olm", "");
                            DestinationStoreName = "Olm-" + destinationPath;
                        }
                        else
                        {
                            DestinationStoreName = "Olm-Folder";
                        }

                        if (Gmhsk8OBJJ != null)
                        {
                            foreach (OLMFolderInfo folder in Gmhsk8OBJJ.olmfolderInfo)
                            {
                                try
                                {
                                    bool folderSelect = IsOlmFolderSelected(folder.TreeNode.FullPath);
                                    folder.TreeNode.Checked = folderSelect;
                                }
                                catch { }
                                if (folder.TreeNode.Checked)
                                {
                                    try
                                    {
                                        string folderPath = folder.FolderTreePath;
                                        if (!Gmhsk8OBJJ.isFolderSelectionOption)
                                        {
                                            folderPath = folderPath.Replace(Gmhsk8OBJJ.FilePath, "");
                                        }
                                        else if (folderPath == Gmhsk8OBJJ.FilePath)
                                        {
                                            folderPath = "Root";
                                        }
                                        else
                                        {
                                            folderPath = folderPath.Replace(Gmhsk8OBJJ.FilePath, "");
                                        }
                                        if (folderPath.Contains(":"))
                                        {
                                            string[] pathParts = folderPath.Split(new char[] { ':' });
                                            folderPath = pathParts[1];
                                        }
                                        try
                                        {
                                            if (dTwsbGScfq.InvokeRequired)
                                            {
                                                dTwsbGScfq.Invoke((MethodInvoker)delegate
                                                {
                                                    mVcsahiwxY.Text = "Reading folder: " + folderPath;
                                                    dTwsbGScfq.Value = 0;
                                                    mVcsahiwxY.Refresh();
                                                });
                                            }
                                            else
                                            {
                                                mVcsahiwxY.Text = "Reading folder: " + folderPath;
                                                dTwsbGScfq.Value = 0;
                                                mVcsahiwxY.Refresh();
                                            }
                                            sA7BnidvLm = folder.FolderPath;
                                            List<xFileInfo> fileList = GetFolderFiles(sA7BnidvLm);
                                            duGsoc24Qd.SetTempPath(tempPath);
                                            if (!duGsoc24Qd.IsExtracted())
                                            {
                                                string extractPath = tempPath + "\\Extract";
                                                if (Directory.Exists(extractPath))
                                                {
                                                    try
                                                    {
                                                        DirectoryInfo extractDirectory = new DirectoryInfo(extractPath);
                                                        duGsoc24Qd.DeleteTempFolder(extractDirectory);
                                                    }
                                                    catch { }
                                                }
                                                duGsoc24Qd.ExtractFiles(fileList);
                                            }
                                            int emailRecordIndex = 0;
                                            int totalCountInFolder = fileList.Count;
                                            if (dTwsbGScfq.InvokeRequired)
                                            {
                                                dTwsbGScfq.Invoke((MethodInvoker)delegate
                                                {
                                                    dTwsbGScfq.Maximum = totalCountInFolder + 2;
                                                });
                                            }
                                            else
                                            {
                                                dTwsbGScfq.Maximum = totalCountInFolder + 2;
                                            }
                                            folderPath = GetPathFortheDataLocation(M1cBVTYfBs, folderPath);
                                            if (!Directory.Exists(folderPath))
                                            {
                                                Directory.CreateDirectory(folderPath);
                                            }

                                            ExportCSVLib exportCSVLib = new ExportCSVLib();
                                            exportCSVLib.destonationPath = M1cBVTYfBs;
                                            exportCSVLib.folderPath = folderPath;

                                            string folderName = GetLastPathSegment(folderPath);

                                            if (exportCSVLib.CSVOpen(folderName))
                                            {
                                                if (exportCSVLib.WriteCSVHeader())
                                                {
                                                    foreach (xFileInfo fileInfo in fileList)
                                                    {
                                                        ArchiveFileInfo entry = fileInfo.entry;
                                                        string messagePath = "";
                                                        MapiMessage mapiMessage = null;
                                                        if (Gmhsk8OBJJ.isFolderSelectionOption)
                                                        {
                                                            mapiMessage = duGsoc24Qd.ReadMessageFromFile(fileInfo.FilePath, out messagePath);
                                                            messagePath = fileInfo.FilePath;
                                                        }
                                                        else
                                                        {
                                                            mapiMessage = duGsoc24Qd.ReadMessageFromArchive(entry, entry.FileName, out messagePath);
                                                        }
                                                        if (mapiMessage != null)
                                                        {
                                                            if (SoftwareAs.ToLower() != "full version" && emailRecordIndex > 29)
                                                            {
                                                                break;
                                                            }
                                                            bool skipMessage = false;
                                                            if (RlhfkB8FGu.Checked)
                                                            {
                                                                if (IsWithinDateRange(mapiMessage.DeliveryTime, gnnf2w9wdH.Value, IW1fyysYMA.Value))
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
                                                            }
                                                            emailRecordIndex++;
                                                            if (VFFsRkmdHR.InvokeRequired)
                                                            {
                                                                VFFsRkmdHR.Invoke((MethodInvoker)delegate
                                                                {
                                                                    if (mapiMessage.Subject != null)
                                                                    {
                                                                        VFFsRkmdHR.Text = "[ " + emailRecordIndex.ToString() + " of " + totalCountInFolder.ToString() + " ]  :  " + mapiMessage.Subject.ToString();
                                                                    }
                                                                });
                                                            }
                                                            else if (mapiMessage.Subject != null)
                                                            {
                                                                VFFsRkmdHR.Text = "[ " + emailRecordIndex.ToString() + " of " + totalCountInFolder.ToString() + " ]  :  " + mapiMessage.Subject.ToString();
                                                            }
                                                            mapiMessage = null;
                                                        }
                                                    }
                                                }
                                                exportCSVLib.CSVClose();
                                            }
                                        }
                                        catch { }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    ///////////////////////////////////
                    //////////// IMAP Export ///////////
                    //////////////////////////////////
                    else if (FileType == "IMAP")
                    {
                        string destinationPath = filelist.FileName;
                        destinationPath = destinationPath.Replace(".olmx", "");
                        destinationPath = destinationPath.Replace(".olm", "");
                        DestinationStoreName = "Olm-" + destinationPath;
                        source_imap_client = filelist.source_imap_client;
                        FolderList = filelist.FolderList;

                        foreach (clsFolderList folderInfo in FolderList)
                        {
                            if (pPdsvcW9mq)
                                break;
                            if (SelectedForConvert(folderInfo.TreeNode.FullPath))
                            {
                                try
                                {
                                    ImapFolderInfo folder = folderInfo.folderInfo;
                                    int totalCountInFetchFolder = 0;
                                    ImapMessageInfoCollection collection = null;
                                    source_imap_client.SelectFolder(folder.Name);
                                    ImapPageInfo ItemCollection = source_imap_client.ListMessagesByPage(100);
                                    totalCountInFetchFolder = ItemCollection.TotalCount;
                                    String rootFolderPath = folder.Name.ToString();
                                    if (totalCountInFetchFolder > 0)
                                    {
                                        try
                                        {
                                            if (VFFsRkmdHR.InvokeRequired)
                                            {
                                                VFFsRkmdHR.Invoke((MethodInvoker)delegate
                                                {
                                                    dTwsbGScfq.Maximum = totalCountInFetchFolder + 1;
                                                    if (folder.Name != null)
                                                    {
                                                        mVcsahiwxY.Text = folderInfo.TreeNode.FullPath;
                                                        VFFsRkmdHR.Text = "Exporting folder:" + folder.Name;
                                                    }
                                                });
                                            }
                                            else
                                            {
                                                dTwsbGScfq.Maximum = totalCountInFetchFolder + 1;
                                                if (folder.Name != null)
                                                {
                                                    mVcsahiwxY.Text = folderInfo.TreeNode.FullPath;
                                                    VFFsRkmdHR.Text = "Exporting folder:" + folder.Name;
                                                }
                                            }
                                            if (totalCountInFetchFolder > 0)
                                            {
                                                int emailRecordIndex = 0;
                                                rootFolderPath = GetPathFortheDataLocation(M1cBVTYfBs, rootFolderPath);
                                                if (!Directory.Exists(rootFolderPath))
                                                {
                                                    Directory.CreateDirectory(rootFolderPath);
                                                }

                                                ExportCSVLib exportCSVLib = new ExportCSVLib();
                                                exportCSVLib.destonationPath = M1cBVTYfBs;
                                                exportCSVLib.folderPath = rootFolderPath;

                                                string folderName = GetLastPathSegment(rootFolderPath);

                                                if (exportCSVLib.CSVOpen(folderName))
                                                {
                                                    if (exportCSVLib.WriteCSVHeader())
                                                    {
                                                        do
                                                        {
                                                            if (ItemCollection != null)
                                                            {
                                                                collection = ItemCollection.Items;
                                                                if (collection != null)
                                                                {
                                                                    foreach (ImapMessageInfo items in collection)
                                                                    {
                                                                        ++emailRecordIndex;
                                                                        if (pPdsvcW9mq || SoftwareAs != "Full Version" && emailRecordIndex > 30)
                                                                        {
                                                                            break;
                                                                        }
                                                                        try
                                                                        {
                                                                            MapiMessage mapiMessage = null;
                                                                            if (items != null)
                                                                            {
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
                                                                                if (VFFsRkmdHR.InvokeRequired)
                                                                                {
                                                                                    VFFsRkmdHR.Invoke((MethodInvoker)delegate
                                                                                    {
                                                                                        if (mapiMessage.Subject != null)
                                                                                        {
                                                                                            VFFsRkmdHR.Text = "[ " + emailRecordIndex.ToString() + " of " + totalCountInFetchFolder.ToString() + " ]  :  " + mapiMessage.Subject.ToString();
                                                                                        }
                                                                                    });
                                                                                }
                                                                                else if (mapiMessage.Subject != null)
                                                                                {
                                                                                    VFFsRkmdHR.Text = "[ " + emailRecordIndex.ToString() + " of " + totalCountInFetchFolder.ToString() + " ]  :  " + mapiMessage.Subject.ToString();
                                                                                }
                                                                            }
                                                                        }
                                                                        catch { }
                                                                    }
                                                                }
                                                            }
                                                            if (SoftwareAs != "Full Version")
                                                                break;
                                                            ItemCollection = source_imap_client.ListMessagesByPage(ItemCollection.NextPage);
                                                        }
                                                        while (ItemCollection.LastPage != true);
                                                    }
                                                    exportCSVLib.CSVClose();
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
