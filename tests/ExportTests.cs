using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SyreNor.Tests
{
    public class ExportTests
    {
        private static string[] PstMessages(string pst, string folder)
        {
            using (ZipArchive zip = ZipFile.OpenRead(pst))
            {
                // GetDirectoryName returns back-slashed paths on Windows, so they are turned to
                // '/' before the suffix test. Only the last path segment is matched, so a folder
                // of that name at any depth counts.
                return zip.Entries.Where(e => e.FullName.StartsWith("folders/") && Path.GetDirectoryName(e.FullName).Replace('\\', '/').EndsWith("/" + folder))
                    .Select(e =>
                    {
                        // GetTempFileName already creates an empty file, so ExtractToFile needs
                        // overwrite true or it throws.
                        string msg = Path.GetTempFileName();
                        e.ExtractToFile(msg, true);
                        return Aspose.Email.Mapi.MapiMessage.FromFile(msg).Subject;
                    }).ToArray();
            }
        }

        /// <summary>
        /// Opens the main window with the test OLM archive loaded, ready to export.
        /// </summary>
        private static Form1 WindowWithArchive()
        {
            Form1 form = Ui.OpenMainWindow();
            Ui.OpenSource(form, TestData.MakeOlm(), false);
            return form;
        }

        [Fact]
        public void PstFromAnArchiveHoldsTheCheckedFoldersWithTheirItems()
        {
            string destination = TestData.NewTempFolder();
            Ui.Run(() =>
            {
                Form1 form = WindowWithArchive();

                string finished = Ui.Export(form, "PST", destination);

                Assert.Equal("Export completed.", finished);
                // Single also checks that exactly one .pst file was written.
                string pst = Directory.GetFiles(destination, "*.pst").Single();
                Assert.Equal("SyreNor - archive.pst", Path.GetFileName(pst));
                Assert.Equal(new[] { "Quarterly report" }, PstMessages(pst, "Inbox"));
                Assert.Equal(new[] { "Old project notes" }, PstMessages(pst, "Projects"));
                Assert.Equal(new[] { "Bob Builder" }, PstMessages(pst, "Contacts"));
                // The checked top-level folder must appear directly under the root of the PST.
                var folders = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(pst, false).RootFolder.EnumerateFolders().Select(f => f.DisplayName).ToArray();
                Assert.Contains("Accounts", folders);
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void DateFilterKeepsAMailOutsideTheRangeOut()
        {
            string destination = TestData.NewTempFolder();
            Ui.Run(() =>
            {
                Form1 form = WindowWithArchive();

                Ui.Export(form, "PST", destination, dialog =>
                {
                    Ui.Get<CheckBox>(dialog, "checkBox3").Checked = true;
                    // The days as picked in a dialog opened at 9:00: the mail of 2021-06-01 08:05 is on the From day,
                    // the mail of 2024-03-05 on the day after the To day.
                    Ui.Get<DateTimePicker>(dialog, "dateTimePicker1").Value = new DateTime(2021, 6, 1, 9, 0, 0);
                    Ui.Get<DateTimePicker>(dialog, "dateTimePicker2").Value = new DateTime(2024, 3, 4, 9, 0, 0);
                });

                string pst = Directory.GetFiles(destination, "*.pst").Single();
                // Inbox's only mail, of 2024-03-05, lies past the To day, so Inbox is empty.
                // Projects keeps its 2021-06-01 08:05 mail even though 08:05 is before the 9:00
                // picked, so the range is compared by day, not by time.
                Assert.Empty(PstMessages(pst, "Inbox"));
                Assert.Equal(new[] { "Old project notes" }, PstMessages(pst, "Projects"));
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void MboxWritesOneFilePerFolderWithEveryMessage()
        {
            string destination = TestData.NewTempFolder();
            Ui.Run(() =>
            {
                Form1 form = WindowWithArchive();

                Ui.Export(form, "MBOX", destination);

                // The mbox files sit in subfolders that follow the archive tree, hence the search
                // through all directories.
                string mbox = Directory.GetFiles(destination, "Inbox.mbox", SearchOption.AllDirectories).Single();
                using (FileStream stream = File.OpenRead(mbox))
                {
                    var parser = new MimeKit.MimeParser(stream, MimeKit.MimeFormat.Mbox);
                    MimeKit.MimeMessage message = parser.ParseMessage();
                    Assert.Equal("Quarterly report", message.Subject);
                    Assert.Equal("report.txt", message.Attachments.OfType<MimeKit.MimePart>().Single().FileName);
                    // Reaching the end after one message shows Inbox.mbox holds exactly one.
                    Assert.True(parser.IsEndOfStream);
                }
                Assert.Single(Directory.GetFiles(destination, "Projects.mbox", SearchOption.AllDirectories));
                // The main window's "Skip attachment files" box, ticked as it opens, leaves the archive's attachment files out.
                Assert.DoesNotContain(Ui.Get<System.Collections.Generic.List<OLMFileInfo>>(form, "olmfileInfo"), f => f.FileName == "report.txt");
                Assert.Empty(Directory.GetFiles(destination, "com.microsoft.__Attachments.mbox", SearchOption.AllDirectories));
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void StartWithoutADestinationAsksForOne()
        {
            Ui.Run(() =>
            {
                Form1 form = WindowWithArchive();

                string said = Ui.Export(form, "PST", null);

                Assert.Equal("Please select a destination folder.", said);
                Ui.Dispose(form);
            });
        }
    
        [Fact]
        public void AnEmptySplitSizeIsNamedAndTheDialogComesBack()
        {
            string destination = TestData.NewTempFolder();
            Ui.Run(() =>
            {
                Form1 form = WindowWithArchive();
                // Kept so the dialog's controls can be checked after the export returns.
                SaveData export = null;

                string said = Ui.Export(form, "PST", destination, dialog =>
                {
                    export = dialog;
                    Ui.Get<ComboBox>(dialog, "comboBox1").Text = "";
                });

                // This is the FormatException text that number parsing gives for an empty string.
                Assert.Equal("Input string was not in a correct format.", said);
                // The Browse button is enabled again, so the dialog is back for another try and no
                // file was written.
                Assert.True(Ui.Get<Button>(export, "BrowseButton").Enabled);
                Assert.Empty(Directory.GetFiles(destination, "*.pst"));
                Ui.Dispose(form);
            });
        }

        // A folder deleted on the server after the account was opened is named in the message the export ends with.
        [Theory]
        [InlineData("EML")]
        [InlineData("CSV")]
        [InlineData("NSF")]
        [InlineData("MBOX")]
        [InlineData("PST")]
        public void AFolderGoneFromTheServerIsNamedAsNotExported(string format)
        {
            string destination = TestData.NewTempFolder();
            Ui.Run(() =>
            {
                // The tree is built before the deletion, so it still lists Old when the export
                // starts.
                Form1 form = ImapSourceTests.WindowWithAccount();
                using (MailKit.Net.Imap.ImapClient client = ImapServer.Connect(ImapServer.SourceUser, ImapServer.SourcePassword))
                {
                    client.GetFolder("Projects/Old").Delete();
                }

                string finished = Ui.Export(form, format, destination);

                Assert.StartsWith("Export completed.", finished);
                Assert.Contains("Not exported: ", finished);
                Assert.Contains("Old", finished);
                Ui.Dispose(form);
            });
        }

        [Fact]
        public void PstFromAnImapAccountHoldsItsFolders()
        {
            string destination = TestData.NewTempFolder();
            Ui.Run(() =>
            {
                Form1 form = ImapSourceTests.WindowWithAccount();

                Assert.Equal("Export completed.", Ui.Export(form, "PST", destination));

                string pst = Directory.GetFiles(destination, "*.pst").Single();
                // Sorted so the check does not depend on the order of messages in the file.
                Assert.Equal(new[] { "Budget 2024", "Lunch" }, PstMessages(pst, "INBOX").OrderBy(s => s).ToArray());
                Assert.Equal(new[] { "Archived plan" }, PstMessages(pst, "Old"));
                Ui.Dispose(form);
            });
        }
    }
}
