/*
 * Gathers the sources for one run: the caller sets isFolderSelectionOption, shows the form, then
 * reads sourceFileListData. Load builds a fresh list, so each showing starts empty, and the radio
 * buttons choose between a multi-select file picker and a folder picker. Changing the choice
 * empties the list, so all of its entries share one isFolderSelectionOption value. OK and Cancel
 * close only through their DialogResult, and OK does so even with an empty list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SyreNor
{
    // Picks the sources to open: one or more .olm files, or a folder of extracted items.
    public class BrowseLoadDialog : Form
    {
        public List<sourceFileList> sourceFileListData;
        public bool isFolderSelectionOption;
        private RadioButton rdoFiles;
        private RadioButton rdoFolder;
        private ListBox lstSources;
        private Button btnAdd;
        private Button btnOk;
        private Button btnCancel;

        public BrowseLoadDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.rdoFiles = new RadioButton();
            this.rdoFolder = new RadioButton();
            this.lstSources = new ListBox();
            this.btnAdd = new Button();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.rdoFiles.Text = "OLM files";
            this.rdoFiles.Location = new Point(12, 12);
            this.rdoFiles.Size = new Size(150, 20);
            this.rdoFiles.Checked = true;
            this.rdoFiles.Name = "rdoFiles";
            this.rdoFolder.Text = "Folder of extracted items";
            this.rdoFolder.Location = new Point(170, 12);
            this.rdoFolder.Size = new Size(200, 20);
            this.rdoFolder.Name = "rdoFolder";
            this.rdoFolder.CheckedChanged += new EventHandler(this.rdoFolder_CheckedChanged);
            this.lstSources.Location = new Point(12, 40);
            this.lstSources.Size = new Size(440, 120);
            this.lstSources.Name = "lstSources";
            this.btnAdd.Text = "Add...";
            this.btnAdd.Location = new Point(12, 170);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnOk.Text = "OK";
            this.btnOk.Location = new Point(296, 170);
            this.btnOk.Name = "btnOk";
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Location = new Point(377, 170);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.ClientSize = new Size(464, 205);
            this.Controls.AddRange(new Control[] { this.rdoFiles, this.rdoFolder, this.lstSources, this.btnAdd, this.btnOk, this.btnCancel });
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BrowseLoadDialog";
            this.Text = "Open";
            this.Load += new EventHandler(this.BrowseLoadDialog_Load);
            this.ResumeLayout(false);
        }

        private void BrowseLoadDialog_Load(object sender, EventArgs e)
        {
            // The list has to exist before the next line, because setting Checked can raise
            // CheckedChanged, which clears the list.
            sourceFileListData = new List<sourceFileList>();
            rdoFolder.Checked = isFolderSelectionOption;
        }

        private void rdoFolder_CheckedChanged(object sender, EventArgs e)
        {
            isFolderSelectionOption = rdoFolder.Checked;
            sourceFileListData.Clear();
            lstSources.Items.Clear();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (isFolderSelectionOption)
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog())
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        AddSource(dialog.SelectedPath);
                    }
                }
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Outlook for Mac archives (*.olm)|*.olm|All files (*.*)|*.*", Multiselect = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (string file in dialog.FileNames)
                    {
                        AddSource(file);
                    }
                }
            }
        }

        private void AddSource(string path)
        {
            // Entries are appended without a duplicate check. For a folder such as C:\Export\Mail,
            // FileName is its last segment, Mail.
            sourceFileListData.Add(new sourceFileList { FilePath = path, FileName = Path.GetFileName(path), isFolderSelectionOption = isFolderSelectionOption });
            lstSources.Items.Add(path);
        }
    }
}
