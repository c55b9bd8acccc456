using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SyreNor.Tests
{
    public class OlmSourceTests
    {
        private static void SelectFolder(Form1 form, string name)
        {
            var tree = Ui.Get<TreeView>(form, "folderTreeView");
            // Setting SelectedNode raises the tree's selection events just as a click would.
            tree.SelectedNode = Ui.FindNode(tree, name);
            // Waits until the tree is enabled again and the list holds an item; selecting an empty
            // folder would time out after 60 seconds.
            Ui.WaitFor(() => Ui.Get<TreeView>(form, "folderTreeView").Enabled && Ui.Get<BrightIdeasSoftware.FastObjectListView>(form, "listViewMessageList").Items.Count > 0);
        }

        [Fact]
        public void OpenedArchiveShowsItsFoldersAndListsTheMessagesOfAFolder()
        {
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                Ui.OpenSource(form, TestData.MakeOlm(), false);
                var tree = Ui.Get<TreeView>(form, "folderTreeView");
                Assert.NotNull(Ui.FindNode(tree, "Inbox"));
                Assert.NotNull(Ui.FindNode(tree, "Projects"));
                Assert.NotNull(Ui.FindNode(tree, "Contacts"));

                SelectFolder(form, "Projects");

                var list = Ui.Get<BrightIdeasSoftware.FastObjectListView>(form, "listViewMessageList");
                // Assert.Single returns the one row, which is then checked.
                var header = (clsMessageHeader)Assert.Single(list.Objects.Cast<object>());
                Assert.Equal("Old project notes", header.szSubject);
                Assert.Equal("Dave Old <dave@example.com>", header.szFrom);
                // The status line counts the folder's messages, here 1 of 1.
                Assert.Equal("Loading emails from olm file. Message 1 of 1.", Ui.Get<Label>(form, "lblWaitStatus").Text);
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void DoubleClickShowsTheMessageWithItsAttachment()
        {
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                Ui.OpenSource(form, TestData.MakeOlm(), false);
                SelectFolder(form, "Inbox");
                var list = Ui.Get<BrightIdeasSoftware.FastObjectListView>(form, "listViewMessageList");
                list.Items[0].Selected = true;

                // The handler is called by reflection with the form as sender; it works on the row
                // selected just above.
                Ui.CallHandler(form, "listViewMessageList_DoubleClick");

                string preview = Ui.Get<TextBox>(form, "txtMessagePreview").Text;
                Assert.Contains("Subject: Quarterly report", preview);
                Assert.Contains("Carol Reader <carol@example.com>", preview);
                Assert.Contains("The report is attached.", preview);
                Assert.Equal("report.txt", Ui.Get<ListView>(form, "listViewAttachments").Items.Cast<ListViewItem>().Single().Text);
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void ContactsCategoryShowsOnlyContactFolders()
        {
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                Ui.OpenSource(form, TestData.MakeOlm(), false);
                var bar = Ui.Get<OutlookStyleControls.OutlookBar>(form, "outlookBar");

                bar.Controls.OfType<Button>().Single(b => b.Text == "Contacts").PerformClick();

                var tree = Ui.Get<TreeView>(form, "folderTreeView");
                Assert.NotNull(Ui.FindNode(tree, "Contacts"));
                // The archive does contain an Inbox, so its absence shows that the category
                // filters the tree.
                Assert.Null(Ui.FindNode(tree, "Inbox"));
                Assert.Null(Ui.FindNode(tree, "Calendar"));
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void FolderOfExtractedItemsListsItsMessages()
        {
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                // true opens the extracted items folder itself rather than an .olm archive.
                Ui.OpenSource(form, TestData.OlmFolder, true);

                SelectFolder(form, "Projects");

                var header = (clsMessageHeader)Assert.Single(Ui.Get<BrightIdeasSoftware.FastObjectListView>(form, "listViewMessageList").Objects.Cast<object>());
                Assert.Equal("Old project notes", header.szSubject);
                Ui.Dispose(form);
            });
        }
    }
}
