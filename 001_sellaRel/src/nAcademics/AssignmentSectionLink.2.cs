using System;
using System.Collections.Generic;
using System.Text;
using quateBex;
using quateBex.nBusObjInterfaces.nAcademics;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;
using sellaRel.nGroups;
using quateBex.nBusObjInterfaces.nGroups;
using System.Globalization;
using System.Xml;


namespace sellaRel.nAcademics
{
    /// <summary>
    ///  Business object representation of the Assignment_Section_Link database table.
    /// Used to support the Day_Mgmt page.
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(SectionBase))]
    public class AssignmentSectionLink : IAssignmentSectionLink
    {
        /// <summary>
        /// Assignment Id
        /// </summary>
        [DALColumn("assignment_id")]
        [DataMember]
        public int AssignmentId { 
            get 
            {
                return _assignmentId;
            } 
            set
            {
                this._assignmentId = value;
            }
        
        }
        private int _assignmentId;
        [DataMember]
        [DALColumn("assignment_index_id")]
        public int AssignmentIndexId
        {
            get
            {
                return this._assignmentIndexId;
            }
            set
            {
                this._assignmentIndexId = value;
            }
        }
        private int _assignmentIndexId;

        /// <summary>
        /// School id
        /// </summary>
        [DataMember]
        [DALColumn("school_id")]
        public int SchoolId
        {
            get
            {
                return this._schoolId;
            }
            set
            {
                this._schoolId = value;
            }
        }
        private int _schoolId;

        /// <summary>
        /// Section associated with this instance of AssignmentIndex
        /// </summary>
        [DALColumn("section_id")]
        [DataMember]
        public int SectionId
        {
            get
            {
                return this._sectionId;
            }
            set
            {
                this._sectionId = value;
            }
        }
        private int _sectionId;
        /// <summary>
        /// Full DateTime of when this instance of AssignmentIndex record was created.
        /// </summary>
        [DALColumn("")]
        public DateTime InsertDate
        {
            get
            {
                return this._insertDate;
            }
            set
            {
                this._insertDate = value;
            }
        }
        private DateTime _insertDate;
        /// <summary>
        /// String date of when this instance of AssignmentIndex record was created.
        /// </summary>
        [DataMember]
        public string DateInsert
        {
            get 
            {
                return this._insertDate.ToString("d");
            }
            set
            {
                DateTime temp; 
                if (DateTime.TryParse(value, out temp))
                    this._insertDate = temp;
            }
        }

        /// <summary>
        /// Full DateTime for the date that this AssignmentIndex should be assigned
        /// </summary>
        [DALColumn("a_date")]
        public DateTime ADate
        {
            get
            {
                return this._aDate;
            }
            set
            {
                this._aDate = value;
            }
        }
        private DateTime _aDate;
        /// <summary>
        /// String date for when this index should be assigned
        /// </summary>
        [DataMember]
        public string AssignmentDate
        {
            get
            {
                return this._aDate.ToString("d");
            }
            set
            {
                DateTime temp;
                if (DateTime.TryParse(value, out temp))
                    this._aDate = temp;
            }
        }

        /// <summary>
        /// Full time for when this assignment should be assigned
        /// </summary>
        [DALColumn("a_time")]
        public TimeSpan ATime
        {
            get
            {
                return this._aTime;
            }
            set
            {
                this._aTime = value;
            }
        }
        private TimeSpan _aTime;

        /// <summary>
        /// String time for when this assignment should be assigned
        /// </summary>
        [DataMember]
        public string AssignmentTime
        {
            get
            {
                return this._aTime.ToString();
            }
            set
            {
                TimeSpan temp;
                if (TimeSpan.TryParse(value, out temp))
                    this._aTime = temp;
            }
        }

        /// <summary>
        /// Full DateTime for the date that this assignment is do
        /// </summary>
        [DALColumn("d_date")]
        public DateTime DDate
        {
            get
            {
                return this._dDate;
            }
            set
            {
                this._dDate = value;
            }
        }
        private DateTime _dDate;

        /// <summary>
        /// String of the date on which the Assignment is due
        /// </summary>
        [DataMember]
        public string DueDate
        {
            get
            {
                return this._dDate.ToString("d");
            }
            set
            {
                DateTime temp;
                if (DateTime.TryParse(value, out temp))
                    this._dDate = temp;
            }
        }

        /// <summary>
        /// Full time for when this assignment should be due
        /// </summary>
        [DALColumn("d_time")]
        public TimeSpan DTime
        {
            get
            {
                return this._dTime;
            }
            set
            {
                this._dTime = value;
            }
        }
        private TimeSpan _dTime;

        /// <summary>
        /// String time for when this assignment should be due
        /// </summary>
        [DataMember]
        public string DueTime
        {
            get
            {
                return this._dTime.ToString();
            }
            set
            {
                TimeSpan temp;
                if (TimeSpan.TryParse(value, out temp))
                    this._dTime = temp;
            }
        }

        /// <summary>
        /// Date when this assignment will be assigned.
        /// </summary>
        [DALColumn("date_assigned")]
        public DateTime DateAssigned
        {
            get
            {
                return this._dateAssigned;
            }
            set
            {
                this._dateAssigned = value;
            }
        }
        private DateTime _dateAssigned;

        /// <summary>
        /// Date when this assignment will be due
        /// </summary>
        [DALColumn("date_due")]
        public DateTime DateDue
        {
            get
            {
                return this._dateDue;
            }
            set
            {
                this._dateDue = value;
            }
        }
        private DateTime _dateDue;

        /// <summary>
        /// Flag indicating assignment is used
        /// </summary>
        [DataMember]
        [DALColumn("publish_ind")]
        public bool PublishInd
        {
            get
            {
                return this._publishInd;
            }
            set
            {
                this._publishInd = value;
            }
        }
        private bool _publishInd; 
        /// <summary>
        /// Flag indicating assignment will be published on the assigned date
        /// </summary>
        [DALColumn("publish_on_assigned_ind")]
        [DataMember]
        public bool PublishOnAssignedInd
        {
            get 
            { 
                return this._publishOnAssignedInd; 
            }
            set
            {
                this._publishOnAssignedInd = value;
            }
        }
        private bool _publishOnAssignedInd;
        /// <summary>
        /// Id indicating which marking period this assignment index is in
        /// </summary>
        [DataMember]
        [DALColumn("marking_period_id")]
        public int MarkingPeriodId
        {
            get 
            { 
                return this._markingPeriodId; 
            }
            set
            {
                this._markingPeriodId = value;
            }
        }
        private int _markingPeriodId;  
        /// <summary>
        /// Section Obect with which this assignment is associatedd
        /// </summary>
        [DALSubInfo(typeof(SectionBase))]
        public ISection Section 
        {
            get
            {
                return this._section;
            }
            set
            {
                this._section = value;
            }
        }
        private ISection _section;  
        /// <summary>
        /// Section object for specificially serializing.
        /// </summary>
        [DataMember(Name="Section")]
        private SectionBase SectionObject
        {
            get 
            {
                return (SectionBase)_section;
            }
            set
            {
                this._section = value;
            }
        }

        /// <summary>
        /// If assignment has any grades.
        /// </summary>
        [DALColumn("has_grades")]
        [DataMember]
        public bool HasGrades
        {
            get
            {
                return this._hasGrades;
            }
            set
            {
                this._hasGrades = value;
            }
        }

        /// <summary>
        /// If drop box has been submitted by any student.
        /// </summary>
        [DALColumn("drop_box_submitted")]
        [DataMember]
        public bool DropBoxSubmitted
        {
            get
            {
                return _dropboxSubmitted;
            }
            set
            {
                this._dropboxSubmitted = value;
            }
        }

        /// <summary>
        /// If assessment results exist for the assignment type.
        /// </summary>
        [DALColumn("has_assessment_results")]
        [DataMember]
        public bool HasAssessmentResults
        {
            get
            {
                return this._hasAssessmentResults;
            }
            set
            {
                this._hasAssessmentResults = value;
            }
        }
        private bool _hasGrades;
        private bool _dropboxSubmitted;
        private bool _hasAssessmentResults;

        /// <summary>
        /// Updates the AssignmentIndexs according to the information supplied.
        /// </summary>
        /// <param name="schoolId">School id for connection information.</param>
        /// <param name="userId">The user that is performing this operation.</param>
        /// <param name="items">A list of AssignmentIndex business objects either being CREATED, UPDATED, or DELETED.</param>
        public static void AssignmentIndexUpdate(int schoolId, int userId, List<AssignmentSectionLink> items)
        {
            ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId)).AssignmentIndexUpdate(userId, BuildAssignmentIndexUpdateXml(items));
        }

        /// <summary>
        /// Build the xml to be sent to the SQL server for update and created AssignmentIndexes
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        private static string BuildAssignmentIndexUpdateXml(IEnumerable<AssignmentSectionLink> items)
        {
            StringBuilder strb = new StringBuilder("");
            CultureInfo invariantCulture = new CultureInfo("en-us");
            XmlWriter writer = null;
            XmlWriterSettings settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            writer = XmlWriter.Create(strb, settings);
            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Indexes");
                foreach (AssignmentSectionLink item in items)
                {
                    writer.WriteStartElement("Index");

                    writer.WriteAttributeString("assignment_index_id", item.AssignmentIndexId.ToString());
                    writer.WriteAttributeString("assigned_date", item.ADate.ToString("d", invariantCulture));
                    writer.WriteAttributeString("assigned_time", item.AssignmentTime);
                    writer.WriteAttributeString("due_datetime", item.DDate.ToString("d", invariantCulture));
                    writer.WriteAttributeString("send_notif", item.PublishInd ? "1" : "0");

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();

                writer.Close();
            }
            catch (Exception)
            {
                strb.Remove(0, strb.Length);
            }
            return strb.ToString();
        }
    }
}
