/*
 * Holds one row of a student's grading record per instance and builds lists of them from the
 * database for a section and grade plan. The static method gets the data provider for the school
 * and runs its GradingRecordStandardStudent query with the section, plan and user ids. It then
 * passes the reader to cCBO.FillList, which returns the objects. Most members are plain get/set
 * pairs over private fields, with DALColumn attributes naming result columns. The one computed
 * member formats MostRecentFormDate as text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nGrading
{
    public class GradingStudentGrade : BaseObj
    {
        #region Variables

        /// <summary>
        /// Backing fields for the properties below. None is initialised here, so unset values stay
        /// at their defaults: 0, false, null, or DateTime.MinValue for the date.
        /// </summary>
        private DateTime _mostRecentFormDate;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _mostRecentFormstring;
        private int _studentUserId;
        private string _studentName;
        private string _gradePlan;
        private int _gradeId;
        private string _columnName;
        private string _columnIdent;
        private bool _inputTranslateScore;
        private bool _required;
        private int _translateId;
        private string _score;
        private string _gradeLabel;
        private string _grade;
        private bool _incomplete;
        private int _editor;
        private string _comment;
        private bool _useReview;
        private int _reviewStatus;
        private int _studentIdWithForm;
        private int _numForms;
        private int _formInstanceId;
        private string _thumbFilename;
        private string _formName;

        #endregion

        #region Properties

        /// <summary>
        /// Each DALColumn attribute gives the snake_case result column name that this property is
        /// tied to.
        /// </summary>
        [DALColumn("student_user_id")]
        public int StudentUserId
        {
            get { return _studentUserId; }
            set { _studentUserId = value; }
        }

        [DALColumn("student_name")]
        public string StudentName
        {
            get { return _studentName; }
            set { _studentName = value; }
        }

        [DALColumn("grade_plan")]
        public string GradePlan
        {
            get { return _gradePlan; }
            set { _gradePlan = value; }
        }

        [DALColumn("grade_id")]
        public int GradeId
        {
            get { return _gradeId; }
            set { _gradeId = value; }
        }

        [DALColumn("column_name")]
        public string ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; }
        }

        [DALColumn("column_ident")]
        public string ColumnIdent
        {
            get { return _columnIdent; }
            set { _columnIdent = value; }
        }

        [DALColumn("input_translate_score")]
        public bool InputTranslateScore
        {
            get { return _inputTranslateScore; }
            set { _inputTranslateScore = value; }
        }

        [DALColumn("required")]
        public bool Required
        {
            get { return _required; }
            set { _required = value; }
        }

        [DALColumn("translate_id")]
        public int TranslateId
        {
            get { return _translateId; }
            set { _translateId = value; }
        }

        /// <summary>
        /// Score, GradeLabel and Grade are kept as strings, so letter or blank values are stored as
        /// given. Nothing in this class parses or converts them, even when InputTranslateScore or
        /// TranslateId are set.
        /// </summary>
        [DALColumn("score")]
        public string Score
        {
            get { return _score; }
            set { _score = value; }
        }

        [DALColumn("grade_label")]
        public string GradeLabel
        {
            get { return _gradeLabel; }
            set { _gradeLabel = value; }
        }

        [DALColumn("grade")]
        public string Grade
        {
            get { return _grade; }
            set { _grade = value; }
        }

        [DALColumn("incomplete")]
        public bool Incomplete
        {
            get { return _incomplete; }
            set { _incomplete = value; }
        }

        [DALColumn("editor")]
        public int Editor
        {
            get { return _editor; }
            set { _editor = value; }
        }

        [DALColumn("comment")]
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        [DALColumn("use_review")]
        public bool UseReview
        {
            get { return _useReview; }
            set { _useReview = value; }
        }

        /// <summary>
        /// ReviewStatus is a bare int with no enum or range check here, so any value it is given is
        /// accepted.
        /// </summary>
        [DALColumn("review_status")]
        public int ReviewStatus
        {
            get { return _reviewStatus; }
            set { _reviewStatus = value; }
        }

        [DALColumn("student_id_with_form")]
        public int StudentIdWithForm
        {
            get { return _studentIdWithForm; }
            set { _studentIdWithForm = value; }
        }

        /// <summary>
        /// If never set, this stays DateTime.MinValue, and MostRecentFormDateString formats that
        /// value like any other date.
        /// </summary>
        [DALColumn("most_recent_form_date")]
        public DateTime MostRecentFormDate
        {
            get { return _mostRecentFormDate; }
            set { _mostRecentFormDate = value; }
        }

        /// <summary>
        /// Has no DALColumn attribute, so it is derived rather than tied to a column. The getter
        /// formats MostRecentFormDate with ToShortDateString, which follows the current culture, so
        /// the same date can come out month-first or day-first. Any value passed to the setter is
        /// replaced on the next read.
        /// </summary>
        public string MostRecentFormDateString
        {
            get { return _mostRecentFormstring = _mostRecentFormDate.ToShortDateString(); }
            set { _mostRecentFormstring = value; }
        }

        [DALColumn("num_forms")]
        public int NumForms
        {
            get { return _numForms; }
            set { _numForms = value; }
        }

        [DALColumn("form_instance_id")]
        public int FormInstanceId
        {
            get { return _formInstanceId; }
            set { _formInstanceId = value; }
        }

        [DALColumn("thumb_filename")]
        public string ThumbFilename
        {
            get { return _thumbFilename; }
            set { _thumbFilename = value; }
        }

        [DALColumn("form_name")]
        public string FormName
        {
            get { return _formName; }
            set { _formName = value; }
        }

        #endregion

        #region Public Static Functions

        /// <summary>
        /// Returns one object per row from the provider's GradingRecordStandardStudent call for the
        /// section, grade plan and logged-in user; schoolId only chooses which provider is used.
        /// </summary>
        public static List<GradingStudentGrade> GradingRecordStandardStudent(int schoolId, int sectionId, int gradePlanId, int loggedInUserId)
        {
            // The cast throws InvalidCastException if the provider returned for this school does
            // not implement IDbDataProviderForGrading.
            IDbDataProviderForGrading dbProvider = (IDbDataProviderForGrading)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<GradingStudentGrade>(dbProvider.GradingRecordStandardStudent(sectionId, gradePlanId, loggedInUserId));
        }

        #endregion
    }
}
