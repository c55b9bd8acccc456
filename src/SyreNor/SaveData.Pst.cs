/*
 * Exports each selected source into PST stores. For every entry in sourceFileListData it creates a
 * store, walks the selected folders, turns each message into a MapiMessage and adds it to the PST
 * folder held in _folderInfo. One branch reads an archive through olmConverter, either from zip
 * entries or from loose item files; the other fetches messages page by page from an IMAP client
 * carried on the source. Both branches share DestinationStoreName, _folderInfo, a size-split
 * counter and the dataExportCancelled flag, and they update the UI through Invoke when off the UI
 * thread. ReleaseStore runs after each source and on failure.
 */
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
        /// <summary>
        /// Runs the whole export in one call. Any exception not caught by the per-folder handlers
        /// ends the loop over sources, releases the current store and shows the message, so any
        /// remaining sources are not exported.
        /// </summary>
        private void ConvertToPST()
        {
            // The outer try only catches what escapes the per-folder and per-message handlers,
            // such as a failure in CreatePST or in the store-name setup.
            try
            {
                // Counts added messages across all sources and folders while splitting is on. It
                // is reset only after passing 50, so the PST file size is checked once every 51
                // messages rather than after each one.
                int metadaata = 0;
                // Each source gets its own store through CreatePST and is closed by ReleaseStore
                // at the end of its iteration.
                foreach (sourceFileList olm in sourceFileListData)
                {
                    //# Check if PST Split Size option has been enabled
                    if (checkBox2.Checked)
                    {
                        pstSplitBytes = splitSize;
                        pstSplitBytes = pstSplitBytes * 1024 * 1024 * 1024 * 1024;
                    }

                    // Chooses the archive branch. The other branch below handles sources that
                    // carry an IMAP client.
                    if (FileType == Miscellaneous.ConvertUnicodeToASCII("v04dd7029"))
                    {
                        //# Set OLM file properties
                        olmConverter.SetFolderInfo(olm.olmfolderInfo);
                        // The converter is reconfigured for each source with that source's folder
                        // list, zip archive and metafile setting before any folder is read.
                        olmConverter.SetZipFile(olm.zipfile);
                        olmConverter.SetIgnoreMetafile(IgnoreMetafile);

                        // Kept in a field because the folder loop and the per-message reads below
                        // work from currentSource rather than from the loop variable.
                        currentSource = olm;

                        //# Check if the source is Folderpath option (e.g., \\Outlook Data\Inbox) 
                        //isFolderSelectionOption: 
                        //true: It determines whether the source file is folder selection rather than file selection
                        if (!currentSource.isFolderSelectionOption)
                        {
                            // Builds the store name from the file name. Any ApplicationName text
                            // and backslashes are removed first, then ApplicationName is prefixed
                            // once. For example, a file named "Mail.olm" gives ApplicationName +
                            // "Mail", and a name that already contains the prefix does not get it
                            // twice.
                            DestinationStoreName = Path.GetFileNameWithoutExtension(olm.FilePath);
                            DestinationStoreName = DestinationStoreName.Replace(ConfigurationManager.ApplicationName, "");
                            DestinationStoreName = DestinationStoreName.Replace("\\", "");
                            DestinationStoreName = ConfigurationManager.ApplicationName + DestinationStoreName;
                        }
                        else
                        {
                            // Folder-selection sources have no single file name to derive from, so
                            // every such source gets this fixed store name.
                            DestinationStoreName = ConfigurationManager.ApplicationName + " - FolderConvertor";
                        }


                        // The store has to exist before AddFolder and AddMessage below can place
                        // messages into it.
                        CreatePST(getPSTPath(_destinationPath), DestinationStoreName);

                        //# Iterate each selected folder
                        if (currentSource != null)
                        {
                            foreach (var ff in currentSource.olmfolderInfo)
                            {
                                // Cancellation is checked once per folder here and again before
                                // each message below.
                                if (dataExportCancelled)
                                {
                                    break;
                                }
                                try
                                {
                                    // The filter result overwrites the node's check state. If the
                                    // filter throws, the node keeps whatever check state it
                                    // already had.
                                    bool childChecked = FilterFolder(ff.TreeNode.FullPath);
                                    ff.TreeNode.Checked = childChecked;
                                }
                                catch { }

                                //# checked nodes/folders process
                                if (ff.TreeNode.Checked)
                                {
                                    try
                                    {
                                        string FolderPath = "";
                                        // Starts from the folder's full tree path and strips the
                                        // source path prefix, so the PST folder hierarchy is
                                        // relative to the source.
                                        FolderPath = ff.FolderTreePath;

                                        if (!currentSource.isFolderSelectionOption)
                                        {
                                            FolderPath = FolderPath.Replace(currentSource.FilePath, "");
                                        }
                                        else
                                        {
                                            if (FolderPath == currentSource.FilePath)
                                            {
                                                // When the folder is the selected root itself,
                                                // stripping the prefix would leave an empty path, so
                                                // it is named "All Folders" instead.
                                                FolderPath = "All Folders";
                                            }
                                            else
                                            {
                                                FolderPath = FolderPath.Replace(currentSource.FilePath, "");
                                            }
                                        }

                                        if (FolderPath.Contains("Outlook Data File -"))
                                        {
                                            // Keeps only the text after the first colon. For
                                            // example, "Outlook Data File - X:Inbox" becomes
                                            // "Inbox". Any text after a second colon is dropped as
                                            // well.
                                            string[] folderPaths = FolderPath.Split(':');
                                            FolderPath = folderPaths[1];
                                        }

                                        //# Convert OLM folder name to PST folder format. Adding folder and subfolder in PST
                                        _folderInfo = AddFolder(FolderPath, "");

                                        try
                                        {
                                            // Controls must be touched on the UI thread. When this
                                            // method runs on another thread, the update is
                                            // marshalled through Invoke, which waits for it to
                                            // finish; otherwise the controls are set directly.
                                            if (progressBar1.InvokeRequired)
                                            {
                                                progressBar1.Invoke((MethodInvoker)delegate
                                                {
                                                    // Running on the UI thread
                                                    label1.Text = "Folder Path: " + FolderPath;
                                                    progressBar1.Value = 0;
                                                    // Refresh forces the label to repaint at once, even
                                                    // if the thread is busy before the UI would next
                                                    // repaint.
                                                    label1.Refresh();
                                                });
                                            }
                                            else
                                            {
                                                // Running on the UI thread
                                                label1.Text = "Folder Path: " + FolderPath;
                                                progressBar1.Value = 0;
                                                label1.Refresh();
                                            }

                                            // Uses the folder's own FolderPath, not the display
                                            // path built above, because the file lookup works from
                                            // the tree that was built earlier.
                                            selectedFolderPath = ff.FolderPath;


                                            //# Get email/message with attachments from OLM file
                                            List<xFileInfo> olmFilePathInfo = new List<xFileInfo>();
                                            // Returns one xFileInfo per message item found under
                                            // the selected folder; its Count becomes the progress
                                            // total.
                                            olmFilePathInfo = _FindAllFilesInSelectedFolder(selectedFolderPath);// we using folderpath from our creating tree structure

                                            // The converter needs the temp path before it checks
                                            // or performs extraction.
                                            olmConverter.SetTempPath(tempPath);

                                            // Extraction only happens when the converter reports
                                            // it has not been done yet. The TempAtt folder under
                                            // tempPath is emptied first so files from a previous
                                            // run are not mixed with the new entries, and a failed
                                            // delete is ignored.
                                            if (!olmConverter.IsExtracted())
                                            {
                                                string tmpPath = tempPath + @"\FLP_Data\Data\TempAtt";
                                                //# Delete existing files from temp folder
                                                if (Directory.Exists(tmpPath))
                                                {
                                                    try
                                                    {
                                                        var directory = new DirectoryInfo(tmpPath);
                                                        olmConverter.DeleteDirectory(directory);
                                                    }
                                                    catch { }
                                                }

                                                //# Insert path info of email/messages with attachments 
                                                //# in workspace to orginize/categories each email in folder
                                                olmConverter.ExtractSelectedEntries(olmFilePathInfo);
                                            }

                                            //# Start message grabbing and adding to PST folder
                                            int processedCount = 0;
                                            // The total includes every listed item, including ones
                                            // that later load as null or are filtered out by date.
                                            int totalCount = olmFilePathInfo.Count;

                                            if (progressBar1.InvokeRequired)
                                            {
                                                progressBar1.Invoke((MethodInvoker)delegate
                                                {
                                                    // Running on the UI thread
                                                    progressBar1.Maximum = totalCount + 2;
                                                });
                                            }
                                            else
                                            {
                                                // Running on the UI thread
                                                progressBar1.Maximum = totalCount + 2;
                                            }

                                            //# Iteraste each email/message with attachment
                                            foreach (var item in olmFilePathInfo)
                                            {
                                                // A cancel stops this folder's messages; the folder
                                                // loop above then stops at its own check.
                                                if (dataExportCancelled)
                                                {
                                                    break;
                                                }
                                                MapiMessage message = null;
                                                var path = item.entry;
                                                string ss = "";
                                                message = null;
                                                if (currentSource.isFolderSelectionOption)
                                                {
                                                    // Folder-selection sources are loose item files
                                                    // loaded from disk. Archive sources are read from
                                                    // the zip entry, which also returns a path through
                                                    // ss.
                                                    message = olmConverter.LoadItemAsMapiMessage(item.FilePath);
                                                    ss = item.FilePath;
                                                }
                                                else
                                                {
                                                    message = olmConverter.ReadMessageFromArchive(path, path.FileName, out ss);
                                                }

                                                // Items that fail to load are skipped without
                                                // counting toward processedCount, the 30-message cap
                                                // or the label text.
                                                if (message != null)
                                                {
                                                    //# Check if PST Split Size option has been enabled
                                                    if (checkBox2.Checked)
                                                    {
                                                        metadaata++;

                                                        // A split size of 0 turns the size check off, and
                                                        // the counter then keeps growing without being
                                                        // reset.
                                                        if (splitSize != 0)
                                                        {
                                                            if (metadaata > 50)
                                                            {
                                                                pstSplitBytes = splitSize;
                                                                pstSplitBytes = pstSplitBytes * 1024 * 1024 * 1024;
                                                                // The cast makes the multiplication happen in 64
                                                                // bits. For example, splitSize 2 gives 2 × 1024³ =
                                                                // 2,147,483,648 bytes, which is larger than an int
                                                                // can hold.
                                                                long splitSizeBytes = (long)splitSize * 1024 * 1024 * 1024;
                                                                if (splitSizeBytes > 0)
                                                                {
                                                                    FileInfo ppstsz = new FileInfo(pstFilePath);
                                                                    // Once the current PST file reaches the limit, a new
                                                                    // store is created under the same name, the current
                                                                    // folder path is added to it again, and _folderInfo
                                                                    // is re-fetched so the following messages go into
                                                                    // that folder.
                                                                    if (ppstsz.Length >= splitSizeBytes)
                                                                    {
                                                                        //Default PST Creation
                                                                        CreatePST(getPSTPath(_destinationPath), DestinationStoreName);
                                                                        AddFolder(FolderPath, "");

                                                                        _folderInfo = GetDirectoryInfo(FolderPath.ToString());
                                                                    }
                                                                }
                                                                // The counter restarts, so the next size check comes
                                                                // 51 messages later.
                                                                metadaata = 0;
                                                            }
                                                        }
                                                    }

                                                    // For any other edition name (compared ignoring
                                                    // case), the loop stops once 30 messages of this
                                                    // folder have been counted. The check comes before
                                                    // the message is added, so the 31st message is never
                                                    // added.
                                                    if (SoftwareAs.ToLower() != "prolific")
                                                    {
                                                        if (processedCount > 29)
                                                            break;
                                                    }
                                                    bool dontAddMail = false;


                                                    //# Check if Message Date Filter Option is enabled
                                                    if (checkBox3.Checked)
                                                    {
                                                        // With the date filter on, a message is only added
                                                        // when ShowHiddenTargetFolderDateByDateRange accepts
                                                        // its DeliveryTime against the two pickers. A
                                                        // rejected message still counts toward
                                                        // processedCount and the 30-message cap.
                                                        if (ShowHiddenTargetFolderDateByDateRange(message.DeliveryTime,
                                                                                                dateTimePicker1.Value,
                                                                                                dateTimePicker2.Value))
                                                        {
                                                            dontAddMail = false;
                                                        }
                                                        else
                                                        {
                                                            //# filter out mail (if the mail is not within begin and and date range)
                                                            dontAddMail = true;
                                                        }
                                                    }

                                                    // _folderInfo is either the folder from AddFolder
                                                    // or, after a split, the one re-fetched from the new
                                                    // store.
                                                    if (!dontAddMail)
                                                    {
                                                        //# Add message (message with attachments) to PST 
                                                        _folderInfo.AddMessage(message);
                                                    }


                                                    //# Display process progress
                                                    processedCount++;
                                                    // The label is only updated when the message has a
                                                    // subject, so subjectless messages leave the
                                                    // previous text shown.
                                                    if (label2.InvokeRequired)
                                                    {
                                                        label2.Invoke((MethodInvoker)delegate
                                                        {
                                                            // Running on the UI thread
                                                            if (message.Subject != null)
                                                                label2.Text = "Mails Processed: " + processedCount.ToString() + " of " + totalCount.ToString() + " : " + message.Subject.ToString();
                                                        });
                                                    }
                                                    else
                                                    {
                                                        // Running on the UI thread
                                                        if (message.Subject != null)
                                                            label2.Text = "Mails Processed: " + processedCount.ToString() + " of " + totalCount.ToString() + " : " + message.Subject.ToString();
                                                    }
                                                    // Drops the reference so the message can be
                                                    // collected before the next item loads.
                                                    message = null;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failure anywhere in this folder is recorded under
                                            // its tree path, and the export moves on to the next
                                            // folder.
                                            NoteNotExported(ff.TreeNode.FullPath, ex);
                                        }
                                    }
                                    catch (Exception ex) { NoteNotExported(ff.TreeNode.FullPath, ex); }
                                }
                            }
                        }
                    }
                    else if (FileType == Miscellaneous.ConvertUnicodeToASCII("u002e037d"))
                    {
                        // Builds the store name like the archive branch does, but from the
                        // source's FileName without removing an extension.
                        string newFileName = olm.FileName;
                        newFileName = newFileName.Replace(ConfigurationManager.ApplicationName, "");
                        newFileName = newFileName.Replace("\\", "");
                        DestinationStoreName = ConfigurationManager.ApplicationName + newFileName;

                        // The client and folder list are copied into fields because the paging and
                        // fetch calls below go through them.
                        source_imap_client = olm.source_imap_client;

                        FolderList = olm.FolderList;

                        CreatePST(getPSTPath(_destinationPath), DestinationStoreName);
                        // Folders are visited in list order, and only those passing FilterFolder
                        // are exported.
                        foreach (clsFolderList folder in FolderList)
                        {
                            //# Check if IMAP Migration was stopped
                            if (dataExportCancelled)
                                break;

                            //# Check if folder was selected
                            if (FilterFolder(folder.TreeNode.FullPath))
                            {
                                try
                                {
                                    var imapFolder = folder.folderInfo;
                                    int totalMail = 0;

                                    ImapMessageInfoCollection messageinfocoll = null;

                                    //# The issue of blank folders can be solved by selecting folder
                                    source_imap_client.SelectFolder(imapFolder.Name);

                                    // Asks for pages of 100 messages. TotalCount on the first page
                                    // gives the folder's full message count for the progress
                                    // display.
                                    ImapPageInfo pageInfo = source_imap_client.ListMessagesByPage(100);

                                    totalMail = pageInfo.TotalCount;

                                    // The folder is created in the PST even when it is empty, so
                                    // empty folders still appear. _folderInfo is only switched to
                                    // it when there are messages to add.
                                    AddFolder(imapFolder.Name.ToString(), imapFolder.FolderType.ToString());
                                    if (totalMail > 0)
                                    {
                                        _folderInfo = GetDirectoryInfo(imapFolder.Name.ToString());

                                        try
                                        {
                                            if (label2.InvokeRequired)
                                            {
                                                label2.Invoke((MethodInvoker)delegate
                                                {
                                                    // Running on the UI thread
                                                    progressBar1.Maximum = totalMail + 1;
                                                    if (imapFolder.Name != null)
                                                    {
                                                        this.label1.Text = folder.TreeNode.FullPath;
                                                        label2.Text = "Folder: " + imapFolder.Name;
                                                    }
                                                });
                                            }
                                            else
                                            {
                                                // Running on the UI thread
                                                progressBar1.Maximum = totalMail + 1;
                                                if (imapFolder.Name != null)
                                                {
                                                    this.label1.Text = folder.TreeNode.FullPath;
                                                    label2.Text = "Folder: " + imapFolder.Name;
                                                }
                                            }

                                            //# Check total mail
                                            if (totalMail > 0)
                                            {
                                                int processedCount = 0;
                                                // Walks pages until a page comes back with no items.
                                                // Each page's items are fetched one by one.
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
                                                                // Counted before the fetch, so messages that fail to
                                                                // fetch or convert still count toward the total
                                                                // shown and the cap.
                                                                processedCount++;

                                                                if (checkBox2.Checked)
                                                                {
                                                                    metadaata++;
                                                                    if (splitSize != 0)
                                                                    {
                                                                        if (metadaata > 50)
                                                                        {
                                                                            pstSplitBytes = splitSize;
                                                                            pstSplitBytes = pstSplitBytes * 1024 * 1024 * 1024;
                                                                            long splitSizeBytes = (long)splitSize * 1024 * 1024 * 1024;
                                                                            if (splitSizeBytes > 0)
                                                                            {
                                                                                FileInfo ppstsz = new FileInfo(pstFilePath);
                                                                                // Same split rule as the archive branch: once the
                                                                                // file reaches the limit, a new store is started and
                                                                                // the IMAP folder is re-added and re-fetched into
                                                                                // _folderInfo.
                                                                                if (ppstsz.Length >= splitSizeBytes)
                                                                                {
                                                                                    //Default PST Creation
                                                                                    CreatePST(getPSTPath(_destinationPath), DestinationStoreName);
                                                                                    AddFolder(imapFolder.Name, "");

                                                                                    _folderInfo = GetDirectoryInfo(imapFolder.Name.ToString());

                                                                                }
                                                                            }
                                                                            metadaata = 0;
                                                                        }
                                                                    }
                                                                }

                                                                if (dataExportCancelled)
                                                                    break;
                                                                // The edition name is compared as-is here, without
                                                                // lowering its case. The check runs after the
                                                                // increment, so reaching 31 stops the loop and 30
                                                                // messages are fetched at most.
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
                                                                        // Each message is downloaded by its sequence number
                                                                        // in the selected folder and then converted to MAPI
                                                                        // form before it is stored.
                                                                        MailMessage message = source_imap_client.FetchMessage(messageInfo.SequenceNumber);
                                                                        if (message != null)
                                                                        {
                                                                            mapiMessage = MapiMessage.FromMailMessage(message);
                                                                        }
                                                                    }

                                                                    // A message whose fetch returned null is skipped.
                                                                    // Errors in fetching or adding are swallowed by the
                                                                    // empty catch below, so only that one message is
                                                                    // lost.
                                                                    if (mapiMessage != null)
                                                                    {
                                                                        //# Add message into folder to PST
                                                                        _folderInfo.AddMessage(mapiMessage);

                                                                        if (label2.InvokeRequired)
                                                                        {
                                                                            label2.Invoke((MethodInvoker)delegate
                                                                            {
                                                                                // Running on the UI thread
                                                                                if (mapiMessage.Subject != null)
                                                                                    label2.Text = "Mails Processed: " + processedCount.ToString() + " of " + totalMail.ToString() + " : " + mapiMessage.Subject.ToString();
                                                                            });
                                                                        }
                                                                        else
                                                                        {
                                                                            // Running on the UI thread
                                                                            if (mapiMessage.Subject != null)
                                                                                label2.Text = "Mails Processed: " + processedCount.ToString() + " of " + totalMail.ToString() + " : " + mapiMessage.Subject.ToString();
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
                                                        // For other editions only the first page (up to 100
                                                        // items) is read. The break leaves the do-while
                                                        // before any further page is requested.
                                                        break;
                                                    }
                                                    // Requests the next page using the previous page's
                                                    // NextPage. The loop condition then stops when that
                                                    // page has no items.
                                                    pageInfo = source_imap_client.ListMessagesByPage(pageInfo.NextPage);

                                                } while (pageInfo.Items.Count > 0);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Failures while listing or paging are recorded
                                            // against the folder, and the next folder is
                                            // processed.
                                            NoteNotExported(folder, ex);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    NoteNotExported(folder, ex);
                                }
                            }
                        }
                    }
                    // Runs after each source in both branches, so every store is released before
                    // the next source creates its own.
                    ReleaseStore();
                }
            }
            catch (Exception ex)
            {
                // Releases the store that was open when the failure happened before showing the
                // error text to the user.
                ReleaseStore();
                MessageBox.Show(ex.Message);
            }
        }
    }
}
