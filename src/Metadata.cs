/*
 * Defines plain data holders for key/value metadata, archive file entries, a message string, and
 * calendar event, task and note fields. Every class has only private fields wrapped by public
 * get/set properties, with no constructors, checks or conversions. Each field therefore starts as
 * null and keeps whatever is assigned, including null or empty strings. Nesting goes through
 * MetaParentNode, whose two lists hold MetaRootNode key/value pairs, and through
 * AppointmentInfoData, whose attendee list holds OLMEmailAddress items. Any parsing of the stored
 * strings into dates, numbers or flags has to happen in the code that reads these properties.
 */
using System.Collections.Generic;

namespace SyreNor
{
    /// <summary>
    /// Groups two independent lists of key/value pairs. Neither list is created here, so both
    /// properties return null until a caller assigns one, and readers must check for null before
    /// iterating.
    /// </summary>
    public class MetaParentNode
    {
        /// <summary>
        /// Backs the Node property, while the similarly named field below backs Metadata, so the
        /// two are easy to swap when editing.
        /// </summary>
        private List<MetaRootNode> metarootnode_x;
        private List<MetaRootNode> rootmetanode_x;

        /// <summary>
        /// The setter stores the given list reference itself, so later changes made through the
        /// caller's list are visible here, and the reverse.
        /// </summary>
        public List<MetaRootNode> Node
        {
            get { return metarootnode_x; }
            set { metarootnode_x = value; }
        }

        public List<MetaRootNode> Metadata
        {
            get { return rootmetanode_x; }
            set { rootmetanode_x = value; }
        }
    }

    /// <summary>
    /// Wraps a single string with no length or null check, so MessageStr is null on a fresh
    /// instance until assigned.
    /// </summary>
    public class xMessageInfo
    {
        private string MessageInfo_x;
        public string MessageStr
        {
            get { return MessageInfo_x; }
            set { MessageInfo_x = value; }
        }
    }

    /// <summary>
    /// One key/value pair of strings. Nothing enforces unique keys across a list of these, so code
    /// searching MetaParentNode's lists has to decide which duplicate wins.
    /// </summary>
    public class MetaRootNode
    {
        private string key_x;
        private string value_x;

        public string key
        {
            get { return key_x; }
            set { key_x = value; }
        }

        public string value
        {
            get { return value_x; }
            // Inside this setter the bare word value is the incoming argument, not the property
            // named value, so the new string is stored in value_x and the setter does not call
            // itself.
            set { value_x = value; }
        }
    }

    /// <summary>
    /// Describes one archive file together with its location. The three path strings are set
    /// independently, so nothing keeps FullFilePath consistent with FolderPath and FileName unless
    /// the caller builds them that way.
    /// </summary>
    public class OLMFileInfo
    {
        private string Foldepath_x;
        private string Filepath_x;
        private string Filename_x;
        /// <summary>
        /// Keeps the archive's own entry record from the SevenZip library alongside the path
        /// strings above.
        /// </summary>
        private SevenZip.ArchiveFileInfo entry_x;

        public string FolderPath
        {
            get { return Foldepath_x; }
            set { Foldepath_x = value; }
        }
        /// <summary>
        /// Backed by Filepath_x, while FolderPath uses Foldepath_x; the two field names differ by a
        /// single letter.
        /// </summary>
        public string FullFilePath
        {
            get { return Filepath_x; }
            set { Filepath_x = value; }
        }
        public string FileName
        {
            get { return Filename_x; }
            set { Filename_x = value; }
        }
        public SevenZip.ArchiveFileInfo entry
        {
            get { return entry_x; }
            set { entry_x = value; }
        }

    }

    /// <summary>
    /// Holds one calendar event as raw strings named after the source fields, plus an attendee
    /// list. Flags such as all-day, private, recurring and has-reminder are kept as text, as are
    /// all times and time zones. Callers must compare or parse them themselves.
    /// </summary>
    public class AppointmentInfoData
    {
        private string OPFCalendarEventInvitationsHaveBeenSent_x;
        private string OPFCalendarEventAllowNewTimeProposal_x;
        private string OPFCalendarEventCopyDismissTime_x;
        private string OPFCalendarEventCopyEndTime_x;
        private string OPFCalendarEventCopyEndTimeZone_x;
        private string OPFCalendarEventCopyFreeBusyStatus_x;
        private string OPFCalendarEventCopyModDate_x;
        private string OPFCalendarEventCopyReminderDelta_x;
        private string OPFCalendarEventCopyStartTime_x;
        private string OPFCalendarEventCopyReminderTime_x;
        private string OPFCalendarEventCopySummary_x;
        private string OPFCalendarEventCopyTravelTime_x;
        private string OPFCalendarEventCopyUUID_x;
        private string OPFCalendarEventGetAcceptStatus_x;
        private string OPFCalendarEventGetEndTimeZoneSetToDefault_x;
        private string OPFCalendarEventGetHasReminder_x;
        /// <summary>
        /// The only non-string member of this class. It starts as null rather than as an empty
        /// list, so code adding attendees must create the list first.
        /// </summary>
        private List<OLMEmailAddress> OPFCalendarEventCopyAttendeeList_x;
        private string OPFCalendarEventCopyOrganizer_x;
        private string OPFCalendarEventGetStartTimeZoneICSData_x;
        private string OPFCalendarEventGetIsAllDayEvent_x;
        private string OPFCalendarEventGetIsPrivate_x;
        private string OPFCalendarEventGetStartTimeZoneSetToDefault_x;
        private string OPFCalendarEventIsRecurring_x;
        private string OPFCalendarEventSetIsOwner_x;
        private string OPFCalendarEventCopyLocation_x;
        private string OPFCalendarEventCopyStartTimeZone_x;
        private string OPFCalendarEventCopyOriginalReminderTime_x;
        private string OPFCalendarEventCopyRecurrence_x;
        private string OPFCalendarEventCopyDescription_x;
        private string OPFCalendarEventCopyDescriptionPlain_x;

        /// <summary>
        /// Unlike every other property in this class, this one drops the OPFCalendarEvent prefix
        /// from its name, although its field keeps it. A search for the prefixed property name will
        /// not find it.
        /// </summary>
        public string InvitationsHaveBeenSent
        {
            get { return OPFCalendarEventInvitationsHaveBeenSent_x; }
            set { OPFCalendarEventInvitationsHaveBeenSent_x = value; }
        }

        public string OPFCalendarEventAllowNewTimeProposal
        {
            get { return OPFCalendarEventAllowNewTimeProposal_x; }
            set { OPFCalendarEventAllowNewTimeProposal_x = value; }
        }

        public string OPFCalendarEventCopyDismissTime
        {
            get { return OPFCalendarEventCopyDismissTime_x; }
            set { OPFCalendarEventCopyDismissTime_x = value; }
        }

        /// <summary>
        /// Start and end times each have their own time-zone string, and the class does not relate
        /// them, so an event's start and end can carry different zones.
        /// </summary>
        public string OPFCalendarEventCopyEndTime
        {
            get { return OPFCalendarEventCopyEndTime_x; }
            set { OPFCalendarEventCopyEndTime_x = value; }
        }

        public string OPFCalendarEventCopyEndTimeZone
        {
            get { return OPFCalendarEventCopyEndTimeZone_x; }
            set { OPFCalendarEventCopyEndTimeZone_x = value; }
        }

        public string OPFCalendarEventCopyFreeBusyStatus
        {
            get { return OPFCalendarEventCopyFreeBusyStatus_x; }
            set { OPFCalendarEventCopyFreeBusyStatus_x = value; }
        }

        public string OPFCalendarEventCopyModDate
        {
            get { return OPFCalendarEventCopyModDate_x; }
            set { OPFCalendarEventCopyModDate_x = value; }
        }

        public string OPFCalendarEventCopyReminderDelta
        {
            get { return OPFCalendarEventCopyReminderDelta_x; }
            set { OPFCalendarEventCopyReminderDelta_x = value; }
        }

        public string OPFCalendarEventCopyStartTime
        {
            get { return OPFCalendarEventCopyStartTime_x; }
            set { OPFCalendarEventCopyStartTime_x = value; }
        }

        public string OPFCalendarEventCopyReminderTime
        {
            get { return OPFCalendarEventCopyReminderTime_x; }
            set { OPFCalendarEventCopyReminderTime_x = value; }
        }

        public string OPFCalendarEventCopySummary
        {
            get { return OPFCalendarEventCopySummary_x; }
            set { OPFCalendarEventCopySummary_x = value; }
        }

        public string OPFCalendarEventCopyTravelTime
        {
            get { return OPFCalendarEventCopyTravelTime_x; }
            set { OPFCalendarEventCopyTravelTime_x = value; }
        }

        public string OPFCalendarEventCopyUUID
        {
            get { return OPFCalendarEventCopyUUID_x; }
            set { OPFCalendarEventCopyUUID_x = value; }
        }

        public string OPFCalendarEventGetAcceptStatus
        {
            get { return OPFCalendarEventGetAcceptStatus_x; }
            set { OPFCalendarEventGetAcceptStatus_x = value; }
        }

        /// <summary>
        /// The set-to-default strings for start and end are stored as given and are not checked
        /// against the zone strings they sit beside.
        /// </summary>
        public string OPFCalendarEventGetEndTimeZoneSetToDefault
        {
            get { return OPFCalendarEventGetEndTimeZoneSetToDefault_x; }
            set { OPFCalendarEventGetEndTimeZoneSetToDefault_x = value; }
        }

        public string OPFCalendarEventGetHasReminder
        {
            get { return OPFCalendarEventGetHasReminder_x; }
            set { OPFCalendarEventGetHasReminder_x = value; }
        }

        public List<OLMEmailAddress> OPFCalendarEventCopyAttendeeList
        {
            get { return OPFCalendarEventCopyAttendeeList_x; }
            set { OPFCalendarEventCopyAttendeeList_x = value; }
        }

        public string OPFCalendarEventCopyOrganizer
        {
            get { return OPFCalendarEventCopyOrganizer_x; }
            set { OPFCalendarEventCopyOrganizer_x = value; }
        }

        /// <summary>
        /// ICS time-zone data is kept only for the start time; this class has no matching property
        /// for the end time.
        /// </summary>
        public string OPFCalendarEventGetStartTimeZoneICSData
        {
            get { return OPFCalendarEventGetStartTimeZoneICSData_x; }
            set { OPFCalendarEventGetStartTimeZoneICSData_x = value; }
        }

        public string OPFCalendarEventGetIsAllDayEvent
        {
            get { return OPFCalendarEventGetIsAllDayEvent_x; }
            set { OPFCalendarEventGetIsAllDayEvent_x = value; }
        }

        public string OPFCalendarEventGetIsPrivate
        {
            get { return OPFCalendarEventGetIsPrivate_x; }
            set { OPFCalendarEventGetIsPrivate_x = value; }
        }

        public string OPFCalendarEventGetStartTimeZoneSetToDefault
        {
            get { return OPFCalendarEventGetStartTimeZoneSetToDefault_x; }
            set { OPFCalendarEventGetStartTimeZoneSetToDefault_x = value; }
        }

        public string OPFCalendarEventIsRecurring
        {
            get { return OPFCalendarEventIsRecurring_x; }
            set { OPFCalendarEventIsRecurring_x = value; }
        }

        public string OPFCalendarEventSetIsOwner
        {
            get { return OPFCalendarEventSetIsOwner_x; }
            set { OPFCalendarEventSetIsOwner_x = value; }
        }

        public string OPFCalendarEventCopyLocation
        {
            get { return OPFCalendarEventCopyLocation_x; }
            set { OPFCalendarEventCopyLocation_x = value; }
        }

        public string OPFCalendarEventCopyStartTimeZone
        {
            get { return OPFCalendarEventCopyStartTimeZone_x; }
            set { OPFCalendarEventCopyStartTimeZone_x = value; }
        }

        public string OPFCalendarEventCopyOriginalReminderTime
        {
            get { return OPFCalendarEventCopyOriginalReminderTime_x; }
            set { OPFCalendarEventCopyOriginalReminderTime_x = value; }
        }

        public string OPFCalendarEventCopyRecurrence
        {
            get { return OPFCalendarEventCopyRecurrence_x; }
            set { OPFCalendarEventCopyRecurrence_x = value; }
        }

        /// <summary>
        /// Description and DescriptionPlain are stored separately. Neither is derived from the
        /// other here, so updating one leaves the other unchanged.
        /// </summary>
        public string OPFCalendarEventCopyDescription
        {
            get { return OPFCalendarEventCopyDescription_x; }
            set { OPFCalendarEventCopyDescription_x = value; }
        }

        public string OPFCalendarEventCopyDescriptionPlain
        {
            get { return OPFCalendarEventCopyDescriptionPlain_x; }
            set { OPFCalendarEventCopyDescriptionPlain_x = value; }
        }
    }
    /// <summary>
    /// Holds one task's fields as strings. Priority and the due, completed and reminder times are
    /// text with no parsing, and every property is null until set.
    /// </summary>
    public class TaskInfoData
    {
        private string OPFTaskCopyReminderTime_x;
        private string OPFTaskCopyCompletedDateTime_x;
        private string OPFTaskCopyModDate_x;
        private string OPFTaskCopyName_x;
        private string OPFTaskCopyNote_x;
        private string OPFTaskCopyNotePlain_x;
        private string OPFTaskGetPriority_x;
        private string OPFTaskCopyDueDateTime_x;

        public string OPFTaskCopyReminderTime
        {
            get { return OPFTaskCopyReminderTime_x; }
            set { OPFTaskCopyReminderTime_x = value; }
        }

        public string OPFTaskCopyCompletedDateTime
        {
            get { return OPFTaskCopyCompletedDateTime_x; }
            set { OPFTaskCopyCompletedDateTime_x = value; }
        }

        public string OPFTaskCopyModDate
        {
            get { return OPFTaskCopyModDate_x; }
            set { OPFTaskCopyModDate_x = value; }
        }

        public string OPFTaskCopyName
        {
            get { return OPFTaskCopyName_x; }
            set { OPFTaskCopyName_x = value; }
        }

        /// <summary>
        /// The note and its plain variant are independent fields, so setting one does not update
        /// the other.
        /// </summary>
        public string OPFTaskCopyNote
        {
            get { return OPFTaskCopyNote_x; }
            set { OPFTaskCopyNote_x = value; }
        }

        public string OPFTaskCopyNotePlain
        {
            get { return OPFTaskCopyNotePlain_x; }
            set { OPFTaskCopyNotePlain_x = value; }
        }

        public string OPFTaskGetPriority
        {
            get { return OPFTaskGetPriority_x; }
            set { OPFTaskGetPriority_x = value; }
        }

        public string OPFTaskCopyDueDateTime
        {
            get { return OPFTaskCopyDueDateTime_x; }
            set { OPFTaskCopyDueDateTime_x = value; }
        }
    }

    /// <summary>
    /// Holds one note's title, text, creation date and modification date as strings. Unlike tasks
    /// and appointments, there is no separate plain-text variant of the text here.
    /// </summary>
    public class NoteInfoData
    {
        private string OPFNoteCopyCreationDate_x;
        private string OPFNoteCopyModDate_x;
        private string OPFNoteCopyText_x;
        private string OPFNoteCopyTitle_x;

        public string OPFNoteCopyCreationDate
        {
            get { return OPFNoteCopyCreationDate_x; }
            set { OPFNoteCopyCreationDate_x = value; }
        }

        public string OPFNoteCopyModDate
        {
            get { return OPFNoteCopyModDate_x; }
            set { OPFNoteCopyModDate_x = value; }
        }

        public string OPFNoteCopyText
        {
            get { return OPFNoteCopyText_x; }
            set { OPFNoteCopyText_x = value; }
        }

        public string OPFNoteCopyTitle
        {
            get { return OPFNoteCopyTitle_x; }
            set { OPFNoteCopyTitle_x = value; }
        }
    }
}
