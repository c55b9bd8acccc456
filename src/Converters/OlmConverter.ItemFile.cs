/*
 * Turns a single item file into an Aspose MapiMessage, choosing the route by file extension. Two
 * extensions load through MailMessage, one goes to ReadOlmItem, and any other file is read as
 * metadata whose key/value nodes fill a contact, a calendar entry and a task at the same time.
 * After all nodes are read, the item kind picks one of the three, which is saved to a temporary
 * MSG file, reloaded, and stamped with sender name and delivery time. Helpers reshape date and
 * time text, convert Unix seconds, fold a GUID into a short id, delete folder trees and extract
 * chosen archive entries into a temp folder.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Aspose.Email.Mapi;
using SevenZip;
using SyreNor;


namespace SyreNor.Converters
{
    partial class OlmConverter
    {
        /// <summary>
        /// A null path, a missing file or any exception inside the outer try makes the method
        /// return message as it stood at that point. Unless a branch had already replaced it, that
        /// is the empty MapiMessage created below. Metadata nodes are handled in file order, so
        /// when a key repeats, the later node's value is the one applied last.
        /// </summary>
        public MapiMessage LoadItemAsMapiMessage(string path)
        {
            // Starts as the same keyed value that selects the contact branch after the loop, so a
            // metadata file with no item-kind node is converted as a contact.
            string itemType = CommonMethods.GetValueFromKey(10492);
            string endValue, startValue, plainBody;
            string htmlBody = "";
            // Scratch locals, each assigned only inside its own node handler and copied straight
            // into the contact, calendar or task; none of them is read after the loop.
            string location, busyStatus, company, birthday, givenName, homeCity, homeCountry, homePostalCode, homeState, homeStreet, homePage, jobTitle, surname, mobilePhone, contactHtml, otherCity, otherCountry, otherPostalCode, otherState, otherStreet, workCity, workCountry, workPostalCode, workState, workStreet;
            // Starts empty because it is read after the loop as the sender name and the calendar
            // recipient, even when no display-name node exists.
            string displayName = "";
            string subject, email, middleName;

            // Fallback delivery time: it stays the moment of the call unless a timestamp node
            // parses as a whole number of seconds.
            DateTime deliveryTime = DateTime.Now;

            // Returned unchanged when the path is null, the file is missing or conversion fails
            // early, so callers receive an empty message rather than null.
            MapiMessage message = new MapiMessage();
            if (path != null)
            {
                try
                {
                    string filePath = path;
                    if (File.Exists(filePath))
                    {
                        try
                        {
                            // The path is lowercased before its extension is taken, so each keyed
                            // extension it is compared with can match only in its lowercase form.
                            if (Path.GetExtension(path.ToLower()) == CommonMethods.GetValueFromKey(11542) || Path.GetExtension(path.ToLower()) == CommonMethods.GetValueFromKey(36922))
                            {

                                // Loads the file as a MailMessage and converts it; if loading
                                // throws, the inner catch leaves the empty message in place.
                                message = MapiMessage.FromMailMessage(Aspose.Email.MailMessage.Load(filePath));
                            }
                            else if (Path.GetExtension(path.ToLower()) == CommonMethods.GetValueFromKey(37918))
                            {
                                message = ReadOlmItem(filePath);
                            }
                            else
                            {
                                // Every other extension is parsed as a metadata file, and a null
                                // root from the parser skips all conversion. All three item
                                // objects are filled in parallel because the item-kind node may
                                // sit anywhere among the nodes. Which one is kept is known only
                                // once the loop has finished.
                                MetaParentNode rootNode = ParseMetadataFile(filePath);
                                MapiCalendar calendar = new MapiCalendar();
                                MapiTask task = new MapiTask();
                                MapiContact contact = new MapiContact();
                                // Invariant culture keeps the ParseExact calls for start, end and
                                // birthday independent of machine regional settings, unlike
                                // NormalizeDate, which parses under the current culture.
                                CultureInfo culture = CultureInfo.InvariantCulture;
                                if (rootNode != null)
                                {
                                    string timeZoneId = _util.GetMetaValue(rootNode.Metadata, CommonMethods.GetValueFromKey(36936));

                                    try
                                    {
                                        // Any failure to map or look up the zone id is swallowed,
                                        // so an unknown or missing zone never stops the item from
                                        // converting. When found, the zone's display name is
                                        // printed to the console.
                                        timeZoneId = _util.GetLocalTimeZoneId(timeZoneId);
                                        Console.WriteLine(TimeZoneInfo.FindSystemTimeZoneById(timeZoneId).DisplayName);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    // Each node is tested against every key in turn, so one node
                                    // can feed several objects and a key may be handled by more
                                    // than one block below.
                                    foreach (MetaRootNode node in rootNode.Metadata)
                                    {
                                        // The item-kind value sets which object is saved after the
                                        // loop. One keyed value selects the contact branch and
                                        // another selects the calendar branch. Any other value
                                        // selects the key that falls through to the task branch.
                                        if (node.key == CommonMethods.GetValueFromKey(36956))
                                        {
                                            string itemKind = node.value;
                                            if (itemKind == CommonMethods.GetValueFromKey(36968))
                                            {
                                                itemType = CommonMethods.GetValueFromKey(10492);
                                            }
                                            else if (itemKind == CommonMethods.GetValueFromKey(25718))
                                            {
                                                itemType = CommonMethods.GetValueFromKey(10510);
                                            }
                                            else
                                            {
                                                itemType = CommonMethods.GetValueFromKey(10594);
                                            }
                                        }

                                        if (node.key == CommonMethods.GetValueFromKey(36974))
                                        {
                                            // Start text is stripped of four keyed substrings.
                                            // When it contains the keyed marker, it is split on
                                            // 'T' into a date part and a time part, which are
                                            // reformatted and rejoined around the keyed separator
                                            // just removed. Example: a time part "143015" keeps
                                            // its first six characters, and FormatTime reduces it
                                            // to "14" and "30" joined by another keyed separator.
                                            // A time part shorter than six characters is rejoined
                                            // unchanged.
                                            startValue = node.value;
                                            startValue = startValue.Replace(CommonMethods.GetValueFromKey(21778), "");
                                            startValue = startValue.Replace(CommonMethods.GetValueFromKey(11566), "");
                                            startValue = startValue.Replace(CommonMethods.GetValueFromKey(11560), "");
                                            startValue = startValue.Replace(CommonMethods.GetValueFromKey(18492), "");
                                            if (startValue.Contains(CommonMethods.GetValueFromKey(27998)))
                                            {
                                                string datePart = startValue.Split(new char[] { 'T' })[0];

                                                try
                                                {

                                                    // NormalizeDate already returns its input when it
                                                    // cannot parse it; this catch keeps the raw date
                                                    // part if the call throws for any other reason.
                                                    datePart = NormalizeDate(datePart);
                                                }
                                                catch
                                                {
                                                }

                                                string timePart = startValue.Split(new char[] { 'T' })[1];
                                                if (timePart.Length >= 6)
                                                {
                                                    timePart = timePart.Substring(0, 6);
                                                    timePart = FormatTime(timePart);
                                                }
                                                startValue = datePart + CommonMethods.GetValueFromKey(18492) + timePart;
                                            }
                                            try
                                            {
                                                // IsNumeric strips both keyed separators before
                                                // testing, so the rejoined text still counts as
                                                // numeric, while ParseExact receives it with the
                                                // separators intact. A length above eight picks the
                                                // longer format key; eight or fewer picks the format
                                                // key shared with NormalizeDate and the birthday.
                                                // Example: a twelve-character value takes the first
                                                // pair of assignments, an eight-character one the
                                                // second.
                                                if (IsNumeric(startValue))
                                                {
                                                    if (startValue.Length > 8)
                                                    {
                                                        // ParseExact yields an Unspecified kind, which
                                                        // ToLocalTime treats as UTC, so the stored start is
                                                        // the parsed clock time shifted into the machine's
                                                        // local zone. Calendar start and task start always
                                                        // receive the same value.
                                                        calendar.StartDate = DateTime.ParseExact(startValue, CommonMethods.GetValueFromKey(36996), culture).ToLocalTime();

                                                        task.StartDate = DateTime.ParseExact(startValue, CommonMethods.GetValueFromKey(36996), culture).ToLocalTime();
                                                    }
                                                    else
                                                    {
                                                        calendar.StartDate = DateTime.ParseExact(startValue, CommonMethods.GetValueFromKey(37028), culture).ToLocalTime();

                                                        task.StartDate = DateTime.ParseExact(startValue, CommonMethods.GetValueFromKey(37028), culture).ToLocalTime();
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        if (node.key == CommonMethods.GetValueFromKey(37048))
                                        {
                                            // End text goes through the same cleanup, split,
                                            // reassembly and format choice as the start. The
                                            // parsed result becomes both the calendar end and the
                                            // task due date, shifted from UTC to local time in the
                                            // same way. Text that fails to parse leaves both unset
                                            // by this node without affecting other nodes.
                                            endValue = node.value;
                                            endValue = endValue.Replace(CommonMethods.GetValueFromKey(21778), "");
                                            endValue = endValue.Replace(CommonMethods.GetValueFromKey(11566), "");
                                            endValue = endValue.Replace(CommonMethods.GetValueFromKey(11560), "");
                                            endValue = endValue.Replace(CommonMethods.GetValueFromKey(18492), "");
                                            if (endValue.Contains(CommonMethods.GetValueFromKey(27998)))
                                            {
                                                string endDatePart = endValue.Split(new char[] { 'T' })[0];

                                                try
                                                {

                                                    endDatePart = NormalizeDate(endDatePart);
                                                }
                                                catch
                                                {
                                                }

                                                string endTimePart = endValue.Split(new char[] { 'T' })[1];
                                                if (endTimePart.Length >= 6)
                                                {
                                                    endTimePart = endTimePart.Substring(0, 6);
                                                    endTimePart = FormatTime(endTimePart);
                                                }
                                                endValue = endDatePart + CommonMethods.GetValueFromKey(18492) + endTimePart;
                                            }
                                            try
                                            {
                                                if (IsNumeric(endValue))
                                                {
                                                    if (endValue.Length > 8)
                                                    {
                                                        calendar.EndDate = DateTime.ParseExact(endValue, CommonMethods.GetValueFromKey(36996), culture).ToLocalTime();

                                                        task.DueDate = DateTime.ParseExact(endValue, CommonMethods.GetValueFromKey(36996), culture).ToLocalTime();
                                                    }
                                                    else
                                                    {
                                                        calendar.EndDate = DateTime.ParseExact(endValue, CommonMethods.GetValueFromKey(37028), culture).ToLocalTime();

                                                        task.DueDate = DateTime.ParseExact(endValue, CommonMethods.GetValueFromKey(37028), culture).ToLocalTime();
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37066))
                                        {
                                            // A one-character body is treated as empty. The
                                            // cleared value is also written back into the node, so
                                            // the parsed metadata tree itself is changed.
                                            if (node.value.Length == 1)
                                            {
                                                node.value = "";
                                            }
                                            plainBody = node.value;

                                            // The same body goes to all three objects because
                                            // which one is kept is decided only after the loop.
                                            // Each body node is applied as it is met, in metadata
                                            // order.
                                            calendar.SetBodyContent(plainBody, Aspose.Email.Mapi.BodyContentType.PlainText);
                                            task.SetBodyContent(plainBody, Aspose.Email.Mapi.BodyContentType.PlainText);
                                            contact.SetBodyContent(plainBody, Aspose.Email.Mapi.BodyContentType.PlainText);
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37078))
                                        {
                                            // Same one-character rule as the plain body, applied
                                            // to the HTML body and written back into the node.
                                            if (node.value.Length == 1)
                                            {
                                                node.value = "";
                                            }
                                            htmlBody = node.value;

                                            calendar.SetBodyContent(htmlBody, Aspose.Email.Mapi.BodyContentType.Html);
                                            task.SetBodyContent(htmlBody, Aspose.Email.Mapi.BodyContentType.Html);
                                            contact.SetBodyContent(htmlBody, Aspose.Email.Mapi.BodyContentType.Html);
                                        }
                                        // A second plain-body key, applied to all three objects
                                        // without the one-character check used by the first.
                                        if (node.key == CommonMethods.GetValueFromKey(10556))
                                        {
                                            plainBody = node.value;

                                            calendar.SetBodyContent(plainBody, Aspose.Email.Mapi.BodyContentType.PlainText);
                                            task.SetBodyContent(plainBody, Aspose.Email.Mapi.BodyContentType.PlainText);
                                            contact.SetBodyContent(plainBody, Aspose.Email.Mapi.BodyContentType.PlainText);
                                        }
                                        // A second HTML key, applied without the one-character
                                        // check. The same key is read again further down for the
                                        // contact alone.
                                        if (node.key == CommonMethods.GetValueFromKey(37092))
                                        {
                                            htmlBody = node.value;

                                            calendar.SetBodyContent(htmlBody, Aspose.Email.Mapi.BodyContentType.Html);
                                            task.SetBodyContent(htmlBody, Aspose.Email.Mapi.BodyContentType.Html);
                                            contact.SetBodyContent(htmlBody, Aspose.Email.Mapi.BodyContentType.Html);
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37126))
                                        {
                                            location = node.value;

                                            calendar.Location = location;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37146))
                                        {
                                            busyStatus = node.value;

                                            // Four keyed values map to Busy, Free, OutOfOffice and
                                            // Tentative; any other text also becomes Free.
                                            try
                                            {
                                                if (busyStatus == CommonMethods.GetValueFromKey(37162))
                                                {
                                                    calendar.BusyStatus = MapiCalendarBusyStatus.Busy;
                                                }
                                                else if (busyStatus == CommonMethods.GetValueFromKey(37174))
                                                {
                                                    calendar.BusyStatus = MapiCalendarBusyStatus.Free;
                                                }
                                                else if (busyStatus == CommonMethods.GetValueFromKey(37186))
                                                {
                                                    calendar.BusyStatus = MapiCalendarBusyStatus.OutOfOffice;
                                                }
                                                else if (busyStatus == CommonMethods.GetValueFromKey(37212))
                                                {
                                                    calendar.BusyStatus = MapiCalendarBusyStatus.Tentative;
                                                }
                                                else
                                                {
                                                    calendar.BusyStatus = MapiCalendarBusyStatus.Free;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37234))
                                        {
                                            company = node.value;
                                            contact.ProfessionalInfo.CompanyName = company;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37252))
                                        {
                                            birthday = node.value;
                                            // Birthday receives the same keyed substring cleanup
                                            // as start and end. It keeps only the part before 'T'
                                            // when the marker is present.
                                            birthday = birthday.Replace(CommonMethods.GetValueFromKey(21778), "");
                                            birthday = birthday.Replace(CommonMethods.GetValueFromKey(11566), "");
                                            birthday = birthday.Replace(CommonMethods.GetValueFromKey(11560), "");
                                            birthday = birthday.Replace(CommonMethods.GetValueFromKey(18492), "");
                                            if (birthday.Contains(CommonMethods.GetValueFromKey(27998)))
                                            {
                                                birthday = birthday.Split(new char[] { 'T' })[0];
                                            }
                                            try
                                            {
                                                // Cut to the first eight characters before parsing.
                                                // Example: a twenty-character date-time string
                                                // reaches ParseExact as its first eight characters.
                                                // Unlike start and end, it is not passed through
                                                // ToLocalTime.
                                                if (birthday.Length > 8)
                                                {
                                                    birthday = birthday.Substring(0, 8);
                                                }
                                                // An empty result leaves the birthday unset; a value
                                                // that does not match the keyed format is dropped by
                                                // the catch.
                                                if (!string.IsNullOrEmpty(birthday))
                                                {
                                                    contact.Events.Birthday = DateTime.ParseExact(birthday, CommonMethods.GetValueFromKey(37028), culture);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37272))
                                        {
                                            middleName = node.value;
                                            contact.NameInfo.MiddleName = middleName;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37296))
                                        {
                                            givenName = node.value;
                                            contact.NameInfo.GivenName = givenName;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37318))
                                        {
                                            homeCity = node.value;
                                            contact.PhysicalAddresses.HomeAddress.City = homeCity;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37338))
                                        {
                                            homeCountry = node.value;
                                            contact.PhysicalAddresses.HomeAddress.Country = homeCountry;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37364))
                                        {
                                            homePostalCode = node.value;
                                            contact.PhysicalAddresses.HomeAddress.PostalCode = homePostalCode;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37396))
                                        {
                                            homeState = node.value;
                                            contact.PhysicalAddresses.HomeAddress.StateOrProvince = homeState;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37418))
                                        {
                                            homeStreet = node.value;
                                            contact.PhysicalAddresses.HomeAddress.Street = homeStreet;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37442))
                                        {
                                            homePage = node.value;
                                            // The keyed pattern is removed before storing. The
                                            // same removal applies to the job title and to the
                                            // city, country and state of the other and work
                                            // addresses. Home address parts, all postal codes and
                                            // all streets are stored as read.
                                            homePage = Regex.Replace(homePage, CommonMethods.GetValueFromKey(37460), "");
                                            contact.PersonalInfo.PersonalHomePage = homePage;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37474))
                                        {
                                            jobTitle = node.value;
                                            jobTitle = Regex.Replace(jobTitle, CommonMethods.GetValueFromKey(37460), "");
                                            contact.ProfessionalInfo.Title = jobTitle;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37494))
                                        {
                                            surname = node.value;
                                            contact.NameInfo.Surname = surname;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37514))
                                        {
                                            mobilePhone = node.value;
                                            contact.Telephones.MobileTelephoneNumber = mobilePhone;
                                        }
                                        // Same key as the HTML body handler above, so the contact
                                        // receives this value a second time; here a null or empty
                                        // value is skipped.
                                        if (node.key == CommonMethods.GetValueFromKey(37092))
                                        {
                                            contactHtml = node.value;
                                            if (!string.IsNullOrEmpty(contactHtml))
                                            {
                                                contact.SetBodyContent(contactHtml, Aspose.Email.Mapi.BodyContentType.Html);
                                            }
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37540))
                                        {
                                            otherCity = node.value;
                                            otherCity = Regex.Replace(otherCity, CommonMethods.GetValueFromKey(37460), "");
                                            contact.PhysicalAddresses.OtherAddress.City = otherCity;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37562))
                                        {
                                            otherCountry = node.value;
                                            otherCountry = Regex.Replace(otherCountry, CommonMethods.GetValueFromKey(37460), "");
                                            contact.PhysicalAddresses.OtherAddress.Country = otherCountry;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37590))
                                        {
                                            otherPostalCode = node.value;
                                            contact.PhysicalAddresses.OtherAddress.PostalCode = otherPostalCode;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37624))
                                        {
                                            otherState = node.value;
                                            otherState = Regex.Replace(otherState, CommonMethods.GetValueFromKey(37460), "");
                                            contact.PhysicalAddresses.OtherAddress.StateOrProvince = otherState;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37648))
                                        {
                                            otherStreet = node.value;
                                            contact.PhysicalAddresses.OtherAddress.Street = otherStreet;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37674))
                                        {
                                            workCity = node.value;
                                            workCity = Regex.Replace(workCity, CommonMethods.GetValueFromKey(37460), "");
                                            contact.PhysicalAddresses.WorkAddress.City = workCity;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37694))
                                        {
                                            workCountry = node.value;
                                            workCountry = Regex.Replace(workCountry, CommonMethods.GetValueFromKey(37460), "");
                                            contact.PhysicalAddresses.WorkAddress.Country = workCountry;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37720))
                                        {
                                            workPostalCode = node.value;
                                            contact.PhysicalAddresses.WorkAddress.PostalCode = workPostalCode;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37752))
                                        {
                                            workState = node.value;
                                            workState = Regex.Replace(workState, CommonMethods.GetValueFromKey(37460), "");
                                            contact.PhysicalAddresses.WorkAddress.StateOrProvince = workState;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37774))
                                        {
                                            workStreet = node.value;
                                            contact.PhysicalAddresses.WorkAddress.Street = workStreet;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37798))
                                        {
                                            displayName = node.value;

                                            contact.NameInfo.DisplayName = displayName;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37814))
                                        {
                                            email = node.value;
                                            contact.ElectronicAddresses.Email1 = email;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37852))
                                        {
                                            subject = node.value;

                                            // Subject goes to all three objects, since the kept
                                            // one is chosen only after the loop.
                                            contact.Subject = subject;
                                            calendar.Subject = subject;
                                            task.Subject = subject;
                                        }
                                        if (node.key == CommonMethods.GetValueFromKey(37870))
                                        {
                                            string timestamp = node.value;
                                            // The timestamp is read as whole seconds from the Unix
                                            // epoch; text that is not a valid long leaves the
                                            // call-time default. Example: "86400" gives 1970-01-02
                                            // 00:00 UTC.
                                            if (long.TryParse(timestamp, out long seconds))
                                            {
                                                deliveryTime = UnixTimeToDateTime(seconds);
                                            }
                                        }
                                    }
                                    // The chosen object is written to a temp MSG file and reloaded
                                    // with MapiMessage.FromFile, turning it into a plain
                                    // MapiMessage. All three branches use the same keyed file name
                                    // under GetTempPath and delete the file after loading. If save
                                    // or load throws, the delete does not run, and the message is
                                    // returned as it stood through the catch.
                                    if (itemType == CommonMethods.GetValueFromKey(10492))
                                    {
                                        string contactFile = GetTempPath() + CommonMethods.GetValueFromKey(37882);

                                        contact.Save(contactFile, ContactSaveFormat.Msg);
                                        message = MapiMessage.FromFile(contactFile);
                                        // Sender name is the display-name node's value, or empty
                                        // when none was found.
                                        message.SenderName = displayName;
                                        message.DeliveryTime = deliveryTime;
                                        File.Delete(contactFile);
                                    }
                                    else if (itemType == CommonMethods.GetValueFromKey(10510))
                                    {
                                        string calendarFile = GetTempPath() + CommonMethods.GetValueFromKey(37882);

                                        try
                                        {
                                            // The display name is added both as a To recipient and
                                            // as an attendee; with no display-name node, both
                                            // receive empty strings. Any rejection by the library
                                            // is ignored so the calendar is still saved.
                                            calendar.Recipients.Add(displayName, displayName, MapiRecipientType.MAPI_TO);
                                            calendar.Attendees.AppointmentRecipients.Add(displayName, displayName, MapiRecipientType.MAPI_TO);
                                        }
                                        catch
                                        {
                                        }

                                        calendar.Save(calendarFile, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                                        message = MapiMessage.FromFile(calendarFile);
                                        message.SenderName = displayName;
                                        message.DeliveryTime = deliveryTime;
                                        File.Delete(calendarFile);
                                    }
                                    else
                                    {
                                        string taskFile = GetTempPath() + CommonMethods.GetValueFromKey(37882);

                                        // Reached for every item kind other than the two checked
                                        // above, including kinds that matched no keyed value in
                                        // the loop.
                                        task.Save(taskFile, TaskSaveFormat.Msg);
                                        message = MapiMessage.FromFile(taskFile);
                                        message.SenderName = displayName;
                                        message.DeliveryTime = deliveryTime;
                                        File.Delete(taskFile);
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
            return message;
        }
        /// <summary>
        /// Converts seconds since 1970-01-01 00:00 UTC into a UTC-kind DateTime with no local
        /// shift. Example: 3600 gives 01:00 UTC on that day, and negative values give earlier
        /// times. Values outside the DateTime range make AddSeconds throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DateTime UnixTimeToDateTime(long seconds)
        {
            System.DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return dateTime.AddSeconds(seconds);
        }
        /// <summary>
        /// Round-trips a date string through the keyed format: parsed under the current culture,
        /// then written back with the same format. A string that parses comes back in that format's
        /// form. One that does not parse, including an empty string or null, is returned unchanged.
        /// </summary>
        public string NormalizeDate(string value)
        {
            DateTime dateTime;
            // The default value only satisfies definite assignment; it is never returned, because
            // the failure path returns the input instead.
            dateTime = default(DateTime);

            try
            {
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;

                dateTime = DateTime.ParseExact(value, CommonMethods.GetValueFromKey(37028), culture);
            }
            catch
            {
                return value;
            }
            return dateTime.ToString(CommonMethods.GetValueFromKey(37028));
        }
        /// <summary>
        /// Keeps the first four characters as hours and minutes joined by a keyed separator,
        /// dropping anything after them, such as seconds. Example: "143015" gives "14", the
        /// separator, then "30". Input shorter than four characters yields an empty string, and a
        /// null input hits the catch and also yields an empty string.
        /// </summary>
        public string FormatTime(string value)
        {
            string result = "";
            try
            {
                string minutes = "";
                if (value.Length >= 4)
                {
                    string hours = value.Substring(0, 2);
                    minutes = value.Substring(2, 2);
                    result = hours + CommonMethods.GetValueFromKey(7006) + minutes;
                }
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Removes a folder tree depth-first: files are deleted, each subfolder is handled by a
        /// recursive call, and the emptied folder is deleted last. Each call resets only its own
        /// folder's attributes to Normal; file attributes are left as they are. Any failure
        /// propagates to the caller.
        /// </summary>
        public void DeleteDirectory(DirectoryInfo directory)
        {
            directory.Attributes = FileAttributes.Normal;
            foreach (FileInfo fileInfo in directory.GetFiles())
            {
                fileInfo.Delete();
            }
            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                DeleteDirectory(subDirectory);
            }
            directory.Delete(true);
        }
        /// <summary>
        /// Collects the archive indexes of entries with a non-null file name and extracts just
        /// those into a keyed subfolder of the temp path. CreateDirectory does nothing when the
        /// folder exists, so repeated calls add to the same folder. An empty selection makes no
        /// extraction call, and extraction errors are ignored.
        /// </summary>
        public void ExtractSelectedEntries(List<xFileInfo> files)
        {
            string targetFolder = GetTempPath() + CommonMethods.GetValueFromKey(11740);
            Directory.CreateDirectory(targetFolder);
            List<int> indexes = new List<int>();
            foreach (xFileInfo xFileInfo in files)
            {
                if (xFileInfo.entry.FileName != null)
                {
                    indexes.Add(xFileInfo.entry.Index);
                }
            }
            try
            {
                if (indexes.Count > 0)
                {
                    // All chosen indexes go through one ExtractFiles call, in the order the
                    // entries were listed.
                    int[] access = indexes.ToArray();
                    GetZipFile().ExtractFiles(targetFolder, access);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same flow as ExtractSelectedEntries but for archive entries given directly. Both write
        /// to the same keyed temp subfolder, so their output lands together.
        /// </summary>
        public void ExtractArchiveFiles(List<ArchiveFileInfo> files)
        {
            string targetFolder = GetTempPath() + CommonMethods.GetValueFromKey(11740);
            Directory.CreateDirectory(targetFolder);
            List<int> indexes = new List<int>();
            foreach (ArchiveFileInfo archiveFileInfo in files)
            {
                if (archiveFileInfo.FileName != null)
                {
                    indexes.Add(archiveFileInfo.Index);
                }
            }
            try
            {
                if (indexes.Count > 0)
                {
                    int[] access = indexes.ToArray();
                    GetZipFile().ExtractFiles(targetFolder, access);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Folds the GUID's sixteen bytes into one unsigned 32-bit value by XOR of its four 4-byte
        /// words, read in the machine's byte order, then formats it with a keyed format string.
        /// Example: words 0x00000001, 0x00000002, 0x00000004 and 0x00000008 give 0x0000000F. The
        /// result carries 32 bits rather than the GUID's 128.
        /// </summary>
        public string GenerateUniqueId()
        {
            byte[] bytes = Guid.NewGuid().ToByteArray();
            uint hash = BitConverter.ToUInt32(bytes, 0) ^ BitConverter.ToUInt32(bytes, 4) ^ BitConverter.ToUInt32(bytes, 8) ^ BitConverter.ToUInt32(bytes, 12);
            return hash.ToString(CommonMethods.GetValueFromKey(11554));
        }

        /// <summary>
        /// Removes the two keyed separators used by the date-time reassembly and by FormatTime,
        /// then reports whether the rest parses as a float under the current culture; the parsed
        /// number is discarded. A null argument throws from Replace instead of returning false.
        /// </summary>
        public static bool IsNumeric(string value)
        {
            value = value.Replace(CommonMethods.GetValueFromKey(18492), "");
            value = value.Replace(CommonMethods.GetValueFromKey(7006), "");
            return float.TryParse(value, out float number);
        }
    }
}
