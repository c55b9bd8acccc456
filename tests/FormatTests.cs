using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace SyreNor.Tests
{
    public class FormatTests
    {
        /// <summary>
        /// Exports the test OLM archive in a fresh window, checks that it finished, and returns the
        /// destination folder.
        /// </summary>
        private static string ExportArchive(string format)
        {
            string destination = TestData.NewTempFolder();
            Ui.Run(() =>
            {
                Form1 form = Ui.OpenMainWindow();
                Ui.OpenSource(form, TestData.MakeOlm(), false);
                Assert.Equal("Export completed.", Ui.Export(form, format, destination));
                Ui.Dispose(form);
            });
            return destination;
        }

        /// <summary>
        /// Finds the one file matching the pattern whose parent directory is the given folder.
        /// Single fails on none or on more than one.
        /// </summary>
        private static string Single(string destination, string folder, string pattern)
        {
            return Directory.GetFiles(destination, pattern, SearchOption.AllDirectories).Single(f => Path.GetFileName(Path.GetDirectoryName(f)) == folder);
        }

        [Theory]
        [InlineData("EML", "Inbox", "*.eml")]
        [InlineData("EMLX", "Inbox", "*.emlx")]
        [InlineData("HTML", "Inbox", "*.html")]
        [InlineData("MHTML", "Inbox", "*.mhtml")]
        [InlineData("VCF", "Contacts", "*.vcf")]
        [InlineData("ICS", "Calendar", "*.ics")]
        public void EachItemIsWrittenInTheChosenFormatUnderItsFolder(string format, string folder, string pattern)
        {
            string destination = ExportArchive(format);

            string file = Single(destination, folder, pattern);
            string text = File.ReadAllText(file);
            // Inbox holds the mail, Contacts the contact and Calendar the event, each recognised
            // by its subject or name.
            string expected = folder == "Inbox" ? "Quarterly report" : folder == "Contacts" ? "Bob Builder" : "Planning meeting";
            Assert.Contains(expected, text);
        }

        [Fact]
        public void MsgKeepsSenderRecipientsBodyAndAttachment()
        {
            string destination = ExportArchive("MSG");

            var msg = Aspose.Email.Mapi.MapiMessage.FromFile(Single(destination, "Inbox", "*.msg"));
            Assert.Equal("Quarterly report", msg.Subject);
            Assert.Equal("alice@example.com", msg.SenderEmailAddress);
            Assert.Equal(new[] { "bob@example.com", "carol@example.com" }, msg.Recipients.Select(r => r.EmailAddress).ToArray());
            Assert.Contains("report", msg.Body);
            Assert.Equal("report.txt", msg.Attachments.Single().FileName);
        }

        [Fact]
        public void PdfHoldsTheMessageText()
        {
            string destination = ExportArchive("PDF");

            string pdf = Single(destination, "Inbox", "*.pdf");
            string text = Path.ChangeExtension(pdf, ".txt");
            // WaitForExit makes sure the .txt file exists before it is read.
            System.Diagnostics.Process.Start("pdftotext", "\"" + pdf + "\" \"" + text + "\"").WaitForExit();
            Assert.Contains("Quarterly report", File.ReadAllText(text));
        }

        [Fact]
        public void PdfWithoutItsConverterIsNamedAsNotExported()
        {
            // PATH is saved so the finally block can restore it for the other tests in the
            // process, even if the export throws.
            string path = System.Environment.GetEnvironmentVariable("PATH");
            string destination = TestData.NewTempFolder();
            string finished = null;
            // PATH points to an empty folder, so no program can be found through it.
            System.Environment.SetEnvironmentVariable("PATH", TestData.NewTempFolder());
            try
            {
                Ui.Run(() =>
                {
                    Form1 form = Ui.OpenMainWindow();
                    Ui.OpenSource(form, TestData.MakeOlm(), false);
                    finished = Ui.Export(form, "PDF", destination);
                    Ui.Dispose(form);
                });
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("PATH", path);
            }

            Assert.StartsWith("Export completed.", finished);
            Assert.Contains("Not exported: ", finished);
            Assert.Empty(Directory.GetFiles(destination, "*.pdf", SearchOption.AllDirectories));
        }

        [Fact]
        public void CsvWritesOneFileAFolderWithARowAnItem()
        {
            string destination = ExportArchive("CSV");

            string[] inbox = File.ReadAllLines(Single(destination, "Inbox", "*.csv"));
            Assert.StartsWith("Index,Type,Subject", inbox[0]);
            // Two lines: the header and one row for the single Inbox item.
            Assert.Equal(2, inbox.Length);
            Assert.Contains("Quarterly report", inbox[1]);
            Assert.Contains("Bob Builder", File.ReadAllText(Single(destination, "Contacts", "*.csv")));
        }

        [Fact]
        public void NsfContainerHoldsEveryItem()
        {
            string destination = ExportArchive("NSF");

            // The NSF output is read as a zip container.
            using (ZipArchive nsf = ZipFile.OpenRead(Directory.GetFiles(destination, "*.nsf").Single()))
            {
                string[] entries = nsf.Entries.Select(e => e.FullName).ToArray();
                Assert.Contains(entries, e => e.Contains("Inbox/") && e.EndsWith(".eml"));
                Assert.Contains(entries, e => e.Contains("Contacts/") && e.EndsWith(".vcf"));
                Assert.Contains(entries, e => e.Contains("Calendar/") && e.EndsWith(".ics"));
            }
        }
    }
}
