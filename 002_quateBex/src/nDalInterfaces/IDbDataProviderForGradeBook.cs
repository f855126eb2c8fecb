using System;
using System.Linq;
using System.Data;
using quateBex.nBusObjInterfaces.nGradeBook;
using clEnum;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Interface to marry the Grade Range objects to their database access forms
    /// </summary>
    public interface IDbDataProviderForGradeBook
    {
        #region Programs
        /// <summary>
        /// Grade Book Main getting limited list
        /// </summary>
        /// <param name="sectionId">The section id that the teacher is taking attendance for</param>
        /// <returns>Grade Book Main Get Limited</returns>
        IDataReader GradeBookMainGetLimited(Int32 sectionId, Int32 markingPeriodId, string xml);


        /// <summary>
        /// Grade Book Main
        /// </summary>
        /// <param name="sectionId">The section id that the teacher is taking attendance for</param> 
        /// <returns>Grade Book Main Get</returns>
        IDataReader GradeBookMainGet(Int32 sectionId, Int32 markingPeriodId, DateTime dateOne, DateTime dateTwo, Int32 assignOrDue, Int32 orderBy, int groupBy
                                          );

        /// <summary>
        /// Grade Book Calculate Cum Grade
        /// </summary>
        /// <param name="sectionId">The section id that the teacher is taking attendance for</param> 
        /// <returns>Grade Book Main Get</returns>
        IDataReader GradeBookCalculateCumGrade(int sectionId, int markingPeriodId, string studentUserList,
                                                                Int32 orderBy);

        /// <summary>
        /// Get a list of faculties, sections, schedules for the section id
        /// </summary>
        /// <param name="sectionId">section id</param> 
        /// <param name="facultyUserId">faculty user id</param>
        /// <returns></returns>
        IDataReader GradeBookMainSectionGet(int sectionId, int facultyUserId);

        /// <summary>
        /// Save the grade book setups from IGradeBookSetup object
        /// </summary>
        /// <param name="setup">IGradeBookSetup object</param> 
        void GradeBookMainSetupSave(iGradeBookSetup setup);

        /// <summary>
        /// Gradebooks (sections) for the most recent marking periods for a user
        /// </summary>
        /// <param name="userid">user id of the teacher</param>
        /// <returns>MyDayGrades</returns>
        IDataReader GradeBookMyDayGradebooks(Int32 userid);
        #endregion

        #region Grid population
        /// <summary>
        /// Save the grid values from the Grade Book Main Grid
        /// </summary>
        /// <param name="sectionId">section id</param>
        /// <param name="markingPeriodId">marking period id</param>
        /// <param name="xml">xml data of grid information</param>
        void GradeBookGridSave(Int32 sectionId, Int32 markingPeriodId, string xml, Int32 masterUserId);
        #endregion

        #region Gradebook Settings

        /// <summary>
        /// Gradebook Get the Setup clip text value an option
        ///  setupBy == 4 Advisor
        ///  setupBy == 5 Sponsor
        ///  setupBy == 6 Teacher
        /// </summary>
        /// <param name="sectionId">section id</param>
        /// <param name="setupBy">the value of the (dropdown combo) option 4 Advior, 5, Sponsor 6, teacher
        ///  setupBy == 4 Advisor
        ///  setupBy == 5 Sponsor
        ///  setupBy == 6 Teacher
        /// </param>
        /// <returns>The clip text value for the setup option</returns>
        IDataReader GradeBookSetupGet(Int32 sectionId, Int32 setupBy);

        /// <summary>
        /// Gradebook Save the clip text value for a setup option
        ///  setupBy == 4 Advisor
        ///  setupBy == 5 Sponsor
        ///  setupBy == 6 Teacher
        /// </summary>
        /// <param name="sectionId">section id</param>
        /// <param name="setupBy">the value of the (dropdown combo) option 4 Advior, 5, Sponsor 6, teacher
        ///  setupBy == 4 Advisor
        ///  setupBy == 5 Sponsor
        ///  setupBy == 6 Teacher
        /// </param>
        /// <param name="setupDetail">The text in the clip text for a specific option</param>
        void GradeBookSetupSave(Int32 sectionId, Int32 setupBy, string setupDetail, int masterUserId);
        #endregion

        #region Display Options

        /// <summary>
        /// Grade Book Get Display Options
        /// </summary>
        /// <param name="sectionId">the section id</param>
        /// <param name="markingPeriodId">the marking period</param>
        /// <param name="userId">the id of the person getting the setting</param>
        /// <returns></returns>
        IDataReader GradeBookDisplayOptionGet(Int32 sectionId, Int32 markingPeriodId, Int32 userId);

        /// <summary>
        /// Grade Book Save Display Options
        /// </summary>
        /// <param name="sectionId">Section Id</param>
        /// <param name="markingPeriodId">Marking Period Id</param>
        /// <param name="userId">the id of the user using the setting</param>
        /// <param name="orderby"></param>
        /// <param name="aord"></param>
        /// <param name="weeks"></param>
        /// <param name="dfrom"></param>
        /// <param name="dto"></param>
        /// <param name="displayCumGrade"></param>
        /// <param name="highlightCumGrade"></param>
        void GradeBookDisplayOptionSave(Int32 sectionId, Int32 markingPeriodId, Int32 userId,
                 String orderby, String aord, String weeks, String dfrom, String dto, Boolean displayCumGrade, Decimal? highlightCumGrade,
                                 Int32 groupBy, bool viewableByAdvisor, bool viewableByDormsup, bool viewableByStudent, bool viewableByParent, bool viewableByMyAdvisor, bool displayCumGradeYear, bool displayYearCum);

        #endregion

        #region Year Cumulative Grade

        /// <summary>
        /// Grade Book Calculate Cum Grade for the year
        /// </summary>
        IDataReader GradeBookCalculateCumGradeYear(int sectionId, int markingPeriodIdCurrent, string studentUserList, Int32 orderBy);

        #endregion

        #region My Day

        /// <summary>
        /// Marking periods for the gradebooks shown on My Day
        /// </summary>
        IDataReader GradeBookMyDayMarkingPeriods(int user_id, string durationSectionXml, int userId, int viewerId, int personaId);

        #endregion

        IDataReader GradeBookMainGetLimited(int schoolId, int sectionId, int markingPeriodId, string xml);

        IDataReader GradeBookMainGet(int schoolId, int sectionId, int markingPeriodId, DateTime dateOne, DateTime dateTwo, int assignOrDue, int orderBy, int groupBy);

        IDataReader GradeBookCalculateCumGrade(int schoolId, int sectionId, int markingPeriodId, string studentUserList, int orderBy);

        IDataReader GradeBookMainSectionGet(int schoolId, int sectionId, int facultyUserId);

        IDataReader GradeBookSetupGet(int schoolId, int sectionId, int setupBy);

        void GradeBookSetupSave(int schoolId, int sectionId, int setupBy, string setupDetail, int masterUserId);

        IDataReader GradeBookDisplayOptionGet(int schoolId, int sectionId, int markingPeriodId, int userId);

        void GradeBookDisplayOptionSave(int schoolId, int sectionId, int markingPeriodId, int userId, string orderby, string aord, string weeks, string dfrom, string dto, bool displayCumGrade, decimal? highlightCumGrade, int groupBy, bool viewableByAdvisor, bool viewableByDormsup, bool viewableByStudent, bool viewableByParent, bool viewableByMyAdvisor, bool displayCumGradeYear);

        IDataReader GradeBookCalculateCumGradeYear(int schoolId, int sectionId, int markingPeriodIdCurrent, string studentUserList, int orderBy);
    }
}
