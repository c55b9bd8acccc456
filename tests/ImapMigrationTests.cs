using System;
using System.Linq;
using System.Windows.Forms;
using MailKit;
using MailKit.Net.Imap;
using Xunit;

namespace SyreNor.Tests
{
    public class ImapMigrationTests
    {
        // IMAP Migration: host, account, password, plain port, no security, Validate, then Start Migration.
        private static string Migrate(Form1 form, string password, Action<GMailMigration> options = null)
        {
            string said = null;
            Ui.Answer<GMailMigration>(dialog =>
            {
                Ui.Get<TextBox>(dialog, "txtCustomHost").Text = ImapServer.Host;
                Ui.Get<TextBox>(dialog, "txtEmail").Text = ImapServer.DestUser;
                Ui.Get<TextBox>(dialog, "txtPassword").Text = password;
                Ui.Get<TextBox>(dialog, "txtPortNo").Text = "143";
                Ui.Get<ComboBox>(dialog, "cbSecurity").SelectedItem = "None";
                options?.Invoke(dialog);
                // Registered before the click, so the box is already answered when it shows.
                Ui.AnswerMessageBox("OK", text => said = text);
                Ui.Click(dialog, "validateStatus");
                // A message box shown at Validate means the login was refused. Start Migration is
                // then never clicked, and that text is returned.
                if (said == null)
                {
                    Assert.Equal("Authenticated", Ui.Get<Label>(dialog, "lblValidity").Text);
                    Ui.Click(dialog, "btnConvert");
                    Ui.WaitFor(() => said != null);
                }
                dialog.Close();
            });
            // The dialog handler is registered above before this click opens the dialog.
            Ui.Get<ToolStripMenuItem>(form, "gmailServerToolStripMenuItem").PerformClick();
            return said;
        }

        private static MimeKit.MimeMessage[] Messages(string folder)
        {
            using (ImapClient client = ImapServer.Connect(ImapServer.DestUser, ImapServer.DestPassword))
            {
                IMailFolder mailbox = client.GetFolder(folder);
                mailbox.Open(FolderAccess.ReadOnly);
                // The folder is opened read-only, so fetching leaves it unchanged. Messages are
                // read in sequence order.
                return Enumerable.Range(0, mailbox.Count).Select(i => mailbox.GetMessage(i)).ToArray();
            }
        }

        [Fact]
        public void ArchiveItemsAreAppendedToTheSameFoldersOnTheServer()
        {
            // The destination account is emptied first, so the checks see only what this run
            // appended.
            ImapServer.Clear(ImapServer.DestUser, ImapServer.DestPassword);
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                Ui.OpenSource(form, TestData.MakeOlm(), false);

                Assert.Equal("Conversion Completed", Migrate(form, ImapServer.DestPassword));
                Ui.Dispose(form);
            });

            // The archive's own folder path is recreated on the server.
            MimeKit.MimeMessage mail = Messages("Accounts/test@example.com/com.microsoft.__Messages/Inbox").Single();
            Assert.Equal("Quarterly report", mail.Subject);
            Assert.Equal("alice@example.com", mail.From.Mailboxes.Single().Address);
            Assert.Equal("report.txt", mail.Attachments.OfType<MimeKit.MimePart>().Single().FileName);
            Assert.Equal("Old project notes", Messages("Accounts/test@example.com/com.microsoft.__Messages/Inbox/Projects").Single().Subject);
        }

        [Fact]
        public void DateFilterKeepsAnItemOutsideTheRangeOut()
        {
            ImapServer.Clear(ImapServer.DestUser, ImapServer.DestPassword);
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                Ui.OpenSource(form, TestData.MakeOlm(), false);

                Migrate(form, ImapServer.DestPassword, dialog =>
                {
                    Ui.Get<CheckBox>(dialog, "dateFilter").Checked = true;
                    // Picked at 9:00: the mail of 2024-03-05 09:31 is on the To day, the mail of 2021-06-01 on the day before From.
                    Ui.Get<DateTimePicker>(dialog, "dateStart").Value = new DateTime(2021, 6, 2, 9, 0, 0);
                    Ui.Get<DateTimePicker>(dialog, "dateEnd").Value = new DateTime(2024, 3, 5, 9, 0, 0);
                });
                Ui.Dispose(form);
            });

            // Inbox keeps its 2024-03-05 mail, on the To day. Projects loses its 2021-06-01 mail,
            // one day before From.
            Assert.Single(Messages("Accounts/test@example.com/com.microsoft.__Messages/Inbox"));
            Assert.Empty(Messages("Accounts/test@example.com/com.microsoft.__Messages/Inbox/Projects"));
        }

        [Fact]
        public void AWrongPasswordShowsTheRefusalAndStartsNothing()
        {
            ImapServer.Clear(ImapServer.DestUser, ImapServer.DestPassword);
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                Ui.OpenSource(form, TestData.MakeOlm(), false);

                Assert.Contains("Authentication failed", Migrate(form, "wrong"));
                Ui.Dispose(form);
            });

            using (ImapClient client = ImapServer.Connect(ImapServer.DestUser, ImapServer.DestPassword))
            {
                // Only INBOX remains, so the refused login created no folder.
                Assert.Equal(new[] { "INBOX" }, client.GetFolder(client.PersonalNamespaces[0]).GetSubfolders(false).Select(f => f.FullName).ToArray());
            }
        }

        [Fact]
        public void ImapSourceFoldersAreCopiedToTheServer()
        {
            ImapServer.Clear(ImapServer.DestUser, ImapServer.DestPassword);
            Ui.Run(() =>
            {
                Form1 form = ImapSourceTests.WindowWithAccount();

                Migrate(form, ImapServer.DestPassword);
                Ui.Dispose(form);
            });

            // The source hierarchy Projects/Old is kept on the destination.
            Assert.Equal("Archived plan", Messages("Projects/Old").Single().Subject);
        }
    }
}
