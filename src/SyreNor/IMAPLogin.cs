/*
 * Logs in to an IMAP account and hands the connected client to the caller, which sets SERVER,
 * mTitle and box_title before showing the form. Login builds the client from SERVER, the typed
 * credentials and the ImapPort and ImapSecurity settings, then proves the login with a folder
 * listing. A failure disposes the client, shows the error and keeps the form open for another try.
 * Success stores the client, sets source_connecting_thread and the user name, and closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Imap;

namespace SyreNor
{
    // Asks for an IMAP account's login and password, connects to SERVER and hands back the client.
    public class IMAPLogin : Form
    {
        public string SERVER;
        public string mTitle;
        public string box_title;
        public ImapClient source_imap_client;
        public bool source_connecting_thread;
        public string source_defaultusername;
        private Label lblBox;
        private Label lblUser;
        private TextBox txtUser;
        private Label lblPassword;
        private TextBox txtPassword;
        private Button btnLogin;

        public IMAPLogin()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblBox = new Label();
            this.lblUser = new Label();
            this.txtUser = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.btnLogin = new Button();
            this.SuspendLayout();
            this.lblBox.Location = new Point(12, 12);
            this.lblBox.Size = new Size(380, 20);
            this.lblBox.Name = "lblBox";
            this.lblUser.Text = "Login:";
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
            this.btnLogin.Text = "Login";
            this.btnLogin.Location = new Point(302, 100);
            this.btnLogin.Size = new Size(90, 27);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            this.ClientSize = new Size(404, 139);
            this.Controls.AddRange(new Control[] { this.lblBox, this.lblUser, this.txtUser, this.lblPassword, this.txtPassword, this.btnLogin });
            this.AcceptButton = this.btnLogin;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IMAPLogin";
            this.Load += new EventHandler(this.IMAPLogin_Load);
            this.ResumeLayout(false);
        }

        private void IMAPLogin_Load(object sender, EventArgs e)
        {
            Text = mTitle;
            lblBox.Text = box_title;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            ImapClient client = new ImapClient
            {
                Host = SERVER,
                Port = int.Parse(System.Configuration.ConfigurationManager.AppSettings["ImapPort"]),
                SecurityOptions = (SecurityOptions)Enum.Parse(typeof(SecurityOptions), System.Configuration.ConfigurationManager.AppSettings["ImapSecurity"]),
                Username = txtUser.Text,
                Password = txtPassword.Text,
            };
            // Port and security are parsed above, outside this try, so a missing or malformed
            // setting throws out of the handler instead of reaching the message box.
            try
            {
                client.ListFolders();
            }
            catch (Exception ex)
            {
                client.Dispose();
                MessageBox.Show(ex.Message, mTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            source_imap_client = client;
            source_connecting_thread = true;
            source_defaultusername = txtUser.Text;
            Close();
        }
    }
}
