using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SyreNor
{
    public partial class SaveData
    {
        private string selectedFolderPath;
        private bool dataExportCancelled;
        private int splitSize;
        private long pstSplitBytes;
        private string pstStoreName;
        private string pstFilePath;
        private ProHandleMethods ph;

        // A folder path made of names a file name can hold: the separators stay, other invalid characters go.
        private string CleanInvalidPath(string folderPath)
        {
            char[] invalid = Path.GetInvalidFileNameChars().Where(c => c != '\\' && c != '/').ToArray();
            return new string(folderPath.Where(c => !invalid.Contains(c)).ToArray());
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel3 = new Panel();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.linkLabel1 = new LinkLabel();
            this.groupBox1 = new GroupBox();
            this.fastObjectListView1 = new BrightIdeasSoftware.FastObjectListView();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn2 = new BrightIdeasSoftware.OLVColumn();
            this.groupBox4 = new GroupBox();
            this.radioButton1 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.radioButton3 = new RadioButton();
            this.radioButton4 = new RadioButton();
            this.radioButton5 = new RadioButton();
            this.radioButton6 = new RadioButton();
            this.radioButton7 = new RadioButton();
            this.radioButton8 = new RadioButton();
            this.radioButton9 = new RadioButton();
            this.groupBox2 = new GroupBox();
            this.treeView2 = new TreeView();
            this.imageList1 = new ImageList(this.components);
            this.linkLabel2 = new LinkLabel();
            this.groupBox3 = new GroupBox();
            this.checkBox2 = new CheckBox();
            this.label3 = new Label();
            this.comboBox1 = new ComboBox();
            this.checkBox1 = new CheckBox();
            this.groupBox5 = new GroupBox();
            this.checkBox3 = new CheckBox();
            this.label5 = new Label();
            this.label6 = new Label();
            this.dateTimePicker1 = new DateTimePicker();
            this.dateTimePicker2 = new DateTimePicker();
            this.linkLabel3 = new LinkLabel();
            this.txtDestination = new TextBox();
            this.button1 = new Button();
            this.BrowseButton = new Button();
            this.button3 = new Button();
            this.progressBar1 = new ProgressBar();
            this.label1 = new Label();
            this.label2 = new Label();
            this.panel1 = new Panel();
            this.loadingCircle1 = new MRG.Controls.UI.LoadingCircle();
            this.label4 = new Label();
            this.panel2 = new Panel();
            this.statusStrip1 = new StatusStrip();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.SuspendLayout();
            //
            // panel3: the title bar that drags the window
            //
            this.panel3.Dock = DockStyle.Top;
            this.panel3.Height = 30;
            this.panel3.BackColor = Color.SteelBlue;
            this.panel3.MouseDown += new MouseEventHandler(this.Panel_MouseDown);
            this.panel3.MouseMove += new MouseEventHandler(this.Panel_MouseMove);
            this.panel3.MouseUp += new MouseEventHandler(this.EMS_File_Open_MouseUp);
            this.pictureBox1.Size = new Size(24, 24);
            this.pictureBox1.Location = new Point(4, 3);
            this.pictureBox2.Size = new Size(24, 24);
            this.pictureBox2.Dock = DockStyle.Right;
            this.pictureBox2.Cursor = Cursors.Hand;
            this.pictureBox2.Click += new EventHandler(this.CloseButton_Click);
            this.linkLabel1.Text = "Export";
            this.linkLabel1.ForeColor = Color.White;
            this.linkLabel1.Location = new Point(34, 8);
            this.linkLabel1.AutoSize = true;
            this.panel3.Controls.AddRange(new Control[] { this.pictureBox1, this.linkLabel1, this.pictureBox2 });
            //
            // groupBox1: the format list
            //
            this.olvColumn1.AspectName = "ExportOption";
            this.olvColumn1.Text = "Format";
            this.olvColumn1.Width = 80;
            this.olvColumn2.AspectName = "ExportDesc";
            this.olvColumn2.Text = "Description";
            this.olvColumn2.Width = 220;
            this.fastObjectListView1.Columns.AddRange(new ColumnHeader[] { this.olvColumn1, this.olvColumn2 });
            this.fastObjectListView1.CheckBoxes = true;
            this.fastObjectListView1.MultiSelect = false;
            this.fastObjectListView1.HideSelection = false;
            this.fastObjectListView1.Name = "fastObjectListView1";
            this.fastObjectListView1.Dock = DockStyle.Fill;
            this.fastObjectListView1.SelectedIndexChanged += new EventHandler(this.ExportOptionList_SelectedIndexChanged);
            this.fastObjectListView1.ItemChecked += new ItemCheckedEventHandler(this.ExportOptionList_ItemChecked);
            this.groupBox1.Text = "Save as";
            this.groupBox1.Location = new Point(8, 36);
            this.groupBox1.Size = new Size(330, 250);
            this.groupBox1.Controls.Add(this.fastObjectListView1);
            //
            // groupBox4: the format radio buttons
            //
            RadioButton[] radios = { this.radioButton1, this.radioButton2, this.radioButton3, this.radioButton4, this.radioButton5, this.radioButton6, this.radioButton7, this.radioButton8, this.radioButton9 };
            string[] captions = { "PST", "EML", "EMLX", "MSG", "HTML", "vCard", "iCalendar", "MSG (Unicode)", "MBOX" };
            EventHandler[] handlers = { this.FullOption_CheckedChanged, this.FormatOptionA_CheckedChanged, this.FormatOptionB_CheckedChanged, this.FormatOptionC_CheckedChanged,
                this.FormatOptionD_CheckedChanged, this.FormatOptionF_CheckedChanged, this.FormatOptionG_CheckedChanged, this.FormatOptionH_CheckedChanged, this.CustomOption_CheckedChanged };
            for (int i = 0; i < radios.Length; i++)
            {
                radios[i].Text = captions[i];
                radios[i].Name = "radioButton" + (i + 1);
                radios[i].Location = new Point(8 + (i % 3) * 105, 18 + (i / 3) * 22);
                radios[i].Size = new Size(100, 20);
                radios[i].CheckedChanged += handlers[i];
                this.groupBox4.Controls.Add(radios[i]);
            }
            this.groupBox4.Text = "Formats";
            this.groupBox4.Location = new Point(8, 290);
            this.groupBox4.Size = new Size(330, 90);
            this.groupBox4.Visible = false;
            //
            // groupBox2: the folder tree
            //
            this.imageList1.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new Size(16, 16);
            for (int i = 0; i < 11; i++)
            {
                this.imageList1.Images.Add(new Bitmap(16, 16));
            }
            this.treeView2.CheckBoxes = true;
            this.treeView2.ImageList = this.imageList1;
            this.treeView2.Name = "treeView2";
            this.treeView2.Dock = DockStyle.Fill;
            this.treeView2.AfterCheck += new TreeViewEventHandler(this.tvwFolders_AfterCheck);
            this.treeView2.BeforeSelect += new TreeViewCancelEventHandler(this.FoldertreeView_BeforeSelect);
            this.treeView2.AfterSelect += new TreeViewEventHandler(this.FoldertreeView_AfterSelect);
            this.treeView2.AfterExpand += new TreeViewEventHandler(this.FolderTree_Changed);
            this.linkLabel2.Text = "Select the folders to export";
            this.linkLabel2.Dock = DockStyle.Top;
            this.groupBox2.Text = "Folders";
            this.groupBox2.Location = new Point(346, 36);
            this.groupBox2.Size = new Size(300, 250);
            this.groupBox2.Controls.Add(this.treeView2);
            this.groupBox2.Controls.Add(this.linkLabel2);
            //
            // groupBox3: the PST options
            //
            this.checkBox2.Text = "Split PST by size (GB)";
            this.checkBox2.Location = new Point(8, 20);
            this.checkBox2.Size = new Size(160, 20);
            this.checkBox2.CheckedChanged += new EventHandler(this.OptionCheckBox2_CheckedChanged);
            this.label3.Text = "Size:";
            this.label3.Location = new Point(175, 22);
            this.label3.Size = new Size(40, 20);
            this.comboBox1.Items.AddRange(new object[] { "1", "2", "5", "10", "20", "50" });
            this.comboBox1.Location = new Point(220, 19);
            this.comboBox1.Size = new Size(60, 21);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.TextChanged += new EventHandler(this.TimeZoneCombo_Changed);
            this.groupBox3.Text = "PST options";
            this.groupBox3.Location = new Point(8, 290);
            this.groupBox3.Size = new Size(330, 50);
            this.groupBox3.Controls.AddRange(new Control[] { this.checkBox2, this.label3, this.comboBox1 });
            this.checkBox1.Text = "All folders into one MBOX file";
            this.checkBox1.Location = new Point(8, 346);
            this.checkBox1.Size = new Size(240, 20);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.CheckedChanged += new EventHandler(this.OptionCheckBox1_CheckedChanged);
            //
            // groupBox5: the date filter
            //
            this.checkBox3.Text = "Only items dated between";
            this.checkBox3.Location = new Point(8, 20);
            this.checkBox3.Size = new Size(180, 20);
            this.checkBox3.Name = "checkBox3";
            this.label5.Text = "From:";
            this.label5.Location = new Point(8, 46);
            this.label5.Size = new Size(40, 20);
            this.dateTimePicker1.Location = new Point(50, 43);
            this.dateTimePicker1.Size = new Size(110, 20);
            this.dateTimePicker1.Format = DateTimePickerFormat.Short;
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.label6.Text = "To:";
            this.label6.Location = new Point(165, 46);
            this.label6.Size = new Size(30, 20);
            this.dateTimePicker2.Location = new Point(197, 43);
            this.dateTimePicker2.Size = new Size(110, 20);
            this.dateTimePicker2.Format = DateTimePickerFormat.Short;
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.groupBox5.Text = "Date range";
            this.groupBox5.Location = new Point(346, 290);
            this.groupBox5.Size = new Size(300, 76);
            this.groupBox5.Controls.AddRange(new Control[] { this.checkBox3, this.label5, this.dateTimePicker1, this.label6, this.dateTimePicker2 });
            //
            // destination, start, cancel, progress
            //
            this.linkLabel3.Text = "Destination:";
            this.linkLabel3.Location = new Point(8, 378);
            this.linkLabel3.Size = new Size(80, 20);
            this.txtDestination.ReadOnly = true;
            this.txtDestination.Location = new Point(90, 375);
            this.txtDestination.Size = new Size(460, 20);
            this.txtDestination.Name = "txtDestination";
            this.button1.Text = "...";
            this.button1.Location = new Point(556, 373);
            this.button1.Size = new Size(40, 24);
            this.button1.Name = "button1";
            this.button1.Click += new EventHandler(this.source_path_btn_Click);
            this.BrowseButton.Text = CommonMethods.GetValueFromKey(41718);
            this.BrowseButton.Location = new Point(446, 440);
            this.BrowseButton.Size = new Size(100, 28);
            this.BrowseButton.Name = "BrowseButton";
            this.BrowseButton.Click += new EventHandler(this.BrowseButton_Click);
            this.button3.Text = "Cancel";
            this.button3.Location = new Point(552, 440);
            this.button3.Size = new Size(94, 28);
            this.button3.Name = "button3";
            this.button3.Click += new EventHandler(this.start_convert_btn_Click);
            this.progressBar1.Location = new Point(8, 405);
            this.progressBar1.Size = new Size(638, 16);
            this.progressBar1.Name = "progressBar1";
            this.label1.Location = new Point(8, 424);
            this.label1.Size = new Size(430, 16);
            this.label1.Name = "label1";
            this.label2.Location = new Point(8, 444);
            this.label2.Size = new Size(430, 16);
            this.label2.Name = "label2";
            //
            // panel1: the wait overlay
            //
            this.loadingCircle1.Location = new Point(8, 8);
            this.loadingCircle1.Size = new Size(40, 40);
            this.loadingCircle1.Name = "loadingCircle1";
            this.label4.Text = "Please wait...";
            this.label4.Location = new Point(56, 20);
            this.label4.AutoSize = true;
            this.panel1.Controls.Add(this.loadingCircle1);
            this.panel1.Controls.Add(this.label4);
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Location = new Point(200, 150);
            this.panel1.Size = new Size(250, 56);
            this.panel1.Name = "panel1";
            this.panel1.Visible = false;
            this.panel2.Visible = false;
            //
            // SaveData
            //
            this.ClientSize = new Size(654, 500);
            this.Controls.Add(this.panel1);
            this.Controls.AddRange(new Control[] { this.groupBox1, this.groupBox2, this.groupBox3, this.groupBox4, this.checkBox1, this.groupBox5, this.linkLabel3,
                this.txtDestination, this.button1, this.BrowseButton, this.button3, this.progressBar1, this.label1, this.label2, this.panel2, this.statusStrip1, this.panel3 });
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SaveData";
            this.Text = "Export";
            this.Load += new EventHandler(this.SaveData_Load);
            this.FormClosing += new FormClosingEventHandler(this.SaveData_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
