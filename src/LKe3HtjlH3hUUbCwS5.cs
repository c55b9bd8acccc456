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
using Vy4IGYgbIh13MSwhwl;

namespace w9jcwIv3arLutb0jbf
{
    partial class LKe3HtjlH3hUUbCwS5
    {
        public MapiMessage EtFG9Uph1s(ArchiveFileInfo file, string fileName, out string localPath)
        {
            string typeFile = CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10492);//Message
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
            string senderName = "";
            localPath = "";
            DateTime deliveryTime = DateTime.Now;
            MapiMessage mapiMessageContent = new MapiMessage();
            if (fileName != null)
            {
                try
                {
                    string tempPath = PathUtil() + CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(11740);
                    System.IO.Directory.CreateDirectory(tempPath);
                    string path = tempPath + GenerateRandomString() + System.IO.Path.GetExtension(fileName);
                    localPath = path;
                    if (!System.IO.File.Exists(path))
                    {
                        try
                        {
                            FileStream destStreamFolder = new FileStream(path, FileMode.Create);
                            extractor.ExtractFile(file.FileName, destStreamFolder);
                            destStreamFolder.Close();
                        }
                        catch
                        {
                        }
                    }
                    if (System.IO.File.Exists(path))
                    {
                        try
                        {
                            if (System.IO.Path.GetExtension(fileName.ToLower()) == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37918))
                            {
                                
                            } else if (System.IO.Path.GetExtension(fileName.ToLower()) == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(11542) | System.IO.Path.GetExtension(fileName.ToLower()) == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(36922)) //.eml/.mbox
                            {
                                mapiMessageContent = MapiMessage.FromMailMessage(Aspose.Email.MailMessage.Load(path));
                            } 
                            else
                            {
                                MetaParentNode metaParentNodes = MetaObjGet(path);
                                Calendar = new MapiCalendar();
                                Task = new MapiTask();
                                ContactMapi = new MapiContact();
                                CultureInfo culture = CultureInfo.InvariantCulture;
                                if (metaParentNodes != null)
                                {
                                    foreach (MetaRootNode M_data in metaParentNodes.Metadata)
                                    {
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(36956))   // type
                                        {
                                            string typeObj = M_data.value;
                                            if (typeObj == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(36968))
                                            {
                                               typeFile = CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10492);//Message
                                            } else if (typeObj == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(25718))
                                            {
                                               typeFile = CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10510);//Appointment
                                            } else
                                            {
                                               typeFile = CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10594);//Task
                                            }
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(36974))   // AllDay_StartDate /StartDate, StartTime
                                        {
                                            birthday = M_data.value;
                                            birthday = birthday.Replace(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(21778), "");
                                            birthday = birthday.Replace(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(11566), "");
                                            birthday = birthday.Replace(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(11560), "");
                                            birthday = birthday.Replace(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(18492), "");
                                            if (birthday.Contains(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(27998)))
                                            {
                                                string birthDate = birthday.Split('T')[0];
                                                try { birthDate = reformatDate(birthDate); } catch { }
                                                string birthTime = birthday.Split('T')[1];
                                                if (birthTime.Length >= 6)
                                                {
                                                    birthTime = birthTime.Substring(0, 6);
                                                    birthTime = FormatTime(birthTime);
                                                }
                                                birthday = birthDate + CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(18492) + birthTime;
                                            }
                                            try
                                            {
                                                if (isDateTime(birthday))
                                                {
                                                    if (birthday.Length > 8)
                                                    {
                                                        Calendar.StartDate = DateTime.ParseExact(birthday, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(36996), culture);
                                                        Task.StartDate = DateTime.ParseExact(birthday, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(36996), culture);
                                                    }
                                                    else
                                                    {
                                                        Calendar.StartDate = DateTime.ParseExact(birthday, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37028), culture);
                                                        Task.StartDate = DateTime.ParseExact(birthday, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37028), culture);

                                                    }                                                    
                                                }
                                            }
                                            catch
                                            {
                                            }

                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37048))   // AllDay_EndDate
                                        {
                                            operation = M_data.value;
                                            operation = operation.Replace(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(21778), "");
                                            operation = operation.Replace(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(11566), "");
                                            operation = operation.Replace(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(11560), "");
                                            operation = operation.Replace(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(18492), "");
                                            if (operation.Contains(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(27998)))
                                            {
                                                string birthDate = operation.Split('T')[0];
                                                try { birthDate = reformatDate(birthDate); } catch { }
                                                string birthTime = operation.Split('T')[1];
                                                if (birthTime.Length >= 6)
                                                {
                                                    birthTime = birthTime.Substring(0, 6);
                                                    birthTime = FormatTime(birthTime);
                                                }
                                                operation = birthDate + CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(18492) + birthTime;
                                            }
                                            try
                                            {
                                                if (isDateTime(operation))
                                                {
                                                    if (operation.Length > 8)
                                                    {
                                                        Calendar.EndDate = DateTime.ParseExact(operation, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(36996), culture);
                                                        Task.DueDate = DateTime.ParseExact(operation, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(36996), culture);
                                                    }
                                                    else
                                                    {
                                                        Calendar.EndDate = DateTime.ParseExact(operation, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37028), culture);
                                                        Task.DueDate = DateTime.ParseExact(operation, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37028), culture);
                                                    }
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }


                                        //body
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37066))
                                        {
                                            if (M_data.value.Length == 1)
                                            {
                                                M_data.value = "";
                                            }
                                            body = M_data.value;
                                            Calendar.SetBodyContent(body, BodyContentType.PlainText);
                                            Task.SetBodyContent(body, BodyContentType.PlainText);
                                            ContactMapi.SetBodyContent(body, BodyContentType.PlainText);
                                        }
                                        //body_Html
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37078))
                                        {
                                            if (M_data.value.Length == 1)
                                            {
                                                M_data.value = "";
                                            }
                                            bodyHtml = M_data.value;
                                            Calendar.SetBodyContent(bodyHtml, BodyContentType.Html);
                                            Task.SetBodyContent(bodyHtml, BodyContentType.Html);
                                            ContactMapi.SetBodyContent(bodyHtml, BodyContentType.Html);
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10556))   // Body
                                        {
                                            body = M_data.value;
                                            Calendar.SetBodyContent(body, BodyContentType.PlainText);
                                            Task.SetBodyContent(body, BodyContentType.PlainText);
                                            ContactMapi.SetBodyContent(body, BodyContentType.PlainText);
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37092))   // HTML_Body
                                        {
                                            bodyHtml = M_data.value;
                                            Calendar.SetBodyContent(bodyHtml, BodyContentType.Html);
                                            Task.SetBodyContent(bodyHtml, BodyContentType.Html);
                                            ContactMapi.SetBodyContent(bodyHtml, BodyContentType.Html);
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37114))
                                        {
                                            displayTo = M_data.value;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37126))    // location
                                        {
                                            senderEmailAddress = M_data.value;
                                            Calendar.Location = senderEmailAddress;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37146))   // busyStatus
                                        {
                                            busyStatus = M_data.value;
                                            try
                                            {
                                                if (busyStatus == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37162)) //Busy
                                                {
                                                    Calendar.BusyStatus = MapiCalendarBusyStatus.Busy;
                                                }
                                                else if (busyStatus == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37174)) //Free
                                                {
                                                    Calendar.BusyStatus = MapiCalendarBusyStatus.Free;
                                                }
                                                else if (busyStatus == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37186)) //Oof
                                                {
                                                    Calendar.BusyStatus = MapiCalendarBusyStatus.OutOfOffice;
                                                }
                                                else if (busyStatus == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37212)) //Tentative
                                                {
                                                    Calendar.BusyStatus = MapiCalendarBusyStatus.Tentative;
                                                }
                                                else
                                                {
                                                    Calendar.BusyStatus = MapiCalendarBusyStatus.Free;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37234))   // company
                                        {
                                            compan = M_data.value;
                                            ContactMapi.ProfessionalInfo.CompanyName = compan;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37252))    // contact.birthday
                                        {
                                            private_Personalorshared = M_data.value;
                                            private_Personalorshared = private_Personalorshared.Replace(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(21778), "");
                                            private_Personalorshared = private_Personalorshared.Replace(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(11566), "");
                                            private_Personalorshared = private_Personalorshared.Replace(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(11560), "");
                                            private_Personalorshared = private_Personalorshared.Replace(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(18492), "");
                                            if (private_Personalorshared.Contains(CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(27998)))
                                            {
                                                private_Personalorshared = private_Personalorshared.Split('T')[0];
                                            }
                                            try
                                            {
                                                if (private_Personalorshared.Length > 8) private_Personalorshared = private_Personalorshared.Substring(0, 8);
                                                if (!string.IsNullOrEmpty(private_Personalorshared))
                                                {
                                                    ContactMapi.Events.Birthday = DateTime.ParseExact(private_Personalorshared, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37028), culture);
                                                }
                                            }
                                            catch
                                            {

                                            }

                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37272))   // contact.middleName
                                        {
                                            middleName = M_data.value;
                                            ContactMapi.NameInfo.MiddleName = middleName;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37296))   // contact.firstName
                                        {
                                            firstName = M_data.value;
                                            ContactMapi.NameInfo.GivenName = firstName;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37318))     // contact.homeAddress.city
                                        {
                                            homeCity = M_data.value;
                                            ContactMapi.PhysicalAddresses.HomeAddress.City = homeCity;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37338))     // contact.homeAddress.country
                                        {
                                            homeCountry = M_data.value;
                                            ContactMapi.PhysicalAddresses.HomeAddress.Country = homeCountry;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37364))     // contact.homeAddress.postalCode
                                        {
                                            homepost = M_data.value;
                                            ContactMapi.PhysicalAddresses.HomeAddress.PostalCode = homepost;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37396))     // contact.homeAddress.state
                                        {
                                            homeState = M_data.value;
                                            ContactMapi.PhysicalAddresses.HomeAddress.StateOrProvince = homeState;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37418))     // contact.homeAddress.street
                                        {
                                            homeStreet = M_data.value;
                                            ContactMapi.PhysicalAddresses.HomeAddress.Street = homeStreet;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37442))    // contact.linkedIn
                                        {
                                            linkedIn = M_data.value;
                                            linkedIn = Regex.Replace(linkedIn, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37460), "");
                                            ContactMapi.PersonalInfo.PersonalHomePage = linkedIn;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37474))    // contact.occupation
                                        {                                           
                                            operationunit = M_data.value;
                                            operationunit = Regex.Replace(operationunit, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37460), "");
                                            ContactMapi.ProfessionalInfo.Title = operationunit;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37494))   // contact.lastName
                                        {
                                            subject = M_data.value;
                                            ContactMapi.NameInfo.Surname = subject;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37514))   // Contact.mobilePhone
                                        {
                                            totalAttendees = M_data.value;
                                            ContactMapi.Telephones.MobileTelephoneNumber = totalAttendees;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37540))    // contact.otherAddress.city
                                        {
                                            otherCity = M_data.value;
                                            otherCity = Regex.Replace(otherCity, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37460), "");
                                            ContactMapi.PhysicalAddresses.OtherAddress.City = otherCity;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37562))    // contact.otherAddress.country
                                        {
                                            otherCountry = M_data.value;
                                            otherCountry = Regex.Replace(otherCountry, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37460), "");
                                            ContactMapi.PhysicalAddresses.OtherAddress.Country = otherCountry;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37590))    // contact.otherAddress.postalCode
                                        {
                                            otherPost = M_data.value;
                                            ContactMapi.PhysicalAddresses.OtherAddress.PostalCode = otherPost;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37624))    // contact.otherAddress.state
                                        {
                                            otherState = M_data.value;
                                            otherState = Regex.Replace(otherState, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37460), "");
                                            ContactMapi.PhysicalAddresses.OtherAddress.StateOrProvince = otherState;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37648))   // contact.otherAddress.street
                                        {
                                            otherStreet = M_data.value;
                                            ContactMapi.PhysicalAddresses.OtherAddress.Street = otherStreet;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37674))   // contact.workAddress.city
                                        {
                                            workCity = M_data.value;
                                            workCity = Regex.Replace(workCity, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37460), "");
                                            ContactMapi.PhysicalAddresses.WorkAddress.City = workCity;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37694))   // contact.workAddress.country
                                        {
                                            workCountry = M_data.value;
                                            workCountry = Regex.Replace(workCountry, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37460), "");
                                            ContactMapi.PhysicalAddresses.WorkAddress.Country = workCountry;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37720))   // contact.workAddress.postalCode
                                        {
                                            workPostalCode = M_data.value;
                                            ContactMapi.PhysicalAddresses.WorkAddress.PostalCode = workPostalCode;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37752))   // contact.workAddress.state
                                        {
                                            workState = M_data.value;
                                            workState = Regex.Replace(workState, CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37460), "");
                                            ContactMapi.PhysicalAddresses.WorkAddress.StateOrProvince = workState;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37774))    // contact.workAddress.street
                                        {
                                            workStreet = M_data.value;
                                            ContactMapi.PhysicalAddresses.WorkAddress.Street = workStreet;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37798))
                                        {
                                            senderName = M_data.value;
                                            ContactMapi.NameInfo.DisplayName = senderName;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37814))   // contact.emailAddresses.email1
                                        {
                                            email1address = M_data.value;
                                            ContactMapi.ElectronicAddresses.Email1 = email1address;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37828))   // contact.yomiCompanyName
                                        {
                                            yomiCompanyName = M_data.value;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37852))    // subject
                                        {
                                            subject = M_data.value;
                                            ContactMapi.Subject = subject;
                                            Calendar.Subject = subject;
                                            Task.Subject = subject;
                                        }
                                        if (M_data.key == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37870))   // date_sent
                                        {
                                            string longDate = M_data.value;
                                            deliveryTime = ConvertLongToDate(Int64.Parse(longDate));
                                        }
                                    }
                                    if (typeFile == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10492))   // Message
                                    {
                                        string pathContact = GeneratePstPath(PathUtil(), CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37940));
                                        ContactMapi.Save(pathContact, ContactSaveFormat.Msg);
                                        mapiMessageContent = MapiMessage.FromFile(pathContact);
                                        mapiMessageContent.SenderName = senderName;
                                        mapiMessageContent.SenderEmailAddress = senderName;
                                        mapiMessageContent.DeliveryTime = deliveryTime;
                                        System.IO.File.Delete(pathContact);
                                    }
                                    else if (typeFile == CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(10510))     // Appointment
                                    {
                                        string pathCalendar = GeneratePstPath(PathUtil(), CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37940));
                                        try
                                        {
                                            Calendar.Recipients.Add(senderName, senderName, MapiRecipientType.MAPI_TO);
                                            if (Calendar.Attendees != null && Calendar.Attendees.AppointmentRecipients != null)
                                            {
                                                Calendar.Attendees.AppointmentRecipients.Add(senderName, senderName, MapiRecipientType.MAPI_TO);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        Calendar.Save(pathCalendar, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                                        mapiMessageContent = MapiMessage.FromFile(pathCalendar);
                                        mapiMessageContent.SenderName = senderName;
                                        mapiMessageContent.SenderEmailAddress = senderName;
                                        mapiMessageContent.DeliveryTime = deliveryTime;
                                        System.IO.File.Delete(pathCalendar);
                                    }
                                    else
                                    {
                                        string pathTask = GeneratePstPath(PathUtil(), CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37940));
                                        Task.Save(pathTask, TaskSaveFormat.Msg);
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
            return mapiMessageContent;
        }

        private bool flatten(JToken node, Dictionary<string, string> arr, string path)
        {
            if (node.HasValues)
            {
                foreach (JToken child in node.Children())
                {
                    if(node.Type == JTokenType.Property)
                    {
                        if(path == "")
                        {
                            path = ((JProperty)node).Name;
                        } else
                        {
                            path = path + CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37974) + ((JProperty)node).Name;
                        }
                        
                    }
                    flatten(child, arr, path);
                }
                return true;
            }
            if (arr.ContainsKey(path))
            {
                arr[path] += CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37980) + ((object)node).ToString();
            }
            else
            {
                arr.Add(path, ((object)node).ToString());
            }
            return false;
        }

        private string ParseFileContentBetween(string fileContent, string firstString, string regexString)
        {
            string tempFile = "";
            string text = "";
            if (!string.IsNullOrEmpty(fileContent))
            {
                string iStr = CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(7006) + firstString;
                string str = fileContent;
                var x = str.Split(new string[] { iStr }, StringSplitOptions.None);
                str = iStr;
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
                var p = str.Split(new string[] { CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(7006) }, StringSplitOptions.None);
                if (x.Count() > 1)
                {
                    firstString = p[1];
                }
                string regexStr = firstString + CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(37986) + regexString;            
                if (!string.IsNullOrEmpty(regexStr))
                {
                    MatchCollection regex = Regex.Matches(str, regexStr);
                    try
                    {
                        if (regex.Count > 0)
                        {
                            foreach (Match match in regex)
                            {
                                text += match.Value;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            var first = firstString + tempFile + CKgnmvaw9bwJx7Kgpi.deZ9ljBA3A(7006);

            if (!string.IsNullOrEmpty(text) && text.Length > first.Length)
            {
                text = text.Substring(first.Length, text.Length -first.Length - regexString.Length);
            }
            return text;
        }
    }
}
