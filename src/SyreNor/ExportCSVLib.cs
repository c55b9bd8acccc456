using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Aspose.Email.Mapi;
using CsvHelper;

namespace SyreNor
{
    // Writes one CSV file for a folder: a header row, then one row an item (mail, contact, appointment, task).
    public class ExportCSVLib
    {
        public string destonationPath;
        public string folderPath;
        private StreamWriter stream;
        private CsvWriter csv;

        public bool CSVOpen(string name)
        {
            // StreamWriter with a path creates the file or overwrites an existing one, so each
            // folder name gets exactly one CSV.
            stream = new StreamWriter(Path.Combine(folderPath, name + ".csv"));
            // InvariantCulture keeps the comma delimiter and number formats the same on every
            // machine locale.
            csv = new CsvWriter(stream, CultureInfo.InvariantCulture);
            return true;
        }

        public bool WriteCSVHeader()
        {
            // These nine columns set the order that every Write*Record call must follow.
            WriteRecord("Index", "Type", "Subject", "From", "To", "Date", "End", "Location", "Body");
            return true;
        }

        public void WriteMailRecord(MapiMessage message, int index)
        {
            // The "s" format gives sortable ISO text, for example 2021-03-04T09:15:00.
            WriteRecord(index.ToString(), "Mail", message.Subject, message.SenderName + " <" + message.SenderEmailAddress + ">",
                string.Join("; ", message.Recipients.Select(r => r.EmailAddress)), message.DeliveryTime.ToString("s"), "", "", message.Body);
        }

        public void WriteContactRecord(MapiContact contact, int index)
        {
            // A birthday of DateTime.MinValue means unset, so it is written as an empty field.
            WriteRecord(index.ToString(), "Contact", contact.NameInfo.DisplayName, contact.ElectronicAddresses.Email1.EmailAddress, "",
                contact.Events.Birthday == DateTime.MinValue ? "" : contact.Events.Birthday.ToString("s"), "", contact.ProfessionalInfo.CompanyName, contact.Body);
        }

        public void WriteCalendarRecord(MapiCalendar calendar, int index)
        {
            WriteRecord(index.ToString(), "Appointment", calendar.Subject, "", string.Join("; ", calendar.Attendees.AppointmentRecipients.Select(r => r.EmailAddress)),
                calendar.StartDate.ToString("s"), calendar.EndDate.ToString("s"), calendar.Location, calendar.Body);
        }

        public void WriteTaskRecord(MapiTask task, int index)
        {
            WriteRecord(index.ToString(), "Task", task.Subject, "", "", task.StartDate.ToString("s"), task.DueDate.ToString("s"), "", task.Body);
        }

        public void CSVClose()
        {
            // Disposing the writer flushes buffered rows. CSVOpen must have run first.
            csv.Dispose();
        }

        private void WriteRecord(params string[] fields)
        {
            foreach (string field in fields)
            {
                // Null becomes an empty field, so every row keeps nine columns.
                csv.WriteField(field ?? "");
            }
            csv.NextRecord();
        }
    }
}
