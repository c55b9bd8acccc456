using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SyreNor.Tests
{
    public class ImapSourceTests
    {
        // Opens the account through the menu and the login dialog, as a user does.
        private static void OpenAccount(Form1 form, string password)
        {
            Ui.Answer<IMAPLogin>(login =>
            {
                Ui.Get<TextBox>(login, "txtUser").Text = ImapServer.SourceUser;
                Ui.Get<TextBox>(login, "txtPassword").Text = password;
                Ui.Click(login, "btnLogin");
                if (login.Visible) login.Close();
            });
            // The Open menu item brings up the IMAP login dialog.
            Ui.Get<ToolStripMenuItem>(form, "openFileToolStripMenuItem").PerformClick();
        }

        // Opens the source account in the main window and waits until its folder tree is built.
        internal static Form1 WindowWithAccount()
        {
            // Reseeding keeps every test on the same source contents.
            ImapServer.SeedSource();
            Form1 form = Ui.OpenMainWindow();
            OpenAccount(form, ImapServer.SourcePassword);
            var tree = Ui.Get<TreeView>(form, "folderTreeView");
            // Both the loaded flag and the deepest node, shown as "name (count)", must be present
            // before the tree is used.
            Ui.WaitFor(() => Ui.Get<bool>(form, "isTreeLoaded") && Ui.FindNode(tree, "Old (1)") != null);
            return form;
        }

        [Fact]
        public void AccountFoldersShowWithTheirCountsAndAFolderListsItsMessages()
        {
            ImapServer.SeedSource();
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                OpenAccount(form, ImapServer.SourcePassword);
                var tree = Ui.Get<TreeView>(form, "folderTreeView");
                Ui.WaitFor(() => Ui.Get<bool>(form, "isTreeLoaded") && Ui.FindNode(tree, "Old (1)") != null);
                // The root node is the account name.
                Assert.Equal(ImapServer.SourceUser, tree.Nodes[0].Text);
                Assert.NotNull(Ui.FindNode(tree, "INBOX (2)"));
                Assert.Equal("Projects", Ui.FindNode(tree, "Old (1)").Parent.Text);

                tree.SelectedNode = Ui.FindNode(tree, "INBOX (2)");
                var list = Ui.Get<BrightIdeasSoftware.FastObjectListView>(form, "listViewMessageList");
                // Waits for both the two messages and the tree being enabled again before the list
                // is read.
                Ui.WaitFor(() => list.Items.Count == 2 && tree.Enabled);

                var first = (clsMessageHeader)list.Objects.Cast<object>().First();
                Assert.Equal("Budget 2024", first.szSubject);
                Assert.Equal("Alice Sender <alice@example.com>", first.szFrom);
                // Only the day is compared, since the shown date string may carry a time.
                Assert.Equal(new System.DateTime(2024, 2, 1), System.DateTime.Parse(first.szDate).Date);
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void MailCategoryShowsTheAccountFolders()
        {
            Ui.Run(() =>
            {
                Form1 form = WindowWithAccount();
                var bar = Ui.Get<OutlookStyleControls.OutlookBar>(form, "outlookBar");

                bar.Controls.OfType<Button>().Single(b => b.Text == "Mail").PerformClick();

                var tree = Ui.Get<TreeView>(form, "folderTreeView");
                Assert.Equal("Projects", Ui.FindNode(tree, "Old (1)").Parent.Text);
                Assert.NotNull(Ui.FindNode(tree, "INBOX (2)"));
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void DoubleClickShowsTheImapMessage()
        {
            ImapServer.SeedSource();
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                OpenAccount(form, ImapServer.SourcePassword);
                var tree = Ui.Get<TreeView>(form, "folderTreeView");
                Ui.WaitFor(() => Ui.Get<bool>(form, "isTreeLoaded") && Ui.FindNode(tree, "INBOX (2)") != null);
                tree.SelectedNode = Ui.FindNode(tree, "INBOX (2)");
                var list = Ui.Get<BrightIdeasSoftware.FastObjectListView>(form, "listViewMessageList");
                Ui.WaitFor(() => list.Items.Count == 2 && tree.Enabled);
                // A row must be selected before the handler is called.
                list.Items[0].Selected = true;

                // Calls the double-click handler directly instead of simulating a mouse event.
                Ui.CallHandler(form, "listViewMessageList_DoubleClick");

                string preview = Ui.Get<TextBox>(form, "txtMessagePreview").Text;
                Assert.Contains("Subject: Budget 2024", preview);
                Assert.Contains("See the sheet.", preview);
                Assert.Equal("budget.csv", Ui.Get<ListView>(form, "listViewAttachments").Items.Cast<ListViewItem>().Single().Text);
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void AWrongPasswordShowsTheRefusalAndNoTree()
        {
            ImapServer.SeedSource();
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                string refusal = null;
                Ui.Answer<IMAPLogin>(login =>
                {
                    Ui.Get<TextBox>(login, "txtUser").Text = ImapServer.SourceUser;
                    Ui.Get<TextBox>(login, "txtPassword").Text = "wrong";
                    // Registered before Login, so the refusal box is answered and its text
                    // captured.
                    Ui.AnswerMessageBox("OK", text => refusal = text);
                    Ui.Click(login, "btnLogin");
                    login.Close();
                });

                Ui.Get<ToolStripMenuItem>(form, "openFileToolStripMenuItem").PerformClick();

                Assert.Contains("Authentication failed", refusal);
                Assert.Empty(Ui.Get<TreeView>(form, "folderTreeView").Nodes);
                Ui.Dispose(form);
            });
        }
    }
}
