using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Aspose.Email.Clients.Imap;
using Aspose.Email.Mapi;
using MRG.Controls.UI;
using Microsoft.Exchange.WebServices.Data;
using OutlookStyleControls;
using BrightIdeasSoftware;
using SevenZip;

namespace SyreNor
{
    public partial class Form1 : Form
    {
        #region Fields
        private string tempPath;
        private string zdAPegSeIM;
        private List<clsFolderList> FolderList = new List<clsFolderList>();
        private string FileType;
        private List<OLMFolderInfo> olmfolderInfo = new List<OLMFolderInfo>();
        private List<OLMFileInfo> olmfileInfo = new List<OLMFileInfo>();
        private SevenZipExtractor zipfile;
        private List<sourceFileList> sourceFileListData = new List<sourceFileList>();
        private string DestinationStoreName;
        private string SourceOLMPath;
        private ExchangeService exchange_client;
        private bool connecting_thread;
        private List<string> MailBoxList;
        private string defaultusername;
        private string usertype;
        private Lisense lc;
        private Product pd;
        private ImapClient source_imap_client;
        private bool source_connecting_thread;
        private string source_defaultusername;
        private bool isLoading;
        private bool isTreeLoaded;
        private bool cancelProcess;
        private bool Pk6Pg0Ston;
        private clsFolderList selectedImapFolder;
        private List<ImapMessageInfo> imapMessageList;
        private List<clsMessageHeader> imapMessageHeaders;
        private List<clsMessageHeader> olmMessageHeaders;
        private List<xFileInfo> folderFiles;
        private string selectedFolderPath;
        private string currentFolderPath;
        private sourceFileList currentSource;
        private sourceFileList nodeSource;
        private Converters.OlmConverter olmConverter = new Converters.OlmConverter();
        private bool ignoreMetafile;
        private bool isFolderSelectionOption;
        private string VxTPcDOKjv = System.Configuration.ConfigurationManager.AppSettings["RegistryKey"];
        private int reg_bit;
        private string PdName;
        private IconListManager iconListManager;

        [DllImport("kernel32", SetLastError = true)]
        private static extern IntPtr LoadLibrary(string libraryName);

        [DllImport("kernel32", SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
        #endregion

        public Form1()
        {
            this.Load += (s, e) => Splasher.Close();
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openFileToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem startConversionToolStripMenuItem1;
        private ToolStripMenuItem EXITToolStripMenuItem;
        private ToolStripMenuItem buyNowToolStripMenuItem1;
        private ToolStripMenuItem aboutToolStripMenuItem1;
        private ToolStripMenuItem migrateToolStripMenuItem;
        private ToolStripMenuItem gmailServerToolStripMenuItem;
        private ToolStripMenuItem connectToOutlookFileToolStripMenuItem1;
        private ToolStripMenuItem helpMenuToolStripMenuItem;
        private ToolStripMenuItem technicalSupportToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem1;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem buyNowToolStripMenuItem;
        private ToolStripMenuItem registrationToolStripMenuItem1;
        private ToolStripMenuItem registerToolStripMenuItem;
        private Panel buttonPanel;
        private Button btnBrowse;
        private Button btnClose;
        private CheckBox chkSkipAttachments;
        private SplitContainer mainSplit;
        private Label lblFolderCaption;
        private TreeView folderTreeView;
        private ImageList folderImageList;
        private OutlookBar outlookBar;
        private SplitContainer messageSplit;
        private FastObjectListView listViewMessageList;
        private OLVColumn columnSender;
        private OLVColumn columnSubject;
        private OLVColumn columnDate;
        private TextBox txtMessagePreview;
        private ListView listViewAttachments;
        private ImageList smallIconList;
        private ImageList largeIconList;
        private Panel waitPanel;
        private LoadingCircle loadingCircle;
        private Label lblPleaseWait;
        private Label lblWaitStatus;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusLabel;
        private ToolStripProgressBar progressBar;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem("File");
            this.openFileToolStripMenuItem = new ToolStripMenuItem("Open IMAP Account...");
            this.saveToolStripMenuItem = new ToolStripMenuItem("Export...");
            this.startConversionToolStripMenuItem1 = new ToolStripMenuItem("Start Conversion");
            this.EXITToolStripMenuItem = new ToolStripMenuItem("Stop Loading");
            this.buyNowToolStripMenuItem1 = new ToolStripMenuItem("Close");
            this.aboutToolStripMenuItem1 = new ToolStripMenuItem("Exit");
            this.migrateToolStripMenuItem = new ToolStripMenuItem("Migrate");
            this.gmailServerToolStripMenuItem = new ToolStripMenuItem("IMAP Migration...");
            this.connectToOutlookFileToolStripMenuItem1 = new ToolStripMenuItem("Office 365...");
            this.helpMenuToolStripMenuItem = new ToolStripMenuItem("Help");
            this.technicalSupportToolStripMenuItem = new ToolStripMenuItem("Help");
            this.helpToolStripMenuItem = new ToolStripMenuItem("Technical Support");
            this.helpToolStripMenuItem1 = new ToolStripMenuItem("Product Website");
            this.aboutToolStripMenuItem = new ToolStripMenuItem("About");
            this.buyNowToolStripMenuItem = new ToolStripMenuItem("Buy Now");
            this.registrationToolStripMenuItem1 = new ToolStripMenuItem("Purchase License");
            this.registerToolStripMenuItem = new ToolStripMenuItem("Register...");
            this.buttonPanel = new Panel();
            this.btnBrowse = new Button();
            this.btnClose = new Button();
            this.chkSkipAttachments = new CheckBox();
            this.mainSplit = new SplitContainer();
            this.lblFolderCaption = new Label();
            this.folderTreeView = new TreeView();
            this.folderImageList = new ImageList(this.components);
            this.outlookBar = new OutlookBar();
            this.messageSplit = new SplitContainer();
            this.listViewMessageList = new FastObjectListView();
            this.columnSender = new OLVColumn();
            this.columnSubject = new OLVColumn();
            this.columnDate = new OLVColumn();
            this.txtMessagePreview = new TextBox();
            this.listViewAttachments = new ListView();
            this.smallIconList = new ImageList(this.components);
            this.largeIconList = new ImageList(this.components);
            this.waitPanel = new Panel();
            this.loadingCircle = new LoadingCircle();
            this.lblPleaseWait = new Label();
            this.lblWaitStatus = new Label();
            this.statusStrip1 = new StatusStrip();
            this.statusLabel = new ToolStripStatusLabel();
            this.progressBar = new ToolStripProgressBar();
            this.SuspendLayout();
            //
            // menuStrip (menu)
            //
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.openFileToolStripMenuItem, this.saveToolStripMenuItem, this.startConversionToolStripMenuItem1,
                this.EXITToolStripMenuItem, this.buyNowToolStripMenuItem1, this.aboutToolStripMenuItem1 });
            this.migrateToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.gmailServerToolStripMenuItem, this.connectToOutlookFileToolStripMenuItem1 });
            this.helpMenuToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.technicalSupportToolStripMenuItem, this.helpToolStripMenuItem, this.helpToolStripMenuItem1,
                this.aboutToolStripMenuItem, this.buyNowToolStripMenuItem, this.registrationToolStripMenuItem1, this.registerToolStripMenuItem });
            this.menuStrip.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.migrateToolStripMenuItem, this.helpMenuToolStripMenuItem });
            this.menuStrip.Name = "menuStrip";
            this.openFileToolStripMenuItem.Click += new EventHandler(this.openFileToolStripMenuItem_Click);
            this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);
            this.startConversionToolStripMenuItem1.Click += new EventHandler(this.startConversionToolStripMenuItem1_Click);
            this.EXITToolStripMenuItem.Click += new EventHandler(this.EXITToolStripMenuItem_Click);
            this.buyNowToolStripMenuItem1.Click += new EventHandler(this.buyNowToolStripMenuItem1_Click);
            this.aboutToolStripMenuItem1.Click += new EventHandler(this.aboutToolStripMenuItem1_Click);
            this.aboutToolStripMenuItem1.Click += new EventHandler(this.aboutToolStripMenuItem1_Click_1);
            this.gmailServerToolStripMenuItem.Click += new EventHandler(this.gmailServerToolStripMenuItem_Click_1);
            this.connectToOutlookFileToolStripMenuItem1.Click += new EventHandler(this.connectToOutlookFileToolStripMenuItem1_Click);
            this.technicalSupportToolStripMenuItem.Click += new EventHandler(this.technicalSupportToolStripMenuItem_Click);
            this.helpToolStripMenuItem.Click += new EventHandler(this.helpToolStripMenuItem_Click);
            this.helpToolStripMenuItem1.Click += new EventHandler(this.helpToolStripMenuItem1_Click);
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
            this.buyNowToolStripMenuItem.Click += new EventHandler(this.buyNowToolStripMenuItem_Click);
            this.registrationToolStripMenuItem1.Click += new EventHandler(this.registrationToolStripMenuItem1_Click);
            this.registerToolStripMenuItem.Click += new EventHandler(this.registerToolStripMenuItem_Click_1);
            //
            // buttonPanel
            //
            this.btnBrowse.Text = "Browse OLM...";
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(110, 27);
            this.btnBrowse.Location = new Point(6, 5);
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.btnClose.Text = "Close";
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(80, 27);
            this.btnClose.Location = new Point(122, 5);
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.chkSkipAttachments.Text = "Skip attachment files";
            this.chkSkipAttachments.Name = "chkSkipAttachments";
            this.chkSkipAttachments.AutoSize = true;
            this.chkSkipAttachments.Location = new Point(214, 10);
            this.chkSkipAttachments.CheckedChanged += (s, e) => this.ignoreMetafile = this.chkSkipAttachments.Checked;
            this.chkSkipAttachments.Checked = true;
            this.buttonPanel.Controls.Add(this.btnBrowse);
            this.buttonPanel.Controls.Add(this.btnClose);
            this.buttonPanel.Controls.Add(this.chkSkipAttachments);
            this.buttonPanel.Dock = DockStyle.Top;
            this.buttonPanel.Height = 37;
            //
            // folder tree, its caption and the category bar
            //
            this.folderImageList.ColorDepth = ColorDepth.Depth32Bit;
            this.folderImageList.ImageSize = new Size(16, 16);
            foreach (Color color in new[] { Color.Goldenrod, Color.SteelBlue, Color.SeaGreen, Color.RoyalBlue, Color.Gray, Color.Firebrick, Color.SaddleBrown, Color.MediumPurple, Color.DarkOrange, Color.DimGray })
            {
                Bitmap icon = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(icon))
                using (SolidBrush brush = new SolidBrush(color))
                {
                    g.FillRectangle(brush, 2, 4, 12, 9);
                }
                this.folderImageList.Images.Add(icon);
            }
            this.lblFolderCaption.Text = "Mail Folders";
            this.lblFolderCaption.Name = "lblFolderCaption";
            this.lblFolderCaption.Dock = DockStyle.Top;
            this.lblFolderCaption.Height = 22;
            this.lblFolderCaption.TextAlign = ContentAlignment.MiddleLeft;
            this.lblFolderCaption.Font = new Font(this.Font, FontStyle.Bold);
            this.folderTreeView.CheckBoxes = true;
            this.folderTreeView.ImageList = this.folderImageList;
            this.folderTreeView.HideSelection = false;
            this.folderTreeView.Name = "folderTreeView";
            this.folderTreeView.Dock = DockStyle.Fill;
            this.folderTreeView.AfterSelect += new TreeViewEventHandler(this.treeViewOLMFolder_AfterSelect);
            this.folderTreeView.AfterCheck += new TreeViewEventHandler(this.folderTreeView_AfterCheck);
            foreach (string category in new[] { "Mail", "Contacts", "Calendar", "Notes", "Tasks", "Journal" })
            {
                this.outlookBar.Buttons.Add(new OutlookBarButton(category, null));
            }
            this.outlookBar.Name = "outlookBar";
            this.outlookBar.Dock = DockStyle.Bottom;
            this.outlookBar.Height = 180;
            this.outlookBar.ButtonClicked += new OutlookBar.ButtonClickEventHandler(this.outlookBar_ButtonClicked);
            //
            // message list, preview and attachments
            //
            this.columnSender.Text = "Sender";
            this.columnSender.AspectName = "szFrom";
            this.columnSender.Width = 220;
            this.columnSubject.Text = "Subject";
            this.columnSubject.AspectName = "szSubject";
            this.columnSubject.Width = 320;
            this.columnDate.Text = "Date";
            this.columnDate.AspectName = "szDate";
            this.columnDate.Width = 150;
            this.listViewMessageList.Columns.AddRange(new ColumnHeader[] { this.columnSender, this.columnSubject, this.columnDate });
            this.listViewMessageList.Name = "listViewMessageList";
            this.listViewMessageList.Dock = DockStyle.Fill;
            this.listViewMessageList.MultiSelect = false;
            this.listViewMessageList.DoubleClick += new EventHandler(this.listViewMessageList_DoubleClick);
            this.txtMessagePreview.Multiline = true;
            this.txtMessagePreview.ReadOnly = true;
            this.txtMessagePreview.ScrollBars = ScrollBars.Both;
            this.txtMessagePreview.Name = "txtMessagePreview";
            this.txtMessagePreview.Dock = DockStyle.Fill;
            this.listViewAttachments.Name = "listViewAttachments";
            this.listViewAttachments.Dock = DockStyle.Bottom;
            this.listViewAttachments.Height = 60;
            this.listViewAttachments.View = View.List;
            this.messageSplit.Dock = DockStyle.Fill;
            this.messageSplit.Orientation = Orientation.Horizontal;
            this.messageSplit.Panel1.Controls.Add(this.listViewMessageList);
            this.messageSplit.Panel1.Controls.Add(this.lblWaitStatus);
            this.messageSplit.Panel2.Controls.Add(this.txtMessagePreview);
            this.messageSplit.Panel2.Controls.Add(this.listViewAttachments);
            this.mainSplit.Dock = DockStyle.Fill;
            this.mainSplit.Panel1.Controls.Add(this.folderTreeView);
            this.mainSplit.Panel1.Controls.Add(this.lblFolderCaption);
            this.mainSplit.Panel1.Controls.Add(this.outlookBar);
            this.mainSplit.Panel2.Controls.Add(this.messageSplit);
            //
            // waitPanel (wait panel)
            //
            this.loadingCircle.Name = "loadingCircle";
            this.loadingCircle.Size = new Size(40, 40);
            this.loadingCircle.Location = new Point(10, 10);
            this.lblPleaseWait.Text = "Please wait...";
            this.lblPleaseWait.Name = "lblPleaseWait";
            this.lblPleaseWait.Location = new Point(60, 12);
            this.lblPleaseWait.AutoSize = true;
            this.lblWaitStatus.Name = "lblWaitStatus";
            this.lblWaitStatus.Dock = DockStyle.Top;
            this.lblWaitStatus.Height = 20;
            this.waitPanel.Controls.Add(this.loadingCircle);
            this.waitPanel.Controls.Add(this.lblPleaseWait);
            this.waitPanel.Name = "waitPanel";
            this.waitPanel.BorderStyle = BorderStyle.FixedSingle;
            this.waitPanel.Size = new Size(400, 62);
            this.waitPanel.Location = new Point(300, 250);
            this.waitPanel.Visible = false;
            //
            // statusStrip1
            //
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Spring = true;
            this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(200, 16);
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.statusLabel, this.progressBar });
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.ItemClicked += new ToolStripItemClickedEventHandler(this.statusStrip1_ItemClicked);
            //
            // Form1
            //
            this.ClientSize = new Size(1000, 640);
            this.Controls.Add(this.waitPanel);
            this.Controls.Add(this.mainSplit);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.statusStrip1);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "Form1";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = System.Configuration.ConfigurationManager.AppSettings["ProductTitle"];
            this.Load += new EventHandler(this.Form1_Load);
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
            this.mainSplit.SplitterDistance = 280;
            this.messageSplit.SplitterDistance = 300;
        }
        #endregion
    }
}
