/*
 * Loads and saves one user's gradebook display settings for a section and marking period through
 * the school's data provider. Get returns a single GradeBookDisplayOption filled from the
 * provider's result. Save takes the editable values as separate arguments and forwards them
 * positionally. Only part of the loaded state can be saved: the marking period dates, the Display*
 * role values and their start and end dates are read by Get, but Save has no arguments for them.
 */
using System;
using System.Runtime.Serialization;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Runtime.Serialization.Json;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using sellaRel;
using quateBex.nBusObjInterfaces.nGradeBook;

namespace sellaRel.nGradeBook
{
    /// <summary>
    /// Holds the grid's ordering, date range, cumulative-grade and per-role visibility settings.
    /// Each property pairs with the result column named by its DALColumn attribute.
    /// </summary>
    [DataContract()]
    public class GradeBookDisplayOption : BaseObj
    {
        [DALColumn("orderby")]
        [DataMember()]
        public string Orderby { get; set; }
        [DALColumn("aord")]
        [DataMember()]
        public string Aord { get; set; }
        [DALColumn("weeks")]
        [DataMember()]
        public string Weeks { get; set; }
        /// <summary>
        /// Dfrom and Dto are loaded as DateTime but saved from the string arguments dfrom and dto,
        /// so callers must format them into text before calling Save.
        /// </summary>
        [DALColumn("dfrom")]
        [DataMember()]
        public DateTime Dfrom { get; set; }
        [DALColumn("dto")]
        [DataMember()]
        public DateTime Dto { get; set; }
        [DALColumn("mp_begin_date")]
        [DataMember()]
        public DateTime MpBeginDate { get; set; }
        [DALColumn("mp_end_date")]
        [DataMember()]
        public DateTime MpEndDate { get; set; }
        [DALColumn("display_cum_grade")]
        [DataMember()]
        public bool DisplayCumGrade { get; set; }
        /// <summary>
        /// Nullable, so a missing highlight value stays null. Save accepts the same nullable type
        /// and forwards it unchanged.
        /// </summary>
        [DALColumn("highlight_cum_grade")]
        [DataMember()]
        public Nullable<decimal> HighlightCumGrade { get; set; }
        [DALColumn("group_by")]
        [DataMember()]
        public int GroupBy { get; set; }
        /// <summary>
        /// The Display* integers and their Start and End dates are read-only from this class's
        /// point of view, because Save takes no matching arguments.
        /// </summary>
        [DALColumn("display_advisor")]
        [DataMember()]
        public int DisplayAdvisor { get; set; }
        [DALColumn("display_dormsup")]
        [DataMember()]
        public int DisplayDormsup { get; set; }
        [DALColumn("display_parent")]
        [DataMember()]
        public int DisplayParent { get; set; }
        [DALColumn("display_student")]
        [DataMember()]
        public int DisplayStudent { get; set; }
        [DALColumn("display_my_advisor")]
        [DataMember()]
        public int DisplayMyAdvisor { get; set; }
        [DALColumn("display_advisor_start")]
        [DataMember()]
        public DateTime DisplayAdvisorStart { get; set; }
        [DALColumn("display_advisor_end")]
        [DataMember()]
        public DateTime DisplayAdvisorEnd { get; set; }
        [DALColumn("display_dormsup_start")]
        [DataMember()]
        public DateTime DisplayDormsupStart { get; set; }
        [DALColumn("display_dormsup_end")]
        [DataMember()]
        public DateTime DisplayDormsupEnd { get; set; }
        [DALColumn("display_parent_start")]
        [DataMember()]
        public DateTime DisplayParentStart { get; set; }
        [DALColumn("display_parent_end")]
        [DataMember()]
        public DateTime DisplayParentEnd { get; set; }
        [DALColumn("display_student_start")]
        [DataMember()]
        public DateTime DisplayStudentStart { get; set; }
        [DALColumn("display_student_end")]
        [DataMember()]
        public DateTime DisplayStudentEnd { get; set; }
        [DALColumn("display_my_advisor_start")]
        [DataMember()]
        public DateTime DisplayMyAdvisorStart { get; set; }
        [DALColumn("display_my_advisor_end")]
        [DataMember()]
        public DateTime DisplayMyAdvisorEnd { get; set; }
        /// <summary>
        /// The ViewableBy* flags are the role visibility values that Save does accept, each as its
        /// own bool argument.
        /// </summary>
        [DALColumn("viewable_by_advisor")]
        [DataMember()]
        public bool ViewableByAdvisor { get; set; }
        [DALColumn("viewable_by_dormsup")]
        [DataMember()]
        public bool ViewableByDormsup { get; set; }
        [DALColumn("viewable_by_parent")]
        [DataMember()]
        public bool ViewableByParent { get; set; }
        [DALColumn("viewable_by_student")]
        [DataMember()]
        public bool ViewableByStudent { get; set; }
        [DALColumn("viewable_by_my_advisor")]
        [DataMember()]
        public bool ViewableByMyAdvisor { get; set; }
        /// <summary>
        /// DisplayCumGradeYear and DisplayYearCum are separate columns and separate Save arguments;
        /// neither is derived from the other here.
        /// </summary>
        [DALColumn("display_cum_grade_year")]
        [DataMember()]
        public bool DisplayCumGradeYear { get; set; }
        [DALColumn("display_year_cum")]
        [DataMember()]
        public bool DisplayYearCum { get; set; }

        /// <summary>
        /// The provider lookup takes section, marking period and user, and its result is mapped
        /// into one object rather than a list.
        /// </summary>
        public static GradeBookDisplayOption GradeBookDisplayOptionGet(int schoolId, int sectionId, int markingPeriodId, int userId)
        {
            GradeBookDisplayOption gb = cCBO.FillType<GradeBookDisplayOption>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookDisplayOptionGet(sectionId, markingPeriodId, userId));
            return gb;
        }

        /// <summary>
        /// Arguments pass positionally through to the provider. Here viewableByStudent comes before
        /// viewableByParent, the reverse of the property order, so a caller that swaps them stores
        /// each flag in the other's slot with no error.
        /// </summary>
        public static void GradeBookDisplayOptionSave(int schoolId, int sectionId, int markingPeriodId,
            int userId, string orderby, string aord, string weeks, string dfrom, string dto,
            bool displayCumGrade, Nullable<decimal> highlightCumGrade, int groupBy, bool viewableByAdvisor,
            bool viewableByDormsup, bool viewableByStudent, bool viewableByParent, bool viewableByMyAdvisor, 
            bool displayCumGradeYear, bool displayYearCum)
        {
            ((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookDisplayOptionSave(sectionId, markingPeriodId, 
                userId, orderby, aord, weeks, dfrom, dto, displayCumGrade, highlightCumGrade, groupBy, viewableByAdvisor, viewableByDormsup, 
                viewableByStudent, viewableByParent, viewableByMyAdvisor, displayCumGradeYear, displayYearCum);
        }


        // Members that only GradeBookDisplayOption.2.cs had (that copy stays out of the build).
        public static void GradeBookDisplayOptionSave(int schoolId, int sectionId, int markingPeriodId, int userId, string orderby, string aord, string weeks, string dfrom, string dto, bool displayCumGrade, decimal? highlightCumGrade, int groupBy, bool viewableByAdvisor, bool viewableByDormsup, bool viewableByStudent, bool viewableByParent, bool viewableByMyAdvisor, bool displayCumGradeYear)
        {
            ((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookDisplayOptionSave(schoolId, sectionId, markingPeriodId, userId, orderby, aord, weeks, dfrom, dto, displayCumGrade, highlightCumGrade, groupBy, viewableByAdvisor, viewableByDormsup, viewableByStudent, viewableByParent, viewableByMyAdvisor, displayCumGradeYear);
        }
    }
}
