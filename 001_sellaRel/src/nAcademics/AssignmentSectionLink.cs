/*
 * Holds one assignment's link to a class section: its assign and due dates and times, publish
 * flags, marking period, and grade and submission markers. These are mapped to data columns
 * through DALColumn and exposed to DataContract serialization. Dates and times are stored as
 * DateTime and TimeSpan fields. The serialized forms are string properties over the same fields,
 * so setting either form changes the other. The static pair turns a list of links into an Indexes
 * XML document and sends it, with the acting user, to the school's data provider in one update
 * call.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using System.Xml;
using sellaRel.nGroups;

namespace sellaRel.nAcademics
{
	/// <summary>
	/// KnownType lets the serializer accept a SectionBase for the contract member named Section,
	/// which is written through the private SectionObject property below.
	/// </summary>
	[DataContract(Namespace = "")]
    [KnownType(typeof(SectionBase))]
    public class AssignmentSectionLink : IAssignmentSectionLink
    {
        #region Fields
        private int _assignmentId;
        private int _schoolId;
        private int _assignmentIndexId;
        private int _sectionId;
        private DateTime _insertDate;
        /// <summary>
        /// _aDate and _aTime hold the assign date and time separately, and _dDate and _dTime do the
        /// same for the due side. _dateAssigned and _dateDue are separate columns that nothing here
        /// derives from them.
        /// </summary>
        private DateTime _aDate;
        private TimeSpan _aTime;
        private DateTime _dDate;
        private TimeSpan _dTime;
        private DateTime _dateAssigned;
        private DateTime _dateDue;
        private bool _publishInd;
        private bool _publishOnAssignedInd;
        private int _markingPeriodId;
        private ISection _section;
        private bool _hasGrades;
        private bool _dropboxSubmitted;
        private bool _hasAssessmentResults;
        private bool _hasGradeDetails;
        private bool _hasGradeValues;
        #endregion
        #region Properties
        [DataMember]
        [DALColumn(columnName: "assignment_id")]
        public int AssignmentId
        {
            get { return _assignmentId; }
            set { _assignmentId = value; }
        }
        [DataMember]
        [DALColumn(columnName: "assignment_index_id")]
        public int AssignmentIndexId
        {
            get { return _assignmentIndexId; }
            set { _assignmentIndexId = value; }
        }
        [DataMember]
        [DALColumn(columnName: "school_id")]
        public int SchoolId
        {
            get { return _schoolId; }
            set { _schoolId = value; }
        }
        [DataMember]
        [DALColumn(columnName: "section_id")]
        public int SectionId
        {
            get { return _sectionId; }
            set { _sectionId = value; }
        }
	    [DALColumn(columnName: "")]
	    public DateTime InsertDate
		{
			get { return _insertDate; }
			set { _insertDate = value; }
		}
		/// <summary>
		/// Serialized text for the insert date, using the current culture's short date pattern
		/// ("d"). A string that fails to parse is ignored and the previous date stays, so an empty
		/// or malformed value never clears the field.
		/// </summary>
		[DataMember]
		public string DateInsert
		{
			get { return _insertDate.ToString("d"); }
			set
			{
				DateTime tmp;
				if( DateTime.TryParse( value, out tmp ))
				{
					_insertDate = tmp;
				}
			}
		}
		[DALColumn(columnName: "a_date")]
		public DateTime ADate
		{
			get { return _aDate; }
			set { _aDate = value; }
		}
		/// <summary>
		/// Same text wrapper as DateInsert, over ADate.
		/// </summary>
		[DataMember]
		public string AssignmentDate
		{
			
			get { return _aDate.ToString("d"); }
			set
			{
				DateTime tmp;
				if (DateTime.TryParse(value, out tmp))
				{
					_aDate = tmp;
				}
			}
		}
		[DALColumn(columnName: "a_time")]
		public TimeSpan ATime
		{
			get { return _aTime; }
			set { _aTime = value; }
		}
		/// <summary>
		/// TimeSpan.ToString gives the constant format, so 8:30 am stored as a TimeSpan reads back
		/// as "08:30:00". An unparseable string leaves the time unchanged.
		/// </summary>
		[DataMember]
		public string AssignmentTime
		{
			get { return _aTime.ToString(); }
			set
			{
				TimeSpan tmp;
				if( TimeSpan.TryParse( value, out tmp ))
				{
					_aTime = tmp;
				}
			}
		}

		[DALColumn(columnName: "d_date")]
        public DateTime DDate
        {
            get { return _dDate; }
            set { _dDate = value; }
        }
		/// <summary>
		/// The getter uses the short date pattern, so the string form carries only the date part of
		/// DDate.
		/// </summary>
		[DataMember]
		public string DueDate
		{
			get { return _dDate.ToString( "d" ); }
			set
			{
				DateTime tmp;
				if (DateTime.TryParse(value, out tmp))
				{
					_dDate = tmp;
				}
			}
		}
		[DALColumn(columnName: "d_time")]
        public TimeSpan DTime
        {
            get { return _dTime; }
            set { _dTime = value; }
        }
		[DataMember]
		public string DueTime
		{
			get { return _dTime.ToString(); }
			set
			{
				TimeSpan tmp;
				if (TimeSpan.TryParse(value, out tmp))
				{
					_dTime = tmp;
				}
			}
		}
		[DALColumn(columnName: "date_assigned")]
        public DateTime DateAssigned
        {
            get { return _dateAssigned; }
            set { _dateAssigned = value; }
        }
        [DALColumn(columnName: "date_due")]
        public DateTime DateDue
        {
            get { return _dateDue; }
            set { _dateDue = value; }
        }
		[DataMember]
		[DALColumn(columnName: "publish_ind")]
        public bool PublishInd
        {
            get { return _publishInd; }
            set { _publishInd = value; }
        }
		[DataMember]
        [DALColumn(columnName: "publish_on_assigned_ind")]
        public bool PublishOnAssignedInd
        {
            get { return _publishOnAssignedInd; }
            set { _publishOnAssignedInd = value; }
        }
		[DataMember]
        [DALColumn(columnName: "marking_period_id")]
        public int MarkingPeriodId
        {
            get { return _markingPeriodId; }
            set { _markingPeriodId = value; }
        }
		/// <summary>
		/// Callers see the interface type, while DALSubInfo names SectionBase as the concrete type
		/// to build the section from.
		/// </summary>
		[DALSubInfo(typeof(SectionBase))]
        public ISection Section
        {
            get { return _section; }
            set { _section = value; }
        }

		/// <summary>
		/// The contract member named Section is this private property. Its getter casts the stored
		/// section to SectionBase, so anything serialized must hold a SectionBase or null.
		/// </summary>
		[DataMember( Name="Section" )]
		private SectionBase SectionObject
		{
			get { return (SectionBase)_section; }
			set { _section = value; }
		}

		[DataMember]
		[DALColumn( columnName: "has_grades" )]
		public bool HasGrades
		{
			get { return _hasGrades; }
			set { _hasGrades = value; }
		}

		[DataMember]
		[DALColumn(columnName: "has_grade_details")]
		public bool HasGradeDetails
		{
			get { return _hasGradeDetails; }
			set { _hasGradeDetails = value; }
		}

		[DataMember]
		[DALColumn(columnName: "has_grade_values")]
		public bool HasGradeValues
		{
			get { return _hasGradeValues; }
			set { _hasGradeValues = value; }
		}

		[DataMember]
		[DALColumn( columnName: "drop_box_submitted" )]
		public bool DropBoxSubmitted
		{
			get { return _dropboxSubmitted; }
			set { _dropboxSubmitted = value; }
		}

		[DataMember]
		[DALColumn( columnName: "has_assessment_results" )]
		public bool HasAssessmentResults
		{
			get { return _hasAssessmentResults; }
			set { _hasAssessmentResults = value; }
		}
    #endregion
	
		#region Static methods
	
		/// <summary>
		/// Builds the XML first and sends it in one call, so all listed indexes reach the provider
		/// together. A null list sends an empty string.
		/// </summary>
		public static void AssignmentIndexUpdate(int schoolId, int userId, List<AssignmentSectionLink> items)
		{
			IDbDataProviderForAssignment db = DbProviderFactory.GetDbProvider(schoolId);
			db.AssignmentIndexUpdate(userId, BuildAssignmentIndexUpdateXml(items));
		}

		/// <summary>
		/// Writes one Index element per link under an Indexes root through the ToXml extension.
		/// Each element has attributes for the index id, assign date, assign time, due date, and a
		/// send_notif flag of "1" or "0" taken from PublishInd. The due attribute is built from
		/// DDate alone, and DTime is not written. For example, PublishInd true with AssignmentTime
		/// "08:30:00" yields assigned_time="08:30:00" and send_notif="1".
		/// </summary>
		public static string BuildAssignmentIndexUpdateXml(IEnumerable<AssignmentSectionLink> items)
		{
			if (items != null)
			{
				return items.ToXml("Indexes", "Index",
					delegate(XmlWriter writer, AssignmentSectionLink item)
					{
						writer.WriteAttributeString("assignment_index_id", item.AssignmentIndexId.ToString());
						writer.WriteAttributeString("assigned_date", item.ADate.ToSortableDateString());
						writer.WriteAttributeString("assigned_time", item.AssignmentTime);
						writer.WriteAttributeString("due_datetime", item.DDate.ToSortableDateString());
						writer.WriteAttributeString("send_notif", item.PublishInd ? "1" : "0");
					}
				);
			}
			// A null sequence gives an empty string rather than an empty Indexes document.
			return "";
		}//eom 
		#endregion
    }//eoc
}
