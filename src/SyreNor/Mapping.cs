/*
 * Lets the user choose one mailbox for one source. The caller fills CurrentPSTFile, MailBoxList
 * and OutlookMappingText, shows the form, then reads changeAction and OutlookMappingText. Load
 * lists the mailboxes and preselects the current mapping, or else the first entry. OK stores the
 * selection and sets changeAction, and Cancel clears it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Exchange.WebServices.Data;

namespace SyreNor
{
    // Picks the mailbox that one source is migrated into.
    public class Mapping : Form
    {
        public string CurrentPSTFile;
        public string OutlookMappingText;
        public List<string> MailBoxList;
        public sourceFileList NodeData;
        public ExchangeService exchange_client;
        public bool changeAction;

        private Label lblSource;
        private ComboBox cmbMailbox;
        private Button btnOk;
        private Button btnCancel;

        public Mapping()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblSource = new Label();
            this.cmbMailbox = new ComboBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblSource.AutoSize = false;
            this.lblSource.Location = new System.Drawing.Point(12, 12);
            this.lblSource.Size = new System.Drawing.Size(360, 20);
            this.lblSource.Name = "lblSource";
            this.cmbMailbox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMailbox.Location = new System.Drawing.Point(12, 40);
            this.cmbMailbox.Size = new System.Drawing.Size(360, 21);
            this.cmbMailbox.Name = "cmbMailbox";
            this.btnOk.Text = "OK";
            this.btnOk.Location = new System.Drawing.Point(216, 76);
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Location = new System.Drawing.Point(297, 76);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.ClientSize = new System.Drawing.Size(384, 111);
            this.Controls.Add(this.lblSource);
            this.Controls.Add(this.cmbMailbox);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Mapping";
            this.Text = "Mapping";
            this.Load += new EventHandler(this.Mapping_Load);
            this.ResumeLayout(false);
        }

        private void Mapping_Load(object sender, EventArgs e)
        {
            lblSource.Text = CurrentPSTFile;
            cmbMailbox.Items.Clear();
            if (MailBoxList != null)
            {
                foreach (string mailbox in MailBoxList)
                {
                    cmbMailbox.Items.Add(mailbox);
                }
            }
            cmbMailbox.SelectedItem = OutlookMappingText;
            // A mapping that is not in the list leaves no selection. With mailboxes Sales and
            // Support and a mapping of Archive, Sales is preselected, and Sales is what OK stores.
            if (cmbMailbox.SelectedIndex < 0 && cmbMailbox.Items.Count > 0)
            {
                cmbMailbox.SelectedIndex = 0;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (cmbMailbox.SelectedItem != null)
            {
                OutlookMappingText = cmbMailbox.SelectedItem.ToString();
                changeAction = true;
            }
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            changeAction = false;
            Close();
        }
    }
}
