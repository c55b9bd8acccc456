using Aspose.Email;
using Aspose.Email.Mapi;
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Mime;
using SevenZip;
using Aspose.Email.Clients;
using System.IO;
using Microsoft.Exchange.WebServices.Data;

namespace SyreNor
{
    public partial class SaveData : Form
    {
        private void Convertertask()
        {
            try
            {
                foreach (var mList in sourceFileListData)
                {
                    if (FileType == "OLM")
                    {
                        duGsoc24Qd.set_folderlist(mList.olmfolderInfo);
                        duGsoc24Qd.Setzipfile(mList.zipfile);
                        duGsoc24Qd.IgnoreMetafile(IgnoreMetafile);
                        Gmhsk8OBJJ = mList;
                        if (!Gmhsk8OBJJ.isFolderSelectionOption)
                        {
                            string IName = Path.GetFileName(mList.FilePath);
                            IName = IName.Replace(".olk14MsgSource", "");
                            IName = IName.Replace(".olm", "");
                            DestinationStoreName = "BlazeZimba_" + IName;
                        }
                        else
                        {
                            DestinationStoreName = "BlazeZimba_olmtopst";

                        }

                        ExportNSFLib objLib = new ExportNSFLib();
                        bool result = objLib.initSession("");
                        if (result)
                        {
                            objLib.destonationPath = M1cBVTYfBs;
                            if (Gmhsk8OBJJ != null && objLib.BasicFirstTimeInit(DestinationStoreName))
                            {
                                foreach (OLMFolderInfo single in Gmhsk8OBJJ.olmfolderInfo)
                                {
                                    try
                                    {
                                        bool flag = CheckedOLMTreeNode(single.TreeNode.FullPath);
                                        single.TreeNode.Checked = flag;
                                    }
                                    catch
                                    {
                                    }
                                    if (single.TreeNode.Checked)
                                    {
                                        try
                                        {
                                            string mapifolderpath;
                                            mapifolderpath = "";
                                            mapifolderpath = single.FolderTreePath;
                                            if (!Gmhsk8OBJJ.isFolderSelectionOption)
                                            {
                                                mapifolderpath = mapifolderpath.Replace(Gmhsk8OBJJ.FilePath, "");
                                            }
                                            else
                                            {
                                                if (mapifolderpath == Gmhsk8OBJJ.FilePath)
                                                {
                                                    mapifolderpath = "\\InBox";
                                                }
                                                else
                                                {
                                                    mapifolderpath = mapifolderpath.Replace(Gmhsk8OBJJ.FilePath, "");
                                                }
                                            }

                                            if (mapifolderpath.Contains(".olm"))
                                            {
                                                string[] parts = mapifolderpath.Split(':');
                                                mapifolderpath = parts[1];
                                            }
                                            if (objLib.set_notes_folder(mapifolderpath))
                                            {
                                                try
                                                {
                                                    if (this.dTwsbGScfq.InvokeRequired)
                                                    {
                                                        this.dTwsbGScfq.Invoke(new MethodInvoker(delegate
                                                        {
                                                            this.mVcsahiwxY.Text = "Migrating... " + mapifolderpath; ;
                                                            dTwsbGScfq.Value = 0;
                                                            mVcsahiwxY.Refresh();
                                                        }), new object[]
                                                        {
                                                        });
                                                    }

                                                    else
                                                    {
                                                        this.mVcsahiwxY.Text = "Migrating... " + mapifolderpath; ;
                                                        dTwsbGScfq.Value = 0;
                                                        mVcsahiwxY.Refresh();
                                                    }
                                                    sA7BnidvLm = single.FolderPath;
                                                    List<xFileInfo> list = new List<xFileInfo>();
                                                    list = GetAllEmlInOneFolder(sA7BnidvLm);
                                                    duGsoc24Qd.OLMParentFolderPath(tempPath);
                                                    if (!duGsoc24Qd.getzipfilestatus())
                                                    {
                                                        string text2 = tempPath + "\\ExtractedOlmFolder";

                                                        if (System.IO.Directory.Exists(text2))
                                                        {
                                                            try
                                                            {
                                                                var di = new System.IO.DirectoryInfo(text2);
                                                                duGsoc24Qd.DeleteFile(di);
                                                            }
                                                            catch
                                                            {

                                                            }
                                                        }
                                                        duGsoc24Qd.ExtractOnlyShowEmailZipfile(list);
                                                    }
                                                    int totalItems = 0;
                                                    int currentItem = 0;
                                                    totalItems = list.Count;
                                                    if (this.dTwsbGScfq.InvokeRequired)
                                                    {
                                                        this.dTwsbGScfq.Invoke(new MethodInvoker(
                                                            delegate { this.dTwsbGScfq.Maximum = totalItems + 2; }),
                                                            new object[]
                                                            {
                                                    });
                                                    }
                                                    else
                                                    {
                                                        this.dTwsbGScfq.Maximum = totalItems + 2;

                                                    }

                                                    foreach (xFileInfo xfileinfo in list)
                                                    {
                                                        SevenZip.ArchiveFileInfo entry = xfileinfo.entry;
                                                        string FilePath = "";


                                                        MapiMessage msg2 = null;
                                                        if (Gmhsk8OBJJ.isFolderSelectionOption)
                                                        {
                                                            msg2 = duGsoc24Qd.LoadmsgFromEML(xfileinfo.FilePath, out FilePath);
                                                            FilePath = xfileinfo.FilePath;
                                                        }

                                                        else
                                                        {
                                                            msg2 = duGsoc24Qd.GetOLMFile(entry, entry.FileName, out FilePath);
                                                        }


                                                        if (msg2 != null)
                                                        {
                                                            if (SoftwareAs.ToLower() != "blaze" && currentItem > 29) // check demo
                                                            {
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                bool skipitem = false;
                                                                if (RlhfkB8FGu.Checked)
                                                                {
                                                                    if (IsDateWithinRange(msg2.DeliveryTime, gnnf2w9wdH.Value, IW1fyysYMA.Value))
                                                                    {
                                                                        skipitem = false;
                                                                    }
                                                                    else
                                                                    {
                                                                        skipitem = true;
                                                                    }
                                                                }
                                                                if (!skipitem)
                                                                {
                                                                    if (msg2.MessageClass.ToLower().Contains("contact"))
                                                                    {
                                                                        Aspose.Email.Mapi.MapiContact companyContactsRetrieved =
                                                                            (Aspose.Email.Mapi.MapiContact)msg2.ToMapiMessageItem();
                                                                        if (companyContactsRetrieved != null)
                                                                        {
                                                                            objLib._set_contact(companyContactsRetrieved);
                                                                        }
                                                                    }
                                                                    else if (msg2.MessageClass.ToLower().Contains("appointment"))
                                                                    {
                                                                        Aspose.Email.Mapi.MapiCalendar cal =
                                                                            (Aspose.Email.Mapi.MapiCalendar)msg2.ToMapiMessageItem();
                                                                        if (cal != null)
                                                                        {
                                                                            objLib._set_calendar(cal, "");
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        objLib._set_mail(msg2);
                                                                    }
                                                                }
                                                                currentItem++;

                                                                if (this.VFFsRkmdHR.InvokeRequired)
                                                                {
                                                                    this.VFFsRkmdHR.Invoke(new MethodInvoker(delegate
                                                                    {
                                                                        if (msg2.Subject != null)
                                                                        {
                                                                            this.VFFsRkmdHR.Text = "Processing " + currentItem.ToString() + "/" +
                                                                                    totalItems.ToString() + " " +
                                                                                    msg2.Subject.ToString();
                                                                        }
                                                                    }), new object[]
                                                                    {
                                                            });
                                                                }
                                                                else
                                                                {
                                                                    if (msg2.Subject != null)
                                                                    {
                                                                        this.VFFsRkmdHR.Text = "Processing " + currentItem.ToString() + "/" +
                                                                                totalItems.ToString() + " " +
                                                                                msg2.Subject.ToString();
                                                                    }
                                                                }
                                                                msg2 = null;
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
                                }
                            }
                            objLib.disconnect();
                        }
                    }
                    else if (FileType == "GMAIL")
                    {
                        string IName = mList.FileName;
                        IName = IName.Replace(".olk14MsgSource", "");
                        IName = IName.Replace(".olm", "");
                        DestinationStoreName = "BlazeZimba_" + IName;

                        source_imap_client = mList.source_imap_client;
                        FolderList = mList.FolderList;

                        ExportNSFLib objLib = new ExportNSFLib();
                        bool result = objLib.initSession("");
                        if (result)
                        {
                            objLib.destonationPath = M1cBVTYfBs;
                            if (objLib.BasicFirstTimeInit(DestinationStoreName))
                            {
                                foreach (clsFolderList clsFolderList in FolderList)
                                {
                                    if (pPdsvcW9mq)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        bool isParentChecked = CheckedTreeParent(clsFolderList.TreeNode.FullPath);
                                        if (isParentChecked)
                                        {
                                            try
                                            {
                                                var single = clsFolderList.folderInfo;
                                                int totalItems = 0;
                                                ImapMessageInfoCollection idlist = null;
                                                source_imap_client.SelectFolder(single.Name);
                                                var messagelist = source_imap_client.ListMessagesByPage(100);
                                                totalItems = messagelist.TotalCount;
                                                if (objLib.set_notes_folder(single.Name.ToString()) && totalItems > 0)
                                                {
                                                    try
                                                    {
                                                        if (this.VFFsRkmdHR.InvokeRequired)
                                                        {
                                                            this.VFFsRkmdHR.Invoke(new MethodInvoker(delegate
                                                            {
                                                                this.dTwsbGScfq.Maximum = totalItems + 1;
                                                                if (single.Name != null)
                                                                {
                                                                    this.mVcsahiwxY.Text =
                                                                        clsFolderList.TreeNode.FullPath;
                                                                    this.VFFsRkmdHR.Text = "Processing... " +
                                                                                               single.Name;
                                                                }
                                                            }), new object[]
                                                            {
                                                        });
                                                        }
                                                        else
                                                        {
                                                            this.dTwsbGScfq.Maximum = totalItems + 1;
                                                            if (single.Name != null)
                                                            {
                                                                this.mVcsahiwxY.Text =
                                                                    clsFolderList.TreeNode.FullPath;
                                                                this.VFFsRkmdHR.Text = "Processing... " +
                                                                                           single.Name;
                                                            }
                                                        }

                                                        if (totalItems > 0)
                                                        {
                                                            int counter = 0;
                                                            do
                                                            {
                                                                if (messagelist != null)
                                                                {
                                                                    idlist = messagelist.Items;
                                                                    if (idlist != null)
                                                                    {
                                                                        foreach (ImapMessageInfo id in idlist)
                                                                        {
                                                                            counter++;
                                                                            if (pPdsvcW9mq)
                                                                            {
                                                                                break;
                                                                            }
                                                                            else
                                                                            {
                                                                                if (SoftwareAs == "blaze" ||
                                                                                    counter <= 30) // check demo
                                                                                {
                                                                                    try
                                                                                    {
                                                                                        Aspose.Email.Mapi.MapiMessage
                                                                                            msg = null;
                                                                                        if (id != null)
                                                                                        {
                                                                                            Aspose.Email.MailMessage
                                                                                                fetchedmessage =
                                                                                                    source_imap_client
                                                                                                        .FetchMessage(id
                                                                                                            .SequenceNumber);
                                                                                            if (fetchedmessage !=
                                                                                                null)
                                                                                            {
                                                                                                msg = Aspose.Email
                                                                                                    .Mapi.MapiMessage
                                                                                                    .FromMailMessage(
                                                                                                        fetchedmessage);
                                                                                            }
                                                                                        }

                                                                                        if (msg != null)
                                                                                        {
                                                                                            objLib._set_mail(msg);
                                                                                            if (this.VFFsRkmdHR
                                                                                                .InvokeRequired)
                                                                                            {
                                                                                                this.VFFsRkmdHR
                                                                                                    .Invoke(
                                                                                                        new MethodInvoker(
                                                                                                            delegate
                                                                                                            {
                                                                                                                if (msg.Subject !=
                                                                                                                    null)
                                                                                                                {
                                                                                                                    this
                                                                                                                        .VFFsRkmdHR
                                                                                                                        .Text =
                                                                                                                        "Processing " +
                                                                                                                        counter
                                                                                                                            .ToString() +
                                                                                                                        "/" +
                                                                                                                        totalItems
                                                                                                                            .ToString() +
                                                                                                                        " " +
                                                                                                                        msg.Subject
                                                                                                                            .ToString();
                                                                                                                }
                                                                                                            }),
                                                                                                        new object[]
                                                                                                        {
                                                                                                        });
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if (msg.Subject !=
                                                                                                    null)
                                                                                                {
                                                                                                    this.VFFsRkmdHR
                                                                                                            .Text =
                                                                                                        "Processing " +
                                                                                                        counter
                                                                                                            .ToString() +
                                                                                                        "/" +
                                                                                                        totalItems
                                                                                                            .ToString() +
                                                                                                        " " +
                                                                                                        msg.Subject
                                                                                                            .ToString();
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                    catch
                                                                                    {

                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                if (SoftwareAs != "blaze")
                                                                {
                                                                    break;
                                                                }

                                                                messagelist = source_imap_client.ListMessagesByPage(messagelist.NextPage);
                                                            } while (!messagelist.LastPage);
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
                            }

                            objLib.disconnect();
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
