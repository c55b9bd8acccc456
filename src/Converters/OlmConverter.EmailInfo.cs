/*
 * Builds one message record from an XML element. GetEmailInfo walks the element's children, copies
 * plain text values into matching EmailInfoData fields, and hands address and attachment lists to
 * GetEmailAddresses and GetAttachments. Those two turn each child's XML attributes into name/value
 * pairs through GetNodeAttributes. ExtractArchiveFile copies a named entry out of the zip from
 * GetZipFile into the temp folder, and ParseDateValue turns a stored date string into a DateTime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Net.Mail;
using SyreNor;

namespace SyreNor.Converters
{
  internal partial class OlmConverter
  {
    /// <summary>
    /// The returned path is always GetTempPath() plus InputFileName, whether or not extraction
    /// worked, because every exception is swallowed. Callers must check that the file exists before
    /// using it. OLMFileList only acts as a gate: extraction runs only if some entry's FullFilePath
    /// equals FilePath, and the matched entry itself is not used.
    /// </summary>
    public string ExtractArchiveFile(string InputFileName, string FilePath, List<OLMFileInfo> OLMFileList)
    {
      string OutputFilePath = GetTempPath() + InputFileName;
      try
      {
        // Deleting any earlier copy first means a failed or skipped extraction leaves nothing at
        // the returned path. A File.Exists check by the caller then tells success from failure.
        if (File.Exists(OutputFilePath)) { File.Delete(OutputFilePath); }
        foreach (OLMFileInfo OLMFile in OLMFileList)
        {
          if (OLMFile.FullFilePath == FilePath)
          {
            try
            {
              GetZipFile().ExtractFiles(GetTempPath(), new string[] { InputFileName });
              // The first match ends the search, so later entries with the same path are never
              // looked at.
              break;
            }
            catch { break; }
          }
        }
      }
      catch (Exception) { }
      return OutputFilePath;
    }
    /// <summary>
    /// Null or empty input yields DateTime.Now rather than a fixed default, so missing dates take
    /// the time of the call. Any other input is passed to DateTime.Parse after every "Zt" is
    /// swapped for "tZ". Parse throws on text it can't read, and nothing here catches that.
    /// </summary>
    public DateTime ParseDateValue(string inputValue)
    {
      DateTime dt = new DateTime();
      if (!string.IsNullOrEmpty(inputValue))
      {
        inputValue = inputValue.Replace("Zt", "tZ");
        // This writes a shared field on every call, so the format object's state lasts beyond this
        // method.
        s_dateFormat.LongTimePattern = s_text;
        dt = DateTime.Parse(inputValue);
      }
      else { dt = DateTime.Now; }
      return dt;
    }
    /// <summary>
    /// Only direct children whose full name is exactly "messageAttachment" are kept.
    /// Name.ToString() includes any namespace in braces, so namespaced elements would not match.
    /// Each match becomes one Attachments holding all of that element's attributes. An element with
    /// no such children gives an empty list, not null.
    /// </summary>
    public List<Attachments> GetAttachments(XElement SubNodess)
    {
      List<Attachments> objListConatct = new List<Attachments>();
      foreach (var attachList in SubNodess.Elements())
      {
        if (attachList.Name.ToString() == "messageAttachment")
        {
          List<NodeAttibute> Lst_Attributes = GetNodeAttributes(attachList);
          Attachments objConatct = new Attachments();
          objConatct.Attachment = Lst_Attributes;
          objListConatct.Add(objConatct);
        }
      }
      return objListConatct;
    }
    /// <summary>
    /// Attributes keep document order and lose any namespace, since only LocalName is stored. An
    /// element with no attributes gives an empty list.
    /// </summary>
    public List<NodeAttibute> GetNodeAttributes(XElement attachList)
    {
      List<NodeAttibute> AttributeList = new List<NodeAttibute>();
      foreach (var attachItems in attachList.Attributes())
      {
        NodeAttibute objNode = new NodeAttibute();
        objNode.Name = attachItems.Name.LocalName;
        objNode.Value = attachItems.Value;
        AttributeList.Add(objNode);
      } return AttributeList;
    }
    /// <summary>
    /// The "emailAddress" and "contactEmailAddress" children are read the same way, and any other
    /// child is skipped. Only three attribute names fill fields. Other attributes are ignored, and
    /// a missing one leaves its field at whatever OLMEmailAddress starts with.
    /// </summary>
    public List<OLMEmailAddress> GetEmailAddresses(XElement NodeList)
    {
      List<OLMEmailAddress> Lst_EmailAddress = new List<OLMEmailAddress>();
      foreach (var EmailAddress in NodeList.Elements())
      {
        string NodeName = EmailAddress.Name.ToString();
        switch (NodeName)
        {
          case "emailAddress":
            List<NodeAttibute> Lst_Attributes = GetNodeAttributes(EmailAddress);
            OLMEmailAddress objItems = new OLMEmailAddress();
            foreach (NodeAttibute item in Lst_Attributes)
            {
              if (item.Name == "OPFContactEmailAddressType") { objItems.type = item.Value; }
              else if (item.Name == "OPFContactEmailAddressAddress") { objItems.Address = item.Value; }
              else if (item.Name == "OPFContactEmailAddressName") { objItems.Name = item.Value; }
            }
            Lst_EmailAddress.Add(objItems);
            break;
          case "contactEmailAddress":
            List<NodeAttibute> Lst_Senders = GetNodeAttributes(EmailAddress);
            OLMEmailAddress objSenders = new OLMEmailAddress();
            foreach (NodeAttibute item in Lst_Senders)
            {
              if (item.Name == "OPFContactEmailAddressType") { objSenders.type = item.Value; }
              else if (item.Name == "OPFContactEmailAddressAddress") { objSenders.Address = item.Value; }
              else if (item.Name == "OPFContactEmailAddressName") { objSenders.Name = item.Value; }
            }
            Lst_EmailAddress.Add(objSenders);
            break;
        }
      }
      return Lst_EmailAddress;
    }
    /// <summary>
    /// Children with unrecognised names are ignored. If a name appears twice, the later child
    /// overwrites the earlier value.
    /// </summary>
    public EmailInfoData GetEmailInfo(XElement EmailDetail)
    {
      EmailInfoData ObjData = new EmailInfoData();
      foreach (var NodeList in EmailDetail.Elements())
      {
        string NodeName = NodeList.Name.ToString();
        switch (NodeName)
        {
          case "OPFMessageCopyAttachmentList":
            // List fields are only assigned when the element has child elements. An empty address
            // or attachment element leaves the field as EmailInfoData initialises it.
            if (NodeList.HasElements)
            { ObjData.EmailAttachments = GetAttachments(NodeList); }
            break;
          case "OPFMessageCopyBody":
            // XElement.Value joins all descendant text, so any nested markup is flattened into one
            // string.
            ObjData.TextBody = NodeList.Value;
            break;
          case "OPFMessageCopyFromAddresses":
            if (NodeList.HasElements)
            { ObjData.FromEmailAddress = GetEmailAddresses(NodeList); }
            break;
          case "OPFMessageCopyFlagStatus":
            ObjData.FlagStatus = NodeList.Value;
            break;
          case "OPFMessageCopyHTMLBody":
            ObjData.HTMLBody = NodeList.Value;
            break;
          // All date and time fields from here on are stored as raw strings, and none is parsed in
          // this method.
          case "OPFMessageCopyModDate":
            ObjData.ModDate = NodeList.Value;
            break;
          case "OPFMessageCopyReceivedTime":
            ObjData.ReceivedTime = NodeList.Value;
            break;
          case "OPFMessageCopySentTime":
            ObjData.SentTime = NodeList.Value;
            break;
          case "OPFTaskCopyCompletedDateTime":
            ObjData.CompletedDateTime = NodeList.Value;
            break;
          case "OPFTaskCopyDueDateTime":
            ObjData.DueDateTime = NodeList.Value;
            break;
          case "OPFTaskCopyStartDateTime":
            ObjData.StartDateTime = NodeList.Value;
            break;
          case "OPFTaskCopyReminderDateTime":
            ObjData.ReminderDateTime = NodeList.Value;
            break;
          case "OPFMessageCopyReceivedRepresentingName":
            ObjData.ReceivedRepresentingName = NodeList.Value;
            break;
          case "OPFMessageCopySubject":
            ObjData.Subject = NodeList.Value;
            break;
          case "OPFConversationCopyTopic":
            ObjData.Topic = NodeList.Value;
            break;
          case "OPFMessageCopyCCAddresses":
            if (NodeList.HasElements)
            { ObjData.CcEmailAddress = GetEmailAddresses(NodeList); }
            break;
          case "OPFMessageCopyToAddresses":
            if (NodeList.HasElements)
            { ObjData.ToEmailAddress = GetEmailAddresses(NodeList); }
            break;
          case "OPFMessageCopyBCCAddresses":
            if (NodeList.HasElements)
            { ObjData.BCCEmailAddress = GetEmailAddresses(NodeList); }
            break;
          case "OPFMessageCopyReplyToAddresses":
            if (NodeList.HasElements)
            { ObjData.ReplyToAddresses = GetEmailAddresses(NodeList); }
            break;
          // The sender is kept as a list like the other address fields, so a single sender arrives
          // as a one-item list.
          case "OPFMessageCopySenderAddress":
            if (NodeList.HasElements)
            { ObjData.SenderAddress = GetEmailAddresses(NodeList); }
            break;
          case "OPFTaskCopyCalendarAcceptStatus":
            ObjData.CalendarAcceptStatus = NodeList.Value;
            break;
          case "OPFMessageCopyReplyTo":
            ObjData.ReplyTo = NodeList.Value;
            break;
          case "OPFMessageGetHasHTML":
            ObjData.HasHTML = NodeList.Value;
            break;
          case "OPFMessageGetHasRichText":
            ObjData.HasRichText = NodeList.Value;
            break;
          case "OPFMessageCopyIsRead":
            ObjData.IsRead = NodeList.Value;
            break;
          case "OPFMessageCopyEncoding":
            ObjData.Encoding = NodeList.Value;
            break;
          case "OPFMessageCopyPriority":
            ObjData.Priority = NodeList.Value;
            break;
          case "OPFMessageCopyWasSent":
            ObjData.WasSent = NodeList.Value;
            break;
          case "OPFMessageCopyIsCalendarMessage":
            ObjData.IsCalendarMessage = NodeList.Value;
            break;
          case "OPFMessageCopyIsMeeting":
            ObjData.IsMeeting = NodeList.Value;
            break;
          case "OPFMessageCopyIsOutgoing":
            ObjData.IsOutgoing = NodeList.Value;
            break;
          case "OPFMessageCopyIsOutgoingMeetingResponse":
            ObjData.IsOutgoingMeetingResponse = NodeList.Value;
            break;
        }
      }
      return ObjData;
    }
  }
}
