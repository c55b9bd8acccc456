// Replacement for Aspose.Email.Mapi (MAPI messages, contacts, appointments, tasks, notes), which needs a
// paid licence and no registry serves. .msg files are written with MsgKit and read back with MsgReader;
// EML and the other mail formats go through MimeKit (Aspose.Email.cs); vCard and iCalendar text are
// written here. Only the members SyreNor calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Aspose.Email.Calendar;

namespace Aspose.Email.Mapi
{
    public enum BodyContentType { PlainText, Html }
    public enum ContactSaveFormat { Msg, MsgUnicode, VCard }
    public enum TaskSaveFormat { Msg }
    public enum MapiCalendarBusyStatus { Free, Tentative, Busy, OutOfOffice }
    public enum MapiRecipientType { MAPI_TO, MAPI_CC, MAPI_BCC }

    public interface IMapiMessageItem
    {
        string Subject { get; }
    }

    public class MapiAttachment
    {
        public MapiAttachment(string fileName, byte[] binaryData)
        {
            FileName = fileName;
            BinaryData = binaryData;
        }

        public string FileName { get; private set; }
        public byte[] BinaryData { get; private set; }

        public void Save(string path)
        {
            File.WriteAllBytes(path, BinaryData);
        }
    }

    public class MapiAttachmentCollection : List<MapiAttachment>
    {
    }

    public class MapiRecipient
    {
        public string EmailAddress { get; internal set; }
        public string DisplayName { get; internal set; }
        public MapiRecipientType RecipientType { get; internal set; }
    }

    public class MapiRecipientCollection : List<MapiRecipient>
    {
        public void Add(string emailAddress, string displayName, MapiRecipientType recipientType)
        {
            Add(new MapiRecipient { EmailAddress = emailAddress, DisplayName = displayName, RecipientType = recipientType });
        }
    }

    public abstract class MapiMessageItemBase : IMapiMessageItem
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        internal string BodyHtml { get; set; }
        public virtual string MessageClass { get; set; }
        public MapiAttachmentCollection Attachments { get; } = new MapiAttachmentCollection();

        public void SetBodyContent(string content, BodyContentType contentType)
        {
            if (contentType == BodyContentType.Html)
            {
                BodyHtml = content;
                Body = HtmlToText(content);
            }
            else
            {
                Body = content;
            }
        }

        internal static string HtmlToText(string html)
        {
            if (string.IsNullOrEmpty(html)) return html;
            string text = Regex.Replace(html, "<(script|style)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<br\\s*/?>|</p>|</div>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]+>", "");
            return System.Net.WebUtility.HtmlDecode(text).Trim();
        }

        internal void FillMsg(MsgKit.Email msg)
        {
            msg.BodyText = Body;
            if (!string.IsNullOrEmpty(BodyHtml)) msg.BodyHtml = BodyHtml;
            foreach (var attachment in Attachments)
                msg.Attachments.Add(new MemoryStream(attachment.BinaryData), attachment.FileName);
        }

        internal void ReadMsg(MsgReader.Outlook.Storage.Message msg)
        {
            Subject = msg.Subject;
            Body = msg.BodyText?.TrimEnd('\r', '\n');
            BodyHtml = msg.BodyHtml;
            MessageClass = ClassOf(msg.Type);
            foreach (var attachment in msg.Attachments.OfType<MsgReader.Outlook.Storage.Attachment>())
                Attachments.Add(new MapiAttachment(attachment.FileName, attachment.Data));
        }

        /// <summary>
        /// Any type other than these four, meeting requests included, gives IPM.Note in this stub,
        /// unlike Aspose, where MessageClass is the class string stored in the file.
        /// </summary>
        private static string ClassOf(MsgReader.Outlook.MessageType type)
        {
            switch (type)
            {
                case MsgReader.Outlook.MessageType.Contact: return "IPM.Contact";
                case MsgReader.Outlook.MessageType.Appointment: return "IPM.Appointment";
                case MsgReader.Outlook.MessageType.Task: return "IPM.Task";
                case MsgReader.Outlook.MessageType.StickyNote: return "IPM.StickyNote";
                default: return "IPM.Note";
            }
        }

        internal static MsgKit.Sender NoSender()
        {
            return new MsgKit.Sender("", "");
        }
    }

    public class MapiMessage : MapiMessageItemBase
    {
        private MapiMessageItemBase item;

        public MapiMessage()
        {
            MessageClass = "IPM.Note";
        }

        public string SenderName { get; set; }
        public string SenderEmailAddress { get; set; }
        public DateTime DeliveryTime { get; set; }
        public DateTime ClientSubmitTime { get; set; }
        public MapiRecipientCollection Recipients { get; } = new MapiRecipientCollection();

        /// <summary>
        /// Only contacts, appointments and tasks are turned into their item types here, so a sticky
        /// note comes back as the MapiMessage itself. Aspose returns a MapiNote for it.
        /// </summary>
        public IMapiMessageItem ToMapiMessageItem()
        {
            return item ?? (IMapiMessageItem)this;
        }

        /// <summary>
        /// Only subject, bodies, sender, recipients, date and attachments are copied, so other
        /// headers are lost. Aspose carries the message headers into the MAPI message.
        /// </summary>
        public static MapiMessage FromMailMessage(MailMessage message)
        {
            var result = new MapiMessage
            {
                Subject = message.Subject,
                Body = string.IsNullOrEmpty(message.Body) ? MapiMessageItemBase.HtmlToText(message.HtmlBody) : message.Body,
                BodyHtml = message.HtmlBody,
                SenderName = message.From?.DisplayName,
                SenderEmailAddress = message.From?.Address,
                DeliveryTime = message.Date,
                ClientSubmitTime = message.Date,
            };
            foreach (var to in message.To) result.Recipients.Add(to.Address, to.DisplayName, MapiRecipientType.MAPI_TO);
            foreach (var cc in message.CC) result.Recipients.Add(cc.Address, cc.DisplayName, MapiRecipientType.MAPI_CC);
            foreach (var bcc in message.Bcc) result.Recipients.Add(bcc.Address, bcc.DisplayName, MapiRecipientType.MAPI_BCC);
            foreach (var attachment in message.Attachments) result.Attachments.Add(new MapiAttachment(attachment.Name, attachment.Content));
            return result;
        }

        public static MapiMessage FromFile(string path)
        {
            using (var msg = new MsgReader.Outlook.Storage.Message(path))
            {
                var result = new MapiMessage
                {
                    SenderName = msg.Sender?.DisplayName,
                    SenderEmailAddress = msg.Sender?.Email,
                    DeliveryTime = (msg.SentOn ?? msg.ReceivedOn)?.LocalDateTime ?? DateTime.MinValue,
                };
                result.ReadMsg(msg);
                // ClientSubmitTime is a copy of DeliveryTime, which is the sent time when the file
                // has one. Aspose reads the submit and delivery times from their own properties.
                result.ClientSubmitTime = result.DeliveryTime;
                foreach (var recipient in msg.Recipients)
                {
                    var type = recipient.Type == MsgReader.Outlook.RecipientType.Cc ? MapiRecipientType.MAPI_CC
                        : recipient.Type == MsgReader.Outlook.RecipientType.Bcc ? MapiRecipientType.MAPI_BCC : MapiRecipientType.MAPI_TO;
                    result.Recipients.Add(recipient.Email, recipient.DisplayName, type);
                }
                if (msg.Contact != null && result.MessageClass == "IPM.Contact") result.item = MapiContact.FromMsg(msg);
                else if (msg.Appointment != null && result.MessageClass == "IPM.Appointment") result.item = MapiCalendar.FromMsg(msg);
                else if (msg.Task != null && result.MessageClass == "IPM.Task") result.item = MapiTask.FromMsg(msg);
                return result;
            }
        }

        /// <summary>
        /// Saving rebuilds the file from the fields this class keeps, so properties it does not
        /// model are not written back. Aspose writes the loaded message's properties as they were.
        /// </summary>
        public void Save(string path)
        {
            if (item is MapiContact contact) { contact.Save(path, ContactSaveFormat.Msg); return; }
            if (item is MapiCalendar calendar) { calendar.Save(path, AppointmentSaveFormat.Msg); return; }
            if (item is MapiTask task) { task.Save(path, TaskSaveFormat.Msg); return; }
            using (var email = new MsgKit.Email(new MsgKit.Sender(SenderEmailAddress ?? "", SenderName ?? ""), Subject ?? ""))
            {
                foreach (var recipient in Recipients)
                {
                    if (recipient.RecipientType == MapiRecipientType.MAPI_CC) email.Recipients.AddCc(recipient.EmailAddress, recipient.DisplayName);
                    else if (recipient.RecipientType == MapiRecipientType.MAPI_BCC) email.Recipients.AddBcc(recipient.EmailAddress, recipient.DisplayName);
                    else email.Recipients.AddTo(recipient.EmailAddress, recipient.DisplayName);
                }
                if (DeliveryTime != DateTime.MinValue) email.SentOn = DeliveryTime.ToUniversalTime();
                FillMsg(email);
                email.Save(path);
            }
        }

        public void Save(string path, SaveOptions options)
        {
            options.Write(ToMailMessage(), path);
        }

        internal MailMessage ToMailMessage()
        {
            var message = new MailMessage
            {
                Subject = Subject,
                Body = Body,
                HtmlBody = BodyHtml,
                Date = DeliveryTime,
            };
            if (!string.IsNullOrEmpty(SenderEmailAddress) || !string.IsNullOrEmpty(SenderName))
                message.From = new MailAddress(SenderEmailAddress, SenderName);
            foreach (var recipient in Recipients)
            {
                var address = new MailAddress(recipient.EmailAddress, recipient.DisplayName);
                if (recipient.RecipientType == MapiRecipientType.MAPI_CC) message.CC.Add(address);
                else if (recipient.RecipientType == MapiRecipientType.MAPI_BCC) message.Bcc.Add(address);
                else message.To.Add(address);
            }
            foreach (var attachment in Attachments)
                message.Attachments.Add(new Attachment(attachment.FileName, attachment.BinaryData, null));
            return message;
        }
    }

    public class MapiNote : MapiMessageItemBase
    {
        public MapiNote()
        {
            MessageClass = "IPM.StickyNote";
        }
    }

    public class MapiContactNamePropertySet
    {
        public string DisplayName { get; set; }
        public string GivenName { get; set; }
        public string MiddleName { get; set; }
        public string Surname { get; set; }
        public string Initials { get; set; }
        public string Nickname { get; set; }
    }

    public class MapiContactProfessionalPropertySet
    {
        public string Title { get; set; }
        public string CompanyName { get; set; }
        public string DepartmentName { get; set; }
        public string OfficeLocation { get; set; }
        public string ManagerName { get; set; }
        public string Profession { get; set; }
        public string Assistant { get; set; }
    }

    public class MapiContactPersonalInfoPropertySet
    {
        public string PersonalHomePage { get; set; }
        public string BusinessHomePage { get; set; }
        public string SpouseName { get; set; }
        public string[] Children { get; set; }
    }

    public class MapiContactPhysicalAddress
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string StateOrProvince { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string CountryCode { get; set; }
        public string PostOfficeBox { get; set; }

        public string Address
        {
            get { return string.Join(", ", new[] { Street, City, StateOrProvince, PostalCode, Country }.Where(p => !string.IsNullOrEmpty(p))); }
        }
    }

    public class MapiContactPhysicalAddressPropertySet
    {
        public MapiContactPhysicalAddress HomeAddress { get; } = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress WorkAddress { get; } = new MapiContactPhysicalAddress();
        public MapiContactPhysicalAddress OtherAddress { get; } = new MapiContactPhysicalAddress();
    }

    public class MapiContactTelephonePropertySet
    {
        public string AssistantTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string CallbackTelephoneNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string CompanyMainTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string IsdnNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string PagerTelephoneNumber { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string RadioTelephoneNumber { get; set; }
        public string TelexNumber { get; set; }
        public string TtyTddPhoneNumber { get; set; }
    }

    public class MapiContactElectronicAddress
    {
        public string DisplayName { get; set; }
        public string EmailAddress { get; set; }
        public string FaxNumber { get; set; }

        public static implicit operator MapiContactElectronicAddress(string emailAddress)
        {
            return new MapiContactElectronicAddress { EmailAddress = emailAddress };
        }
    }

    public class MapiContactElectronicAddressPropertySet
    {
        public MapiContactElectronicAddress Email1 { get; set; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email2 { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress Email3 { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress DefaultEmailAddress { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress BusinessFax { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress HomeFax { get; } = new MapiContactElectronicAddress();
        public MapiContactElectronicAddress PrimaryFax { get; } = new MapiContactElectronicAddress();
    }

    public class MapiContactEventPropertySet
    {
        public DateTime Birthday { get; set; }
        public DateTime WeddingAnniversary { get; set; }
    }

    public class MapiContact : MapiMessageItemBase
    {
        public MapiContact()
        {
            MessageClass = "IPM.Contact";
        }

        public MapiContactNamePropertySet NameInfo { get; } = new MapiContactNamePropertySet();
        public MapiContactProfessionalPropertySet ProfessionalInfo { get; } = new MapiContactProfessionalPropertySet();
        public MapiContactPersonalInfoPropertySet PersonalInfo { get; } = new MapiContactPersonalInfoPropertySet();
        public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; } = new MapiContactPhysicalAddressPropertySet();
        public MapiContactTelephonePropertySet Telephones { get; } = new MapiContactTelephonePropertySet();
        public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; } = new MapiContactElectronicAddressPropertySet();
        public MapiContactEventPropertySet Events { get; } = new MapiContactEventPropertySet();

        private MapiContactElectronicAddress FirstEmail
        {
            get { return !string.IsNullOrEmpty(ElectronicAddresses.Email1.EmailAddress) ? ElectronicAddresses.Email1 : ElectronicAddresses.DefaultEmailAddress; }
        }

        public void Save(string path, ContactSaveFormat format)
        {
            if (format == ContactSaveFormat.VCard)
            {
                File.WriteAllText(path, ToVCard(), new UTF8Encoding(false));
                return;
            }
            // The assistant name and the assistant, company main, second business and second home
            // numbers are not written to the file here, though Aspose saves them.
            using (var contact = new MsgKit.Contact(NoSender(), Subject ?? NameInfo.DisplayName ?? ""))
            {
                contact.GivenName = NameInfo.GivenName;
                contact.MiddleName = NameInfo.MiddleName;
                contact.SurName = NameInfo.Surname;
                contact.Initials = NameInfo.Initials;
                contact.NickName = NameInfo.Nickname;
                contact.Title = ProfessionalInfo.Title;
                contact.DepartmentName = ProfessionalInfo.DepartmentName;
                if (ProfessionalInfo.CompanyName != null) contact.AddProperty(MsgKit.PropertyTags.PR_COMPANY_NAME_W, ProfessionalInfo.CompanyName);
                contact.OfficeLocation = ProfessionalInfo.OfficeLocation;
                contact.ManagerName = ProfessionalInfo.ManagerName;
                contact.Profession = ProfessionalInfo.Profession;
                contact.PersonalHomePage = PersonalInfo.PersonalHomePage;
                contact.SpouseName = PersonalInfo.SpouseName;
                contact.MobileTelephoneNumber = Telephones.MobileTelephoneNumber;
                contact.PrimaryTelephoneNumber = Telephones.PrimaryTelephoneNumber;
                contact.PagerTelephoneNumber = Telephones.PagerTelephoneNumber;
                contact.CarTelePhoneNumber = Telephones.CarTelephoneNumber;
                contact.RadioTelephoneNumber = Telephones.RadioTelephoneNumber;
                contact.TelexNumber = Telephones.TelexNumber;
                contact.ISDNNumber = Telephones.IsdnNumber;
                contact.CallBackTelePhoneNumber = Telephones.CallbackTelephoneNumber;
                contact.TTYTDDPhoneNumber = Telephones.TtyTddPhoneNumber;
                contact.PrimaryFaxNumber = ElectronicAddresses.PrimaryFax.FaxNumber;
                contact.Home = new MsgKit.ContactHome();
                contact.Business = new MsgKit.ContactBusiness();
                contact.Other = new MsgKit.ContactOther();
                contact.Home.Street = PhysicalAddresses.HomeAddress.Street;
                contact.Home.City = PhysicalAddresses.HomeAddress.City;
                contact.Home.State = PhysicalAddresses.HomeAddress.StateOrProvince;
                contact.Home.PostalCode = PhysicalAddresses.HomeAddress.PostalCode;
                contact.Home.Country = PhysicalAddresses.HomeAddress.Country;
                contact.Home.TelephoneNumber = Telephones.HomeTelephoneNumber;
                contact.Home.FaxNumber = ElectronicAddresses.HomeFax.FaxNumber;
                contact.Business.Street = PhysicalAddresses.WorkAddress.Street;
                contact.Business.City = PhysicalAddresses.WorkAddress.City;
                contact.Business.State = PhysicalAddresses.WorkAddress.StateOrProvince;
                contact.Business.PostalCode = PhysicalAddresses.WorkAddress.PostalCode;
                contact.Business.Country = PhysicalAddresses.WorkAddress.Country;
                contact.Business.TelephoneNumber = Telephones.BusinessTelephoneNumber;
                contact.Business.FaxNumber = ElectronicAddresses.BusinessFax.FaxNumber;
                contact.Business.HomePage = PersonalInfo.BusinessHomePage;
                contact.Other.Street = PhysicalAddresses.OtherAddress.Street;
                contact.Other.City = PhysicalAddresses.OtherAddress.City;
                contact.Other.State = PhysicalAddresses.OtherAddress.StateOrProvince;
                contact.Other.PostalCode = PhysicalAddresses.OtherAddress.PostalCode;
                contact.Other.Country = PhysicalAddresses.OtherAddress.Country;
                contact.Other.TelephoneNumber = Telephones.OtherTelephoneNumber;
                if (!string.IsNullOrEmpty(FirstEmail.EmailAddress)) contact.Email1 = new MsgKit.Address(FirstEmail.EmailAddress, FirstEmail.DisplayName ?? "");
                if (!string.IsNullOrEmpty(ElectronicAddresses.Email2.EmailAddress)) contact.Email2 = new MsgKit.Address(ElectronicAddresses.Email2.EmailAddress, ElectronicAddresses.Email2.DisplayName ?? "");
                if (!string.IsNullOrEmpty(ElectronicAddresses.Email3.EmailAddress)) contact.Email3 = new MsgKit.Address(ElectronicAddresses.Email3.EmailAddress, ElectronicAddresses.Email3.DisplayName ?? "");
                if (Events.Birthday != DateTime.MinValue) contact.BirthDay = Events.Birthday;
                if (Events.WeddingAnniversary != DateTime.MinValue) contact.WeddingAnniversary = Events.WeddingAnniversary;
                if (PersonalInfo.Children != null) contact.ChildrensNames = PersonalInfo.Children.ToList();
                FillMsg(contact);
                contact.Save(path);
            }
        }

        /// <summary>
        /// Nickname, office location, manager, personal home page and children's names are not read
        /// here and stay empty, unlike Aspose, which loads them from the file.
        /// </summary>
        internal static MapiContact FromMsg(MsgReader.Outlook.Storage.Message msg)
        {
            var c = msg.Contact;
            var contact = new MapiContact();
            contact.ReadMsg(msg);
            contact.NameInfo.DisplayName = c.DisplayName ?? msg.Subject;
            contact.NameInfo.GivenName = c.GivenName;
            contact.NameInfo.MiddleName = c.MiddleName;
            contact.NameInfo.Surname = c.SurName;
            contact.NameInfo.Initials = c.Initials;
            contact.ProfessionalInfo.Title = c.Function;
            contact.ProfessionalInfo.CompanyName = c.Company;
            contact.ProfessionalInfo.DepartmentName = c.Department;
            contact.ProfessionalInfo.Profession = c.Profession;
            contact.ProfessionalInfo.Assistant = c.AssistantName;
            contact.PersonalInfo.BusinessHomePage = c.BusinessHomePage;
            contact.PersonalInfo.SpouseName = c.SpouseName;
            contact.PhysicalAddresses.HomeAddress.Street = c.HomeAddressStreet;
            contact.PhysicalAddresses.HomeAddress.City = c.HomeAddressCity;
            contact.PhysicalAddresses.HomeAddress.StateOrProvince = c.HomeAddressState;
            contact.PhysicalAddresses.HomeAddress.PostalCode = c.HomeAddressPostalCode;
            contact.PhysicalAddresses.HomeAddress.Country = c.HomeAddressCountry;
            contact.PhysicalAddresses.WorkAddress.Street = c.BusinessAddressStreet;
            contact.PhysicalAddresses.WorkAddress.City = c.BusinessAddressCity;
            contact.PhysicalAddresses.WorkAddress.StateOrProvince = c.BusinessAddressState;
            contact.PhysicalAddresses.WorkAddress.PostalCode = c.BusinessAddressPostalCode;
            contact.PhysicalAddresses.WorkAddress.Country = c.BusinessAddressCountry;
            contact.PhysicalAddresses.OtherAddress.Street = c.OtherAddressStreet;
            contact.PhysicalAddresses.OtherAddress.City = c.OtherAddressCity;
            contact.PhysicalAddresses.OtherAddress.StateOrProvince = c.OtherAddressState;
            contact.PhysicalAddresses.OtherAddress.PostalCode = c.OtherAddressPostalCode;
            contact.PhysicalAddresses.OtherAddress.Country = c.OtherAddressCountry;
            contact.Telephones.BusinessTelephoneNumber = c.BusinessTelephoneNumber;
            contact.Telephones.Business2TelephoneNumber = c.BusinessTelephoneNumber2;
            contact.Telephones.HomeTelephoneNumber = c.HomeTelephoneNumber;
            contact.Telephones.Home2TelephoneNumber = c.HomeTelephoneNumber2;
            contact.Telephones.MobileTelephoneNumber = c.CellularTelephoneNumber;
            contact.Telephones.OtherTelephoneNumber = c.OtherTelephoneNumber;
            contact.Telephones.PrimaryTelephoneNumber = c.PrimaryTelephoneNumber;
            contact.Telephones.AssistantTelephoneNumber = c.AssistantTelephoneNumber;
            contact.Telephones.CompanyMainTelephoneNumber = c.CompanyMainTelephoneNumber;
            contact.Telephones.CarTelephoneNumber = c.CarTelephoneNumber;
            contact.Telephones.RadioTelephoneNumber = c.RadioTelephoneNumber;
            contact.Telephones.PagerTelephoneNumber = c.BeeperTelephoneNumber;
            contact.Telephones.CallbackTelephoneNumber = c.CallbackTelephoneNumber;
            contact.Telephones.TelexNumber = c.TelexNumber;
            contact.Telephones.TtyTddPhoneNumber = c.TextTelephone;
            contact.Telephones.IsdnNumber = c.ISDNNumber;
            contact.ElectronicAddresses.Email1.EmailAddress = c.Email1EmailAddress;
            contact.ElectronicAddresses.Email1.DisplayName = c.Email1DisplayName;
            contact.ElectronicAddresses.Email2.EmailAddress = c.Email2EmailAddress;
            contact.ElectronicAddresses.Email2.DisplayName = c.Email2DisplayName;
            contact.ElectronicAddresses.Email3.EmailAddress = c.Email3EmailAddress;
            contact.ElectronicAddresses.Email3.DisplayName = c.Email3DisplayName;
            contact.ElectronicAddresses.BusinessFax.FaxNumber = c.BusinessFaxNumber;
            contact.ElectronicAddresses.HomeFax.FaxNumber = c.HomeFaxNumber;
            contact.ElectronicAddresses.PrimaryFax.FaxNumber = c.PrimaryFaxNumber;
            if (c.Birthday.HasValue) contact.Events.Birthday = c.Birthday.Value.DateTime;
            if (c.WeddingAnniversary.HasValue) contact.Events.WeddingAnniversary = c.WeddingAnniversary.Value.DateTime;
            return contact;
        }

        // vCard 3.0 (RFC 2426).
        private string ToVCard()
        {
            var card = new StringBuilder();
            card.Append("BEGIN:VCARD\r\nVERSION:3.0\r\n");
            card.Append("N:").Append(Escape(NameInfo.Surname)).Append(';').Append(Escape(NameInfo.GivenName)).Append(';').Append(Escape(NameInfo.MiddleName)).Append(";;\r\n");
            string fullName = NameInfo.DisplayName;
            if (string.IsNullOrEmpty(fullName)) fullName = string.Join(" ", new[] { NameInfo.GivenName, NameInfo.MiddleName, NameInfo.Surname }.Where(p => !string.IsNullOrEmpty(p)));
            if (string.IsNullOrEmpty(fullName)) fullName = Subject;
            card.Append("FN:").Append(Escape(fullName)).Append("\r\n");
            Line(card, "NICKNAME", NameInfo.Nickname);
            if (!string.IsNullOrEmpty(ProfessionalInfo.CompanyName) || !string.IsNullOrEmpty(ProfessionalInfo.DepartmentName))
                card.Append("ORG:").Append(Escape(ProfessionalInfo.CompanyName)).Append(';').Append(Escape(ProfessionalInfo.DepartmentName)).Append("\r\n");
            Line(card, "TITLE", ProfessionalInfo.Title);
            Line(card, "ROLE", ProfessionalInfo.Profession);
            foreach (var email in new[] { FirstEmail, ElectronicAddresses.Email2, ElectronicAddresses.Email3 })
                Line(card, "EMAIL;TYPE=INTERNET", email.EmailAddress);
            Line(card, "TEL;TYPE=WORK,VOICE", Telephones.BusinessTelephoneNumber);
            Line(card, "TEL;TYPE=HOME,VOICE", Telephones.HomeTelephoneNumber);
            Line(card, "TEL;TYPE=CELL", Telephones.MobileTelephoneNumber);
            Line(card, "TEL;TYPE=PAGER", Telephones.PagerTelephoneNumber);
            Line(card, "TEL;TYPE=CAR", Telephones.CarTelephoneNumber);
            Line(card, "TEL;TYPE=ISDN", Telephones.IsdnNumber);
            Line(card, "TEL;TYPE=VOICE", Telephones.PrimaryTelephoneNumber ?? Telephones.OtherTelephoneNumber);
            Line(card, "TEL;TYPE=WORK,FAX", ElectronicAddresses.BusinessFax.FaxNumber);
            Line(card, "TEL;TYPE=HOME,FAX", ElectronicAddresses.HomeFax.FaxNumber);
            Address(card, "HOME", PhysicalAddresses.HomeAddress);
            Address(card, "WORK", PhysicalAddresses.WorkAddress);
            Address(card, "POSTAL", PhysicalAddresses.OtherAddress);
            Line(card, "URL", PersonalInfo.PersonalHomePage ?? PersonalInfo.BusinessHomePage);
            if (Events.Birthday != DateTime.MinValue) Line(card, "BDAY", Events.Birthday.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            Line(card, "NOTE", Body);
            card.Append("END:VCARD\r\n");
            return card.ToString();
        }

        private static void Address(StringBuilder card, string type, MapiContactPhysicalAddress address)
        {
            if (string.IsNullOrEmpty(address.Address)) return;
            card.Append("ADR;TYPE=").Append(type).Append(":;;").Append(Escape(address.Street)).Append(';').Append(Escape(address.City)).Append(';')
                .Append(Escape(address.StateOrProvince)).Append(';').Append(Escape(address.PostalCode)).Append(';').Append(Escape(address.Country)).Append("\r\n");
        }

        internal static void Line(StringBuilder text, string name, string value)
        {
            if (!string.IsNullOrEmpty(value)) text.Append(name).Append(':').Append(Escape(value)).Append("\r\n");
        }

        internal static string Escape(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }
    }

    public class MapiCalendarAttendees
    {
        public MapiRecipientCollection AppointmentRecipients { get; } = new MapiRecipientCollection();
    }

    public class MapiCalendar : MapiMessageItemBase
    {
        public MapiCalendar()
        {
            MessageClass = "IPM.Appointment";
        }

        public string Location { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public MapiCalendarBusyStatus BusyStatus { get; set; } = MapiCalendarBusyStatus.Busy;
        /// <summary>
        /// The reminder properties are kept, but neither Save writes them, and BusyStatus only sets
        /// TRANSP in the ICS text. Aspose stores all of them in the saved item.
        /// </summary>
        public int ReminderDelta { get; set; }
        public string ReminderFileParameter { get; set; }
        public bool ReminderSet { get; set; }
        public MapiRecipientCollection Recipients { get; } = new MapiRecipientCollection();
        public MapiCalendarAttendees Attendees { get; } = new MapiCalendarAttendees();

        internal static string Time(DateTime time)
        {
            return time.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        }

        public void Save(string path, AppointmentSaveFormat format)
        {
            if (format == AppointmentSaveFormat.Ics)
            {
                var ics = new StringBuilder();
                ics.Append("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//SyreNor//EN\r\nBEGIN:VEVENT\r\n");
                ics.Append("UID:").Append(Guid.NewGuid()).Append("\r\n");
                ics.Append("DTSTAMP:").Append(Time(DateTime.UtcNow)).Append("\r\n");
                ics.Append("DTSTART:").Append(Time(StartDate)).Append("\r\n");
                ics.Append("DTEND:").Append(Time(EndDate)).Append("\r\n");
                MapiContact.Line(ics, "SUMMARY", Subject);
                MapiContact.Line(ics, "LOCATION", Location);
                MapiContact.Line(ics, "DESCRIPTION", Body);
                foreach (var attendee in Attendees.AppointmentRecipients.Concat(Recipients).Select(r => r.EmailAddress).Where(a => !string.IsNullOrEmpty(a)).Distinct())
                    ics.Append("ATTENDEE:mailto:").Append(attendee).Append("\r\n");
                ics.Append("TRANSP:").Append(BusyStatus == MapiCalendarBusyStatus.Free ? "TRANSPARENT" : "OPAQUE").Append("\r\n");
                ics.Append("END:VEVENT\r\nEND:VCALENDAR\r\n");
                File.WriteAllText(path, ics.ToString(), new UTF8Encoding(false));
                return;
            }
            using (var appointment = new MsgKit.Appointment(NoSender(), Subject ?? ""))
            {
                appointment.Location = Location;
                appointment.MeetingStart = StartDate;
                appointment.MeetingEnd = EndDate;
                foreach (var recipient in Attendees.AppointmentRecipients.Concat(Recipients).Where(r => !string.IsNullOrEmpty(r.EmailAddress)).GroupBy(r => r.EmailAddress).Select(g => g.First()))
                    appointment.Recipients.AddTo(recipient.EmailAddress, recipient.DisplayName ?? "");
                FillMsg(appointment);
                appointment.Save(path);
            }
        }

        internal static MapiCalendar FromMsg(MsgReader.Outlook.Storage.Message msg)
        {
            var calendar = new MapiCalendar();
            calendar.ReadMsg(msg);
            calendar.Location = msg.Appointment.Location;
            calendar.StartDate = msg.Appointment.Start?.LocalDateTime ?? DateTime.MinValue;
            calendar.EndDate = msg.Appointment.End?.LocalDateTime ?? DateTime.MinValue;
            // Every recipient is read as MAPI_TO whatever its type in the file, and Recipients
            // stays empty. Aspose keeps each recipient's type.
            foreach (var recipient in msg.Recipients)
                calendar.Attendees.AppointmentRecipients.Add(recipient.Email, recipient.DisplayName, MapiRecipientType.MAPI_TO);
            return calendar;
        }
    }

    public class MapiTask : MapiMessageItemBase
    {
        public MapiTask()
        {
            MessageClass = "IPM.Task";
        }

        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime ReminderTime { get; set; }

        public void Save(string path, TaskSaveFormat format)
        {
            using (var task = new MsgKit.Task(NoSender(), Subject ?? ""))
            {
                if (StartDate != DateTime.MinValue) task.StartDate = StartDate;
                if (DueDate != DateTime.MinValue) task.DueDate = DueDate;
                if (ReminderTime != DateTime.MinValue) task.ReminderTime = ReminderTime;
                FillMsg(task);
                task.Save(path);
            }
        }

        internal static MapiTask FromMsg(MsgReader.Outlook.Storage.Message msg)
        {
            var task = new MapiTask();
            task.ReadMsg(msg);
            // ReminderTime is not read here and stays DateTime.MinValue, unlike Aspose, which
            // loads the task's reminder.
            task.StartDate = msg.Task.StartDate?.LocalDateTime ?? DateTime.MinValue;
            task.DueDate = msg.Task.DueDate?.LocalDateTime ?? DateTime.MinValue;
            return task;
        }
    }
}
