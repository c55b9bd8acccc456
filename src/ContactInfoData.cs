/*
 * Holds one contact's data as a flat set of values that other code fills in and reads back. The
 * class has no constructor and no methods, so every field starts as null and stays null until a
 * caller assigns it through the matching property. Each property passes straight through to one
 * private field, with no checks, conversions or side effects, so a getter returns exactly what its
 * setter last received. Six members hold lists of OLMEmailAddress; all the others are strings,
 * whatever kind of value their names suggest.
 */
using System.Collections.Generic;

namespace SyreNor
{
    /// <summary>
    /// No member is tied to any other. Setting a name, address or phone does not update any related
    /// value, so a caller that wants related members to agree must set each of them.
    /// </summary>
    public class ContactInfoData
    {
        #region：Get/Set
        /// <summary>
        /// The list setters store the caller's List reference itself, not a copy, and the getters
        /// return that same instance. Adding to or removing from a returned list therefore changes
        /// what every other holder of this object sees.
        /// </summary>
        public List<OLMEmailAddress> OPFContactCopyDefaultEmailAddress { get => m_OPFContactCopyDefaultEmailAddress; set => m_OPFContactCopyDefaultEmailAddress = value; }
        /// <summary>
        /// The default-address members are lists like the full address lists, even though their
        /// names say default. An unset list is null rather than empty, so readers should test for
        /// null before iterating.
        /// </summary>
        public List<OLMEmailAddress> OPFContactCopyDefaultIMAddress { get => m_OPFContactCopyDefaultIMAddress; set => m_OPFContactCopyDefaultIMAddress = value; }
        /// <summary>
        /// EmailAddressList, EmailAddressList1 and EmailAddressList2 are three independent fields.
        /// Nothing here merges them or keeps them in step, so a reader that needs every stored
        /// address must read all three.
        /// </summary>
        public List<OLMEmailAddress> OPFContactCopyEmailAddressList { get => m_OPFContactCopyEmailAddressList; set => m_OPFContactCopyEmailAddressList = value; }
        public List<OLMEmailAddress> OPFContactCopyEmailAddressList1 { get => m_OPFContactCopyEmailAddressList1; set => m_OPFContactCopyEmailAddressList1 = value; }
        public List<OLMEmailAddress> OPFContactCopyEmailAddressList2 { get => m_OPFContactCopyEmailAddressList2; set => m_OPFContactCopyEmailAddressList2 = value; }
        /// <summary>
        /// IM addresses use the same element type as the email lists, so the element type does not
        /// tell the two apart; only the property they are stored through does.
        /// </summary>
        public List<OLMEmailAddress> OPFContactCopyIMAddressList { get => m_OPFContactCopyIMAddressList; set => m_OPFContactCopyIMAddressList = value; }
        
        /// <summary>
        /// Date-like values are kept as raw strings, with no parsing or format check. The stored
        /// text keeps whatever format the code that filled it used, and sorting or comparing these
        /// values works on characters, not on dates.
        /// </summary>
        public string OPFContactCopyDueDateTime { get => m_OPFContactCopyDueDateTime; set => m_OPFContactCopyDueDateTime = value; }
        public string OPFContactCopyStartDateTime { get => m_OPFContactCopyStartDateTime; set => m_OPFContactCopyStartDateTime = value; }
        public string OPFContactCopyAnniversary { get => m_OPFContactCopyAnniversary; set => m_OPFContactCopyAnniversary = value; }
        public string OPFContactCopyAssistantPhone { get => m_OPFContactCopyAssistantPhone; set => m_OPFContactCopyAssistantPhone = value; }
        public string OPFContactCopyAstrologySign { get => m_OPFContactCopyAstrologySign; set => m_OPFContactCopyAstrologySign = value; }
        public string OPFContactCopyBloodType { get => m_OPFContactCopyBloodType; set => m_OPFContactCopyBloodType = value; }
        public string OPFContactCopyBusinessFax { get => m_OPFContactCopyBusinessFax; set => m_OPFContactCopyBusinessFax = value; }
        public string OPFContactCopyBusinessHomePage { get => m_OPFContactCopyBusinessHomePage; set => m_OPFContactCopyBusinessHomePage = value; }
        public string OPFContactCopyBusinessPhone2 { get => m_OPFContactCopyBusinessPhone2; set => m_OPFContactCopyBusinessPhone2 = value; }
        /// <summary>
        /// Permission and flag values are strings rather than bools, so callers cannot assume true
        /// or false. Any text can be stored, or null if the property was never set.
        /// </summary>
        public string OPFContactCanDelete { get => m_OPFContactCanDelete; set => m_OPFContactCanDelete = value; }
        public string OPFContactCanEdit { get => m_OPFContactCanEdit; set => m_OPFContactCanEdit = value; }
        /// <summary>
        /// Age is a separate text field from Birthday, and setting one does not recompute the
        /// other.
        /// </summary>
        public string OPFContactCopyAge { get => m_OPFContactCopyAge; set => m_OPFContactCopyAge = value; }
        public string OPFContactCopyBirthday { get => m_OPFContactCopyBirthday; set => m_OPFContactCopyBirthday = value; }
        public string OPFContactCopyBusinessCity { get => m_OPFContactCopyBusinessCity; set => m_OPFContactCopyBusinessCity = value; }
        public string OPFContactCopyBusinessCompany { get => m_OPFContactCopyBusinessCompany; set => m_OPFContactCopyBusinessCompany = value; }
        public string OPFContactCopyBusinessPhone { get => m_OPFContactCopyBusinessPhone; set => m_OPFContactCopyBusinessPhone = value; }
        public string OPFContactCopyCellPhone { get => m_OPFContactCopyCellPhone; set => m_OPFContactCopyCellPhone = value; }
        public string OPFContactCopyBusinessCountry { get => m_OPFContactCopyBusinessCountry; set => m_OPFContactCopyBusinessCountry = value; }


        public string OPFContactCopyBusinessDepartment { get => m_OPFContactCopyBusinessDepartment; set => m_OPFContactCopyBusinessDepartment = value; }
        public string OPFContactCopyBusinessOffice { get => m_OPFContactCopyBusinessOffice; set => m_OPFContactCopyBusinessOffice = value; }
        public string OPFContactCopyBusinessState { get => m_OPFContactCopyBusinessState; set => m_OPFContactCopyBusinessState = value; }
        public string OPFContactCopyBusinessStreetAddress { get => m_OPFContactCopyBusinessStreetAddress; set => m_OPFContactCopyBusinessStreetAddress = value; }
        public string OPFContactCopyBusinessTitle { get => m_OPFContactCopyBusinessTitle; set => m_OPFContactCopyBusinessTitle = value; }
        public string OPFContactCopyBusinessZip { get => m_OPFContactCopyBusinessZip; set => m_OPFContactCopyBusinessZip = value; }
        /// <summary>
        /// The contact image is a string like every other scalar member; this class does not read,
        /// decode or check what the text holds.
        /// </summary>
        public string OPFContactCopyContactImage { get => m_OPFContactCopyContactImage; set => m_OPFContactCopyContactImage = value; }
        /// <summary>
        /// DisplayName is stored, not computed from the first, middle or last name members. It can
        /// disagree with them if only some are updated.
        /// </summary>
        public string OPFContactCopyDisplayName { get => m_OPFContactCopyDisplayName; set => m_OPFContactCopyDisplayName = value; }
        public string OPFContactCopyFirstName { get => m_OPFContactCopyFirstName; set => m_OPFContactCopyFirstName = value; }
        public string OPFContactCopyLastName { get => m_OPFContactCopyLastName; set => m_OPFContactCopyLastName = value; }
        public string OPFContactCopyModDate { get => m_OPFContactCopyModDate; set => m_OPFContactCopyModDate = value; }
        /// <summary>
        /// Notes and NotesPlain are two separate fields, and assigning one leaves the other as it
        /// was. Code that changes the notes must set both if it wants them to agree.
        /// </summary>
        public string OPFContactCopyNotes { get => m_OPFContactCopyNotes; set => m_OPFContactCopyNotes = value; }
        public string OPFContactCopyNotesPlain { get => m_OPFContactCopyNotesPlain; set => m_OPFContactCopyNotesPlain = value; }
        /// <summary>
        /// This member and the next two names lack the Copy part that most members use, but they
        /// behave the same way, as plain string fields.
        /// </summary>
        public string OPFContactGetFlagStatus { get => m_OPFContactGetFlagStatus; set => m_OPFContactGetFlagStatus = value; }
        public string OPFContactIsJapaneseContact { get => m_OPFContactIsJapaneseContact; set => m_OPFContactIsJapaneseContact = value; }
        public string OPFContactType { get => m_OPFContactType; set => m_OPFContactType = value; }


        /// <summary>
        /// Home, business and other addresses each have their own city, country, state, street and
        /// zip fields, with no shared address type. Copying an address from one group to another
        /// means assigning each field in turn.
        /// </summary>
        public string OPFContactCopyHomeCity { get => m_OPFContactCopyHomeCity; set => m_OPFContactCopyHomeCity = value; }
        public string OPFContactCopyHomeCountry { get => m_OPFContactCopyHomeCountry; set => m_OPFContactCopyHomeCountry = value; }
        public string OPFContactCopyHomeState { get => m_OPFContactCopyHomeState; set => m_OPFContactCopyHomeState = value; }
        public string OPFContactCopyHomeStreetAddress { get => m_OPFContactCopyHomeStreetAddress; set => m_OPFContactCopyHomeStreetAddress = value; }
        public string OPFContactCopyHomeZip { get => m_OPFContactCopyHomeZip; set => m_OPFContactCopyHomeZip = value; }

        public string OPFContactCopyChildren { get => m_OPFContactCopyChildren; set => m_OPFContactCopyChildren = value; }
        public string OPFContactCopyCustom1Data { get => m_OPFContactCopyCustom1Data; set => m_OPFContactCopyCustom1Data = value; }
        public string OPFContactCopyCustom2Data { get => m_OPFContactCopyCustom2Data; set => m_OPFContactCopyCustom2Data = value; }
        public string OPFContactCopyCustom3Data { get => m_OPFContactCopyCustom3Data; set => m_OPFContactCopyCustom3Data = value; }
        public string OPFContactCopyCustom4Data { get => m_OPFContactCopyCustom4Data; set => m_OPFContactCopyCustom4Data = value; }
        public string OPFContactCopyCustom5Data { get => m_OPFContactCopyCustom5Data; set => m_OPFContactCopyCustom5Data = value; }
        /// <summary>
        /// Custom dates are strings as well, with the same lack of parsing as the other date-like
        /// members.
        /// </summary>
        public string OPFContactCopyCustomDate1 { get => m_OPFContactCopyCustomDate1; set => m_OPFContactCopyCustomDate1 = value; }
        public string OPFContactCopyCustomDate2 { get => m_OPFContactCopyCustomDate2; set => m_OPFContactCopyCustomDate2 = value; }
        public string OPFContactCopyCustomDate3 { get => m_OPFContactCopyCustomDate3; set => m_OPFContactCopyCustomDate3 = value; }
        public string OPFContactCopyCustomPhone1 { get => m_OPFContactCopyCustomPhone1; set => m_OPFContactCopyCustomPhone1 = value; }
        public string OPFContactCopyCustomPhone2 { get => m_OPFContactCopyCustomPhone2; set => m_OPFContactCopyCustomPhone2 = value; }
        public string OPFContactCopyCustomPhone3 { get => m_OPFContactCopyCustomPhone3; set => m_OPFContactCopyCustomPhone3 = value; }
        public string OPFContactCopyCustomPhone4 { get => m_OPFContactCopyCustomPhone4; set => m_OPFContactCopyCustomPhone4 = value; }
        public string OPFContactCopyFuriganaChildrensNames { get => m_OPFContactCopyFuriganaChildrensNames; set => m_OPFContactCopyFuriganaChildrensNames = value; }
        public string OPFContactCopyHomeFax { get => m_OPFContactCopyHomeFax; set => m_OPFContactCopyHomeFax = value; }
        public string OPFContactCopyHomePhone { get => m_OPFContactCopyHomePhone; set => m_OPFContactCopyHomePhone = value; }
        public string OPFContactCopyHomePhone2 { get => m_OPFContactCopyHomePhone2; set => m_OPFContactCopyHomePhone2 = value; }
        public string OPFContactCopyHomeWebPage { get => m_OPFContactCopyHomeWebPage; set => m_OPFContactCopyHomeWebPage = value; }
        public string OPFContactCopyInterests { get => m_OPFContactCopyInterests; set => m_OPFContactCopyInterests = value; }
        public string OPFContactCopyMiddleName { get => m_OPFContactCopyMiddleName; set => m_OPFContactCopyMiddleName = value; }
        public string OPFContactCopyNickName { get => m_OPFContactCopyNickName; set => m_OPFContactCopyNickName = value; }
        public string OPFContactCopyOtherCity { get => m_OPFContactCopyOtherCity; set => m_OPFContactCopyOtherCity = value; }
        public string OPFContactCopyOtherCountry { get => m_OPFContactCopyOtherCountry; set => m_OPFContactCopyOtherCountry = value; }
        public string OPFContactCopyOtherFax { get => m_OPFContactCopyOtherFax; set => m_OPFContactCopyOtherFax = value; }
        public string OPFContactCopyOtherPhone { get => m_OPFContactCopyOtherPhone; set => m_OPFContactCopyOtherPhone = value; }
        public string OPFContactCopyOtherState { get => m_OPFContactCopyOtherState; set => m_OPFContactCopyOtherState = value; }
        public string OPFContactCopyOtherStreetAddress { get => m_OPFContactCopyOtherStreetAddress; set => m_OPFContactCopyOtherStreetAddress = value; }
        public string OPFContactCopyOtherZip { get => m_OPFContactCopyOtherZip; set => m_OPFContactCopyOtherZip = value; }
        public string OPFContactCopyPager { get => m_OPFContactCopyPager; set => m_OPFContactCopyPager = value; }
        public string OPFContactCopyRadioPhone { get => m_OPFContactCopyRadioPhone; set => m_OPFContactCopyRadioPhone = value; }
        /// <summary>
        /// Despite Set in its name, this is a plain property like the rest. It returns exactly what
        /// was assigned and runs no other logic.
        /// </summary>
        public string OPFContactCopySetNameSuffix { get => m_OPFContactCopySetNameSuffix; set => m_OPFContactCopySetNameSuffix = value; }
        public string OPFContactCopySpousesName { get => m_OPFContactCopySpousesName; set => m_OPFContactCopySpousesName = value; }
        public string OPFContactCopyTitle { get => m_OPFContactCopyTitle; set => m_OPFContactCopyTitle = value; }
        /// <summary>
        /// CustomData5 is a different field from Custom5Data above, so writing one does not change
        /// the other.
        /// </summary>
        public string OPFContactCustomData5 { get => m_OPFContactCustomData5; set => m_OPFContactCustomData5 = value; }
        public string OPFContactCustomData6 { get => m_OPFContactCustomData6; set => m_OPFContactCustomData6 = value; }
        public string OPFContactCustomData7 { get => m_OPFContactCustomData7; set => m_OPFContactCustomData7 = value; }
        public string OPFContactCustomData8 { get => m_OPFContactCustomData8; set => m_OPFContactCustomData8 = value; }

        /// <summary>
        /// MainPhone is independent of the business, home, cell and other phone members; nothing
        /// here copies one into another.
        /// </summary>
        public string OPFContactMainPhone { get => m_OPFContactMainPhone; set => m_OPFContactMainPhone = value; }
        #endregion

        #region
        /// <summary>
        /// Each backing field serves exactly one property above. None of them has an initializer,
        /// so the list fields start as null, not as empty lists.
        /// </summary>
        private List<OLMEmailAddress> m_OPFContactCopyDefaultEmailAddress;
        private List<OLMEmailAddress> m_OPFContactCopyDefaultIMAddress;
        private List<OLMEmailAddress> m_OPFContactCopyEmailAddressList;
        private List<OLMEmailAddress> m_OPFContactCopyEmailAddressList1;
        private List<OLMEmailAddress> m_OPFContactCopyEmailAddressList2;
        private List<OLMEmailAddress> m_OPFContactCopyIMAddressList;

        /// <summary>
        /// String fields also start as null, so a property that was never assigned returns null
        /// rather than an empty string.
        /// </summary>
        private string m_OPFContactCopyDueDateTime;
        private string m_OPFContactCopyStartDateTime;
        private string m_OPFContactCopyAnniversary;
        private string m_OPFContactCopyAssistantPhone;
        private string m_OPFContactCopyAstrologySign;
        private string m_OPFContactCopyBloodType;
        private string m_OPFContactCopyBusinessFax;
        private string m_OPFContactCopyBusinessHomePage;
        private string m_OPFContactCopyBusinessPhone2;
        private string m_OPFContactCanDelete;
        private string m_OPFContactCanEdit;
        private string m_OPFContactCopyAge;
        private string m_OPFContactCopyBirthday;
        private string m_OPFContactCopyBusinessCity;
        private string m_OPFContactCopyBusinessCompany;
        private string m_OPFContactCopyBusinessPhone;
        private string m_OPFContactCopyCellPhone;
        private string m_OPFContactCopyBusinessCountry;
        private string m_OPFContactCopyBusinessDepartment;
        private string m_OPFContactCopyBusinessOffice;
        private string m_OPFContactCopyBusinessState;
        private string m_OPFContactCopyBusinessStreetAddress;
        private string m_OPFContactCopyBusinessTitle;
        private string m_OPFContactCopyBusinessZip;
        private string m_OPFContactCopyContactImage;
        private string m_OPFContactCopyDisplayName;
        private string m_OPFContactCopyFirstName;
        private string m_OPFContactCopyLastName;
        private string m_OPFContactCopyModDate;
        private string m_OPFContactCopyNotes;
        private string m_OPFContactCopyNotesPlain;
        private string m_OPFContactGetFlagStatus;
        private string m_OPFContactIsJapaneseContact;
        private string m_OPFContactType;

        private string m_OPFContactCopyHomeCity;
        private string m_OPFContactCopyHomeCountry;
        private string m_OPFContactCopyHomeState;
        private string m_OPFContactCopyHomeStreetAddress;
        private string m_OPFContactCopyHomeZip;
        private string m_OPFContactCopyChildren;
        private string m_OPFContactCopyCustom1Data;
        private string m_OPFContactCopyCustom2Data;
        private string m_OPFContactCopyCustom3Data;
        private string m_OPFContactCopyCustom4Data;
        private string m_OPFContactCopyCustom5Data;
        private string m_OPFContactCopyCustomDate1;
        private string m_OPFContactCopyCustomDate2;
        private string m_OPFContactCopyCustomDate3;
        private string m_OPFContactCopyCustomPhone1;
        private string m_OPFContactCopyCustomPhone2;
        private string m_OPFContactCopyCustomPhone3;
        private string m_OPFContactCopyCustomPhone4;
        private string m_OPFContactCopyFuriganaChildrensNames;
        private string m_OPFContactCopyHomeFax;
        private string m_OPFContactCopyHomePhone;
        private string m_OPFContactCopyHomePhone2;
        private string m_OPFContactCopyHomeWebPage;

        private string m_OPFContactCopyInterests;
        private string m_OPFContactCopyMiddleName;
        private string m_OPFContactCopyNickName;
        private string m_OPFContactCopyOtherCity;
        private string m_OPFContactCopyOtherCountry;
        private string m_OPFContactCopyOtherFax;
        private string m_OPFContactCopyOtherPhone;
        private string m_OPFContactCopyOtherState;
        private string m_OPFContactCopyOtherStreetAddress;
        private string m_OPFContactCopyOtherZip;
        private string m_OPFContactCopyPager;
        private string m_OPFContactCopyRadioPhone;
        private string m_OPFContactCopySetNameSuffix;
        private string m_OPFContactCopySpousesName;
        private string m_OPFContactCopyTitle;
        /// <summary>
        /// These four fields back the CustomData5 to CustomData8 properties and are separate from
        /// the Custom1Data to Custom5Data fields above.
        /// </summary>
        private string m_OPFContactCustomData5;
        private string m_OPFContactCustomData6;
        private string m_OPFContactCustomData7;
        private string m_OPFContactCustomData8;
        /// <summary>
        /// To add a new contact value, add both a field in this region and a matching pass-through
        /// property in the first region.
        /// </summary>
        private string m_OPFContactMainPhone;
        #endregion
    }
}
