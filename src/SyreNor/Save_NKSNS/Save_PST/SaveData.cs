namespace SyreNor
{
    using Aspose.Email;
    using Aspose.Email.Clients.Imap;
    using Aspose.Email.Mapi;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    public partial class SaveData : System.Windows.Forms.Form
    {
        private void NtNBKfiaAd()
        {
            try
            {
                int metadaata = 0;
                foreach (sourceFileList olm in sourceFileListData)
                {
                    //# Check if PST Split Size option has been enabled
                    if (RVDsjtqGrq.Checked)
                    {
                        Io6BzyfCTd = iKKs8YV7Ae;
                        Io6BzyfCTd = Io6BzyfCTd * 1024 * 1024 * 1024 * 1024;
                    }

                    if (FileType == Miscellaneous.ConvertUnicodeToASCII("v04dd7029"))
                    {
                        //# Set OLM file properties
                        duGsoc24Qd.GnHGpyrwqQ(olm.olmfolderInfo);
                        duGsoc24Qd.xFOGXsIeEm(olm.zipfile);
                        duGsoc24Qd.tjBG50bC4c(IgnoreMetafile);

                        Gmhsk8OBJJ = olm;

                        //# Check if the source is Folderpath option (e.g., \\Outlook Data\Inbox) 
                        //isFolderSelectionOption: 
                        //true: It determines whether the source file is folder selection rather than file selection
                        if (!Gmhsk8OBJJ.isFolderSelectionOption)
                        {
                            DestinationStoreName = Path.GetFileName(olm.FilePath);
                            DestinationStoreName = DestinationStoreName.Replace(ConfigurationManager.ApplicationName, "");
                            DestinationStoreName = DestinationStoreName.Replace("\\", "");
                            DestinationStoreName = ConfigurationManager.ApplicationName + DestinationStoreName;
                        }
                        else
                        {
                            DestinationStoreName = ConfigurationManager.ApplicationName + " - FolderConvertor";
                        }


                        CreatePST(getPSTPath(M1cBVTYfBs), DestinationStoreName);

                        //# Iterate each selected folder
                        if (Gmhsk8OBJJ != null)
                        {
                            foreach (var ff in Gmhsk8OBJJ.olmfolderInfo)
                            {
                                try
                                {
                                    bool childChecked = JZ5B1AYbtc(ff.TreeNode.FullPath);
                                    ff.TreeNode.Checked = childChecked;
                                }
                                catch { }

                                //# checked nodes/folders process
                                if (ff.TreeNode.Checked)
                                {
                                    try
                                    {
                                        string FolderPath = "";
                                        FolderPath = ff.FolderTreePath;

                                        if (!Gmhsk8OBJJ.isFolderSelectionOption)
                                        {
                                            FolderPath = FolderPath.Replace(Gmhsk8OBJJ.FilePath, "");
                                        }
                                        else
                                        {
                                            if (FolderPath == Gmhsk8OBJJ.FilePath)
                                            {
                                                FolderPath = "All Folders";
                                            }
                                            else
                                            {
                                                FolderPath = FolderPath.Replace(Gmhsk8OBJJ.FilePath, "");
                                            }
                                        }

                                        if (FolderPath.Contains("Outlook Data File -"))
                                        {
                                            string[] folderPaths = FolderPath.Split(':');
                                            FolderPath = folderPaths[1];
                                        }

                                        //# Convert OLM folder name to PST folder format. Adding folder and subfolder in PST
                                        VB4BELIFu2 = AddFolder(FolderPath, "");

                                        try
                                        {
                                            if (dTwsbGScfq.InvokeRequired)
                                            {
                                                dTwsbGScfq.Invoke((MethodInvoker)delegate
                                                {
                                                    // Running on the UI thread
                                                    mVcsahiwxY.Text = "Folder Path: " + FolderPath;
                                                    dTwsbGScfq.Value = 0;
                                                    mVcsahiwxY.Refresh();
                                                });
                                            }
                                            else
                                            {
                                                // Running on the UI thread
                                                mVcsahiwxY.Text = "Folder Path: " + FolderPath;
                                                dTwsbGScfq.Value = 0;
                                                mVcsahiwxY.Refresh();
                                            }

                                            sA7BnidvLm = ff.FolderPath;


                                            //# Get email/message with attachments from OLM file
                                            List<xFileInfo> olmFilePathInfo = new List<xFileInfo>();
                                            olmFilePathInfo = WPTBHAyNyT(sA7BnidvLm);// we using folderpath from our creating tree structure

                                            duGsoc24Qd.YgIGtvWTdc(tempPath);

                                            if (!duGsoc24Qd.hqZGbIfWLX())
                                            {
                                                string tmpPath = tempPath + @"\FLP_Data\Data\TempAtt";
                                                //# Delete existing files from temp folder
                                                if (Directory.Exists(tmpPath))
                                                {
                                                    try
                                                    {
                                                        var directory = new DirectoryInfo(tmpPath);
                                                        duGsoc24Qd.npGGJPR16b(directory);
                                                    }
                                                    catch { }
                                                }

                                                //# Insert path info of email/messages with attachments 
                                                //# in workspace to orginize/categories each email in folder
                                                duGsoc24Qd.qCbGmW7OXb(olmFilePathInfo);
                                            }

                                            //# Start message grabbing and adding to PST folder
                                            int processedCount = 0;
                                            int totalCount = olmFilePathInfo.Count;

                                            if (dTwsbGScfq.InvokeRequired)
                                            {
                                                dTwsbGScfq.Invoke((MethodInvoker)delegate
                                                {
                                                    // Running on the UI thread
                                                    dTwsbGScfq.Maximum = totalCount + 2;
                                                });
                                            }
                                            else
                                            {
                                                // Running on the UI thread
                                                dTwsbGScfq.Maximum = totalCount + 2;
                                            }

                                            //# Iteraste each email/message with attachment
                                            foreach (var item in olmFilePathInfo)
                                            {
                                                MapiMessage message = null;
                                                var path = item.entry;
                                                string ss = "";
                                                message = null;
                                                if (Gmhsk8OBJJ.isFolderSelectionOption)
                                                {
                                                    message = duGsoc24Qd.F5UGCBj8uJ(item.FilePath, out ss);
                                                    ss = item.FilePath;
                                                }
                                                else
                                                {
                                                    message = duGsoc24Qd.EtFG9Uph1s(path, path.FileName, out ss);
                                                }

                                                if (message != null)
                                                {
                                                    //# Check if PST Split Size option has been enabled
                                                    if (RVDsjtqGrq.Checked)
                                                    {
                                                        metadaata++;

                                                        if (iKKs8YV7Ae != 0)
                                                        {
                                                            if (metadaata > 50)
                                                            {
                                                                Io6BzyfCTd = iKKs8YV7Ae;
                                                                Io6BzyfCTd = Io6BzyfCTd * 1024 * 1024 * 1024;
                                                                long splitSizeBytes = (long)iKKs8YV7Ae * 1024 * 1024 * 1024;
                                                                if (splitSizeBytes > 0)
                                                                {
                                                                    FileInfo ppstsz = new FileInfo(yuHB6GrkOL);
                                                                    if (ppstsz.Length >= splitSizeBytes)
                                                                    {
                                                                        //Default PST Creation
                                                                        CreatePST(getPSTPath(bQfBxXKWvW), DestinationStoreName);
                                                                        AddFolder(FolderPath, "");

                                                                        VB4BELIFu2 = bv3BPRtRyJ(FolderPath.ToString());
                                                                    }
                                                                }
                                                                metadaata = 0;
                                                            }
                                                        }
                                                    }

                                                    if (SoftwareAs.ToLower() != "prolific")
                                                    {
                                                        if (processedCount > 29)
                                                            break;
                                                    }
                                                    bool dontAddMail = false;


                                                    //# Check if Message Date Filter Option is enabled
                                                    if (RlhfkB8FGu.Checked)
                                                    {
                                                        if (qFRuzFjJnN(message.DeliveryTime,
                                                                                                gnnf2w9wdH.Value,
                                                                                                IW1fyysYMA.Value))
                                                        {
                                                            dontAddMail = false;
                                                        }
                                                        else
                                                        {
                                                            //# filter out mail (if the mail is not within begin and and date range)
                                                            dontAddMail = true;
                                                        }
                                                    }

                                                    if (!dontAddMail)
                                                    {
                                                        //# Add message (message with attachments) to PST 
                                                        VB4BELIFu2.AddMessage(message);
                                                    }


                                                    //# Display process progress
                                                    processedCount++;
                                                    if (VFFsRkmdHR.InvokeRequired)
                                                    {
                                                        VFFsRkmdHR.Invoke((MethodInvoker)delegate
                                                        {
                                                            // Running on the UI thread
                                                            if (message.Subject != null)
                                                                VFFsRkmdHR.Text = "Mails Processed: " + processedCount.ToString() + " of " + totalCount.ToString() + " : " + message.Subject.ToString();
                                                        });
                                                    }
                                                    else
                                                    {
                                                        // Running on the UI thread
                                                        if (message.Subject != null)
                                                            VFFsRkmdHR.Text = "Mails Processed: " + processedCount.ToString() + " of " + totalCount.ToString() + " : " + message.Subject.ToString();
                                                    }
                                                    message = null;
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    else if (FileType == Miscellaneous.ConvertUnicodeToASCII("u002e037d"))
                    {
                        string newFileName = olm.FileName;
                        newFileName = newFileName.Replace(ConfigurationManager.ApplicationName, "");
                        newFileName = newFileName.Replace("\\", "");
                        DestinationStoreName = ConfigurationManager.ApplicationName + newFileName;

                        source_imap_client = olm.source_imap_client;

                        FolderList = olm.FolderList;

                        CreatePST(getPSTPath(M1cBVTYfBs), DestinationStoreName);
                        foreach (clsFolderList folder in FolderList)
                        {
                            //# Check if IMAP Migration was stopped
                            if (pPdsvcW9mq)
                                break;

                            //# Check if folder was selected
                            if (vSfBqEb1SI(folder.TreeNode.FullPath))
                            {
                                try
                                {
                                    var imapFolder = folder.folderInfo;
                                    int totalMail = 0;

                                    ImapMessageInfoCollection messageinfocoll = null;

                                    //# The issue of blank folders can be solved by selecting folder
                                    source_imap_client.SelectFolder(imapFolder.Name);

                                    ImapPageInfo pageInfo = source_imap_client.ListMessagesByPage(100);

                                    totalMail = pageInfo.TotalCount;

                                    AddFolder(imapFolder.Name.ToString(), imapFolder.FolderType.ToString());
                                    if (totalMail > 0)
                                    {
                                        bv3BPRtRyJ(imapFolder.Name.ToString());

                                        try
                                        {
                                            if (VFFsRkmdHR.InvokeRequired)
                                            {
                                                VFFsRkmdHR.Invoke((MethodInvoker)delegate
                                                {
                                                    // Running on the UI thread
                                                    dTwsbGScfq.Maximum = totalMail + 1;
                                                    if (imapFolder.Name != null)
                                                    {
                                                        this.mVcsahiwxY.Text = folder.TreeNode.FullPath;
                                                        VFFsRkmdHR.Text = "Folder: " + imapFolder.Name;
                                                    }
                                                });
                                            }
                                            else
                                            {
                                                // Running on the UI thread
                                                dTwsbGScfq.Maximum = totalMail + 1;
                                                if (imapFolder.Name != null)
                                                {
                                                    this.mVcsahiwxY.Text = folder.TreeNode.FullPath;
                                                    VFFsRkmdHR.Text = "Folder: " + imapFolder.Name;
                                                }
                                            }

                                            //# Check total mail
                                            if (totalMail > 0)
                                            {
                                                int processedCount = 0;
                                                do
                                                {
                                                    if (pageInfo != null)
                                                    {
                                                        messageinfocoll = pageInfo.Items;
                                                        if (messageinfocoll != null)
                                                        {
                                                            //fetch all emails individaually from collection
                                                            foreach (ImapMessageInfo messageInfo in messageinfocoll)
                                                            {
                                                                processedCount++;

                                                                if (RVDsjtqGrq.Checked)
                                                                {
                                                                    metadaata++;
                                                                    if (iKKs8YV7Ae != 0)
                                                                    {
                                                                        if (metadaata > 50)
                                                                        {
                                                                            Io6BzyfCTd = iKKs8YV7Ae;
                                                                            Io6BzyfCTd = Io6BzyfCTd * 1024 * 1024 * 1024;
                                                                            long splitSizeBytes = (long)iKKs8YV7Ae * 1024 * 1024 * 1024;
                                                                            if (splitSizeBytes > 0)
                                                                            {
                                                                                FileInfo ppstsz = new FileInfo(yuHB6GrkOL);
                                                                                if (ppstsz.Length >= splitSizeBytes)
                                                                                {
                                                                                    //Default PST Creation
                                                                                    CreatePST(getPSTPath(bQfBxXKWvW), DestinationStoreName);
                                                                                    AddFolder(imapFolder.Name, "");

                                                                                    VB4BELIFu2 = bv3BPRtRyJ(imapFolder.Name.ToString());

                                                                                }
                                                                            }
                                                                            metadaata = 0;
                                                                        }
                                                                    }
                                                                }

                                                                if (pPdsvcW9mq)
                                                                    break;
                                                                if (SoftwareAs != "prolific")
                                                                {
                                                                    if (processedCount > 30)//we stop fetching after 30 messages
                                                                        break;
                                                                }

                                                                try
                                                                {
                                                                    MapiMessage mapiMessage = null;

                                                                    //# Retrieve Mails
                                                                    if (messageInfo != null)
                                                                    {
                                                                        MailMessage message = source_imap_client.FetchMessage(messageInfo.SequenceNumber);
                                                                        if (message != null)
                                                                        {
                                                                            mapiMessage = MapiMessage.FromMailMessage(message);
                                                                        }
                                                                    }

                                                                    if (mapiMessage != null)
                                                                    {
                                                                        //# Add message into folder to PST
                                                                        VB4BELIFu2.AddMessage(mapiMessage);

                                                                        if (VFFsRkmdHR.InvokeRequired)
                                                                        {
                                                                            VFFsRkmdHR.Invoke((MethodInvoker)delegate
                                                                            {
                                                                                // Running on the UI thread
                                                                                if (mapiMessage.Subject != null)
                                                                                    VFFsRkmdHR.Text = "Mails Processed: " + processedCount.ToString() + " of " + totalMail.ToString() + " : " + mapiMessage.Subject.ToString();
                                                                            });
                                                                        }
                                                                        else
                                                                        {
                                                                            // Running on the UI thread
                                                                            if (mapiMessage.Subject != null)
                                                                                VFFsRkmdHR.Text = "Mails Processed: " + processedCount.ToString() + " of " + totalMail.ToString() + " : " + mapiMessage.Subject.ToString();
                                                                        }
                                                                    }
                                                                }
                                                                catch
                                                                {
                                                                }
                                                            }
                                                        }
                                                    }
                                                    //# imap server provide a client method to fetch more emails (having more messages)
                                                    if (SoftwareAs != "prolific")
                                                    {
                                                        break;
                                                    }
                                                    pageInfo = source_imap_client.ListMessagesByPage(pageInfo.NextPage);

                                                } while (!pageInfo.LastPage);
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
                    }
                    ReleaseStore();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
