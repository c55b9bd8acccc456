/*
 * Holds the export form's state and the helpers that the export routines share. The caller fills
 * public properties such as FileType, SoftwareAs, sourceFileListData, tempPath and the IMAP client
 * before an export starts, and the browse button then runs LoadData on a BackgroundWorker. Tree
 * helpers make checking a folder in treeView2 check or clear every folder under it, and let worker
 * code ask through the UI thread whether a folder path is checked. Other helpers pick a folder's
 * files out of the current source, test the date range and collect failed folders into
 * _statusText, while mouse handlers let the window be dragged by a panel.
 */
using Microsoft.Win32;
using SevenZip;
using LumiSoft.Net.Mime;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SyreNor
{
    public partial class SaveData : Form
    {
        #region "// Variable //"
        string saveAsType;
        private string _destinationPath;
        Mime _mime;
        System.Threading.Thread activeThread;
        System.Threading.ThreadStart ActiveThread_PROC;
        Aspose.Email.Storage.Pst.PersonalStorage pst;
        Aspose.Email.Storage.Pst.PersonalStorage pst1;
        Aspose.Email.Storage.Pst.FolderInfo _folderInfo;
        /// <summary>
        /// _statusText gathers one line per folder that was not exported, each line starting on a
        /// new line; the constructor starts it empty so lines can be appended.
        /// </summary>
        private string _statusText;
        private int _counter;
        string comboBoxText;
        string Destination;
        string strFrequency;
        int Count;
        int iTotalMessages;
        private string _extraText;
        /// <summary>
        /// currentSource is the source being exported; _FindAllFilesInSelectedFolder reads its
        /// files and its mode, so it must be set before that call.
        /// </summary>
        private sourceFileList currentSource;
        private int storeCount;
        private bool blnIgnoreMetafile;
        string _fileType;
        StreamWriter _writer;

        private TreeView _treeView;

        private string _softwareAs;
        private string _destinationStoreName;
        private string _sourceFilePath;

        private List<clsFolderList> _folderList;

        /// <summary>
        /// _valid is true only between a mouse press on the panel and its release, and
        /// Panel_MouseMove moves the form only while it is true.
        /// </summary>
        private bool _valid;
        //I use these two variables for customizing the start point and the end point of dragging     
        Point StartPoint, EndPoint;

        private Product _pd;

        //Creating a new list of type TreeNode, in order to use them easily and efficiently
        List<TreeNode> NodesList;

        private List<OLMFolderInfo> _olmfolderInfo;
        private List<OLMFileInfo> _olmfileInfo;
        private SevenZipExtractor _zipfile;
        /// <summary>
        /// _sourceFileListData is the list ConvertToNSF walks, with one store written per entry.
        /// </summary>
        private List<sourceFileList> _sourceFileListData;
        private List<ExportDataOption> _exportOptions;
        private string _tempPath;
        private PbDPJUIZDPGirL0LEp.i0jHj1XNK3aet4xltP _helper1;
        private bool _busy;
        /// <summary>
        /// olmConverter is shared by all archive sources and is reconfigured for each source at the
        /// start of its export.
        /// </summary>
        private Converters.OlmConverter olmConverter;
        private Aspose.Email.Clients.Imap.ImapClient _source_imap_client;

        #endregion "// Variable //"
        #region "Controls"
        private System.ComponentModel.IContainer components;
        private TextBox txtDestination;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private LinkLabel linkLabel1;
        private Button button1;
        private Button BrowseButton;
        private Button button3;
        private ProgressBar progressBar1;
        private Label label1;
        private FolderBrowserDialog folderBrowserDialog1;
        private LinkLabel linkLabel2;
        private TreeView treeView2;
        private StatusStrip statusStrip1;
        private Panel panel1;
        private ImageList imageList1;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private RadioButton radioButton3;
        private RadioButton radioButton4;
        private RadioButton radioButton5;
        private RadioButton radioButton6;
        private LinkLabel linkLabel3;
        private RadioButton radioButton7;
        private RadioButton radioButton8;
        private CheckBox checkBox1;
        private Label label2;
        private GroupBox groupBox3;
        private Label label3;
        private ComboBox comboBox1;
        private CheckBox checkBox2;
        private GroupBox groupBox4;
        private RadioButton radioButton9;
        private Panel panel2;
        private MRG.Controls.UI.LoadingCircle loadingCircle1;
        private Label label4;
        private GroupBox groupBox5;
        private CheckBox checkBox3;
        private Label label5;
        private Label label6;
        private DateTimePicker dateTimePicker1;
        private DateTimePicker dateTimePicker2;
        private BrightIdeasSoftware.FastObjectListView fastObjectListView1;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private BrightIdeasSoftware.OLVColumn olvColumn2;
        private Panel panel3;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        #endregion
        #region "Varibale_mail"

        /// <summary>
        /// When true, _FindAllFilesInSelectedFolder drops files matching one marker unless they
        /// also match one of two other markers.
        /// </summary>
        public bool IgnoreMetafile
        {
            get { return blnIgnoreMetafile; }
            set { blnIgnoreMetafile = value; }
        }

        public string FileType
        {
            get
            {
                return _fileType;
            }

            set
            {
                _fileType = value;
            }
        }

        public TreeView treeView
        {
            get
            {
                return _treeView;
            }

            set
            {
                _treeView = value;
            }
        }

        /// <summary>
        /// SoftwareAs sets the item limits in the export: the value blaze lifts them, and any other
        /// value caps each folder at thirty items.
        /// </summary>
        public string SoftwareAs
        {
            get
            {
                return _softwareAs;
            }

            set
            {
                _softwareAs = value;
            }
        }

        public string DestinationStoreName
        {
            get
            {
                return _destinationStoreName;
            }

            set
            {
                _destinationStoreName = value;
            }
        }

        public string SourceFilePath
        {
            get
            {
                return _sourceFilePath;
            }

            set
            {
                _sourceFilePath = value;
            }
        }
        


        /// <summary>
        /// FolderList holds the IMAP folders together with their tree nodes;
        /// GetSelectedFolderChecked copes with it being null, while the IMAP export reads it after
        /// copying it from the source.
        /// </summary>
        public List<clsFolderList> FolderList
        {
            get
            {
                return _folderList;
            }

            set
            {
                _folderList = value;
            }
        }




        public Product pd
        {
            get
            {
                return _pd;
            }

            set
            {
                _pd = value;
            }
        }

        public List<OLMFolderInfo> olmfolderInfo
        {
            get
            {
                return _olmfolderInfo;
            }

            set
            {
                _olmfolderInfo = value;
            }
        }

        public List<OLMFileInfo> olmfileInfo
        {
            get
            {
                return _olmfileInfo;
            }

            set
            {
                _olmfileInfo = value;
            }
        }

        public SevenZipExtractor zipfile
        {
            get { return _zipfile; }
            set { _zipfile = value; }
        }

        public List<sourceFileList> sourceFileListData
        {
            get { return _sourceFileListData; }
            set { _sourceFileListData = value; }
        }
        /// <summary>
        /// tempPath is where olmConverter extracts archive entries, inside an ExtractedOlmFolder
        /// subfolder that is cleared before a fresh extraction.
        /// </summary>
        public string tempPath
        {
            get
            {
                return _tempPath;
            }

            set
            {
                _tempPath = value;
            }
        }


        #endregion

        public Aspose.Email.Clients.Imap.ImapClient source_imap_client
        {
            get { return _source_imap_client; }
            set { _source_imap_client = value; }
        }
        /// <summary>
        /// Fields get their starting values before the controls are built; storeCount starts at 1,
        /// and NodesList and _exportOptions start as empty lists.
        /// </summary>
        public SaveData()
        {
            saveAsType = CommonMethods.GetValueFromKey(25480);

            _statusText = "";
            storeCount = 1;
            StartPoint = new Point(0, 0);
            NodesList = new List<TreeNode>();
            _exportOptions = new List<ExportDataOption>();

            InitializeComponent();
        }

        #region"MOUSE EVENTS"
        /// <summary>
        /// The press point is kept relative to the panel, so that the move handler can keep that
        /// same point under the cursor.
        /// </summary>
        private void Panel_MouseDown(object sender, MouseEventArgs e)
        {
            //Setting the _valid flag value to true, in order to start the dragging process.
            _valid = true;

            //Setting the values of StartPoint.
            StartPoint = new Point(e.X, e.Y);
        }

        //Occurs when the user releases a mouse button 
        private void EMS_File_Open_MouseUp(object sender, MouseEventArgs e)
        {
            //Here, the user has already released the mouse button, so it is not possible for him to continue dragging so we are terminating the _valid flag process.
            _valid = false;
        }

        //Occurs when the user moves the mouse 
        private void Panel_MouseMove(object sender, MouseEventArgs e)
        {
            // While dragging, the form's location is the cursor's screen position less the press
            // offset: a press at (10, 5) with the cursor mapped to screen (300, 200) puts the form
            // at (290, 195).
            if (_valid)
            {
                Point temp = PointToScreen(e.Location);
                Location = new Point(temp.X - StartPoint.X, temp.Y - StartPoint.Y);
            }
        }


        /// <summary>
        /// Returns true when a COM class resolves by ProgID. It tries an unversioned name first
        /// and, failing that, a versioned name built from the highest numeric subkey of a key under
        /// the current user. Any failure leaves classType null and so gives false.
        /// </summary>
        private bool IsOutlookInstalled()
        {
            Type classType = null;

            try
            {
                classType = Type.GetTypeFromProgID(CommonMethods.GetValueFromKey(41504), false);
                if (classType == null)
                {
                    RegistryKey OutlookKey = null;
                    try
                    {
                        OutlookKey = Registry.CurrentUser.OpenSubKey(CommonMethods.GetValueFromKey(41546), false);
                        if (OutlookKey != null)
                        {
                            double maxVersion = 0.0;
                            double curVersion = 0.0;
                            // A subkey name that does not parse as an invariant number sets
                            // curVersion to 0, so it never wins; with subkeys 14.0 and 16.0 the
                            // highest is 16.
                            foreach (string key in OutlookKey.GetSubKeyNames())
                            {
                                double.TryParse(key, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out curVersion);
                                if (curVersion > maxVersion)
                                {
                                    maxVersion = curVersion;
                                }
                            }
                            OutlookKey.Close();
                            if (maxVersion != 0.0)
                            {
                                // The version is turned back into text with the current culture,
                                // and one substring of it is replaced before it is appended to the
                                // ProgID prefix; all three strings come from keys.
                                classType = Type.GetTypeFromProgID(CommonMethods.GetValueFromKey(41600) + maxVersion.ToString().Replace(CommonMethods.GetValueFromKey(2284), CommonMethods.GetValueFromKey(37974)), false);
                            }
                        }
                    }
                    catch
                    {
                        // The key is also closed on error, because an exception while reading
                        // subkeys skips the Close above.
                        if (OutlookKey != null)
                        {
                            OutlookKey.Close();
                        }
                    }
                }
            }
            catch
            {
            }

            return (classType != null);
        }
        #endregion
        #region "Button Event"

        /// <summary>
        /// _destinationPath must be set, otherwise the handler warns and returns. The button's
        /// caption decides the action: with the caption from key 41718 it starts LoadData on a new
        /// BackgroundWorker, and with any other caption it closes the form. Messages use
        /// pd.pd_title, so pd must be set before the click.
        /// </summary>
        private void BrowseButton_Click(object sender, EventArgs e)
        {
            try
            {
                Count = 0;
                if (_destinationPath == "" || _destinationPath == null)
                {
                    MessageBox.Show(CommonMethods.GetValueFromKey(41644), pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                if (BrowseButton.Text == CommonMethods.GetValueFromKey(41718))
                {
                    // When SoftwareAs differs from a key value an information message is shown
                    // first, but loading starts either way.
                    if (SoftwareAs != CommonMethods.GetValueFromKey(11918))
                    {
                        MessageBox.Show(CommonMethods.GetValueFromKey(41744), pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    try
                    {
                        // DoWork runs on a thread-pool thread rather than the UI thread, no
                        // completion handler is attached, and any exception from starting the
                        // worker is ignored.
                        BackgroundWorker _BackgroundWorker = new BackgroundWorker();
                        _BackgroundWorker.DoWork += new DoWorkEventHandler(LoadData);
                        _BackgroundWorker.RunWorkerAsync();
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

        }
        #endregion
        #region "Function Event"
        #region Show Hidden Folder
        /// <summary>
        /// The range covers whole days: it starts at midnight of fromTime's day and ends just
        /// before midnight after toTime's day, so any time on the last day still counts and the
        /// pickers' times of day are ignored.
        /// </summary>
        private bool ShowHiddenTargetFolderDateByDateRange(DateTime checkTime, DateTime fromTime, DateTime toTime)
        {
            return fromTime.Date <= checkTime && checkTime < toTime.Date.AddDays(1);
        }

        // Keeps a folder or item that could not be exported, and why, for the message the export ends with.
        private void NoteNotExported(string name, Exception ex)
        {
            _statusText += Environment.NewLine + StringConstants.strNotExported + name + " (" + ex.Message + ")";
        }

        // An IMAP folder counts only if it holds messages: one that holds folders alone can't be selected.
        private void NoteNotExported(clsFolderList folder, Exception ex)
        {
            if (folder.folderInfo.TotalMessageCount > 0)
            {
                NoteNotExported(folder.TreeNode.FullPath, ex);
            }
        }

        #endregion
        /// <summary>
        /// Returns the Checked state of the first node in NodesList whose FullPath matches, or
        /// false when none matches.
        /// </summary>
        private bool getFolderChecked(string fullPath)
        {
            bool flag = false;
            foreach (TreeNode item in NodesList)
            {
                if (item.FullPath == fullPath)
                {
                    if (item.Checked)
                    {
                        flag = true;
                        break;
                    }
                    else
                    {
                        flag = false;
                        break;
                    }
                }

            }

            return flag;
        }
        /// <summary>
        /// Sets every node below tnSelectedNode to blnCheck, depth first. Every return in this
        /// method is false, so the loop never stops early and the whole subtree is visited.
        /// </summary>
        private bool _ButtonUnSubscribeChildNodes(TreeNode tnSelectedNode, bool blnCheck)
        {
            if (tnSelectedNode.Nodes.Count == 0)
            {
                return false;
            }

            foreach (TreeNode child in tnSelectedNode.Nodes)
            {

                child.Checked = blnCheck;

                //Call recursive function.
                if (_ButtonUnSubscribeChildNodes(child, blnCheck))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checking or clearing a node does the same to every node below it. BeginUpdate and
        /// EndUpdate around the cascade hold off repainting until it is done, and Invoke called
        /// from the UI thread runs them at once.
        /// </summary>
        private void tvwFolders_AfterCheck(object sender, TreeViewEventArgs e)
        {
            treeView2.Invoke(new

            MethodInvoker(treeView2.BeginUpdate));
            //Get the selected parent node.
            if (e.Node.Checked)
            {
                _ButtonUnSubscribeChildNodes(e.Node, true);
            }
            else
            {
                _ButtonUnSubscribeChildNodes(e.Node, false);
            }
            treeView2.Invoke(new MethodInvoker(treeView2.EndUpdate));

        }

        /// <summary>
        /// Builds the item list for one folder from currentSource.olmfileInfo, keeping only files
        /// whose FolderPath equals FullPath exactly. Folder-selection sources get FilePath filled
        /// and archive sources get entry, which matches what ConvertToNSF reads in each mode. Each
        /// kept file gets its own new xFileInfo.
        /// </summary>
        private List<xFileInfo> _FindAllFilesInSelectedFolder(string FullPath)
        {
            List<xFileInfo> _fileList = new List<xFileInfo>();
            foreach (OLMFileInfo item in currentSource.olmfileInfo)
            {
                xFileInfo _file = new xFileInfo();
                if (currentSource.isFolderSelectionOption == true)
                {
                    if (FullPath == item.FolderPath)
                    {
                        // With IgnoreMetafile on, a file whose lowercased path contains the first
                        // marker is kept only if it also contains one of the other two. With the
                        // flag off, or without that marker, the file is kept.
                        if (item.FullFilePath.ToLower().Contains(CommonMethods.GetValueFromKey(11572)) && IgnoreMetafile == true)
                        {
                            if (item.FullFilePath.ToLower().Contains(CommonMethods.GetValueFromKey(10510)))
                            {
                                _file.FilePath = item.FullFilePath;
                                _fileList.Add(_file);
                            }
                            else if (item.FullFilePath.ToLower().Contains(CommonMethods.GetValueFromKey(11586)))
                            {
                                _file.FilePath = item.FullFilePath;
                                _fileList.Add(_file);
                            }
                        }
                        else
                        {
                            _file.FilePath = item.FullFilePath;
                            _fileList.Add(_file);
                        }

                    }
                }
                else if (currentSource.isFolderSelectionOption == false)
                {
                    // The same rule is applied to the archive entry's file name instead of a path
                    // on disk.
                    if (FullPath == item.FolderPath)
                    {
                        if (item.entry.FileName.ToLower().Contains(CommonMethods.GetValueFromKey(11572)) && IgnoreMetafile == true)
                        {
                            if (item.entry.FileName.ToLower().Contains(CommonMethods.GetValueFromKey(10510)))
                            {
                                _file.entry = item.entry;
                                _fileList.Add(_file);
                            }
                            else if (item.entry.FileName.ToLower().Contains(CommonMethods.GetValueFromKey(11586)))
                            {
                                _file.entry = item.entry;
                                _fileList.Add(_file);
                            }
                        }
                        else
                        {
                            _file.entry = item.entry;
                            _fileList.Add(_file);
                        }
                    }
                }
            }
            return _fileList;
        }

        /// <summary>
        /// Returns true only when some FolderList entry has the same tree path and its own node is
        /// checked; returns false when FolderList is null or nothing matches.
        /// </summary>
        private bool GetSelectedFolderChecked(TreeNode tnSelectedNode)
        {
            bool flag = false;
            if (FolderList != null)
            {
                foreach (clsFolderList item in FolderList)
                {
                    if (tnSelectedNode.FullPath == item.TreeNode.FullPath && item.TreeNode.Checked == true)
                    {
                        flag = true;
                        break;
                    }

                }
            }
            return flag;
        }
        /// <summary>
        /// Deletes a folder's files, then its subfolders if recursive is set, then the folder
        /// itself, ignoring each failed delete. It returns false only when the folder does not
        /// exist, and true otherwise even if something was left behind. Without recursive, a folder
        /// that has subfolders keeps them and is not removed, since a non-recursive
        /// Directory.Delete fails on a folder that is not empty.
        /// </summary>
        public static bool EraseDirectory(string folderPath, bool recursive)
        {
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    return false;
                }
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
                        foreach (string directory in Directory.GetDirectories(folderPath))
                        {
                            try
                            {
                                SaveData.EraseDirectory(directory, recursive);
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
        /// Appends each non-empty backslash-separated part of strFolderPath to strToolPath, so
        /// C:\out and \Inbox\Sub give C:\out\Inbox\Sub and doubled separators are dropped. It only
        /// builds the path string and creates nothing on disk.
        /// </summary>
        private string CrateFolderHirarchyFromPath(string strToolPath, string strFolderPath)
        {
            string strTempPath = strToolPath;
            string[] strFolders = strFolderPath.Split('\\');
            for (int i = 0; i < strFolders.Length; i++)
            {
                if (!string.IsNullOrEmpty(strFolders[i]))
                {
                    strTempPath = Path.Combine(strTempPath, strFolders[i]);


                }
            }

            return strTempPath;
        }
        /// <summary>
        /// Adds checked nodes in pre-order and descends into every node, so a checked child under
        /// an unchecked parent is still found.
        /// </summary>
        private void FindCheckedNode(List<TreeNode> allFolder, TreeNodeCollection child)
        {
            foreach (TreeNode node in child)
            {
                if (node.Checked)
                {
                    allFolder.Add(node);
                }
                FindCheckedNode(allFolder, node.Nodes);
            }
        }

        private List<TreeNode> FindCheckedNode(TreeView treeView)
        {
            List<TreeNode> allFolder = new List<TreeNode>();
            FindCheckedNode(allFolder, treeView.Nodes);
            return allFolder;
        }

        /// <summary>
        /// Returns true when treeView2 has a checked node with exactly this FullPath. Off the UI
        /// thread the search runs through BrowseButton.Invoke, which waits for it, so isSelected is
        /// set before the return. Each call walks the whole tree again.
        /// </summary>
        private bool FilterFolder(string TreeNodePathNameFullPath)
        {
            bool isSelected = false;
            if (BrowseButton.InvokeRequired)
            {
                BrowseButton.Invoke(new MethodInvoker(delegate
                {
                    foreach (TreeNode treeNode in FindCheckedNode(treeView2))
                    {
                        if (treeNode.FullPath == TreeNodePathNameFullPath)
                        {
                            isSelected = true;
                            break;
                        }
                    }
                }));
            }
            else
            {
                List<TreeNode> allFolder = FindCheckedNode(treeView2);
                foreach (TreeNode treeNode in allFolder)
                {
                    if (treeNode.FullPath == TreeNodePathNameFullPath)
                    {
                        isSelected = true;
                        break;
                    }
                }
            }
            return isSelected;
        }

        #endregion


    }

}
