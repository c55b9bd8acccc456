/*
 * Form1's menu handlers open help and purchase links, confirm exit, and open modal dialogs for
 * registration, saving, Office 365 upload, Gmail migration and IMAP login. Each dialog gets the
 * form's shared state (tree view, folder list, source list, temp path, file type) through
 * properties before ShowDialog, and login dialogs hand their results back in FormClosed handlers
 * that run before ShowDialog returns. Opening an IMAP source connects through a login dialog,
 * records the account in sourceFileListData, and starts a BackgroundWorker. That worker walks the
 * server's folders recursively, builds the tree through Invoke, and fills FolderList, which the
 * later dialogs read.
 */
using Aspose.Email.Clients.Imap;
using MRG.Controls.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security;
using System.Windows.Forms;
using SearchOption = System.IO.SearchOption;


namespace SyreNor
{
    public partial class Form1 : Form
    {
        #region Menu Events
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Process.Start with one string uses shell execute, so the value opens in whatever
            // handler the system has for it.
            Process.Start(pd.pd_about_url);
        }

        private void buyNowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(pd.pd_buyurl);
        }
        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(pd.pd_support_url);
        }

        private void registerToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            // The dialog gets this form's pd and lc and is shown modally; its lc is copied back
            // when it closes.
            Registration frm = new Registration();
            frm.StartPosition = FormStartPosition.CenterParent;
            frm.pd = this.pd;
            frm.lc = this.lc;
            frm.FormClosed += new FormClosedEventHandler(delegate (object s, FormClosedEventArgs ee)
            {

                // FormClosed fires before ShowDialog returns, so lc is already updated when this
                // handler finishes. The cast throws if the dialog left an lc of another type.
                lc = (Lisense)frm.lc;

            });
            frm.ShowDialog();

        }
        #endregion

        #region event functions
        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Routes to the handler that closes the form, so this item also goes through the exit
            // confirmation in Form1_FormClosing.
            buyNowToolStripMenuItem1_Click(null, null);
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hands the save dialog references to this form's live state, so it works on the same
            // tree, folder list and source list the worker built. Nothing is read back after it
            // closes.
            SaveData save = new SaveData();

            save.StartPosition = FormStartPosition.CenterParent;

            save.Owner = this;
            save.tempPath = this.tempPath;
            save.treeView = this.folderTreeView;
            save.SoftwareAs = this.zdAPegSeIM;
            save.FolderList = this.FolderList;
            save.pd = this.pd;
            save.FileType = this.FileType;
            save.olmfolderInfo = this.olmfolderInfo;
            save.olmfileInfo = this.olmfileInfo;
            save.zipfile = this.zipfile;
            save.sourceFileListData = sourceFileListData;
            save.DestinationStoreName = DestinationStoreName;
            save.IgnoreMetafile = ignoreMetafile;

            save.FormClosed += new FormClosedEventHandler(delegate (object s, FormClosedEventArgs ee)
            {
            });
            save.ShowDialog();
        }

        private void startConversionToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Same as the Save menu item.
            saveToolStripMenuItem_Click(null, null);
        }

        private void buyNowToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, where the user can still cancel.
            this.Close();
        }
        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Process.Start(pd.pd_about_url);
        }
        private void registrationToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            Process.Start(pd.pd_buyurl);
        }

        private void technicalSupportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process.Start(pd.pd_helpurl);
        }
        #endregion

        #region "Connection functions"
        #region "Connection functions"
        /// <summary>
        /// Takes no event arguments and is only called from the Outlook-file handler. It shows the
        /// login dialog for the configured "LoginServer" and copies the connection flag, client,
        /// mailbox list, user name and user type back when the dialog closes.
        /// </summary>
        private void connectToOffice365ToolStripMenuItem_Click_1()
        {
            LoginOffice365 login = new LoginOffice365();
            login.Owner = this;
            login.SERVER = System.Configuration.ConfigurationManager.AppSettings["LoginServer"];
            login.StartPosition = FormStartPosition.CenterScreen;

            login.FormClosed += new FormClosedEventHandler(delegate (object s, FormClosedEventArgs ee)
            {
                connecting_thread = login.connecting_thread;
                exchange_client = login.exchange_client;
                MailBoxList = login.MailBoxList;
                defaultusername = login.defaultusername;
                usertype = login.usertype;
            });
            login.ShowDialog();

        }
        private void connectToOutlookFileToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Needs a loaded source tree; with no nodes nothing happens.
            if (folderTreeView.Nodes.Count == 0)
            {
                return;
            }

            // Asks for a login only when there is no connection yet. Later clicks reuse the client
            // kept from an earlier login.
            if (!connecting_thread)
            {
                connectToOffice365ToolStripMenuItem_Click_1();
            }

            // Checked again after the login dialog: if the user cancelled or login failed,
            // connecting_thread is still false and no upload dialog opens.
            if (connecting_thread == false)
            {
                return;
            }

            // Gets the Exchange client and login results from
            // connectToOffice365ToolStripMenuItem_Click_1 along with the source data, and the plan
            // from lc. The dialog blocks until it closes.
            Office365 office365 = new Office365();

            office365.StartPosition = FormStartPosition.CenterParent;

            office365.Owner = this;
            office365.tempPath = this.tempPath;
            office365.treeView = this.folderTreeView;
            office365.SoftwareAs = this.zdAPegSeIM;
            office365.SourceOLMPath = this.SourceOLMPath;
            office365.FolderList = this.FolderList;
            office365.exservices = this.exchange_client;
            office365.connecting_thread = this.connecting_thread;
            office365.MailBoxList = this.MailBoxList;
            office365.username = this.defaultusername;
            office365.usertype = this.usertype;
            office365.pd = this.pd;
            office365.Plan = this.lc.Plan;
            office365.olmfolderInfo = this.olmfolderInfo;
            office365.olmfileInfo = this.olmfileInfo;
            office365.zipfile = this.zipfile;
            office365.FileType = this.FileType;
            office365.source_imap_client = this.source_imap_client;
            office365.sourceFileListData = sourceFileListData;
            office365.DestinationStoreName = DestinationStoreName;
            office365.IgnoreMetafile = ignoreMetafile;

            office365.FormClosed += new FormClosedEventHandler(delegate (object s, FormClosedEventArgs ee)
            {
            });
            office365.ShowDialog();
        }
        private void EXITToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only raises the cancelProcess flag for work that checks it. The form stays open.
            cancelProcess = true;
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close path, including buyNowToolStripMenuItem1_Click. Answering No
            // sets e.Cancel and keeps the form open.
            if (MessageBox.Show("Are you sure you want to exit?", pd.pd_title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        private void aboutToolStripMenuItem1_Click_1(object sender, EventArgs e)
        {

        }

        private void gmailServerToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            // Same guard as the Office 365 path: no loaded tree, no dialog. Unlike that path, no
            // login is asked for here.
            if (folderTreeView.Nodes.Count == 0)
            {
                return;
            }

            GMailMigration GMailMigration = new GMailMigration();

            GMailMigration.StartPosition = FormStartPosition.CenterParent;

            GMailMigration.Owner = this;
            GMailMigration.tempPath = this.tempPath;
            GMailMigration.treeView = this.folderTreeView;
            GMailMigration.SoftwareAs = this.zdAPegSeIM;
            GMailMigration.SourceOLMPath = this.SourceOLMPath;
            GMailMigration.FolderList = this.FolderList;
            GMailMigration.pd = this.pd;
            GMailMigration.Plan = this.lc.Plan;
            GMailMigration.olmfolderInfo = this.olmfolderInfo;
            GMailMigration.olmfileInfo = this.olmfileInfo;
            GMailMigration.zipfile = this.zipfile;
            GMailMigration.FileType = this.FileType;
            GMailMigration.source_imap_client = this.source_imap_client;
            GMailMigration.sourceFileListData = sourceFileListData;
            GMailMigration.DestinationStoreName = DestinationStoreName;
            GMailMigration.IgnoreMetafile = ignoreMetafile;

            GMailMigration.FormClosed += new FormClosedEventHandler(delegate (object s, FormClosedEventArgs ee)
            {
            });
            GMailMigration.ShowDialog();
        }
            
        private void statusStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }
        #endregion

        #region Email server connection in Source File
        /// <summary>
        /// Shows the IMAP login dialog for the given server and keeps its client, connection flag
        /// and user name in the source_* fields once it closes.
        /// </summary>
        private void ConnectImapServer(string server)
        {
            IMAPLogin login = new IMAPLogin();
            login.SERVER = server;

            // The dialog title comes from the configured title whose server key matches. A server
            // that matches none of the three keys falls back to ImapTitle1.
            if (server == System.Configuration.ConfigurationManager.AppSettings["ImapServer1"])
            {
                login.mTitle = System.Configuration.ConfigurationManager.AppSettings["ImapTitle1"];
            }
            else if (server == System.Configuration.ConfigurationManager.AppSettings["ImapServer2"])
            {
                login.mTitle = System.Configuration.ConfigurationManager.AppSettings["ImapTitle2"];
            }
            else if (server == System.Configuration.ConfigurationManager.AppSettings["ImapServer3"])
            {
                login.mTitle = System.Configuration.ConfigurationManager.AppSettings["ImapTitle3"];
            }
            else
            {
                login.mTitle = System.Configuration.ConfigurationManager.AppSettings["ImapTitle1"];
            }

            // The box title is the configured prefix, the server and the configured suffix. A
            // missing key adds nothing, because C# string concatenation treats null as empty.
            login.box_title = System.Configuration.ConfigurationManager.AppSettings["BoxTitlePrefix"] + server + System.Configuration.ConfigurationManager.AppSettings["BoxTitleSuffix"];
            login.StartPosition = FormStartPosition.CenterScreen;

            login.FormClosed += new FormClosedEventHandler(delegate (object s, FormClosedEventArgs ee)
            {
                source_imap_client = login.source_imap_client;
                source_connecting_thread = login.source_connecting_thread;
                source_defaultusername = login.source_defaultusername;
            });
            login.ShowDialog();
        }

        public string GetLastPathSegment(string path)
        {
            // Splits on both slash kinds and drops empty parts, so "INBOX/Work/" gives "Work". An
            // empty string or one made only of separators gives null, and a null path throws.
            return path.Split(new[] { "/", "\\" }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault();
        }

        /// <summary>
        /// Adds each folder in folders as a child of _folderNode and recurses into folders with
        /// children, so the tree matches the server's folder hierarchy. Each new node also gets a
        /// clsFolderList entry in FolderList.
        /// </summary>
        private void ListSubdirectories(sourceFileList source, ImapFolderInfoCollection folders, string path, TreeNode _folderNode)
        {
            int iconIndex = 0;

            foreach (ImapFolderInfo folderInfo in folders)
            {
                string FullPath = folderInfo.Name;
                // The server's delimiter becomes "/", so with a "." delimiter "INBOX.Work.Reports"
                // becomes "INBOX/Work/Reports" and the node text is "Reports". The unchanged name
                // is still used for the icon lookup and ListFolders.
                string subFullPath = FullPath.Replace(source.source_imap_client.Delimiter, "/");

                TreeNode folderNode = null;
                //  Request the number of messages in the folder
                long totalMessageCount = folderInfo.TotalMessageCount;

                // This runs on the worker thread, so tree and label changes are marshalled to the
                // UI thread. Invoke waits for the delegate, so folderNode and iconIndex are set
                // before the code below uses them.
                if (folderTreeView.InvokeRequired)
                {
                    folderTreeView.Invoke(new MethodInvoker(delegate
                    {
                        var folderName = GetLastPathSegment(subFullPath);

                        iconIndex = GetFolderImageIndex(FullPath, "message");

                        folderNode = _folderNode.Nodes.Add(folderName, folderName, iconIndex, iconIndex);


                        if (totalMessageCount != 0)
                        {
                            // Only non-empty folders show a count, for example "Reports (12)".
                            // Zero leaves just the name.
                            folderNode.Text = folderNode.Text + " (" + totalMessageCount.ToString() + ")";
                        }




                        this.statusLabel.Text = "Reading Folder" + ":" + folderNode.Text;
                    }));
                }
                else
                {
                    var folderName = GetLastPathSegment(subFullPath);

                    iconIndex = GetFolderImageIndex(FullPath, "message");

                    folderNode = _folderNode.Nodes.Add(folderName, folderName, iconIndex, iconIndex);

                    if (totalMessageCount != 0)
                    {
                        folderNode.Text = folderNode.Text + " (" + totalMessageCount.ToString() + ")";
                    }



                    this.statusLabel.Text = "Reading Folder" + ":" + folderNode.Text;

                    // Only this direct-call branch expands the parent node here.
                    _folderNode.ExpandAll();
                }

                try
                {
                    // FullPath is the tree node's path, which starts with the root node's text
                    // (the account) and uses the tree's path separator with the display text,
                    // including any count suffix.
                    clsFolderList item = new clsFolderList
                    {
                        folderInfo = folderInfo,
                        TreeNode = folderNode,
                        FullPath = folderNode.FullPath,
                    };

                    FolderList.Add(item);

                    if (folderInfo.HasChildren)
                    {
                        // Lists the children of this folder by its server name. The recursive call
                        // passes the new node as their parent.
                        var f = source.source_imap_client.ListFolders(folderInfo.Name);

                        ListSubdirectories(source, f, subFullPath, folderNode);
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Runs on a BackgroundWorker thread. It builds one root node per entry in
        /// sourceFileListData and fills it from that source's top-level IMAP folders, handing
        /// nested levels to ListSubdirectories. isTreeLoaded is false during the walk and set to
        /// true at the end, even when the outer catch swallowed an error.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            int iconIndex = 0;
            isTreeLoaded = false;
            try
            {
                foreach (var source in sourceFileListData)
                {
                    TreeNode node = null;

                    if (this.folderTreeView.InvokeRequired)
                    {
                        this.folderTreeView.Invoke(new MethodInvoker(delegate
                        {
                            this.statusLabel.Text = "Connecting server..." + ":" + source.FilePath;
                            // Invoke is synchronous, so node is set before the folders are added
                            // under it.
                            node = this.folderTreeView.Nodes.Add(source.FilePath);
                        }));
                    }
                    else
                    {
                        this.statusLabel.Text = "Connecting server..." + ":" + source.FilePath;
                        node = this.folderTreeView.Nodes.Add(source.FilePath);
                    }

                    // Only top-level folders are listed here; deeper levels are listed on demand
                    // when HasChildren is true.
                    var folders = source.source_imap_client.ListFolders();

                    if (folders != null)
                    {
                        foreach (var imapFolder in folders)
                        {
                            // Nested try blocks let one bad folder fail without stopping the rest
                            // of this source.
                            try
                            {
                                var FullPath = imapFolder.Name;
                                string subFullPath = FullPath.Replace(source.source_imap_client.Delimiter, "/");

                                TreeNode _folderNode = null;

                                try
                                {
                                    long totalMessageCount = imapFolder.TotalMessageCount;
                                    if (folderTreeView.InvokeRequired)
                                    {
                                        folderTreeView.Invoke(new MethodInvoker(delegate
                                        {

                                            var folderName = GetLastPathSegment(subFullPath);

                                            iconIndex = GetFolderImageIndex(FullPath, "message");

                                            // The node is added with folderName as both key and
                                            // text, and the same image index is used for normal
                                            // and selected states.
                                            _folderNode = node.Nodes.Add(folderName, folderName, iconIndex, iconIndex);

                                            node.ExpandAll();

                                            if (totalMessageCount != 0)
                                            {
                                                _folderNode.Text = _folderNode.Text + " (" + totalMessageCount.ToString() + ")";
                                            }

                                            this.statusLabel.Text = "Reading Folder" + ":" + _folderNode.Text;

                                        }));
                                    }
                                    else
                                    {
                                        var folderName = GetLastPathSegment(subFullPath);

                                        iconIndex = GetFolderImageIndex(FullPath, "message");

                                        _folderNode = node.Nodes.Add(folderName, folderName, iconIndex, iconIndex);

                                        node.ExpandAll();

                                        if (totalMessageCount != 0)
                                        {
                                            _folderNode.Text = _folderNode.Text + " (" + totalMessageCount.ToString() + ")";
                                        }

                                        this.statusLabel.Text = "Reading Folder" + ":" + _folderNode.Text;
                                    }

                                    try
                                    {
                                        clsFolderList item = new clsFolderList
                                        {
                                            folderInfo = imapFolder,
                                            TreeNode = _folderNode,
                                            FullPath = _folderNode.FullPath,
                                        };
                                        // FolderList keeps every folder of every source in the
                                        // order found: parents before their children.
                                        FolderList.Add(item);



                                        if (imapFolder.HasChildren)
                                        {
                                            var f = source.source_imap_client.ListFolders(imapFolder.Name);

                                            ListSubdirectories(source, f, subFullPath, _folderNode);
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
                            catch
                            {

                            }
                        }

                        // The form's list itself is assigned, not a copy, so each source points at
                        // the same list, which holds folders of all sources read so far.
                        source.FolderList = FolderList;
                    }
                }

                if (folderTreeView.InvokeRequired)
                {
                    folderTreeView.Invoke(new MethodInvoker(delegate
                    {
                        try
                        {
                            folderTreeView.ExpandAll();


                            // With no nodes, Nodes[0] throws, and the empty catch ignores it.
                            folderTreeView.SelectedNode = folderTreeView.Nodes[0];
                        }
                        catch
                        {

                        }
                    }));
                }
                else
                {
                    try
                    {
                        this.folderTreeView.ExpandAll();

                        foreach (TreeNode rootNode in this.folderTreeView.Nodes)
                        {
                            // Only this direct-call branch ticks the root nodes; the Invoke branch
                            // above expands and selects but leaves them unchecked.
                            rootNode.Checked = true;
                        }

                        this.folderTreeView.SelectedNode = this.folderTreeView.Nodes[0];
                    }
                    catch
                    {

                    }

                }
            }
            catch { }

            isTreeLoaded = true;
        }
        private bool FileIsAdded(string filepath)
        {
            bool isadded = false;
            foreach (var x in sourceFileListData)
            {
                if (x.FilePath == filepath)
                {
                    isadded = true;
                    break;
                }
            }
            return isadded;
        }
        private void openFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Starting an IMAP source clears the tree and replaces the source list, so only the
            // account chosen now is listed.
            FileType = "IMAP";
            folderTreeView.Nodes.Clear();

            sourceFileListData = new List<sourceFileList>();



            // Shows a modal login for the server under the "ImapServer3" key; the fields checked
            // next are set when it closes.
            ConnectImapServer(System.Configuration.ConfigurationManager.AppSettings["ImapServer3"]);



            // Both the connection flag and a client are needed; a cancelled or failed login leaves
            // the form with an empty tree.
            if (source_connecting_thread == true && source_imap_client != null)
            {
                if (string.IsNullOrEmpty(tempPath))
                {
                    // Sets a default work folder under the system temp path. CreateDirectory does
                    // nothing if the folder already exists.
                    tempPath = Path.Combine(Path.GetTempPath(), "temp_file");

                    Directory.CreateDirectory(tempPath);
                }

                if (source_imap_client != null)
                {
                    // The login user name is both path and name of the source, so the same account
                    // is never added twice.
                    if (!FileIsAdded(source_defaultusername))
                    {
                        var data = new sourceFileList
                        {
                            FilePath = source_defaultusername,
                            FileName = source_defaultusername,
                            source_imap_client = source_imap_client
                        };



                        sourceFileListData.Add(data);
                    }

                    // When isLoading is true, the source is recorded but no tree walk starts.
                    if (isLoading == false)
                    {
                        // A fresh FolderList and an empty tree before the walk, so the worker
                        // never adds to results from an earlier load.
                        FolderList = new List<clsFolderList>();

                        folderTreeView.Nodes.Clear();

                        var worker = new BackgroundWorker();

                        worker.DoWork += new DoWorkEventHandler(worker_DoWork);

                        // Returns at once; the tree fills in the background, and isTreeLoaded
                        // turns true when the walk ends.
                        worker.RunWorkerAsync();
                    }
                }
            }
        }
        #endregion
        #endregion Event Functions

        protected override void Dispose(bool disposing)
        {
            // Follows the Windows Forms designer pattern: components holds designer-created
            // non-control resources and is released only on an explicit Dispose, then the base
            // class disposes the controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
