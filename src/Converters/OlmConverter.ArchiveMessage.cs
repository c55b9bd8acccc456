/*
 * Turns one archive entry into an Aspose MapiMessage. The entry is extracted to a uniquely named
 * temp file. By extension it is then read as an OLM item, loaded as a mail message, or parsed as a
 * metadata file whose key/value pairs fill a calendar, a task and a contact held in class fields.
 * After every pair has been applied, the type value picks which of those three objects is saved to
 * a temporary MSG, reloaded as a MapiMessage and stamped with sender and delivery time. Two
 * helpers sit alongside: one flattens a JSON token tree into path/value entries, the other cuts
 * text out of a string between a marker and a regex. Exceptions inside the reader are swallowed,
 * so the caller gets whatever message object was last assigned, starting from a new empty
 * MapiMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Aspose.Email.Mapi;
using System.IO;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using SevenZip;
using System.Globalization;
using SyreNor;

namespace SyreNor.Converters
{
    partial class OlmConverter
    {
        /// <summary>
        /// localPath is set to "" first and then to the extracted temp path as soon as that path is
        /// built, even if extraction or parsing then fails. Nothing in this method deletes that
        /// file on success, so it is left for the caller. With a null fileName nothing is
        /// extracted, localPath stays "" and a new, empty MapiMessage is returned.
        /// </summary>
        public MapiMessage ReadMessageFromArchive(ArchiveFileInfo file, string fileName, out string localPath)
        {
            // This default is the same value the type branch below calls Message. Metadata with no
            // type key therefore ends in the first branch after the loop and is saved through the
            // contact object.
            string typeFile = CommonMethods.GetValueFromKey(10492);//Message
            string displayTo, birthday, body;
            string bodyHtml = "";
            string compan;
            string firstName;
            string homeCity;
            string homeCountry;
            string homepost;
            string homeState;
            string homeStreet;
            string linkedIn;
            string middleName;
            string email1address;
            string operation;
            string operationunit;
            string otherCity;
            string otherCountry;
            string otherPost;
            string otherState;
            string otherStreet;
            string private_Personalorshared;
            string senderEmailAddress;
            string busyStatus;
            string subject;
            string totalAttendees;
            string yomiCompanyName;
            string workCity;
            string workCountry;
            string workPostalCode;
            string workState;
            string workStreet;
            // senderName starts empty rather than unassigned because all three branches after the
            // loop copy it into the result's sender fields, whether or not its key appeared.
            string senderName = "";
            localPath = "";
            // The delivery time defaults to the current local time. Only a date_sent value that
            // parses as a whole number of seconds replaces it.
            DateTime deliveryTime = DateTime.Now;
            // This instance is what comes back when fileName is null, when extraction leaves no
            // file, or when any later step throws before a new assignment.
            MapiMessage mapiMessageContent = new MapiMessage();
            if (fileName != null)
            {
                try
                {
                    // The temp folder is the temp path joined with a configured subfolder name.
                    // CreateDirectory does nothing when the folder already exists, so repeated
                    // calls share one folder.
                    string tempPath = GetTempPath() + CommonMethods.GetValueFromKey(11740);
                    System.IO.Directory.CreateDirectory(tempPath);
                    // A fresh id plus the entry's own extension gives each call its own file name
                    // while keeping the file type of the archive entry.
                    string path = tempPath + GenerateUniqueId() + System.IO.Path.GetExtension(fileName);
                    localPath = path;
                    // Because the id is new, the file normally does not exist. The check only
                    // skips extraction when something already sits at that exact path.
                    if (!System.IO.File.Exists(path))
                    {
                        try
                        {
                            // FileMode.Create truncates any existing file. The using block closes
                            // the stream before the file is read below, so the readers do not meet
                            // an open handle from this method.
                            using (FileStream destStreamFolder = new FileStream(path, FileMode.Create))
                            {
                                // Extraction is keyed by the archive entry's own FileName, not by
                                // the fileName argument, which only supplies the extension and the
                                // type choice.
                                GetZipFile().ExtractFile(file.FileName, destStreamFolder);
                            }
                        }
                        catch
                        {
                            // A failed extraction removes the partial output. The Exists check
                            // that follows then skips all parsing, so the empty message is
                            // returned.
                            System.IO.File.Delete(path);
                        }
                    }
                    if (System.IO.File.Exists(path))
                    {
                        try
                        {
                            // The extension is lower-cased before it is compared, so each
                            // configured extension value has to be lower-case for its branch ever
                            // to match.
                            if (System.IO.Path.GetExtension(fileName.ToLower()) == CommonMethods.GetValueFromKey(37918))
                            {
                                mapiMessageContent = ReadOlmItem(path);
                            } else if (System.IO.Path.GetExtension(fileName.ToLower()) == CommonMethods.GetValueFromKey(11542) | System.IO.Path.GetExtension(fileName.ToLower()) == CommonMethods.GetValueFromKey(36922)) //.eml/.mbox
                            {
                                // Both extension tests are evaluated, and either one routes the
                                // file through Aspose's MailMessage.Load, which is then converted
                                // with MapiMessage.FromMailMessage.
                                mapiMessageContent = MapiMessage.FromMailMessage(Aspose.Email.MailMessage.Load(path));
                            } 
                            else
                            {
                                // Any other extension is treated as a metadata file. If
                                // ParseMetadataFile returns null, the loop and the save branches
                                // are skipped and the empty message is kept.
                                MetaParentNode metaParentNodes = ParseMetadataFile(path);
                                // New calendar, task and contact objects are made on every
                                // metadata read, so no values carry over from a previous entry.
                                // They are instance fields, so they still hold this entry's
                                // objects after the method returns.
                                _calendar = new MapiCalendar();
                                _task = new MapiTask();
                                _contact = new MapiContact();
                                // The invariant culture makes the ParseExact calls below
                                // independent of the machine's regional settings.
                                CultureInfo culture = CultureInfo.InvariantCulture;
                                if (metaParentNodes != null)
                                {
                                    // Each key test below is a separate if, not an else-if chain,
                                    // so every pair is checked against every key. A key that
                                    // repeats in the metadata is applied again, and its later
                                    // value wins.
                                    foreach (MetaRootNode M_data in metaParentNodes.Metadata)
                                    {
                                        if (M_data.key == CommonMethods.GetValueFromKey(36956))   // type
                                        {
                                            // Only two type values are recognised. Any other
                                            // value, including an empty string, selects the task
                                            // value, so unknown item kinds are saved as tasks.
                                            string typeObj = M_data.value;
                                            if (typeObj == CommonMethods.GetValueFromKey(36968))
                                            {
                                               typeFile = CommonMethods.GetValueFromKey(10492);//Message
                                            } else if (typeObj == CommonMethods.GetValueFromKey(25718))
                                            {
                                               typeFile = CommonMethods.GetValueFromKey(10510);//Appointment
                                            } else
                                            {
                                               typeFile = CommonMethods.GetValueFromKey(10594);//Task
                                            }
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(36974))   // AllDay_StartDate /StartDate, StartTime
                                        {
                                            // The value is cleaned by removing four configured
                                            // substrings. If it then contains the configured
                                            // marker, it is split at the letter 'T' into a date
                                            // part and a time part.
                                            birthday = M_data.value;
                                            birthday = birthday.Replace(CommonMethods.GetValueFromKey(21778), "");
                                            birthday = birthday.Replace(CommonMethods.GetValueFromKey(11566), "");
                                            birthday = birthday.Replace(CommonMethods.GetValueFromKey(11560), "");
                                            birthday = birthday.Replace(CommonMethods.GetValueFromKey(18492), "");
                                            if (birthday.Contains(CommonMethods.GetValueFromKey(27998)))
                                            {
                                                string birthDate = birthday.Split('T')[0];
                                                // NormalizeDate may throw. In that case the raw date
                                                // part is kept and the rest of the pipeline still
                                                // runs.
                                                try { birthDate = NormalizeDate(birthDate); } catch { }
                                                string birthTime = birthday.Split('T')[1];
                                                // The time part is cut to its first six characters
                                                // and passed through FormatTime only when it has at
                                                // least six characters. A shorter time part is
                                                // rejoined unchanged.
                                                if (birthTime.Length >= 6)
                                                {
                                                    birthTime = birthTime.Substring(0, 6);
                                                    birthTime = FormatTime(birthTime);
                                                }
                                                birthday = birthDate + CommonMethods.GetValueFromKey(18492) + birthTime;
                                            }
                                            try
                                            {
                                                // Only an all-numeric string is parsed. Length
                                                // decides the format: a 14-character value uses the
                                                // longer format key, and a value of 8 or fewer
                                                // characters uses the shorter one. A failed parse is
                                                // swallowed and leaves the default start dates.
                                                if (IsNumeric(birthday))
                                                {
                                                    if (birthday.Length > 8)
                                                    {
                                                        _calendar.StartDate = DateTime.ParseExact(birthday, CommonMethods.GetValueFromKey(36996), culture);
                                                        // The same start value goes to both the calendar and
                                                        // the task, because the item's type may only become
                                                        // known from a later pair.
                                                        _task.StartDate = DateTime.ParseExact(birthday, CommonMethods.GetValueFromKey(36996), culture);
                                                    }
                                                    else
                                                    {
                                                        _calendar.StartDate = DateTime.ParseExact(birthday, CommonMethods.GetValueFromKey(37028), culture);
                                                        _task.StartDate = DateTime.ParseExact(birthday, CommonMethods.GetValueFromKey(37028), culture);

                                                    }                                                    
                                                }
                                            }
                                            catch
                                            {
                                            }

                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37048))   // AllDay_EndDate
                                        {
                                            // The end-date value goes through the same cleaning,
                                            // 'T' split and length-based format choice as the
                                            // start date above. The parsed result becomes both the
                                            // calendar's EndDate and the task's DueDate.
                                            operation = M_data.value;
                                            operation = operation.Replace(CommonMethods.GetValueFromKey(21778), "");
                                            operation = operation.Replace(CommonMethods.GetValueFromKey(11566), "");
                                            operation = operation.Replace(CommonMethods.GetValueFromKey(11560), "");
                                            operation = operation.Replace(CommonMethods.GetValueFromKey(18492), "");
                                            if (operation.Contains(CommonMethods.GetValueFromKey(27998)))
                                            {
                                                string birthDate = operation.Split('T')[0];
                                                try { birthDate = NormalizeDate(birthDate); } catch { }
                                                string birthTime = operation.Split('T')[1];
                                                if (birthTime.Length >= 6)
                                                {
                                                    birthTime = birthTime.Substring(0, 6);
                                                    birthTime = FormatTime(birthTime);
                                                }
                                                operation = birthDate + CommonMethods.GetValueFromKey(18492) + birthTime;
                                            }
                                            try
                                            {
                                                if (IsNumeric(operation))
                                                {
                                                    if (operation.Length > 8)
                                                    {
                                                        _calendar.EndDate = DateTime.ParseExact(operation, CommonMethods.GetValueFromKey(36996), culture);
                                                        _task.DueDate = DateTime.ParseExact(operation, CommonMethods.GetValueFromKey(36996), culture);
                                                    }
                                                    else
                                                    {
                                                        _calendar.EndDate = DateTime.ParseExact(operation, CommonMethods.GetValueFromKey(37028), culture);
                                                        _task.DueDate = DateTime.ParseExact(operation, CommonMethods.GetValueFromKey(37028), culture);
                                                    }
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }


                                        //body
                                        if (M_data.key == CommonMethods.GetValueFromKey(37066))
                                        {
                                            // A value of exactly one character is blanked before
                                            // it is used, so a single leftover character does not
                                            // become the body.
                                            if (M_data.value.Length == 1)
                                            {
                                                M_data.value = "";
                                            }
                                            body = M_data.value;
                                            // The body is written to all three objects because the
                                            // type pair that decides which object is saved may
                                            // come after this one.
                                            _calendar.SetBodyContent(body, BodyContentType.PlainText);
                                            _task.SetBodyContent(body, BodyContentType.PlainText);
                                            _contact.SetBodyContent(body, BodyContentType.PlainText);
                                        }
                                        //body_Html
                                        if (M_data.key == CommonMethods.GetValueFromKey(37078))
                                        {
                                            // HTML bodies get the same one-character blanking as
                                            // plain bodies before they are applied to all three
                                            // objects.
                                            if (M_data.value.Length == 1)
                                            {
                                                M_data.value = "";
                                            }
                                            bodyHtml = M_data.value;
                                            _calendar.SetBodyContent(bodyHtml, BodyContentType.Html);
                                            _task.SetBodyContent(bodyHtml, BodyContentType.Html);
                                            _contact.SetBodyContent(bodyHtml, BodyContentType.Html);
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(10556))   // Body
                                        {
                                            // This second plain-body key skips the one-character
                                            // rule. When several body keys are present, their
                                            // order in the metadata decides which SetBodyContent
                                            // call runs last.
                                            body = M_data.value;
                                            _calendar.SetBodyContent(body, BodyContentType.PlainText);
                                            _task.SetBodyContent(body, BodyContentType.PlainText);
                                            _contact.SetBodyContent(body, BodyContentType.PlainText);
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37092))   // HTML_Body
                                        {
                                            bodyHtml = M_data.value;
                                            _calendar.SetBodyContent(bodyHtml, BodyContentType.Html);
                                            _task.SetBodyContent(bodyHtml, BodyContentType.Html);
                                            _contact.SetBodyContent(bodyHtml, BodyContentType.Html);
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37114))
                                        {
                                            displayTo = M_data.value;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37126))    // location
                                        {
                                            // The location value is copied into the calendar only.
                                            // The task and the contact get nothing from this key.
                                            senderEmailAddress = M_data.value;
                                            _calendar.Location = senderEmailAddress;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37146))   // busyStatus
                                        {
                                            busyStatus = M_data.value;
                                            try
                                            {
                                                // Busy, Free, Oof and Tentative map to their
                                                // calendar statuses. Any other text falls to Free,
                                                // the same result as an explicit Free.
                                                if (busyStatus == CommonMethods.GetValueFromKey(37162)) //Busy
                                                {
                                                    _calendar.BusyStatus = MapiCalendarBusyStatus.Busy;
                                                }
                                                else if (busyStatus == CommonMethods.GetValueFromKey(37174)) //Free
                                                {
                                                    _calendar.BusyStatus = MapiCalendarBusyStatus.Free;
                                                }
                                                else if (busyStatus == CommonMethods.GetValueFromKey(37186)) //Oof
                                                {
                                                    _calendar.BusyStatus = MapiCalendarBusyStatus.OutOfOffice;
                                                }
                                                else if (busyStatus == CommonMethods.GetValueFromKey(37212)) //Tentative
                                                {
                                                    _calendar.BusyStatus = MapiCalendarBusyStatus.Tentative;
                                                }
                                                else
                                                {
                                                    _calendar.BusyStatus = MapiCalendarBusyStatus.Free;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37234))   // company
                                        {
                                            compan = M_data.value;
                                            // The company value is written only to the contact's
                                            // professional info.
                                            _contact.ProfessionalInfo.CompanyName = compan;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37252))    // contact.birthday
                                        {
                                            private_Personalorshared = M_data.value;
                                            // The birthday goes through the same four removals as
                                            // the dates above. If the marker is present, only the
                                            // text before the first 'T' is kept.
                                            private_Personalorshared = private_Personalorshared.Replace(CommonMethods.GetValueFromKey(21778), "");
                                            private_Personalorshared = private_Personalorshared.Replace(CommonMethods.GetValueFromKey(11566), "");
                                            private_Personalorshared = private_Personalorshared.Replace(CommonMethods.GetValueFromKey(11560), "");
                                            private_Personalorshared = private_Personalorshared.Replace(CommonMethods.GetValueFromKey(18492), "");
                                            if (private_Personalorshared.Contains(CommonMethods.GetValueFromKey(27998)))
                                            {
                                                private_Personalorshared = private_Personalorshared.Split('T')[0];
                                            }
                                            try
                                            {
                                                // The value is cut to eight characters and parsed
                                                // with the short format, so any time digits are
                                                // dropped: a 12-digit numeric string keeps only its
                                                // first 8. An empty value is skipped, and a failed
                                                // parse leaves the birthday unset.
                                                if (private_Personalorshared.Length > 8) private_Personalorshared = private_Personalorshared.Substring(0, 8);
                                                if (!string.IsNullOrEmpty(private_Personalorshared))
                                                {
                                                    _contact.Events.Birthday = DateTime.ParseExact(private_Personalorshared, CommonMethods.GetValueFromKey(37028), culture);
                                                }
                                            }
                                            catch
                                            {

                                            }

                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37272))   // contact.middleName
                                        {
                                            middleName = M_data.value;
                                            // The name and home-address keys that follow copy
                                            // their value verbatim into the matching contact
                                            // property. No regex cleanup is applied to them.
                                            _contact.NameInfo.MiddleName = middleName;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37296))   // contact.firstName
                                        {
                                            firstName = M_data.value;
                                            _contact.NameInfo.GivenName = firstName;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37318))     // contact.homeAddress.city
                                        {
                                            homeCity = M_data.value;
                                            _contact.PhysicalAddresses.HomeAddress.City = homeCity;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37338))     // contact.homeAddress.country
                                        {
                                            homeCountry = M_data.value;
                                            _contact.PhysicalAddresses.HomeAddress.Country = homeCountry;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37364))     // contact.homeAddress.postalCode
                                        {
                                            homepost = M_data.value;
                                            _contact.PhysicalAddresses.HomeAddress.PostalCode = homepost;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37396))     // contact.homeAddress.state
                                        {
                                            homeState = M_data.value;
                                            _contact.PhysicalAddresses.HomeAddress.StateOrProvince = homeState;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37418))     // contact.homeAddress.street
                                        {
                                            homeStreet = M_data.value;
                                            _contact.PhysicalAddresses.HomeAddress.Street = homeStreet;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37442))    // contact.linkedIn
                                        {
                                            linkedIn = M_data.value;
                                            // The configured pattern is removed by Regex.Replace
                                            // before the value is stored. The same pattern is
                                            // applied to the occupation and to the city, country
                                            // and state of the other and work addresses, but not
                                            // to postal codes or streets.
                                            linkedIn = Regex.Replace(linkedIn, CommonMethods.GetValueFromKey(37460), "");
                                            _contact.PersonalInfo.PersonalHomePage = linkedIn;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37474))    // contact.occupation
                                        {                                           
                                            operationunit = M_data.value;
                                            operationunit = Regex.Replace(operationunit, CommonMethods.GetValueFromKey(37460), "");
                                            _contact.ProfessionalInfo.Title = operationunit;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37494))   // contact.lastName
                                        {
                                            // The lastName value ends up in Surname. The subject
                                            // key further down reuses this same local, so track
                                            // each value by its assignment target.
                                            subject = M_data.value;
                                            _contact.NameInfo.Surname = subject;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37514))   // Contact.mobilePhone
                                        {
                                            // The mobile-phone value is stored as the contact's
                                            // mobile telephone number without any cleanup.
                                            totalAttendees = M_data.value;
                                            _contact.Telephones.MobileTelephoneNumber = totalAttendees;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37540))    // contact.otherAddress.city
                                        {
                                            otherCity = M_data.value;
                                            // Other-address city, country and state are stripped
                                            // with the shared pattern before they are assigned.
                                            otherCity = Regex.Replace(otherCity, CommonMethods.GetValueFromKey(37460), "");
                                            _contact.PhysicalAddresses.OtherAddress.City = otherCity;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37562))    // contact.otherAddress.country
                                        {
                                            otherCountry = M_data.value;
                                            otherCountry = Regex.Replace(otherCountry, CommonMethods.GetValueFromKey(37460), "");
                                            _contact.PhysicalAddresses.OtherAddress.Country = otherCountry;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37590))    // contact.otherAddress.postalCode
                                        {
                                            otherPost = M_data.value;
                                            // Postal codes and streets, for the other and the work
                                            // address alike, keep the raw metadata value.
                                            _contact.PhysicalAddresses.OtherAddress.PostalCode = otherPost;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37624))    // contact.otherAddress.state
                                        {
                                            otherState = M_data.value;
                                            otherState = Regex.Replace(otherState, CommonMethods.GetValueFromKey(37460), "");
                                            _contact.PhysicalAddresses.OtherAddress.StateOrProvince = otherState;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37648))   // contact.otherAddress.street
                                        {
                                            otherStreet = M_data.value;
                                            _contact.PhysicalAddresses.OtherAddress.Street = otherStreet;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37674))   // contact.workAddress.city
                                        {
                                            workCity = M_data.value;
                                            // Work-address city, country and state get the same
                                            // pattern stripping as the other-address fields above.
                                            workCity = Regex.Replace(workCity, CommonMethods.GetValueFromKey(37460), "");
                                            _contact.PhysicalAddresses.WorkAddress.City = workCity;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37694))   // contact.workAddress.country
                                        {
                                            workCountry = M_data.value;
                                            workCountry = Regex.Replace(workCountry, CommonMethods.GetValueFromKey(37460), "");
                                            _contact.PhysicalAddresses.WorkAddress.Country = workCountry;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37720))   // contact.workAddress.postalCode
                                        {
                                            workPostalCode = M_data.value;
                                            _contact.PhysicalAddresses.WorkAddress.PostalCode = workPostalCode;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37752))   // contact.workAddress.state
                                        {
                                            workState = M_data.value;
                                            workState = Regex.Replace(workState, CommonMethods.GetValueFromKey(37460), "");
                                            _contact.PhysicalAddresses.WorkAddress.StateOrProvince = workState;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37774))    // contact.workAddress.street
                                        {
                                            workStreet = M_data.value;
                                            _contact.PhysicalAddresses.WorkAddress.Street = workStreet;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37798))
                                        {
                                            // This value fills the contact's display name. It is
                                            // also used after the loop as the result's sender name
                                            // and sender address, and as the calendar recipient.
                                            senderName = M_data.value;
                                            _contact.NameInfo.DisplayName = senderName;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37814))   // contact.emailAddresses.email1
                                        {
                                            email1address = M_data.value;
                                            // The email1 value is written only to the contact's
                                            // first electronic address.
                                            _contact.ElectronicAddresses.Email1 = email1address;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37828))   // contact.yomiCompanyName
                                        {
                                            yomiCompanyName = M_data.value;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37852))    // subject
                                        {
                                            // The subject goes to all three objects, so it
                                            // survives whichever type is chosen after the loop.
                                            subject = M_data.value;
                                            _contact.Subject = subject;
                                            _calendar.Subject = subject;
                                            _task.Subject = subject;
                                        }
                                        if (M_data.key == CommonMethods.GetValueFromKey(37870))   // date_sent
                                        {
                                            string longDate = M_data.value;
                                            // Only a whole-number string is accepted. A value such
                                            // as "1.5" or an empty string fails TryParse, and the
                                            // delivery time stays at its default.
                                            if (Int64.TryParse(longDate, out long seconds))
                                            {
                                                // UnixTimeToDateTime turns the parsed seconds count
                                                // into the delivery time stamped on the result after
                                                // the loop.
                                                deliveryTime = UnixTimeToDateTime(seconds);
                                            }
                                        }
                                    }
                                    // The type chosen during the loop decides which populated
                                    // object is persisted. Each branch saves it to a unique temp
                                    // MSG and reloads it with MapiMessage.FromFile, so every
                                    // branch returns the same MapiMessage form.
                                    if (typeFile == CommonMethods.GetValueFromKey(10492))   // Message
                                    {
                                        // GenerateUniquePath puts a fresh id in front of the
                                        // configured name, so calls that share the temp folder do
                                        // not collide.
                                        string pathContact = GenerateUniquePath(GetTempPath(), CommonMethods.GetValueFromKey(37940));
                                        _contact.Save(pathContact, ContactSaveFormat.Msg);
                                        mapiMessageContent = MapiMessage.FromFile(pathContact);
                                        mapiMessageContent.SenderName = senderName;
                                        // The sender's email address is given the same senderName
                                        // value as the display name. If the key was absent, both
                                        // are "".
                                        mapiMessageContent.SenderEmailAddress = senderName;
                                        mapiMessageContent.DeliveryTime = deliveryTime;
                                        // The temporary MSG is deleted once it has been reloaded,
                                        // so the only file this call leaves behind is the
                                        // extracted one named by localPath.
                                        System.IO.File.Delete(pathContact);
                                    }
                                    else if (typeFile == CommonMethods.GetValueFromKey(10510))     // Appointment
                                    {
                                        string pathCalendar = GenerateUniquePath(GetTempPath(), CommonMethods.GetValueFromKey(37940));
                                        try
                                        {
                                            // senderName is added as a To recipient, and also as
                                            // an attendee when the attendee list exists. Any error
                                            // here is swallowed so that the save below still runs.
                                            _calendar.Recipients.Add(senderName, senderName, MapiRecipientType.MAPI_TO);
                                            if (_calendar.Attendees != null && _calendar.Attendees.AppointmentRecipients != null)
                                            {
                                                _calendar.Attendees.AppointmentRecipients.Add(senderName, senderName, MapiRecipientType.MAPI_TO);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // The calendar is written with Aspose's MSG appointment
                                        // format before being reloaded as a message.
                                        _calendar.Save(pathCalendar, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                                        mapiMessageContent = MapiMessage.FromFile(pathCalendar);
                                        mapiMessageContent.SenderName = senderName;
                                        mapiMessageContent.SenderEmailAddress = senderName;
                                        mapiMessageContent.DeliveryTime = deliveryTime;
                                        System.IO.File.Delete(pathCalendar);
                                    }
                                    else
                                    {
                                        // This branch receives every type value other than the two
                                        // recognised ones, so unknown items are written out
                                        // through the task object.
                                        string pathTask = GenerateUniquePath(GetTempPath(), CommonMethods.GetValueFromKey(37940));
                                        _task.Save(pathTask, TaskSaveFormat.Msg);
                                        mapiMessageContent = MapiMessage.FromFile(pathTask);
                                        mapiMessageContent.SenderName = senderName;
                                        mapiMessageContent.SenderEmailAddress = senderName;
                                        mapiMessageContent.DeliveryTime = deliveryTime;
                                        System.IO.File.Delete(pathTask);
                                    }
                                }
                            }

                        } catch { }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Exceptions from the inner and outer try blocks both reach this point silently. The
            // caller cannot tell a failed read from an entry with no content, except by inspecting
            // the message.
            return mapiMessageContent;
        }

        /// <summary>
        /// Path.Combine adds the directory separator. The id is prefixed to name, so the name's own
        /// extension stays at the end of the file name.
        /// </summary>
        private string GenerateUniquePath(string folder, string name)
        {
            return Path.Combine(folder, GenerateUniqueId() + name);
        }

        /// <summary>
        /// Walks a JSON token depth-first. A token with child values recurses into each child; a
        /// token without them is stored under the accumulated path. Property names are joined with
        /// a configured separator. For {"a":{"b":1}}, the root passes "" on, property a makes the
        /// path "a", property b extends it with the separator and b, and the leaf 1 is stored as
        /// "1" under that path. Returns true for containers and false for leaves; the recursive
        /// results are not used.
        /// </summary>
        private bool flatten(JToken node, Dictionary<string, string> arr, string path)
        {
            if (node.HasValues)
            {
                foreach (JToken child in node.Children())
                {
                    // Only a JProperty adds a name to the path. Objects and arrays pass their path
                    // through unchanged, so the items of an array all share their parent's path.
                    if(node.Type == JTokenType.Property)
                    {
                        if(path == "")
                        {
                            path = ((JProperty)node).Name;
                        } else
                        {
                            path = path + CommonMethods.GetValueFromKey(37974) + ((JProperty)node).Name;
                        }
                        
                    }
                    flatten(child, arr, path);
                }
                return true;
            }
            // A path that is already present, such as the shared path of array items, has the new
            // value appended after a configured joiner instead of replacing the earlier value.
            if (arr.ContainsKey(path))
            {
                arr[path] += CommonMethods.GetValueFromKey(37980) + node.ToString();
            }
            else
            {
                // An empty object or array has no values, so it lands here as a leaf whose stored
                // text is the token's own ToString.
                arr.Add(path, node.ToString());
            }
            return false;
        }

        /// <summary>
        /// Returns the concatenated regex matches that follow a marker plus firstString inside
        /// fileContent, with a prefix and a suffix trimmed off. Empty or null content skips the
        /// search, so text stays "" and is returned unchanged.
        /// </summary>
        private string ParseFileContentBetween(string fileContent, string firstString, string regexString)
        {
            string tempFile = "";
            string text = "";
            if (!string.IsNullOrEmpty(fileContent))
            {
                // The search key is the configured marker followed by firstString. Splitting on it
                // gives one part when it is absent, two when it occurs once and three when it
                // occurs twice.
                string iStr = CommonMethods.GetValueFromKey(7006) + firstString;
                string str = fileContent;
                var x = str.Split(new string[] { iStr }, StringSplitOptions.None);
                str = iStr;
                // str always begins with the search key. With one occurrence, everything after it
                // is appended. With two, both remaining parts are appended around a repeated key.
                // With no match, or more than two occurrences, str is the key alone.
                if (x.Count() == 2)
                {
                    str += x[1];
                }
                if(x.Count() == 3)
                {
                    str += x[1];
                    str += iStr;
                    str += x[2];
                }
                // str is split on the bare marker. p[1] is the text from firstString up to the
                // next marker, so when the key was found, firstString is widened to run up to that
                // next marker.
                var p = str.Split(new string[] { CommonMethods.GetValueFromKey(7006) }, StringSplitOptions.None);
                if (x.Count() > 1)
                {
                    firstString = p[1];
                }
                // The pattern is firstString, then a configured joiner, then regexString.
                // firstString is not escaped, so any regex metacharacters it contains act as
                // pattern syntax.
                string regexStr = firstString + CommonMethods.GetValueFromKey(37986) + regexString;            
                if (!string.IsNullOrEmpty(regexStr))
                {
                    MatchCollection regex = Regex.Matches(str, regexStr);
                    try
                    {
                        if (regex.Count > 0)
                        {
                            foreach (Match match in regex)
                            {
                                // Every match is concatenated in the order found, so several hits
                                // come back as one string with nothing between them.
                                text += match.Value;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // first has the length of firstString plus the marker. That is the prefix length cut
            // from the front of the matched text below.
            var first = firstString + tempFile + CommonMethods.GetValueFromKey(7006);

            if (!string.IsNullOrEmpty(text) && text.Length > first.Length)
            {
                // The trim removes first.Length characters from the front and regexString.Length
                // characters from the end. The end cut counts characters of the pattern text, not
                // of what it matched. For text of length 30, a first of 10 and a pattern of 5,
                // this is Substring(10, 15). Text shorter than the two lengths together makes
                // Substring throw to the caller.
                text = text.Substring(first.Length, text.Length -first.Length - regexString.Length);
            }
            return text;
        }
    }
}
