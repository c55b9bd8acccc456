/*
 * Holds the two licence dialogs. The evaluation dialog reads the trial's first day under the
 * RegistryKey setting in the current user's hive, or stores today as that day, and turns it into
 * days left. It then sets validity from the button pressed; closing the window any other way
 * leaves the initial "cancel". Its Activate button and the Registration dialog both pass the
 * e-mail and key to LicenseServer.Activate and close only when it returns true.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SyreNor
{
    // The evaluation dialog shown at start while no valid licence is held: it shows the days left of the
    // trial, lets the user go on with it, or enter an e-mail and key, which the licence server checks.
    // validity answers "valid" (trial goes on, or a key was accepted), "expirepd" (trial over) or "cancel".
    public class EvaluationsDlg : Form
    {
        private const int TrialDays = 15;

        public Product pd;
        public string validity = "cancel";
        public TextBox txtmailaccountname;
        public TextBox txtemaillicensekey;
        public Label lb_count_days;
        private Label lblMail;
        private Label lblKey;
        private Button btnContinue;
        private Button btnActivate;
        private Button btnBuy;
        private int daysLeft;

        public EvaluationsDlg()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lb_count_days = new Label();
            this.lblMail = new Label();
            this.txtmailaccountname = new TextBox();
            this.lblKey = new Label();
            this.txtemaillicensekey = new TextBox();
            this.btnContinue = new Button();
            this.btnActivate = new Button();
            this.btnBuy = new Button();
            this.SuspendLayout();
            this.lb_count_days.Location = new Point(12, 12);
            this.lb_count_days.Size = new Size(380, 22);
            this.lb_count_days.Name = "lb_count_days";
            this.lblMail.Text = "E-mail:";
            this.lblMail.Location = new Point(12, 46);
            this.lblMail.Size = new Size(90, 20);
            this.txtmailaccountname.Location = new Point(108, 43);
            this.txtmailaccountname.Size = new Size(284, 20);
            this.txtmailaccountname.Name = "txtmailaccountname";
            this.lblKey.Text = "Licence key:";
            this.lblKey.Location = new Point(12, 74);
            this.lblKey.Size = new Size(90, 20);
            this.txtemaillicensekey.Location = new Point(108, 71);
            this.txtemaillicensekey.Size = new Size(284, 20);
            this.txtemaillicensekey.Name = "txtemaillicensekey";
            this.btnActivate.Text = "Activate";
            this.btnActivate.Location = new Point(108, 104);
            this.btnActivate.Size = new Size(90, 27);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Click += new EventHandler(this.btnActivate_Click);
            this.btnContinue.Text = "Continue Trial";
            this.btnContinue.Location = new Point(204, 104);
            this.btnContinue.Size = new Size(100, 27);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Click += new EventHandler(this.btnContinue_Click);
            this.btnBuy.Text = "Buy Now";
            this.btnBuy.Location = new Point(310, 104);
            this.btnBuy.Size = new Size(82, 27);
            this.btnBuy.Name = "btnBuy";
            this.btnBuy.Click += new EventHandler(this.btnBuy_Click);
            this.ClientSize = new Size(404, 143);
            this.Controls.AddRange(new Control[] { this.lb_count_days, this.lblMail, this.txtmailaccountname, this.lblKey, this.txtemaillicensekey, this.btnActivate, this.btnContinue, this.btnBuy });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EvaluationsDlg";
            this.Text = "Evaluation";
            this.Load += new EventHandler(this.EvaluationsDlg_Load);
            this.ResumeLayout(false);
        }

        private void EvaluationsDlg_Load(object sender, EventArgs e)
        {
            // The trial's first day is kept beside the licence values.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(System.Configuration.ConfigurationManager.AppSettings["RegistryKey"]))
            {
                string first = (string)key.GetValue("trialstart", null);
                DateTime start;
                // A missing value, or one not in yyyy-MM-dd form, starts the count today and is
                // written back, so the next start reads that day.
                if (first == null || !DateTime.TryParseExact(first, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out start))
                {
                    start = DateTime.Today;
                    key.SetValue("trialstart", start.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                }
                // Whole days since the start are taken from the trial length and floored at 0: a
                // trial started 4 days ago gives 15 - 4 = 11, and one started 20 days ago gives 0.
                daysLeft = Math.Max(0, TrialDays - (int)(DateTime.Today - start).TotalDays);
            }
            lb_count_days.Text = daysLeft > 0 ? daysLeft + " days left of the trial" : "The trial is over";
            // pd must be set before the dialog is shown, because its title names the window and
            // the message boxes, and the Buy button opens its buy page.
            Text = pd.pd_title + " - Evaluation";
        }

        private void btnContinue_Click(object sender, EventArgs e)
        {
            if (daysLeft > 0)
            {
                // The e-mail box is public, and it is left holding Trial when the trial goes on.
                txtmailaccountname.Text = "Trial";
                validity = "valid";
            }
            else
            {
                validity = "expirepd";
            }
            Close();
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            string refusal;
            if (SyreNor.Licensing.LicenseServer.Activate(txtmailaccountname.Text, txtemaillicensekey.Text, out refusal))
            {
                validity = "valid";
                Close();
            }
            else
            {
                // The dialog stays open after a refusal, so the user can correct the key or go on
                // with the trial.
                MessageBox.Show(refusal, pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnBuy_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(pd.pd_buyurl);
        }
    }

    // Activation with an e-mail and a key; lc comes back changed only when the licence server accepts them.
    public class Registration : Form
    {
        public Product pd;
        public Lisense lc;
        private Label lblMail;
        private TextBox txtEmail;
        private Label lblKey;
        private TextBox txtKey;
        private Button btnActivate;

        public Registration()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblMail = new Label();
            this.txtEmail = new TextBox();
            this.lblKey = new Label();
            this.txtKey = new TextBox();
            this.btnActivate = new Button();
            this.SuspendLayout();
            this.lblMail.Text = "E-mail:";
            this.lblMail.Location = new Point(12, 15);
            this.lblMail.Size = new Size(90, 20);
            this.txtEmail.Location = new Point(108, 12);
            this.txtEmail.Size = new Size(284, 20);
            this.txtEmail.Name = "txtEmail";
            this.lblKey.Text = "Licence key:";
            this.lblKey.Location = new Point(12, 43);
            this.lblKey.Size = new Size(90, 20);
            this.txtKey.Location = new Point(108, 40);
            this.txtKey.Size = new Size(284, 20);
            this.txtKey.Name = "txtKey";
            this.btnActivate.Text = "Activate";
            this.btnActivate.Location = new Point(302, 72);
            this.btnActivate.Size = new Size(90, 27);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Click += new EventHandler(this.btnActivate_Click);
            this.ClientSize = new Size(404, 111);
            this.Controls.AddRange(new Control[] { this.lblMail, this.txtEmail, this.lblKey, this.txtKey, this.btnActivate });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Registration";
            this.Text = "Registration";
            this.ResumeLayout(false);
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            string refusal;
            if (SyreNor.Licensing.LicenseServer.Activate(txtEmail.Text, txtKey.Text, out refusal))
            {
                lc = new Lisense { Product = pd.pd_title, email_id = txtEmail.Text, serial_no = txtKey.Text, STATUS = "Licensed" };
                Close();
            }
            else
            {
                MessageBox.Show(refusal, pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
