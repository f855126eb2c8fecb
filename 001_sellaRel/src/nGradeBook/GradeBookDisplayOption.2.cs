/*
 * Holds one user's gradebook view settings for a section and marking period.
 * GradeBookDisplayOptionGet reads them as a single object and GradeBookDisplayOptionSave writes
 * them back, and both choose the data provider from schoolId. The two methods do not cover the
 * same values. The save takes only the sort, date range, cumulative-grade, group and viewable
 * settings, and it takes dfrom and dto as strings. The per-role display values with their start
 * and end dates, and the marking period dates, have no save parameter, so only the get fills them.
 */
using System;
using sellaRel;
using quateBex.nBusObjInterfaces.nGradeBook;
using quateBex.nDalInterfaces;
using quateBex.nDalInterfaces.nGradeBook;
using quateBex;

namespace sellaRel.nGradeBook
{
    public class GradeBookDisplayOption : BaseObj
    {
        #region Private Instance Variables

        /// <summary>
        /// Each field backs one property below. Until a loaded row sets them, strings stay null and
        /// DateTime fields stay DateTime.MinValue.
        /// </summary>
        private string _orderby;
        private string _aord;
        private string _weeks;
        private DateTime _dfrom;
        private DateTime _dto;
        private DateTime _mp_begin_date;
        private DateTime _mp_end_date;
        private bool _display_cum_grade;
        /// <summary>
        /// The decimal? type lets "no highlight value" (null) be held apart from a highlight of 0,
        /// and the save passes it on as decimal? too.
        /// </summary>
        private decimal? _highlight_cum_grade;
        private int _group_by;
        /// <summary>
        /// There are five int display settings, one per role: advisor, dormsup, parent, student and
        /// myadvisor. Each has a start and end DateTime pair below, in the same role order.
        /// </summary>
        private int _display_advisor;        
        private int _display_dormsup;        
        private int _display_parent;        
        private int _display_student;
        private int _display_myadvisor;
        private DateTime _display_advisor_start;
        private DateTime _display_advisor_end;
        private DateTime _display_dormsup_start;
        private DateTime _display_dormsup_end;
        private DateTime _display_parent_start;
        private DateTime _display_parent_end;
        private DateTime _display_student_start;
        private DateTime _display_student_end;
        private DateTime _display_myadvisor_start;
        private DateTime _display_myadvisor_end;
        /// <summary>
        /// These viewable flags, one per role, are the only per-role values that
        /// GradeBookDisplayOptionSave accepts.
        /// </summary>
        private bool _viewable_by_advisor;
        private bool _viewable_by_dormsup;
        private bool _viewable_by_parent;
        private bool _viewable_by_student;
        private bool _viewable_by_my_advisor;
        private bool _display_cum_grade_year; 

        #endregion

        #region Properties

        /// <summary>
        /// The DALColumn string gives the column name, not the field or property name. For example,
        /// DisplayMyAdvisor and its dates use display_my_advisor* while the fields are spelled
        /// _display_myadvisor*.
        /// </summary>
        [DALColumn("orderby")]
        public string Orderby { get { return _orderby; } set { _orderby = value; } }

        [DALColumn("aord")]
        public string Aord { get { return _aord; } set { _aord = value; } }

        [DALColumn("weeks")]
        public string Weeks { get { return _weeks; } set { _weeks = value; } }

        [DALColumn("dfrom")]
        public DateTime Dfrom { get { return _dfrom; } set { _dfrom = value; } }

        [DALColumn("dto")]
        public DateTime Dto { get { return _dto; } set { _dto = value; } }

        /// <summary>
        /// The marking period dates are read-only in practice, since no save parameter carries
        /// them.
        /// </summary>
        [DALColumn("mp_begin_date")]
        public DateTime MpBeginDate { get { return _mp_begin_date; } set { _mp_begin_date = value; } }

        [DALColumn("mp_end_date")]
        public DateTime MpEndDate { get { return _mp_end_date; } set { _mp_end_date = value; } }

        [DALColumn("display_cum_grade")]
        public bool DisplayCumGrade { get { return _display_cum_grade; } set { _display_cum_grade = value; } }

        [DALColumn("highlight_cum_grade")]
        public decimal? HighlightCumGrade { get { return _highlight_cum_grade; } set { _highlight_cum_grade = value; } }

        [DALColumn("group_by")]
        public int GroupBy { get { return _group_by; } set { _group_by = value; } }

        [DALColumn("display_advisor")]
        public int DisplayAdvisor { get { return _display_advisor; } set { _display_advisor = value; } }

        [DALColumn("display_dormsup")]
        public int DisplayDormsup { get { return _display_dormsup; } set { _display_dormsup = value; } }

        [DALColumn("display_parent")]
        public int DisplayParent { get { return _display_parent; } set { _display_parent = value; } }

        [DALColumn("display_student")]
        public int DisplayStudent { get { return _display_student; } set { _display_student = value; } }

        [DALColumn("display_my_advisor")]
        public int DisplayMyAdvisor { get { return _display_myadvisor; } set { _display_myadvisor = value; } }

        [DALColumn("display_advisor_start")]
        public DateTime DisplayAdvisorStart { get { return _display_advisor_start; } set { _display_advisor_start = value; } }

        [DALColumn("display_advisor_end")]
        public DateTime DisplayAdvisorEnd { get { return _display_advisor_end; } set { _display_advisor_end = value; } }

        [DALColumn("display_dormsup_start")]    
        public DateTime DisplayDormsupStart { get { return _display_dormsup_start; } set { _display_dormsup_start = value; } }

        [DALColumn("display_dormsup_end")]
        public DateTime DisplayDormsupEnd { get { return _display_dormsup_end; } set { _display_dormsup_end = value; } }
        
        [DALColumn("display_parent_start")]
        public DateTime DisplayParentStart { get { return _display_parent_start; } set { _display_parent_start = value; } }

        [DALColumn("display_parent_end")]
        public DateTime DisplayParentEnd { get { return _display_parent_end; } set { _display_parent_end = value; } }

        [DALColumn("display_student_start")]
        public DateTime DisplayStudentStart { get { return _display_student_start; } set { _display_student_start = value; } }

        [DALColumn("display_student_end")]
        public DateTime DisplayStudentEnd { get { return _display_student_end; } set { _display_student_end = value; } }

        [DALColumn("display_my_advisor_start")]
        public DateTime DisplayMyAdvisorStart { get { return _display_myadvisor_start; } set { _display_myadvisor_start = value; } }

        [DALColumn("display_my_advisor_end")]
        public DateTime DisplayMyAdvisorEnd { get { return _display_myadvisor_end; } set { _display_myadvisor_end = value; } }
                
        [DALColumn("viewable_by_advisor")]
        public bool ViewableByAdvisor { get { return _viewable_by_advisor; } set { _viewable_by_advisor = value; } }

        [DALColumn("viewable_by_dormsup")]
        public bool ViewableByDormsup { get { return _viewable_by_dormsup; } set { _viewable_by_dormsup = value; } }

        [DALColumn("viewable_by_parent")]
        public bool ViewableByParent { get { return _viewable_by_parent; } set { _viewable_by_parent = value; } }

        [DALColumn("viewable_by_student")]
        public bool ViewableByStudent { get { return _viewable_by_student; } set { _viewable_by_student = value; } }

        [DALColumn("viewable_by_my_advisor")]
        public bool ViewableByMyAdvisor { get { return _viewable_by_my_advisor; } set { _viewable_by_my_advisor = value; } }

        [DALColumn("display_cum_grade_year")]
        public bool DisplayCumGradeYear { get { return _display_cum_grade_year; } set { _display_cum_grade_year = value; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a single object built by cCBO.FillType from the provider's result. schoolId is
        /// used twice: to pick the provider and as the first query argument.
        /// </summary>
        public static GradeBookDisplayOption GradeBookDisplayOptionGet(int schoolId, int sectionId, int markingPeriodId, int userId)
        {
            return cCBO.FillType<GradeBookDisplayOption>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookDisplayOptionGet(schoolId, sectionId, markingPeriodId, userId));
        }

        /// <summary>
        /// Forwards every argument unchanged to the provider and returns nothing, with no
        /// validation or conversion here. dfrom and dto arrive as strings although Dfrom and Dto
        /// are DateTime, so their format is the caller's concern. viewableByStudent comes before
        /// viewableByParent in this parameter list, the reverse of the field order, so positional
        /// callers must follow the parameter order.
        /// </summary>
        public static void GradeBookDisplayOptionSave(int schoolId, int sectionId, int markingPeriodId, int userId, string orderby, string aord, string weeks, string dfrom, string dto, bool displayCumGrade, decimal? highlightCumGrade, int groupBy, bool viewableByAdvisor, bool viewableByDormsup, bool viewableByStudent, bool viewableByParent, bool viewableByMyAdvisor, bool displayCumGradeYear)
        {
            ((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookDisplayOptionSave(schoolId, sectionId, markingPeriodId, userId, orderby, aord, weeks, dfrom, dto, displayCumGrade, highlightCumGrade, groupBy, viewableByAdvisor, viewableByDormsup, viewableByStudent, viewableByParent, viewableByMyAdvisor, displayCumGradeYear);
        }

        #endregion
    }
}
