/*
 * Moves mail from Outlook OLM archives or from a source IMAP account into a destination IMAP
 * mailbox, all driven from one WinForms dialog. When the form loads, it builds the folder tree
 * from sourceFileListData. The user then validates the destination credentials on a background
 * thread, which sets Authenticate_status and replaces imapClient. Start Migration runs LoadData on
 * a BackgroundWorker, which calls connectToGMail; for each checked folder it creates and selects
 * the destination folder and pushes each message through importFile and appendMessage as a
 * temporary EML file. Worker-thread code reaches controls through Invoke, and failed items collect
 * in notMigrated for the final message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SevenZip;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Mapi;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email;
using System.Threading;

namespace SyreNor
{
    /// <summary>
    /// State here is shared between the UI thread and two worker threads. The validation thread
    /// writes Authenticate_status, ErrorDescrption, imapClient and ListAllFolders. The migration
    /// worker reads those fields and the checked state of tvFolders.
    /// </summary>
    public class GMailMigration : Form
    {
        /// <summary>
        /// Source account for the IMAP path. connectToGMail copies it from each sourceFileList
        /// item, so the server it points at changes per item; this form never creates it.
        /// </summary>
        public Aspose.Email.Clients.Imap.ImapClient source_imap_client { get; set; }
       
        public TreeView treeView { get; set; }
        /// <summary>
        /// Compared with "user" ignoring case in the OLM loop, and with "User" exactly in the IMAP
        /// loop. Any other value caps migration at 30 messages per folder and reads only one page
        /// of each IMAP folder.
        /// </summary>
        public string SoftwareAs { get; set; }
        public string DestinationStoreName { get; set; }
        public string SourceOLMPath { get; set; }
        /// <summary>
        /// Overwritten with each source item's folder list, both while the tree is built and during
        /// IMAP migration, so after either loop it holds the last item's list.
        /// </summary>
        public List<clsFolderList> FolderList { get; set; }
        public List<OLMFolderInfo> olmfolderInfo { get; set; }
        public List<OLMFileInfo> olmfileInfo { get; set; }
        public SevenZipExtractor zipfile { get; set; }
        /// <summary>
        /// Must be assigned before the form loads, because populatefolderList iterates it directly
        /// from initForm. LoadData also iterates it, but does nothing when it is null.
        /// </summary>
        public List<sourceFileList> sourceFileListData { get; set; }
        /// <summary>
        /// The source item connectToGMail is currently working on. getFolderListItems reads its
        /// olmfileInfo and isFolderSelectionOption, so it must be set before that call.
        /// </summary>
        private sourceFileList sourceFileListData_Item;
        /// <summary>
        /// Passed to the OLM converter and used by getFolderListItems: when true, paths containing
        /// "metadata" are kept only if they also name messages or events.
        /// </summary>
        public Boolean IgnoreMetafile { get; set; }

        /// <summary>
        /// Supplies pd_title, the caption used by the validation, migration and completion message
        /// boxes; it must be set before any of them can appear.
        /// </summary>
        public Product pd { get; set; }
        public string Plan { get; set; }
        /// <summary>
        /// Working directory handed to the converter for extraction and used for the temporary EML
        /// files that appendMessage writes and deletes.
        /// </summary>
        public string tempPath { get; set; }
        /// <summary>
        /// Holds every non-root node populatefolderList creates, in creation order, and
        /// IsFolderChecked searches it by FullPath. Root nodes, one per source file, are not added,
        /// so a root path never matches there.
        /// </summary>
        List<TreeNode> AllTreeNode = new List<TreeNode>();
        private string LastPathCreated;
        private string LastPathCreated_Sub;

        String User;
        /// <summary>
        /// Copies of the credential inputs. checkSourceAccountCredential writes them on the UI
        /// thread before starting the validation thread, which then reads them in
        /// CheckInBackground.
        /// </summary>
        String GMail_Email;
        String GMail_Password;
        String GMail_Host;
        String GMail_Port;
        String GMail_Security;

        /// <summary>
        /// Written by ValidateAccount on the validation thread and polled by
        /// checkSourceAccountCredential. btnConvert_Click refuses to start a migration while it is
        /// false.
        /// </summary>
        Boolean Authenticate_status;

        /// <summary>
        /// Destination connection. ValidateAccount replaces it on each validation, and migration
        /// uses it for folder creation, selection and appends. appendMessage targets its
        /// CurrentFolder, so SelectFolder must run before messages are imported.
        /// </summary>
        Aspose.Email.Clients.Imap.ImapClient imapClient;

        Aspose.Email.Storage.Pst.PersonalStorage personalStorage;

        /// <summary>
        /// Starts as "INBOX". For hosts other than Gmail and GSuite, ValidateAccount replaces it
        /// with the server's own spelling of the inbox name.
        /// </summary>
        string destFolder = string.Empty;

        /// <summary>
        /// Folder list captured during validation. CreateFolderInformation falls back to the entry
        /// named exactly "INBOX" when a destination folder cannot be created.
        /// </summary>
        Aspose.Email.Clients.Imap.ImapFolderInfoCollection ListAllFolders;

        /// <summary>
        /// Becomes non-empty once validation fails. checkSourceAccountCredential stops waiting as
        /// soon as it is set, and btnImport shows it to the user.
        /// </summary>
        string ErrorDescrption;
        /// <summary>
        /// Gains one line per failed item through NoteNotMigrated. LoadData clears it before each
        /// run and appends it to the completion message.
        /// </summary>
        string notMigrated = "";

        /// <summary>
        /// Path of the OLM folder whose items are being gathered; it is set just before
        /// getFolderListItems is called.
        /// </summary>
        String tempFolder;

        /// <summary>
        /// Destination folder for the folder being migrated. importFile skips every message while
        /// it is null, which happens when neither folder creation nor the INBOX fallback yields a
        /// folder.
        /// </summary>
        Aspose.Email.Clients.Imap.ImapFolderInfo currentDestinationFolder;
        
        /// <summary>
        /// Set by Cancel_Click. Both migration loops test it before each message, and the IMAP loop
        /// also tests it before each folder.
        /// </summary>
        Boolean cancelProcess;

        /// <summary>
        /// Created on first use in connectToGMail and reused for every source item; its folder
        /// info, archive and ignore flag are reset for each item.
        /// </summary>
        private Converters.OlmConverter olmConverter;

        /// <summary>
        /// Selects the migration path in connectToGMail: "OLM" reads archive items and "IMAP"
        /// copies from source_imap_client. Any other value migrates nothing.
        /// </summary>
        public String FileType { get; set; }

        /// <summary>
        /// Sets connection defaults that match the designer's initial inputs (host Gmail, port 993,
        /// security Auto) and creates a placeholder client, which CheckInBackground and
        /// ValidateAccount later replace.
        /// </summary>
        public GMailMigration()
        {
            InitializeComponent();
            imapClient = new Aspose.Email.Clients.Imap.ImapClient();
            AllTreeNode = new List<TreeNode>();
            User = "GMailMigration";
            ErrorDescrption = "";
            GMail_Email = "";
            GMail_Password = "";
            LastPathCreated = "";
            LastPathCreated_Sub = "";
            GMail_Security = "Auto";
            GMail_Host = "Gmail";
            GMail_Port = "993";
            destFolder = "INBOX";
            tempFolder = "";
        }


        
        /// <summary>
        /// Runs on Load. It builds the full folder tree, defaults the security choice to Auto, then
        /// selects and checks the first source node. Checking that node raises AfterCheck, which
        /// checks every node beneath it, so the first source starts fully selected.
        /// </summary>
        private void initForm(object sender, EventArgs e)
        {
            
            populatefolderList("GMail_StartLabel");
            tvFolders.ExpandAll();
            // "Auto" is the first designer item, so this yields index 0. FindString returns -1 for
            // a missing item, and that index clears the selection.
            int index = cbSecurity.FindString("Auto");
            cbSecurity.SelectedIndex = index;
            if (tvFolders.Nodes != null && tvFolders.Nodes.Count > 0)
            {
                tvFolders.ExpandAll();
                tvFolders.SelectedNode = tvFolders.Nodes[0];
                tvFolders.SelectedNode.Checked = true;
            }

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Maps a folder name, then its type text, to an index in the gmailRecovery image list (0
        /// root, 1 task, 2 mail, 3 inbox, 4 outbox, 5 server, 6 tasks, 7 junk, 8 calendar, 9
        /// drafts, 10 folder). Branches are tried in order and the first match wins, and name tests
        /// are case-sensitive. For example, a folder "Projects" of type "mail" gets 2, while
        /// "Drafts" gets 9 whatever its type.
        /// </summary>
        private int getImageKeyforFolder(string FolderName, string Type)
        {
            // A null type becomes empty, so the Contains tests below return false instead of
            // throwing.
            if (Type == null)
            {
                Type = "";
            }
            int imagekey = 0;
            // The product name marks the root entry, which gets the root image.
            if (FolderName == base.ProductName)
            {
                imagekey = 0;
            }
            else if(FolderName == "Inbox"|| FolderName =="Sent")
            {
                imagekey = 3;
            }
            else if (FolderName == "Sent Items" || FolderName == "Sent Mail")
            {
                imagekey = 10;
            }
            else if (FolderName == "Drafts")
            {
                imagekey = 9;
            }
            else if (FolderName == "Junk Email")
            {
                imagekey = 7;
            }
            else if (FolderName == "INBOX")
            {
                imagekey = 5;
            }
            else if (FolderName == "Contacts")
            {
                imagekey = 10;
            }
            else if (FolderName == "Outbox")
            {
                imagekey = 4;
            }
            else if (FolderName == "GMail_StartLabel" || Type.Contains("mail")|| Type.Contains("message"))
            {
                imagekey = 2;
            }
            else if (FolderName == "GMail_EndLabel" || Type.Contains("task") || Type.Contains("Task"))
            {
                imagekey = 1;
            }
            else if (FolderName == "Appointments" || Type.Contains("calendar") || Type.Contains("appointment"))
            {
                imagekey = 8;
            }
            else if (FolderName == "Tasks" || Type.Contains("todo") || Type.Contains("Todo"))
            {
                imagekey = 6;
            }
            else if (FolderName == "GMail_StartLabel")
            {
                imagekey = 10;
            }
            else if (FolderName == "Draft" || FolderName == "Unsent Messages" || FolderName == "Templates" || Type.Contains("draft") || Type.Contains("Draft"))
            {
                imagekey = 9;
            }
            else if (FolderName == "Trash")
            {
                imagekey = 10;
            }
            else if (FolderName == "Deleted Items")
            {
                imagekey = 10;
            }
            else if (FolderName == "Convert")
            {
                imagekey = 10;
            }
            else
            {
                imagekey = 10;
            }
            return imagekey;
        }

        /// <summary>
        /// Rebuilds tvFolders from sourceFileListData. Each source file gets one root node, keyed
        /// and labelled with its FilePath, and beneath it a node for each segment of each folder
        /// path. The planType picks which folders appear: "GMail_StartLabel" shows all of them, and
        /// the other values keep folders whose lowercased type contains the branch keyword. Node
        /// keys are cumulative paths, so a parent shared by many folders is created once and
        /// reused.
        /// </summary>
        private void populatefolderList(string planType)
        {
            tvFolders.Nodes.Clear();
                // Paths are split on backslash, the same separator TreeNode.FullPath uses by
                // default, which the later FullPath comparisons rely on.
                char c = '\\';
                
                foreach (var item in sourceFileListData)
                {
                    FolderList = item.FolderList;                  
                 // Image 10 is folder.png. The root's key and text are both the source path, so
                 // FullPath for every node below it begins with that path.
                 TreeNode treeStore = tvFolders.Nodes.Add(item.FilePath, item.FilePath, 10, 10);
                 if (planType == "GMail_StartLabel")
                 {
                     foreach (var folder in FolderList)
                     {
                         string SubtreeNodeKey = "";
                         TreeNode subtreeStore = null;
                         string fullpath = folder.FullPath;
                         if (fullpath != null)
                         {
                             // Replace removes every occurrence of the source path and leaves a
                             // relative path. For example, FilePath C:\a.olm and FullPath
                             // C:\a.olm\Inbox\Work give \Inbox\Work, which splits into "", "Inbox"
                             // and "Work"; the empty leading piece is skipped below.
                             fullpath = fullpath.Replace(item.FilePath, "");

                             string[] allfolders = fullpath.Split(new char[] { c });
                             foreach (string str in allfolders)
                             {
                                 if (str != "")
                                 {
                                     // The key grows as Inbox\ and then Inbox\Work\, so it names
                                     // the whole path from the root rather than only the segment.
                                     SubtreeNodeKey = SubtreeNodeKey + str + @"\";
                                     int imagekey = getImageKeyforFolder(str, folder.type);
                                     // Find searches the whole subtree of this root. A segment an
                                     // earlier folder already created is reused, and the next
                                     // segment is added beneath it instead of being duplicated.
                                     TreeNode[] child_y = treeStore.Nodes.Find(SubtreeNodeKey, true);
                                     if (child_y.Length == 0)
                                     {
                                         // The first new segment of a path goes under the root;
                                         // each later one goes under the node made or found for
                                         // the previous segment.
                                         if (subtreeStore == null)
                                         {
                                             subtreeStore = treeStore.Nodes.Add(SubtreeNodeKey, str, imagekey, imagekey);
                                         }
                                         else
                                         {
                                             subtreeStore = subtreeStore.Nodes.Add(SubtreeNodeKey, str, imagekey, imagekey);
                                         }
                                         // Only newly created nodes are recorded, so each tree
                                         // node appears once in AllTreeNode.
                                         AllTreeNode.Add(subtreeStore);
                                     }
                                     else
                                     {
                                         subtreeStore = child_y[0];
                                     }
                                     subtreeStore.Expand();
                                 }
                             }
                         }
                     }
                 }
                 else if (planType == "GMail_EndLabel")
                 {

                     foreach (var folder in FolderList)
                     {
                         string SubtreeNodeKey = "";
                         TreeNode subtreeStore = null;
                         string fullpath = folder.FullPath;
                         if (fullpath != null && folder.type.ToLower().Contains("GMail_EndLabel"))
                         {
                             fullpath = fullpath.Replace(item.FilePath, "");

                             string[] allfolders = fullpath.Split(new char[] { c });

                             foreach (string str in allfolders)
                             {
                                 if (str != "")
                                 {
                                     SubtreeNodeKey = SubtreeNodeKey + str + @"\";
                                     int imagekey = getImageKeyforFolder(str, folder.type);
                                     TreeNode[] child_y = treeStore.Nodes.Find(SubtreeNodeKey, true);
                                     if (child_y.Length == 0)
                                     {
                                         if (subtreeStore == null)
                                         {
                                             subtreeStore = treeStore.Nodes.Add(SubtreeNodeKey, str, imagekey, imagekey);
                                         }
                                         else
                                         {
                                             subtreeStore = subtreeStore.Nodes.Add(SubtreeNodeKey, str, imagekey, imagekey);
                                         }
                                         AllTreeNode.Add(subtreeStore);
                                     }
                                     else
                                     {
                                         subtreeStore = child_y[0];
                                     }
                                     subtreeStore.Expand();
                                 }
                             }
                         }
                     }
                 }
                 else if (planType == "message")
                 {

                     foreach (var folder in FolderList)
                     {
                         string SubtreeNodeKey = "";
                         TreeNode subtreeStore = null;
                         string fullpath = folder.FullPath;
                         // This branch and the ones after it build the same structure as the
                         // first, but only for folders whose lowercased type contains the keyword.
                         // They call ToLower on the type, so they need a non-null type, unlike the
                         // first branch, which does not read it for filtering.
                         if (fullpath != null && folder.type.ToLower().Contains("message"))
                         {
                             fullpath = fullpath.Replace(item.FilePath, "");

                             string[] allfolders = fullpath.Split(new char[] { c });

                             foreach (string str in allfolders)
                             {
                                 if (str != "")
                                 {
                                     SubtreeNodeKey = SubtreeNodeKey + str + @"\";
                                     int imagekey = getImageKeyforFolder(str, folder.type);
                                     TreeNode[] child_y = treeStore.Nodes.Find(SubtreeNodeKey, true);
                                     if (child_y.Length == 0)
                                     {
                                         if (subtreeStore == null)
                                         {
                                             subtreeStore = treeStore.Nodes.Add(SubtreeNodeKey, str, imagekey, imagekey);
                                         }
                                         else
                                         {
                                             subtreeStore = subtreeStore.Nodes.Add(SubtreeNodeKey, str, imagekey, imagekey);
                                         }
                                         AllTreeNode.Add(subtreeStore);
                                     }
                                     else
                                     {
                                         subtreeStore = child_y[0];
                                     }
                                     subtreeStore.Expand();
                                 }
                             }
                         }
                     }
                 }
                 else if(planType == "appointment")
                 {

                     foreach (var folder in FolderList)
                     {
                         string SubtreeNodeKey = "";
                         TreeNode subtreeStore = null; 
                         string fullpath = folder.FullPath;
                         if (fullpath != null && folder.type.ToLower().Contains("appointment"))
                         {
                             fullpath = fullpath.Replace(item.FilePath, "");
                             
                             string[] allfolders = fullpath.Split(new char[] { c });

                             foreach (string str in allfolders)
                             {
                                 if (str != "")
                                 {
                                     SubtreeNodeKey = SubtreeNodeKey + str + @"\";
                                     int imagekey = getImageKeyforFolder(str, folder.type);
                                     TreeNode[] child_y = treeStore.Nodes.Find(SubtreeNodeKey, true);
                                     if (child_y.Length == 0)
                                     {
                                         if (subtreeStore == null)
                                         {
                                             subtreeStore = treeStore.Nodes.Add(SubtreeNodeKey, str, imagekey, imagekey);
                                         }
                                         else
                                         {
                                             subtreeStore = subtreeStore.Nodes.Add(SubtreeNodeKey, str, imagekey, imagekey);
                                         }
                                         AllTreeNode.Add(subtreeStore);
                                     }
                                     else
                                     {
                                         subtreeStore = child_y[0];
                                     }
                                     subtreeStore.Expand();
                                 }
                             }
                         }
                     }
                 }
                 else if (planType == "contact")
                 {

                     foreach (var folder in FolderList)
                     {
                         string SubtreeNodeKey = "";
                         TreeNode subtreeStore = null;
                         string fullpath = folder.FullPath;
                         if (fullpath != null && folder.type.ToLower().Contains("contact"))
                         {
                             fullpath = fullpath.Replace(item.FilePath, "");

                             string[] allfolders = fullpath.Split(new char[] { c });

                             foreach (string str in allfolders)
                             {
                                 if (str != "")
                                 {
                                     SubtreeNodeKey = SubtreeNodeKey + str + @"\";
                                     int imagekey = getImageKeyforFolder(str, folder.type);
                                     TreeNode[] child_y = treeStore.Nodes.Find(SubtreeNodeKey, true);
                                     if (child_y.Length == 0)
                                     {
                                         if (subtreeStore == null)
                                         {
                                             subtreeStore = treeStore.Nodes.Add(SubtreeNodeKey, str, imagekey, imagekey);
                                         }
                                         else
                                         {
                                             subtreeStore = subtreeStore.Nodes.Add(SubtreeNodeKey, str, imagekey, imagekey);
                                         }
                                         AllTreeNode.Add(subtreeStore);
                                     }
                                     else
                                     {
                                         subtreeStore = child_y[0];
                                     }
                                     subtreeStore.Expand();
                                 }
                             }
                         }
                     }
                 }
                 else if (planType == "task")
                 {

                     foreach (var folder in FolderList)
                     {
                         string SubtreeNodeKey = "";
                         TreeNode subtreeStore = null;
                         string fullpath = folder.FullPath;
                         if (fullpath != null && folder.type.ToLower().Contains("task"))
                         {
                             fullpath = fullpath.Replace(item.FilePath, "");

                             string[] allfolders = fullpath.Split(new char[] { c });

                             foreach (string str in allfolders)
                             {
                                 if (str != "")
                                 {
                                     SubtreeNodeKey = SubtreeNodeKey + str + @"\";
                                     int imagekey = getImageKeyforFolder(str, folder.type);
                                     TreeNode[] child_y = treeStore.Nodes.Find(SubtreeNodeKey, true);
                                     if (child_y.Length == 0)
                                     {
                                         if (subtreeStore == null)
                                         {
                                             subtreeStore = treeStore.Nodes.Add(SubtreeNodeKey, str, imagekey, imagekey);
                                         }
                                         else
                                         {
                                             subtreeStore = subtreeStore.Nodes.Add(SubtreeNodeKey, str, imagekey, imagekey);
                                         }
                                         AllTreeNode.Add(subtreeStore);
                                     }
                                     else
                                     {
                                         subtreeStore = child_y[0];
                                     }
                                     subtreeStore.Expand();
                                 }
                             }
                         }
                     }
                 }
                }
                // Expands every level so the whole rebuilt tree is visible.
                tvFolders.ExpandAll();            
        }

        /// <summary>
        /// Checks the inputs in order (email present, password present, email well formed, security
        /// chosen, port present) and stops at the first failure with a message. It then blocks in
        /// checkSourceAccountCredential while the UI keeps pumping messages. On success it disables
        /// the account panel, so the validated credentials cannot be edited afterwards.
        /// </summary>
        private void btnImport(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtEmail.Text))
            {
                MessageBox.Show("Please input the GMail account.", pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtEmail.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtPassword.Text))
            {
                MessageBox.Show("Please input the GMail password", pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtPassword.Focus();
                return;
            }
            else if(!isValidaEmail(txtEmail.Text))
            {
                MessageBox.Show("GMail account is not available.", pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txtEmail.Focus();
                return;
            }
            if (string.IsNullOrEmpty(cbSecurity.Text))
            {
                MessageBox.Show("Please chose security option.", pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                cbSecurity.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtPortNo.Text))
            {
                MessageBox.Show("Please chose security option.", pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                cbSecurity.Focus();
                return;
            }

            // The wait cursor covers the whole validation, because checkSourceAccountCredential
            // returns only after the background check succeeds or reports an error.
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            lblValidity.Visible = true;
            lblValidity.Text = "Connecting...";
            checkSourceAccountCredential(txtEmail.Text, txtPassword.Text, cbSecurity.Text, txtCustomHost.Text, txtPortNo.Text);
            this.Cursor = System.Windows.Forms.Cursors.Default;

            if (Authenticate_status)
            {
                lblValidity.Text = "Authenticated";
                GMailpanel.Enabled = false;
            }
            else
            {
                lblValidity.Text = "Authentication Error";
                // ErrorDescrption holds the server or parse message recorded by ValidateAccount.
                MessageBox.Show("IMAP related credentials are incorrect. Please check and enter correct credential. For details error: " + ErrorDescrption + ".", pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// Copies the inputs into fields for the background thread, clears the status and the
        /// error, and starts CheckInBackground. It then loops every 100 ms, calling DoEvents, until
        /// the thread sets Authenticate_status or ErrorDescrption. The pumping matters:
        /// ValidateAccount writes status and error through validateStatus.Invoke, which waits for
        /// this UI thread to run the delegate, so a wait without DoEvents would stall that Invoke.
        /// </summary>
        private void checkSourceAccountCredential(string email, string password, string sppt, string host, string port)
        {
            GMail_Email = email;
            GMail_Password = password;
            GMail_Security = sppt;
            GMail_Host = host;
            GMail_Port = port;
            // Both are reset first, so a result left over from an earlier validation cannot end
            // the wait loop early.
            Authenticate_status = false;
            ErrorDescrption = "";

            Thread thread_auth = new Thread(new ThreadStart(CheckInBackground));
            thread_auth.Start();

            while (!Authenticate_status)
            {
                Application.DoEvents();
                Thread.Sleep(100);
                // The error is set inside an Invoke delegate that runs during DoEvents, so this
                // check sees it on the iteration after the delegate runs.
                if (!(string.IsNullOrEmpty(ErrorDescrption)))
                {
                    break;
                }
            }
        }


        /// <summary>
        /// Entry point of the validation thread. imapClient is cleared, then rebuilt by
        /// ValidateAccount, and the result is stored in Authenticate_status for the polling loop.
        /// </summary>
        private void CheckInBackground()
        {
            try
            {
                imapClient = null;
                Authenticate_status = ValidateAccount(GMail_Email, GMail_Password, GMail_Security, GMail_Host, GMail_Port);
            }

            catch
            {
            }
        }

        /// <summary>
        /// Builds a new destination client from the inputs and proves the credentials by listing
        /// folders; success means ListFolders returned without throwing. For example, host "Gmail"
        /// reads the app setting GmailServer, port "993" parses to 993, and "SSL/TLS" maps to
        /// SSLImplicit. A port such as "99x" makes int.Parse throw, which lands in the outer catch
        /// and records the parse message as the error.
        /// </summary>
        private bool ValidateAccount(string email, string password, string security, string customhost, string port)
        {
            Authenticate_status = false;

            try
            {
                imapClient = new Aspose.Email.Clients.Imap.ImapClient();
                // Only the exact names Gmail and GSuite are looked up in configuration under name
                // + "Server"; any other text is used as the host itself.
                imapClient.Host = customhost == "Gmail" || customhost == "GSuite" ? System.Configuration.ConfigurationManager.AppSettings[customhost + "Server"] : customhost;
                imapClient.Username = email;
                imapClient.Password = password;
                imapClient.Port = int.Parse(port);
                // These strings match the cbSecurity items. "SSL Implicit" and "SSL/TLS" both map
                // to SSLImplicit, and unrecognised text falls back to Auto.
                if (security == "Auto")
                {
                    imapClient.SecurityOptions = Aspose.Email.Clients.SecurityOptions.Auto;
                }
                else if(security=="None")
                {
                    imapClient.SecurityOptions = Aspose.Email.Clients.SecurityOptions.None;
                }
                else if (security == "SSL Implicit")
                {
                    imapClient.SecurityOptions = Aspose.Email.Clients.SecurityOptions.SSLImplicit;

                }
                else if (security == "SSLExplicit")
                {
                    imapClient.SecurityOptions = Aspose.Email.Clients.SecurityOptions.SSLExplicit;
                }
                else if (security == "SSL/TLS")
                {
                    imapClient.SecurityOptions = Aspose.Email.Clients.SecurityOptions.SSLImplicit;
                }
                else
                {
                    imapClient.SecurityOptions = Aspose.Email.Clients.SecurityOptions.Auto;
                }
                
                try
                {
                    // The method runs on the validation thread, so label updates go through
                    // validateStatus.Invoke and execute on the UI thread.
                    if (validateStatus.InvokeRequired)
                    {
                        validateStatus.Invoke(new MethodInvoker(delegate ()
                        {
                            lblProcesstext.Text = "Connecting...";
                        }));
                    }
                    else
                    {
                        lblProcesstext.Text = "Connecting...";
                    }
                    // The folder listing is the authentication test: any failure from this server
                    // call lands in the inner catch. The list is kept for the INBOX fallback in
                    // CreateFolderInformation.
                    ListAllFolders = imapClient.ListFolders();

                    if (customhost != "Gmail" && customhost != "GSuite")

                    {
                        // For custom hosts, the folder whose lowercase name is "inbox" is stored
                        // in destFolder with the server's own casing.
                        if (ListAllFolders.Count > 0)
                        {
                            foreach (Aspose.Email.Clients.Imap.ImapFolderInfo folder in ListAllFolders)
                            {
                                if (folder.Name.ToLower() == "inbox")
                                {
                                    destFolder = folder.Name;
                                }
                            }
                        }
                    }

                    if (validateStatus.InvokeRequired)
                    {
                        validateStatus.Invoke(new MethodInvoker(delegate ()
                        {
                            lblProcesstext.Text = "Authenticated";
                        }));
                    }
                    else
                    {
                        lblProcesstext.Text = "Authenticated";
                    }

                    // Set after the status text has been written, so the polling loop ends only
                    // once the success state is complete.
                    Authenticate_status = true;

                }

                catch (System.Exception y)
                {
                    if (validateStatus.InvokeRequired)
                    {
                        validateStatus.Invoke(new MethodInvoker(delegate ()
                        {
                            // ErrorDescrption is written inside the delegate, so it becomes
                            // non-empty on the UI thread, where the polling loop reads it.
                            ErrorDescrption = y.Message;
                            lblProcesstext.Text = "Error " + y.Message;
                        }));
                    }
                    else
                    {
                        ErrorDescrption = y.Message;
                        lblProcesstext.Text = "Error " + y.Message;
                    }

                    Authenticate_status = false;
                }
            }

            catch (System.Exception x)
            {
                if (validateStatus.InvokeRequired)
                {
                    validateStatus.Invoke(new MethodInvoker(delegate ()
                    {
                        ErrorDescrption = x.Message;
                        lblProcesstext.Text = "Error " + x.Message;
                    }));
                }
                else
                {
                    ErrorDescrption = x.Message;
                    lblProcesstext.Text = "Error " + x.Message;
                }

                Authenticate_status = false;
            }
            return Authenticate_status;

        }


        /// <summary>
        /// Closes the form without setting cancelProcess.
        /// </summary>
        private void stopExport(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Starts migration on a BackgroundWorker so the form stays responsive; LoadData runs on
        /// the worker thread and reaches controls through Invoke. A successful validation is
        /// required first, because migration writes through imapClient.
        /// </summary>
        private void btnConvert_Click(object sender, EventArgs e)
        {
            if (Authenticate_status)
            {
                try
                {
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(LoadData);
                    worker.RunWorkerAsync();
                }
                catch (System.Exception)
                {
                }
            }
            else
            {
                MessageBox.Show("Please validate the IMAP account first.", pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Linear search of AllTreeNode for the first node whose FullPath equals the name. FullPath
        /// joins node texts from the root with backslashes, as in C:\a.olm\Inbox\Work. Returns
        /// false when no node matches, so a folder missing from the tree is treated as unchecked.
        /// </summary>
        private bool IsFolderChecked(string FolderName)
        {
            bool isChecked = false;
            foreach (TreeNode node in AllTreeNode)
            {
                if (node.FullPath == FolderName)
                {
                    isChecked = node.Checked;
                    break;
                }
            }
            return isChecked;
        }

        /// <summary>
        /// Sets Checked on every descendant, depth first. Each assignment raises AfterCheck for
        /// that child, and that handler cascades again to the child's own children. A node with no
        /// children has nothing to change.
        /// </summary>
        private bool SetNodeCheckedState(TreeNode treeNode, bool isChecked)
        {
            if (treeNode.Nodes.Count == 0)
            {
                return false;
            }
            foreach (TreeNode childNode in treeNode.Nodes)
            {
                childNode.Checked = isChecked;
                if (SetNodeCheckedState(childNode, isChecked))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Passes a message on only while a destination folder is set. Both message-class branches
        /// call appendMessage, and any exception is swallowed so one message cannot stop the folder
        /// loop.
        /// </summary>
        private void importFile(string messageClass, Aspose.Email.Mapi.MapiMessage mapiMessage)
        {
            try
            {
                if (currentDestinationFolder != null)
                {
                    try
                    {
                        if (messageClass == "IPM.Note" || messageClass == "IPM.Post")
                        {
                            appendMessage(mapiMessage);
                        }
                        else
                        {
                            appendMessage(mapiMessage);
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the message as an EML file under tempPath with a random name, appends that file to
        /// imapClient's selected folder, then deletes it whether or not the append succeeded. A
        /// failure while saving or appending is recorded by subject in notMigrated instead of being
        /// thrown.
        /// </summary>
        private void appendMessage(Aspose.Email.Mapi.MapiMessage mapiMessage)
        {
            try
            {
                // GetFormNumber gives a short random hex name, so successive messages in a run do
                // not reuse the same temporary file in the usual case.
                string emlFile = Path.Combine(tempPath, "msg_" + GetFormNumber() + ".eml");
                mapiMessage.Save(emlFile, Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.EmlFormat));
                try
                {
                    // The target is CurrentFolder, not currentDestinationFolder, so the
                    // SelectFolder call that connectToGMail makes before importing decides where
                    // messages land.
                    imapClient.AppendMessage(imapClient.CurrentFolder.Name, emlFile);
                    System.IO.File.Delete(emlFile);
                }
                catch (System.Exception ex)
                {
                    System.IO.File.Delete(emlFile);
                    NoteNotMigrated(mapiMessage.Subject, ex);
                }
            }
            catch (System.Exception ex)
            {
                NoteNotMigrated(mapiMessage.Subject, ex);
            }
        }

        // Keeps an item that could not be migrated, and why, for the message the migration ends with.
        private void NoteNotMigrated(string name, Exception ex)
        {
            // Each entry starts on a new line: the fixed not-migrated label, then the item name,
            // then the error text in parentheses, as in label + "Weekly report (timeout text)".
            notMigrated += Environment.NewLine + SoftwareConstants.Blaze_Apps_Status_Not_Migrated + name + " (" + ex.Message + ")";
        }

        /// <summary>
        /// Folds a new GUID's 16 bytes into 32 bits by XOR of its four 32-bit words and prints the
        /// result in uppercase hex without padding. For example, words 0x1, 0x2, 0x4 and 0x8 give
        /// 0xF, printed as "F". Results are one to eight characters long.
        /// </summary>
        public string GetFormNumber()
        {
            byte[] guidBytes = Guid.NewGuid().ToByteArray();
            uint number = BitConverter.ToUInt32(guidBytes, 0) ^ BitConverter.ToUInt32(guidBytes, 4) ^ BitConverter.ToUInt32(guidBytes, 8) ^ BitConverter.ToUInt32(guidBytes, 12);
            return number.ToString("X");
        }

        private void createFolderPath(string FolderPath)
        {
            string[] folders = FolderPath.Split(new char[] { Path.DirectorySeparatorChar });
            string currentPath = "";
            foreach (string folder in folders)
            {
                if (!string.IsNullOrEmpty(folder))
                {
                    currentPath += folder;
                    try
                    {
                        if (!imapClient.ExistFolder(currentPath))
                        {
                            imapClient.CreateFolder(currentPath);
                        }
                    }
                    catch
                    {
                    }
                    currentPath += "/";
                }
            }
        }

        /// <summary>
        /// Pushes a node's new check state down to all its descendants, so checking a source root
        /// or a parent selects everything beneath it.
        /// </summary>
        private void tvFolders_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Checked)
            {
                SetNodeCheckedState(e.Node, true);
            }
            else
            {
                SetNodeCheckedState(e.Node, false);
            }
        }

        /// <summary>
        /// Sets cancelProcess before closing, so a running migration worker stops at its next
        /// check.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            cancelProcess = true;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs the migration on the worker thread, one source item at a time. For OLM items it
        /// configures the shared converter and walks olmfolderInfo: it matches each folder against
        /// tvFolders, creates and selects the destination, extracts if needed and imports each
        /// item. For IMAP items it walks FolderList and pages through each checked source folder
        /// 100 messages at a time. Errors inside a folder are swallowed so the next folder still
        /// runs; only errors outside those blocks reach the message box at the end.
        /// </summary>
        private void connectToGMail()
        {
            try
            {
                if (olmConverter == null)
                {
                    olmConverter = new Converters.OlmConverter();
                }
                foreach (var item in sourceFileListData)
                {                  

                    if (FileType == "OLM")
                    {
                        // Converter state is replaced for each item, because one converter
                        // instance serves all of them.
                        olmConverter.SetFolderInfo(item.olmfolderInfo);
                        olmConverter.SetZipFile(item.zipfile);
                        olmConverter.SetIgnoreMetafile(IgnoreMetafile);
                        sourceFileListData_Item = item;

                        // isFolderSelectionOption separates the two OLM layouts handled below.
                        // True means items are files on disk, read by FilePath; false means
                        // entries read from the archive.
                        if (sourceFileListData_Item.isFolderSelectionOption == false)
                        {
                            string fileNameInfo = Path.GetFileName(item.FilePath);
                            fileNameInfo = fileNameInfo.Replace(".olm", "");
                            fileNameInfo = fileNameInfo.Replace(".ost", "");
                            DestinationStoreName = "Outlook files : " + fileNameInfo;
                        }
                        else
                        {
                            DestinationStoreName = "Outlook files";
                        }                        

                        if (sourceFileListData_Item != null)
                        {
                            foreach (OLMFolderInfo folder in sourceFileListData_Item.olmfolderInfo)
                            {

                                try
                                {
                                    // Copies the user's choice onto this item's own tree node by
                                    // matching its FullPath against the checked nodes of
                                    // tvFolders; the lookup runs on the UI thread through Invoke.
                                    Boolean checkedvalue = IsFolderSelected(folder.TreeNode.FullPath);
                                    folder.TreeNode.Checked = checkedvalue;
                                }
                                catch
                                {
                                }


                                if (folder.TreeNode.Checked)
                                {

                                    try
                                    {
                                        string Foldername = "";
                                        Foldername = folder.FolderTreePath;
                                        // The destination name is the folder path relative to the
                                        // source file. With folder selection, a folder that is the
                                        // source path itself maps to INBOX.
                                        if (sourceFileListData_Item.isFolderSelectionOption == false)
                                        {
                                            Foldername = Foldername.Replace(sourceFileListData_Item.FilePath, "");
                                        }
                                        else
                                        {
                                            if (Foldername == sourceFileListData_Item.FilePath)
                                            {
                                                Foldername = "INBOX";
                                            }
                                            else
                                            {
                                                Foldername = Foldername.Replace(sourceFileListData_Item.FilePath, "");
                                            }

                                        }

                                        // Strips an extended-length path prefix. \\?\C:\x\Inbox
                                        // splits on the colon into \\?\C and \x\Inbox, and the
                                        // second part becomes the folder name.
                                        if (Foldername.Contains(@"\\?\"))
                                        {
                                            string[] folderArray = Foldername.Split(new char[] { ':' });
                                            Foldername = folderArray[1];
                                        }
                                        // Folder creation returns the new folder or, failing that,
                                        // INBOX from the validation listing. SelectFolder then
                                        // makes it imapClient's current folder, which
                                        // appendMessage appends to.
                                        currentDestinationFolder = CreateFolderInformation(Foldername, "");
                                        try
                                        {
                                            imapClient.SelectFolder(currentDestinationFolder.Name);
                                        }
                                        catch (System.Exception)
                                        {
                                        }

                                        try
                                        {
                                            if (lblProcesstext.InvokeRequired)
                                            {
                                                lblProcesstext.Invoke(new MethodInvoker(delegate ()
                                                {
                                                    lblProcesstext.Text = "Folder :" + Foldername;
                                                    // Progress restarts at zero for each folder.
                                                    pbArchivePath.Value = 0;
                                                    lblProcesstext.Refresh();
                                                }
                                                ));
                                            }
                                            else
                                            {
                                                lblProcesstext.Text = "Folder :" + Foldername;
                                                pbArchivePath.Value = 0;
                                                lblProcesstext.Refresh();
                                            }

                                            tempFolder = folder.FolderPath;
                                            List<xFileInfo> itemList = new List<xFileInfo>();
                                            // Gathers only this folder's items; getFolderListItems
                                            // reads sourceFileListData_Item, which was set above
                                            // for this source.
                                            itemList = getFolderListItems(tempFolder);
                                            olmConverter.SetTempPath(tempPath);

                                            // Extraction runs only when the converter reports it
                                            // has not yet extracted. A fixed subfolder of tempPath
                                            // is deleted first if it exists.
                                            if (!olmConverter.IsExtracted())
                                            {
                                                string tempfolder = tempPath + @"\ec2c8aa8-7cc1-4f0e-9b6c-7415172a8839";
                                                if (Directory.Exists(tempfolder) == true)
                                                {
                                                    try
                                                    {
                                                        DirectoryInfo di = new DirectoryInfo(tempfolder);
                                                        olmConverter.DeleteDirectory(di);
                                                    }
                                                    catch
                                                    {
                                                    }

                                                }
                                                olmConverter.ExtractSelectedEntries(itemList);
                                            }

                                            int sumCount = 0;
                                            int successfulCounter = 0;

                                            // Maximum is count + 2 and the value rises by one per
                                            // loaded message, so it stays in range. With 5 items,
                                            // the bar ends at 5 of 7.
                                            sumCount = itemList.Count;

                                            if (lblProcesstext.InvokeRequired)
                                            {
                                                lblProcesstext.Invoke(new MethodInvoker(delegate ()
                                                {

                                                    if (pbArchivePath.InvokeRequired)
                                                    {
                                                        pbArchivePath.Invoke(new MethodInvoker(delegate ()
                                                        {
                                                            pbArchivePath.Maximum = sumCount + 2;
                                                        }
                                                        ));
                                                    }
                                                    else
                                                    {
                                                        pbArchivePath.Maximum = sumCount + 2;
                                                    }
                                                }
                                                ));
                                            }
                                            else
                                            {


                                                if (pbArchivePath.InvokeRequired)
                                                {
                                                    pbArchivePath.Invoke(new MethodInvoker(delegate ()
                                                    {
                                                        pbArchivePath.Maximum = sumCount + 2;
                                                    }
                                                    ));
                                                }
                                                else
                                                {
                                                    pbArchivePath.Maximum = sumCount + 2;
                                                }
                                            }

                                            foreach (xFileInfo olmfile in itemList)
                                            {
                                                Aspose.Email.Mapi.MapiMessage mapiMessage = null;

                                                SevenZip.ArchiveFileInfo entry = olmfile.entry;
                                                string tempfile = "";

                                                mapiMessage = null;

                                                // Disk-based items load by path. Archive entries are
                                                // read through the converter, which reports the
                                                // temporary file it used in tempfile.
                                                if (sourceFileListData_Item.isFolderSelectionOption == true)
                                                {
                                                    mapiMessage = olmConverter.LoadItemAsMapiMessage(olmfile.FilePath);
                                                    tempfile = olmfile.FilePath;
                                                }
                                                else
                                                {
                                                    mapiMessage = olmConverter.ReadMessageFromArchive(entry, entry.FileName, out tempfile);
                                                }
                                                // An item that fails to load comes back null and is
                                                // skipped without being counted.
                                                if (mapiMessage != null)
                                                {

                                                    // When SoftwareAs is anything other than "user" in
                                                    // any case, the check runs before each import and
                                                    // successfulCounter rises after it, so 30 messages
                                                    // are processed and the 31st breaks out. Cancel is
                                                    // checked here as well, once per loaded message.
                                                    if (cancelProcess || (SoftwareAs.ToLower() != "user" && successfulCounter > 29))
                                                    {
                                                        break;
                                                    }
                                                    //
                                                    // Check Filter;
                                                    //
                                                    Boolean checkdateValue = false;
                                                    // A message outside the date range is skipped but
                                                    // still counted, so skipped messages also advance
                                                    // the progress bar and count toward the cap.
                                                    if (dateFilter.Checked)
                                                    {
                                                        if (isDateRange(mapiMessage.DeliveryTime, dateStart.Value, dateEnd.Value))
                                                        {
                                                            checkdateValue = false;
                                                        }
                                                        else
                                                        {
                                                            checkdateValue = true;
                                                        }
                                                    }

                                                    if (!checkdateValue)
                                                    {
                                                        importFile(mapiMessage.MessageClass, mapiMessage);
                                                    }
                                                    successfulCounter = successfulCounter + 1;
                                                    if (lblProcesstext.InvokeRequired)
                                                    {
                                                        lblProcesstext.Invoke(new MethodInvoker(delegate ()
                                                        {
                                                            pbArchivePath.Value = successfulCounter;

                                                            if (mapiMessage.Subject != null)
                                                            {
                                                                lblProcesstext.Text = "Processing (" + successfulCounter.ToString() + "/" + sumCount.ToString() + ") " + mapiMessage.Subject.ToString();
                                                            }
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        if (mapiMessage.Subject != null)
                                                        {
                                                            lblProcesstext.Text = "Processing (" + successfulCounter.ToString() + "/" + sumCount.ToString() + ") " + mapiMessage.Subject.ToString();
                                                        }
                                                    }
                                                    mapiMessage = null;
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
                            }
                        }

                    }
                    //Email Client Service
                    else if (FileType == "IMAP")
                    {
                        string fileNameInfo = item.FileName;
                        fileNameInfo = fileNameInfo.Replace(".olm", "");
                        fileNameInfo = fileNameInfo.Replace(".ost", "");
                        DestinationStoreName = "Outlook files : " + fileNameInfo;

                        source_imap_client = item.source_imap_client;
                        FolderList = item.FolderList;
                        foreach (clsFolderList folderinfo in FolderList)
                        {
                            // Cancel is checked per folder here; the message loop below checks it
                            // again per message.
                            if (cancelProcess)
                            {
                                break;
                            }
                            // The folder choice is read from AllTreeNode by this folder's tree
                            // path; a folder absent from the tree counts as unchecked.
                            if (IsFolderChecked(folderinfo.TreeNode.FullPath))
                            {
                                try
                                {
                                    var srcFolderInfo2 = folderinfo.folderInfo;

                                    int msgCount = 0;

                                    Aspose.Email.Clients.Imap.ImapMessageInfoCollection messageInfoCollection = null;

                                    source_imap_client.SelectFolder(srcFolderInfo2.Name);

                                    // Each page holds up to 100 message infos. TotalCount is the
                                    // whole folder's message count; it sizes the progress bar and
                                    // skips empty folders, which get no destination folder.
                                    Aspose.Email.Clients.Imap.ImapPageInfo pages = source_imap_client.ListMessagesByPage(100);

                                    msgCount = pages.TotalCount;

                                    if (msgCount > 0)
                                    {
                                        string FoldernameData = srcFolderInfo2.Name.ToString();
                                        // createFolder splits the source folder name on slash and
                                        // backslash and creates each level, so a name like
                                        // [Gmail]/Sent Mail creates [Gmail] and then [Gmail]/Sent
                                        // Mail.
                                        currentDestinationFolder = CreateFolderInformation(FoldernameData, "");
                                        try
                                        {
                                            imapClient.SelectFolder(currentDestinationFolder.Name);
                                            // Subscribing makes the folder appear in mail clients
                                            // that list only subscribed folders.
                                            imapClient.SubscribeFolder(imapClient.CurrentFolder.Name);
                                        }
                                        catch (System.Exception)
                                        {
                                        }

                                        try
                                        {

                                            if (lblProcesstext.InvokeRequired)
                                            {
                                                lblProcesstext.Invoke(new MethodInvoker(delegate ()
                                                {
                                                    if (pbArchivePath.InvokeRequired)
                                                    {
                                                        pbArchivePath.Invoke(new MethodInvoker(delegate ()
                                                        {
                                                            // Maximum is msgCount + 1. Under the 30-message cap
                                                            // fewer items are processed, so the bar can stop
                                                            // short of full.
                                                            pbArchivePath.Maximum = msgCount + 1;
                                                        }
                                                        ));
                                                    }
                                                    else
                                                    {
                                                        pbArchivePath.Maximum = msgCount + 1;
                                                    }
                                                    if (srcFolderInfo2.Name != null)
                                                    {
                                                        lblProcesstext.Text = folderinfo.TreeNode.FullPath;

                                                        lblProcesstext.Text = "Folder : " + srcFolderInfo2.Name;
                                                    }
                                                }
                                                ));
                                            }
                                            else
                                            {
                                                if (pbArchivePath.InvokeRequired)
                                                {
                                                    pbArchivePath.Invoke(new MethodInvoker(delegate ()
                                                    {
                                                        pbArchivePath.Maximum = msgCount + 1;
                                                    }
                                                    ));
                                                }
                                                else
                                                {
                                                    pbArchivePath.Maximum = msgCount + 1;
                                                }
                                                if (srcFolderInfo2.Name != null)
                                                {
                                                    lblProcesstext.Text = folderinfo.TreeNode.FullPath;

                                                    lblProcesstext.Text = "Folder : " + srcFolderInfo2.Name;
                                                }
                                            }

                                            if (msgCount > 0)
                                            {
                                                int itemcounter = 0;
                                                int sucessful_itemTrue = 0;
                                                do
                                                {
                                                    if (pages != null)
                                                    {
                                                        messageInfoCollection = pages.Items;
                                                        if (messageInfoCollection != null)
                                                        {
                                                            foreach (Aspose.Email.Clients.Imap.ImapMessageInfo messageInfo in messageInfoCollection)
                                                            {
                                                                // Both counters rise before the cap check, so when
                                                                // SoftwareAs is not exactly "User" the 31st message
                                                                // breaks out and 30 are imported; this comparison is
                                                                // case-sensitive.
                                                                itemcounter = itemcounter + 1;
                                                                sucessful_itemTrue = sucessful_itemTrue + 1;
                                                                if (cancelProcess || (SoftwareAs != "User" && itemcounter > 30))
                                                                {
                                                                    break;
                                                                }
                                                                try
                                                                {
                                                                    Aspose.Email.Mapi.MapiMessage mm = null;

                                                                   
                                                                    if (messageInfo != null)
                                                                    {

                                                                        // Each message is fetched by sequence number and
                                                                        // converted to MAPI form, so it can share importFile
                                                                        // with the OLM path.
                                                                        Aspose.Email.MailMessage _MailMessage = source_imap_client.FetchMessage(messageInfo.SequenceNumber);
                                                                        if (_MailMessage != null)
                                                                        {
                                                                            mm = Aspose.Email.Mapi.MapiMessage.FromMailMessage(_MailMessage);
                                                                        }

                                                                    }

                                                                    if (mm != null)
                                                                    {
                                                                        Boolean checkdateValue = false;
                                                                        // The same date rule as the OLM loop applies:
                                                                        // out-of-range messages are skipped, but itemcounter
                                                                        // has already counted them.
                                                                        if (dateFilter.Checked)
                                                                        {
                                                                            if (isDateRange(mm.DeliveryTime, dateStart.Value, dateEnd.Value))
                                                                            {
                                                                                checkdateValue = false;
                                                                            }
                                                                            else
                                                                            {
                                                                                checkdateValue = true;
                                                                            }
                                                                        }

                                                                        if (!checkdateValue)
                                                                        {
                                                                            importFile(mm.MessageClass, mm);
                                                                        }


                                                                        if (lblProcesstext.InvokeRequired)
                                                                        {
                                                                            lblProcesstext.Invoke(new MethodInvoker(delegate ()
                                                                            {
                                                                                pbArchivePath.Value = itemcounter;

                                                                                if (mm.Subject != null)
                                                                                {
                                                                                    lblProcesstext.Text = "Processing (" + itemcounter.ToString() + "/" + msgCount.ToString() + ") " + mm.Subject.ToString();
                                                                                }
                                                                            }));
                                                                        }
                                                                        else
                                                                        {
                                                                            if (mm.Subject != null)
                                                                            {
                                                                                lblProcesstext.Text = "Processing (" + itemcounter.ToString() + "/" + msgCount.ToString() + ") " + mm.Subject.ToString();
                                                                            }
                                                                        }

                                                                    }

                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    // A failure on one message is recorded under its
                                                                    // subject, and the loop moves on.
                                                                    NoteNotMigrated(messageInfo.Subject, ex);
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // Paging continues only when SoftwareAs is exactly
                                                    // "User". Otherwise only the first page of up to 100
                                                    // is read, which already covers the 30-message cap.
                                                    if (SoftwareAs != "User" || pages == null || pages.LastPage)
                                                    {
                                                        break;
                                                    }

                                                    // NextPage carries the paging state returned with
                                                    // the previous page, so each call continues where
                                                    // the last one ended.
                                                    pages = source_imap_client.ListMessagesByPage(pages.NextPage);
                                                } while (pages != null);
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

            }

            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        //Create folder
        private Aspose.Email.Clients.Imap.ImapFolderInfo createFolder(string FolderPath, string Option)
        {
            // Creates each level of FolderPath on the destination and returns the info of the
            // deepest level. The path is split on backslash and slash, empty pieces are dropped,
            // and levels are joined with slash: \Inbox\Work creates Inbox, then Inbox/Work.
            // Failures at a single level are ignored. For a null or empty path the result is null,
            // and a path made only of separators leaves LastPath empty, so Substring throws and
            // null is returned.
            try
            {
                Aspose.Email.Clients.Imap.ImapFolderInfo targetFolderInfo = null;
                string LastPath = "";
                if (!string.IsNullOrEmpty(FolderPath))
                {
                    try
                    {

                        foreach (string folder in FolderPath.Split(new string[] { @"\", @"/" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(folder))
                                {
                                    LastPath = LastPath + folder ;
                                    if (!imapClient.ExistFolder(LastPath))
                                    {
                                        imapClient.CreateFolder(LastPath);
                                    }
                                    // The slash is appended only after a level is handled, so the
                                    // next level is created as a child path.
                                    LastPath = LastPath + @"/";
                                }
                            }
                            catch (System.Exception)
                            {
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                    // Removes the trailing slash added after the last level.
                    FolderPath = LastPath.Substring(0, LastPath.Length - 1);

                    // Existence is checked again because creating a level above may have failed
                    // silently. If the final create throws, the outer catch returns null.
                    if (imapClient.ExistFolder(FolderPath))
                    {
                        targetFolderInfo = imapClient.GetFolderInfo(FolderPath);
                    }
                    else
                    {
                        imapClient.CreateFolder(FolderPath);
                        targetFolderInfo = imapClient.GetFolderInfo(FolderPath);
                    }
                }
                return targetFolderInfo;
            }
            catch (System.Exception x)
            {
                System.Console.WriteLine(x.Message);
                return null;
            }
        }

     
        /// <summary>
        /// Wraps createFolder with a fallback. When it returns null or throws, the folder named
        /// exactly "INBOX" from the validation listing is returned instead; the result is null only
        /// if that folder is missing too.
        /// </summary>
        private Aspose.Email.Clients.Imap.ImapFolderInfo CreateFolderInformation(string folderPath, string subfolderPath)
        {
            Aspose.Email.Clients.Imap.ImapFolderInfo IMapFolderInfoData = null;
            try
            {

                IMapFolderInfoData = createFolder(folderPath, subfolderPath);

                if ((IMapFolderInfoData == null) && ((ListAllFolders != null)))
                {
                    foreach (Aspose.Email.Clients.Imap.ImapFolderInfo folderDataInfo in ListAllFolders)
                    {
                        if (folderDataInfo.Name == "INBOX")
                        {
                            IMapFolderInfoData = folderDataInfo;
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                if (ListAllFolders != null)
                {
                    foreach (Aspose.Email.Clients.Imap.ImapFolderInfo folderDataInfo in ListAllFolders)
                    {
                        if (folderDataInfo.Name == "INBOX")
                        {
                            IMapFolderInfoData = folderDataInfo;
                            break;
                        }
                    }
                }
            }
            return IMapFolderInfoData;
        }

        private Boolean isValidaEmail(string email)
        {
            try
            {
                System.Net.Mail.MailAddress mail_emailaddress = new System.Net.Mail.MailAddress(email);
                return mail_emailaddress.Address == email;

            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Inclusive by calendar day, from midnight of the start day to the end of the end day.
        /// With start at 10:00 on day 3 and end on day 5, a message at 08:00 on day 3 passes,
        /// because the start's time is dropped; one at 00:00 on day 6 does not.
        /// </summary>
        private Boolean isDateRange(DateTime date, DateTime start, DateTime end)
        {
            if (start.Date <= date && date < end.Date.AddDays(1))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Selects this source item's files whose FolderPath equals the given folder; disk items
        /// carry FilePath and archive items carry the entry. With IgnoreMetafile on, paths
        /// containing "metadata" are kept only if they also contain "message" or "\events", and
        /// other paths are kept whatever their name. For example, a metadata path that names
        /// neither is dropped.
        /// </summary>
        private List<xFileInfo> getFolderListItems(string folder)
        {
            List<xFileInfo> itemList = new List<xFileInfo>();
            foreach (var item in sourceFileListData_Item.olmfileInfo)
            {
                xFileInfo fileInfo = new xFileInfo();
                if (sourceFileListData_Item.isFolderSelectionOption == true)
                {
                    if (folder == item.FolderPath)
                    {
                        // Paths are lowercased before matching, so the keywords match any case in
                        // the path.
                        if (item.FullFilePath.ToLower().Contains(@"metadata") && IgnoreMetafile)
                        {
                            if (item.FullFilePath.ToLower().Contains("message") || item.FullFilePath.ToLower().Contains(@"\events"))
                            {
                                fileInfo.FilePath = item.FullFilePath;
                                itemList.Add(fileInfo);
                            }
                        }
                        else
                        {
                            fileInfo.FilePath = item.FullFilePath;
                            itemList.Add(fileInfo);
                        }
                    }
                }
                if (sourceFileListData_Item.isFolderSelectionOption == false)
                {
                    if (folder == item.FolderPath)
                    {
                        // The same filter is applied to the archive entry's file name, for items
                        // that stay inside the archive.
                        if (item.entry.FileName.ToLower().Contains(@"metadata") && IgnoreMetafile)
                        {
                            if (item.entry.FileName.ToLower().Contains("message") || item.entry.FileName.ToLower().Contains(@"\events"))
                            {
                                fileInfo.entry = item.entry;
                                itemList.Add(fileInfo);
                            }
                        }
                        else
                        {
                            fileInfo.entry = item.entry;
                            itemList.Add(fileInfo);
                        }
                    }
                }
            }
            return itemList;
        }

        /// <summary>
        /// Deletes a directory's files, then its subdirectories when recursive, then the directory
        /// itself, ignoring each failed delete. Returns false only when the directory does not
        /// exist or an error escapes the inner handlers. True does not mean everything was removed:
        /// Directory.Delete throws on a non-empty folder, and that error is swallowed.
        /// </summary>
        public static bool EraseDirectory(string folderPath, Boolean recursive)
        {
            try
            {

                if (Directory.Exists(folderPath) == false) { return false; }
                try
                {

                    foreach (string file in Directory.GetFiles(folderPath))
                    {
                        try
                        {
                            File.Delete(file);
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
                        foreach (string subFolder in Directory.GetDirectories(folderPath))
                        {
                            try
                            {
                                // Each subfolder is erased with the same flag, so the whole tree
                                // below is emptied from the bottom up.
                                EraseDirectory(subFolder, recursive);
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
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Depth-first walk that adds every checked node at any depth, including checked children
        /// of unchecked parents.
        /// </summary>
        private void seleChildNode(List<TreeNode> allnodeinfo, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {

                if (node.Checked)
                {
                    allnodeinfo.Add(node);
                }

                seleChildNode(allnodeinfo, node.Nodes);

            }
        }

        private List<TreeNode> getChildnode(TreeView checkTreeView)
        {
            List<TreeNode> allnodeinfo = new List<TreeNode>();

            seleChildNode(allnodeinfo, checkTreeView.Nodes);

            return allnodeinfo;
        }
       
        /// <summary>
        /// Looks for a checked tvFolders node with the given FullPath. Off the UI thread, the
        /// search runs inside Invoke, which waits for the delegate to finish, so clsData.Status is
        /// final when it is read at the end.
        /// </summary>
        private Boolean IsFolderSelected(string FolderName)
        {
            FolderSelection clsData = new FolderSelection();
            clsData.FormMigration = this;
            clsData.FolderName = FolderName;
            clsData.Status = false;
            if (pbArchivePath.InvokeRequired)
            {
                pbArchivePath.Invoke(new MethodInvoker(delegate ()
                {
                    foreach (TreeNode node in getChildnode(tvFolders))
                    {
                        if (node.FullPath == clsData.FolderName)
                        {
                            clsData.Status = true;
                            break;
                        }

                    }
                }
                ));
            }
            else
            {
              
                foreach (TreeNode node in getChildnode(tvFolders))
                {
                    
                    if (node.FullPath == clsData.FolderName)
                    {
                        clsData.Status = true;
                        break;
                    }

                }
            
            }
            return clsData.Status;
        }

        /// <summary>
        /// Body of the worker thread. It disables the inputs and shows the spinner, clears
        /// notMigrated, runs connectToGMail to completion, then restores the controls and shows the
        /// completion message with any not-migrated lines appended. When sourceFileListData is null
        /// nothing happens, not even the message. The message box is shown inside Invoke, so the
        /// worker waits until the user closes it.
        /// </summary>
        public void LoadData(object sender, DoWorkEventArgs e)
        {

            if (sourceFileListData != null)
            {
               
                try
                {
                    // On the worker thread InvokeRequired is true, so the control changes run on
                    // the UI thread through btnConvert.
                    if (btnConvert.InvokeRequired)
                    {
                        btnConvert.Invoke(new MethodInvoker(delegate ()
                        {
                            tvFolders.Enabled = false;
                            GMailpanel.Enabled = false;
                            gbDateSelection.Enabled = false;
                            gbFolders.Enabled = false;
                            convertLoadingStart.Visible = true;
                            convertLoader.Active = true;
                        }
                        ));
                    }
                    else
                    {
                        GMailpanel.Enabled = false;
                        gbDateSelection.Enabled = false;
                        gbFolders.Enabled = false;

                        tvFolders.Enabled = false;
                        convertLoadingStart.Visible = true;
                        convertLoader.Active = true;
                    }


                    // Cleared for each run, so the summary lists only this run's failures.
                    notMigrated = "";
                    connectToGMail();

                    if (btnConvert.InvokeRequired)
                    {
                        btnConvert.Invoke(new MethodInvoker(delegate ()
                        {
                            tvFolders.Enabled = true;
                            GMailpanel.Enabled = true;
                            gbDateSelection.Enabled = true;
                            gbFolders.Enabled = true;
                            pbArchivePath.Value = 0;
                            btnCancel.Text = "Convert";
                            convertLoadingStart.Visible = false;
                            convertLoader.Active = false;
                            lblProcesstext.Text = "Conversion Completed";
                            System.Windows.Forms.MessageBox.Show("Conversion Completed" + notMigrated, pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        }));
                    }
                    else
                    {
                        tvFolders.Enabled = true;
                        GMailpanel.Enabled = true;
                        gbDateSelection.Enabled = true;
                        gbFolders.Enabled = true;
                        pbArchivePath.Value = 0;
                        btnCancel.Text = "Convert";
                        convertLoadingStart.Visible = false;
                        convertLoader.Active = false;
                        lblProcesstext.Text = "Conversion Completed";
                        System.Windows.Forms.MessageBox.Show("Conversion Completed" + notMigrated, pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                }
                catch
                {
                }



            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Container for designer components such as the image list; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        
        private System.Windows.Forms.GroupBox GMailpanel;
        private System.Windows.Forms.GroupBox gbDateSelection;
        private System.Windows.Forms.GroupBox gbFolders;
        /// <summary>
        /// The Validate Account button. Its Click runs btnImport, and ValidateAccount also uses it
        /// as the Invoke target for status updates.
        /// </summary>
        private System.Windows.Forms.Button validateStatus;
        private System.Windows.Forms.Label pwdLabel;
        private System.Windows.Forms.Label emailLabel;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label lblValidity;
        private System.Windows.Forms.Label hostLabel;
        private System.Windows.Forms.Button btnConvert;
        private System.Windows.Forms.TreeView tvFolders;
        private System.Windows.Forms.GroupBox migrationpanel;
        private System.Windows.Forms.Label lblProcesstext;
        /// <summary>
        /// Shows progress for the current folder; its Maximum is set before counting starts.
        /// </summary>
        private System.Windows.Forms.ProgressBar pbArchivePath;
        /// <summary>
        /// Image list for tvFolders; getImageKeyforFolder returns indexes into it.
        /// </summary>
        private System.Windows.Forms.ImageList gmailRecovery;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox coptionsGroup;
        /// <summary>
        /// When checked, both migration paths skip messages whose DeliveryTime lies outside
        /// dateStart to dateEnd.
        /// </summary>
        private System.Windows.Forms.CheckBox dateFilter;
        private System.Windows.Forms.Label endDateLabel;
        private System.Windows.Forms.Label startDateLabel;
        private System.Windows.Forms.DateTimePicker dateEnd;
        private System.Windows.Forms.DateTimePicker dateStart;
        private System.Windows.Forms.TextBox txtCustomHost;
        private System.Windows.Forms.Label securityLabel;
        private System.Windows.Forms.ComboBox cbSecurity;
        private System.Windows.Forms.Panel convertLoadingStart;
        private MRG.Controls.UI.LoadingCircle convertLoader;
        private System.Windows.Forms.Label convertingLabel;
        private System.Windows.Forms.Label portNoLabel;
        private System.Windows.Forms.TextBox txtPortNo;
        private System.Windows.Forms.PictureBox outlookBanner;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Designer layout and event wiring: Validate Account runs btnImport, Start Migration runs
        /// btnConvert_Click, Cancel runs Cancel_Click, AfterCheck cascades check states, and Load
        /// runs initForm. The image list is padded with blank 16x16 bitmaps up to 11 images, so
        /// every index getImageKeyforFolder returns exists. The cbSecurity items are the exact
        /// strings ValidateAccount compares, and the host and port boxes start at Gmail and 993.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GMailMigration));
            this.GMailpanel = new System.Windows.Forms.GroupBox();
            this.portNoLabel = new System.Windows.Forms.Label();
            this.txtPortNo = new System.Windows.Forms.TextBox();
            this.securityLabel = new System.Windows.Forms.Label();
            this.cbSecurity = new System.Windows.Forms.ComboBox();
            this.txtCustomHost = new System.Windows.Forms.TextBox();
            this.hostLabel = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.pwdLabel = new System.Windows.Forms.Label();
            this.emailLabel = new System.Windows.Forms.Label();
            this.validateStatus = new System.Windows.Forms.Button();
            this.gbDateSelection = new System.Windows.Forms.GroupBox();
            this.coptionsGroup = new System.Windows.Forms.GroupBox();
            this.dateFilter = new System.Windows.Forms.CheckBox();
            this.endDateLabel = new System.Windows.Forms.Label();
            this.startDateLabel = new System.Windows.Forms.Label();
            this.dateEnd = new System.Windows.Forms.DateTimePicker();
            this.dateStart = new System.Windows.Forms.DateTimePicker();
            this.btnConvert = new System.Windows.Forms.Button();
            this.gbFolders = new System.Windows.Forms.GroupBox();
            this.tvFolders = new System.Windows.Forms.TreeView();
            this.gmailRecovery = new System.Windows.Forms.ImageList(this.components);
            this.statusLabel = new System.Windows.Forms.Label();
            this.lblValidity = new System.Windows.Forms.Label();
            this.migrationpanel = new System.Windows.Forms.GroupBox();
            this.convertLoadingStart = new System.Windows.Forms.Panel();
            this.convertLoader = new MRG.Controls.UI.LoadingCircle();
            this.convertingLabel = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblProcesstext = new System.Windows.Forms.Label();
            this.pbArchivePath = new System.Windows.Forms.ProgressBar();
            this.outlookBanner = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.GMailpanel.SuspendLayout();
            this.gbDateSelection.SuspendLayout();
            this.coptionsGroup.SuspendLayout();
            this.gbFolders.SuspendLayout();
            this.migrationpanel.SuspendLayout();
            this.convertLoadingStart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.outlookBanner)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // GMailpanel
            // 
            this.GMailpanel.Controls.Add(this.portNoLabel);
            this.GMailpanel.Controls.Add(this.txtPortNo);
            this.GMailpanel.Controls.Add(this.securityLabel);
            this.GMailpanel.Controls.Add(this.cbSecurity);
            this.GMailpanel.Controls.Add(this.txtCustomHost);
            this.GMailpanel.Controls.Add(this.hostLabel);
            this.GMailpanel.Controls.Add(this.txtPassword);
            this.GMailpanel.Controls.Add(this.txtEmail);
            this.GMailpanel.Controls.Add(this.pwdLabel);
            this.GMailpanel.Controls.Add(this.emailLabel);
            this.GMailpanel.Controls.Add(this.validateStatus);
            this.GMailpanel.Location = new System.Drawing.Point(245, 121);
            this.GMailpanel.Name = "GMailpanel";
            this.GMailpanel.Size = new System.Drawing.Size(491, 227);
            this.GMailpanel.TabIndex = 0;
            this.GMailpanel.TabStop = false;
            this.GMailpanel.Text = "IMAP Account Details";
            // 
            // portNoLabel
            // 
            this.portNoLabel.AutoSize = true;
            this.portNoLabel.Location = new System.Drawing.Point(21, 138);
            this.portNoLabel.Name = "portNoLabel";
            this.portNoLabel.Size = new System.Drawing.Size(35, 13);
            this.portNoLabel.TabIndex = 14;
            this.portNoLabel.Text = "Port No";
            // 
            // txtPortNo
            // 
            this.txtPortNo.Location = new System.Drawing.Point(151, 131);
            this.txtPortNo.Name = "txtPortNo";
            this.txtPortNo.Size = new System.Drawing.Size(314, 20);
            this.txtPortNo.TabIndex = 13;
            this.txtPortNo.Text = "993";
            // 
            // securityLabel
            // 
            this.securityLabel.AutoSize = true;
            this.securityLabel.Location = new System.Drawing.Point(20, 168);
            this.securityLabel.Name = "securityLabel";
            this.securityLabel.Size = new System.Drawing.Size(85, 13);
            this.securityLabel.TabIndex = 12;
            this.securityLabel.Text = "Security Options:";
            // 
            // cbSecurity
            // 
            this.cbSecurity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSecurity.FormattingEnabled = true;
            this.cbSecurity.Items.AddRange(new object[] {
            "Auto",
            "None",
            "SSL Implicit",
            "SSLExplicit",
            "SSL/TLS"});
            this.cbSecurity.Location = new System.Drawing.Point(151, 160);
            this.cbSecurity.Name = "cbSecurity";
            this.cbSecurity.Size = new System.Drawing.Size(314, 21);
            this.cbSecurity.TabIndex = 11;
            // 
            // txtCustomHost
            // 
            this.txtCustomHost.Location = new System.Drawing.Point(151, 29);
            this.txtCustomHost.Name = "txtCustomHost";
            this.txtCustomHost.Size = new System.Drawing.Size(314, 20);
            this.txtCustomHost.TabIndex = 10;
            this.txtCustomHost.Text = "Gmail";
            // 
            // hostLabel
            // 
            this.hostLabel.AutoSize = true;
            this.hostLabel.Location = new System.Drawing.Point(21, 32);
            this.hostLabel.Name = "hostLabel";
            this.hostLabel.Size = new System.Drawing.Size(70, 13);
            this.hostLabel.TabIndex = 9;
            this.hostLabel.Text = "IMAP Host";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(151, 98);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(314, 20);
            this.txtPassword.TabIndex = 5;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(151, 65);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(314, 20);
            this.txtEmail.TabIndex = 4;
            // 
            // pwdLabel
            // 
            this.pwdLabel.AutoSize = true;
            this.pwdLabel.Location = new System.Drawing.Point(21, 101);
            this.pwdLabel.Name = "pwdLabel";
            this.pwdLabel.Size = new System.Drawing.Size(62, 13);
            this.pwdLabel.TabIndex = 3;
            this.pwdLabel.Text = "Password";
            // 
            // emailLabel
            // 
            this.emailLabel.AutoSize = true;
            this.emailLabel.Location = new System.Drawing.Point(21, 68);
            this.emailLabel.Name = "emailLabel";
            this.emailLabel.Size = new System.Drawing.Size(108, 13);
            this.emailLabel.TabIndex = 2;
            this.emailLabel.Text = "Email Address";
            // 
            // validateStatus
            // 
            this.validateStatus.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.validateStatus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.validateStatus.Location = new System.Drawing.Point(151, 187);
            this.validateStatus.Name = "validateStatus";
            this.validateStatus.Size = new System.Drawing.Size(151, 32);
            this.validateStatus.TabIndex = 0;
            this.validateStatus.Text = "Validate Account";
            this.validateStatus.UseVisualStyleBackColor = true;
            this.validateStatus.Click += new System.EventHandler(this.btnImport);
            // 
            // gbDateSelection
            // 
            this.gbDateSelection.Controls.Add(this.coptionsGroup);
            this.gbDateSelection.Controls.Add(this.btnConvert);
            this.gbDateSelection.Location = new System.Drawing.Point(245, 354);
            this.gbDateSelection.Name = "gbDateSelection";
            this.gbDateSelection.Size = new System.Drawing.Size(491, 162);
            this.gbDateSelection.TabIndex = 1;
            this.gbDateSelection.TabStop = false;
            this.gbDateSelection.Text = "Conversion Options";
            // 
            // coptionsGroup
            // 
            this.coptionsGroup.Controls.Add(this.dateFilter);
            this.coptionsGroup.Controls.Add(this.endDateLabel);
            this.coptionsGroup.Controls.Add(this.startDateLabel);
            this.coptionsGroup.Controls.Add(this.dateEnd);
            this.coptionsGroup.Controls.Add(this.dateStart);
            this.coptionsGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.coptionsGroup.Location = new System.Drawing.Point(12, 31);
            this.coptionsGroup.Name = "coptionsGroup";
            this.coptionsGroup.Size = new System.Drawing.Size(468, 86);
            this.coptionsGroup.TabIndex = 30;
            this.coptionsGroup.TabStop = false;
            // 
            // dateFilter
            // 
            this.dateFilter.AutoSize = true;
            this.dateFilter.Location = new System.Drawing.Point(7, 0);
            this.dateFilter.Name = "dateFilter";
            this.dateFilter.Size = new System.Drawing.Size(108, 17);
            this.dateFilter.TabIndex = 4;
            this.dateFilter.Text = "Date Range Filter";
            this.dateFilter.UseVisualStyleBackColor = true;
            // 
            // endDateLabel
            // 
            this.endDateLabel.AutoSize = true;
            this.endDateLabel.Location = new System.Drawing.Point(18, 60);
            this.endDateLabel.Name = "endDateLabel";
            this.endDateLabel.Size = new System.Drawing.Size(52, 13);
            this.endDateLabel.TabIndex = 3;
            this.endDateLabel.Text = "End Date";
            // 
            // startDateLabel
            // 
            this.startDateLabel.AutoSize = true;
            this.startDateLabel.Location = new System.Drawing.Point(19, 33);
            this.startDateLabel.Name = "startDateLabel";
            this.startDateLabel.Size = new System.Drawing.Size(55, 13);
            this.startDateLabel.TabIndex = 2;
            this.startDateLabel.Text = "Start Date";
            // 
            // dateEnd
            // 
            this.dateEnd.Location = new System.Drawing.Point(76, 56);
            this.dateEnd.Name = "dateEnd";
            this.dateEnd.Size = new System.Drawing.Size(379, 20);
            this.dateEnd.TabIndex = 1;
            // 
            // dateStart
            // 
            this.dateStart.Location = new System.Drawing.Point(76, 29);
            this.dateStart.Name = "dateStart";
            this.dateStart.Size = new System.Drawing.Size(379, 20);
            this.dateStart.TabIndex = 0;
            // 
            // btnConvert
            // 
            this.btnConvert.BackColor = System.Drawing.Color.Gray;
            this.btnConvert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnConvert.ForeColor = System.Drawing.Color.White;
            this.btnConvert.Location = new System.Drawing.Point(88, 124);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(173, 32);
            this.btnConvert.TabIndex = 2;
            this.btnConvert.Text = "Start Migration";
            this.btnConvert.UseVisualStyleBackColor = false;
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // gbFolders
            // 
            this.gbFolders.Controls.Add(this.tvFolders);
            this.gbFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbFolders.Location = new System.Drawing.Point(6, 10);
            this.gbFolders.Name = "gbFolders";
            this.gbFolders.Size = new System.Drawing.Size(226, 564);
            this.gbFolders.TabIndex = 2;
            this.gbFolders.TabStop = false;
            this.gbFolders.Text = "Folders";
            // 
            // tvFolders
            // 
            this.tvFolders.CheckBoxes = true;
            this.tvFolders.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvFolders.FullRowSelect = true;
            this.tvFolders.HideSelection = false;
            this.tvFolders.ImageIndex = 0;
            this.tvFolders.ImageList = this.gmailRecovery;
            this.tvFolders.Location = new System.Drawing.Point(3, 16);
            this.tvFolders.Name = "tvFolders";
            this.tvFolders.SelectedImageIndex = 0;
            this.tvFolders.Size = new System.Drawing.Size(220, 545);
            this.tvFolders.TabIndex = 21;
            this.tvFolders.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvFolders_AfterCheck);
            // 
            // gmailRecovery
            // 
            this.gmailRecovery.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("gmailRecovery.ImageStream")));
            for (int i = this.gmailRecovery.Images.Count; i < 11; i++) this.gmailRecovery.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.gmailRecovery.TransparentColor = System.Drawing.Color.Transparent;
            this.gmailRecovery.Images.SetKeyName(0, "root.png");
            this.gmailRecovery.Images.SetKeyName(1, "task.png");
            this.gmailRecovery.Images.SetKeyName(2, "mail.png");
            this.gmailRecovery.Images.SetKeyName(3, "inbox.png");
            this.gmailRecovery.Images.SetKeyName(4, "outbox.png");
            this.gmailRecovery.Images.SetKeyName(5, "server.png");
            this.gmailRecovery.Images.SetKeyName(6, "tasks.png");
            this.gmailRecovery.Images.SetKeyName(7, "junk.png");
            this.gmailRecovery.Images.SetKeyName(8, "calendar.png");
            this.gmailRecovery.Images.SetKeyName(9, "drafts.png");
            this.gmailRecovery.Images.SetKeyName(10, "folder.png");
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.statusLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.statusLabel.Location = new System.Drawing.Point(490, 94);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(90, 13);
            this.statusLabel.TabIndex = 3;
            this.statusLabel.Text = "Account Status:";
            // 
            // lblValidity
            // 
            this.lblValidity.AutoSize = true;
            this.lblValidity.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblValidity.ForeColor = System.Drawing.Color.Green;
            this.lblValidity.Location = new System.Drawing.Point(586, 94);
            this.lblValidity.Name = "lblValidity";
            this.lblValidity.Size = new System.Drawing.Size(92, 13);
            this.lblValidity.TabIndex = 4;
            this.lblValidity.Text = "Authentication Error";
            // 
            // migrationpanel
            // 
            this.migrationpanel.Controls.Add(this.convertLoadingStart);
            this.migrationpanel.Controls.Add(this.btnCancel);
            this.migrationpanel.Controls.Add(this.lblProcesstext);
            this.migrationpanel.Controls.Add(this.pbArchivePath);
            this.migrationpanel.Location = new System.Drawing.Point(245, 527);
            this.migrationpanel.Name = "migrationpanel";
            this.migrationpanel.Size = new System.Drawing.Size(490, 119);
            this.migrationpanel.TabIndex = 5;
            this.migrationpanel.TabStop = false;
            this.migrationpanel.Text = "Migration Status";
            // 
            // convertLoadingStart
            // 
            this.convertLoadingStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.convertLoadingStart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.convertLoadingStart.Controls.Add(this.convertLoader);
            this.convertLoadingStart.Controls.Add(this.convertingLabel);
            this.convertLoadingStart.Location = new System.Drawing.Point(232, 78);
            this.convertLoadingStart.Name = "convertLoadingStart";
            this.convertLoadingStart.Size = new System.Drawing.Size(246, 31);
            this.convertLoadingStart.TabIndex = 23;
            this.convertLoadingStart.Visible = false;
            // 
            // convertLoader
            // 
            this.convertLoader.Active = false;
            this.convertLoader.BackColor = System.Drawing.Color.Transparent;
            this.convertLoader.Color = System.Drawing.Color.DarkGray;
            this.convertLoader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.convertLoader.InnerCircleRadius = 5;
            this.convertLoader.Location = new System.Drawing.Point(0, 3);
            this.convertLoader.Name = "convertLoader";
            this.convertLoader.NumberSpoke = 12;
            this.convertLoader.OuterCircleRadius = 11;
            this.convertLoader.RotationSpeed = 80;
            this.convertLoader.Size = new System.Drawing.Size(37, 24);
            this.convertLoader.SpokeThickness = 2;
            this.convertLoader.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.MacOSX;
            this.convertLoader.TabIndex = 15;
            this.convertLoader.Text = "convertLoader";
            // 
            // convertingLabel
            // 
            this.convertingLabel.AutoSize = true;
            this.convertingLabel.Location = new System.Drawing.Point(43, 8);
            this.convertingLabel.Name = "convertingLabel";
            this.convertingLabel.Size = new System.Drawing.Size(157, 13);
            this.convertingLabel.TabIndex = 0;
            this.convertingLabel.Text = "Converting, please wait...";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.DarkGray;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Location = new System.Drawing.Point(101, 78);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 31);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // lblProcesstext
            // 
            this.lblProcesstext.AutoSize = true;
            this.lblProcesstext.Location = new System.Drawing.Point(16, 33);
            this.lblProcesstext.Name = "lblProcesstext";
            this.lblProcesstext.Size = new System.Drawing.Size(52, 13);
            this.lblProcesstext.TabIndex = 1;
            this.lblProcesstext.Text = "Status...";
            // 
            // pbArchivePath
            // 
            this.pbArchivePath.Location = new System.Drawing.Point(19, 61);
            this.pbArchivePath.Name = "pbArchivePath";
            this.pbArchivePath.Size = new System.Drawing.Size(461, 10);
            this.pbArchivePath.TabIndex = 0;
            // 
            // outlookBanner
            // 
            this.outlookBanner.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.outlookBanner.Dock = System.Windows.Forms.DockStyle.Top;
            this.outlookBanner.Image = ((System.Drawing.Image)(resources.GetObject("outlookBanner.Image")));
            this.outlookBanner.Location = new System.Drawing.Point(0, 0);
            this.outlookBanner.Name = "outlookBanner";
            this.outlookBanner.Size = new System.Drawing.Size(757, 73);
            this.outlookBanner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.outlookBanner.TabIndex = 6;
            this.outlookBanner.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.gbFolders);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 73);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(6, 10, 6, 10);
            this.panel1.Size = new System.Drawing.Size(238, 584);
            this.panel1.TabIndex = 7;
            // 
            // GMailMigration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(757, 657);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.outlookBanner);
            this.Controls.Add(this.migrationpanel);
            this.Controls.Add(this.lblValidity);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.gbDateSelection);
            this.Controls.Add(this.GMailpanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GMailMigration";
            this.Text = "IMAP Migration";
            this.Load += new System.EventHandler(this.initForm);
            this.GMailpanel.ResumeLayout(false);
            this.GMailpanel.PerformLayout();
            this.gbDateSelection.ResumeLayout(false);
            this.coptionsGroup.ResumeLayout(false);
            this.coptionsGroup.PerformLayout();
            this.gbFolders.ResumeLayout(false);
            this.migrationpanel.ResumeLayout(false);
            this.migrationpanel.PerformLayout();
            this.convertLoadingStart.ResumeLayout(false);
            this.convertLoadingStart.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.outlookBanner)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Carries the folder name into IsFolderSelected's Invoke delegate and carries the match
        /// result back out.
        /// </summary>
        private class FolderSelection
        {
            /// <summary>
            /// Starts false and becomes true only when a checked node's FullPath equals FolderName.
            /// </summary>
            public bool Status;

            public GMailMigration FormMigration;

            public string FolderName;
        }
        #endregion
    }
}
