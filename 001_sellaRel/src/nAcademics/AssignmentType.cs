/*
 * Describes an assignment type for a school: code, description, major and inactive flags, plus
 * per-student statistics such as percentage and marking-period and year cumulatives. Static
 * methods load types for a school, a section, a view, a single id, or one student's performance,
 * using the school's data provider and cCBO. The BaseObj overrides save or delete through the same
 * provider. TypeId and AssignmentTypeId share one backing field, so either the mapped column or
 * the serialized member sets the id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces;
using quateBex;
using quateBex.nBusObjInterfaces.nAcademics;
using quateBex.nDalInterfaces;

namespace sellaRel.nAcademics
{
    [Serializable()]
	[DataContract(Namespace = "")]
    public class AssignmentType : BaseObj, IAssignmentType, IBaseObj
    {
        #region fields
        private int _assignmentTypeId;
        private string _shortDescription;
        private bool _major;
        private bool _inactive;
        private string _code;
        #endregion
        #region IAssignmentType Members

        #region Db properties

        #region Managed Properties
        [DataMember]
        public int AssignmentTypeId
        {
            get { return _assignmentTypeId; }
            set { _assignmentTypeId = value; }
        }
        /// <summary>
        /// Both column names map here, so a row carrying either assignment_type_id or
        /// AssignmentTypeId fills the id. A null sets 0, and the getter always returns a value,
        /// never null.
        /// </summary>
        [DALColumn( columnName: "assignment_type_id" )]
        [DALColumn( columnName: "AssignmentTypeId" )]
        public int? TypeId
        {
            get { return _assignmentTypeId; }
            set { _assignmentTypeId = ( value.HasValue) ? value.Value : 0; }
        }

        /// <summary>
        /// Three column names feed this one property, and it is serialized under the name Type.
        /// </summary>
        [DataMember(Name="Type")]
        [DALColumn(columnName: "assignment_type")]
        [DALColumn(columnName: "AssignmentType")]
        [DALColumn(columnName: "short_description")]
        public string ShortDescription
        {
            get { return _shortDescription; }
            set { _shortDescription = value; }
        }

        /// <summary>
        /// Major, Inactive and Code carry no DALColumn mapping.
        /// </summary>
        [DataMember]
        public bool Major
        {
            get { return _major; }
            set { _major = value; }
        }

        [DataMember]
        public bool Inactive
        {
            get { return _inactive; }
            set { _inactive = value; }
        }

        [DataMember]
        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }
        #endregion
        #endregion
        #region Derived Properties
        /// <summary>
        /// Not mapped to a column, and nothing in this class assigns it, so it stays null until a
        /// caller sets it.
        /// </summary>
        [DataMember]
        public List<IAssignmentTypeSectionLink> AssignmentTypeSectionLinks
        {
			  get { return _assignmentTypeSectionLinks; }
			  set { _assignmentTypeSectionLinks = value; }
        }
        #endregion
		  private List<IAssignmentTypeSectionLink> _assignmentTypeSectionLinks;
		  
		#region DAL properties
		[DataMember]
		[DALColumn(columnName: "used_on_assignment")]
		public bool UsedOnAssignment
		{
			get { return _usedOnAssignment; }
			set { _usedOnAssignment = value; }
		}
		[DataMember]
		[DALColumn(columnName: "used_in_gradebook")]
		public bool UsedInGradeBook
		{
			get { return _usedInGradebook; }
			set { _usedInGradebook = value; }
		}
		[DataMember]
		[DALColumn(columnName: "marking_period_id")]
		public int MarkingPeriodId
		{
			get { return _markingPeriodId; }
			set { _markingPeriodId = value; }
		}
		[DataMember]
		[DALColumn(columnName: "marking_period_description")]
		public string MarkingPeriodDescription
		{
			get { return _markingPeriodDescription; }
			set { _markingPeriodDescription = value; }
		}
		[DataMember]
		[DALColumn(columnName: "percentage")]
		public double Percentage
		{
			get { return _percentage; }
			set { _percentage = value; }
		}
		[DataMember]
		[DALColumn(columnName: "marking_period_cum")]
		public double MarkingPeriodCum
		{
			get { return _markingPeriodCum; }
			set { _markingPeriodCum = value; }
		}
		[DataMember]
		[DALColumn(columnName: "year_cum")]
		public double YearCum
		{
			get { return _yearCum; }
			set { _yearCum = value; }
		}
		/// <summary>
		/// AssignmentType calculation for a specific student
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="loggedInUserId"></param>
		/// <param name="leadSectionId"></param>
		/// <param name="studentUserId"></param>
		/// <param name="viewerId"></param>
		/// <param name="viewerPersonaId"></param>
		/// <returns></returns>
		public static List<AssignmentType> AssignmentTypePerfomanceGet(int schoolId, int loggedInUserId, int leadSectionId, int studentUserId, int viewerId, int viewerPersonaId)
		{
			// Loads the types with their statistics columns for one student, as seen by the given
			// viewer and viewer persona, within the lead section.
			return cCBO.FillList<AssignmentType>(DbProviderFactory.GetDbProvider(schoolId).AssignmentTypePerfomanceGet(leadSectionId, studentUserId, viewerId, viewerPersonaId));
		}
		#endregion
        #endregion
        #region Derived Properties
		private bool _usedOnAssignment;
		private bool _usedInGradebook;
		private int _markingPeriodId;
		private string _markingPeriodDescription;
		private double _percentage;
		private double _markingPeriodCum;
		private double _yearCum;
		#endregion
        #region Static Methods
        public static List<AssignmentType> AssignmentTypesForSchool( int schoolId)
        {
            // A school id of 0 or below returns an empty list without calling the provider, so
            // callers never receive null here.
            if (schoolId > 0)
            {
                return cCBO.FillList<AssignmentType>(DbProviderFactory.GetDbProvider(schoolId).AssignmentTypesGet());
            }
            return new List<AssignmentType>();
        }

        public static List<AssignmentType> AssignmentTypesForSection(int schoolId, int sectionId)
        {
            // Both ids must be positive. Otherwise an empty list comes back with no provider call.
            if (schoolId > 0 && sectionId > 0)
            {
                return cCBO.FillList<AssignmentType>(DbProviderFactory.GetDbProvider(schoolId).AssignmentTypeGetBySection(sectionId));
            }
            return new List<AssignmentType>();
        }

        public static List<AssignmentType> AssignmentTypesView(int schoolId)
        {
            // Has no id check, unlike the two methods above, so the provider is looked up for
            // whatever id is given.
            return cCBO.FillList<AssignmentType>(DbProviderFactory.GetDbProvider(schoolId).AssignmentTypesView());
        }

        public static AssignmentType AssignmentTypeGet( int schoolId, int assignmentTypeId)
        {
            // FillType builds a single AssignmentType from the provider's result for one id.
            return cCBO.FillType<AssignmentType>(DbProviderFactory.GetDbProvider(schoolId).AssignmentTypeGet(assignmentTypeId));
        }
        #endregion
        #region implemented abstract methods of BaseObj
        /// <summary>
        /// Sets the modifying user before the save so the provider receives it. Create and update
        /// both call the same AssignmentTypeSave, and both return 0 rather than a new id. Each
        /// needs school_id to hold a value.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;
            DbProviderFactory.GetDbProvider(school_id.Value).AssignmentTypeSave(this);
            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;
            DbProviderFactory.GetDbProvider(school_id.Value).AssignmentTypeSave(this);
            return 0;
        }

        /// <summary>
        /// Deletes by AssignmentTypeId alone through the school's provider, and also reads
        /// school_id with .Value.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).AssignmentTypeDelete(this.AssignmentTypeId);
            return 0;
        }
        #endregion
    }
}
