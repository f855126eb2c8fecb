#region CHANGE LOG
// 03/29/10 DJL Added mods to distinguish between Course, Schedule_Card, and Athletic_Team section objects and DB transactions.
// 04/01/10 DJL Replaced passing of AthleticTeam object to offering with passing of just Department (as "Course") to make CreateOfferingXml method more generic and not duplicate it in AthleticTeam.
// 05/06/10 DJL Moved the destination of CreateOfferingXML methods from CourseSection to SectionBase, in order to be consistent with the management of the SectionName property.
// 05/07/10 DJL AT-4494 Added CourseCode property to be used from CourseSection, ScheduleCardSection and AthleticTeam classes.
// 02/02/10 PBI SY Update - Added properties for SchoolYear filters.
#endregion

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using sellaRel.nSchoolInfo;
using quateBex;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using clEnum;

namespace sellaRel.nGroups
{
    /// <summary>
    /// This is a Group (Section or Activity) for a given Duration.
    /// </summary>
    /// <notes>
    /// There is a little blip in the idea of Section and ActivitySection.  You may CreateSections for a group of activities without
    /// giving a date.  This is really bad.  But it is supported.  ActivityGroupCollections know better.  But its no fun, and
    /// we may remove support for that later on.
    /// </notes>
    [DataContract(Namespace = "")]
    [KnownType(typeof(Duration))]
    [DebuggerDisplay("PD SectionID = {Id}")]
    public class SectionBase : BaseObj, ISection
    {
        #region Properties

        protected cEnum.AssociationEnum _association;
        /// <summary>
        /// 03/29/10 DJL Added to support logic derived from value of "association_id".
        /// </summary>
        [WebApiNotExposed]
        public cEnum.AssociationEnum Association
        {
            get { return _association; }
            set
            {
                // Marks the object as changed before storing the new value; every setter in this
                // class makes this call first, except those of Duration, DurationObject and
                // SchoolYearLabel.
                MakeDirty();
                _association = value;
            }
        }

        /// <summary>
        /// This one is a little weird.  This property will get used by the DAL.  However, because 
        /// this object uses 'section_id', we wouldn't want two internal properties that get used
        /// by Save(), so just made the DALColumn name 'association_id' fake.
        /// </summary>
        [DALColumn("association_id")]
        [WebApiNotExposed]
        public int AssociationId
        {
            // Exposes the enum as its underlying int, so an Association whose value is 2 reads
            // back as 2. The setter casts any int back to the enum without checking that it names
            // a defined member.
            get { return (int)Association; }
            set { MakeDirty(); Association = (cEnum.AssociationEnum)value; }
        }

        /// <summary>
        /// 04/01/10 - DJL Changed XML element name from "leadsection_id" to "section_id" in order to ensure that subclasses work (CourseSection derived from SectionBase).
        /// </summary>
        [DataMember]
        [DALColumn("section_id", SortOrder = 1)]
        [DALColumn("pk", SortOrder = 0)]
        [WebApiNotExposed]
        public virtual int? Id
        {
            // Reads and writes the inherited _internal_id field. Subclasses that override Id, such
            // as AthleticTeam, delegate here, so the team key and the section key live in one
            // field.
            get { return _internal_id; }
            set { MakeDirty(); _internal_id = value; }
        }

        /// <summary>
        /// Parent section key. DeleteObject passes it to OfferedSectionDelete, and AthleticTeam
        /// reloads it from the database before it creates or deletes a team.
        /// </summary>
        protected int _parentSectionId;
        /// <summary>
        /// 03/29/10 DJL Deleted unused property "Parent".
        /// </summary>
        [DataMember]
        [DALColumn("parent_section_id")]
        [WebApiNotExposed]
        public virtual int ParentSectionId
        {
            get { return _parentSectionId; }
            set { MakeDirty(); _parentSectionId = value; }
        }

        /// <summary>
        /// Key of the offering this section belongs to. CreateOfferingXmlItem writes it as the
        /// offering_id attribute, and DeleteObject both passes it to the provider and returns it.
        /// </summary>
        protected int _offeringId;
        /// <summary>
        /// 03/29/10 DJL Deleted unused property "DepartmentId".  "offering_type" will be assigned by underlying stored procedure at create time.
        /// </summary>
        [DataMember]
        [DALColumn("offering_id")]
        [DALColumn("offering_type")]
        [WebApiNotExposed]
        public virtual int OfferingId
        {
            get { return _offeringId; }
            set { MakeDirty(); _offeringId = value; }
        }

        protected int _leadSectionId;
        /// <summary>
        /// 03/29/10 DJL Added to enable Sections to deleted by using this key.
        /// </summary>
        [DataMember]
        [DALColumn("lead_section_id")]
        [WebApiNotExposed]
        public int LeadSectionId
        {
            get { return _leadSectionId; }
            set { MakeDirty(); _leadSectionId = value; }
        }

        protected string _groupName;
        /// <summary>
        /// 03/29/10 DJL Added to expose this attribute.
        /// </summary>
        [DALColumn("groupname")]
        [WebApiNotExposed]
        public virtual string GroupName
        {
            get { return _groupName; }
            set { MakeDirty(); _groupName = value; }
        }

        /// <summary>
        /// Backing field for Name. AthleticTeam overrides Name to read and write SectionDescription
        /// instead, so for a team this field is never set through Name.
        /// </summary>
        protected string _sectionName;
        /// <summary>
        /// 04/01/10 DJL Added this comment to remind ourselves to try to unravel the two competing elements: "Name" and "SectionName" in regards to controlling the 
        /// logic that controls the dependency between AthleticTeam as a subtype and CourseSection as a supertype... Will require some serious revamping of CourseSection.
        /// </summary>
        [DataMember]
        [DALColumn("sectionname")]
        [DALColumn("course_title")]
        [WebApiNotExposed]
        public virtual string Name
        {
            get { return _sectionName; }
            set { MakeDirty(); _sectionName = value; }
        }

        /// <summary>
        /// Held as the interface. The setter does not call MakeDirty, so replacing only the
        /// duration does not flag the object as changed.
        /// </summary>
        protected IDuration _duration;
        /// <summary>
        /// 03/29/10 DJL Added to expose this attribute.
        /// </summary>
        [DALSubInfo(typeof(Duration))]
        [WebApiNotExposed]
        public IDuration Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        /// <summary>
        /// Serialized under the name Duration in place of the interface-typed property. Because of
        /// the cast, _duration must be a Duration or null when the object is serialized; any other
        /// IDuration throws InvalidCastException.
        /// </summary>
        [DataMember(Name = "Duration")]
        private Duration DurationObject
        {
            get { return (Duration)_duration; }
            set { _duration = value; }
        }

        protected int _owner;
        /// <summary>
        /// 03/29/10 DJL Added to expose this attribute.
        /// </summary>
        [DALColumn("owner_id")]
        [WebApiNotExposed]
        public int Owner
        {
            get { return _owner; }
            set { MakeDirty(); _owner = value; }
        }

        /// <summary>
        /// Shared by SectionDescription and, in AthleticTeam, by the overridden Name, so setting
        /// either one on a team changes both.
        /// </summary>
        protected string _description;
        /// <summary>
        /// 03/29/10 DJL Replaced mapping to Name.
        /// </summary>
        [DALColumn("ac_section_description")]
        [DALColumn("description")]
        [WebApiNotExposed]
        public virtual string SectionDescription
        {
            get { return _description; }
            set { MakeDirty(); _description = value; }
        }

        /// <summary>
        /// When this is null or empty, CreateOfferingXmlItem sends -1 as the section identifier.
        /// </summary>
        protected string _sectionIdentifier;
        /// <summary>
        /// 03/29/10 PBI - Added (already existed as a string value in DB).
        /// </summary>
        [DALColumn("identifier")]
        [DALColumn("section_identifier")]
        [DataMember]
        [WebApiNotExposed]
        public string SectionIdentifier
        {
            get { return _sectionIdentifier; }
            set { MakeDirty(); _sectionIdentifier = value; }
        }

        protected string _courseCode;
        /// <summary>
        /// 04/23/10 DJL Promoted the sellaRel.nGroups.CourseSection._courseCode property in its subtype hierarchy to clBLD.nGroups.SectionBase in order to enable reuse in
        /// sellaRel.nAthletics.AthleticTeam as well without having to add another in Rule-of-Three, which requires so many additional mappings for just one field.
        /// </summary>
        [DataMember]
        [DALColumn("course_code")]
        [WebApiNotExposed]
        public string CourseCode
        {
            get { return _courseCode; }
            set { MakeDirty(); _courseCode = value; }
        }

        /// <summary>
        /// Only values above zero are written to the offering XML; zero leaves the room_id
        /// attribute out.
        /// </summary>
        protected int _roomId;
        /// <summary>
        /// 05/22/10 PBI - Added to Section. 
        /// </summary>
        [DataMember]
        [DALColumn("section_room_id")]
        [WebApiNotExposed]
        public int RoomId
        {
            get { return _roomId; }
            set { MakeDirty(); _roomId = value; }
        }

        /// <summary>
        /// Only values above zero are written to the offering XML; zero leaves the block_id
        /// attribute out.
        /// </summary>
        protected int _blockId;
        /// <summary>
        /// 05/22/10 PBI - Added to Section. 
        /// </summary>
        [DataMember]
        [DALColumn("section_block")]
        [WebApiNotExposed]
        public int BlockId
        {
            get { return _blockId; }
            set { MakeDirty(); _blockId = value; }
        }


        /// <summary>
        /// 02/02/10 PBI SY Update
        /// </summary>
        [DataMember]
        [DALColumn("school_year_label")]
        public string SchoolYearLabel { get; set; }

        #endregion

        // ^^ Properties ^^
        // vv Public Methods vv

        #region Section Static Methods

        public enum SectionSearchOption
        {
            /// <summary>
            /// GetSections sends the numeric value of the chosen option to the data provider.
            /// Renumbering or reordering these members therefore changes the search that reaches
            /// the database.
            /// </summary>
            Default = 0,
            Department = 1,
            GradeLevel = 2
        }

        /// <param name="schoolId">ID of the school, we need this to get the right data provider.</param>
        /// <param name="loggedInUserId">ID of the logged in user.</param>
        /// <param name="durationId">ID of the Duration of the Section Group.</param>
        /// <param name="association"></param>
        /// <param name="offeringType">Offering department to fetch.</param>
        /// <returns>a list of sections.</returns>
        /// <exception cref="arg:BBBLDataException"></exception>
        /// <notes></notes>
        public static IEnumerable<SectionBase> GetSections(int schoolId, int loggedInUserId, cEnum.AssociationEnum association, string schoolYearLabel, int levelNum, int durationId, cEnum.OfferingTypeEnum offeringType, int deparmentId, int gradeId, SectionSearchOption searchBy, string title)
        {
            // The provider is chosen by school and cast to the school-info interface. If that
            // school's provider does not implement it, the cast throws InvalidCastException.
            var dp = (IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId);
            // All filters go to the provider in a single call, with searchBy converted to its int
            // value. Each returned row is then mapped onto a SectionBase.
            var rdr = dp.GetSections(loggedInUserId, association, schoolYearLabel, levelNum, durationId, offeringType, deparmentId, gradeId, (int)searchBy, title);
            return cCBO.FillList<SectionBase>(rdr);
        }


        /// <summary>
        /// Gets the sections by termid Order by Title.
        /// </summary>
        /// <param name="schoolId">ID of the school, we need this to get the right data provider.</param>
        /// <param name="loggedInUserId">ID of the logged in user, we need this to get the user specific data.</param>
        /// <param name="durationId">ID of the Duration of the Section Group.</param>
        /// <param name="offeringId">ID of Offering.</param>
        /// <param name="schoolYearLabel"></param>
        /// <returns>a list of sections with given termid.</returns>
        /// <exception cref="arg:BBBLDataException"></exception>
        /// <notes></notes>
        /// <remarks>
        /// <para> ----------------------- </para>
        /// <para>  REVISION LOG </para>
        /// <para>  ----------------------- </para>
        /// <para>  02/02/10 PBI SY Update - Added offeringId parameter.</para>
        /// </remarks>
        public static IEnumerable<SectionBase> GetSectionsByOffering(int schoolId, int loggedInUserId, int offeringId, int durationId, string schoolYearLabel)
        {
            var dp = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);
            // Loads the sections of one offering for one duration and school year label. Each row
            // becomes a SectionBase, whatever its association.
            var rdr = dp.SectionGetByOffering(offeringId, durationId, schoolYearLabel);
            return cCBO.FillList<SectionBase>(rdr);
        }

        /// <summary>
        /// Create multiple sections.
        /// </summary>
        /// <param name="schoolId">ID of the school, we need this to get the right data provider.</param>
        /// <param name="loggedInUserId">ID of the logged in user, we need this to get the user specific data.</param>
        /// <param name="sections">List of groups with which  sections are to be created.</param>
        /// <exception cref="arg:BBBLDataException"></exception>
        /// <notes></notes>
        public static void CreateSections(int schoolId, int loggedInUserId, IEnumerable<SectionBase> sections)
        {
            // A null or empty list returns before any provider is fetched, so an empty Offering
            // document is never sent.
            if (sections == null || sections.Count() == 0)
            {
                return;
            }

            // All sections go into one XML document and one OfferingOffer call, always typed as
            // Course whatever each section's Association is. Two sections give one document with
            // two Data elements.
            var xmlString = CreateOfferingXml(sections);
            var dp = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);
            dp.OfferingOffer(loggedInUserId, xmlString, cEnum.OfferingTypeEnum.Course);
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Requires school_id to be set, because its Value is read.
            var dp = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(school_id.Value);

            var xmlString = CreateOfferingXml();
            // The count returned by OfferingOffer becomes the result; it is not the key of a new
            // section.
            var rowsAffected = dp.OfferingOffer(loggedInUserId, xmlString, cEnum.OfferingTypeEnum.Course);

            return rowsAffected;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            var dp = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(school_id.Value);
            // Requires Duration to be set. The section is removed as a Course offering, keyed by
            // offering, duration and parent section, and OfferingId is returned as the result.
            dp.OfferedSectionDelete(OfferingId, Duration.Id, ParentSectionId, cEnum.OfferingTypeEnum.Course, null, loggedInUserId);
            return OfferingId;
        }

        protected string CreateOfferingXml()
        {
            // Wraps this section in a one-element array, so a single create and a bulk create
            // build the same XML.
            return CreateOfferingXml(new[] { this });
        }

        // This overload is required for the Athletic Module GUI client, therefore it must be public.
        public static string CreateOfferingXml(IEnumerable<SectionBase> sections)
        {
            // A null sequence throws ArgumentNullException. An empty sequence yields an Offering
            // element with no children, written as <Offering />.
            if (sections == null)
                throw new ArgumentNullException("sections");

            var offeringEl = new XElement("Offering");
            // Each section becomes one Data child, in input order. Add enumerates the sequence at
            // once, so a null entry throws here while the document is being built.
            offeringEl.Add(sections.Select(CreateOfferingXmlItem));

            // For offering 12, duration 3, room 5, no block and no identifier, the result is
            // <Offering><Data offering_id="12" duration_id="3" room_id="5" sectionident="-1"
            // /></Offering>, with the indentation that XElement.ToString adds.
            return offeringEl.ToString();
        }

        protected static XElement CreateOfferingXmlItem(SectionBase item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            var el = new XElement("Data");
            el.SetAttributeValue("offering_id", item._offeringId.ToString());
            // Duration must be set, because its Id is read without a null check.
            el.SetAttributeValue("duration_id", item.Duration.Id.ToString());
            
            if (item.RoomId > 0) el.SetAttributeValue("room_id", item.RoomId);
            if (item.BlockId > 0) el.SetAttributeValue("block_id", item.BlockId);

            // A null or empty identifier is sent as the literal -1, so the sectionident attribute
            // is always present.
            if (!String.IsNullOrEmpty(item.SectionIdentifier))
                el.SetAttributeValue("sectionident", item.SectionIdentifier);
            else
                el.SetAttributeValue("sectionident", "-1");

            return el;
        }

        /// <param name="schoolId">ID of the school, we need this to get the right data provider.</param>
        /// <param name="sectionId"></param>
        /// <param name="loggedInUserId">ID of the logged in user.</param>
        /// <exception cref="arg:BBBLDataException"></exception>
        /// <notes></notes>
        public static void SectionDelete(int schoolId, int sectionId, int loggedInUserId)
        {
            var dp = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);
            // Calls SectionDelete with only the section key. DeleteObject instead goes through
            // OfferedSectionDelete with the offering, duration and parent keys.
            dp.SectionDelete(sectionId, loggedInUserId);
        }

        #endregion
    }
}
