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
using Paravit;
using SevenZip;

namespace SyreNor
{
    public partial class Form1 : Form
    {
        #region Fields
        private string gdBPil2ZTc;
        private string zdAPegSeIM;
        private List<clsFolderList> JTPP7wu7YM = new List<clsFolderList>();
        private string fPvOHjWVOh;
        private List<OLMFolderInfo> olmfolderInfo = new List<OLMFolderInfo>();
        private List<OLMFileInfo> olmfileInfo = new List<OLMFileInfo>();
        private SevenZipExtractor jgyPz0F5u0;
        private List<sourceFileList> sourceFileListData = new List<sourceFileList>();
        private string bDZP4h0XQS;
        private string yQUPnA0Uom;
        private ExchangeService exchange_client;
        private bool connecting_thread;
        private List<string> OdqO1Fiong;
        private string defaultusername;
        private string usertype;
        private Lisense lc;
        private Product pd;
        private ImapClient source_imap_client;
        private bool source_connecting_thread;
        private string source_defaultusername;
        private bool L03P6jBpO6;
        private bool lo0PDGwm0N;
        private bool WkCPFENyCk;
        private bool Pk6Pg0Ston;
        private clsFolderList C6IPp1i8ix;
        private List<ImapMessageInfo> ME1PXH4N7M;
        private List<clsMessageHeader> hY5PVSglas;
        private List<clsMessageHeader> VlrOk9Ueqs;
        private List<xFileInfo> iZjPI8IVWi;
        private string yXkPw9gLH6;
        private string z89PawLHOS;
        private sourceFileList imZO2bDHag;
        private sourceFileList yLTP56aUfF;
        private Converters.OlmConverter qgbPQRJi2T = new Converters.OlmConverter();
        private bool v22OyxJJKM;
        private bool k1tO8vpW27;
        private string VxTPcDOKjv = System.Configuration.ConfigurationManager.AppSettings["RegistryKey"];
        private int reg_bit;
        private string PdName;
        private IconListManager llDPNLWM1W;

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
        private System.ComponentModel.IContainer H42Ofaj7C4;
        private MenuStrip zISOUHwsC6;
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
        private Label w5WOtwPNZS;
        private TreeView WMCOxvkwFl;
        private ImageList bKY33RV11M;
        private OutlookBar f8BOAEl0Iu;
        private SplitContainer messageSplit;
        private FastObjectListView CrlOiuVPoT;
        private OLVColumn GHyOXR65Sx;
        private OLVColumn tIvOV0kZSI;
        private OLVColumn oNxOQvq8nH;
        private TextBox txtMessagePreview;
        private ListView z87O01Fghm;
        private ImageList VgxPMMNhQj;
        private ImageList XbsPt8iqKG;
        private Panel EeP3K5F387;
        private LoadingCircle yv93GeBZ1E;
        private Label Mf63WxSo1W;
        private Label vE83uxGCJx;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tgBOFXFKEL;
        private ToolStripProgressBar ehPOc3IIl6;

        private void InitializeComponent()
        {
            this.H42Ofaj7C4 = new System.ComponentModel.Container();
            this.zISOUHwsC6 = new MenuStrip();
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
            this.w5WOtwPNZS = new Label();
            this.WMCOxvkwFl = new TreeView();
            this.bKY33RV11M = new ImageList(this.H42Ofaj7C4);
            this.f8BOAEl0Iu = new OutlookBar();
            this.messageSplit = new SplitContainer();
            this.CrlOiuVPoT = new FastObjectListView();
            this.GHyOXR65Sx = new OLVColumn();
            this.tIvOV0kZSI = new OLVColumn();
            this.oNxOQvq8nH = new OLVColumn();
            this.txtMessagePreview = new TextBox();
            this.z87O01Fghm = new ListView();
            this.VgxPMMNhQj = new ImageList(this.H42Ofaj7C4);
            this.XbsPt8iqKG = new ImageList(this.H42Ofaj7C4);
            this.EeP3K5F387 = new Panel();
            this.yv93GeBZ1E = new LoadingCircle();
            this.Mf63WxSo1W = new Label();
            this.vE83uxGCJx = new Label();
            this.statusStrip1 = new StatusStrip();
            this.tgBOFXFKEL = new ToolStripStatusLabel();
            this.ehPOc3IIl6 = new ToolStripProgressBar();
            this.SuspendLayout();
            //
            // zISOUHwsC6 (menu)
            //
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.openFileToolStripMenuItem, this.saveToolStripMenuItem, this.startConversionToolStripMenuItem1,
                this.EXITToolStripMenuItem, this.buyNowToolStripMenuItem1, this.aboutToolStripMenuItem1 });
            this.migrateToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.gmailServerToolStripMenuItem, this.connectToOutlookFileToolStripMenuItem1 });
            this.helpMenuToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.technicalSupportToolStripMenuItem, this.helpToolStripMenuItem, this.helpToolStripMenuItem1,
                this.aboutToolStripMenuItem, this.buyNowToolStripMenuItem, this.registrationToolStripMenuItem1, this.registerToolStripMenuItem });
            this.zISOUHwsC6.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.migrateToolStripMenuItem, this.helpMenuToolStripMenuItem });
            this.zISOUHwsC6.Name = "zISOUHwsC6";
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
            this.chkSkipAttachments.CheckedChanged += (s, e) => this.v22OyxJJKM = this.chkSkipAttachments.Checked;
            this.chkSkipAttachments.Checked = true;
            this.buttonPanel.Controls.Add(this.btnBrowse);
            this.buttonPanel.Controls.Add(this.btnClose);
            this.buttonPanel.Controls.Add(this.chkSkipAttachments);
            this.buttonPanel.Dock = DockStyle.Top;
            this.buttonPanel.Height = 37;
            //
            // folder tree, its caption and the category bar
            //
            this.bKY33RV11M.ColorDepth = ColorDepth.Depth32Bit;
            this.bKY33RV11M.ImageSize = new Size(16, 16);
            foreach (Color color in new[] { Color.Goldenrod, Color.SteelBlue, Color.SeaGreen, Color.RoyalBlue, Color.Gray, Color.Firebrick, Color.SaddleBrown, Color.MediumPurple, Color.DarkOrange, Color.DimGray })
            {
                Bitmap icon = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(icon))
                using (SolidBrush brush = new SolidBrush(color))
                {
                    g.FillRectangle(brush, 2, 4, 12, 9);
                }
                this.bKY33RV11M.Images.Add(icon);
            }
            this.w5WOtwPNZS.Text = "Mail Folders";
            this.w5WOtwPNZS.Name = "w5WOtwPNZS";
            this.w5WOtwPNZS.Dock = DockStyle.Top;
            this.w5WOtwPNZS.Height = 22;
            this.w5WOtwPNZS.TextAlign = ContentAlignment.MiddleLeft;
            this.w5WOtwPNZS.Font = new Font(this.Font, FontStyle.Bold);
            this.WMCOxvkwFl.CheckBoxes = true;
            this.WMCOxvkwFl.ImageList = this.bKY33RV11M;
            this.WMCOxvkwFl.HideSelection = false;
            this.WMCOxvkwFl.Name = "WMCOxvkwFl";
            this.WMCOxvkwFl.Dock = DockStyle.Fill;
            this.WMCOxvkwFl.AfterSelect += new TreeViewEventHandler(this.treeViewOLMFolder_AfterSelect);
            this.WMCOxvkwFl.AfterCheck += new TreeViewEventHandler(this.folderTreeView_AfterCheck);
            foreach (string category in new[] { "Mail", "Contacts", "Calendar", "Notes", "Tasks", "Journal" })
            {
                this.f8BOAEl0Iu.Buttons.Add(new OutlookBarButton(category, null));
            }
            this.f8BOAEl0Iu.Name = "f8BOAEl0Iu";
            this.f8BOAEl0Iu.Dock = DockStyle.Bottom;
            this.f8BOAEl0Iu.Height = 180;
            this.f8BOAEl0Iu.ButtonClicked += new OutlookBar.ButtonClickEventHandler(this.outlookBar_ButtonClicked);
            //
            // message list, preview and attachments
            //
            this.GHyOXR65Sx.Text = "Sender";
            this.GHyOXR65Sx.AspectName = "szFrom";
            this.GHyOXR65Sx.Width = 220;
            this.tIvOV0kZSI.Text = "Subject";
            this.tIvOV0kZSI.AspectName = "szSubject";
            this.tIvOV0kZSI.Width = 320;
            this.oNxOQvq8nH.Text = "Date";
            this.oNxOQvq8nH.AspectName = "szDate";
            this.oNxOQvq8nH.Width = 150;
            this.CrlOiuVPoT.Columns.AddRange(new ColumnHeader[] { this.GHyOXR65Sx, this.tIvOV0kZSI, this.oNxOQvq8nH });
            this.CrlOiuVPoT.Name = "CrlOiuVPoT";
            this.CrlOiuVPoT.Dock = DockStyle.Fill;
            this.CrlOiuVPoT.MultiSelect = false;
            this.CrlOiuVPoT.DoubleClick += new EventHandler(this.listViewMessageList_DoubleClick);
            this.txtMessagePreview.Multiline = true;
            this.txtMessagePreview.ReadOnly = true;
            this.txtMessagePreview.ScrollBars = ScrollBars.Both;
            this.txtMessagePreview.Name = "txtMessagePreview";
            this.txtMessagePreview.Dock = DockStyle.Fill;
            this.z87O01Fghm.Name = "z87O01Fghm";
            this.z87O01Fghm.Dock = DockStyle.Bottom;
            this.z87O01Fghm.Height = 60;
            this.z87O01Fghm.View = View.List;
            this.messageSplit.Dock = DockStyle.Fill;
            this.messageSplit.Orientation = Orientation.Horizontal;
            this.messageSplit.Panel1.Controls.Add(this.CrlOiuVPoT);
            this.messageSplit.Panel1.Controls.Add(this.vE83uxGCJx);
            this.messageSplit.Panel2.Controls.Add(this.txtMessagePreview);
            this.messageSplit.Panel2.Controls.Add(this.z87O01Fghm);
            this.mainSplit.Dock = DockStyle.Fill;
            this.mainSplit.Panel1.Controls.Add(this.WMCOxvkwFl);
            this.mainSplit.Panel1.Controls.Add(this.w5WOtwPNZS);
            this.mainSplit.Panel1.Controls.Add(this.f8BOAEl0Iu);
            this.mainSplit.Panel2.Controls.Add(this.messageSplit);
            //
            // EeP3K5F387 (wait panel)
            //
            this.yv93GeBZ1E.Name = "yv93GeBZ1E";
            this.yv93GeBZ1E.Size = new Size(40, 40);
            this.yv93GeBZ1E.Location = new Point(10, 10);
            this.Mf63WxSo1W.Text = "Please wait...";
            this.Mf63WxSo1W.Name = "Mf63WxSo1W";
            this.Mf63WxSo1W.Location = new Point(60, 12);
            this.Mf63WxSo1W.AutoSize = true;
            this.vE83uxGCJx.Name = "vE83uxGCJx";
            this.vE83uxGCJx.Dock = DockStyle.Top;
            this.vE83uxGCJx.Height = 20;
            this.EeP3K5F387.Controls.Add(this.yv93GeBZ1E);
            this.EeP3K5F387.Controls.Add(this.Mf63WxSo1W);
            this.EeP3K5F387.Name = "EeP3K5F387";
            this.EeP3K5F387.BorderStyle = BorderStyle.FixedSingle;
            this.EeP3K5F387.Size = new Size(400, 62);
            this.EeP3K5F387.Location = new Point(300, 250);
            this.EeP3K5F387.Visible = false;
            //
            // statusStrip1
            //
            this.tgBOFXFKEL.Name = "tgBOFXFKEL";
            this.tgBOFXFKEL.Spring = true;
            this.tgBOFXFKEL.TextAlign = ContentAlignment.MiddleLeft;
            this.ehPOc3IIl6.Name = "ehPOc3IIl6";
            this.ehPOc3IIl6.Size = new Size(200, 16);
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.tgBOFXFKEL, this.ehPOc3IIl6 });
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.ItemClicked += new ToolStripItemClickedEventHandler(this.statusStrip1_ItemClicked);
            //
            // Form1
            //
            this.ClientSize = new Size(1000, 640);
            this.Controls.Add(this.EeP3K5F387);
            this.Controls.Add(this.mainSplit);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.zISOUHwsC6);
            this.Controls.Add(this.statusStrip1);
            this.MainMenuStrip = this.zISOUHwsC6;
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
