using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Management;
using System.IO;
using System.IO.Compression;
using Aspose.Email.Mapi;
using SyreNor;
using SevenZip;
using CsvHelper;
using System.Net.Mail;
using Newtonsoft.Json;
using System.Xml.XPath;
using System.Globalization;
using Vy4IGYgbIh13MSwhwl;

namespace w9jcwIv3arLutb0jbf
{
    internal partial class LKe3HtjlH3hUUbCwS5
    {
        private static string s_text = "";
        private static DateTimeFormatInfo s_dateFormat = null;

        public void e4dGRoAoi2(bool value)
        {
            _flag1 = value;
        }

        private bool _flag1;

        public bool hqZGbIfWLX()
        {
            return _flag1;
        }

        public void uouGYBDP0s(bool value)
        {
            _flag2 = value;
        }

        private bool _flag2;

        public bool SntGa6CpZ2()
        {
            return _flag2;
        }

        public void YgIGtvWTdc(string value)
        {
            _workFolder = value;
        }

        private string _workFolder;

        public string tJnGM0Z455()
        {
            return _workFolder;
        }

        public void tjBG50bC4c(bool value)
        {
            _flag3 = value;
        }

        private bool _flag3;

        public bool FmUGiGJe6I()
        {
            return _flag3;
        }

        public void xFOGXsIeEm(SevenZipExtractor value)
        {
            _extractor = value;
        }

        private SevenZipExtractor _extractor;

        public SevenZipExtractor JfTG7LKrHU()
        {
            return _extractor;
        }

        public void GnHGpyrwqQ(List<OLMFolderInfo> value)
        {
            _folders = value;
        }

        private List<OLMFolderInfo> _folders;

        public List<OLMFolderInfo> J7tGQ3yps3()
        {
            return _folders;
        }

        public void ifMGdDctvI(List<OLMFileInfo> value)
        {
            _files = value;
        }

        private List<OLMFileInfo> _files;

        public List<OLMFileInfo> pvNG0CZi1a()
        {
            return _files;
        }

        public void bq7GcqWnMK(MapiCalendar value)
        {
            _calendar = value;
        }

        private MapiCalendar _calendar = null;

        public MapiCalendar WAdGxg5qOL()
        {
            return _calendar;
        }

        public void GFcG6drHck(MapiTask value)
        {
            _task = value;
        }

        private MapiTask _task;

        public MapiTask MZMGn6u1Xu()
        {
            return _task;
        }

        public void gf2uqqEj8i(MapiContact value)
        {
            _contact = value;
        }

        private MapiContact _contact = null;

        public MapiContact K28GzpL6yr()
        {
            return _contact;
        }

        public MapiNote TeBWc0u6RG(NoteInfoData note)
        {
            MapiNote mapiNote = new MapiNote();
            if (note != null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(note.OPFNoteCopyTitle))
                    {
                        mapiNote.Subject = cyQGGnmbCC(note.OPFNoteCopyTitle);
                    }
                    if (!string.IsNullOrEmpty(note.OPFNoteCopyText))
                    {
                        mapiNote.Body = cyQGGnmbCC(note.OPFNoteCopyText);
                    }
                }
                catch { }
            }
            return mapiNote;
        }

        public MapiTask TjpWFW3FlA(TaskInfoData task)
        {
            MapiTask mapiTask = new MapiTask();
            if (task != null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(task.OPFTaskCopyReminderTime))
                    {
                        mapiTask.ReminderTime = nOUGkgg87U(task.OPFTaskCopyReminderTime);
                        mapiTask.StartDate = nOUGkgg87U(task.OPFTaskCopyReminderTime);
                    }
                    if (!string.IsNullOrEmpty(task.OPFTaskCopyName))
                    {
                        mapiTask.Subject = cyQGGnmbCC(task.OPFTaskCopyName);
                    }
                    if (!string.IsNullOrEmpty(task.OPFTaskCopyNote))
                    {
                        mapiTask.Body = cyQGGnmbCC(task.OPFTaskCopyNote);
                    }
                    if (!string.IsNullOrEmpty(task.OPFTaskCopyNotePlain))
                    {
                        mapiTask.Body = cyQGGnmbCC(task.OPFTaskCopyNotePlain);
                    }
                    if (!string.IsNullOrEmpty(task.OPFTaskCopyDueDateTime))
                    {
                        mapiTask.DueDate = nOUGkgg87U(task.OPFTaskCopyDueDateTime);
                    }
                }
                catch { }
            }
            return mapiTask;
        }

        public MapiCalendar PifWn8qk4B(AppointmentInfoData appointment)
        {
            MapiCalendar mapiCalendar = new MapiCalendar();
            if (appointment != null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventCopyEndTime))
                    {
                        mapiCalendar.EndDate = nOUGkgg87U(appointment.OPFCalendarEventCopyEndTime);
                    }
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventCopyReminderDelta))
                    {
                        mapiCalendar.ReminderDelta = int.Parse(cyQGGnmbCC(appointment.OPFCalendarEventCopyReminderDelta));
                    }
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventCopyStartTime))
                    {
                        mapiCalendar.StartDate = nOUGkgg87U(appointment.OPFCalendarEventCopyStartTime);
                    }
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventCopyReminderTime))
                    {
                        mapiCalendar.ReminderFileParameter = cyQGGnmbCC(appointment.OPFCalendarEventCopyReminderTime);
                    }
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventCopySummary))
                    {
                        mapiCalendar.Subject = cyQGGnmbCC(appointment.OPFCalendarEventCopySummary);
                    }
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventGetHasReminder))
                    {
                        if (cyQGGnmbCC(appointment.OPFCalendarEventGetHasReminder) == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(7108))
                        {
                            mapiCalendar.ReminderSet = true;
                        }
                        else
                        {
                            mapiCalendar.ReminderSet = false;
                        }
                    }
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventCopyLocation))
                    {
                        mapiCalendar.Location = cyQGGnmbCC(appointment.OPFCalendarEventCopyLocation);
                    }
                }
                catch { }
            }
            return mapiCalendar;
        }

        public MapiContact hkdW6mK5mH(ContactInfoData contact)
        {
            MapiContact mapiContact = new MapiContact();
            if (contact != null)
            {
                if (contact.OPFContactCopyDefaultEmailAddress != null && !string.IsNullOrEmpty(CqNGBdXuku(contact.OPFContactCopyDefaultEmailAddress)))
                {
                    try
                    {
                        Aspose.Email.MailAddressCollection defaultAddresses = bugGurdxbI(contact.OPFContactCopyDefaultEmailAddress);
                        if (defaultAddresses != null && defaultAddresses.Count > 0)
                        {
                            mapiContact.ElectronicAddresses.Email1.DisplayName = defaultAddresses[0].DisplayName;
                            mapiContact.ElectronicAddresses.Email1.EmailAddress = defaultAddresses[0].Address;
                        }
                    }
                    catch { }
                }
                if (contact.OPFContactCopyDefaultIMAddress != null && !string.IsNullOrEmpty(CqNGBdXuku(contact.OPFContactCopyDefaultIMAddress)))
                {
                    try
                    {
                        Aspose.Email.MailAddressCollection imAddresses = bugGurdxbI(contact.OPFContactCopyDefaultIMAddress);
                        if (imAddresses != null && imAddresses.Count > 0)
                        {
                            mapiContact.ElectronicAddresses.DefaultEmailAddress.DisplayName = imAddresses[0].DisplayName;
                            mapiContact.ElectronicAddresses.DefaultEmailAddress.EmailAddress = imAddresses[0].Address;
                        }
                    }
                    catch { }
                }
                if (contact.OPFContactCopyEmailAddressList1 != null && !string.IsNullOrEmpty(CqNGBdXuku(contact.OPFContactCopyEmailAddressList1)))
                {
                    try
                    {
                        Aspose.Email.MailAddressCollection secondAddresses = bugGurdxbI(contact.OPFContactCopyEmailAddressList1);
                        if (secondAddresses != null && secondAddresses.Count > 0)
                        {
                            mapiContact.ElectronicAddresses.Email2.DisplayName = secondAddresses[0].DisplayName;
                            mapiContact.ElectronicAddresses.Email2.EmailAddress = secondAddresses[0].Address;
                        }
                    }
                    catch { }
                }
                if (contact.OPFContactCopyEmailAddressList2 != null && !string.IsNullOrEmpty(CqNGBdXuku(contact.OPFContactCopyEmailAddressList2)))
                {
                    try
                    {
                        Aspose.Email.MailAddressCollection thirdAddresses = bugGurdxbI(contact.OPFContactCopyEmailAddressList2);
                        if (thirdAddresses != null && thirdAddresses.Count > 0)
                        {
                            mapiContact.ElectronicAddresses.Email3.DisplayName = thirdAddresses[0].DisplayName;
                            mapiContact.ElectronicAddresses.Email3.EmailAddress = thirdAddresses[0].Address;
                        }
                    }
                    catch { }
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyAnniversary))
                {
                    mapiContact.Events.WeddingAnniversary = nOUGkgg87U(contact.OPFContactCopyAnniversary);
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyAssistantPhone))
                {
                    mapiContact.Telephones.AssistantTelephoneNumber = cyQGGnmbCC(contact.OPFContactCopyAssistantPhone);
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessFax))
                {
                    mapiContact.ElectronicAddresses.BusinessFax.FaxNumber = cyQGGnmbCC(contact.OPFContactCopyBusinessFax);
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessHomePage))
                {
                    mapiContact.PersonalInfo.BusinessHomePage = contact.OPFContactCopyBusinessHomePage;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessPhone2))
                {
                    mapiContact.Telephones.Business2TelephoneNumber = contact.OPFContactCopyBusinessPhone2;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBirthday))
                {
                    mapiContact.Events.Birthday = nOUGkgg87U(contact.OPFContactCopyBirthday);
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessCity))
                {
                    mapiContact.PhysicalAddresses.WorkAddress.City = contact.OPFContactCopyBusinessCity;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessCompany))
                {
                    mapiContact.ProfessionalInfo.CompanyName = contact.OPFContactCopyBusinessCompany;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessPhone))
                {
                    mapiContact.Telephones.BusinessTelephoneNumber = contact.OPFContactCopyBusinessPhone;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyCellPhone))
                {
                    mapiContact.Telephones.MobileTelephoneNumber = contact.OPFContactCopyCellPhone;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessCountry))
                {
                    mapiContact.PhysicalAddresses.WorkAddress.Country = contact.OPFContactCopyBusinessCountry;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessDepartment))
                {
                    mapiContact.ProfessionalInfo.DepartmentName = contact.OPFContactCopyBusinessDepartment;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessOffice))
                {
                    mapiContact.ProfessionalInfo.OfficeLocation = contact.OPFContactCopyBusinessOffice;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessState))
                {
                    mapiContact.PhysicalAddresses.WorkAddress.StateOrProvince = contact.OPFContactCopyBusinessState;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessStreetAddress))
                {
                    mapiContact.PhysicalAddresses.WorkAddress.Street = contact.OPFContactCopyBusinessStreetAddress;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessTitle))
                {
                    mapiContact.ProfessionalInfo.Title = contact.OPFContactCopyBusinessTitle;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessZip))
                {
                    mapiContact.PhysicalAddresses.WorkAddress.PostalCode = contact.OPFContactCopyBusinessZip;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyDisplayName))
                {
                    mapiContact.NameInfo.DisplayName = contact.OPFContactCopyDisplayName;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyFirstName))
                {
                    mapiContact.NameInfo.GivenName = contact.OPFContactCopyFirstName;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyLastName))
                {
                    mapiContact.NameInfo.Surname = contact.OPFContactCopyLastName;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyNotes))
                {
                    mapiContact.Body = contact.OPFContactCopyNotes;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyNotesPlain))
                {
                    mapiContact.Body = contact.OPFContactCopyNotesPlain;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyHomeCity))
                {
                    mapiContact.PhysicalAddresses.HomeAddress.City = contact.OPFContactCopyHomeCity;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyHomeState))
                {
                    mapiContact.PhysicalAddresses.HomeAddress.StateOrProvince = contact.OPFContactCopyHomeState;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyHomeStreetAddress))
                {
                    mapiContact.PhysicalAddresses.HomeAddress.Street = contact.OPFContactCopyHomeStreetAddress;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyHomeZip))
                {
                    mapiContact.PhysicalAddresses.HomeAddress.PostalCode = contact.OPFContactCopyHomeZip;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyChildren))
                {
                    mapiContact.PersonalInfo.Children = new string[] { contact.OPFContactCopyChildren };
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyHomeFax))
                {
                    mapiContact.ElectronicAddresses.HomeFax.FaxNumber = contact.OPFContactCopyHomeFax;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyHomePhone))
                {
                    mapiContact.Telephones.HomeTelephoneNumber = contact.OPFContactCopyHomePhone;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyHomePhone2))
                {
                    mapiContact.Telephones.Home2TelephoneNumber = contact.OPFContactCopyHomePhone2;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyHomeWebPage))
                {
                    mapiContact.PersonalInfo.PersonalHomePage = contact.OPFContactCopyHomeWebPage;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyMiddleName))
                {
                    mapiContact.NameInfo.MiddleName = contact.OPFContactCopyMiddleName;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyNickName))
                {
                    mapiContact.NameInfo.Nickname = contact.OPFContactCopyNickName;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyOtherCity))
                {
                    mapiContact.PhysicalAddresses.OtherAddress.City = contact.OPFContactCopyOtherCity;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyOtherCountry))
                {
                    mapiContact.PhysicalAddresses.OtherAddress.Country = contact.OPFContactCopyOtherCountry;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyOtherFax))
                {
                    mapiContact.ElectronicAddresses.PrimaryFax.FaxNumber = contact.OPFContactCopyOtherFax;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyOtherPhone))
                {
                    mapiContact.Telephones.CompanyMainTelephoneNumber = contact.OPFContactCopyOtherPhone;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyOtherState))
                {
                    mapiContact.PhysicalAddresses.OtherAddress.StateOrProvince = contact.OPFContactCopyOtherState;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyOtherStreetAddress))
                {
                    mapiContact.PhysicalAddresses.OtherAddress.Street = contact.OPFContactCopyOtherStreetAddress;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyOtherZip))
                {
                    mapiContact.PhysicalAddresses.OtherAddress.PostalCode = contact.OPFContactCopyOtherZip;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyPager))
                {
                    mapiContact.Telephones.PagerTelephoneNumber = contact.OPFContactCopyPager;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyRadioPhone))
                {
                    mapiContact.Telephones.RadioTelephoneNumber = contact.OPFContactCopyRadioPhone;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopySetNameSuffix))
                {
                    mapiContact.NameInfo.Initials = contact.OPFContactCopySetNameSuffix;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopySpousesName))
                {
                    mapiContact.PersonalInfo.SpouseName = contact.OPFContactCopySpousesName;
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyTitle))
                {
                    mapiContact.ProfessionalInfo.Title = contact.OPFContactCopyTitle;
                }
            }
            return mapiContact;
        }

        private static bool IsInsideFolder(string basePath, string candidatePath)
        {
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." + Path.DirectorySeparatorChar : basePath);
            string fullCandidate = Path.GetFullPath(candidatePath);
            return fullCandidate.Length > fullBase.Length
                && fullCandidate.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        private string WriteHeaderFile(string filePath, List<OLMEmailAddress> fromAddresses, List<OLMEmailAddress> toAddresses, List<OLMEmailAddress> bccAddresses, List<OLMEmailAddress> ccAddresses, string date, string subject)
        {
            try
            {
                Mime mime = new Mime();
                MimeEntity entity = mime.MainEntity;
                entity.From = new AddressList { };
                if (fromAddresses != null)
                {
                    try
                    {
                        foreach (OLMEmailAddress address in fromAddresses)
                        {
                            if (address != null)
                            {
                                entity.From.Add(new MailboxAddress(address.Name, address.Address));
                            }
                        }
                    }
                    catch { }
                }
                entity.To = new AddressList { };
                if (toAddresses != null)
                {
                    try
                    {
                        foreach (OLMEmailAddress address in toAddresses)
                        {
                            if (address != null)
                            {
                                entity.To.Add(new MailboxAddress(address.Name, address.Address));
                            }
                        }
                    }
                    catch { }
                }
                entity.Bcc = new AddressList { };
                if (bccAddresses != null)
                {
                    try
                    {
                        foreach (OLMEmailAddress address in bccAddresses)
                        {
                            if (address != null)
                            {
                                entity.Bcc.Add(new MailboxAddress(address.Name, address.Address));
                            }
                        }
                    }
                    catch { }
                }
                entity.Cc = new AddressList { };
                if (ccAddresses != null)
                {
                    try
                    {
                        foreach (OLMEmailAddress address in ccAddresses)
                        {
                            if (address != null)
                            {
                                entity.Cc.Add(new MailboxAddress(address.Name, address.Address));
                            }
                        }
                    }
                    catch { }
                }
                if (date != null && date != "")
                {
                    try
                    {
                        entity.Date = DateTime.Parse(date);
                    }
                    catch { }
                }
                if (subject != null)
                {
                    entity.Subject = subject;
                }
                mime.ToFile(filePath);
            }
            catch { }
            return filePath;
        }

        public MapiMessage RtTWzYlLgD(OLMMessageInfo message)
        {
            string emlPath = tJnGM0Z455() + CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(27894);
            WriteHeaderFile(emlPath, message.MessageInfo.FromEmailAddress, message.MessageInfo.ToEmailAddress, message.MessageInfo.BCCEmailAddress, message.MessageInfo.CcEmailAddress, message.MessageInfo.ReceivedTime, message.MessageInfo.Subject);
            Aspose.Email.MailMessage mailMessage = Aspose.Email.MailMessage.Load(emlPath);
            if (message.MessageInfo.EmailAttachments != null && message.MessageInfo.EmailAttachments.Count > 0)
            {
                foreach (Attachments attachment in message.MessageInfo.EmailAttachments)
                {
                    try
                    {
                        string contentType = "";
                        string fileName = "";
                        string attachmentPath = "";
                        foreach (NodeAttibute attribute in attachment.Attachment)
                        {
                            if (attribute.Name.ToLower().ToString() == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(27924))
                            {
                                contentType = attribute.Value.ToString();
                            }
                            else if (attribute.Name.ToLower().ToString() == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(27962))
                            {
                                fileName = cyQGGnmbCC(attribute.Value.ToString());
                            }
                        }
                        string attachmentBase = tJnGM0Z455() + CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(11566);
                        attachmentPath = attachmentBase + fileName;
                        if (IsInsideFolder(attachmentBase, attachmentPath) && File.Exists(attachmentPath))
                        {
                            mailMessage.Attachments.Add(new Aspose.Email.Attachment(attachmentPath, contentType));
                        }
                    }
                    catch (Exception ex1)
                    {
                        MessageBox.Show(ex1.Message);
                    }
                }
            }
            if (message.MessageInfo.HasHTML == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(7108))
            {
                mailMessage.HtmlBody = cyQGGnmbCC(message.MessageInfo.HTMLBody);
            }
            else if (message.MessageInfo.HasRichText == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(7108))
            {
                mailMessage.Body = cyQGGnmbCC(message.MessageInfo.TextBody);
            }
            else
            {
                mailMessage.Body = cyQGGnmbCC(message.MessageInfo.TextBody);
            }
            MapiMessage mapiMessage = MapiMessage.FromMailMessage(mailMessage);
            mapiMessage.MessageClass = CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(11508);
            mapiMessage.DeliveryTime = mailMessage.Date;
            mapiMessage.ClientSubmitTime = mailMessage.Date;
            return mapiMessage;
        }
    }
}
