using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SyreNor.Tests
{
    public class Office365Tests
    {
        /// <summary>
        /// The LoginServer app setting made absolute; the tests delete it, create mailboxes under
        /// it and then read back what the migration wrote there.
        /// </summary>
        private static string MailboxRoot
        {
            get { return Path.GetFullPath(System.Configuration.ConfigurationManager.AppSettings["LoginServer"]); }
        }

        private static void EmptyMailboxes(params string[] mailboxes)
        {
            // The whole root is deleted recursively first, so files from an earlier test never
            // count; with no mailboxes named, the root is left absent.
            if (Directory.Exists(MailboxRoot)) Directory.Delete(MailboxRoot, true);
            foreach (string mailbox in mailboxes) Directory.CreateDirectory(Path.Combine(MailboxRoot, mailbox));
        }

        // Office 365: sign in, then the migration form; before starting, answer hands the form to the test.
        private static void Migrate(Form1 form, Action<Office365> beforeStart = null)
        {
            // Armed before the menu click: if the click shows the login form modally, the click
            // returns only after it closes, so an answer set afterwards would come too late.
            Ui.Answer<LoginOffice365>(login =>
            {
                Ui.Get<TextBox>(login, "txtUser").Text = "admin@example.com";
                Ui.Get<TextBox>(login, "txtPassword").Text = "any";
                Ui.Click(login, "btnLogin");
            });
            Ui.Get<ToolStripMenuItem>(form, "connectToOutlookFileToolStripMenuItem1").PerformClick();
        }

        private static string StartMigration(Office365 dialog)
        {
            string said = null;
            // Armed before the click for the same reason as the login answer.
            Ui.AnswerMessageBox("OK", text => said = text);
            Ui.Click(dialog, "btn_mapping");
            // The completion box may come after the click returns; WaitFor pumps messages until it
            // has been seen, for up to 60 seconds.
            Ui.WaitFor(() => said != null);
            return said;
        }

        [Fact]
        public void ArchiveFoldersAndItemsLandInTheMailboxInTheFoldersOfTheirKind()
        {
            EmptyMailboxes("test@example.com");
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                Ui.OpenSource(form, TestData.MakeOlm(), false);
                Ui.Answer<Office365>(dialog =>
                {
                    // One archive was opened, so exactly one row is expected; its mailbox starts
                    // as the signed-in user.
                    var row = (sourceFileList)Ui.Get<BrightIdeasSoftware.FastObjectListView>(dialog, "migrationList").Objects.Cast<object>().Single();
                    Assert.Equal("admin@example.com", row.Mailbox);
                    Assert.Equal("Migration completed.", StartMigration(dialog));
                    Assert.Equal("Completed", row.Status);
                    dialog.Close();
                });
                Migrate(form);
                Ui.Dispose(form);
            });

            string mailbox = Path.Combine(MailboxRoot, "admin@example.com");
            // Archive mail lands under Accounts, then the source account, then
            // com.microsoft.__Messages, then the folder; contacts, calendar and tasks go to their
            // own folders at the mailbox root.
            string mail = File.ReadAllText(Directory.GetFiles(Path.Combine(mailbox, "Accounts", "test@example.com", "com.microsoft.__Messages", "Inbox"), "*.eml").Single());
            Assert.Contains("Subject: Quarterly report", mail);
            Assert.Contains("report.txt", mail);
            // A subfolder stays nested under its parent folder.
            Assert.Single(Directory.GetFiles(Path.Combine(mailbox, "Accounts", "test@example.com", "com.microsoft.__Messages", "Inbox", "Projects"), "*.eml"));
            Assert.Contains("FN:Bob Builder", File.ReadAllText(Directory.GetFiles(Path.Combine(mailbox, "Contacts"), "*.vcf").Single()));
            Assert.Contains("SUMMARY:Planning meeting", File.ReadAllText(Directory.GetFiles(Path.Combine(mailbox, "Calendar"), "*.ics").Single()));
            Assert.Contains("SUMMARY:Send the invoices", File.ReadAllText(Directory.GetFiles(Path.Combine(mailbox, "Tasks"), "*.ics").Single()));
        }

        [Fact]
        public void ARowMapsToTheMailboxPickedInMapping()
        {
            EmptyMailboxes("other@example.com");
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                Ui.OpenSource(form, TestData.MakeOlm(), false);
                Ui.Answer<Office365>(dialog =>
                {
                    var list = Ui.Get<BrightIdeasSoftware.FastObjectListView>(dialog, "migrationList");
                    var row = (sourceFileList)list.Objects.Cast<object>().Single();
                    // Armed before the handler is called, in case the handler shows the mapping
                    // form modally.
                    Ui.Answer<Mapping>(mapping =>
                    {
                        Ui.Get<ComboBox>(mapping, "cmbMailbox").SelectedItem = "other@example.com";
                        Ui.Click(mapping, "btnOk");
                    });
                    list.Items[0].Selected = true;
                    Ui.CallHandler(dialog, "button1_Click");
                    Assert.Equal("other@example.com", row.Mailbox);
                    dialog.Close();
                });
                Migrate(form);
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void TheTrialStopsAtThirtyItemsInAFolder()
        {
            EmptyMailboxes("test@example.com");
            string source = Path.Combine(TestData.NewTempFolder(), "mailbox");
            Directory.CreateDirectory(Path.Combine(source, "Inbox"));
            string item = File.ReadAllText(TestData.ItemFile("message_00002.xml"));
            // 31 copies of one item, named message_00001.xml to message_00031.xml, one more than
            // the trial allows.
            for (int i = 1; i <= 31; i++) File.WriteAllText(Path.Combine(source, "Inbox", "message_" + i.ToString("D5") + ".xml"), item);
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                Ui.OpenSource(form, source, true);
                Ui.Answer<Office365>(dialog =>
                {
                    StartMigration(dialog);
                    dialog.Close();
                });
                Migrate(form);
                Ui.Dispose(form);
            });

            // Items from a folder source land directly under the mailbox's Inbox, with no Accounts
            // path.
            Assert.Equal(30, Directory.GetFiles(Path.Combine(MailboxRoot, "admin@example.com", "Inbox"), "*.eml").Length);
        }

        [Fact]
        public void ImapAccountIsMigratedToItsMailbox()
        {
            // Only the IMAP account's own mailbox exists.
            EmptyMailboxes("source@example.com");
            Ui.Run(() =>
            {
                Form1 form = ImapSourceTests.WindowWithAccount();
                Ui.Answer<Office365>(dialog =>
                {
                    var row = (sourceFileList)Ui.Get<BrightIdeasSoftware.FastObjectListView>(dialog, "migrationList").Objects.Cast<object>().Single();
                    Assert.Equal("source@example.com", row.Mailbox);
                    StartMigration(dialog);
                    dialog.Close();
                });
                Migrate(form);
                Ui.Dispose(form);
            });

            // Searched at every depth; the one file whose path contains Old must hold the archived
            // message.
            Assert.Contains("Subject: Archived plan", File.ReadAllText(Directory.GetFiles(Path.Combine(MailboxRoot, "source@example.com"), "*.eml", SearchOption.AllDirectories).Single(f => f.Contains("Old"))));
        }
    }
}
