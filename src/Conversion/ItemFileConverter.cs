/*
 * Converts one item file on disk into a MapiMessage. Files ending in .eml or .html are loaded as
 * mail and converted directly. Files with any other extension except .msg are read through the
 * shared OlmConverter as a list of key/value metadata nodes. Those nodes fill a calendar, a task
 * and a contact object held on that converter, and the last Ics:Component node decides which of
 * the three is saved. The chosen item is written to a temporary .msg file, reloaded as the result,
 * given sender and delivery fields, and the temporary file is deleted. Every failure is swallowed,
 * and the caller gets back whatever message the result variable held at that point.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Aspose.Email;
using Aspose.Email.Mime;
using System.IO;
using Aspose.Email.Mapi;
using Aspose.Email.Calendar;
using System.Text.RegularExpressions;
using SyreNor;
using System.Globalization;

namespace SyreNor.Conversion
{
    internal partial class ItemFileConverter
    {
        /// <summary>
        /// Holds the calendar, task and contact objects between the SetX and GetX calls in
        /// ConvertToMapiMessage. It also supplies the parsing and formatting helpers used there.
        /// Each conversion replaces all three objects before filling them, so values from an
        /// earlier file do not carry over into the next one.
        /// </summary>
        private readonly Converters.OlmConverter core = new Converters.OlmConverter();

        /// <summary>
        /// Builds a temp-directory path with no extension. Each save branch below appends ".msg" to
        /// it before writing the intermediate item file.
        /// </summary>
        private string GetTempFileBase()
        {
            // The name part comes from core.GenerateUniqueId, so every save in one call gets its
            // own file name.
            return Path.Combine(Path.GetTempPath(), core.GenerateUniqueId());
        }

        /// <summary>
        /// Returns a blank MapiMessage when the path is null, the file does not exist, the
        /// extension is .msg, the metadata parses to null, or an exception is thrown before a
        /// result is assigned. outputPath is set to an empty string at the start and is not
        /// assigned again anywhere in the method.
        /// </summary>
        public MapiMessage ConvertToMapiMessage(string path, out string outputPath)
        {
            // Contacts are the default item type. Only an Ics:Component node changes it, so a
            // metadata file without one is saved as a contact.
            string itemClass = "IPM.Contact";
            string endValue;
            string startValue;
            string textBody;
            // Starts empty because it is read after the node loop. Only a non-empty HTML value
            // makes the appointment and task branches overwrite the loaded message's body.
            string htmlBody = "";
            string location;
            string busyStatus;
            string company;
            string birthday;
            string givenName;
            string homeCity;
            string homeCountry;
            string homePostalCode;
            string homeState;
            string homeStreet;
            string homePage;
            string jobTitle;
            string surname;
            string mobilePhone;
            string contactBody;
            string otherCity;
            string otherCountry;
            string otherPostalCode;
            string otherState;
            string otherStreet;
            string workCity;
            string workCountry;
            string workPostalCode;
            string workState;
            string workStreet;
            // Stays empty unless a Contact:DisplayName node appears. It is copied into the sender
            // name, the sender address and the appointment recipient in every save branch.
            string senderName = "";
            // The out parameter must be assigned before any return, so it is set here, ahead of
            // every branch.
            outputPath = "";
            string subject;
            string middleName;
            string email;
            // Used as the fallback when no DeliveryDate node holds a whole number of seconds.
            DateTime deliveryTime = DateTime.Now;
            // This blank message is what the method returns on every path that never reaches an
            // assignment to result.
            MapiMessage result = new MapiMessage();
            // The nested try blocks below swallow every exception, including failures from
            // parsing, saving and loading.
            if (path != null)
            {
                try
                {
                    // A path that does not exist skips all processing and returns the blank
                    // message.
                    if (File.Exists(path))
                    {
                        try
                        {
                            // The extension is compared in lower case, so ".MSG" and ".Eml" match
                            // as well. A .msg path matches neither branch below, so it returns the
                            // blank message.
                            if (Path.GetExtension(path.ToLower()) != ".msg")
                            {
                                // .eml and .html files are both read with MailMessage.Load and
                                // converted in a single step, without any metadata parsing.
                                if (Path.GetExtension(path.ToLower()) == ".eml" || Path.GetExtension(path.ToLower()) == ".html")
                                {
                                    result = MapiMessage.FromMailMessage(MailMessage.Load(path));
                                }
                                else
                                {
                                    // Every other extension is treated as a metadata file. It is
                                    // parsed into nodes whose key and value fields drive the
                                    // mapping below.
                                    MetaParentNode metadata = core.ParseMetadataFile(path);
                                    // Fresh objects must be installed before the loop, because
                                    // every node handler writes through GetCalendar, GetTask and
                                    // GetContact.
                                    core.SetCalendar(new MapiCalendar());
                                    core.SetTask(new MapiTask());
                                    core.SetContact(new MapiContact());
                                    // The invariant culture makes the ParseExact calls below
                                    // independent of the thread's culture settings.
                                    System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
                                    // A metadata file that parses to null returns the blank
                                    // message.
                                    if (metadata != null)
                                    {
                                        // Each key is tested with a separate if rather than
                                        // else-if, so one node can match several blocks. Nodes are
                                        // handled in file order, and a later node with the same
                                        // key overwrites what an earlier one set.
                                        foreach (MetaRootNode node in metadata.Metadata)
                                        {
                                            // The item type is not known until this node has been
                                            // seen. That is why dates, bodies and subjects are
                                            // written to more than one object as they arrive.
                                            if (node.key == "Ics:Component")
                                            {
                                                string component = node.value;
                                                // "Vevent" selects an appointment. "Vtodo" and every
                                                // other component value select a task.
                                                if (component == "Vevent")
                                                {
                                                    itemClass = "IPM.Appointment";
                                                }
                                                else if (component == "Vtodo")
                                                {
                                                    itemClass = "IPM.Task";
                                                }
                                                else
                                                {
                                                    itemClass = "IPM.Task";
                                                }
                                            }
                                            // Start dates go to both the calendar and the task,
                                            // since either may turn out to be the saved item.
                                            if (node.key == "Ics:StartDate")
                                            {
                                                startValue = node.value;
                                                // These replacements strip property prefixes,
                                                // leaving the bare value. For example,
                                                // "DTSTART:20240105T093000Z" becomes
                                                // "20240105T093000Z".
                                                startValue = startValue.Replace("dtstart:", "");
                                                startValue = startValue.Replace("DTSTART;VALUE=DATE:", "");
                                                startValue = startValue.Replace("DTSTART:", "");
                                                startValue = startValue.Replace("DTSTART;TZID=", "");
                                                // A value containing "T" is rebuilt as a date part
                                                // and a time part joined by a space. This matches
                                                // the "yyyyMMdd HH:mm" pattern that ParseExact
                                                // expects below.
                                                if (startValue.Contains("T"))
                                                {
                                                    string datePart = startValue.Split(new char[] { 'T' })[0];
                                                    // If NormalizeDate throws, the raw text before the
                                                    // first "T" is kept unchanged.
                                                    try
                                                    {
                                                        datePart = core.NormalizeDate(datePart);
                                                    }
                                                    catch
                                                    {

                                                    }
                                                    // Only the text between the first and second "T" is
                                                    // used as the time part. If "T" is the last
                                                    // character, the time part is empty.
                                                    string timePart = startValue.Split(new char[] { 'T' })[1];
                                                    // Only the first six characters are kept, so
                                                    // "093000Z" becomes "093000" before FormatTime. A
                                                    // time part shorter than six characters is joined
                                                    // without formatting.
                                                    if (timePart.Length >= 6)
                                                    {
                                                        timePart = timePart.Substring(0, 6);
                                                        timePart = core.FormatTime(timePart);
                                                    }
                                                    startValue = datePart + " " + timePart;
                                                }
                                                // Any parse failure leaves the calendar and task
                                                // start dates as they were, and processing moves on
                                                // to the next node.
                                                try
                                                {
                                                    // Dates are assigned only when core's IsNumeric
                                                    // check accepts the assembled string.
                                                    if (Converters.OlmConverter.IsNumeric(startValue))
                                                    {
                                                        // Length chooses the pattern. The 8-character
                                                        // "20240105" is parsed as date-only and lands at
                                                        // midnight. Anything longer is parsed as "yyyyMMdd
                                                        // HH:mm".
                                                        if (startValue.Length > 8)
                                                        {
                                                            core.GetCalendar().StartDate = System.DateTime.ParseExact(startValue, "yyyyMMdd HH:mm", culture);
                                                            core.GetTask().StartDate = System.DateTime.ParseExact(startValue, "yyyyMMdd HH:mm", culture);
                                                        }
                                                        else
                                                        {
                                                            core.GetCalendar().StartDate = System.DateTime.ParseExact(startValue, "yyyyMMdd", culture);
                                                            core.GetTask().StartDate = System.DateTime.ParseExact(startValue, "yyyyMMdd", culture);
                                                        }
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                            }

                                            // End dates get the same cleanup and parsing as start
                                            // dates. The result goes to the calendar's EndDate and
                                            // to the task's DueDate.
                                            if (node.key == "Ics:EndDate")
                                            {
                                                endValue = node.value;
                                                endValue = endValue.Replace("dtstart:", "");
                                                endValue = endValue.Replace("DTSTART;VALUE=DATE:", "");
                                                endValue = endValue.Replace("DTSTART:", "");
                                                endValue = endValue.Replace("DTSTART;TZID=", "");
                                                // As with start dates, a value containing "T" is
                                                // rebuilt as date, space and time, with the time cut
                                                // to its first six characters before FormatTime.
                                                if (endValue.Contains("T"))
                                                {
                                                    string datePart = endValue.Split(new char[] { 'T' })[0];
                                                    try
                                                    {
                                                        datePart = core.NormalizeDate(datePart);
                                                    }
                                                    catch
                                                    {

                                                    }
                                                    string timePart = endValue.Split(new char[] { 'T' })[1];
                                                    if (timePart.Length >= 6)
                                                    {
                                                        timePart = timePart.Substring(0, 6);
                                                        timePart = core.FormatTime(timePart);
                                                    }
                                                    endValue = datePart + " " + timePart;
                                                }
                                                try
                                                {
                                                    // A value that fails the IsNumeric check, or fails
                                                    // to parse, leaves EndDate and DueDate unchanged
                                                    // without any error.
                                                    if (Converters.OlmConverter.IsNumeric(endValue))
                                                    {
                                                        if (endValue.Length > 8)
                                                        {
                                                            core.GetCalendar().EndDate = System.DateTime.ParseExact(endValue, "yyyyMMdd HH:mm", culture);
                                                            core.GetTask().DueDate = System.DateTime.ParseExact(endValue, "yyyyMMdd HH:mm", culture);
                                                        }
                                                        else
                                                        {
                                                            core.GetCalendar().EndDate = System.DateTime.ParseExact(endValue, "yyyyMMdd", culture);
                                                            core.GetTask().DueDate = System.DateTime.ParseExact(endValue, "yyyyMMdd", culture);
                                                        }
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                            }
                                            // A description that is a single character is treated
                                            // as empty. The value is then written to all three
                                            // objects, because the final item type may still
                                            // change.
                                            if (node.key == "Ics:Description")
                                            {
                                                // The length check on node.value changes the node
                                                // itself, not just a local copy of its value.
                                                if (node.value.Length == 1)
                                                {
                                                    node.value = "";
                                                }
                                                textBody = node.value;
                                                // The description is written as plain text. A later
                                                // HTMLDescription, HTMLBody or Body node writes
                                                // these same body fields again.
                                                core.GetCalendar().SetBodyContent(textBody, BodyContentType.PlainText);
                                                core.GetTask().SetBodyContent(textBody, BodyContentType.PlainText);
                                                core.GetContact().SetBodyContent(textBody, BodyContentType.PlainText);
                                            }

                                            // Handled like Ics:Description, including blanking a
                                            // one-character value. It also records htmlBody, which
                                            // the appointment and task branches reapply after
                                            // reloading the message.
                                            if (node.key == "Ics:HTMLDescription")
                                            {
                                                if (node.value.Length == 1)
                                                {
                                                    node.value = "";
                                                }
                                                htmlBody = node.value;
                                                core.GetCalendar().SetBodyContent(htmlBody, BodyContentType.Html);
                                                core.GetTask().SetBodyContent(htmlBody, BodyContentType.Html);
                                                core.GetContact().SetBodyContent(htmlBody, BodyContentType.Html);
                                            }

                                            // This key also matches the contact-only Body block
                                            // further down. That block repeats the contact write,
                                            // but only for a non-empty value.
                                            if (node.key == "Body")
                                            {
                                                textBody = node.value;
                                                core.GetCalendar().SetBodyContent(textBody, BodyContentType.PlainText);
                                                core.GetTask().SetBodyContent(textBody, BodyContentType.PlainText);
                                                core.GetContact().SetBodyContent(textBody, BodyContentType.PlainText);
                                            }

                                            if (node.key == "HTMLBody")
                                            {
                                                htmlBody = node.value;
                                                core.GetCalendar().SetBodyContent(htmlBody, BodyContentType.Html);
                                                core.GetTask().SetBodyContent(htmlBody, BodyContentType.Html);
                                                core.GetContact().SetBodyContent(htmlBody, BodyContentType.Html);
                                            }
                                            // Location is stored only on the calendar object.
                                            if (node.key == "Ics:Location")
                                            {
                                                location = node.value;
                                                core.GetCalendar().Location = location;
                                            }
                                            // The mapping is case-sensitive. "unknown" becomes
                                            // Tentative, while any unlisted value, such as "Busy"
                                            // with a capital B, becomes Free.
                                            if (node.key == "Ics:BusyStatus")
                                            {
                                                busyStatus = node.value;
                                                try
                                                {
                                                    // Any exception from these assignments is ignored,
                                                    // which leaves the busy status as it was before this
                                                    // node.
                                                    if (busyStatus == "busy")
                                                    {
                                                        core.GetCalendar().BusyStatus = MapiCalendarBusyStatus.Busy;
                                                    }
                                                    else if (busyStatus == "free")
                                                    {
                                                        core.GetCalendar().BusyStatus = MapiCalendarBusyStatus.Free;
                                                    }
                                                    else if (busyStatus == "oof")
                                                    {
                                                        core.GetCalendar().BusyStatus = MapiCalendarBusyStatus.OutOfOffice;
                                                    }
                                                    else if (busyStatus == "unknown")
                                                    {
                                                        // Of the listed values, only "unknown" maps to
                                                        // Tentative; "busy", "free" and "oof" map to the
                                                        // statuses named after them.
                                                        core.GetCalendar().BusyStatus = MapiCalendarBusyStatus.Tentative;
                                                    }
                                                    else
                                                    {
                                                        // The default branch sends unrecognised text to Free
                                                        // rather than leaving the status unset.
                                                        core.GetCalendar().BusyStatus = MapiCalendarBusyStatus.Free;
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                            }

                                            // Company, names, addresses, phone and email nodes are
                                            // written only to the contact object.
                                            if (node.key == "Contact:Company")
                                            {
                                                company = node.value;
                                                core.GetContact().ProfessionalInfo.CompanyName = company;
                                            }

                                            // Birthdays get the same prefix stripping as event
                                            // dates, but any time part is dropped and only a date
                                            // is kept.
                                            if (node.key == "Contact:Birthday")
                                            {
                                                birthday = node.value;
                                                birthday = birthday.Replace("dtstart:", "");
                                                birthday = birthday.Replace("DTSTART;VALUE=DATE:", "");
                                                birthday = birthday.Replace("DTSTART:", "");
                                                birthday = birthday.Replace("DTSTART;TZID=", "");
                                                // For example, "19850312T000000" becomes "19850312",
                                                // and ParseExact then yields midnight on that day.
                                                if (birthday.Contains("T"))
                                                {
                                                    birthday = birthday.Split(new char[] { 'T' })[0];
                                                }
                                                try
                                                {
                                                    // Anything beyond eight characters is cut off, so
                                                    // trailing text after the date does not stop the
                                                    // parse. A shorter value still reaches ParseExact
                                                    // and fails silently.
                                                    if (birthday.Length > 8)
                                                    {
                                                        birthday = birthday.Substring(0, 8);
                                                    }
                                                    // An empty value skips parsing, so the contact's
                                                    // birthday stays unset.
                                                    if (!string.IsNullOrEmpty(birthday))
                                                    {
                                                        core.GetContact().Events.Birthday = System.DateTime.ParseExact(birthday, "yyyyMMdd", culture);
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            if (node.key == "Contact:UIDescription")
                                            {
                                                middleName = node.value;
                                                core.GetContact().NameInfo.MiddleName = middleName;
                                            }

                                            if (node.key == "Contact:FileAs")
                                            {
                                                givenName = node.value;
                                                core.GetContact().NameInfo.GivenName = givenName;
                                            }

                                            if (node.key == "Contact:HomeCity")
                                            {
                                                homeCity = node.value;
                                                core.GetContact().PhysicalAddresses.HomeAddress.City = homeCity;
                                            }

                                            if (node.key == "Contact:HomeCountry")
                                            {
                                                homeCountry = node.value;
                                                core.GetContact().PhysicalAddresses.HomeAddress.Country = homeCountry;
                                            }

                                            if (node.key == "Contact:HomePostalCode")
                                            {
                                                homePostalCode = node.value;
                                                core.GetContact().PhysicalAddresses.HomeAddress.PostalCode = homePostalCode;
                                            }

                                            if (node.key == "Contact:HomeState")
                                            {
                                                homeState = node.value;
                                                core.GetContact().PhysicalAddresses.HomeAddress.StateOrProvince = homeState;
                                            }

                                            if (node.key == "Contact:HomeStreet")
                                            {
                                                homeStreet = node.value;
                                                core.GetContact().PhysicalAddresses.HomeAddress.Street = homeStreet;
                                            }

                                            // All whitespace is removed, not only line breaks. A
                                            // web page value wrapped across lines therefore loses
                                            // both its breaks and any spaces.
                                            if (node.key == "Contact:WebPage")
                                            {
                                                homePage = node.value;
                                                homePage = Regex.Replace(homePage, @"\s+", "");
                                                core.GetContact().PersonalInfo.PersonalHomePage = homePage;
                                            }

                                            if (node.key == "Contact:JobTitle")
                                            {
                                                jobTitle = node.value;
                                                // Only carriage returns and line feeds are removed,
                                                // so spaces inside the job title are kept.
                                                jobTitle = Regex.Replace(jobTitle, "[\r\n]", "");
                                                core.GetContact().ProfessionalInfo.Title = jobTitle;
                                            }

                                            if (node.key == "Contact:LastName")
                                            {
                                                surname = node.value;
                                                core.GetContact().NameInfo.Surname = surname;
                                            }

                                            if (node.key == "Contact:MobilePhoneNumber")
                                            {
                                                mobilePhone = node.value;
                                                core.GetContact().Telephones.MobileTelephoneNumber = mobilePhone;
                                            }

                                            // This repeats the earlier HTMLBody write for the
                                            // contact, but skips empty values. Because it runs
                                            // second, it keeps the contact's body for a non-empty
                                            // value.
                                            if (node.key == "HTMLBody")
                                            {
                                                contactBody = node.value;
                                                if (!string.IsNullOrEmpty(contactBody))
                                                {
                                                    core.GetContact().SetBodyContent(contactBody, BodyContentType.Html);
                                                }
                                            }

                                            // This is the contact-only counterpart of the earlier
                                            // Body block. It writes only a non-empty value.
                                            if (node.key == "Body")
                                            {
                                                contactBody = node.value;
                                                if (!string.IsNullOrEmpty(contactBody))
                                                {
                                                    core.GetContact().SetBodyContent(contactBody, BodyContentType.PlainText);
                                                }
                                            }

                                            // Other-address city, country and state lose their CR
                                            // and LF characters. The postal code and street are
                                            // stored as they are, so a multi-line street keeps its
                                            // breaks.
                                            if (node.key == "Contact:OtherCity")
                                            {
                                                otherCity = node.value;
                                                otherCity = Regex.Replace(otherCity, "[\r\n]", "");
                                                core.GetContact().PhysicalAddresses.OtherAddress.City = otherCity;
                                            }

                                            if (node.key == "Contact:OtherCountry")
                                            {
                                                otherCountry = node.value;
                                                otherCountry = Regex.Replace(otherCountry, "[\r\n]", "");
                                                core.GetContact().PhysicalAddresses.OtherAddress.Country = otherCountry;
                                            }

                                            if (node.key == "Contact:OtherPostalCode")
                                            {
                                                otherPostalCode = node.value;
                                                // The postal code is stored without removing line
                                                // breaks, unlike the city, country and state fields
                                                // around it.
                                                core.GetContact().PhysicalAddresses.OtherAddress.PostalCode = otherPostalCode;
                                            }

                                            if (node.key == "Contact:OtherState")
                                            {
                                                otherState = node.value;
                                                otherState = Regex.Replace(otherState, "[\r\n]", "");
                                                core.GetContact().PhysicalAddresses.OtherAddress.StateOrProvince = otherState;
                                            }

                                            if (node.key == "Contact:OtherStreet")
                                            {
                                                otherStreet = node.value;
                                                core.GetContact().PhysicalAddresses.OtherAddress.Street = otherStreet;
                                            }


                                            // The Contact:Primary* keys fill the contact's
                                            // WorkAddress. They follow the same rule: city,
                                            // country and state are stripped of CR/LF, while
                                            // postal code and street are kept as given.
                                            if (node.key == "Contact:PrimaryCity")
                                            {
                                                workCity = node.value;
                                                workCity = Regex.Replace(workCity, "[\r\n]", "");
                                                core.GetContact().PhysicalAddresses.WorkAddress.City = workCity;
                                            }

                                            if (node.key == "Contact:PrimaryCountry")
                                            {
                                                workCountry = node.value;
                                                workCountry = Regex.Replace(workCountry, "[\r\n]", "");
                                                core.GetContact().PhysicalAddresses.WorkAddress.Country = workCountry;
                                            }

                                            if (node.key == "Contact:PrimaryPostalCode")
                                            {
                                                workPostalCode = node.value;
                                                core.GetContact().PhysicalAddresses.WorkAddress.PostalCode = workPostalCode;
                                            }

                                            if (node.key == "Contact:PrimaryState")
                                            {
                                                workState = node.value;
                                                workState = Regex.Replace(workState, "[\r\n]", "");
                                                core.GetContact().PhysicalAddresses.WorkAddress.StateOrProvince = workState;
                                            }

                                            if (node.key == "Contact:PrimaryStreet")
                                            {
                                                workStreet = node.value;
                                                core.GetContact().PhysicalAddresses.WorkAddress.Street = workStreet;
                                            }

                                            // Besides the contact's display name, this value
                                            // becomes senderName, which all save branches copy
                                            // into the result's sender fields.
                                            if (node.key == "Contact:DisplayName")
                                            {
                                                senderName = node.value;
                                                core.GetContact().NameInfo.DisplayName = senderName;
                                            }

                                            if (node.key == "Contact:Email1Address")
                                            {
                                                email = node.value;
                                                core.GetContact().ElectronicAddresses.Email1 = email;
                                            }

                                            // The subject is written to all three objects, so it
                                            // survives whichever item type is saved.
                                            if (node.key == "Subject")
                                            {
                                                subject = node.value;
                                                core.GetContact().Subject = subject;
                                                core.GetCalendar().Subject = subject;
                                                core.GetTask().Subject = subject;
                                            }
                                            // The value must parse as a whole number of seconds.
                                            // Blank text, or a value like "12.5", fails TryParse
                                            // and leaves deliveryTime at the current time.
                                            if (node.key == "DeliveryDate")
                                            {
                                                string deliveryValue = node.value;
                                                // Successful values are converted through
                                                // core.UnixTimeToDateTime. Out-of-range values that
                                                // still parse as a long are passed to it unchanged.
                                                if (long.TryParse(deliveryValue, out long seconds))
                                                {
                                                    deliveryTime = core.UnixTimeToDateTime(seconds);
                                                }
                                            }
                                        }
                                        // Only the object matching the final itemClass is saved.
                                        // Values written to the other two objects during the loop
                                        // are discarded.
                                        if (itemClass == "IPM.Contact")
                                        {
                                            string tempFile = GetTempFileBase() + ".msg";
                                            // The contact is written to a temporary .msg file and
                                            // read back with MapiMessage.FromFile. This is how the
                                            // contact object is turned into the MapiMessage the
                                            // method returns.
                                            core.GetContact().Save(tempFile, ContactSaveFormat.Msg);
                                            result = MapiMessage.FromFile(tempFile);
                                            // Both the sender name and the sender address are set
                                            // to the display name text, or to an empty string when
                                            // no Contact:DisplayName node was found.
                                            result.SenderName = senderName;
                                            result.SenderEmailAddress = senderName;
                                            result.DeliveryTime = deliveryTime;
                                            // The file is deleted only after the message has been
                                            // loaded from it. If the save or the load throws, the
                                            // outer catch is reached before this line runs.
                                            File.Delete(tempFile);
                                        }
                                        else if (itemClass == "IPM.Appointment")
                                        {
                                            // Appointments follow the same save, reload and delete
                                            // sequence as contacts. In addition, the sender is
                                            // added as a recipient, and any HTML body is
                                            // reapplied.
                                            string tempFile = GetTempFileBase() + ".msg";
                                            try
                                            {
                                                // senderName is added both as a To recipient and as
                                                // an appointment attendee. If either Add throws, the
                                                // error is ignored and the appointment is still
                                                // saved.
                                                core.GetCalendar().Recipients.Add(senderName, senderName, MapiRecipientType.MAPI_TO);
                                                core.GetCalendar().Attendees.AppointmentRecipients.Add(senderName, senderName, MapiRecipientType.MAPI_TO);
                                            }
                                            catch
                                            {

                                            }
                                            // The save happens after the recipients are added, so
                                            // they are part of the reloaded message.
                                            core.GetCalendar().Save(tempFile, AppointmentSaveFormat.Msg);
                                            result = MapiMessage.FromFile(tempFile);
                                            result.SenderName = senderName;
                                            result.SenderEmailAddress = senderName;
                                            result.DeliveryTime = deliveryTime;
                                            // The last HTML value seen is set directly on the
                                            // reloaded message, but only if it is non-empty. The
                                            // body that came through the saved appointment is used
                                            // otherwise.
                                            if (!string.IsNullOrEmpty(htmlBody))
                                            {
                                                result.SetBodyContent(htmlBody, BodyContentType.Html);
                                            }
                                            File.Delete(tempFile);
                                        }
                                        else
                                        {
                                            // This branch handles "Vtodo" and every other
                                            // component value. It saves the task the same way and
                                            // also reapplies a non-empty HTML body.
                                            string tempFile = GetTempFileBase() + ".msg";
                                            core.GetTask().Save(tempFile, TaskSaveFormat.Msg);
                                            result = MapiMessage.FromFile(tempFile);
                                            result.SenderName = senderName;
                                            result.SenderEmailAddress = senderName;
                                            result.DeliveryTime = deliveryTime;
                                            if (!string.IsNullOrEmpty(htmlBody))
                                            {
                                                result.SetBodyContent(htmlBody, BodyContentType.Html);
                                            }
                                            File.Delete(tempFile);
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            // This is the blank message from the start unless one of the load or save branches
            // finished assigning result.
            return result;
        }
        /// <summary>
        /// Joins a backslash-separated relative path onto basePath one segment at a time, using the
        /// platform's separator.
        /// </summary>
        private string CombinePath(string basePath, string relativePath)
        {
            if (!string.IsNullOrEmpty(relativePath))
            {
                // Splitting on backslash and skipping empty segments keeps a leading or doubled
                // backslash from reaching Path.Combine. On Windows, Path.Combine would treat such
                // a rooted segment as replacing basePath.
                foreach (string part in relativePath.Split(new char[] { '\\' }))
                {
                    // For example, base "out" with relative "\Inbox\\Sub" yields the segments
                    // "Inbox" and "Sub", giving out/Inbox/Sub with the platform separator.
                    if (!string.IsNullOrEmpty(part))
                    {
                        basePath = Path.Combine(basePath, part);
                    }
                }
            }
            // A null or empty relative path returns basePath unchanged.
            return basePath;
        }
    }
}
