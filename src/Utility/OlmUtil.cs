/*
 * Reads calendar, task and note items out of XML and converts text and address lists for the
 * layers that write messages. The three Parse methods each walk one item element's direct children
 * and copy matching child values into a fresh data object as strings, storing empty values as
 * null. SanitizeText and RestoreText are a pair: the first swaps control characters and
 * angle-bracket markup for private character sequences, and the second maps those sequences back.
 * The address helpers turn a list of OLMEmailAddress entries into an Aspose MailAddressCollection
 * or into one display string. No method keeps state between calls, so they can be called in any
 * order on one instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Microsoft.Exchange.WebServices.Data;
using Aspose.Email;
using System.Windows.Forms;
using CsvHelper.Configuration;

namespace SyreNor.Utility
{
    /// <summary>
    /// Holds no fields, so one instance can be shared by any number of callers and each call
    /// depends only on its arguments.
    /// </summary>
    class OlmUtil
    {
        /// <summary>
        /// Builds a new AppointmentInfoData from the child elements of one calendar item; an
        /// element with no children yields an object whose fields were never assigned here.
        /// </summary>
        public AppointmentInfoData ParseAppointmentInfo(XElement element)
        {
            AppointmentInfoData oRet = new AppointmentInfoData();

            // Only direct children are visited, but each child's Value joins the text of all its
            // descendants, so a child with nested elements gives its flattened text.
            foreach (var ee in element.Elements())
            {
                // XName.ToString puts a namespace in braces before the local name, so a child in
                // an XML namespace never matches any case below and is skipped.
                string sELemName = ee.Name.ToString();

                // Children whose names match no case are ignored, and if a name repeats, the later
                // element overwrites the earlier value.
                switch (sELemName)
                {
                    case "OPFCalendarEventInvitationsHaveBeenSent":
                        {
                            oRet.InvitationsHaveBeenSent = ee.Value;
                            // Turning an empty value into null lets later code test a field with a
                            // single null check, whether the element was missing or present but
                            // empty.
                            if (string.IsNullOrEmpty(oRet.InvitationsHaveBeenSent)) { oRet.InvitationsHaveBeenSent = null; }
                            break;
                        }

                    case "OPFCalendarEventAllowNewTimeProposal":
                        {
                            // Allow new proposed time

                            oRet.OPFCalendarEventAllowNewTimeProposal = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventAllowNewTimeProposal)) { oRet.OPFCalendarEventAllowNewTimeProposal = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyDismissTime":
                        {
                            // Dismiss date/time

                            oRet.OPFCalendarEventCopyDismissTime = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyDismissTime)) { oRet.OPFCalendarEventCopyDismissTime = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyEndTime":
                        {
                            // End time

                            oRet.OPFCalendarEventCopyEndTime = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyEndTime)) { oRet.OPFCalendarEventCopyEndTime = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyEndTimeZone":
                        {
                            // End time-zone

                            oRet.OPFCalendarEventCopyEndTimeZone = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyEndTimeZone)) { oRet.OPFCalendarEventCopyEndTimeZone = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyFreeBusyStatus":
                        {
                            // Show time as

                            oRet.OPFCalendarEventCopyFreeBusyStatus = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyFreeBusyStatus)) { oRet.OPFCalendarEventCopyFreeBusyStatus = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyModDate":
                        {
                            // Modified date/time

                            oRet.OPFCalendarEventCopyModDate = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyModDate)) { oRet.OPFCalendarEventCopyModDate = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyReminderDelta":
                        {
                            // Reminder delta

                            oRet.OPFCalendarEventCopyReminderDelta = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyReminderDelta)) { oRet.OPFCalendarEventCopyReminderDelta = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyStartTime":
                        {
                            // Start time

                            oRet.OPFCalendarEventCopyStartTime = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyStartTime)) { oRet.OPFCalendarEventCopyStartTime = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyReminderTime":
                        {
                            // Reminder time

                            oRet.OPFCalendarEventCopyReminderTime = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyReminderTime)) { oRet.OPFCalendarEventCopyReminderTime = null; }

                            break;
                        }

                    case "OPFCalendarEventCopySummary":
                        {
                            // Subject

                            oRet.OPFCalendarEventCopySummary = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopySummary)) { oRet.OPFCalendarEventCopySummary = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyTravelTime":
                        {
                            oRet.OPFCalendarEventCopyTravelTime = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyTravelTime)) { oRet.OPFCalendarEventCopyTravelTime = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyUUID":
                        {
                            oRet.OPFCalendarEventCopyUUID = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyUUID)) { oRet.OPFCalendarEventCopyUUID = null; }

                            break;
                        }

                    case "OPFCalendarEventGetAcceptStatus":
                        {
                            // On your calendar

                            oRet.OPFCalendarEventGetAcceptStatus = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventGetAcceptStatus)) { oRet.OPFCalendarEventGetAcceptStatus = null; }

                            break;
                        }

                    case "OPFCalendarEventGetEndTimeZoneSetToDefault":
                        {
                            oRet.OPFCalendarEventGetEndTimeZoneSetToDefault = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventGetEndTimeZoneSetToDefault)) { oRet.OPFCalendarEventGetEndTimeZoneSetToDefault = null; }

                            break;
                        }

                    case "OPFCalendarEventGetHasReminder":
                        {
                            oRet.OPFCalendarEventGetHasReminder = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventGetHasReminder)) { oRet.OPFCalendarEventGetHasReminder = null; }

                            break;
                        }

                    case "OPFCalendarEventGetIsAllDayEvent":
                        {
                            oRet.OPFCalendarEventGetIsAllDayEvent = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventGetIsAllDayEvent)) { oRet.OPFCalendarEventGetIsAllDayEvent = null; }

                            break;
                        }

                    case "OPFCalendarEventGetIsPrivate":
                        {
                            // Private

                            oRet.OPFCalendarEventGetIsPrivate = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventGetIsPrivate)) { oRet.OPFCalendarEventGetIsPrivate = null; }

                            break;
                        }

                    case "OPFCalendarEventGetStartTimeZoneICSData":
                        {
                            oRet.OPFCalendarEventGetStartTimeZoneICSData = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventGetStartTimeZoneICSData)) { oRet.OPFCalendarEventGetStartTimeZoneICSData = null; }

                            break;
                        }

                    case "OPFCalendarEventGetStartTimeZoneSetToDefault":
                        {
                            oRet.OPFCalendarEventGetStartTimeZoneSetToDefault = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventGetStartTimeZoneSetToDefault)) { oRet.OPFCalendarEventGetStartTimeZoneSetToDefault = null; }

                            break;
                        }

                    case "OPFCalendarEventIsRecurring":
                        {
                            // Recurring

                            oRet.OPFCalendarEventIsRecurring = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventIsRecurring)) { oRet.OPFCalendarEventIsRecurring = null; }

                            break;
                        }

                    case "OPFCalendarEventSetIsOwner":
                        {
                            // On your calendar

                            oRet.OPFCalendarEventSetIsOwner = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventSetIsOwner)) { oRet.OPFCalendarEventSetIsOwner = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyLocation":
                        {
                            // Location

                            oRet.OPFCalendarEventCopyLocation = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyLocation)) { oRet.OPFCalendarEventCopyLocation = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyStartTimeZone":
                        {
                            oRet.OPFCalendarEventCopyStartTimeZone = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyStartTimeZone)) { oRet.OPFCalendarEventCopyStartTimeZone = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyOriginalReminderTime":
                        {
                            oRet.OPFCalendarEventCopyOriginalReminderTime = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyOriginalReminderTime)) { oRet.OPFCalendarEventCopyOriginalReminderTime = null; }

                            break;
                        }

                    case "OPFCalendarEventCopyRecurrence":
                        {
                            // Recurrence compressed

                            oRet.OPFCalendarEventCopyRecurrence = ee.Value;

                            // The recurrence value is kept as the raw element text; no decoding or
                            // expansion happens in this method.
                            if (string.IsNullOrEmpty(oRet.OPFCalendarEventCopyRecurrence)) { oRet.OPFCalendarEventCopyRecurrence = null; }

                            break;
                        }
                }
            }

            return oRet;
        }

        /// <summary>
        /// Fills a new TaskInfoData the same way as the appointment parser, matching eight task
        /// element names and ignoring all others.
        /// </summary>
        public TaskInfoData ParseTaskInfo(XElement element)
        {
            TaskInfoData oRet = new TaskInfoData();

            foreach (var ee in element.Elements())
            {
                // As with appointments, a namespaced element name includes the namespace in braces
                // and so matches no case.
                string sELemName = ee.Name.ToString();

                switch (sELemName)
                {
                    case "OPFTaskCopyReminderTime":
                        {
                            // Reminder date/time

                            oRet.OPFTaskCopyReminderTime = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFTaskCopyReminderTime)) { oRet.OPFTaskCopyReminderTime = null; }

                            break;
                        }

                    case "OPFTaskCopyCompletedDateTime":
                        {
                            // Date completed

                            oRet.OPFTaskCopyCompletedDateTime = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFTaskCopyCompletedDateTime)) { oRet.OPFTaskCopyCompletedDateTime = null; }

                            break;
                        }

                    case "OPFTaskCopyModDate":
                        {
                            // Modified date/time

                            oRet.OPFTaskCopyModDate = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFTaskCopyModDate)) { oRet.OPFTaskCopyModDate = null; }

                            break;
                        }

                    case "OPFTaskCopyName":
                        {
                            // Subject

                            oRet.OPFTaskCopyName = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFTaskCopyName)) { oRet.OPFTaskCopyName = null; }

                            break;
                        }

                    case "OPFTaskCopyNote":
                        {
                            // Body (html)

                            oRet.OPFTaskCopyNote = ee.Value;
                            // The html body and the plain body below are stored separately; this
                            // method does not choose between them or derive one from the other.
                            if (string.IsNullOrEmpty(oRet.OPFTaskCopyNote)) { oRet.OPFTaskCopyNote = null; }

                            break;
                        }

                    case "OPFTaskCopyNotePlain":
                        {
                            // Body (plain)

                            oRet.OPFTaskCopyNotePlain = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFTaskCopyNotePlain)) { oRet.OPFTaskCopyNotePlain = null; }

                            break;
                        }

                    case "OPFTaskGetPriority":
                        {
                            // Priority

                            oRet.OPFTaskGetPriority = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFTaskGetPriority)) { oRet.OPFTaskGetPriority = null; }

                            break;
                        }

                    case "OPFTaskCopyDueDateTime":
                        {
                            // Due date/time

                            oRet.OPFTaskCopyDueDateTime = ee.Value;

                            // A repeated due date element overwrites the earlier one, since every
                            // case assigns rather than appends.
                            if (string.IsNullOrEmpty(oRet.OPFTaskCopyDueDateTime)) { oRet.OPFTaskCopyDueDateTime = null; }

                            break;
                        }
                }
            }

            return oRet;
        }

        public NoteInfoData ParseNoteInfo(XElement element)
        {
            // Fills a new NoteInfoData from four note element names; any other child element has
            // no effect on the result.
            NoteInfoData oRet = new NoteInfoData();

            foreach (var ee in element.Elements())
            {
                string sELemName = ee.Name.ToString();

                switch (sELemName)
                {
                    case "OPFNoteCopyCreationDate":
                        {
                            // Creation date

                            oRet.OPFNoteCopyCreationDate = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFNoteCopyCreationDate)) { oRet.OPFNoteCopyCreationDate = null; }

                            break;
                        }
                    case "OPFNoteCopyModDate":
                        {
                            // Modified date

                            oRet.OPFNoteCopyModDate = ee.Value;
                            if (string.IsNullOrEmpty(oRet.OPFNoteCopyModDate)) { oRet.OPFNoteCopyModDate = null; }

                            break;
                        }

                    case "OPFNoteCopyText":
                        {
                            // Text

                            oRet.OPFNoteCopyText = ee.Value;
                            // Note text is stored as the joined text content, so any markup inside
                            // the element arrives as plain text without its tags.
                            if (string.IsNullOrEmpty(oRet.OPFNoteCopyText)) { oRet.OPFNoteCopyText = null; }
                            break;
                        }

                    case "OPFNoteCopyTitle":
                        {
                            // Subject

                            oRet.OPFNoteCopyTitle = ee.Value;

                            if (string.IsNullOrEmpty(oRet.OPFNoteCopyTitle)) { oRet.OPFNoteCopyTitle = null; }
                            break;
                        }
                }
            }

            return oRet;
        }

        /// <summary>
        /// Replaces low control characters with spaces and swaps markup characters for private
        /// sequences; a null argument raises NullReferenceException at the first Replace.
        /// </summary>
        public string SanitizeText(string text)
        {
            // Covers 0x00 through 0x09 and 0x10 only, so 0x0A through 0x0F, including line feed
            // and carriage return, pass through; each replaced character becomes one space,
            // keeping the length unchanged for this step.
            text = text.Replace('\x00', ' ');
            text = text.Replace('\x01', ' ');
            text = text.Replace('\x02', ' ');
            text = text.Replace('\x03', ' ');
            text = text.Replace('\x04', ' ');
            text = text.Replace('\x05', ' ');
            text = text.Replace('\x06', ' ');
            text = text.Replace('\x07', ' ');
            text = text.Replace('\x08', ' ');
            text = text.Replace('\x09', ' ');
            text = text.Replace('\x10', ' ');

            // Each Replace runs on the output of the one before, so order decides the result: by
            // the time the "</" rule runs, every "<" has already been rewritten by this line, e.g.
            // "a<b" becomes "a" followed by the two-character sequence and then "b".
            text = text.Replace("<", "\x20\x07");
            text = text.Replace("</", "\x20\x23\x01");
            text = text.Replace(">", "\x23\x01");
            // Only the escaped form of ">" gets its own sequence; other entities such as "&lt;" or
            // "&amp;" are left as they are.
            text = text.Replace("&gt;", "\x26\x03");

            // This entity is removed outright rather than turned into a space, so "a&#x20;b"
            // becomes "ab".
            text = text.Replace("&#x20;", "");

            return text;
        }

        /// <summary>
        /// Maps the sequences from SanitizeText back to markup; null or empty input always gives
        /// "", never null.
        /// </summary>
        public string RestoreText(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                // Replacements apply in sequence, so the three-character sequence below is checked
                // only after the two-character sequence it ends with has been replaced here on the
                // line after; changing the order changes what overlapping input turns into.
                text = text.Replace("\x20\x07", "<");
                text = text.Replace("\x23\x01", ">");
                text = text.Replace("\x26\x03", "&gt;");
                text = text.Replace("\x20\x23\x01", "</");
                // These rules map longer sequences to numeric character references or to "</";
                // SanitizeText never emits them, so they only act on text that already holds them.
                text = text.Replace("\x26\x04\x20\x27\x04", "&#x2d0;");
                text = text.Replace("\x26\x04\x20\x2d\x0c", "&#x39c;");
                text = text.Replace("\x26\x04\x20\x2e\x0f\x20\x27\x04", "</");
            }
            else
            {
                text = "";
            }
            return text;
        }

        /// <summary>
        /// Always returns a collection, empty when the list is null, so callers can add it to a
        /// message without a null check.
        /// </summary>
        public Aspose.Email.MailAddressCollection ToMailAddressCollection(List<OLMEmailAddress> addresses)
        {
            Aspose.Email.MailAddressCollection mailAddressCollection = new Aspose.Email.MailAddressCollection();

            if (addresses != null)
            {
                foreach (OLMEmailAddress eee in addresses)
                {
                    // Each entry is handled inside its own try block, so an entry the MailAddress
                    // constructor rejects is dropped silently and the loop goes on with the next
                    // one.
                    try
                    {
                        string n = "";
                        string a = "";

                        // A null or empty name or address is replaced by "", so the constructor
                        // below never receives null.
                        if (!(string.IsNullOrEmpty(eee.Name)))
                        {
                            n = eee.Name; // v2.0.0.66 No longer passing url encoded name to next layer due to Aspose handling URL encoded variant as its own
                        }
                        if (!string.IsNullOrEmpty(eee.Address))
                        {
                            a = eee.Address;
                        }
                        // The address is the first argument and the display name the second; an
                        // entry with no name still gets a MailAddress built from its address
                        // alone.
                        Aspose.Email.MailAddress m = new Aspose.Email.MailAddress(a, n);
                        mailAddressCollection.Add(m);
                    }
                    catch { }
                }
            }

            return mailAddressCollection;
        }

        /// <summary>
        /// Builds one display string from the list, entries joined by "; ", and returns "" for a
        /// null or empty list.
        /// </summary>
        public string ToAddressListString(List<OLMEmailAddress> addresses)
        {
            List<string> l = new List<string>();
            string sRet = "";

            if (addresses != null)
            {
                foreach (OLMEmailAddress eee in addresses)
                {
                    string name = "";

                    // The display part prefers the name and falls back to the address; for Name
                    // "N" and Address "A" the entry is "N <A>".
                    if (!string.IsNullOrEmpty(eee.Name))
                    {
                        name += eee.Name;
                    }
                    else if (!string.IsNullOrEmpty(eee.Address))
                    {
                        name += eee.Address;
                    }

                    // The bracketed address is appended even when it was already used as the
                    // display part, so an entry with only Address "A" becomes "A <A>"; with
                    // neither field set the entry is an empty string but is still joined.
                    if (!string.IsNullOrEmpty(eee.Address))
                    {
                        name = name + " <" + eee.Address + ">";
                    }

                    l.Add(name);
                }

                // Joining with "; " means two entries "N <A>" and "M <B>" give "N <A>; M <B>"; a
                // single entry gets no separator.
                sRet = string.Join("; ", l.ToArray());
            }

            return sRet;
        }


        /// <summary>
        /// Returns the value of the first node whose key matches, or "" when none does; a null list
        /// raises NullReferenceException in the loop.
        /// </summary>
        public string GetMetaValue(List<MetaRootNode> metadata, string key)
        {
            string sRet = "";

            foreach (MetaRootNode node in metadata)
            {
                // String equality here is ordinal and case-sensitive, so keys that differ only in
                // case do not match.
                if (node.key == key)
                {
                    sRet = node.value;
                    // Stopping at the first match means a key that repeats further down the list
                    // never changes the result.
                    break;
                }
            }

            return sRet;
        }

        /// <summary>
        /// The result is the identifier of the machine's local time zone from TimeZoneInfo.Local,
        /// so it can differ between machines running the same input.
        /// </summary>
        public string GetLocalTimeZoneId(string timeZoneId)
        {
            return TimeZoneInfo.Local.Id;
        }

    }
}
