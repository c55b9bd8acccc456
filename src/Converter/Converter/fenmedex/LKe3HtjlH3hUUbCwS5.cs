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
        public MapiMessage ConvertToMapiMessage(string e, out string o)
        {
            string itemClass = "IPM.Contact";
            string endValue;
            string startValue;
            string textBody;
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
            string senderName = "";
            o = "";
            string subject;
            string middleName;
            string email;
            DateTime deliveryTime = DateTime.Now;
            MapiMessage result = new MapiMessage();
            if (e != null)
            {
                try
                {
                    string filePath = e;
                    if (File.Exists(filePath))
                    {
                        try
                        {
                            if (Path.GetExtension(e.ToLower()) != ".msg")
                            {
                                if (Path.GetExtension(e.ToLower()) == ".eml" || Path.GetExtension(e.ToLower()) == ".html")
                                {
                                    result = MapiMessage.FromMailMessage(MailMessage.Load(filePath));
                                }
                                else
                                {
                                    MetaParentNode metadata = LoadMetadata(filePath);
                                    SetCalendar(new MapiCalendar());
                                    SetTask(new MapiTask());
                                    SetContact(new MapiContact());
                                    System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
                                    if (metadata != null)
                                    {
                                        foreach (MetaRootNode node in metadata.Metadata)
                                        {
                                            if (node.key == "Ics:Component")
                                            {
                                                string component = node.value;
                                                if (component == "Vevent")
                                                {
                                                    itemClass = "IPM.Contact";
                                                }
                                                else if (component == "Vtodo")
                                                {
                                                    itemClass = "IPM.Appointment";
                                                }
                                                else
                                                {
                                                    itemClass = "IPM.Task";
                                                }
                                            }
                                            if (node.key == "Ics:StartDate")
                                            {
                                                startValue = node.value;
                                                startValue = startValue.Replace("dtstart:", "");
                                                startValue = startValue.Replace("DTSTART;VALUE=DATE:", "");
                                                startValue = startValue.Replace("DTSTART:", "");
                                                startValue = startValue.Replace("DTSTART;TZID=", "");
                                                if (startValue.Contains("T"))
                                                {
                                                    string datePart = startValue.Split(new char[] { 'T' })[0];
                                                    try
                                                    {
                                                        datePart = FormatDatePart(datePart);
                                                    }
                                                    catch
                                                    {

                                                    }
                                                    string timePart = startValue.Split(new char[] { 'T' })[1];
                                                    if (timePart.Length >= 6)
                                                    {
                                                        timePart = timePart.Substring(0, 6);
                                                        timePart = FormatTimePart(timePart);
                                                    }
                                                    startValue = datePart + "DTSTART;TZID=" + timePart;
                                                }
                                                try
                                                {
                                                    if (IsValidDate(startValue))
                                                    {
                                                        if (startValue.Length > 8)
                                                        {
                                                            GetCalendar().StartDate = System.DateTime.ParseExact(startValue, "yyyy-MM-dd-HHmmss", culture);
                                                            GetTask().StartDate = System.DateTime.ParseExact(startValue, "yyyy-MM-dd-HHmmss", culture);
                                                        }
                                                        else
                                                        {
                                                            GetCalendar().StartDate = System.DateTime.ParseExact(startValue, "yyyy-MM-dd", culture);
                                                            GetTask().StartDate = System.DateTime.ParseExact(startValue, "yyyy-MM-dd", culture);
                                                        }
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                            }

                                            if (node.key == "Ics:EndDate")
                                            {
                                                endValue = node.value;
                                                endValue = endValue.Replace("dtstart:", "");
                                                endValue = endValue.Replace("DTSTART;VALUE=DATE:", "");
                                                endValue = endValue.Replace("DTSTART:", "");
                                                endValue = endValue.Replace("DTSTART;TZID=", "");
                                                if (endValue.Contains("T"))
                                                {
                                                    string datePart = endValue.Split(new char[] { 'T' })[0];
                                                    try
                                                    {
                                                        datePart = FormatDatePart(datePart);
                                                    }
                                                    catch
                                                    {

                                                    }
                                                    string timePart = endValue.Split(new char[] { 'T' })[1];
                                                    if (timePart.Length >= 6)
                                                    {
                                                        timePart = timePart.Substring(0, 6);
                                                        timePart = FormatTimePart(timePart);
                                                    }
                                                    endValue = datePart + "DTSTART;TZID=" + timePart;
                                                }
                                                try
                                                {
                                                    if (IsValidDate(endValue))
                                                    {
                                                        if (endValue.Length > 8)
                                                        {
                                                            GetCalendar().EndDate = System.DateTime.ParseExact(endValue, "yyyy-MM-dd-HHmmss", culture);
                                                            GetTask().DueDate = System.DateTime.ParseExact(endValue, "yyyy-MM-dd-HHmmss", culture);
                                                        }
                                                        else
                                                        {
                                                            GetCalendar().EndDate = System.DateTime.ParseExact(endValue, "yyyy-MM-dd", culture);
                                                            GetTask().DueDate = System.DateTime.ParseExact(endValue, "yyyy-MM-dd", culture);
                                                        }
                                                    }
                                                }
                                                catch
                                                {

                                                }

                                            }
                                            if (node.key == "Ics:Description")
                                            {
                                                if (node.value.Length == 1)
                                                {
                                                    node.value = "";
                                                }
                                                textBody = node.value;
                                                GetCalendar().SetBodyContent(textBody, BodyContentType.PlainText);
                                                GetTask().SetBodyContent(textBody, BodyContentType.PlainText);
                                                GetContact().SetBodyContent(textBody, BodyContentType.PlainText);
                                            }

                                            if (node.key == "Ics:HTMLDescription")
                                            {
                                                if (node.value.Length == 1)
                                                {
                                                    node.value = "";
                                                }
                                                htmlBody = node.value;
                                                GetCalendar().SetBodyContent(htmlBody, BodyContentType.Html);
                                                GetTask().SetBodyContent(htmlBody, BodyContentType.Html);
                                                GetContact().SetBodyContent(htmlBody, BodyContentType.Html);
                                            }

                                            if (node.key == "Body")
                                            {
                                                textBody = node.value;
                                                GetCalendar().SetBodyContent(textBody, BodyContentType.PlainText);
                                                GetTask().SetBodyContent(textBody, BodyContentType.PlainText);
                                                GetContact().SetBodyContent(textBody, BodyContentType.PlainText);
                                            }

                                            if (node.key == "HTMLBody")
                                            {
                                                htmlBody = node.value;
                                                GetCalendar().SetBodyContent(htmlBody, BodyContentType.Html);
                                                GetTask().SetBodyContent(htmlBody, BodyContentType.Html);
                                                GetContact().SetBodyContent(htmlBody, BodyContentType.Html);
                                            }
                                            if (node.key == "Ics:Location")
                                            {
                                                location = node.value;
                                                GetCalendar().Location = location;
                                            }
                                            if (node.key == "Ics:BusyStatus")
                                            {
                                                busyStatus = node.value;
                                                try
                                                {
                                                    if (busyStatus == "busy")
                                                    {
                                                        GetCalendar().BusyStatus = MapiCalendarBusyStatus.Busy;
                                                    }
                                                    else if (busyStatus == "free")
                                                    {
                                                        GetCalendar().BusyStatus = MapiCalendarBusyStatus.Free;
                                                    }
                                                    else if (busyStatus == "oof")
                                                    {
                                                        GetCalendar().BusyStatus = MapiCalendarBusyStatus.OutOfOffice;
                                                    }
                                                    else if (busyStatus == "unknown")
                                                    {
                                                        GetCalendar().BusyStatus = MapiCalendarBusyStatus.Tentative;
                                                    }
                                                    else
                                                    {
                                                        GetCalendar().BusyStatus = MapiCalendarBusyStatus.Free;
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                            }

                                            if (node.key == "Contact:Company")
                                            {
                                                company = node.value;
                                                GetContact().ProfessionalInfo.CompanyName = company;
                                            }

                                            if (node.key == "Contact:Birthday")
                                            {
                                                birthday = node.value;
                                                birthday = birthday.Replace("dtstart:", "");
                                                birthday = birthday.Replace("DTSTART;VALUE=DATE:", "");
                                                birthday = birthday.Replace("DTSTART:", "");
                                                birthday = birthday.Replace("DTSTART;TZID=", "");
                                                if (birthday.Contains("T"))
                                                {
                                                    birthday = birthday.Split(new char[] { 'T' })[0];
                                                }
                                                try
                                                {
                                                    if (birthday.Length > 8)
                                                    {
                                                        birthday = birthday.Substring(0, 8);
                                                    }
                                                    if (!string.IsNullOrEmpty(birthday))
                                                    {
                                                        GetContact().Events.Birthday = System.DateTime.ParseExact(birthday, "yyyy-MM-dd", culture);
                                                    }
                                                }
                                                catch
                                                {

                                                }
                                            }
                                            if (node.key == "Contact:UIDescription")
                                            {
                                                middleName = node.value;
                                                GetContact().NameInfo.MiddleName = middleName;
                                            }

                                            if (node.key == "Contact:FileAs")
                                            {
                                                givenName = node.value;
                                                GetContact().NameInfo.GivenName = givenName;
                                            }

                                            if (node.key == "Contact:OtherCity")
                                            {
                                                homeCity = node.value;
                                                GetContact().PhysicalAddresses.HomeAddress.City = homeCity;
                                            }

                                            if (node.key == "Contact:OtherCity")
                                            {
                                                homeCountry = node.value;
                                                GetContact().PhysicalAddresses.HomeAddress.Country = homeCountry;
                                            }

                                            if (node.key == "Contact:OtherCountry")
                                            {
                                                homePostalCode = node.value;
                                                GetContact().PhysicalAddresses.HomeAddress.PostalCode = homePostalCode;
                                            }

                                            if (node.key == "Contact:OtherPostalCode")
                                            {
                                                homeState = node.value;
                                                GetContact().PhysicalAddresses.HomeAddress.StateOrProvince = homeState;
                                            }

                                            if (node.key == "Contact:OtherPostalCode")
                                            {
                                                homeStreet = node.value;
                                                GetContact().PhysicalAddresses.HomeAddress.Street = homeStreet;
                                            }

                                            if (node.key == "Contact:WebPage")
                                            {
                                                homePage = node.value;
                                                homePage = Regex.Replace(homePage, @"\s+", "");
                                                GetContact().PersonalInfo.PersonalHomePage = homePage;
                                            }

                                            if (node.key == "Contact:JobTitle")
                                            {
                                                jobTitle = node.value;
                                                jobTitle = Regex.Replace(jobTitle, @"\s+", "");
                                                GetContact().ProfessionalInfo.Title = jobTitle;
                                            }

                                            if (node.key == "Contact:LastName")
                                            {
                                                surname = node.value;
                                                GetContact().NameInfo.Surname = surname;
                                            }

                                            if (node.key == "Contact:MobilePhoneNumber")
                                            {
                                                mobilePhone = node.value;
                                                GetContact().Telephones.MobileTelephoneNumber = mobilePhone;
                                            }

                                            if (node.key == "HTMLBody")
                                            {
                                                contactBody = node.value;
                                                if (!string.IsNullOrEmpty(contactBody))
                                                {
                                                    GetContact().SetBodyContent(contactBody, BodyContentType.Html);
                                                }
                                            }

                                            if (node.key == "Body")
                                            {
                                                contactBody = node.value;
                                                if (!string.IsNullOrEmpty(contactBody))
                                                {
                                                    GetContact().SetBodyContent(contactBody, BodyContentType.PlainText);
                                                }
                                            }

                                            if (node.key == "Contact:OtherCity")
                                            {
                                                otherCity = node.value;
                                                otherCity = Regex.Replace(otherCity, @"\s+", "");
                                                GetContact().PhysicalAddresses.OtherAddress.City = otherCity;
                                            }

                                            if (node.key == "Contact:OtherCity")
                                            {
                                                otherCountry = node.value;
                                                otherCountry = Regex.Replace(otherCountry, @"\s+", "");
                                                GetContact().PhysicalAddresses.OtherAddress.Country = otherCountry;
                                            }

                                            if (node.key == "Contact:OtherPostalCode")
                                            {
                                                otherPostalCode = node.value;
                                                GetContact().PhysicalAddresses.OtherAddress.PostalCode = otherPostalCode;
                                            }

                                            if (node.key == "Contact:OtherPostalCode")
                                            {
                                                otherState = node.value;
                                                otherState = Regex.Replace(otherState, @"\s+", "");
                                                GetContact().PhysicalAddresses.OtherAddress.StateOrProvince = otherState;
                                            }

                                            if (node.key == "Contact:OtherPostalCode")
                                            {
                                                otherStreet = node.value;
                                                GetContact().PhysicalAddresses.OtherAddress.Street = otherStreet;
                                            }


                                            if (node.key == "Contact:PrimaryCity")
                                            {
                                                workCity = node.value;
                                                workCity = Regex.Replace(workCity, @"\s+", "");
                                                GetContact().PhysicalAddresses.WorkAddress.City = workCity;
                                            }

                                            if (node.key == "Contact:PrimaryCountry")
                                            {
                                                workCountry = node.value;
                                                workCountry = Regex.Replace(workCountry, @"\s+", "");
                                                GetContact().PhysicalAddresses.WorkAddress.Country = workCountry;
                                            }

                                            if (node.key == "Contact:PrimaryPostalCode")
                                            {
                                                workPostalCode = node.value;
                                                GetContact().PhysicalAddresses.WorkAddress.PostalCode = workPostalCode;
                                            }

                                            if (node.key == "Contact:PrimaryState")
                                            {
                                                workState = node.value;
                                                workState = Regex.Replace(workState, @"\s+", "");
                                                GetContact().PhysicalAddresses.WorkAddress.StateOrProvince = workState;
                                            }

                                            if (node.key == "Contact:PrimaryStreet")
                                            {
                                                workStreet = node.value;
                                                GetContact().PhysicalAddresses.WorkAddress.Street = workStreet;
                                            }

                                            if (node.key == "Contact:DisplayName")
                                            {
                                                senderName = node.value;
                                                GetContact().NameInfo.DisplayName = senderName;
                                            }

                                            if (node.key == "Contact:Email1Address")
                                            {
                                                email = node.value;
                                                GetContact().ElectronicAddresses.Email1 = email;
                                            }

                                            if (node.key == "Subject")
                                            {
                                                subject = node.value;
                                                GetContact().Subject = subject;
                                                GetCalendar().Subject = subject;
                                                GetTask().Subject = subject;
                                            }
                                            if (node.key == "DeliveryDate")
                                            {
                                                string deliveryValue = node.value;
                                                deliveryTime = ConvertToDateTime(long.Parse(deliveryValue));
                                            }
                                        }
                                        if (itemClass == "IPM.Contact")
                                        {
                                            string tempFile = GetTempFileBase() + ".msg";
                                            GetContact().Save(tempFile, ContactSaveFormat.Msg);
                                            result = MapiMessage.FromFile(tempFile);
                                            result.SenderName = senderName;
                                            result.SenderEmailAddress = senderName;
                                            result.DeliveryTime = deliveryTime;
                                            File.Delete(tempFile);
                                        }
                                        else if (itemClass == "IPM.Appointment")
                                        {
                                            string tempFile = GetTempFileBase() + ".msg";
                                            try
                                            {
                                                GetCalendar().Recipients.Add(senderName, senderName, MapiRecipientType.MAPI_TO);
                                                GetCalendar().Attendees.AppointmentRecipients.Add(senderName, senderName, MapiRecipientType.MAPI_TO);
                                            }
                                            catch
                                            {

                                            }
                                            GetCalendar().Save(tempFile, AppointmentSaveFormat.Msg);
                                            result = MapiMessage.FromFile(tempFile);
                                            result.SenderName = senderName;
                                            result.SenderEmailAddress = senderName;
                                            result.DeliveryTime = deliveryTime;
                                            result.SetBodyContent(htmlBody, BodyContentType.Html);
                                            File.Delete(tempFile);
                                        }
                                        else
                                        {
                                            string tempFile = GetTempFileBase() + ".msg";
                                            GetTask().Save(tempFile, TaskSaveFormat.Msg);
                                            result = MapiMessage.FromFile(tempFile);
                                            result.SenderName = senderName;
                                            result.SenderEmailAddress = senderName;
                                            result.DeliveryTime = deliveryTime;
                                            result.SetBodyContent(htmlBody, BodyContentType.Html);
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
            return result;
        }
        private string CombinePath(string e, string o)
        {
            if (!string.IsNullOrEmpty(o))
            {
                foreach (string part in o.Split(new char[] { '\\' }))
                {
                    if (!string.IsNullOrEmpty(part))
                    {
                        e = Path.Combine(e, part);
                    }
                }
            }
            return e;
        }
    }
}
