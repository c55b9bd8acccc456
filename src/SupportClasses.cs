/*
 * Plain property holders for message data, with no logic. OLMMessageInfo carries a message type
 * string, one EmailInfoData and lists of contact, appointment, task and note records.
 * EmailInfoData stores every date, flag and body as a string, groups addresses as lists of
 * OLMEmailAddress, and describes each attachment as a list of NodeAttibute name/value pairs. No
 * list is initialized, so unset properties stay null.
 */
using System.Collections.Generic;

namespace SyreNor
{
    public class AttachmentList
    {
        #region Properties

        string _fileName;
        public string fileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }


        string _filepath;

        public string filepath
        {
            get { return _filepath; }
            set { _filepath = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Sets nothing, so fileName and filepath start out null.
        /// </summary>
        public AttachmentList()
        {
        }

        #endregion
    }

    public class OLMEmailAddress
    {
        public string type { get; set; }
        public string Address { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Both parts are plain strings, so any typed value must be parsed by the reader.
    /// </summary>
    public class NodeAttibute
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class Attachments
    {
        /// <summary>
        /// An attachment is described only by these pairs, so finding a value means scanning the
        /// list by Name, and a list allows the same Name twice.
        /// </summary>
        public List<NodeAttibute> Attachment { get; set; }
    }

    /// <summary>
    /// Dates such as SentTime and flags such as IsRead are raw strings, so callers must parse them.
    /// </summary>
    public class EmailInfoData
    {
        public List<Attachments> EmailAttachments { get; set; }
        public string TextBody { get; set; }
        public List<OLMEmailAddress> FromEmailAddress { get; set; }
        public string FlagStatus { get; set; }
        public string HTMLBody { get; set; }
        public string ModDate { get; set; }
        public string ReceivedTime { get; set; }
        public string SentTime { get; set; }
        public string CompletedDateTime { get; set; }
        public string DueDateTime { get; set; }
        public string StartDateTime { get; set; }
        public string ReminderDateTime { get; set; }
        public string ReceivedRepresentingName { get; set; }
        public string Subject { get; set; }
        public string Topic { get; set; }
        public List<OLMEmailAddress> CcEmailAddress { get; set; }
        public List<OLMEmailAddress> ToEmailAddress { get; set; }
        public List<OLMEmailAddress> BCCEmailAddress { get; set; }
        public List<OLMEmailAddress> ReplyToAddresses { get; set; }
        public List<OLMEmailAddress> SenderAddress { get; set; }
        public string CalendarAcceptStatus { get; set; }
        public string ReplyTo { get; set; }
        public string HasHTML { get; set; }
        public string HasRichText { get; set; }
        public string IsRead { get; set; }
        public string Encoding { get; set; }
        public string Priority { get; set; }
        public string WasSent { get; set; }
        public string IsCalendarMessage { get; set; }
        public string IsMeeting { get; set; }
        public string IsOutgoing { get; set; }
        public string IsOutgoingMeetingResponse { get; set; }
    }

    /// <summary>
    /// Each list here is null rather than empty until assigned, so readers should check before
    /// iterating.
    /// </summary>
    public class OLMMessageInfo
    {
        public string messagetype { get; set; }
        public EmailInfoData MessageInfo { get; set; }
        public List<ContactInfoData> ContactInfo { get; set; }
        public List<AppointmentInfoData> appointmentList { get; set; }
        public List<TaskInfoData> taskList { get; set; }
        public List<NoteInfoData> noteList { get; set; }
    }
}
