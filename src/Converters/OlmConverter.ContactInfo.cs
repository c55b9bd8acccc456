/*
 * Builds a ContactInfoData from one XML element by walking its direct children once. Each child's
 * name is matched against strings that CommonMethods.GetValueFromKey returns for fixed numeric
 * keys, and the child fills the property tied to the first key that matches. Six keys send a child
 * that has nested elements through GetEmailAddresses and store its result. Every other matched key
 * copies the child's text and turns an empty string into null. Children that match no key are
 * skipped, and a later child with the same name overwrites what an earlier one set.
 */
using System.Management;
using System.Xml.Linq;

using System.Resources;
using System.Linq.Expressions;
using Newtonsoft.Json;
using SyreNor;

namespace SyreNor.Converters
{
    partial class OlmConverter
    {


        /// <summary>
        /// get contact data
        /// </summary>
        public ContactInfoData GetContactInfoData(XElement element)
        {
            // The result starts as a fresh object on each call. Properties whose keys never match
            // keep whatever the ContactInfoData constructor gives them, and an element with no
            // children returns that untouched object.
            ContactInfoData d = new ContactInfoData();

            // Only direct children are visited, not deeper descendants. Grandchildren reach the
            // result only through GetEmailAddresses or through the joined text of elem.Value. A
            // null element makes this call throw a NullReferenceException, since nothing checks
            // for it first.
            foreach (var elem in element.Elements())
            {
                // XName.ToString puts the namespace in braces when there is one, so a child named
                // x in a namespace yields "{namespace}x" rather than "x". The keyed strings must
                // match that full form, including case, because the comparisons below use ordinal
                // string equality.
                string propName = elem.Name.ToString();
                // The chain is tested top to bottom and stops at the first equal string, so each
                // child fills at most one property. GetValueFromKey is called again in every test,
                // so a child that matches nothing costs one lookup per branch, several dozen in
                // all, before it falls out of the chain unused.
                if (propName == CommonMethods.GetValueFromKey(30036))
                {
                    // An element of this name with no child elements is skipped entirely, so the
                    // property is not reset, and a value set by an earlier child of the same name
                    // stays. Plain text directly inside such an element is ignored here.
                    if (elem.HasElements)
                    {
                        // Whatever GetEmailAddresses builds from the nested elements is stored as
                        // is. The empty-to-null step applied to the text fields further down is
                        // not applied to it.
                        d.OPFContactCopyDefaultEmailAddress = GetEmailAddresses(elem);
                    }
                }
                else if (propName == CommonMethods.GetValueFromKey(30106))
                {
                    if (elem.HasElements)
                    {
                        // The same GetEmailAddresses routine serves this key, so the nested layout
                        // it reads is shared by all six list-style keys at the top of the chain.
                        d.OPFContactCopyDefaultIMAddress = GetEmailAddresses(elem);
                    }
                }
                else if (propName == CommonMethods.GetValueFromKey(30170))
                {
                    if (elem.HasElements)
                    {
                        // This key and the next two fill three separate properties: the unsuffixed
                        // one, then the ones ending in 1 and 2. Each is set only from a child
                        // carrying its own key, so no value is copied from one to another.
                        d.OPFContactCopyEmailAddressList = GetEmailAddresses(elem);
                    }
                }
                else if (propName == CommonMethods.GetValueFromKey(30234))
                {
                    if (elem.HasElements)
                    {
                        // A second element carrying this same name replaces the earlier result
                        // wholesale rather than merging into it, because the assignment is a plain
                        // overwrite.
                        d.OPFContactCopyEmailAddressList1 = GetEmailAddresses(elem);
                    }
                }
                else if (propName == CommonMethods.GetValueFromKey(30300))
                {
                    if (elem.HasElements)
                    {
                        // Like the branches above, this one needs at least one nested element. A
                        // child holding only text under this name changes nothing in the result.
                        d.OPFContactCopyEmailAddressList2 = GetEmailAddresses(elem);
                    }
                }
                else if (propName == CommonMethods.GetValueFromKey(30366))
                {
                    if (elem.HasElements)
                    {
                        // This is the last branch that handles nested elements. From here to the
                        // end of the chain, each match is treated as a single text value.
                        d.OPFContactCopyIMAddressList = GetEmailAddresses(elem);
                    }
                }
                else if (propName == CommonMethods.GetValueFromKey(30424))
                {
                    // elem.Value returns the text of the element and all its descendants joined
                    // with no separator, so <x><a>1</a><b>2</b></x> gives "12". It never returns
                    // null for an element, so the next line only has to deal with the empty
                    // string.
                    d.OPFContactCopyDueDateTime = elem.Value;
                    // An empty element such as <x/> or <x></x> leaves "" here, which is replaced
                    // by null. Whitespace-only text such as " " is not empty and passes through
                    // unchanged.
                    if (string.IsNullOrEmpty(d.OPFContactCopyDueDateTime)) d.OPFContactCopyDueDateTime = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(30478))
                {
                    // Values are stored as raw strings without parsing. Malformed text in this
                    // element is copied verbatim, and any format check falls to whoever reads the
                    // property later.
                    d.OPFContactCopyStartDateTime = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyStartDateTime)) d.OPFContactCopyStartDateTime = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(30536))
                {
                    d.OPFContactCopyAnniversary = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyAnniversary)) d.OPFContactCopyAnniversary = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(30590))
                {
                    // Phone-style values keep every character the element held, including spaces,
                    // dashes or brackets. No normalising is done here, so two differently
                    // punctuated numbers stay different strings.
                    d.OPFContactCopyAssistantPhone = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyAssistantPhone)) d.OPFContactCopyAssistantPhone = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(30650))
                {
                    d.OPFContactCopyAstrologySign = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyAstrologySign)) d.OPFContactCopyAstrologySign = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(30708))
                {
                    d.OPFContactCopyBloodType = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBloodType)) d.OPFContactCopyBloodType = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(30758))
                {
                    // Each branch reads and then tests the property itself rather than a local
                    // copy. The property briefly holds "" before being set to null, which matters
                    // only if its setter has side effects.
                    d.OPFContactCopyBusinessFax = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessFax)) d.OPFContactCopyBusinessFax = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(30812))
                {
                    d.OPFContactCopyBusinessHomePage = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessHomePage)) d.OPFContactCopyBusinessHomePage = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(30876))
                {
                    d.OPFContactCopyBusinessPhone2 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessPhone2)) d.OPFContactCopyBusinessPhone2 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(30936))
                {
                    // This and the next branch also store raw text, so the property holds exactly
                    // what the element spelled out, for example "true" or "1", with no conversion
                    // to a boolean.
                    d.OPFContactCanDelete = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCanDelete)) d.OPFContactCanDelete = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(30978))
                {
                    d.OPFContactCanEdit = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCanEdit)) d.OPFContactCanEdit = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31016))
                {
                    // No numeric parsing happens here, so "42" and "forty-two" are stored alike.
                    // An element holding "0" is kept as "0", because only the empty string becomes
                    // null.
                    d.OPFContactCopyAge = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyAge)) d.OPFContactCopyAge = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31054))
                {
                    d.OPFContactCopyBirthday = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBirthday)) d.OPFContactCopyBirthday = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31102))
                {
                    d.OPFContactCopyBusinessCity = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessCity)) d.OPFContactCopyBusinessCity = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31158))
                {
                    d.OPFContactCopyBusinessCompany = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessCompany)) d.OPFContactCopyBusinessCompany = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31220))
                {
                    // Several phone-style keys fill distinct properties. The first-match rule
                    // sends each child to exactly one of them based on its name alone, never based
                    // on its content.
                    d.OPFContactCopyBusinessPhone = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessPhone)) d.OPFContactCopyBusinessPhone = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31278))
                {
                    d.OPFContactCopyCellPhone = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCellPhone)) d.OPFContactCopyCellPhone = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31328))
                {
                    d.OPFContactCopyBusinessCountry = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessCountry)) d.OPFContactCopyBusinessCountry = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31390))
                {
                    d.OPFContactCopyBusinessDepartment = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessDepartment)) d.OPFContactCopyBusinessDepartment = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31458))
                {
                    d.OPFContactCopyBusinessOffice = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessOffice)) d.OPFContactCopyBusinessOffice = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31518))
                {
                    d.OPFContactCopyBusinessState = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessState)) d.OPFContactCopyBusinessState = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31576))
                {
                    // When a child has nested markup, those pieces are joined with no separator.
                    // For example, <x><l>1 Main</l><l>Apt 2</l></x> is stored as "1 MainApt 2".
                    d.OPFContactCopyBusinessStreetAddress = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessStreetAddress)) d.OPFContactCopyBusinessStreetAddress = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31650))
                {
                    d.OPFContactCopyBusinessTitle = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessTitle)) d.OPFContactCopyBusinessTitle = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31708))
                {
                    d.OPFContactCopyBusinessZip = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyBusinessZip)) d.OPFContactCopyBusinessZip = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31762))
                {
                    // The whole element text is copied into one string with no decoding or size
                    // limit. A large inline value is therefore held in memory as a single string
                    // inside the result.
                    d.OPFContactCopyContactImage = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyContactImage)) d.OPFContactCopyContactImage = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31818))
                {
                    d.OPFContactCopyDisplayName = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyDisplayName)) d.OPFContactCopyDisplayName = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31872))
                {
                    // This branch and the next fill separate properties, and neither is built from
                    // the other here. If only one appears in the input, the other keeps its
                    // default.
                    d.OPFContactCopyFirstName = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyFirstName)) d.OPFContactCopyFirstName = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31922))
                {
                    d.OPFContactCopyLastName = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyLastName)) d.OPFContactCopyLastName = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(31970))
                {
                    d.OPFContactCopyModDate = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyModDate)) d.OPFContactCopyModDate = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32016))
                {
                    // This key and the next fill two distinct properties from two distinct
                    // elements. Neither is derived from the other here, so the two can disagree if
                    // the input does.
                    d.OPFContactCopyNotes = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyNotes)) d.OPFContactCopyNotes = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32058))
                {
                    d.OPFContactCopyNotesPlain = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyNotesPlain)) d.OPFContactCopyNotesPlain = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32110))
                {
                    d.OPFContactGetFlagStatus = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactGetFlagStatus)) d.OPFContactGetFlagStatus = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32160))
                {
                    // Kept as text like the rest, so the property holds whatever string the
                    // element carried, not a parsed flag. An empty element leaves null rather than
                    // a false value.
                    d.OPFContactIsJapaneseContact = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactIsJapaneseContact)) d.OPFContactIsJapaneseContact = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32218))
                {
                    d.OPFContactType = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactType)) d.OPFContactType = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32250))
                {
                    // The home address parts are filled independently, one property per key. A
                    // partial address in the input leaves the missing parts at their defaults
                    // rather than blank strings.
                    d.OPFContactCopyHomeCity = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyHomeCity)) d.OPFContactCopyHomeCity = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32298))
                {
                    d.OPFContactCopyHomeCountry = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyHomeCountry)) d.OPFContactCopyHomeCountry = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32352))
                {
                    d.OPFContactCopyHomeState = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyHomeState)) d.OPFContactCopyHomeState = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32402))
                {
                    d.OPFContactCopyHomeStreetAddress = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyHomeStreetAddress)) d.OPFContactCopyHomeStreetAddress = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32468))
                {
                    d.OPFContactCopyHomeZip = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyHomeZip)) d.OPFContactCopyHomeZip = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32514))
                {
                    d.OPFContactCopyChildren = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyChildren)) d.OPFContactCopyChildren = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32562))
                {
                    // These numbered properties are filled independently. If only the second and
                    // fourth appear in the input, the others keep their defaults rather than
                    // values shifting down to fill the gap.
                    d.OPFContactCopyCustom1Data = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCustom1Data)) d.OPFContactCopyCustom1Data = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32616))
                {
                    d.OPFContactCopyCustom2Data = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCustom2Data)) d.OPFContactCopyCustom2Data = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32670))
                {
                    d.OPFContactCopyCustom3Data = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCustom3Data)) d.OPFContactCopyCustom3Data = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32724))
                {
                    d.OPFContactCopyCustom4Data = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCustom4Data)) d.OPFContactCopyCustom4Data = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32778))
                {
                    d.OPFContactCopyCustom5Data = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCustom5Data)) d.OPFContactCopyCustom5Data = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32832))
                {
                    // Date-named properties are stored as raw text. Any time-zone or format
                    // handling is left to later code that reads them.
                    d.OPFContactCopyCustomDate1 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCustomDate1)) d.OPFContactCopyCustomDate1 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32886))
                {
                    d.OPFContactCopyCustomDate2 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCustomDate2)) d.OPFContactCopyCustomDate2 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32940))
                {
                    d.OPFContactCopyCustomDate3 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCustomDate3)) d.OPFContactCopyCustomDate3 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(32994))
                {
                    // Like the other numbered sets, each of these phone properties has its own
                    // key, so the order of children in the input does not decide which one is
                    // filled.
                    d.OPFContactCopyCustomPhone1 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCustomPhone1)) d.OPFContactCopyCustomPhone1 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33050))
                {
                    d.OPFContactCopyCustomPhone2 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCustomPhone2)) d.OPFContactCopyCustomPhone2 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33106))
                {
                    d.OPFContactCopyCustomPhone3 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCustomPhone3)) d.OPFContactCopyCustomPhone3 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33162))
                {
                    d.OPFContactCopyCustomPhone4 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyCustomPhone4)) d.OPFContactCopyCustomPhone4 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33218))
                {
                    d.OPFContactCopyFuriganaChildrensNames = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyFuriganaChildrensNames)) d.OPFContactCopyFuriganaChildrensNames = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33294))
                {
                    d.OPFContactCopyHomeFax = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyHomeFax)) d.OPFContactCopyHomeFax = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33340))
                {
                    // This property and the one ending in 2 are filled from different keys. A
                    // second child carrying the first key overwrites this one rather than spilling
                    // into the numbered one.
                    d.OPFContactCopyHomePhone = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyHomePhone)) d.OPFContactCopyHomePhone = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33390))
                {
                    d.OPFContactCopyHomePhone2 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyHomePhone2)) d.OPFContactCopyHomePhone2 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33442))
                {
                    d.OPFContactCopyHomeWebPage = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyHomeWebPage)) d.OPFContactCopyHomeWebPage = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33496))
                {
                    d.OPFContactCopyInterests = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyInterests)) d.OPFContactCopyInterests = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33546))
                {
                    d.OPFContactCopyMiddleName = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyMiddleName)) d.OPFContactCopyMiddleName = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33598))
                {
                    d.OPFContactCopyNickName = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyNickName)) d.OPFContactCopyNickName = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33646))
                {
                    d.OPFContactCopyOtherCity = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyOtherCity)) d.OPFContactCopyOtherCity = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33696))
                {
                    d.OPFContactCopyOtherCountry = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyOtherCountry)) d.OPFContactCopyOtherCountry = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33752))
                {
                    // The properties from here through the other-zip branch repeat the same
                    // copy-and-null pattern. Each is filled only when a child with its exact keyed
                    // name is present.
                    d.OPFContactCopyOtherFax = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyOtherFax)) d.OPFContactCopyOtherFax = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33800))
                {
                    d.OPFContactCopyOtherPhone = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyOtherPhone)) d.OPFContactCopyOtherPhone = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33852))
                {
                    d.OPFContactCopyOtherState = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyOtherState)) d.OPFContactCopyOtherState = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33904))
                {
                    d.OPFContactCopyOtherStreetAddress = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyOtherStreetAddress)) d.OPFContactCopyOtherStreetAddress = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(33972))
                {
                    d.OPFContactCopyOtherZip = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyOtherZip)) d.OPFContactCopyOtherZip = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(34020))
                {
                    // Matching uses the element name only, never its attributes. Attributes on
                    // this or any other child are dropped without being read.
                    d.OPFContactCopyPager = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyPager)) d.OPFContactCopyPager = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(34062))
                {
                    d.OPFContactCopyRadioPhone = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyRadioPhone)) d.OPFContactCopyRadioPhone = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(34114))
                {
                    // The property name starts with "Set" but is still filled here as plain text,
                    // following the same empty-to-null rule as its neighbours.
                    d.OPFContactCopySetNameSuffix = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopySetNameSuffix)) d.OPFContactCopySetNameSuffix = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(34172))
                {
                    d.OPFContactCopySpousesName = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopySpousesName)) d.OPFContactCopySpousesName = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(34226))
                {
                    d.OPFContactCopyTitle = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCopyTitle)) d.OPFContactCopyTitle = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(34268))
                {
                    // These numbered properties are separate from the earlier numbered custom
                    // properties in this chain, even though the names look alike. Each is filled
                    // only by its own key.
                    d.OPFContactCustomData5 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCustomData5)) d.OPFContactCustomData5 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(34314))
                {
                    d.OPFContactCustomData6 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCustomData6)) d.OPFContactCustomData6 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(34360))
                {
                    d.OPFContactCustomData7 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCustomData7)) d.OPFContactCustomData7 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(34406))
                {
                    d.OPFContactCustomData8 = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactCustomData8)) d.OPFContactCustomData8 = null;
                }
                else if (propName == CommonMethods.GetValueFromKey(34452))
                {
                    // As the last test in the chain, this key is compared only after every earlier
                    // test has failed. A child matching it therefore pays for all the preceding
                    // lookups.
                    d.OPFContactMainPhone = elem.Value;
                    if (string.IsNullOrEmpty(d.OPFContactMainPhone)) d.OPFContactMainPhone = null;
                }
            }

            // The returned object may be only partly filled. Nothing here checks that any
            // particular property was found, so callers must allow for unset values.
            return d;
        }

    }



}
