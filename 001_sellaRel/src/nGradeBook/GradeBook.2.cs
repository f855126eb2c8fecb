/*
 * Loads gradebook rows for a section and marking period and returns them as GradeBook objects
 * whose properties carry DALColumn column names. Each static method picks a data provider from
 * schoolId, casts it to IDbDataProviderForGradeBook and passes the query result to cCBO.FillList.
 * One GradeBookMainGetLimited overload takes its filter XML ready-made. The other builds that XML
 * from GradeBookSave items, in the same Gradebook/DataItem shape that
 * GradeBookSave.GradeBookGridSave writes, but with only the student and assignment ids.
 */
namespace sellaRel.nGradeBook
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using sellaRel;
    using quateBex;
    using quateBex.nBusObjInterfaces;
    using quateBex.nBusObjInterfaces.nGradeBook;
    using quateBex.nDalInterfaces;
    using quateBex.nDalInterfaces.nGradeBook;
    using System.Xml;

    public class GradeBook : BaseObj, iGradeBook, IBaseObj
    {
        private int _assignment_id; 
        private int _student_user_id;      
        private int _value_id;             
        private decimal _points_earned;    
        private string _comment;           
        private bool _attendance_required; 
        private bool _exempt;              
        private bool _incomplete;          
        private bool _late;
        private string _aa;
        private string _ad;
        private string _display_name;
        private int _scale_id;
        private int _days_late;
        private bool _missing;

        #region Properties
        [DALColumn("assignment_id")]
        public int AssignmentId { get { return _assignment_id; } set { _assignment_id = value; } } 

		[DALColumn("student_user_id")]
		public int StudentUserId { get { return _student_user_id; } set { _student_user_id = value; } } 

		[DALColumn("value_id")]
		public int ValueId { get { return _value_id; } set { _value_id = value; } } 

		[DALColumn("points_earned")]
		public decimal PointsEarned { get { return _points_earned; } set { _points_earned = value; } } 

		[DALColumn("comment")]
		public string Comment { get { return _comment; } set { _comment = value; } } 

		[DALColumn("attendance_required")]
		public bool AttendanceRequired { get { return _attendance_required; } set { _attendance_required = value; } } 

		[DALColumn("exempt")]
		public bool Exempt { get { return _exempt; } set { _exempt = value; } } 

		[DALColumn("incomplete")]
		public bool Incomplete { get { return _incomplete; } set { _incomplete = value; } } 

		[DALColumn("late")]
		public bool Late { get { return _late; } set { _late = value; } }  

		[DALColumn("aa")]
		public string AA { get { return _aa; } set { _aa = value; } }

		[DALColumn("ad")]
		public string AD { get { return _ad; } set { _ad = value; } }

		[DALColumn("display_name")]
		public string DisplayName { get { return _display_name; } set { _display_name = value; } }

		[DALColumn("scale_id")]
		public int ScaleId { get { return _scale_id; } set { _scale_id = value; } }

		[DALColumn("days_late")]
		public int DaysLate { get { return _days_late; } set { _days_late = value; } }

        [DALColumn("missing")]
        public bool Missing { get { return _missing; } set { _missing = value; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Passes xml to the provider unchanged and builds nothing itself. The overload below shows
        /// the shape this class produces when it builds the filter from GradeBookSave items. If the
        /// provider does not implement IDbDataProviderForGradeBook, the cast throws
        /// InvalidCastException.
        /// </summary>
        public static List<GradeBook> GradeBookMainGetLimited(int schoolId, int sectionId, int markingPeriodId, string xml)
        {
            return cCBO.FillList<GradeBook>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookMainGetLimited(schoolId, sectionId, markingPeriodId, xml));
        }
        
        public static List<GradeBook> GradeBookMainGetLimited(int schoolId, int sectionId, int markingPeriodId, List<GradeBookSave> gradebookList)
        {
            // With OmitXmlDeclaration the result starts directly at the Gradebook element, with no
            // <?xml ...?> header.
            XmlWriterSettings options = new XmlWriterSettings()
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true,
            };

            StringBuilder sb = new StringBuilder(string.Empty);
            XmlWriter xw = XmlWriter.Create(sb, options);

            xw.WriteStartElement("Gradebook");
            // Each item becomes one DataItem. StudentUserId is written under the attribute name
            // student_id. For example, StudentUserId 42 and AssignmentId 7 give <DataItem
            // student_id="42" assignment_id="7" />. An empty list yields just <Gradebook />. A
            // null list throws NullReferenceException at the foreach.
            foreach (GradeBookSave gradebook in gradebookList)
            {
                xw.WriteStartElement("DataItem");
                xw.WriteAttributeString("student_id", gradebook.StudentUserId.ToString());
                xw.WriteAttributeString("assignment_id", gradebook.AssignmentId.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement();
            // Close flushes the writer into sb, so sb.ToString() is only complete after this call.
            xw.Close();

            return cCBO.FillList<GradeBook>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookMainGetLimited(schoolId, sectionId, markingPeriodId, sb.ToString()));
        }

        /// <summary>
        /// Unlike the limited query, this one filters by the two dates. It passes assignOrDue,
        /// orderBy and the grouping value straight through, without checking or converting them.
        /// </summary>
        public static List<GradeBook> GradeBookMainGet(int schoolId, int sectionId, int markingPeriodId, DateTime dateOne, DateTime dateTwo, int assignOrDue, int orderBy, int groypBy)
        {
            return cCBO.FillList<GradeBook>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookMainGet(schoolId, sectionId, markingPeriodId, dateOne, dateTwo, assignOrDue, orderBy, groypBy));
        }

        #endregion
    }
}
