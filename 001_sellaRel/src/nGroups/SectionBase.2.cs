using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using sellaRel.nSchoolInfo;
using quateBex;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using clEnum;
using clEnum.nSchoolYear.nSchoolYearInterfaces;
using System.Data;
using System.Xml.Linq;
using ActionType = clEnum.cEnum.ActionType;
using AssociationEnum = clEnum.cEnum.AssociationEnum;
using OfferingTypeEnum = clEnum.cEnum.OfferingTypeEnum;

namespace sellaRel.nGroups 
{
    // FB1515.52161.1: Fix SectionId type on POST - must be a nullable int
    [DataContract(Namespace = "")]
    [KnownType( typeof( sellaRel.nSchoolInfo.Duration ) )] // 13849 6/14/2016 element was ISchoolYear which is an Interface (to sort of force other objects to implement SchoolYearProperties 
    [DebuggerDisplay("PD SectionID = {Id}")]
    public class SectionBase : BaseObj, ISection
    {
        #region Properties

        protected AssociationEnum _association;
        [WebApiNotExposed]
        public AssociationEnum Association
        {
            get { return _association; }
            set { MakeDirty(); _association = value; }

        }

        [WebApiNotExposed]
        [DALColumn("association_id")]
        public int AssociationId
        {
            get { return (int)Association; }
            set { MakeDirty(); Association = (AssociationEnum)value; }
        }

        [DataMember]
        [DALColumn("pk", SortOrder = 0)]
        [DALColumn("section_id", SortOrder = 1)]
        [WebApiNotExposed] // SectionId should not be exposed globally - hides the natural http Id, so Get(Id) automatically gets SectionId - which is wrong.
        public virtual int? Id
        {
            get { return _internal_id; }
            set { MakeDirty(); _internal_id = value; }
        }

        protected int _parentSectionId;
        [DALColumn("parent_section_id")]
        [DataMember]
        [WebApiNotExposed]
        public virtual int ParentSectionId
        {
            get { return _parentSectionId; }
            set { MakeDirty(); _parentSectionId = value; }
        }

        protected int _offeringId;
        [DALColumn("offering_id")]
        [DataMember]
        [WebApiNotExposed]
        [DALColumn("offering_type")]
        public virtual int OfferingId
        {
            get { return _offeringId; }
            set { MakeDirty(); _offeringId = value; }
        }

        protected int _leadSectionId;
        [DALColumn("lead_section_id")]
        [DataMember]
        [WebApiNotExposed]
        public int LeadSectionId
        {
            get { return _leadSectionId; }
            set { MakeDirty(); _leadSectionId = value; }
        }

        protected string _groupName;
        [DALColumn("groupname")]
        [WebApiNotExposed] // 03/04/2014: What are the implications for this being read/write?
        public virtual string GroupName
        {
            get { return _groupName; }
            set { MakeDirty(); _groupName = value; }
        }

        protected string _sectionName;
        [DALColumn("sectionname")]
        [WebApiNotExposed]
        [DALColumn("course_title")]
        [DataMember]
        public virtual string Name
        {
            get { return _sectionName; }
            set { MakeDirty(); _sectionName = value; }
        }

        protected int _owner;
        [DALColumn("owner_id")]
        [WebApiNotExposed]
        public int Owner
        {
            get { return _owner; }
            set { MakeDirty(); _owner = value; }
        }

        protected string _description;
        [DALColumn("description")]
        [DALColumn("ac_section_description")]
        [WebApiNotExposed]
        public virtual string SectionDescription
        {
            get { return _description; }
            set { MakeDirty(); _description = value; }
        }

        protected IDuration _duration;
        [DALSubInfo( typeof( Duration ) )]
        [WebApiNotExposed] // 13849 6/14/2016 Starting to migrate objects off DataMember attribute on properties to fields (which do not get seen by the WebApi attribute observation code by default)
        public IDuration Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        [DataMember(Name = "Duration")]
        private Duration DurationObject
        {
            get { return (Duration)_duration; }
            set { _duration = value; }
        }

        protected string _sectionIdentifier; // 3/25/2015 - old APIGen was on from bus obj
        [DALColumn("identifier")]
        [DALColumn("section_identifier")]
        [DataMember]
        [WebApiNotExposed]
        public string SectionIdentifier
        {
            get { return _sectionIdentifier; }
            set { MakeDirty(); _sectionIdentifier = value; }
        }
        protected string _courseCode; // 4/13 - section level course code 
        [DALColumn("course_code")]
        [DataMember]
        [WebApiNotExposed]
        public string CourseCode
        {
            get { return _courseCode; }
            set { MakeDirty(); _courseCode = value; }
        }

        protected int _roomId;
        [DALColumn("section_room_id")]
        [DataMember]
        [WebApiNotExposed]
        public int RoomId
        {
            get { return _roomId; }
            set { MakeDirty(); _roomId = value; }
        }

        protected int _blockId;
        [DataMember]
        [DALColumn("section_block")]
        [WebApiNotExposed]
        public int BlockId
        {
            get { return _blockId; }
            set { MakeDirty(); _blockId = value; }
        }

        [DALColumn("school_year_label")]
        [DataMember]
        public string SchoolYearLabel { get; set; }

        #endregion

        #region  GetList

        // 8/18/15 got copied from sellaRel.nCourseCatalog.Course And modified
        /// <summary>
        ///  usp_EgGetOffering
        ///  The refactored version of this method is sellaRel.nSchoolInfo.Section : SectionGetBySchoolYear
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="association"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="levelNum"></param>
        /// <param name="durationId"></param>
        /// <param name="offeringType"></param>
        /// <param name="deparmentId"></param>
        /// <param name="gradeId"></param>
        /// <param name="searchBy"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static IEnumerable<SectionBase> GetSections(
            int schoolId, int loggedInUserId, AssociationEnum association, string schoolYearLabel, int levelNum, int durationId,
            OfferingTypeEnum offeringType, int deparmentId, int gradeId,
            SectionBase.SectionSearchOption searchBy, string title)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "GetSections", ActionType.Read);
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).GetSections(loggedInUserId, association, schoolYearLabel, levelNum, durationId,
                                    offeringType, deparmentId, gradeId, (int)searchBy, title);

            return cCBO.FillList<SectionBase>(reader);

        }

        #endregion

        #region GetOfferingsMethods


        /// <summary>
        /// Gets the sections of an offering
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<SectionBase> GetSectionsByOffering(int schoolId, int loggedInUserId, int offeringId, int durationId, string schoolYearLabel)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "GetSectionsByOffering", ActionType.Read);

            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).SectionGetByOffering(offeringId, durationId, schoolYearLabel);
            return cCBO.FillList<SectionBase>(reader);
        }
        
        
        #endregion

        #region Create & Update

        public static void CreateSections(int schoolId, int loggedInUserId, IEnumerable<SectionBase> sections)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "CreateSections", ActionType.Read);

            if (sections == null || sections.Count() == 0)
                return;

            // add offered sections
            DbProviderFactory.GetDbProvider(schoolId).OfferingOffer(
                loggedInUserId,
                CreateOfferingXml(sections),
                OfferingTypeEnum.Course);
        }
        


        /// <summary>
        /// Offers this section as a course
        /// </summary>
        /// <returns></returns>
        //FB1917 03/22/2012
        protected override int CreateObject(int loggedInUserId)
        {
            int schoolId = school_id.Value;

            cLogger.LogBLAction(schoolId, loggedInUserId, "Section Create", ActionType.Read);

            // 13672 6/6/2016 copied logic from CreateSections() above
            int id = DbProviderFactory.GetDbProvider(schoolId).OfferingOffer(loggedInUserId,
                CreateOfferingXml(), OfferingTypeEnum.Course);

            return id; // doesn't contain child sections, just id of this section
        }

        /// <summary>
        /// This only marks as a deleted section, but it is not truly deleted.
        /// </summary>
        /// <param name="loggedInUserId">Logged in user id</param>
        /// <returns></returns>
        protected override int DeleteObject(int loggedInUserId)
        {
            int schoolId = (int)school_id;
            cLogger.LogBLAction(schoolId, loggedInUserId, "Section Delete", ActionType.Read);
            DbProviderFactory.GetDbProvider(schoolId).OfferedSectionDelete(OfferingId, Duration.Id, ParentSectionId, OfferingTypeEnum.Course, null, loggedInUserId);


            return OfferingId;
        }

        #endregion

        #region Utility Methods

        //FB1917 04/07/2012
        protected string CreateOfferingXml()
        {
            return CreateOfferingXml(new List<SectionBase> { this });
        }

        public static string CreateOfferingXml(IEnumerable<SectionBase> sections)
        {
            if (sections == null) throw new ArgumentNullException("sections");

            var parent = new XElement("Offering");
            parent.Add(sections.Select(CreateOfferingXmlItem));
            return parent.ToString();
        }
        protected static XElement CreateOfferingXmlItem(SectionBase item)
        {
            if (item == null) throw new ArgumentNullException("item");

            var section = new XElement("Data");
            section.SetAttributeValue("offering_id", Convert.ToString(item._offeringId));
            section.SetAttributeValue("duration_id", Convert.ToString(item.Duration.Id));

            if (item.RoomId > 0)
                section.SetAttributeValue("room_id", item.RoomId);

            if(item.BlockId > 0)
                section.SetAttributeValue("block_id", item.BlockId);

            if (!string.IsNullOrEmpty(item.SectionIdentifier))
                section.SetAttributeValue("sectionident", item.SectionIdentifier);
            else
                section.SetAttributeValue("sectionident", "-1");

            return section;
        }

        /// <summary>
        /// 
        /// Deletes a section based on a given association and their respective numbers
        /// This is only a logical delete. Non-truly deleted section.
        /// </summary>
        /// maintains the integrity
        /// <param name="schoolId">Temp SchoolId required</param>
        /// <param name="loggedInUserId">Temp UserId required</param>
        /// <param name="sectionId">Section Id</param>
        public static void SectionDelete(int schoolId, int sectionId, int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).SectionDelete(sectionId, loggedInUserId);
        }
        #endregion



        #region Enumerators

        public enum SectionSearchOption
        {
            /// <summary>
            /// Default will bring you only the results based on the course title
            /// </summary>
            Default = 0,
            /// <summary>
            /// Will bring you results based on the course title & department title
            /// </summary>
            Department = 1,
            GradeLevel = 2
        }

        #endregion






    }
}
