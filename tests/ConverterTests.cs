using System;
using System.IO;
using System.Linq;
using Aspose.Email.Mapi;
using SevenZip;
using Xunit;

namespace SyreNor.Tests
{
    public class ConverterTests
    {
        // Sets the converter up as Form1 does for a selected folder of an .olm and reads one entry.
        private static MapiMessage ReadFromArchive(string itemName)
        {
            var zip = new SevenZipExtractor(TestData.MakeOlm());
            var entry = zip.ArchiveFileData.Single(e => e.FileName.EndsWith("/" + itemName));
            var converter = new Converters.OlmConverter();
            converter.SetZipFile(zip);
            converter.SetIgnoreMetafile(false);
            converter.SetExtracted(false);
            converter.SetTempPath(TestData.NewTempFolder() + Path.DirectorySeparatorChar);
            converter.ExtractSelectedEntries(new System.Collections.Generic.List<xFileInfo> { new xFileInfo { entry = entry } });
            string localPath;
            return converter.ReadMessageFromArchive(entry, entry.FileName, out localPath);
        }

        [Fact]
        public void EmailFromArchiveKeepsSenderRecipientsBodyDateAndAttachment()
        {
            MapiMessage mail = ReadFromArchive("message_00001.xml");

            Assert.Equal("IPM.Note", mail.MessageClass);
            Assert.Equal("Quarterly report", mail.Subject);
            Assert.Equal("alice@example.com", mail.SenderEmailAddress);
            Assert.Equal("Alice Sender", mail.SenderName);
            Assert.Equal(new[] { "bob@example.com", "carol@example.com" }, mail.Recipients.Select(r => r.EmailAddress).ToArray());
            Assert.Contains("report", mail.Body);
            Assert.Equal(new DateTime(2024, 3, 5), mail.DeliveryTime.Date);
            MapiAttachment attachment = Assert.Single(mail.Attachments);
            Assert.Equal("report.txt", attachment.FileName);
            Assert.Equal("Quarterly numbers: 42\n", System.Text.Encoding.UTF8.GetString(attachment.BinaryData));
        }

        [Fact]
        public void ContactFromArchiveBecomesAContactItem()
        {
            MapiMessage item = ReadFromArchive("contact_00001.xml");

            Assert.Equal("IPM.Contact", item.MessageClass);
            MapiContact contact = (MapiContact)item.ToMapiMessageItem();
            Assert.Equal("Bob Builder", contact.NameInfo.DisplayName);
            Assert.Equal("Builder", contact.NameInfo.Surname);
            Assert.Equal("bob@example.com", contact.ElectronicAddresses.Email1.EmailAddress);
            Assert.Equal("Builders Ltd", contact.ProfessionalInfo.CompanyName);
        }

        [Fact]
        public void AppointmentFromArchiveKeepsItsTimesAndLocation()
        {
            MapiMessage item = ReadFromArchive("appointment_00001.xml");

            Assert.Equal("IPM.Appointment", item.MessageClass);
            Assert.Equal("Planning meeting", item.Subject);
            MapiCalendar calendar = (MapiCalendar)item.ToMapiMessageItem();
            Assert.Equal("Room 4", calendar.Location);
            Assert.Equal(new DateTime(2024, 4, 2, 10, 0, 0), calendar.StartDate);
            Assert.Equal(new DateTime(2024, 4, 2, 11, 0, 0), calendar.EndDate);
        }

        [Fact]
        public void TaskFromArchiveKeepsItsDueDateAndNote()
        {
            MapiMessage item = ReadFromArchive("task_00001.xml");

            Assert.Equal("IPM.Task", item.MessageClass);
            Assert.Equal("Send the invoices", item.Subject);
            Assert.Equal("All of March.", item.Body);
            Assert.Equal(new DateTime(2024, 4, 10, 17, 0, 0), ((MapiTask)item.ToMapiMessageItem()).DueDate);
        }

        [Fact]
        public void NoteFromArchiveKeepsTitleAndText()
        {
            MapiMessage item = ReadFromArchive("note_00001.xml");

            Assert.Equal("IPM.StickyNote", item.MessageClass);
            Assert.Equal("Door code", item.Subject);
            Assert.Equal("1234", item.Body);
        }

        [Fact]
        public void MetadataItemKeepsItsSubjectBesideAnEmptySender()
        {
            string item = Path.Combine(TestData.NewTempFolder(), "item.json");
            File.WriteAllText(item, "{\"payload\":\"\\\"subject\\\":Hi:\\\"sender\\\":\"}");
            var converter = new Converters.OlmConverter();
            converter.SetExtracted(true);
            converter.SetTempPath(TestData.NewTempFolder() + Path.DirectorySeparatorChar);

            Assert.Equal("Hi", converter.LoadItemAsMapiMessage(item).Subject);
        }

        [Fact]
        public void ItemsFromAFolderOfExtractedItemsReadAsFromTheArchive()
        {
            var converter = new Converters.OlmConverter();
            converter.SetExtracted(true);
            converter.SetTempPath(TestData.NewTempFolder() + Path.DirectorySeparatorChar);

            MapiMessage mail = converter.LoadItemAsMapiMessage(TestData.ItemFile("message_00001.xml"));
            MapiMessage contact = converter.LoadItemAsMapiMessage(TestData.ItemFile("contact_00001.xml"));
            MapiMessage task = converter.LoadItemAsMapiMessage(TestData.ItemFile("task_00001.xml"));

            Assert.Equal("Quarterly report", mail.Subject);
            Assert.Equal("report.txt", Assert.Single(mail.Attachments).FileName);
            Assert.Equal("IPM.Contact", contact.MessageClass);
            Assert.Equal("Send the invoices", task.Subject);
        }
    }
}
