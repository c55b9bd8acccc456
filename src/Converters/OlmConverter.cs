/*
 * Turns items parsed from an OLM archive (e-mails, contacts, appointments, tasks and notes) into
 * Aspose MAPI objects. Callers first store per-run state through the setters: the working folder,
 * the archive extractor, folder and file lists, and flags. ReadOlmItem is the entry point: it
 * places the item file in the working folder, has OLMFile parse it with this converter, then picks
 * a Create* builder by item type. E-mails go through WriteHeaderFile, which writes a MIME header
 * file that Aspose loads before attachments and body are added. Contacts, appointments and tasks
 * are saved to a temporary MSG file and read back as a MapiMessage. Every path starts with the
 * working-folder text, so SetTempPath must be called before anything that builds a path.
 */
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
using LumiSoft.Net.Mime;

namespace SyreNor.Converters
{
    internal partial class OlmConverter
    {
        private static string s_text = "";
        /// <summary>
        /// InvariantCulture's own DateTimeFormat is read-only, so Clone gives a writable copy that
        /// keeps invariant defaults without changing the shared instance.
        /// </summary>
        private static DateTimeFormatInfo s_dateFormat = (DateTimeFormatInfo)CultureInfo.InvariantCulture.DateTimeFormat.Clone();
        /// <summary>
        /// Shared helper for every text field passed through RestoreText and for turning stored
        /// address lists into Aspose address collections.
        /// </summary>
        private readonly SyreNor.Utility.OlmUtil _util = new SyreNor.Utility.OlmUtil();

        public void SetExtracted(bool value)
        {
            _extracted = value;
        }

        private bool _extracted;

        public bool IsExtracted()
        {
            return _extracted;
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

        /// <summary>
        /// The stored string is used as a raw prefix: the other methods append keyed names to it
        /// directly or combine it with attachment names.
        /// </summary>
        public void SetTempPath(string value)
        {
            _workFolder = value;
        }

        private string _workFolder;

        public string GetTempPath()
        {
            return _workFolder;
        }

        public void SetIgnoreMetafile(bool value)
        {
            _ignoreMetafile = value;
        }

        private bool _ignoreMetafile;

        public bool GetIgnoreMetafile()
        {
            return _ignoreMetafile;
        }

        /// <summary>
        /// Read by CopyAttachment to pull an attachment out of the archive when the item being read
        /// already sits in the working folder.
        /// </summary>
        public void SetZipFile(SevenZipExtractor value)
        {
            _extractor = value;
        }

        private SevenZipExtractor _extractor;

        public SevenZipExtractor GetZipFile()
        {
            return _extractor;
        }

        public void SetFolderInfo(List<OLMFolderInfo> value)
        {
            _folders = value;
        }

        private List<OLMFolderInfo> _folders;

        public List<OLMFolderInfo> GetFolderInfo()
        {
            return _folders;
        }

        public void SetFileList(List<OLMFileInfo> value)
        {
            _files = value;
        }

        private List<OLMFileInfo> _files;

        public List<OLMFileInfo> GetFileList()
        {
            return _files;
        }

        public void SetCalendar(MapiCalendar value)
        {
            _calendar = value;
        }

        /// <summary>
        /// The Create* methods build and return new objects and never store them here, so this
        /// field only holds what a caller sets.
        /// </summary>
        private MapiCalendar _calendar = null;

        public MapiCalendar GetCalendar()
        {
            return _calendar;
        }

        public void SetTask(MapiTask value)
        {
            _task = value;
        }

        private MapiTask _task;

        public MapiTask GetTask()
        {
            return _task;
        }

        public void SetContact(MapiContact value)
        {
            _contact = value;
        }

        private MapiContact _contact = null;

        public MapiContact GetContact()
        {
            return _contact;
        }

        /// <summary>
        /// Returns an empty note for null input. Title goes to Subject and text to Body, both
        /// through RestoreText. An exception skips the remaining fields, and the note is still
        /// returned with whatever was already set.
        /// </summary>
        public MapiNote CreateNote(NoteInfoData note)
        {
            MapiNote mapiNote = new MapiNote();
            if (note != null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(note.OPFNoteCopyTitle))
                    {
                        mapiNote.Subject = _util.RestoreText(note.OPFNoteCopyTitle);
                    }
                    if (!string.IsNullOrEmpty(note.OPFNoteCopyText))
                    {
                        mapiNote.Body = _util.RestoreText(note.OPFNoteCopyText);
                    }
                }
                catch { }
            }
            return mapiNote;
        }

        /// <summary>
        /// Returns an empty task for null input. Fields are filled in order, and an exception skips
        /// every later step. For example, if the reminder time throws in ParseDateValue, subject,
        /// body and due date are never set. The partly filled task is still returned.
        /// </summary>
        public MapiTask CreateTask(TaskInfoData task)
        {
            MapiTask mapiTask = new MapiTask();
            if (task != null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(task.OPFTaskCopyReminderTime))
                    {
                        // The source has no separate start field here, so the reminder time string
                        // fills both ReminderTime and StartDate.
                        mapiTask.ReminderTime = ParseDateValue(task.OPFTaskCopyReminderTime);
                        mapiTask.StartDate = ParseDateValue(task.OPFTaskCopyReminderTime);
                    }
                    if (!string.IsNullOrEmpty(task.OPFTaskCopyName))
                    {
                        mapiTask.Subject = _util.RestoreText(task.OPFTaskCopyName);
                    }
                    if (!string.IsNullOrEmpty(task.OPFTaskCopyNote))
                    {
                        mapiTask.Body = _util.RestoreText(task.OPFTaskCopyNote);
                    }
                    // Runs after the rich note, so when both are present the plain note overwrites
                    // Body and wins.
                    if (!string.IsNullOrEmpty(task.OPFTaskCopyNotePlain))
                    {
                        mapiTask.Body = _util.RestoreText(task.OPFTaskCopyNotePlain);
                    }
                    if (!string.IsNullOrEmpty(task.OPFTaskCopyDueDateTime))
                    {
                        mapiTask.DueDate = ParseDateValue(task.OPFTaskCopyDueDateTime);
                    }
                }
                catch { }
            }
            return mapiTask;
        }

        /// <summary>
        /// Returns an empty appointment for null input. Fields are filled in a fixed order inside
        /// one try, so an exception in one step, such as a date ParseDateValue cannot handle,
        /// leaves every later field at its default.
        /// </summary>
        public MapiCalendar CreateAppointment(AppointmentInfoData appointment)
        {
            MapiCalendar mapiCalendar = new MapiCalendar();
            if (appointment != null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventCopyEndTime))
                    {
                        mapiCalendar.EndDate = ParseDateValue(appointment.OPFCalendarEventCopyEndTime);
                    }
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventCopyReminderDelta))
                    {
                        // TryParse does not throw. Restored text "15" sets ReminderDelta to 15,
                        // while text such as "abc" leaves the delta at its default and the
                        // following fields are still filled.
                        if (int.TryParse(_util.RestoreText(appointment.OPFCalendarEventCopyReminderDelta), out int reminderDelta))
                        {
                            mapiCalendar.ReminderDelta = reminderDelta;
                        }
                    }
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventCopyStartTime))
                    {
                        mapiCalendar.StartDate = ParseDateValue(appointment.OPFCalendarEventCopyStartTime);
                    }
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventCopyReminderTime))
                    {
                        // The reminder time is kept as restored text in ReminderFileParameter and
                        // is not parsed as a date.
                        mapiCalendar.ReminderFileParameter = _util.RestoreText(appointment.OPFCalendarEventCopyReminderTime);
                    }
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventCopySummary))
                    {
                        mapiCalendar.Subject = _util.RestoreText(appointment.OPFCalendarEventCopySummary);
                    }
                    if (!string.IsNullOrEmpty(appointment.OPFCalendarEventGetHasReminder))
                    {
                        // ReminderSet is true only when the restored text equals the keyed string
                        // exactly, with a case-sensitive compare. Any other non-empty value sets
                        // false, and an empty field leaves the default.
                        if (_util.RestoreText(appointment.OPFCalendarEventGetHasReminder) == CommonMethods.GetValueFromKey(7108))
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
                        mapiCalendar.Location = _util.RestoreText(appointment.OPFCalendarEventCopyLocation);
                    }
                }
                catch { }
            }
            return mapiCalendar;
        }

        /// <summary>
        /// Returns an empty contact for null input. Each of the four address blocks has its own
        /// try, so a failing list skips only itself. The single fields after them are not wrapped,
        /// so an exception from any of them, including ParseDateValue, reaches the caller. Later
        /// assignments overwrite earlier ones: plain notes replace notes, and the general title
        /// replaces the business title.
        /// </summary>
        public MapiContact CreateContact(ContactInfoData contact)
        {
            MapiContact mapiContact = new MapiContact();
            if (contact != null)
            {
                // ToAddressListString is used only to test that the list yields non-empty text
                // before it is converted. Only the first address of each collection is copied.
                if (contact.OPFContactCopyDefaultEmailAddress != null && !string.IsNullOrEmpty(_util.ToAddressListString(contact.OPFContactCopyDefaultEmailAddress)))
                {
                    try
                    {
                        Aspose.Email.MailAddressCollection defaultAddresses = _util.ToMailAddressCollection(contact.OPFContactCopyDefaultEmailAddress);
                        if (defaultAddresses != null && defaultAddresses.Count > 0)
                        {
                            mapiContact.ElectronicAddresses.Email1.DisplayName = defaultAddresses[0].DisplayName;
                            mapiContact.ElectronicAddresses.Email1.EmailAddress = defaultAddresses[0].Address;
                        }
                    }
                    catch { }
                }
                if (contact.OPFContactCopyDefaultIMAddress != null && !string.IsNullOrEmpty(_util.ToAddressListString(contact.OPFContactCopyDefaultIMAddress)))
                {
                    try
                    {
                        Aspose.Email.MailAddressCollection imAddresses = _util.ToMailAddressCollection(contact.OPFContactCopyDefaultIMAddress);
                        if (imAddresses != null && imAddresses.Count > 0)
                        {
                            // The IM address list fills DefaultEmailAddress, while the default
                            // e-mail list fills Email1 above.
                            mapiContact.ElectronicAddresses.DefaultEmailAddress.DisplayName = imAddresses[0].DisplayName;
                            mapiContact.ElectronicAddresses.DefaultEmailAddress.EmailAddress = imAddresses[0].Address;
                        }
                    }
                    catch { }
                }
                if (contact.OPFContactCopyEmailAddressList1 != null && !string.IsNullOrEmpty(_util.ToAddressListString(contact.OPFContactCopyEmailAddressList1)))
                {
                    try
                    {
                        Aspose.Email.MailAddressCollection secondAddresses = _util.ToMailAddressCollection(contact.OPFContactCopyEmailAddressList1);
                        if (secondAddresses != null && secondAddresses.Count > 0)
                        {
                            mapiContact.ElectronicAddresses.Email2.DisplayName = secondAddresses[0].DisplayName;
                            mapiContact.ElectronicAddresses.Email2.EmailAddress = secondAddresses[0].Address;
                        }
                    }
                    catch { }
                }
                if (contact.OPFContactCopyEmailAddressList2 != null && !string.IsNullOrEmpty(_util.ToAddressListString(contact.OPFContactCopyEmailAddressList2)))
                {
                    try
                    {
                        Aspose.Email.MailAddressCollection thirdAddresses = _util.ToMailAddressCollection(contact.OPFContactCopyEmailAddressList2);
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
                    mapiContact.Events.WeddingAnniversary = ParseDateValue(contact.OPFContactCopyAnniversary);
                }
                // Only the assistant phone and business fax go through RestoreText. Every other
                // contact field is copied as stored.
                if (!string.IsNullOrEmpty(contact.OPFContactCopyAssistantPhone))
                {
                    mapiContact.Telephones.AssistantTelephoneNumber = _util.RestoreText(contact.OPFContactCopyAssistantPhone);
                }
                if (!string.IsNullOrEmpty(contact.OPFContactCopyBusinessFax))
                {
                    mapiContact.ElectronicAddresses.BusinessFax.FaxNumber = _util.RestoreText(contact.OPFContactCopyBusinessFax);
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
                    mapiContact.Events.Birthday = ParseDateValue(contact.OPFContactCopyBirthday);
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
                    // The children field is stored as one string, so it becomes a single-element
                    // array rather than being split.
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
                    // Runs after the business title, so when both are set this value overwrites
                    // ProfessionalInfo.Title.
                    mapiContact.ProfessionalInfo.Title = contact.OPFContactCopyTitle;
                }
            }
            return mapiContact;
        }

        /// <summary>
        /// Resolves both paths to absolute form, then requires the candidate to be strictly longer
        /// than the base and to start with it, ignoring case. Relative segments are resolved first:
        /// base "C:\w\att\" with candidate "C:\w\att\..\x.txt" becomes "C:\w\x.txt" and returns
        /// false. A candidate equal to the base also returns false because of the length test.
        /// </summary>
        internal static bool IsInsideFolder(string basePath, string candidatePath)
        {
            // An empty base means the current directory. Appending a separator makes the resolved
            // base end in one.
            string fullBase = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." + Path.DirectorySeparatorChar : basePath);
            string fullCandidate = Path.GetFullPath(candidatePath);
            return fullCandidate.Length > fullBase.Length
                && fullCandidate.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes a MIME file holding only From, To, Bcc, Cc, Date and Subject, with no body. Each
        /// address list has its own try, so a bad address stops the rest of that list while earlier
        /// ones stay. Null entries are skipped. The outer try swallows every failure and filePath
        /// is returned either way, so the caller cannot tell whether the file was written.
        /// </summary>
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
                        // DateTime.Parse uses the current culture. A string it cannot read leaves
                        // Date unset rather than failing the header.
                        entity.Date = DateTime.Parse(date);
                    }
                    catch { }
                }
                // A null subject leaves the header without a Subject. An empty string is still
                // written.
                if (subject != null)
                {
                    entity.Subject = subject;
                }
                mime.ToFile(filePath);
            }
            catch { }
            return filePath;
        }

        /// <summary>
        /// The header file name is fixed under the working folder, so each call overwrites the same
        /// file. Two calls sharing one working folder must not overlap. The file supplies
        /// addresses, received date and subject. Attachments and body are added afterwards, and the
        /// result is converted to a MapiMessage.
        /// </summary>
        public MapiMessage CreateMessage(OLMMessageInfo message)
        {
            string emlPath = GetTempPath() + CommonMethods.GetValueFromKey(27894);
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
                        // Names are compared in lower case against keyed strings to find content
                        // type and file name. If an attribute repeats, the last one wins.
                        foreach (NodeAttibute attribute in attachment.Attachment)
                        {
                            if (attribute.Name.ToLower() == CommonMethods.GetValueFromKey(27924))
                            {
                                contentType = attribute.Value;
                            }
                            else if (attribute.Name.ToLower() == CommonMethods.GetValueFromKey(27962))
                            {
                                fileName = _util.RestoreText(attribute.Value);
                            }
                        }
                        string attachmentBase = GetTempPath() + CommonMethods.GetValueFromKey(11566);
                        // The file name comes from the item data and may contain relative
                        // segments. IsInsideFolder drops any that resolve outside the attachment
                        // folder, such as "..\x". A file that was never copied in also fails
                        // File.Exists and is skipped without notice.
                        attachmentPath = attachmentBase + fileName;
                        if (IsInsideFolder(attachmentBase, attachmentPath) && File.Exists(attachmentPath))
                        {
                            mailMessage.Attachments.Add(new Aspose.Email.Attachment(attachmentPath, contentType));
                        }
                    }
                    catch (Exception ex1)
                    {
                        // A failure on one attachment shows its message in a dialog, and the loop
                        // goes on with the next attachment.
                        MessageBox.Show(ex1.Message);
                    }
                }
            }
            // Uses the same keyed flag value as the reminder test in CreateAppointment. When HTML
            // is not flagged, both remaining branches set the plain text body from TextBody.
            if (message.MessageInfo.HasHTML == CommonMethods.GetValueFromKey(7108))
            {
                mailMessage.HtmlBody = _util.RestoreText(message.MessageInfo.HTMLBody);
            }
            else if (message.MessageInfo.HasRichText == CommonMethods.GetValueFromKey(7108))
            {
                mailMessage.Body = _util.RestoreText(message.MessageInfo.TextBody);
            }
            else
            {
                mailMessage.Body = _util.RestoreText(message.MessageInfo.TextBody);
            }
            MapiMessage mapiMessage = MapiMessage.FromMailMessage(mailMessage);
            // The message class from the conversion is replaced with a keyed value. Delivery and
            // submit times both take the header date, which came from the item's received time.
            mapiMessage.MessageClass = CommonMethods.GetValueFromKey(11508);
            mapiMessage.DeliveryTime = mailMessage.Date;
            mapiMessage.ClientSubmitTime = mailMessage.Date;
            return mapiMessage;
        }

        // Reads an OLM XML item (e-mail, contact, appointment, task or note) into a MapiMessage. The item
        // and the attachments it names are read under the working folder the archive is extracted to.
        public MapiMessage ReadOlmItem(string path)
        {
            // CreateDirectory does nothing if the folder already exists, so repeated calls reuse
            // it.
            string workFolder = GetTempPath() + CommonMethods.GetValueFromKey(11740);
            Directory.CreateDirectory(workFolder);
            string itemPath = path;
            // string.Equals compares ordinally and with case. The trailing separator is trimmed so
            // the two forms match. An item outside the working folder is copied in under a unique
            // name that keeps its extension. An item already there is parsed in place.
            if (!string.Equals(Path.GetFullPath(Path.GetDirectoryName(path)), Path.GetFullPath(workFolder).TrimEnd(Path.DirectorySeparatorChar)))
            {
                itemPath = workFolder + GenerateUniqueId() + Path.GetExtension(path);
                File.Copy(path, itemPath, true);
            }
            // The parser receives this converter and only the file name of the item in the working
            // folder.
            OLMMessageInfo item = new SyreNor.Module.OLMFile(this).GetMessageDetails(Path.GetFileName(itemPath));
            // Only the contact, appointment and task branches use this path. The e-mail and note
            // branches return before it is touched.
            string msgPath = GenerateUniquePath(workFolder, CommonMethods.GetValueFromKey(37940));
            MapiMessage result;
            if (item.messagetype == CommonMethods.GetValueFromKey(37814) && item.MessageInfo != null)
            {
                foreach (Attachments attachment in item.MessageInfo.EmailAttachments ?? new List<Attachments>())
                {
                    // Find returns the first attribute whose lowercased name matches the keyed
                    // file-name key. Attachments without one are skipped.
                    NodeAttibute url = attachment.Attachment.Find(a => a.Name.ToLower() == CommonMethods.GetValueFromKey(27962));
                    if (url != null)
                    {
                        // The last argument is true only when no copy was made above, that is,
                        // when the item already sat in the working folder. That case reads
                        // attachments from the archive instead of searching folders.
                        CopyAttachment(path, url.Value, itemPath == path);
                    }
                }
                return CreateMessage(item);
            }
            else if (item.messagetype == CommonMethods.GetValueFromKey(10492) && item.ContactInfo.Count > 0)
            {
                MapiContact contact = CreateContact(item.ContactInfo[0]);
                // The subject takes the display name, which stays unset when the contact had none.
                contact.Subject = contact.NameInfo.DisplayName;
                contact.Save(msgPath, ContactSaveFormat.Msg);
            }
            else if (item.messagetype == CommonMethods.GetValueFromKey(10530) && item.appointmentList.Count > 0)
            {
                CreateAppointment(item.appointmentList[0]).Save(msgPath, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
            }
            else if (item.messagetype == CommonMethods.GetValueFromKey(10594) && item.taskList.Count > 0)
            {
                CreateTask(item.taskList[0]).Save(msgPath, TaskSaveFormat.Msg);
            }
            else if (item.messagetype == CommonMethods.GetValueFromKey(27160) && item.noteList.Count > 0)
            {
                MapiNote note = CreateNote(item.noteList[0]);
                // Notes skip the MSG round trip: only subject, body and class are carried into a
                // new MapiMessage.
                return new MapiMessage { Subject = note.Subject, Body = note.Body, MessageClass = note.MessageClass };
            }
            else
            {
                // Unknown item types, and known types with an empty list, yield a blank message
                // rather than an error.
                return new MapiMessage();
            }
            // Reading the saved MSG back gives a MapiMessage for the contact, appointment and task
            // branches. The temporary file is removed once it has been loaded.
            result = MapiMessage.FromFile(msgPath);
            File.Delete(msgPath);
            return result;
        }

        // Puts the attachment file that an OLM item names under the working folder: from the archive, or
        // for a folder of extracted items, from the folder above the item that holds it.
        private void CopyAttachment(string itemPath, string url, bool fromArchive)
        {
            // Path.Combine returns url unchanged when url is rooted, so the guard below sees the
            // real destination. Any target outside the attachment folder, such as one reached with
            // "..", is dropped.
            string target = Path.Combine(GetTempPath(), url);
            if (!IsInsideFolder(GetTempPath() + CommonMethods.GetValueFromKey(11566), target))
            {
                return;
            }
            if (fromArchive)
            {
                // Extracts the entry named by url into the working folder. The guard above
                // requires it to land in the attachment folder that CreateMessage reads.
                GetZipFile().ExtractFiles(GetTempPath(), url);
                return;
            }
            // Walks from the item's folder up to the root and takes the first match. For an item
            // in D:\exp\Inbox and url "a\b.pdf", it tries D:\exp\Inbox\a\b.pdf, then
            // D:\exp\a\b.pdf, then D:\a\b.pdf. If nothing matches, nothing is copied and
            // CreateMessage leaves the attachment out.
            for (DirectoryInfo folder = new FileInfo(itemPath).Directory; folder != null; folder = folder.Parent)
            {
                string candidate = Path.Combine(folder.FullName, url);
                if (File.Exists(candidate))
                {
                    // The target's subfolders may not exist yet in the working folder. The copy
                    // overwrites any earlier file with the same name.
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    File.Copy(candidate, target, true);
                    return;
                }
            }
        }
    }
}
