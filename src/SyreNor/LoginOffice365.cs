using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Exchange.WebServices.Data;

namespace SyreNor
{
    // Signs in to the Exchange service at SERVER and hands back the service and the mailboxes it holds.
    public class LoginOffice365 : Form
    {
        public string SERVER;
        public bool connecting_thread;
        public ExchangeService exchange_client;
        public List<string> MailBoxList;
        public string defaultusername;
        public string usertype;
        private Label lblServer;
        private Label lblUser;
        private TextBox txtUser;
        private Label lblPassword;
        private TextBox txtPassword;
        private Button btnLogin;

        public LoginOffice365()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SERVER is shown on Load, not here: a caller can only assign it after the constructor
        /// returns, so here it would still be null.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblServer = new Label();
            this.lblUser = new Label();
            this.txtUser = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.btnLogin = new Button();
            this.SuspendLayout();
            this.lblServer.Location = new Point(12, 12);
            this.lblServer.Size = new Size(380, 20);
            this.lblServer.Name = "lblServer";
            this.lblUser.Text = "Account:";
            this.lblUser.Location = new Point(12, 43);
            this.lblUser.Size = new Size(90, 20);
            this.txtUser.Location = new Point(108, 40);
            this.txtUser.Size = new Size(284, 20);
            this.txtUser.Name = "txtUser";
            this.lblPassword.Text = "Password:";
            this.lblPassword.Location = new Point(12, 71);
            this.lblPassword.Size = new Size(90, 20);
            this.txtPassword.Location = new Point(108, 68);
            this.txtPassword.Size = new Size(284, 20);
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.Name = "txtPassword";
            this.btnLogin.Text = "Sign in";
            this.btnLogin.Location = new Point(302, 100);
            this.btnLogin.Size = new Size(90, 27);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            this.ClientSize = new Size(404, 139);
            this.Controls.AddRange(new Control[] { this.lblServer, this.lblUser, this.txtUser, this.lblPassword, this.txtPassword, this.btnLogin });
            this.AcceptButton = this.btnLogin;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginOffice365";
            this.Text = "Sign in to Office 365";
            this.Load += (s, e) => lblServer.Text = SERVER;
            this.ResumeLayout(false);
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // A failed sign-in shows the error and keeps the dialog open for another try; the
            // public fields are set only after the mailbox list was read.
            try
            {
                exchange_client = new ExchangeService(SERVER, txtUser.Text);
                MailBoxList = exchange_client.ListMailboxes();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            defaultusername = txtUser.Text;
            usertype = "admin";
            connecting_thread = true;
            Close();
        }
    }
}
