/*
 * Exports each source in sourceFileListData into a store written through ExportNSFLib, one store
 * per source. OLM sources are walked folder by folder from olmfolderInfo. The checked folders of
 * treeView2 decide which folders go, and items come from loose files or from the 7-Zip archive.
 * Each item then passes the optional date range and is routed to the contact, calendar or mail
 * writer by its message class. IMAP sources are walked from FolderList, paging through each
 * selected server folder 100 messages at a time and writing each fetched message as mail. Failures
 * inside a folder are recorded through NoteNotExported and the loop moves on, while
 * dataExportCancelled is polled between folders and between items.
 */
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
        /// <summary>
        /// Any exception not caught at folder level lands in the outer catch, for example one from
        /// initSession or from building the store name, and it ends the whole run so later sources
        /// are not exported.
        /// </summary>
        private void ConvertToNSF()
        {
            try
            {
                foreach (var mList in sourceFileListData)
                {
                    // FileType is one form-wide setting compared with exact case, so every source
                    // in the list takes the same branch; a value other than OLM or IMAP exports
                    // nothing and raises no message.
                    if (FileType == "OLM")
                    {
                        // The shared olmConverter is reconfigured for each source before use, so
                        // its folder list, archive and metafile flag match the source that is set
                        // as currentSource just below.
                        olmConverter.SetFolderInfo(mList.olmfolderInfo);
                        olmConverter.SetZipFile(mList.zipfile);
                        olmConverter.SetIgnoreMetafile(IgnoreMetafile);
                        currentSource = mList;
                        // For a single archive the store is named after the file: a path ending in
                        // Mail.olm gives the fixed prefix followed by Mail, and an .olk14MsgSource
                        // suffix is removed the same way. Folder-selection sources all share one
                        // fixed store name.
                        if (!currentSource.isFolderSelectionOption)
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

                        // A new ExportNSFLib session is opened per source. When initSession
                        // returns false the source is skipped with no message, and disconnect is
                        // reached only for sessions that opened.
                        ExportNSFLib objLib = new ExportNSFLib();
                        bool result = objLib.initSession("");
                        if (result)
                        {
                            objLib.destonationPath = _destinationPath;
                            // BasicFirstTimeInit must succeed before any folder is written; if it
                            // returns false no folder of this source is exported, but the session
                            // is still disconnected below.
                            if (currentSource != null && objLib.BasicFirstTimeInit(DestinationStoreName))
                            {
                                foreach (OLMFolderInfo single in currentSource.olmfolderInfo)
                                {
                                    // Cancellation is checked once per folder here and once per
                                    // item further down, so a folder in progress stops at its next
                                    // item rather than at its end.
                                    if (dataExportCancelled)
                                    {
                                        break;
                                    }
                                    // FilterFolder reads treeView2 on the UI thread and the answer
                                    // is copied into the folder's own node, so the Checked test
                                    // below reflects the user's choice; if the lookup throws, the
                                    // node keeps whatever Checked state it had.
                                    try
                                    {
                                        bool flag = FilterFolder(single.TreeNode.FullPath);
                                        single.TreeNode.Checked = flag;
                                    }
                                    catch
                                    {
                                    }
                                    if (single.TreeNode.Checked)
                                    {
                                        try
                                        {
                                            // The destination folder path is the folder's tree
                                            // path with the source path cut out, and Replace
                                            // removes every occurrence, not just a leading one:
                                            // source C:\m\Mail.olm and tree path
                                            // C:\m\Mail.olm\Inbox give \Inbox.
                                            string mapifolderpath;
                                            mapifolderpath = "";
                                            mapifolderpath = single.FolderTreePath;
                                            if (!currentSource.isFolderSelectionOption)
                                            {
                                                mapifolderpath = mapifolderpath.Replace(currentSource.FilePath, "");
                                            }
                                            else
                                            {
                                                // In folder-selection mode the selected root folder
                                                // itself would reduce to an empty path, so it is
                                                // written to the fixed \InBox folder instead.
                                                if (mapifolderpath == currentSource.FilePath)
                                                {
                                                    mapifolderpath = "\\InBox";
                                                }
                                                else
                                                {
                                                    mapifolderpath = mapifolderpath.Replace(currentSource.FilePath, "");
                                                }
                                            }

                                            // A path that still names the archive is split at its
                                            // colons and only the second piece is kept, so
                                            // Mail.olm:\Inbox gives \Inbox. A path containing .olm
                                            // but no colon makes parts[1] throw, and the outer
                                            // catch then records the folder as not exported.
                                            if (mapifolderpath.Contains(".olm"))
                                            {
                                                string[] parts = mapifolderpath.Split(':');
                                                mapifolderpath = parts[1];
                                            }
                                            // When set_notes_folder returns false the folder is
                                            // skipped silently, with no line added to _statusText.
                                            if (objLib.set_notes_folder(mapifolderpath))
                                            {
                                                try
                                                {
                                                    // Controls are touched through Invoke when this runs
                                                    // off the UI thread; the else branch repeats the
                                                    // same three steps for a call made on the UI thread.
                                                    if (this.progressBar1.InvokeRequired)
                                                    {
                                                        this.progressBar1.Invoke(new MethodInvoker(delegate
                                                        {
                                                            this.label1.Text = "Migrating... " + mapifolderpath; ;
                                                            progressBar1.Value = 0;
                                                            label1.Refresh();
                                                        }), new object[]
                                                        {
                                                        });
                                                    }

                                                    else
                                                    {
                                                        this.label1.Text = "Migrating... " + mapifolderpath; ;
                                                        progressBar1.Value = 0;
                                                        label1.Refresh();
                                                    }
                                                    // _FindAllFilesInSelectedFolder compares this
                                                    // FolderPath with each file of currentSource, so the
                                                    // list holds only this folder's items.
                                                    selectedFolderPath = single.FolderPath;
                                                    List<xFileInfo> list = new List<xFileInfo>();
                                                    list = _FindAllFilesInSelectedFolder(selectedFolderPath);
                                                    // Extraction runs only when olmConverter reports its
                                                    // archive is not yet extracted. In that case any
                                                    // leftover ExtractedOlmFolder under tempPath is
                                                    // deleted first, with failures ignored, and then
                                                    // this folder's entries are extracted.
                                                    olmConverter.SetTempPath(tempPath);
                                                    if (!olmConverter.IsExtracted())
                                                    {
                                                        string text2 = tempPath + "\\ExtractedOlmFolder";

                                                        if (System.IO.Directory.Exists(text2))
                                                        {
                                                            try
                                                            {
                                                                var di = new System.IO.DirectoryInfo(text2);
                                                                olmConverter.DeleteDirectory(di);
                                                            }
                                                            catch
                                                            {

                                                            }
                                                        }
                                                        olmConverter.ExtractSelectedEntries(list);
                                                    }
                                                    // totalItems counts every listed file, including
                                                    // ones later skipped because they fail to load or
                                                    // fall outside the date range; the progress maximum
                                                    // is set to that count plus 2.
                                                    int totalItems = 0;
                                                    int currentItem = 0;
                                                    totalItems = list.Count;
                                                    if (this.progressBar1.InvokeRequired)
                                                    {
                                                        this.progressBar1.Invoke(new MethodInvoker(
                                                            delegate { this.progressBar1.Maximum = totalItems + 2; }),
                                                            new object[]
                                                            {
                                                    });
                                                    }
                                                    else
                                                    {
                                                        this.progressBar1.Maximum = totalItems + 2;

                                                    }

                                                    foreach (xFileInfo xfileinfo in list)
                                                    {
                                                        if (dataExportCancelled)
                                                        {
                                                            break;
                                                        }
                                                        // _FindAllFilesInSelectedFolder fills only the field
                                                        // that fits the source's mode, so entry is used for
                                                        // archive sources and xfileinfo.FilePath for
                                                        // folder-selection sources.
                                                        SevenZip.ArchiveFileInfo entry = xfileinfo.entry;
                                                        string FilePath = "";


                                                        // Folder-selection sources load each item from its
                                                        // file on disk. Archive sources read it from the
                                                        // archive entry, with the item's path returned
                                                        // through the out argument.
                                                        MapiMessage msg2 = null;
                                                        if (currentSource.isFolderSelectionOption)
                                                        {
                                                            msg2 = olmConverter.LoadItemAsMapiMessage(xfileinfo.FilePath);
                                                            FilePath = xfileinfo.FilePath;
                                                        }

                                                        else
                                                        {
                                                            msg2 = olmConverter.ReadMessageFromArchive(entry, entry.FileName, out FilePath);
                                                        }


                                                        // An item that loads as null is skipped without
                                                        // advancing currentItem or touching the labels.
                                                        if (msg2 != null)
                                                        {
                                                            // Unless SoftwareAs is blaze in any letter case, the
                                                            // folder stops before its 31st loaded item. For the
                                                            // first thirty items currentItem is 0 to 29, and
                                                            // when it reaches 30 the loop breaks. The count
                                                            // restarts for each folder because currentItem is
                                                            // declared inside the folder loop.
                                                            if (SoftwareAs.ToLower() != "blaze" && currentItem > 29) // check demo
                                                            {
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                // With checkBox3 set, an item is kept only when its
                                                                // DeliveryTime falls from the start of the first
                                                                // picker's day to the end of the second picker's
                                                                // day; with it clear every loaded item is kept.
                                                                bool skipitem = false;
                                                                if (checkBox3.Checked)
                                                                {
                                                                    if (ShowHiddenTargetFolderDateByDateRange(msg2.DeliveryTime, dateTimePicker1.Value, dateTimePicker2.Value))
                                                                    {
                                                                        skipitem = false;
                                                                    }
                                                                    else
                                                                    {
                                                                        skipitem = true;
                                                                    }
                                                                }
                                                                // Items skipped by the date range still advance
                                                                // currentItem, so they count toward the thirty-item
                                                                // limit and toward the shown progress.
                                                                if (!skipitem)
                                                                {
                                                                    // Routing uses a substring of the lowercased
                                                                    // MessageClass, and contact is tested before
                                                                    // appointment; anything else, including unknown
                                                                    // classes, is written as mail.
                                                                    if (msg2.MessageClass.ToLower().Contains("contact"))
                                                                    {
                                                                        // The cast is direct, so if ToMapiMessageItem
                                                                        // returns another item type it throws. The catch at
                                                                        // the end of the folder then records the whole
                                                                        // folder as not exported, and its remaining items
                                                                        // are not written.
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

                                                                // The label shows the running count against
                                                                // totalItems followed by the subject, for example
                                                                // Processing 3/12 and then the subject; an item with
                                                                // no subject leaves the previous text in place.
                                                                if (this.label2.InvokeRequired)
                                                                {
                                                                    this.label2.Invoke(new MethodInvoker(delegate
                                                                    {
                                                                        if (msg2.Subject != null)
                                                                        {
                                                                            this.label2.Text = "Processing " + currentItem.ToString() + "/" +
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
                                                                        this.label2.Text = "Processing " + currentItem.ToString() + "/" +
                                                                                totalItems.ToString() + " " +
                                                                                msg2.Subject.ToString();
                                                                    }
                                                                }
                                                                // Invoke has already run the delegate by the time
                                                                // this line runs, so clearing msg2 does not affect
                                                                // the label update above.
                                                                msg2 = null;
                                                            }

                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Errors raised after the destination folder was set
                                                    // are recorded under the folder's tree path; items
                                                    // already written stay in the store.
                                                    NoteNotExported(single.TreeNode.FullPath, ex);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Errors raised before set_notes_folder, such as the
                                            // one from the colon split, are recorded the same way,
                                            // and the next folder is tried.
                                            NoteNotExported(single.TreeNode.FullPath, ex);
                                        }
                                    }
                                }
                            }
                            // Disconnect runs after all folders whether or not BasicFirstTimeInit
                            // succeeded, but it is skipped if an exception escaped to the outer
                            // catch.
                            objLib.disconnect();
                        }
                    }
                    else if (FileType == "IMAP")
                    {
                        // IMAP sources are named from FileName rather than a path, stripped of the
                        // same two suffixes as archive names.
                        string IName = mList.FileName;
                        IName = IName.Replace(".olk14MsgSource", "");
                        IName = IName.Replace(".olm", "");
                        DestinationStoreName = "BlazeZimba_" + IName;

                        // The source's client and folder list are copied into the form's
                        // properties, and the loop below reads them from there.
                        source_imap_client = mList.source_imap_client;
                        FolderList = mList.FolderList;

                        ExportNSFLib objLib = new ExportNSFLib();
                        bool result = objLib.initSession("");
                        if (result)
                        {
                            objLib.destonationPath = _destinationPath;
                            if (objLib.BasicFirstTimeInit(DestinationStoreName))
                            {
                                // Only folders whose tree path is checked in treeView2 are
                                // exported, and each folder has its own try so that one failing
                                // folder does not stop the rest.
                                foreach (clsFolderList clsFolderList in FolderList)
                                {
                                    if (dataExportCancelled)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        bool isParentChecked = FilterFolder(clsFolderList.TreeNode.FullPath);
                                        if (isParentChecked)
                                        {
                                            try
                                            {
                                                var single = clsFolderList.folderInfo;
                                                int totalItems = 0;
                                                ImapMessageInfoCollection idlist = null;
                                                // SelectFolder must come before paging because
                                                // ListMessagesByPage lists the selected folder. The
                                                // first page holds up to 100 messages, and
                                                // TotalCount gives the folder's total across all
                                                // pages.
                                                source_imap_client.SelectFolder(single.Name);
                                                var messagelist = source_imap_client.ListMessagesByPage(100);
                                                totalItems = messagelist.TotalCount;
                                                // Empty folders, and folders that set_notes_folder
                                                // refuses, are skipped with no note.
                                                if (objLib.set_notes_folder(single.Name.ToString()) && totalItems > 0)
                                                {
                                                    try
                                                    {
                                                        // Here the progress maximum is totalItems plus 1,
                                                        // label1 shows the folder's tree path and label2
                                                        // shows its name.
                                                        if (this.label2.InvokeRequired)
                                                        {
                                                            this.label2.Invoke(new MethodInvoker(delegate
                                                            {
                                                                this.progressBar1.Maximum = totalItems + 1;
                                                                if (single.Name != null)
                                                                {
                                                                    this.label1.Text =
                                                                        clsFolderList.TreeNode.FullPath;
                                                                    this.label2.Text = "Processing... " +
                                                                                               single.Name;
                                                                }
                                                            }), new object[]
                                                            {
                                                        });
                                                        }
                                                        else
                                                        {
                                                            this.progressBar1.Maximum = totalItems + 1;
                                                            if (single.Name != null)
                                                            {
                                                                this.label1.Text =
                                                                    clsFolderList.TreeNode.FullPath;
                                                                this.label2.Text = "Processing... " +
                                                                                           single.Name;
                                                            }
                                                        }

                                                        if (totalItems > 0)
                                                        {
                                                            // counter runs across all pages of the folder and is
                                                            // advanced before the cancel check, so the limit
                                                            // below counts messages in listing order, whether or
                                                            // not they load.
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
                                                                            // This break leaves only the current page's foreach;
                                                                            // the SoftwareAs check and the next page request
                                                                            // after it still run.
                                                                            if (dataExportCancelled)
                                                                            {
                                                                                break;
                                                                            }
                                                                            else
                                                                            {
                                                                                // Unless SoftwareAs is exactly blaze, with no
                                                                                // lowercasing here, the page ends at the 31st
                                                                                // message: counter values 1 to 30 pass and 31
                                                                                // breaks.
                                                                                if (SoftwareAs == "blaze" ||
                                                                                    counter <= 30) // check demo
                                                                                {
                                                                                    // A failure on one message is swallowed without a
                                                                                    // note, and the folder continues with the next
                                                                                    // message.
                                                                                    try
                                                                                    {
                                                                                        Aspose.Email.Mapi.MapiMessage
                                                                                            msg = null;
                                                                                        // Each message is fetched in full by its sequence
                                                                                        // number and converted from MailMessage to
                                                                                        // MapiMessage. It is written as mail, with no date
                                                                                        // filter and no contact or calendar routing.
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
                                                                                            if (this.label2
                                                                                                .InvokeRequired)
                                                                                            {
                                                                                                this.label2
                                                                                                    .Invoke(
                                                                                                        new MethodInvoker(
                                                                                                            delegate
                                                                                                            {
                                                                                                                if (msg.Subject !=
                                                                                                                    null)
                                                                                                                {
                                                                                                                    this
                                                                                                                        .label2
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
                                                                                                    this.label2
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

                                                                // Unless SoftwareAs is blaze, paging stops after the
                                                                // first page, so at most 30 of its up to 100
                                                                // messages are written.
                                                                if (SoftwareAs != "blaze")
                                                                {
                                                                    break;
                                                                }

                                                                // The next page is requested from the page just
                                                                // read, and the do loop ends when a page comes back
                                                                // with no items.
                                                                messagelist = source_imap_client.ListMessagesByPage(messagelist.NextPage);
                                                            } while (messagelist.Items.Count > 0);
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        NoteNotExported(clsFolderList, ex);
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Errors from SelectFolder, from the first listing
                                                // or from set_notes_folder land here.
                                                NoteNotExported(clsFolderList, ex);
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
                // Only the exception's message text is shown, with no title or icon.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
