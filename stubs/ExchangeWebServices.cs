// STAND-IN for the EWS Managed API (Microsoft.Exchange.WebServices.Data). Exchange Online and its sign-in
// can't be had here, so ExchangeService keeps each mailbox as a folder tree on this machine:
// <root>/<mailbox address>/<folder path>/. A folder's class is kept in a ".folderclass" file beside its
// items; a mail is saved as its MIME (.eml), a contact as a vCard (.vcf), an appointment as an iCalendar
// VEVENT and a task as a VTODO (.ics); attachments are saved beside the item. Only the members SyreNor calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum WellKnownFolderName { MsgFolderRoot, Inbox, Contacts, Calendar, Tasks }
    public enum BodyType { Text }
    public enum MapiPropertyType { Integer, SystemTime }
    public enum FileAsMapping { None, SurnameCommaGivenName }
    public enum EmailAddressKey { EmailAddress1, EmailAddress2, EmailAddress3 }
    public enum PhysicalAddressKey { Business, Home, Other }
    public enum PhoneNumberKey
    {
        AssistantPhone, BusinessFax, BusinessPhone, BusinessPhone2, Callback, CarPhone, CompanyMainPhone, HomeFax, HomePhone,
        HomePhone2, Isdn, MobilePhone, OtherTelephone, Pager, PrimaryPhone, RadioPhone, Telex, TtyTddPhone
    }

    public class ExchangeService
    {
        /// <summary>
        /// Unlike the EWS ExchangeService, which is built for an Exchange version and signs in with
        /// its credentials on each call to the server, this one only checks that the account name
        /// is not blank and creates that account's folder under the root; no password is checked.
        /// </summary>
        public ExchangeService(string mailboxRoot, string account)
        {
            if (string.IsNullOrWhiteSpace(account)) throw new ArgumentException("Sign-in failed: enter the account name.");
            MailboxRoot = mailboxRoot;
            Account = account;
            Directory.CreateDirectory(Path.Combine(MailboxRoot, Account));
        }

        public string MailboxRoot { get; private set; }
        public string Account { get; private set; }

        // The mailboxes this stand-in holds: one folder each under the root.
        public List<string> ListMailboxes()
        {
            return Directory.GetDirectories(MailboxRoot).Select(Path.GetFileName).OrderBy(n => n).ToList();
        }

        public FindFoldersResults FindFolders(FolderId parentFolderId, FolderView view)
        {
            var results = new FindFoldersResults();
            string parent = parentFolderId.Resolve(this);
            // Only the first PageSize subfolders, in path order, are returned, and there is no
            // offset or MoreAvailable flag, so later pages cannot be asked for as they can through
            // an EWS FolderView.
            foreach (var directory in Directory.GetDirectories(parent).OrderBy(d => d).Take(view.PageSize))
                results.Add(Folder.Load(this, new FolderId(directory)));
            return results;
        }
    }

    public class Mailbox
    {
        public Mailbox(string smtpAddress) { Address = smtpAddress; }

        public string Address { get; private set; }
    }

    public class FolderId
    {
        private readonly string path;
        private readonly WellKnownFolderName wellKnown;
        private readonly Mailbox mailbox;

        internal FolderId(string path) { this.path = path; }

        public FolderId(WellKnownFolderName folderName, Mailbox mailbox)
        {
            wellKnown = folderName;
            this.mailbox = mailbox;
        }

        internal string Resolve(ExchangeService service)
        {
            if (path != null) return path;
            string root = Path.Combine(service.MailboxRoot, mailbox != null ? mailbox.Address : service.Account);
            string folder = wellKnown == WellKnownFolderName.MsgFolderRoot ? root : Path.Combine(root, wellKnown.ToString());
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    public class FolderView
    {
        public FolderView(int pageSize) { PageSize = pageSize; }

        public int PageSize { get; private set; }
    }

    public class FindFoldersResults : List<Folder>
    {
    }

    public class Folder
    {
        private readonly ExchangeService service;

        public Folder(ExchangeService service) { this.service = service; }

        public string DisplayName { get; set; }
        public string FolderClass { get; set; }
        public FolderId Id { get; private set; }

        internal static Folder Load(ExchangeService service, FolderId id)
        {
            string path = id.Resolve(service);
            string classFile = Path.Combine(path, ".folderclass");
            return new Folder(service)
            {
                Id = new FolderId(path),
                DisplayName = Path.GetFileName(path),
                FolderClass = File.Exists(classFile) ? File.ReadAllText(classFile) : "IPF.Note",
            };
        }

        public static Folder Bind(ExchangeService service, FolderId id)
        {
            return Load(service, id);
        }

        public static Folder Bind(ExchangeService service, WellKnownFolderName name)
        {
            return Load(service, new FolderId(name, null));
        }

        public void Save(FolderId parentFolderId)
        {
            string path = Path.Combine(parentFolderId.Resolve(service), DisplayName);
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, ".folderclass"), FolderClass ?? "IPF.Note");
            Id = new FolderId(path);
        }
    }

    public class MessageBody
    {
        public MessageBody(BodyType bodyType, string text)
        {
            BodyType = bodyType;
            Text = text;
        }

        public BodyType BodyType { get; private set; }
        public string Text { get; private set; }

        public static implicit operator MessageBody(string text)
        {
            return new MessageBody(BodyType.Text, text);
        }
    }

    public class MimeContent
    {
        public MimeContent(string characterSet, byte[] content)
        {
            CharacterSet = characterSet;
            Content = content;
        }

        public string CharacterSet { get; private set; }
        public byte[] Content { get; private set; }
    }

    public class ExtendedPropertyDefinition
    {
        public ExtendedPropertyDefinition(int tag, MapiPropertyType type)
        {
            Tag = tag;
            MapiType = type;
        }

        public int Tag { get; private set; }
        public MapiPropertyType MapiType { get; private set; }
    }

    public class AttachmentCollection : List<KeyValuePair<string, byte[]>>
    {
        public void AddFileAttachment(string name, byte[] content)
        {
            Add(new KeyValuePair<string, byte[]>(name, content));
        }
    }

    public abstract class Item
    {
        protected Item(ExchangeService service) { Service = service; }

        protected ExchangeService Service { get; private set; }
        public string Subject { get; set; }
        public MessageBody Body { get; set; }
        public AttachmentCollection Attachments { get; } = new AttachmentCollection();

        protected void Write(FolderId parentFolderId, string extension, byte[] content)
        {
            string folder = parentFolderId.Resolve(Service);
            string name = Guid.NewGuid().ToString("N");
            File.WriteAllBytes(Path.Combine(folder, name + extension), content);
            foreach (var attachment in Attachments)
            {
                string attachments = Path.Combine(folder, name + ".attachments");
                Directory.CreateDirectory(attachments);
                // Attachments are stored under their file name alone, so a later attachment with
                // the same name overwrites the earlier file; Exchange keeps each attachment as a
                // separate entry on the item.
                File.WriteAllBytes(Path.Combine(attachments, Path.GetFileName(attachment.Key)), attachment.Value);
            }
        }

        protected static void Line(StringBuilder text, string name, string value)
        {
            Aspose.Email.Mapi.MapiContact.Line(text, name, value);
        }

        protected static string Time(DateTime time)
        {
            return Aspose.Email.Mapi.MapiCalendar.Time(time);
        }
    }

    public class EmailMessage : Item
    {
        private readonly Dictionary<int, object> properties = new Dictionary<int, object>();

        public EmailMessage(ExchangeService service) : base(service) { }

        public MimeContent MimeContent { get; set; }
        public string ItemClass { get; set; }

        public void SetExtendedProperty(ExtendedPropertyDefinition definition, object value)
        {
            // The value is held only in memory, and Save never writes it, so extended properties
            // are lost here, while EWS saves them with the item.
            properties[definition.Tag] = value;
        }

        public void Save(FolderId parentFolderId)
        {
            // When MimeContent is set, its bytes are written unchanged, and Subject, Body and
            // ItemClass are not added to the saved file.
            byte[] content = MimeContent?.Content;
            if (content == null)
            {
                var message = new MimeKit.MimeMessage { Subject = Subject ?? "" };
                message.Body = new MimeKit.TextPart("plain") { Text = Body?.Text ?? "" };
                if (!string.IsNullOrEmpty(ItemClass)) message.Headers.Add("X-Item-Class", ItemClass);
                using (var stream = new MemoryStream())
                {
                    message.WriteTo(stream);
                    content = stream.ToArray();
                }
            }
            Write(parentFolderId, ".eml", content);
        }
    }

    public class EmailAddress
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }

    public class PhysicalAddressEntry
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string CountryOrRegion { get; set; }
    }

    public class Contact : Item
    {
        public Contact(ExchangeService service) : base(service) { }

        public string DisplayName { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string NickName { get; set; }
        public string Initials { get; set; }
        public string CompanyName { get; set; }
        public string Department { get; set; }
        public string JobTitle { get; set; }
        public string Manager { get; set; }
        public string OfficeLocation { get; set; }
        public string Profession { get; set; }
        public string AssistantName { get; set; }
        public string BusinessHomePage { get; set; }
        public string SpouseName { get; set; }
        public FileAsMapping FileAsMapping { get; set; }
        public Dictionary<EmailAddressKey, EmailAddress> EmailAddresses { get; } = new Dictionary<EmailAddressKey, EmailAddress>();
        public Dictionary<PhoneNumberKey, string> PhoneNumbers { get; } = new Dictionary<PhoneNumberKey, string>();
        public Dictionary<PhysicalAddressKey, PhysicalAddressEntry> PhysicalAddresses { get; } = new Dictionary<PhysicalAddressKey, PhysicalAddressEntry>();

        public void Save(FolderId parentFolderId)
        {
            // Only the name, nickname, company, job title, email addresses, phones, postal
            // addresses and note reach the vCard. Department, Manager, SpouseName, FileAsMapping
            // and the other properties are dropped, while Exchange stores them on the contact.
            var card = new StringBuilder("BEGIN:VCARD\r\nVERSION:3.0\r\n");
            card.Append("N:").Append(Surname).Append(';').Append(GivenName).Append(';').Append(MiddleName).Append(";;\r\n");
            Line(card, "FN", DisplayName ?? string.Join(" ", new[] { GivenName, Surname }.Where(n => !string.IsNullOrEmpty(n))));
            Line(card, "NICKNAME", NickName);
            Line(card, "ORG", CompanyName);
            Line(card, "TITLE", JobTitle);
            foreach (var email in EmailAddresses.OrderBy(e => e.Key)) Line(card, "EMAIL;TYPE=INTERNET", email.Value?.Address);
            foreach (var phone in PhoneNumbers.OrderBy(p => p.Key)) Line(card, "TEL;TYPE=" + phone.Key, phone.Value);
            foreach (var address in PhysicalAddresses.OrderBy(a => a.Key))
            {
                var a = address.Value;
                if (a != null)
                    card.Append("ADR;TYPE=").Append(address.Key).Append(":;;").Append(a.Street).Append(';').Append(a.City).Append(';').Append(a.State)
                        .Append(';').Append(a.PostalCode).Append(';').Append(a.CountryOrRegion).Append("\r\n");
            }
            Line(card, "NOTE", Body?.Text);
            card.Append("END:VCARD\r\n");
            Write(parentFolderId, ".vcf", Encoding.UTF8.GetBytes(card.ToString()));
        }
    }

    public class Appointment : Item
    {
        public Appointment(ExchangeService service) : base(service) { }

        public string Location { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }

        public void Save(FolderId parentFolderId)
        {
            var ics = new StringBuilder("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//SyreNor//EN\r\nBEGIN:VEVENT\r\n");
            Line(ics, "UID", Guid.NewGuid().ToString());
            Line(ics, "DTSTAMP", Time(DateTime.Now));
            Line(ics, "DTSTART", Time(Start));
            Line(ics, "DTEND", Time(End));
            Line(ics, "SUMMARY", Subject);
            Line(ics, "LOCATION", Location);
            Line(ics, "DESCRIPTION", Body?.Text);
            ics.Append("END:VEVENT\r\nEND:VCALENDAR\r\n");
            Write(parentFolderId, ".ics", Encoding.UTF8.GetBytes(ics.ToString()));
        }
    }

    public class Task : Item
    {
        public Task(ExchangeService service) : base(service) { }

        public DateTime? StartDate { get; set; }
        public DateTime? DueDate { get; set; }

        public void Save(FolderId parentFolderId)
        {
            var ics = new StringBuilder("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//SyreNor//EN\r\nBEGIN:VTODO\r\n");
            Line(ics, "UID", Guid.NewGuid().ToString());
            Line(ics, "DTSTAMP", Time(DateTime.Now));
            if (StartDate > DateTime.MinValue) Line(ics, "DTSTART", Time(StartDate.Value));
            if (DueDate.HasValue) Line(ics, "DUE", Time(DueDate.Value));
            Line(ics, "SUMMARY", Subject);
            Line(ics, "DESCRIPTION", Body?.Text);
            ics.Append("END:VTODO\r\nEND:VCALENDAR\r\n");
            Write(parentFolderId, ".ics", Encoding.UTF8.GetBytes(ics.ToString()));
        }
    }
}
