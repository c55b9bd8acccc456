/*
 * Imports the folders and items of each source into folders of an Exchange mailbox through EWS. A
 * source is either an OLM archive, read through an OlmConverter, or a set of IMAP folders, read
 * through that source's own ImapClient. The caller fills the public properties first. Load then
 * maps each source to a mailbox and builds a checkable folder tree, and the migration list lets
 * the user change that mapping in a Mapping dialog. Start Migration runs MigrationStart on a
 * BackgroundWorker; StartingMigrator walks every source, CreateSubFolder resolves each target
 * folder, and storeItemAsMail routes every item by message class to a store method. These share
 * the current mailbox, the FolderFor*Type targets, cancel_loop and notMigrated, and every control
 * change from the worker goes through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using SevenZip;
using MRG.Controls.UI;
using Microsoft.Exchange.WebServices.Data;
using Aspose.Email.Mapi;
using Aspose.Email.Clients.Imap;

namespace SyreNor
{
	/// <summary>
	/// All state of an import run lives in fields that both the worker thread and the UI thread
	/// read and write. Ordering between the two threads comes from Invoke, which blocks the worker
	/// until the UI thread has run the delegate. sourceFileListData must be set before the form
	/// loads, because the tree is built from it outside any catch.
	/// </summary>
	public class Office365 : Form
	{
        /// <summary>
        /// Passed to the converter through SetIgnoreMetafile for each OLM source, and read by
        /// GetzipItems when it filters the file names of a folder.
        /// </summary>
        private bool _ignoreMetafile;
        public bool IgnoreMetafile
        {
            get { return _ignoreMetafile; }
            set { _ignoreMetafile = value; }
        }

        private TreeView _treeView;
        public TreeView treeView
        {
            get { return _treeView; }
            set { _treeView = value; }
        }

        /// <summary>
        /// Compared against StringConstants.isFullVersion. Any other value limits each folder to 30
        /// items. For OLM it stops once 30 items have been stored; for IMAP it stops at the 31st
        /// listed message and never fetches a second page.
        /// </summary>
        private string _SoftwareAs;
        public string SoftwareAs
        {
            get { return _SoftwareAs; }
            set { _SoftwareAs = value; }
        }

        /// <summary>
        /// Set once per OLM or IMAP source during the run. It is "Imported From " plus the file
        /// name with ".rar" and ".RAR" removed, or a fixed name when the source uses
        /// isFolderSelectionOption.
        /// </summary>
        private string _DestinationStoreName;
        public string DestinationStoreName
        {
            get { return _DestinationStoreName; }
            set { _DestinationStoreName = value; }
        }

        private string _SourceOLMPath;
        public string SourceOLMPath
        {
            get { return _SourceOLMPath; }
            set { _SourceOLMPath = value; }
        }

        /// <summary>
        /// Scratch reference, overwritten with each source's folder list by TreeView and by the
        /// IMAP branch of StartingMigrator, so it holds the last source handled.
        /// </summary>
        private List<clsFolderList> _FolderList;
        public List<clsFolderList> FolderList
        {
            get { return _FolderList; }
            set { _FolderList = value; }
        }

        private List<OLMFolderInfo> _olmfolderInfo;
        public List<OLMFolderInfo> olmfolderInfo
        {
            get { return _olmfolderInfo; }
            set { _olmfolderInfo = value; }
        }

        private List<OLMFileInfo> _olmfileInfo;
        public List<OLMFileInfo> olmfileInfo
        {
            get { return _olmfileInfo; }
            set { _olmfileInfo = value; }
        }

        private SevenZipExtractor _zipfile;
        public SevenZipExtractor zipfile
        {
            get { return _zipfile; }
            set { _zipfile = value; }
        }

        /// <summary>
        /// Holds one entry per source row. Load fills each entry's Mailbox, TreeView gives it a
        /// root node keyed by FilePath, and the migration list binds the entries as rows.
        /// StartingMigrator walks them in order and writes each Status.
        /// </summary>
        private List<sourceFileList> _sourceFileListData;
        public List<sourceFileList> sourceFileListData
        {
            get { return _sourceFileListData; }
            set { _sourceFileListData = value; }
        }

        /// <summary>
        /// Target folders for the item being stored. StartingMigrator sets the message folder from
        /// CreateSubFolderModified before each source folder is read. CreateSubFolder rebinds the
        /// contact, event and task folders to the mailbox's default Contacts, Calendar and Tasks on
        /// every call. storeItemAsMail chooses among them by message class.
        /// </summary>
        Folder FolderForMessageType = null;
        Folder FolderForContactType = null;
        Folder FolderForEventType = null;
        Folder FolderForTaskType = null;
        Folder FolderForOtherType = null;

        /// <summary>
        /// Supplies pd_title, the caption of the folder-error and completion message boxes.
        /// </summary>
        Product _pd;
        public Product pd
        {
            get { return _pd; }
            set { _pd = value; }
        }

        private string _Plan;
        public string Plan
        {
            get { return _Plan; }
            set { _Plan = value; }
        }
        /// <summary>
        /// The Mapping dialog while it is open, and null otherwise. ColumnMapping opens a dialog
        /// only when this is null, so at most one exists; the dialog's FormClosed handler clears it
        /// again.
        /// </summary>
        Mapping Form1;
        /// <summary>
        /// Set by the Close button. The IMAP loops test it between folders and between messages.
        /// MigrationStart tests it after the run to decide between closing the form and showing the
        /// summary.
        /// </summary>
        bool cancel_loop = false;
        /// <summary>
        /// Cleared at the start of each run, extended by NoteNotMigrated for every item whose save
        /// threw, and appended to the completion message. An empty value means no save failure was
        /// recorded.
        /// </summary>
        string notMigrated = "";
        /// <summary>
        /// The source being migrated in the OLM branch. GetzipItems reads its file list and its
        /// isFolderSelectionOption flag, so it must be set before GetzipItems is called.
        /// </summary>
        sourceFileList currentRunningPrimaryNode;

        /// <summary>
        /// Folder for temporary files. storeConversation writes one .eml per item here,
        /// StartingMigrator deletes a zipOutput subfolder here before extraction, and the converter
        /// receives it through SetTempPath.
        /// </summary>
        private string _tempPath;
        public string tempPath
        {
            get { return _tempPath; }
            set { _tempPath = value; }
        }

        private string re_checknode;
        private string sourceFolder;
        private string sourceMailBox;
        /// <summary>
        /// Created on the first run and kept for later runs. StartingMigrator points it at each OLM
        /// source's folder info and archive before reading that source.
        /// </summary>
        private Converters.OlmConverter olmConverter;
        private Aspose.Email.Storage.Pst.PersonalStorage pstStore;
        private Folder targetFolder;

        /// <summary>
        /// Replaced with each source's own client in the IMAP branch. SelectFolder changes the
        /// folder this client lists and fetches from, so the folders are read strictly one after
        /// another through this single client.
        /// </summary>
        private ImapClient _source_imap_client;
        public ImapClient source_imap_client
        {
            get { return _source_imap_client; }
            set { _source_imap_client = value; }
        }

        /// <summary>
        /// Show Source Username
        /// </summary>
        private string _username;
        /// <summary>
        /// Fallback mailbox: Load assigns it to any source whose name matches no MailBoxList entry.
        /// </summary>
        public string username
        {
            get { return _username; }
            set { _username = value; }
        }

        private string _usertype;
        public string usertype
        {
            get { return _usertype; }
            set { _usertype = value; }
        }

        /// <summary>
        /// Candidate target mailboxes. Load matches sources against them by the part before '@'.
        /// ChangeMappingField and ColumnMapping act only when the list has entries.
        /// </summary>
        private List<string> _MailBoxList;
        public List<string> MailBoxList
        {
            get { return _MailBoxList; }
            set { _MailBoxList = value; }
        }

        private string _FileType;

        /// <summary>
        /// Chooses the StartingMigrator branch: the OLM constant reads archives and the Msg
        /// constant reads IMAP folders. Any other value marks each source running and then
        /// completed without migrating anything.
        /// </summary>
        public string FileType
        {
            get { return _FileType; }
            set { _FileType = value; }
        }

        /// <summary>
        /// Target mailbox of the source being migrated, copied from its Mailbox. When it is empty,
        /// CreateSubFolder binds the folders of the account exservices signs in as. Otherwise it
        /// addresses this mailbox through new Mailbox(value).
        /// </summary>
        private string currentrunning_mailbox = "";
        /// <summary>
        /// Set to the FolderPath of the OLM folder being read, and passed to GetzipItems to pick
        /// that folder's files.
        /// </summary>
        private string currentrunning_folder = "";
        private string currentrunning_folderprefix = "";
        private string currentrunning_mapuser = "";

        /// <summary>
        /// Chooses the status text at load: the ready constant when true, "Connected" when false.
        /// </summary>
        private bool _connecting_thread;
        public bool connecting_thread
        {
            get { return _connecting_thread; }
            set { _connecting_thread = value; }
        }

        /// <summary>
        /// Exchange Service
        /// </summary>
        private ExchangeService _exservices;
        /// <summary>
        /// Client for every target operation, also handed to the Mapping dialog. The Start
        /// Migration button does nothing while it is null.
        /// </summary>
        public ExchangeService exservices
        {
            get { return _exservices; }
            set { _exservices = value; }
        }

        /// <summary>
        /// TreeNodeCollectionList must exist before Load, because TreeView appends every new folder
        /// node to it and nodeChecked searches it.
        /// </summary>
        public Office365()
		{
			InitializeComponent();
            TreeNodeCollectionList = new List<TreeNode>();
            re_checknode = "Office365";
            currentrunning_mailbox = "";
            sourceFolder = "";
            sourceMailBox = "";
            currentrunning_folder = "";
            currentrunning_folderprefix ="";
            currentrunning_mapuser = "";
        }

        /// <summary>
        /// Gives every source without a mailbox one. The file name's part before the first '@' is
        /// compared case-insensitively with the part before '@' of each MailBoxList entry; the
        /// first hit wins, and with no hit the username is used. For example, parts that split out
        /// as "user1" and "User1" match. A file name without '@' is compared whole, and an entry
        /// without '@' matches only an empty name. Load then builds the tree, checks the first root
        /// and fills the list.
        /// </summary>
        private void Office365_Load(object sender, EventArgs e)
        {
            try
            {
                foreach (sourceFileList x in sourceFileListData)
                {
                    if (String.IsNullOrEmpty(x.Mailbox))
                    {
                        // Any exception here skips the rest of the matching for this source and
                        // leaves its Mailbox empty rather than set to username. A null MailBoxList
                        // is one such case.
                        try
                        {
                            bool flag = false;
                            string fileuser = x.FileName;

                            string[] emailsplit = fileuser.Split(new char[] { '@' });
                            if (emailsplit.Count() > 1)
                            {
                                fileuser = emailsplit[0];
                            }
                            foreach (string y in MailBoxList)
                            {
                                try
                                {
                                    string copyusername = "";
                                    string[] copyemailsplit = y.Split(new char[] { '@' });
                                    if (copyemailsplit.Count() > 1)
                                    {
                                        copyusername = copyemailsplit[0];
                                    }
                                    if (fileuser.ToLower() == copyusername.ToLower())
                                    {
                                        flag = true;
                                        x.Mailbox = y;
                                        break;
                                    }
                                }
                                catch { }
                            }
                            if (!flag)
                            {
                                x.Mailbox = username;
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }

            // The File_Converter constant selects the TreeView branch that adds every folder,
            // whatever its type.
            TreeView(SoftwareConstants.Blaze_Apps_File_Converter);
            if (treeView1.Nodes != null && treeView1.Nodes.Count > 0)
            {
                treeView1.ExpandAll();
                // Setting Checked on the first root raises AfterCheck, whose handler checks every
                // descendant. So by default all folders of the first source are selected, and the
                // other roots start unchecked.
                treeView1.SelectedNode = treeView1.Nodes[0];
                treeView1.SelectedNode.Checked = true;
            }
            if (connecting_thread)
            {
                lblstatus.Text = SoftwareConstants.Blaze_Apps_Others_String_Ready;
            }
            else
            {
                lblstatus.Text = "Connected";
            }
            // The columns read FilePath, Mailbox and Status from these objects by AspectName.
            // Later changes to them appear once RefreshObject is called for the row.
            migrationList.AddObjects(sourceFileListData);
        }

        private void cancelbutton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Picks an imageList1 index from a path segment name r and a folder type string. The first
        /// matching branch wins. For example, a segment named "Inbox" gets 5 whatever its type,
        /// because only name tests come before that branch. An unmatched name with an empty type
        /// falls through to 10. A null type becomes "", so the Contains calls cannot throw.
        /// </summary>
        private int imagefolder_type(string r, string folderType)
        {
            if (folderType == null)
            {
                folderType = "";
            }
            int k = 0;
			// A segment equal to the application's ProductName gets image 0.
			if (r == this.ProductName)
            {
                k = 0;
			}
			else if (r == SoftwareConstants.Blaze_Apps_TreeOLM_ArchiveFolders_Txt || r == SoftwareConstants.Blaze_Apps_TreeOLM_Archive)
            {
                k = 3;
            }
			else if (r == SoftwareConstants.Blaze_Apps_TreeOLM_RSS || r == SoftwareConstants.Blaze_Apps_TreeOLM_RSSFeeds)
            {
                k = 10;
            }
			else if (r == SoftwareConstants.Blaze_Apps_TreeOLM_Drafts)
            {
                k = 9;
            }
            else if (r == SoftwareConstants.Blaze_Apps_TreeOLM_Templates)
            {
                k = 7;
            }
			else if (r == "Inbox")
            {
                k = 5;
            }
			else if (r == SoftwareConstants.Blaze_Apps_TreeOLM_QuickSteps)
            {
                k = 10;
            }
			else if (r == SoftwareConstants.Blaze_Apps_TreeOLM_Sent)
            {
                k = 4;
            }
			else if (r == SoftwareConstants.Blaze_Apps_Outlook_Folder_Contacts_String || folderType.Contains(SoftwareConstants.Blaze_Apps_MessageClass_Task) || folderType.Contains(SoftwareConstants.Blaze_Apps_MessageClass_Note_MsTNy_NoAs))
            {
                k = 2;
            }
			else if (r == SoftwareConstants.Blaze_Apps_TreeOLM_Calendar || folderType.Contains(SoftwareConstants.Blaze_Apps_Others_String_Activity) || folderType.Contains(SoftwareConstants.Blaze_Apps_Others_String_ActivityTy_NoAs))
            {
                k = 1;
            }
            else if (r == SoftwareConstants.Blaze_Apps_TreeOLM_Journal || folderType.Contains(SoftwareConstants.Blaze_Apps_Others_String_Journal) || folderType.Contains(SoftwareConstants.Blaze_Apps_Others_String_Mail))
            {
                k = 8;
            }
			else if (r == SoftwareConstants.Blaze_Apps_TreeOLM_Notes || folderType.Contains(SoftwareConstants.Blaze_Apps_TreeOLM_Active) || folderType.Contains(SoftwareConstants.Blaze_Apps_TreeOLM_SuggestedContacts))
            {
                k = 6;
            }
            else if (r == SoftwareConstants.Blaze_Apps_File_Converter)
            {
                k = 10;
            }
            else if (r == SoftwareConstants.Blaze_Apps_TreeOLM_ConversationHistory || r == SoftwareConstants.Blaze_Apps_TreeOLM_SyncIssues || r == SoftwareConstants.Blaze_Apps_TreeOLM_RecoverableItems || folderType.Contains(SoftwareConstants.Blaze_Apps_Others_String_Unknown) || folderType.Contains(SoftwareConstants.Blaze_Apps_Others_String_Disk))
            {
                k = 9;
            }
			else if (r == SoftwareConstants.Blaze_Apps_TreeOLM_Junk)
            {
                k = 10;
            }
			else if (r == SoftwareConstants.Blaze_Apps_TreeOLM_SearchFolders)
            {
                k = 10;
            }
			else if (r == SoftwareConstants.Blaze_Apps_Status_Migration_Completed)
            {
                k = 10;
            }
            else
            {
                k = 10;
            }
            return k;
        }

        /// <summary>
        /// Rebuilds treeView1 with one root per source, keyed and labelled by its FilePath. Under
        /// each root it adds one node per path segment of each folder, reusing nodes that already
        /// exist. foldersType selects a filter: the File_Converter constant keeps every folder, and
        /// the other values keep only folders whose lowercased type contains a particular constant.
        /// Every node added is also appended to TreeNodeCollectionList, where nodeChecked later
        /// finds it by FullPath.
        /// </summary>
        private void TreeView(string foldersType)
        {
            treeView1.Nodes.Clear();
            // Folder paths are split on backslash only, so a FullPath written with '/' stays a
            // single segment.
            char re_split_char = '\\';
            foreach (sourceFileList s in sourceFileListData)
            {
                FolderList = s.FolderList;
				TreeNode Root = treeView1.Nodes.Add(s.FilePath, s.FilePath, 10, 10);
                foreach (clsFolderList fd in FolderList)
                {
					if (foldersType == SoftwareConstants.Blaze_Apps_File_Converter)
                    {
                        string keyResult = "";
                        TreeNode ChileNode = null;
                        string l = fd.FullPath;
                        if (l != null)
                        {
                            // Removes every occurrence of the source path, which leaves the folder
                            // path relative to the file. For example, FilePath C:\a.olm and
                            // FullPath C:\a.olm\Inbox\Sub give \Inbox\Sub, whose segments are "",
                            // "Inbox" and "Sub".
                            l = l.Replace(s.FilePath, "");
                            string[] re_findpath = l.Split(re_split_char);
                            foreach (string str in re_findpath)
                            {
                                // Empty segments, which come from leading, trailing or doubled
                                // separators, add neither a node nor a key part.
                                if (str != "")
                                {
                                    // The key is the cumulative path with a trailing separator:
                                    // "Inbox\" and then "Inbox\Sub\". Two folders with the same
                                    // name under different parents therefore get different keys.
                                    keyResult += str + re_split_char.ToString();
                                    int ifimage = imagefolder_type(str, fd.type);
                                    // Find searches this root's whole subtree. A path seen again
                                    // through another folder's FullPath therefore reuses its node
                                    // instead of adding a duplicate. Other roots are not searched,
                                    // so each source gets its own nodes.
                                    TreeNode[] re_exitNode = Root.Nodes.Find(keyResult, true);
                                    if (re_exitNode.Length == 0)
                                    {
                                        // ChileNode is null only for the first non-empty segment,
                                        // whose node hangs under the root. Each later segment
                                        // hangs under the node of the segment before it, whether
                                        // that node was just added or found.
                                        if (ChileNode == null)
                                        {
                                            ChileNode = Root.Nodes.Add(keyResult, str, ifimage, ifimage);
                                        }
                                        else
                                        {
                                            ChileNode = ChileNode.Nodes.Add(keyResult, str, ifimage, ifimage);
                                        }
                                        TreeNodeCollectionList.Add(ChileNode);
                                    }
                                    else
                                    {
                                        ChileNode = re_exitNode[0];
                                    }
                                    ChileNode.Expand();
                                }
                            }
                        }
                    }
                    else if (foldersType == SoftwareConstants.Blaze_Apps_TreeOLM_Contacts)
                    {
                        string keyResult = "";
                        TreeNode ChileNode = null;
                        string l = fd.FullPath;
                        // Same walk as above, limited to folders whose lowercased type contains
                        // the Contacts constant. A null fd.type throws out of this method.
                        if (l != null && fd.type.ToLower().Contains(SoftwareConstants.Blaze_Apps_TreeOLM_Contacts))
                        {
                            l = l.Replace(s.FilePath, "");
                            string[] re_findpath = l.Split(re_split_char);
                            foreach (string str in re_findpath)
                            {
                                if (str != "")
                                {
                                    keyResult += str + re_split_char.ToString();
                                    int ifimage = imagefolder_type(str, fd.type);
                                    TreeNode[] re_exitNode = Root.Nodes.Find(keyResult, true);
                                    if (re_exitNode.Length == 0)
                                    {
                                        if (ChileNode == null)
                                        {
                                            ChileNode = Root.Nodes.Add(keyResult, str, ifimage, ifimage);
                                        }
                                        else
                                        {
                                            ChileNode = ChileNode.Nodes.Add(keyResult, str, ifimage, ifimage);
                                        }
                                        TreeNodeCollectionList.Add(ChileNode);
                                    }
                                    else
                                    {
                                        ChileNode = re_exitNode[0];
                                    }
                                    ChileNode.Expand();
                                }
                            }
                        }
                    }
                    else if (foldersType == "folder")
                    {
                        string keyResult = "";
                        TreeNode ChileNode = null;
                        string l = fd.FullPath;
                        // Same walk, chosen by the literal "folder", limited to folders whose
                        // lowercased type contains the Calender constant.
                        if (l != null && fd.type.ToLower().Contains(SoftwareConstants.Blaze_Apps_TreeOLM_Calender))
                        {
                            l = l.Replace(s.FilePath, "");
                            string[] re_findpath = l.Split(re_split_char);
                            foreach (string str in re_findpath)
                            {
                                if (str != "")
                                {
                                    keyResult += str + re_split_char.ToString();
                                    int ifimage = imagefolder_type(str, fd.type);
                                    TreeNode[] re_exitNode = Root.Nodes.Find(keyResult, true);
                                    if (re_exitNode.Length == 0)
                                    {
                                        if (ChileNode == null)
                                        {
                                            ChileNode = Root.Nodes.Add(keyResult, str, ifimage, ifimage);
                                        }
                                        else
                                        {
                                            ChileNode = ChileNode.Nodes.Add(keyResult, str, ifimage, ifimage);
                                        }
                                        TreeNodeCollectionList.Add(ChileNode);
                                    }
                                    else
                                    {
                                        ChileNode = re_exitNode[0];
                                    }
                                    ChileNode.Expand();
                                }
                            }
                        }
                    }
                    else if (foldersType == SoftwareConstants.Blaze_Apps_TreeOLM_Mail)
                    {
                        string keyResult = "";
                        TreeNode ChileNode = null;
                        string l = fd.FullPath;
                        // Same walk, chosen by the Mail constant, limited to folders whose
                        // lowercased type contains the Inbox constant.
                        if (l != null && fd.type.ToLower().Contains(SoftwareConstants.Blaze_Apps_TreeOLM_Inbox))
                        {
                            l = l.Replace(s.FilePath, "");
                            string[] re_findpath = l.Split(re_split_char);
                            foreach (string str in re_findpath)
                            {
                                if (str != "")
                                {
                                    keyResult += str + re_split_char.ToString();
                                    int ifimage = imagefolder_type(str, fd.type);
                                    TreeNode[] re_exitNode = Root.Nodes.Find(keyResult, true);
                                    if (re_exitNode.Length == 0)
                                    {
                                        if (ChileNode == null)
                                        {
                                            ChileNode = Root.Nodes.Add(keyResult, str, ifimage, ifimage);
                                        }
                                        else
                                        {
                                            ChileNode = ChileNode.Nodes.Add(keyResult, str, ifimage, ifimage);
                                        }
                                        TreeNodeCollectionList.Add(ChileNode);
                                    }
                                    else
                                    {
                                        ChileNode = re_exitNode[0];
                                    }
                                    ChileNode.Expand();
                                }
                            }
                        }
                    }
                    else if (foldersType == SoftwareConstants.Blaze_Apps_TreeOLM_Task)
                    {
                        string keyResult = "";
                        TreeNode ChileNode = null;
                        string l = fd.FullPath;
                        // Same walk, limited to folders whose lowercased type contains the Task
                        // constant.
                        if (l != null && fd.type.ToLower().Contains(SoftwareConstants.Blaze_Apps_TreeOLM_Task))
                        {
                            l = l.Replace(s.FilePath, "");
                            string[] re_findpath = l.Split(re_split_char);
                            foreach (string str in re_findpath)
                            {
                                if (str != "")
                                {
                                    keyResult += str + re_split_char.ToString();
                                    int ifimage = imagefolder_type(str, fd.type);
                                    TreeNode[] re_exitNode = Root.Nodes.Find(keyResult, true);
                                    if (re_exitNode.Length == 0)
                                    {
                                        if (ChileNode == null)
                                        {
                                            ChileNode = Root.Nodes.Add(keyResult, str, ifimage, ifimage);
                                        }
                                        else
                                        {
                                            ChileNode = ChileNode.Nodes.Add(keyResult, str, ifimage, ifimage);
                                        }
                                        TreeNodeCollectionList.Add(ChileNode);
                                    }
                                    else
                                    {
                                        ChileNode = re_exitNode[0];
                                    }
                                    ChileNode.Expand();
                                }
                            }
                        }
                    }
                    else if (foldersType == SoftwareConstants.Blaze_Apps_TreeOLM_Social)
                    {
                        string keyResult = "";
                        TreeNode ChileNode = null;
                        string l = fd.FullPath;
                        // Same walk, limited to folders whose lowercased type contains the Social
                        // constant.
                        if (l != null && fd.type.ToLower().Contains(SoftwareConstants.Blaze_Apps_TreeOLM_Social))
                        {
                            l = l.Replace(s.FilePath, "");
                            string[] re_findpath = l.Split(re_split_char);
                            foreach (string str in re_findpath)
                            {
                                if (str != "")
                                {
                                    keyResult += str + re_split_char.ToString();
                                    int ifimage = imagefolder_type(str, fd.type);
                                    TreeNode[] re_exitNode = Root.Nodes.Find(keyResult, true);
                                    if (re_exitNode.Length == 0)
                                    {
                                        if (ChileNode == null)
                                        {
                                            ChileNode = Root.Nodes.Add(keyResult, str, ifimage, ifimage);
                                        }
                                        else
                                        {
                                            ChileNode = ChileNode.Nodes.Add(keyResult, str, ifimage, ifimage);
                                        }
                                        TreeNodeCollectionList.Add(ChileNode);
                                    }
                                    else
                                    {
                                        ChileNode = re_exitNode[0];
                                    }
                                    ChileNode.Expand();
                                }
                            }
                        }
                    }
                }
            }
            // A single expand at the end opens every level, including nodes that gained children
            // after their own Expand call.
            treeView1.ExpandAll();
        }

        /// <summary>
        /// Runs MigrationStart on a pool thread, using a new BackgroundWorker for each click. No
        /// completion handler is attached, so MigrationStart restores the UI and reports by itself.
        /// While exservices is null the click does nothing.
        /// </summary>
        private void btn_mapping_Click(object sender, EventArgs e)
        {
            if (exservices != null)
            {
                try
                {
                    BackgroundWorker bg = new BackgroundWorker();
                    bg.DoWork += new DoWorkEventHandler(MigrationStart);
                    bg.RunWorkerAsync();
                }
                catch (Exception)
                {
                }
            }
        }

        private void cancelbutton1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Returns the Checked state of the first node in TreeNodeCollectionList whose FullPath
        /// equals Path, or false when none matches. The IMAP branch uses it to tie each folder's
        /// own TreeNode to this form's tree by path text alone. Both trees must therefore produce
        /// identical FullPath strings, root text included.
        /// </summary>
        private bool nodeChecked(string Path)
        {
            bool result = false;
            foreach (TreeNode t in TreeNodeCollectionList)
            {
                if (t.FullPath == Path)
                {
                    if (t.Checked)
                    {
                        result = true;
                        break;
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sets every descendant of treeNode to nodeChecked, depth first. Every path returns false,
        /// so the loop never stops early and each child is visited. Each assignment also raises
        /// AfterCheck for that child, and the handler repeats the walk below it; the end state is
        /// the same.
        /// </summary>
        private bool CheckAllChildNodes(TreeNode treeNode, bool nodeChecked)
        {
            if (treeNode.Nodes.Count == 0)
            {
                return false;
            }
            else
            {
                foreach (TreeNode node in treeNode.Nodes)
                {
                    node.Checked = nodeChecked;
                    if (CheckAllChildNodes(node, nodeChecked))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores an item with its full MIME content. The MapiMessage is written as EML to a
        /// uniquely numbered file in tempPath, read back into the MimeContent of a new
        /// EmailMessage, given two MAPI extended properties and saved to NewFolderid.
        /// </summary>
        private void storeConversation(FolderId NewFolderid, Aspose.Email.Mapi.MapiMessage mci)
        {
            try
            {
                // GetFormNumber gives each item its own file name. tempPath must name an existing
                // folder; otherwise Save throws here, and the outer catch drops the item without a
                // note.
                string tempMailFile = tempPath + "\\" + GetFormNumber() + ".eml";
                mci.Save(tempMailFile, Aspose.Email.SaveOptions.DefaultEml);
                EmailMessage message = new EmailMessage(exservices);
                ExtendedPropertyDefinition ArrivalDateProperty;
                using (FileStream tmp = new FileStream(tempMailFile, FileMode.Open, FileAccess.Read))
                {
                    // Reads until the whole length is in or Read returns 0. A short read only
                    // advances the offset, and the break stops the loop if the file ends early,
                    // leaving the remaining bytes zero.
                    byte[] fileContent = new byte[tmp.Length];
                    int bytesToRead = (int)tmp.Length;
                    int bufferOffset = 0;

                    while (bytesToRead > 0)
                    {
                        int bytesRead = tmp.Read(fileContent, bufferOffset, bytesToRead);

                        if (bytesRead == 0) break;

                        bufferOffset += bytesRead;
                        bytesToRead -= bytesRead;
                    }

                    // The first argument is the character set name EWS receives along with the
                    // bytes.
                    message.MimeContent = new MimeContent(SoftwareConstants.Blaze_Apps_Encoding, fileContent);
                    tmp.Close();
                }

                // Both properties are set by numeric tag: the SystemTime one takes the source's
                // DeliveryTime, and the Integer one is set to 1.
                ArrivalDateProperty = new ExtendedPropertyDefinition(0x0E07, Microsoft.Exchange.WebServices.Data.MapiPropertyType.Integer);
                message.SetExtendedProperty(new ExtendedPropertyDefinition(0x0E06, Microsoft.Exchange.WebServices.Data.MapiPropertyType.SystemTime), mci.DeliveryTime);
                message.SetExtendedProperty(ArrivalDateProperty, 1);

                try
                {
                    // The temp file is deleted only after a successful save. After a failure it
                    // stays in tempPath, and the subject and the reason go to notMigrated.
                    message.Save(NewFolderid);
                    File.Delete(tempMailFile);
                }
                catch (Exception ex)
                {
                    NoteNotMigrated(mci.Subject, ex);
                }
                message = null;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Folds a new GUID into 32 bits by XOR-ing its four 4-byte words, and returns the result
        /// in decimal with no grouping. Words 1, 2, 4 and 8 give 15, returned as "15". Results
        /// range from 0 to 4294967295, so the string has at most ten digits.
        /// </summary>
        public string GetFormNumber()
        {
            byte[] buffer = Guid.NewGuid().ToByteArray();
            UInt32 i = BitConverter.ToUInt32(buffer, 0) ^ BitConverter.ToUInt32(buffer, 4) ^ BitConverter.ToUInt32(buffer, 8) ^ BitConverter.ToUInt32(buffer, 12);
            return i.ToString("0");
        }

        /// <summary>
        /// Routes one item by message class to a store method and a target folder. Nothing is
        /// stored while FolderForMessageType is null, which happens when CreateSubFolder returned
        /// null for the folder.
        /// </summary>
        private void storeItemAsMail(string MessageClass, Aspose.Email.Mapi.MapiMessage mci)
        {
            try
            {
                if (FolderForMessageType != null)
                {
                    try
                    {
                        // An empty class is stored the same way as the Note constant: as full MIME
                        // content in the message folder.
                        if (MessageClass == SoftwareConstants.Blaze_Apps_MessageClass_Note || MessageClass == "")
                        {
                            storeConversation(FolderForMessageType.Id, mci);
                        }
                        else if (MessageClass == SoftwareConstants.Blaze_Apps_MessageClass_Task || MessageClass == SoftwareConstants.Blaze_Apps_MessageClass_Note_MsTNy_NoAs)
                        {
                            // The converted item is cast to MapiContact. If it is some other type,
                            // the cast throws and the catch below drops the item without a note.
                            Aspose.Email.Mapi.MapiContact cnt1 = (Aspose.Email.Mapi.MapiContact)mci.ToMapiMessageItem();
                            if (cnt1 != null)
                            {
                                // Goes to the FolderForContactType bound by CreateSubFolder for
                                // this mailbox, not to the message folder.
                                storeContact(FolderForContactType.Id, cnt1);
                            }
                        }
                        else if (MessageClass == SoftwareConstants.Blaze_Apps_Others_String_Activity || MessageClass == SoftwareConstants.Blaze_Apps_Others_String_ActivityTy_NoAs)
                        {
                            // Items of these classes go to the default calendar held in
                            // FolderForEventType.
                            storeAppointment(FolderForEventType.Id, mci);
                        }
                        else if (MessageClass == SoftwareConstants.Blaze_Apps_Others_String_Unknown || MessageClass == SoftwareConstants.Blaze_Apps_Others_String_Disk)
                        {
                            // Items of these classes go to the default task folder held in
                            // FolderForTaskType.
                            storeTask(FolderForTaskType.Id, mci);
                        }
                        else if (MessageClass == SoftwareConstants.Blaze_Apps_Others_String_Journal || MessageClass == SoftwareConstants.Blaze_Apps_Others_String_Mail)
                        {
                            // storeMail keeps only the subject and a plain text body, unlike
                            // storeConversation, which keeps the full MIME content.
                            storeMail(FolderForMessageType.Id, mci);
                        }
                        else
                        {
                            // Any class not listed above is stored with full MIME content, like a
                            // note.
                            storeConversation(FolderForMessageType.Id, mci);
                        }

                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Builds an EWS Contact by copying each non-empty field of the MapiContact, then saves it
        /// to NewFolderid. The copying is split across several try blocks. A failure in one group,
        /// such as a null sub-object, skips only the rest of that group, and the save still runs
        /// with whatever was copied.
        /// </summary>
        private void storeContact(FolderId NewFolderid, Aspose.Email.Mapi.MapiContact mci)
        {
            try
            {
                Contact contact1 = new Contact(exservices);
                Aspose.Email.Mapi.MapiContact con1 = new Aspose.Email.Mapi.MapiContact();
                PhysicalAddressEntry Home = new PhysicalAddressEntry();
                PhysicalAddressEntry Work = new PhysicalAddressEntry();
                PhysicalAddressEntry Other = new PhysicalAddressEntry();
                EmailAddress Email1 = new EmailAddress();
                EmailAddress Email2 = new EmailAddress();
                EmailAddress Email3 = new EmailAddress();

                con1 = mci;
                string str13 = con1.NameInfo.DisplayName;
                if (!string.IsNullOrEmpty(str13))
                {
                    try
                    {
                        contact1.DisplayName = str13;
                    }
                    catch { }
                }

                try
                {
                    contact1.GivenName = con1.NameInfo.GivenName;
                    contact1.MiddleName = con1.NameInfo.MiddleName;
                    contact1.Surname = con1.NameInfo.Surname;
                    // The saved contact files as "Surname, GivenName".
                    contact1.FileAsMapping = Microsoft.Exchange.WebServices.Data.FileAsMapping.SurnameCommaGivenName;
                }
                catch { }
                try
                {
                    string CompanyName = con1.ProfessionalInfo.CompanyName;
                    if (!string.IsNullOrEmpty(CompanyName))
                    {
                        contact1.CompanyName = CompanyName;
                    }

                    string Department = con1.ProfessionalInfo.DepartmentName;
                    if (!string.IsNullOrEmpty(Department))
                    {
                        contact1.Department = Department;
                    }

                    string Manager = con1.ProfessionalInfo.ManagerName;
                    if (!string.IsNullOrEmpty(Manager))
                    {
                        contact1.Manager = Manager;
                    }


                    string OfficeLocation = con1.ProfessionalInfo.OfficeLocation;
                    if (!string.IsNullOrEmpty(OfficeLocation))
                    {
                        contact1.OfficeLocation = OfficeLocation;
                    }


                    string Profession = con1.ProfessionalInfo.Profession;
                    if (!string.IsNullOrEmpty(Profession))
                    {
                        contact1.Profession = Profession;
                    }

                    string Title = con1.ProfessionalInfo.Title;
                    if (!string.IsNullOrEmpty(Title))
                    {
                        contact1.JobTitle = Title;
                    }

                    string Assistant = con1.ProfessionalInfo.Assistant;
                    if (!string.IsNullOrEmpty(Assistant))
                    {
                        contact1.AssistantName = Assistant;
                    }

                    string PersonalHomePage = con1.PersonalInfo.PersonalHomePage;
                    if (string.IsNullOrEmpty(PersonalHomePage))
                    { }

                    string BusinessHomePage = con1.PersonalInfo.BusinessHomePage;
                    if (!string.IsNullOrEmpty(BusinessHomePage))
                    {
                        contact1.BusinessHomePage = BusinessHomePage;
                    }

                    string SpouseName = con1.PersonalInfo.SpouseName;
                    if (!string.IsNullOrEmpty(SpouseName))
                    {
                        contact1.SpouseName = SpouseName;
                    }

                    //Get Contact's Addresses
                    string HomeAddress = con1.PhysicalAddresses.HomeAddress.Address;
                    // The Address text is stored as Street first, and the Street field below
                    // replaces it when that field is non-empty.
                    if (!string.IsNullOrEmpty(HomeAddress))
                    {
                        Home.Street = HomeAddress;
                    }

                    string HomeCity = con1.PhysicalAddresses.HomeAddress.City;
                    if (!string.IsNullOrEmpty(HomeCity))
                    {
                        Home.City = HomeCity;
                    }


                    string HomeCounty = con1.PhysicalAddresses.HomeAddress.Country;
                    if (!string.IsNullOrEmpty(HomeCounty))
                    {
                        Home.CountryOrRegion = HomeCounty;
                    }

                    string HomeCountryCode = con1.PhysicalAddresses.HomeAddress.CountryCode;
                    if (!string.IsNullOrEmpty(HomeCountryCode))
                    {
                        Home.CountryOrRegion += HomeCountryCode;
                    }


                    string HomePostalCode = con1.PhysicalAddresses.HomeAddress.PostalCode;
                    if (!string.IsNullOrEmpty(HomePostalCode))
                    {
                        Home.PostalCode = HomePostalCode;
                    }

                    string HomePostOfficeBox = con1.PhysicalAddresses.HomeAddress.PostOfficeBox;
                    if (string.IsNullOrEmpty(HomePostOfficeBox))
                    { }


                    string HomeStateOrProvince = con1.PhysicalAddresses.HomeAddress.StateOrProvince;
                    if (!string.IsNullOrEmpty(HomeStateOrProvince))
                    {
                        Home.State = HomeStateOrProvince;
                    }

                    string HomeStreet = con1.PhysicalAddresses.HomeAddress.Street;
                    if (!string.IsNullOrEmpty(HomeStreet))
                    {
                        // Overrides the Address value set above, so Street wins when both are
                        // present.
                        Home.Street = HomeStreet;
                    }

                    string WorkAddress = con1.PhysicalAddresses.WorkAddress.Address;
                    if (!string.IsNullOrEmpty(WorkAddress))
                    {
                        Work.Street = WorkAddress;
                    }

                    string WorkCity = con1.PhysicalAddresses.WorkAddress.City;
                    if (!string.IsNullOrEmpty(WorkCity))
                    {
                        Work.City = WorkCity;
                    }


                    string WorkCounty = con1.PhysicalAddresses.WorkAddress.Country;
                    if (!string.IsNullOrEmpty(WorkCounty))
                    {
                        Work.CountryOrRegion = WorkCounty;
                    }

                    string WorkCountryCode = con1.PhysicalAddresses.WorkAddress.CountryCode;
                    if (string.IsNullOrEmpty(WorkCountryCode))
                    { }

                    string WorkPostalCode = con1.PhysicalAddresses.WorkAddress.PostalCode;
                    if (!string.IsNullOrEmpty(WorkPostalCode))
                    {
                        Work.PostalCode = WorkPostalCode;
                    }

                    string WorkPostOfficeBox = con1.PhysicalAddresses.WorkAddress.PostOfficeBox;
                    if (string.IsNullOrEmpty(WorkPostOfficeBox))
                    { }

                    string WorkStateOrProvince = con1.PhysicalAddresses.WorkAddress.StateOrProvince;
                    if (!string.IsNullOrEmpty(WorkStateOrProvince))
                    {
                        Work.State = WorkStateOrProvince;
                    }

                    string WorkStreet = con1.PhysicalAddresses.WorkAddress.Street;
                    if (!string.IsNullOrEmpty(WorkStreet))
                    {
                        Work.Street = WorkStreet;
                    }


                    string OtherAddress = con1.PhysicalAddresses.OtherAddress.Address;
                    if (!string.IsNullOrEmpty(OtherAddress))
                    {
                        Other.Street = OtherAddress;
                    }

                    string OtherCity = con1.PhysicalAddresses.OtherAddress.City;
                    if (!string.IsNullOrEmpty(OtherCity))
                    {
                        Other.City = OtherCity;
                    }


                    string OtherCounty = con1.PhysicalAddresses.OtherAddress.Country;
                    if (!string.IsNullOrEmpty(OtherCounty))
                    {
                        Other.CountryOrRegion = OtherCounty;
                    }

                    string OtherCountryCode = con1.PhysicalAddresses.OtherAddress.CountryCode;
                    if (string.IsNullOrEmpty(OtherCountryCode))
                    { }

                    string OtherPostalCode = con1.PhysicalAddresses.OtherAddress.PostalCode;
                    if (!string.IsNullOrEmpty(OtherPostalCode))
                    {
                        Other.PostalCode = OtherPostalCode;
                    }

                    string OtherPostOfficeBox = con1.PhysicalAddresses.OtherAddress.PostOfficeBox;
                    if (string.IsNullOrEmpty(OtherPostOfficeBox))
                    { }

                    string OtherStateOrProvince = con1.PhysicalAddresses.OtherAddress.StateOrProvince;
                    if (!string.IsNullOrEmpty(OtherStateOrProvince))
                    {
                        Other.State = OtherStateOrProvince;
                    }

                    string OtherStreet = con1.PhysicalAddresses.OtherAddress.Street;
                    if (!string.IsNullOrEmpty(OtherStreet))
                    {
                        Other.Street = OtherStreet;
                    }

                    // All three entries are assigned, even when nothing was copied into them.
                    contact1.PhysicalAddresses[PhysicalAddressKey.Home] = Home;
                    contact1.PhysicalAddresses[PhysicalAddressKey.Business] = Work;
                    contact1.PhysicalAddresses[PhysicalAddressKey.Other] = Other;
                }
                catch { }

                try
                {
                    //Get the Email of Contact
                    bool set1True = false;
                    string Email1DisplayName = con1.ElectronicAddresses.Email1.DisplayName;
                    if (!string.IsNullOrEmpty(Email1DisplayName))
                    {
                        Email1.Name = Email1DisplayName;
                        set1True = true;
                    }

                    string Email1DisplayAdd = con1.ElectronicAddresses.Email1.EmailAddress;
                    if (!string.IsNullOrEmpty(Email1DisplayAdd))
                    {
                        Email1.Address = Email1DisplayAdd;
                        set1True = true;
                    }

                    bool set2True = false;
                    string Email2DisplayName = con1.ElectronicAddresses.Email2.DisplayName;
                    if (!string.IsNullOrEmpty(Email2DisplayName))
                    {
                        Email2.Name = Email2DisplayName;
                        set2True = true;
                    }

                    string Email2DisplayAdd = con1.ElectronicAddresses.Email2.EmailAddress;
                    if (!string.IsNullOrEmpty(Email2DisplayAdd))
                    {
                        Email2.Address = Email2DisplayAdd;
                        set2True = true;
                    }

                    bool set3True = false;
                    string Email3DisplayName = con1.ElectronicAddresses.Email3.DisplayName;
                    if (!string.IsNullOrEmpty(Email3DisplayName))
                    {
                        Email3.Name = Email3DisplayName;
                        set3True = true;
                    }

                    string Email3DisplayAdd = con1.ElectronicAddresses.Email3.EmailAddress;
                    if (!string.IsNullOrEmpty(Email3DisplayAdd))
                    {
                        Email3.Address = Email3DisplayAdd;
                        set3True = true;
                    }

                    // A slot is filled only when its display name or its address was non-empty, as
                    // tracked by set1True to set3True. An empty source entry therefore creates no
                    // EWS entry.
                    if (set1True)
                    {
                        contact1.EmailAddresses[EmailAddressKey.EmailAddress1] = Email1;
                    }

                    if (set2True)
                    {
                        contact1.EmailAddresses[EmailAddressKey.EmailAddress2] = Email2;
                    }

                    if (set3True)
                    {
                        contact1.EmailAddresses[EmailAddressKey.EmailAddress3] = Email3;
                    }
                }
                catch { }
                //Get Contact's Phone
                try
                {
                    //for Assistant/HomePhone2/PhoneBusine2 phone
                    string AssistantTelephone = con1.Telephones.AssistantTelephoneNumber;
                    if (!string.IsNullOrEmpty(AssistantTelephone))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.AssistantPhone] = AssistantTelephone;
                    }

                    string Business2Telephone = con1.Telephones.Business2TelephoneNumber;
                    if (!string.IsNullOrEmpty(Business2Telephone))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.BusinessPhone2] = Business2Telephone;
                    }

                    string BusinessTelephone = con1.Telephones.BusinessTelephoneNumber;
                    if (!string.IsNullOrEmpty(BusinessTelephone))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.BusinessPhone] = BusinessTelephone;
                    }

                    string CallbackTelephoneNumber = con1.Telephones.CallbackTelephoneNumber;
                    if (!string.IsNullOrEmpty(CallbackTelephoneNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.Callback] = CallbackTelephoneNumber;
                    }

                    // Fax numbers come from ElectronicAddresses rather than Telephones, but they
                    // go into the same PhoneNumbers dictionary.
                    string HomeFaxNumber = con1.ElectronicAddresses.HomeFax.FaxNumber;
                    if (!string.IsNullOrEmpty(HomeFaxNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.HomeFax] = HomeFaxNumber;
                    }

                    string WorkFaxNumber = con1.ElectronicAddresses.BusinessFax.FaxNumber;
                    if (!string.IsNullOrEmpty(WorkFaxNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.BusinessFax] = WorkFaxNumber;
                    }

                    //for MobilePhone2 phone
                    string CarTelephoneNumber = con1.Telephones.CarTelephoneNumber;
                    if (!string.IsNullOrEmpty(CarTelephoneNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.CarPhone] = CarTelephoneNumber;
                    }

                    //for Company Phone
                    string CompanyMainTelephoneNumber = con1.Telephones.CompanyMainTelephoneNumber;
                    if (!string.IsNullOrEmpty(CompanyMainTelephoneNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.CompanyMainPhone] = CompanyMainTelephoneNumber;
                    }


                    //for HomePhone2
                    string Home2TelephoneNumber = con1.Telephones.Home2TelephoneNumber;
                    if (!string.IsNullOrEmpty(Home2TelephoneNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.HomePhone2] = Home2TelephoneNumber;
                    }

                    string HomeTelephoneNumber = con1.Telephones.HomeTelephoneNumber;
                    if (!string.IsNullOrEmpty(HomeTelephoneNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.HomePhone] = HomeTelephoneNumber;
                    }

                    //for ISDN Number
                    string IsdnNumber = con1.Telephones.IsdnNumber;
                    if (!string.IsNullOrEmpty(IsdnNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.Isdn] = IsdnNumber;
                    }

                    //for MobilePhone/CellularPhone
                    string MobileTelephoneNumber = con1.Telephones.MobileTelephoneNumber;
                    if (!string.IsNullOrEmpty(MobileTelephoneNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.MobilePhone] = MobileTelephoneNumber;
                    }

                    //for OtherTelephone
                    string OtherTelephoneNumber = con1.Telephones.OtherTelephoneNumber;
                    if (!string.IsNullOrEmpty(OtherTelephoneNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.OtherTelephone] = OtherTelephoneNumber;
                    }

                    //for PagerNumber
                    string PagerTelephoneNumber = con1.Telephones.PagerTelephoneNumber;
                    if (!string.IsNullOrEmpty(PagerTelephoneNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.Pager] = PagerTelephoneNumber;
                    }

                    //for PrimaryPhone
                    string PrimaryTelephoneNumber = con1.Telephones.PrimaryTelephoneNumber;
                    if (!string.IsNullOrEmpty(PrimaryTelephoneNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.PrimaryPhone] = PrimaryTelephoneNumber;
                    }

                    //for RadioPhone
                    string RadioTelephoneNumber = con1.Telephones.RadioTelephoneNumber;
                    if (!string.IsNullOrEmpty(RadioTelephoneNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.RadioPhone] = RadioTelephoneNumber;
                    }

                    //for Telex
                    string TelexNumber = con1.Telephones.TelexNumber;
                    if (!string.IsNullOrEmpty(TelexNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.Telex] = TelexNumber;
                    }

                    //for TTY/TDD phone
                    string TtyTddPhoneNumber = con1.Telephones.TtyTddPhoneNumber;
                    if (!string.IsNullOrEmpty(TtyTddPhoneNumber))
                    {
                        contact1.PhoneNumbers[PhoneNumberKey.TtyTddPhone] = TtyTddPhoneNumber;
                    }

                    string strInitials = con1.NameInfo.Initials;
                    if (!string.IsNullOrEmpty(strInitials))
                    {
                        contact1.Initials = strInitials;
                    }

                    string strNickname = con1.NameInfo.Nickname;
                    if (!string.IsNullOrEmpty(strNickname))
                    {
                        contact1.NickName = strNickname;
                    }

                    #region to store name
                    // The MapiContact Body text becomes the body of the contact.
                    string name = con1.Body;
                    if (!string.IsNullOrEmpty(name))
                    {
                        contact1.Body = name;
                    }
                    #endregion
                }
                catch { }

                try
                {
                    // Only save failures reach notMigrated, recorded under the item's Subject.
                    // Failures during field copying are swallowed without a record.
                    contact1.Save(NewFolderid);
                }

                catch (Exception ex)
                {
                    NoteNotMigrated(mci.Subject, ex);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Converts the item to MapiCalendar, then copies body, each attachment, start, subject,
        /// location and end into a new Appointment and saves it to NewFolderid. A failure during
        /// copying, including a failed cast, leaves the later fields unset but the save is still
        /// attempted. A failing attachment is skipped on its own.
        /// </summary>
        private void storeAppointment(FolderId NewFolderid, Aspose.Email.Mapi.MapiMessage mci)
        {
            try
            {
                Microsoft.Exchange.WebServices.Data.Appointment appointment1 = new Microsoft.Exchange.WebServices.Data.Appointment(exservices);
                Aspose.Email.Mapi.MapiCalendar msg = new Aspose.Email.Mapi.MapiCalendar();

                try
                {
                    msg = (Aspose.Email.Mapi.MapiCalendar)mci.ToMapiMessageItem();
                    appointment1.Body = msg.Body;

                    if (msg.Attachments.Count > 0)
                    {
                        foreach (Aspose.Email.Mapi.MapiAttachment att in msg.Attachments)
                        {
                            try
                            {
                                appointment1.Attachments.AddFileAttachment(att.FileName, att.BinaryData);
                            }
                            catch { }
                        }
                    }
                    appointment1.Start = msg.StartDate;
                    appointment1.Subject = msg.Subject;
                    appointment1.Location = msg.Location;
                    appointment1.End = msg.EndDate;
                }
                catch { }

                try
                {
                    appointment1.Save(NewFolderid);
                }

                catch (Exception ex)
                {
                    NoteNotMigrated(mci.Subject, ex);
                }
            }
            catch 
            {

            }
        }

        /// <summary>
        /// Saves the subject and body as a plain text message with ItemClass set to the Mail
        /// constant. No attachments or headers are copied.
        /// </summary>
        private void storeMail(FolderId NewFolderid, Aspose.Email.Mapi.MapiMessage mci)
        {
            try
            {
                Microsoft.Exchange.WebServices.Data.EmailMessage mail = new Microsoft.Exchange.WebServices.Data.EmailMessage(exservices);

                try
                {
                    mail.Body = new MessageBody(BodyType.Text, mci.Body);

                    mail.ItemClass = SoftwareConstants.Blaze_Apps_Others_String_Mail;

                    mail.Subject = mci.Subject;
                }
                catch { }

                try
                {
                    mail.Save(NewFolderid);
                }
                catch (Exception ex)
                {
                    NoteNotMigrated(mci.Subject, ex);
                }
            }
            catch { }

        }

        /// <summary>
        /// Static twin of the instance storeTask below. It takes the service as a parameter, and it
        /// records no note when the save fails.
        /// </summary>
        private static void storeTask(ExchangeService exchangeService, FolderId NewFolderid, Aspose.Email.Mapi.MapiMessage mci)
        {
            try
            {
                Microsoft.Exchange.WebServices.Data.Task appointment1 = new Microsoft.Exchange.WebServices.Data.Task(exchangeService);
                MapiTask msg = new MapiTask();

                // The cast sits outside the inner try, so an item that is not a task ends in the
                // outer catch and nothing is saved.
                msg = (MapiTask)mci.ToMapiMessageItem();
                try
                {
                    appointment1.Body = msg.Body;

                    if (msg.Attachments.Count > 0)
                    {
                        foreach (MapiAttachment att in msg.Attachments)
                        {
                            try
                            {
                                appointment1.Attachments.AddFileAttachment(att.FileName, att.BinaryData);
                            }
                            catch { }
                        }
                    }
                    appointment1.StartDate = msg.StartDate;

                    appointment1.Subject = msg.Subject;

                    appointment1.DueDate = msg.DueDate;
                }
                catch { }

                try
                {
                    appointment1.Save(NewFolderid);
                }

                catch (Exception)
                {

                }
            }
            catch {
            }
        }

        /// <summary>
        /// Converts the item to MapiTask, then copies body, attachments, start date, subject and
        /// due date into a new EWS Task and saves it to NewFolderid. Save failures go to
        /// notMigrated.
        /// </summary>
        private void storeTask(FolderId NewFolderid, Aspose.Email.Mapi.MapiMessage mci)
        {
            try
            {
                Microsoft.Exchange.WebServices.Data.Task appointment1 = new Microsoft.Exchange.WebServices.Data.Task(exservices);
                MapiTask msg = new MapiTask();

                // Outside the inner try, so a non-task item is dropped by the outer catch without
                // a note.
                msg = (MapiTask)mci.ToMapiMessageItem();
                try
                {
                    appointment1.Body = msg.Body;

                    if (msg.Attachments.Count > 0)
                    {
                        foreach (MapiAttachment att in msg.Attachments)
                        {
                            try
                            {
                                appointment1.Attachments.AddFileAttachment(att.FileName, att.BinaryData);
                            }
                            catch { }
                        }
                    }
                    appointment1.StartDate = msg.StartDate;

                    appointment1.Subject = msg.Subject;

                    appointment1.DueDate = msg.DueDate;
                }
                catch { }

                try
                {
                    appointment1.Save(NewFolderid);
                }

                catch (Exception ex)
                {
                    NoteNotMigrated(mci.Subject, ex);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Resolves a source folder path to a target folder. A path whose lowercased text contains
        /// the contacts constant, "calendar" or the task constant returns the mailbox's default
        /// folder of that kind. Any other path is split on both slash kinds and walked from the
        /// message folder root. Each segment is looked up by exact display name among the current
        /// parent's children and created there if absent, and the last folder reached is returned.
        /// Every call also rebinds FolderForContactType, FolderForEventType and FolderForTaskType.
        /// </summary>
        private Microsoft.Exchange.WebServices.Data.Folder CreateSubFolder(string NewfolderName, string foldertype)
        {
            try
            {
                bool flag2 = false;
                bool flag3 = false;
                string[] strArray = NewfolderName.Split(new string[] { "\\", "/" }, StringSplitOptions.None);
                // Maps source type names to target folder class constants. An empty foldertype
                // passes through unchanged and is filled in from the segment names below.
                if ((foldertype == SoftwareConstants.Blaze_Apps_TreeOLM_CachedCalendar) || (foldertype == "folder"))
                {
                    foldertype = SoftwareConstants.Blaze_Apps_Others_String_Activity;
                }
                else if ((foldertype == SoftwareConstants.Blaze_Apps_Outlook_Meeting_Requests_Folder) || (foldertype == SoftwareConstants.Blaze_Apps_TreeOLM_Social))
                {
                    foldertype = SoftwareConstants.Blaze_Apps_MessageClassTy_See_NoAs;
                }
                else if ((foldertype == SoftwareConstants.Blaze_Apps_TreeOLM_RecoverableItems) || (foldertype == SoftwareConstants.Blaze_Apps_TreeOLM_Task))
                {
                    foldertype = SoftwareConstants.Blaze_Apps_Others_String_Unknown;
                }
                else if ((foldertype == SoftwareConstants.Blaze_Apps_TreeOLM_Journal) || (foldertype == SoftwareConstants.Blaze_Apps_TreeOLM_CachedJournal))
                {
                    foldertype = SoftwareConstants.Blaze_Apps_Others_String_Journal;
                }
                else if ((foldertype == SoftwareConstants.Blaze_Apps_TreeOLM_CachedContacts) || (foldertype == SoftwareConstants.Blaze_Apps_TreeOLM_Contacts))
                {
                    foldertype = SoftwareConstants.Blaze_Apps_MessageClass_Task;
                }

                if (NewfolderName.ToLower().Contains(SoftwareConstants.Blaze_Apps_TreeOLM_Contacts))
                {
                    flag2 = true;
                }
                else if (NewfolderName.ToLower().Contains("calendar"))
                {
                    flag3 = true;
                }
                Microsoft.Exchange.WebServices.Data.Folder exNewHomeFolderItem = null;
                Microsoft.Exchange.WebServices.Data.FolderId exFolderid = null;
                // For a mapped mailbox the walk starts at its root, addressed by an id built
                // locally without a server call. Otherwise it starts at the bound root of the
                // service account. Only in that second case does exNewHomeFolderItem already hold
                // the root, so a path with no non-empty segments returns the root there but null
                // for a mapped mailbox.
                if (!string.IsNullOrEmpty(currentrunning_mailbox))
                {
                    exFolderid = new Microsoft.Exchange.WebServices.Data.FolderId(Microsoft.Exchange.WebServices.Data.WellKnownFolderName.MsgFolderRoot, new Mailbox(currentrunning_mailbox));
                }
                else
                {
                    exNewHomeFolderItem = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, Microsoft.Exchange.WebServices.Data.WellKnownFolderName.MsgFolderRoot);
                    exFolderid = exNewHomeFolderItem.Id;
                }

                // Three Bind calls on every invocation. A failure in any of them goes to the outer
                // catch and on to CreateSubFolderModified.
                if (!string.IsNullOrEmpty(currentrunning_mailbox))
                {
                    FolderForContactType = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, new Microsoft.Exchange.WebServices.Data.FolderId(Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Contacts, new Mailbox(currentrunning_mailbox)));
                    FolderForEventType = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, new Microsoft.Exchange.WebServices.Data.FolderId(Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Calendar, new Mailbox(currentrunning_mailbox)));
                    FolderForTaskType = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, new Microsoft.Exchange.WebServices.Data.FolderId(Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Tasks, new Mailbox(currentrunning_mailbox)));
                }
                else
                {
                    FolderForContactType = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Contacts);
                    FolderForEventType = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Calendar);
                    FolderForTaskType = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Tasks);
                }

                // Tested before the segment walk and against the whole lowercased path. A match
                // anywhere in the path sends the folder to the default folder, and nothing is
                // created.
                if (NewfolderName.ToLower().Contains(SoftwareConstants.Blaze_Apps_TreeOLM_Contacts))
                {
                    if (!string.IsNullOrEmpty(currentrunning_mailbox))
                    {

                        exFolderid = new Microsoft.Exchange.WebServices.Data.FolderId(Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Contacts, new Mailbox(currentrunning_mailbox));

                        exNewHomeFolderItem = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, exFolderid);

                        return exNewHomeFolderItem;
                    }
                    else
                    {

                        exNewHomeFolderItem = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Contacts);
                        return exNewHomeFolderItem;
                    }
                }
                else if (NewfolderName.ToLower().Contains("calendar"))
                {
                    if (!string.IsNullOrEmpty(currentrunning_mailbox))
                    {

                        exFolderid = new Microsoft.Exchange.WebServices.Data.FolderId(Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Calendar, new Mailbox(currentrunning_mailbox));

                        exNewHomeFolderItem = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, exFolderid);

                        return exNewHomeFolderItem;
                    }
                    else
                    {

                        exNewHomeFolderItem = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Calendar);
                        return exNewHomeFolderItem;
                    }
                }
                else if (NewfolderName.ToLower().Contains(SoftwareConstants.Blaze_Apps_TreeOLM_Task))
                {
                    if (!string.IsNullOrEmpty(currentrunning_mailbox))
                    {

                        exFolderid = new Microsoft.Exchange.WebServices.Data.FolderId(Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Tasks, new Mailbox(currentrunning_mailbox));

                        exNewHomeFolderItem = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, exFolderid);

                        return exNewHomeFolderItem;
                    }
                    else
                    {

                        exNewHomeFolderItem = Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Tasks);
                        return exNewHomeFolderItem;
                    }
                }

                foreach (string str in strArray)
                {
                    if (!string.IsNullOrEmpty(str) && exservices != null)
                    {
                        try
                        {
                            // Lists all direct children of the current parent in one call, with
                            // the page size set to int.MaxValue. One such call is made for each
                            // segment.
                            Microsoft.Exchange.WebServices.Data.FindFoldersResults results = exservices.FindFolders(exFolderid, new Microsoft.Exchange.WebServices.Data.FolderView(int.MaxValue));
                            bool flag = false;
                            foreach (Microsoft.Exchange.WebServices.Data.Folder folder in results)
                            {
                                if (flag2)
                                {
                                    if (folder.FolderClass == SoftwareConstants.Blaze_Apps_MessageClass_Task)
                                    {
                                        FolderForContactType = folder;
                                    }
                                }
                                else if (flag3 && (folder.FolderClass == SoftwareConstants.Blaze_Apps_Others_String_Activity))
                                {
                                    FolderForEventType = folder;
                                }

                                // The comparison is case-sensitive, and the loop continues after a
                                // match. Among children that share a display name, the last one
                                // listed becomes the parent.
                                if (folder.DisplayName == str)
                                {
                                    flag = true;
                                    exNewHomeFolderItem = folder;
                                    exFolderid = folder.Id;
                                }
                            }
                            if (!flag)
                            {
                                // The class is chosen from the first missing segment's name and
                                // then stays set, so deeper folders created in the same call share
                                // it. For "Inbox\Sub" with both folders missing, "Inbox" sets the
                                // Note class and "Sub" is created with that same class. Names not
                                // listed also get the Note class.
                                if (foldertype == "")
                                {
                                    if (str == "Inbox")
                                    {
                                        foldertype = SoftwareConstants.Blaze_Apps_MessageClass_Note;
                                    }
                                    else if (str == SoftwareConstants.Blaze_Apps_Outlook_Folder_Contacts_String)
                                    {
                                        foldertype = SoftwareConstants.Blaze_Apps_MessageClass_Task;
                                    }
                                    else if (str == SoftwareConstants.Blaze_Apps_TreeOLM_Calendar)
                                    {
                                        foldertype = SoftwareConstants.Blaze_Apps_Others_String_Activity;
                                    }
                                    else if (str == SoftwareConstants.Blaze_Apps_TreeOLM_Notes)
                                    {
                                        foldertype = SoftwareConstants.Blaze_Apps_MessageClassTy_See_NoAs;
                                    }
                                    else if (str == SoftwareConstants.Blaze_Apps_TreeOLM_Journal)
                                    {
                                        foldertype = SoftwareConstants.Blaze_Apps_Others_String_Journal;
                                    }
                                    else if (str == SoftwareConstants.Blaze_Apps_TreeOLM_CachedTasks)
                                    {
                                        foldertype = SoftwareConstants.Blaze_Apps_Others_String_Unknown;
                                    }
                                    else
                                    {
                                        foldertype = SoftwareConstants.Blaze_Apps_MessageClass_Note;
                                    }
                                }


                                Microsoft.Exchange.WebServices.Data.Folder folder2 = new Microsoft.Exchange.WebServices.Data.Folder(exservices)
                                {
                                    DisplayName = str,
                                    FolderClass = foldertype
                                };
                                // Saved under the current parent. Its new Id becomes the parent
                                // for the next segment.
                                folder2.Save(exFolderid);
                                exNewHomeFolderItem = folder2;
                                exFolderid = folder2.Id;
                            }
                        }
                        catch (Exception ef)
                        {
                            // A failed segment is only logged, and the walk goes on with the same
                            // parent. The next segment is therefore looked up and created one
                            // level higher than it sits in the source.
                            Console.WriteLine(ef.Message);
                        }
                    }
                }
                return exNewHomeFolderItem;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Rethrown after logging so that CreateSubFolderModified can fall back.
                throw;
            }
        }

        /// <summary>
        /// Calls CreateSubFolder. When it throws, shows the error and returns the Inbox of the
        /// mapped mailbox, or of the service account when none is mapped, so that folder's items
        /// land in Inbox. If the fallback Bind fails too, the exception reaches StartingMigrator,
        /// whose catch skips the folder.
        /// </summary>
        private Microsoft.Exchange.WebServices.Data.Folder CreateSubFolderModified(string NewfolderName, string foldertype)
        {
            try
            {
                return CreateSubFolder(NewfolderName, foldertype);
            }
            catch (Exception ex)
            {
                // Shown from the worker thread with no owner window. The worker waits here until
                // the user dismisses it.
                System.Windows.Forms.MessageBox.Show(ex.Message, pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                if (!string.IsNullOrEmpty(currentrunning_mailbox))
                {
                    return Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, new Microsoft.Exchange.WebServices.Data.FolderId(Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Inbox, new Mailbox(currentrunning_mailbox)));
                }
                return Microsoft.Exchange.WebServices.Data.Folder.Bind(exservices, Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Inbox);
            }
        }

        // Keeps an item the server did not take, and why, for the message the migration ends with.
        private void NoteNotMigrated(string name, Exception ex)
        {
            // Each entry starts on a new line with the Not_Migrated constant, then the item name
            // and the exception message in parentheses. For example, subject "Report" with message
            // "Timeout" adds the constant followed by "Report (Timeout)".
            notMigrated += Environment.NewLine + SoftwareConstants.Blaze_Apps_Status_Not_Migrated + name + " (" + ex.Message + ")";
        }

        /// <summary>
        /// True only when MailAddress parses the text and its Address equals the input exactly.
        /// Text that includes a display name therefore returns false even though it parses.
        /// </summary>
        private bool IsEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Exclusive at both ends: a date equal to date1 or date2 gives false.
        /// </summary>
        private bool IsBetween(DateTime dateToCompare, DateTime date1, DateTime date2)
        {
            return date1 < dateToCompare && dateToCompare < date2;
        }


#region mailclient

        /// <summary>
        /// When Source equals one of the two listed constants, stores the contact in the message
        /// folder rather than the contact folder. For any other Source, or while
        /// FolderForMessageType is null, it does nothing.
        /// </summary>
        private void go(string Source, Aspose.Email.Mapi.MapiContact mci)
        {
            try
            {
                if (FolderForMessageType != null)
                {
                    try
                    {
                        if (Source == SoftwareConstants.Blaze_Apps_MessageClass_Task || Source == SoftwareConstants.Blaze_Apps_MessageClass_Note_MsTNy_NoAs)
                        {
                            storeContact(FolderForMessageType.Id, mci);
                        }

                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch
            {

            }
        }

        #endregion

        /// <summary>
        /// Pushes the node's new state down to its whole subtree. A parent's state is not changed
        /// when one of its children changes.
        /// </summary>
        private void Treeview0_AfterCheck(object sender, TreeViewEventArgs e)
        {

            if (e.Node.Checked)
            {
                CheckAllChildNodes(e.Node, true);
            }
            else
            {
                CheckAllChildNodes(e.Node, false);
            }
        }

        /// <summary>
        /// The flag is set before Close, so a migration still running reads it at its next check,
        /// and MigrationStart closes the form instead of reporting.
        /// </summary>
        private void cancelbutton2_Click(object sender, EventArgs e)
        {
            cancel_loop = true;
            Close();
        }

        /// <summary>
        /// Writes destination into the Mailbox of every row whose FilePath equals source, and
        /// redraws those rows. Nothing changes while MailBoxList is empty, and a null list throws.
        /// </summary>
        public void ChangeMappingField(string source, string destination)
        {
            if (MailBoxList.Count > 0)
            {
                foreach (sourceFileList lvi in sourceFileListData)
                {
                    if (lvi.FilePath == source)
                    {
                        lvi.Mailbox = destination;
                        migrationList.RefreshObject(lvi);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first row whose FilePath equals filepath, or a new empty sourceFileList when
        /// none does, so callers never receive null.
        /// </summary>
        public sourceFileList getSourceFileNode(string filepath)
        {
            sourceFileList s = new sourceFileList();
            foreach (sourceFileList x in sourceFileListData)
            {
                try
                {
                    if (x.FilePath == filepath)
                    {
                        s = x;
                        break;
                    }
                }
                catch { }
            }
            return s;
        }

        /// <summary>
        /// Opens the Mapping dialog for the selected row, selecting the first row when none is
        /// selected. The row's first cell (FilePath) and second cell (Mailbox) seed the dialog.
        /// When the dialog closes with changeAction set, the chosen mailbox is written back through
        /// ChangeMappingField. The method is reached by a click on the list or by Enter.
        /// </summary>
        public void ColumnMapping()
        {
            if (migrationList.Items.Count > 0)
            {
                if (migrationList.SelectedItem == null)
                {
                    migrationList.Items[0].Selected = true;
                    migrationList.Select();
                }

                if (migrationList.SelectedItem != null)
                {
                    string olkevent = migrationList.SelectedItem.Text.ToString();
                    // SubItems[1] is the Mailbox cell, because olvColumn2 is the second column
                    // added in InitializeComponent.
                    string olkeventtext = migrationList.SelectedItem.SubItems[1].Text.ToString();
                    if (olkevent != "" && MailBoxList != null && MailBoxList.Count > 0)
                    {
                        // Stops a second click from creating another dialog while one is open.
                        if (Form1 == null)
                        {
                            sourceFileList nl = getSourceFileNode(olkevent);
                            Form1 = new Mapping();
                            Form1.Owner = this;
                            Form1.CurrentPSTFile = olkevent;
                            Form1.OutlookMappingText = olkeventtext;
                            Form1.MailBoxList = MailBoxList;
                            Form1.NodeData = nl;
                            Form1.exchange_client = exservices;
                            Form1.StartPosition = FormStartPosition.CenterParent;
                            Form1.FormClosed += new System.Windows.Forms.FormClosedEventHandler((object sender, FormClosedEventArgs e) =>
                            {
                                if (Form1 != null && Form1.changeAction)
                                {
                                    // Read before Form1 is cleared below; changeAction decides
                                    // whether the dialog's values are applied.
                                    string p = Form1.CurrentPSTFile;
                                    string t = Form1.OutlookMappingText;

                                    ChangeMappingField(p, t);
                                    nl = Form1.NodeData;
                                }

                                // Cleared so that the next click can open a new dialog.
                                Form1 = null;
                                Enabled = true;
                            });
                            // Modal: the call blocks until the dialog closes, by which point
                            // FormClosed has already run.
                            Form1.ShowDialog();
                        }
                    }
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            ColumnMapping();
        }

        private void emdit_keypress(object sender, KeyPressEventArgs e)
        {
            // Enter acts the same as a click on the list.
            if (e.KeyChar == Convert.ToChar(Keys.Return))
            {
                ColumnMapping();
            }
        }

        /// <summary>
        /// components owns imageList1, which InitializeComponent creates inside it.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Besides positions and texts, it wires the event handlers: Load, the
		/// list's Click and KeyPress, the tree's AfterCheck and the two buttons. It binds the list
		/// columns to FilePath, Mailbox and Status. It pads imageList1 with blank 16x16 bitmaps to
		/// at least 11 images, so every index imagefolder_type returns exists.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Office365));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.susccreatedfoldersub = new System.Windows.Forms.Label();
            this.migrationList = new BrightIdeasSoftware.FastObjectListView();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn2 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn3 = new BrightIdeasSoftware.OLVColumn();
            this.btn_mapping = new System.Windows.Forms.Button();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.labelstatus = new System.Windows.Forms.Label();
            this.lblstatus = new System.Windows.Forms.Label();
            this.Cmd_Clear = new System.Windows.Forms.GroupBox();
            this.ConnectingPnl = new System.Windows.Forms.Panel();
            this.cmdConnecting = new MRG.Controls.UI.LoadingCircle();
            this.lblConnecting = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.stserver = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panelTop = new System.Windows.Forms.Panel();
            this.header_image = new System.Windows.Forms.PictureBox();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.labelcurrent = new System.Windows.Forms.LinkLabel();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.migrationList)).BeginInit();
            this.Cmd_Clear.SuspendLayout();
            this.ConnectingPnl.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.header_image)).BeginInit();
            this.panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.susccreatedfoldersub);
            this.groupBox1.Controls.Add(this.migrationList);
            this.groupBox1.Location = new System.Drawing.Point(235, 97);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(487, 300);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Selected";
            // 
            // susccreatedfoldersub
            // 
            this.susccreatedfoldersub.AutoSize = true;
            this.susccreatedfoldersub.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.susccreatedfoldersub.Location = new System.Drawing.Point(7, 278);
            this.susccreatedfoldersub.Name = "susccreatedfoldersub";
            this.susccreatedfoldersub.Size = new System.Drawing.Size(237, 13);
            this.susccreatedfoldersub.TabIndex = 7;
            this.susccreatedfoldersub.Text = "Status:";
            // 
            // migrationList
            // 
            this.migrationList.AllColumns.Add(this.olvColumn1);
            this.migrationList.AllColumns.Add(this.olvColumn2);
            this.migrationList.AllColumns.Add(this.olvColumn3);
            this.migrationList.AllowColumnReorder = true;
            this.migrationList.AllowDrop = true;
            this.migrationList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.migrationList.CellEditUseWholeCell = false;
            this.migrationList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumn1,
            this.olvColumn2,
            this.olvColumn3});
            this.migrationList.Cursor = System.Windows.Forms.Cursors.Default;
            this.migrationList.FullRowSelect = true;
            this.migrationList.GridLines = true;
            this.migrationList.HeaderUsesThemes = true;
            this.migrationList.HeaderWordWrap = true;
            this.migrationList.HideSelection = false;
            this.migrationList.HighlightBackgroundColor = System.Drawing.Color.Empty;
            this.migrationList.HighlightForegroundColor = System.Drawing.Color.Empty;
            this.migrationList.IncludeColumnHeadersInCopy = true;
            this.migrationList.Location = new System.Drawing.Point(10, 30);
            this.migrationList.Name = "migrationList";
            this.migrationList.RowHeight = 20;
            this.migrationList.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.Submenu;
            this.migrationList.ShowGroups = false;
            this.migrationList.ShowImagesOnSubItems = true;
            this.migrationList.Size = new System.Drawing.Size(467, 241);
            this.migrationList.TabIndex = 6;
            this.migrationList.UseCompatibleStateImageBehavior = false;
            this.migrationList.UseSubItemCheckBoxes = true;
            this.migrationList.View = System.Windows.Forms.View.Details;
            this.migrationList.VirtualMode = true;
            this.migrationList.Click += new System.EventHandler(this.button1_Click);
            this.migrationList.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.emdit_keypress);
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = "FilePath";
            this.olvColumn1.Text = "Source";
            this.olvColumn1.Width = 215;
            // 
            // olvColumn2
            // 
            this.olvColumn2.AspectName = "Mailbox";
            this.olvColumn2.Text = "Mapping For Outlook";
            this.olvColumn2.Width = 189;
            // 
            // olvColumn3
            // 
            this.olvColumn3.AspectName = "Status";
            this.olvColumn3.Text = "Status";
            this.olvColumn3.Width = 64;
            // 
            // btn_mapping
            // 
            this.btn_mapping.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btn_mapping.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            this.btn_mapping.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_mapping.ForeColor = System.Drawing.Color.White;
            this.btn_mapping.Location = new System.Drawing.Point(8, 108);
            this.btn_mapping.Name = "btn_mapping";
            this.btn_mapping.Size = new System.Drawing.Size(142, 32);
            this.btn_mapping.TabIndex = 0;
            this.btn_mapping.Text = "Start Migration";
            this.btn_mapping.UseVisualStyleBackColor = false;
            this.btn_mapping.Click += new System.EventHandler(this.btn_mapping_Click);
            // 
            // treeView1
            // 
            this.treeView1.CheckBoxes = true;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.FullRowSelect = true;
            this.treeView1.HideSelection = false;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new System.Drawing.Point(5, 5);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(219, 543);
            this.treeView1.TabIndex = 21;
            this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.Treeview0_AfterCheck);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            for (int i = this.imageList1.Images.Count; i < 11; i++) this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder.ico");
            this.imageList1.Images.SetKeyName(1, "information_32.png");
            this.imageList1.Images.SetKeyName(2, "rss.png");
            this.imageList1.Images.SetKeyName(3, "agenda.png");
            this.imageList1.Images.SetKeyName(4, "mail-32.png");
            this.imageList1.Images.SetKeyName(5, "trash.png");
            this.imageList1.Images.SetKeyName(6, "note.png");
            this.imageList1.Images.SetKeyName(7, "template.png");
            this.imageList1.Images.SetKeyName(8, "inbox.png");
            this.imageList1.Images.SetKeyName(9, "page_edit.png");
            this.imageList1.Images.SetKeyName(10, "mail-send.png");
            // 
            // labelstatus
            // 
            this.labelstatus.AutoSize = true;
            this.labelstatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelstatus.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelstatus.Location = new System.Drawing.Point(543, 65);
            this.labelstatus.Name = "labelstatus";
            this.labelstatus.Size = new System.Drawing.Size(90, 13);
            this.labelstatus.TabIndex = 3;
            this.labelstatus.Text = "Status:";
            // 
            // lblstatus
            // 
            this.lblstatus.AutoSize = true;
            this.lblstatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblstatus.ForeColor = System.Drawing.Color.Green;
            this.lblstatus.Location = new System.Drawing.Point(629, 65);
            this.lblstatus.Name = "lblstatus";
            this.lblstatus.Size = new System.Drawing.Size(92, 13);
            this.lblstatus.TabIndex = 4;
            this.lblstatus.Text = "Connected";
            // 
            // Cmd_Clear
            // 
            this.Cmd_Clear.Controls.Add(this.labelcurrent);
            this.Cmd_Clear.Controls.Add(this.ConnectingPnl);
            this.Cmd_Clear.Controls.Add(this.btnCancel);
            this.Cmd_Clear.Controls.Add(this.stserver);
            this.Cmd_Clear.Controls.Add(this.progressBar1);
            this.Cmd_Clear.Controls.Add(this.btn_mapping);
            this.Cmd_Clear.Location = new System.Drawing.Point(236, 403);
            this.Cmd_Clear.Name = "Cmd_Clear";
            this.Cmd_Clear.Size = new System.Drawing.Size(485, 187);
            this.Cmd_Clear.TabIndex = 5;
            this.Cmd_Clear.TabStop = false;
            this.Cmd_Clear.Text = "Migration";
            // 
            // ConnectingPnl
            // 
            this.ConnectingPnl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ConnectingPnl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ConnectingPnl.Controls.Add(this.cmdConnecting);
            this.ConnectingPnl.Controls.Add(this.lblConnecting);
            this.ConnectingPnl.Location = new System.Drawing.Point(262, 108);
            this.ConnectingPnl.Name = "ConnectingPnl";
            this.ConnectingPnl.Size = new System.Drawing.Size(214, 31);
            this.ConnectingPnl.TabIndex = 23;
            this.ConnectingPnl.Visible = false;
            // 
            // cmdConnecting
            // 
            this.cmdConnecting.Active = false;
            this.cmdConnecting.BackColor = System.Drawing.Color.Transparent;
            this.cmdConnecting.Color = System.Drawing.Color.DarkGray;
            this.cmdConnecting.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.cmdConnecting.InnerCircleRadius = 5;
            this.cmdConnecting.Location = new System.Drawing.Point(0, 3);
            this.cmdConnecting.Name = "cmdConnecting";
            this.cmdConnecting.NumberSpoke = 12;
            this.cmdConnecting.OuterCircleRadius = 11;
            this.cmdConnecting.RotationSpeed = 80;
            this.cmdConnecting.Size = new System.Drawing.Size(37, 24);
            this.cmdConnecting.SpokeThickness = 2;
            this.cmdConnecting.StylePreset = MRG.Controls.UI.LoadingCircle.StylePresets.MacOSX;
            this.cmdConnecting.TabIndex = 15;
            this.cmdConnecting.Text = "cmdConnecting";
            // 
            // lblConnecting
            // 
            this.lblConnecting.AutoSize = true;
            this.lblConnecting.Location = new System.Drawing.Point(38, 7);
            this.lblConnecting.Name = "lblConnecting";
            this.lblConnecting.Size = new System.Drawing.Size(157, 13);
            this.lblConnecting.TabIndex = 0;
            this.lblConnecting.Text = "Connecting To Exchange Server...";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.DarkGray;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Location = new System.Drawing.Point(156, 109);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(101, 29);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.cancelbutton2_Click);
            // 
            // stserver
            // 
            this.stserver.AutoSize = true;
            this.stserver.Location = new System.Drawing.Point(7, 64);
            this.stserver.Name = "stserver";
            this.stserver.Size = new System.Drawing.Size(52, 13);
            this.stserver.TabIndex = 1;
            this.stserver.Text = "Status Bar";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(5, 90);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(472, 6);
            this.progressBar1.TabIndex = 0;
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(225)))), ((int)(((byte)(225)))), ((int)(((byte)(225)))));
            this.panelTop.Controls.Add(this.header_image);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(725, 49);
            this.panelTop.TabIndex = 7;
            // 
            // header_image
            // 
            this.header_image.Dock = System.Windows.Forms.DockStyle.Fill;
            this.header_image.Image = ((System.Drawing.Image)(resources.GetObject("header_image.Image")));
            this.header_image.Location = new System.Drawing.Point(0, 0);
            this.header_image.Name = "header_image";
            this.header_image.Padding = new System.Windows.Forms.Padding(3);
            this.header_image.Size = new System.Drawing.Size(725, 49);
            this.header_image.TabIndex = 6;
            this.header_image.TabStop = false;
            // 
            // panelLeft
            // 
            this.panelLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.panelLeft.Controls.Add(this.treeView1);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 49);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Padding = new System.Windows.Forms.Padding(5);
            this.panelLeft.Size = new System.Drawing.Size(229, 553);
            this.panelLeft.TabIndex = 8;
            // 
            // labelcurrent
            // 
            this.labelcurrent.AutoSize = true;
            this.labelcurrent.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelcurrent.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.labelcurrent.Location = new System.Drawing.Point(7, 36);
            this.labelcurrent.Name = "labelcurrent";
            this.labelcurrent.Size = new System.Drawing.Size(128, 16);
            this.labelcurrent.TabIndex = 24;
            this.labelcurrent.TabStop = true;
            this.labelcurrent.Text = "Current Folder";
            // 
            // Office365
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(725, 602);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.Cmd_Clear);
            this.Controls.Add(this.lblstatus);
            this.Controls.Add(this.labelstatus);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Office365";
            this.Text = "Import to Office 365";
            this.Load += new System.EventHandler(this.Office365_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.migrationList)).EndInit();
            this.Cmd_Clear.ResumeLayout(false);
            this.Cmd_Clear.PerformLayout();
            this.ConnectingPnl.ResumeLayout(false);
            this.ConnectingPnl.PerformLayout();
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.header_image)).EndInit();
            this.panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        #region COMPONENTS
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btn_mapping;
        private System.Windows.Forms.Label labelstatus;
        private System.Windows.Forms.Label lblstatus;
        /// <summary>
        /// The tree whose checked nodes decide which folders are migrated.
        /// </summary>
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.GroupBox Cmd_Clear;
        /// <summary>
        /// Per-item status line, updated from the worker through Invoke.
        /// </summary>
        private System.Windows.Forms.Label stserver;
        /// <summary>
        /// Its Maximum is reset for each folder, and its Value counts the items handled so far.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox header_image;
        private System.Windows.Forms.Panel ConnectingPnl;
        private MRG.Controls.UI.LoadingCircle cmdConnecting;
        private System.Windows.Forms.Label lblConnecting;
        private System.Windows.Forms.Label susccreatedfoldersub;
        /// <summary>
        /// Virtual list of the sourceFileListData rows. RefreshObject redraws a row after its
        /// Mailbox or Status changes.
        /// </summary>
        private BrightIdeasSoftware.FastObjectListView migrationList;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private BrightIdeasSoftware.OLVColumn olvColumn2;
        private BrightIdeasSoftware.OLVColumn olvColumn3;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelLeft;
        /// <summary>
        /// Shows the folder being migrated.
        /// </summary>
        private System.Windows.Forms.LinkLabel labelcurrent;
        #endregion

        #region Thread
        /// <summary>
        /// Disables starting a run and remapping for the duration of a run. Passed to Invoke so
        /// that it runs on the UI thread.
        /// </summary>
        private void FolderList_domigration()
        {
            btn_mapping.Enabled = false;
            migrationList.Enabled = false;
        }

        /// <summary>
        /// Undoes the above after a run, resets the bar and shows the completion texts.
        /// MigrationStart repeats the same steps inline for a call made on the UI thread.
        /// </summary>
        private void migrationList_domigration()
        {
            migrationList.Enabled = true;
            btn_mapping.Enabled = true;
            progressBar1.Value = 0;
            btnCancel.Text = SoftwareConstants.Blaze_Apps_Status_Migration_Completed;
            stserver.Text = SoftwareConstants.Blaze_Apps_TreeOLM_Notes_AcMs;
        }

        /// <summary>
        /// Close wrapped in a delegate so that the worker can pass it to Invoke.
        /// </summary>
        private void CmigrationList_cancelmigration()
        {
            Close();
        }
        #endregion

        #region For Migrating Code

        /// <summary>
        /// Worker-thread body of a run. It clears notMigrated, disables the controls, creates the
        /// converter once and runs StartingMigrator. It then re-enables the controls and either
        /// closes the form when cancel_loop is set or shows the completion message with the
        /// not-migrated list. With a null sourceFileListData it goes straight to that last step.
        /// </summary>
        private void MigrationStart(object sender, DoWorkEventArgs e)
        {
            notMigrated = "";
            if (sourceFileListData != null)
            {
                // On the worker thread InvokeRequired is true, since the controls belong to the UI
                // thread. The else branch covers a call made from the UI thread.
                if (btn_mapping.InvokeRequired)
                {
                    btn_mapping.Invoke(new MethodInvoker(FolderList_domigration));
                }
                else
                {
                    btn_mapping.Enabled = false;
                    migrationList.Enabled = false;
                }

                if (olmConverter == null)
                {
                    olmConverter = new Converters.OlmConverter();
                }

                StartingMigrator();
                if (btn_mapping.InvokeRequired)
                {
                    btn_mapping.Invoke(new MethodInvoker(migrationList_domigration));
                }
                else
                {
                    migrationList.Enabled = true;
                    btn_mapping.Enabled = true;
                    progressBar1.Value = 0;
                    btnCancel.Text = SoftwareConstants.Blaze_Apps_Status_Migration_Completed;
                    stserver.Text = SoftwareConstants.Blaze_Apps_TreeOLM_Notes_AcMs;
                }
            }
            if (cancel_loop)
            {
                if (progressBar1.InvokeRequired)
                {
                    progressBar1.Invoke(new MethodInvoker(CmigrationList_cancelmigration));
                }
                else
                {
                    Close();
                }
            }
            else
            {
                // Invoke runs the delegate directly when the caller is already on the UI thread,
                // so no thread check is needed here.
                progressBar1.Invoke((MethodInvoker)(() => MessageBox.Show(SoftwareConstants.Blaze_Apps_Status_Process_Complete + notMigrated, pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk)));
            }
        }

        /// <summary>
        /// Every node TreeView created, checked or not, in creation order; nodeChecked looks nodes
        /// up here by FullPath.
        /// </summary>
        List<TreeNode> TreeNodeCollectionList;

        #region For Eml to Exchange
        /// <summary>
        /// Migrates every source, in order, into its mapped mailbox. Each source is marked running,
        /// its checked folders are migrated by the OLM or the IMAP branch, and it is marked
        /// completed; each status change is redrawn through Invoke. An exception that escapes the
        /// inner catches ends the whole loop, so later sources are left untouched, and the
        /// exception is shown in a message box.
        /// </summary>
        private void StartingMigrator()
        {
            try
            {
                foreach (sourceFileList Primarynode in sourceFileListData)
                {
                    // CreateSubFolder and its fallback read this, so it must be set before any
                    // folder of this source is resolved.
                    currentrunning_mailbox = Primarynode.Mailbox;
                    Primarynode.Status = SoftwareConstants.Blaze_Apps_Status_Running;
                    if (progressBar1.InvokeRequired)
                    {
                        progressBar1.Invoke(new MethodInvoker(() => { migrationList.RefreshObject(Primarynode); }));
                    }
                    else
                    {
                        migrationList.RefreshObject(Primarynode);
                    }
                    if (FileType == SoftwareConstants.Blaze_Apps_Others_String_Olm)
                    {
                        // The converter is pointed at this source's folder info and archive before
                        // any of its folders are read.
                        olmConverter.SetFolderInfo(Primarynode.olmfolderInfo);
                        olmConverter.SetZipFile(Primarynode.zipfile);
                        olmConverter.SetIgnoreMetafile(IgnoreMetafile);

                        currentRunningPrimaryNode = Primarynode;

                        if (!currentRunningPrimaryNode.isFolderSelectionOption)
                        {
                            string fileNameSS = System.IO.Path.GetFileName(Primarynode.FilePath);
                            // Only the exact spellings ".rar" and ".RAR" are removed, wherever
                            // they occur. "box.rar" gives "Imported From box", while "box.Rar" is
                            // kept as it is.
                            fileNameSS = fileNameSS.Replace(".rar", "");
                            fileNameSS = fileNameSS.Replace(".RAR", "");
                            DestinationStoreName = "Imported From " + fileNameSS;
                        }
                        else
                        {
                            DestinationStoreName = "Outlook Extracted Items";
                        }

                        if (currentRunningPrimaryNode != null)
                        {

                            foreach (OLMFolderInfo f in currentRunningPrimaryNode.olmfolderInfo)
                            {
                                try
                                {
                                    // The folder's own TreeNode takes the Checked state of the
                                    // node with the same FullPath in this form's tree;
                                    // isNodeChecked gives false for unchecked or absent paths. If
                                    // the lookup throws, the node keeps its previous state.
                                    bool rr = isNodeChecked(f.TreeNode.FullPath);
                                    f.TreeNode.Checked = rr;
                                }
                                catch { }
                                if (f.TreeNode.Checked)
                                {
                                    try
                                    {
                                        string keyResult = "";
                                        keyResult = f.FolderTreePath;
                                        // Turns the folder's tree path into a path relative to the
                                        // source. With isFolderSelectionOption set, the source
                                        // folder itself maps to "Inbox", so its own items land
                                        // there.
                                        if (!currentRunningPrimaryNode.isFolderSelectionOption)
                                        {
                                            keyResult = keyResult.Replace(currentRunningPrimaryNode.FilePath, "");
                                        }
                                        else
                                        {
                                            if (keyResult == currentRunningPrimaryNode.FilePath)
                                            {
                                                keyResult = "Inbox";
                                            }
                                            else
                                            {
                                                keyResult = keyResult.Replace(currentRunningPrimaryNode.FilePath, "");
                                            }
                                        }

                                        // For a path containing "Exchange:", only the text between
                                        // the first and second ':' is kept. For example,
                                        // "Exchange:Inbox" gives "Inbox", and "Exchange:A:B" gives
                                        // "A".
                                        if (keyResult.Contains("Exchange:"))
                                        {
                                            string[] splitpath = keyResult.Split(new char[] { ':' });
                                            keyResult = splitpath[1];
                                        }


                                        // The target for every item of this folder. Passing ""
                                        // lets CreateSubFolder choose the folder class from the
                                        // segment names.
                                        FolderForMessageType = CreateSubFolderModified(keyResult, "");

                                        try
                                        {
                                            if (progressBar1.InvokeRequired)
                                            {
                                                progressBar1.Invoke(new MethodInvoker(() =>
                                                {
                                                    labelcurrent.Text = SoftwareConstants.Blaze_Apps_TreeOLM_Running + keyResult;
                                                    progressBar1.Value = 0;
                                                    labelcurrent.Refresh();
                                                }));
                                            }
                                            else
                                            {
                                                labelcurrent.Text = SoftwareConstants.Blaze_Apps_TreeOLM_Running + keyResult;
                                                progressBar1.Value = 0;
                                                labelcurrent.Refresh();
                                            }
                                            // Items are selected by the folder's FolderPath, not
                                            // by the relative path shown in the label.
                                            currentrunning_folder = f.FolderPath;

                                            List<xFileInfo> zipItems = new List<xFileInfo>();

                                            zipItems = GetzipItems(currentrunning_folder);
                                            olmConverter.SetTempPath(tempPath);

                                            // Extraction runs only while IsExtracted returns
                                            // false. The zipOutput folder under tempPath is
                                            // deleted first, so files from an earlier extraction
                                            // are not mixed in.
                                            if (!olmConverter.IsExtracted())
                                            {
                                                string zipfolder = tempPath + "\\zipOutput";

                                                if (Directory.Exists(zipfolder))
                                                {
                                                    try
                                                    {
                                                        DirectoryInfo di = new DirectoryInfo(zipfolder);
                                                        olmConverter.DeleteDirectory(di);
                                                    }
                                                    catch { }
                                                }

                                                olmConverter.ExtractSelectedEntries(zipItems);
                                            }
                                            int MigrateIndex = 0;
                                            int MigrateTotal = zipItems.Count;
                                            if (progressBar1.InvokeRequired)
                                            {
                                                progressBar1.Invoke(new MethodInvoker(() =>
                                                {
                                                    // Maximum is the item count plus 2, and Value is the
                                                    // count stored so far. For example, 10 items give
                                                    // Maximum 12 and a last Value of 10.
                                                    progressBar1.Maximum = (MigrateTotal + 2);
                                                }));
                                            }
                                            else
                                            {
                                                progressBar1.Maximum = (MigrateTotal + 2);
                                            }
                                            foreach (xFileInfo z in zipItems)
                                            {
                                                ArchiveFileInfo message = z.entry;
                                                String SubPath = "";

                                                MapiMessage MesssageItem = null;

                                                // With isFolderSelectionOption set, the item is
                                                // loaded from disk by FilePath; otherwise it is read
                                                // from its archive entry. GetzipItems fills the
                                                // matching member for each mode.
                                                if (currentRunningPrimaryNode.isFolderSelectionOption)
                                                {
                                                    MesssageItem = olmConverter.LoadItemAsMapiMessage(z.FilePath);
                                                    SubPath = z.FilePath;
                                                }
                                                else
                                                {
                                                    MesssageItem = olmConverter.ReadMessageFromArchive(message, message.FileName, out SubPath);
                                                }

                                                if (MesssageItem != null)
                                                {
                                                    // Checked before storing and counting, so a limited
                                                    // version stores items counted 0 to 29, thirty in
                                                    // all, and then leaves the folder.
                                                    if (SoftwareAs != StringConstants.isFullVersion && MigrateIndex > 29)
                                                    {
                                                        break;
                                                    }
                                                    // Items that fail to load are null and are skipped,
                                                    // with no count and no note.
                                                    storeItemAsMail(MesssageItem.MessageClass, MesssageItem);

                                                    MigrateIndex = MigrateIndex + 1;

                                                    if (stserver.InvokeRequired)
                                                    {
                                                        // Invoke blocks until the delegate has run, so the
                                                        // lambda reads MesssageItem before it is set to null
                                                        // below.
                                                        stserver.Invoke(new MethodInvoker(() =>
                                                        {
                                                            progressBar1.Value = MigrateIndex;
                                                            if (MesssageItem.Subject != null)
                                                                stserver.Text = SoftwareConstants.Blaze_Apps_Status_Completing + MigrateIndex + "/" + MigrateTotal + ") " + MesssageItem.Subject.ToString();
                                                        }));
                                                    }
                                                    else if (MesssageItem.Subject != null)
                                                    {
                                                        stserver.Text = SoftwareConstants.Blaze_Apps_Status_Completing + MigrateIndex + "/" + MigrateTotal + ") " + MesssageItem.Subject.ToString();
                                                    }

                                                    MesssageItem = null;
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    else if (FileType == SoftwareConstants.Blaze_Apps_Others_String_Msg)
                    {
                        string fileNameSS = Primarynode.FileName;
                        fileNameSS = fileNameSS.Replace(".rar", "");
                        fileNameSS = fileNameSS.Replace(".RAR", "");
                        DestinationStoreName = "Imported From " + fileNameSS;

                        // Each checked folder of this source is selected on its IMAP client and
                        // read page by page, 100 messages to a page. Each message is fetched,
                        // converted and stored through the same storeItemAsMail path as OLM items.
                        source_imap_client = Primarynode.source_imap_client;
                        FolderList = Primarynode.FolderList;
                        foreach (clsFolderList fd in FolderList)
                        {
                            if (cancel_loop)
                            {
                                break;
                            }

                            // The folder's own TreeNode is matched to this form's tree by FullPath
                            // through nodeChecked.
                            if (nodeChecked(fd.TreeNode.FullPath))
                            {
                                try
                                {
                                    Aspose.Email.Clients.Imap.ImapFolderInfo finfo = fd.folderInfo;
                                    int totalMessages = 0;
                                    ImapMessageInfoCollection coll = null;

                                    // Selecting by Name makes the listing and the fetches below
                                    // read this folder.
                                    source_imap_client.SelectFolder(finfo.Name);

                                    // Lists the first page. TotalCount covers the whole folder and
                                    // feeds the progress bar and the empty-folder test.
                                    ImapPageInfo pageInfo = source_imap_client.ListMessagesByPage(100);
                                    totalMessages = pageInfo.TotalCount;

                                    // An empty folder creates no target folder.
                                    if (totalMessages > 0)
                                    {
                                        String mailfoldername = finfo.Name.ToString();
                                        // The IMAP folder name is used as the target path, so a
                                        // hierarchical name is walked and created segment by
                                        // segment.
                                        FolderForMessageType = CreateSubFolderModified(mailfoldername, "");
                                        try
                                        {
                                            if (stserver.InvokeRequired)
                                            {
                                                stserver.Invoke(new MethodInvoker(() =>
                                                {
                                                    progressBar1.Maximum = totalMessages + 1;
                                                    if (finfo.Name != null)
                                                    {
                                                        labelcurrent.Text = fd.TreeNode.FullPath;
                                                        stserver.Text = SoftwareConstants.Blaze_Apps_Category_Title_Folder + finfo.Name;
                                                    }
                                                }));
                                            }
                                            else
                                            {
                                                progressBar1.Maximum = totalMessages + 1;
                                                if (finfo.Name != null)
                                                {
                                                    labelcurrent.Text = fd.TreeNode.FullPath;
                                                    stserver.Text = SoftwareConstants.Blaze_Apps_Category_Title_Folder + finfo.Name;
                                                }
                                            }

                                            if (totalMessages > 0)
                                            {
                                                int totalmigratedmails = 0;
                                                int i = 0;
                                                do
                                                {
                                                    if (pageInfo != null)
                                                    {
                                                        coll = pageInfo.Items;

                                                        if (coll != null)
                                                        {
                                                            foreach (ImapMessageInfo item in coll)
                                                            {
                                                                // Counted before the limit test. In a limited
                                                                // version messages 1 to 30 are handled, and the 31st
                                                                // raises the count to 31 and ends the page. Failed
                                                                // fetches still count.
                                                                totalmigratedmails++;
                                                                i = i + 1;
                                                                if (cancel_loop || (SoftwareAs != StringConstants.isFullVersion && totalmigratedmails > 30))
                                                                {
                                                                    break;
                                                                }

                                                                try
                                                                {
                                                                    MapiMessage MesssageItem = null;

                                                                    ImapMessageInfo messageInfo = item;
                                                                    if (messageInfo != null)
                                                                    {
                                                                        // Fetched by sequence number within the selected
                                                                        // folder, then converted to MapiMessage for
                                                                        // storeItemAsMail.
                                                                        Aspose.Email.MailMessage eml = source_imap_client.FetchMessage(messageInfo.SequenceNumber);
                                                                        if (eml != null)
                                                                        {
                                                                            MesssageItem = Aspose.Email.Mapi.MapiMessage.FromMailMessage(eml);
                                                                        }
                                                                    }

                                                                    if (MesssageItem != null)
                                                                    {

                                                                        storeItemAsMail(MesssageItem.MessageClass, MesssageItem);
                                                                        if (stserver.InvokeRequired)
                                                                        {
                                                                            stserver.Invoke(new MethodInvoker(() =>
                                                                            {
                                                                                progressBar1.Value = totalmigratedmails;
                                                                                if (MesssageItem.Subject != null)
                                                                                    stserver.Text = SoftwareConstants.Blaze_Apps_Status_Completing + totalmigratedmails + "/" + totalMessages + ") " + MesssageItem.Subject.ToString();
                                                                            }));
                                                                        }
                                                                        else if (MesssageItem.Subject != null)
                                                                        {
                                                                            stserver.Text = SoftwareConstants.Blaze_Apps_Status_Completing + totalmigratedmails + "/" + totalMessages + ") " + MesssageItem.Subject.ToString();
                                                                        }
                                                                    }
                                                                }
                                                                catch { }
                                                            }
                                                        }
                                                    }
                                                    // Goes on to the next page only in the full version,
                                                    // and only while the listing reports more pages. A
                                                    // limited version reads one page per folder.
                                                    if (SoftwareAs != StringConstants.isFullVersion || pageInfo == null || pageInfo.LastPage)
                                                    {
                                                        break;
                                                    }
                                                    // NextPage from the current page info requests the
                                                    // following page.
                                                    pageInfo = source_imap_client.ListMessagesByPage(pageInfo.NextPage);
                                                } while (true);
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                catch { }
                            }
                        }
                    }

                    // Marked completed once the branch returns, whether or not items failed or the
                    // run was cancelled.
                    Primarynode.Status = SoftwareConstants.Blaze_Apps_Status_Migration_Completed;
                    if (progressBar1.InvokeRequired)
                    {
                        progressBar1.Invoke(new MethodInvoker(() => {
                            migrationList.RefreshObject(Primarynode);
                        }));
                    }
                    else
                    {
                        migrationList.RefreshObject(Primarynode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Shown without a caption, from the worker thread.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Picks the files of the current source whose FolderPath equals folderPath exactly. With
        /// isFolderSelectionOption set, each result carries the file's FullFilePath; otherwise it
        /// carries the archive entry, matching what StartingMigrator reads in each mode. Names are
        /// lowercased before the metafile tests, so those tests ignore case.
        /// </summary>
        private List<xFileInfo> GetzipItems(string folderPath)
        {
            List<xFileInfo> olkItems = new List<xFileInfo>();

            foreach (OLMFileInfo o in currentRunningPrimaryNode.olmfileInfo)
            {
                // A new xFileInfo for each file, added at most once, because the two mode branches
                // exclude each other.
                xFileInfo items = new xFileInfo();
                if(currentRunningPrimaryNode.isFolderSelectionOption)
                {
                    if (folderPath == o.FolderPath)
                    {
                        if (o.FullFilePath.ToLower().Contains("metafile") && IgnoreMetafile)
                        {
                            if (o.FullFilePath.ToLower().Contains("folder"))
                            {
                                items.FilePath = o.FullFilePath;
                                olkItems.Add(items);
                            }
                            else if (o.FullFilePath.ToLower().Contains("file"))
                            {
                                items.FilePath = o.FullFilePath;
                                olkItems.Add(items);
                            }
                        }
                        else
                        {
                            items.FilePath = o.FullFilePath;
                            olkItems.Add(items);
                        }
                    }
                }

                if(!currentRunningPrimaryNode.isFolderSelectionOption)
                {
                    if (folderPath == o.FolderPath)
                    {
                        if (o.entry.FileName.ToLower().Contains("metafile") && IgnoreMetafile)
                        {
                            if (o.entry.FileName.ToLower().Contains("folder"))
                            {
                                items.entry = o.entry;
                                olkItems.Add(items);
                            }
                            else if (o.entry.FileName.ToLower().Contains("file"))
                            {
                                items.entry = o.entry;
                                olkItems.Add(items);
                            }
                        }
                        else
                        {
                            items.entry = o.entry;
                            olkItems.Add(items);
                        }
                    }
                }
            }
            return olkItems;
        }

        #endregion

        #region TreeView Check Event

        /// <summary>
        /// Adds every checked node under treenodecollection2 to the list it is given, parent before
        /// children. It also descends under unchecked nodes, so a checked child of an unchecked
        /// parent is still found. The list parameter hides the field of the same name.
        /// </summary>
        private void RecursiveTreeView(List<TreeNode> TreeNodeCollectionList, TreeNodeCollection treenodecollection2)
        {
            foreach (TreeNode tree in treenodecollection2)
            {
                if (tree.Checked)
                {
                    TreeNodeCollectionList.Add(tree);
                }
                RecursiveTreeView(TreeNodeCollectionList, tree.Nodes);
            }
        }

        /// <summary>
        /// Returns a fresh list on each call, built from the live tree.
        /// </summary>
        private List<TreeNode> GetTreeNodeCollection(TreeView re_tree)
        {
            List<TreeNode> TreeNodeCollectionList = new List<TreeNode>();
            RecursiveTreeView(TreeNodeCollectionList, re_tree.Nodes);
            return TreeNodeCollectionList;
        }

        /// <summary>
        /// Tells whether a node with this FullPath is checked in treeView1. The tree is read on the
        /// UI thread through Invoke, which blocks until the lambda has set result. The checked list
        /// is rebuilt on every call, so the cost grows with the tree size for each folder checked.
        /// </summary>
        private bool isNodeChecked(string Path)
        {
            bool result = false;

            MethodInvoker findNode = () =>
            {
                foreach (TreeNode t in GetTreeNodeCollection(treeView1))
                {
                    if (t.FullPath == Path)
                    {
                        result = true;
                        break;
                    }
                }
            };

            if (stserver.InvokeRequired)
            {
                stserver.Invoke(findNode);
            }
            else
            {
                findNode();
            }

            return result;
        }
        #endregion
        #endregion
    }
}
