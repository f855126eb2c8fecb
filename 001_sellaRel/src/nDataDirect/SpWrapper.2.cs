/*
 * Each public static method wraps one stored procedure. It names the procedure, builds a list of
 * typed input parameters, and pairs each column the procedure returns with the name callers read
 * it by. It then hands all three, plus the school id, to DataDirectResult. Methods that return a
 * List go through GetList; the three that return a single DataDirectResult go through Get. No
 * state is kept between calls, so the methods can be called in any order. Several methods share a
 * procedure and differ only in parameters or mapped columns, and those pairs must be changed
 * together.
 */
using quateBex.nDataDirect;
using System;
using System.Collections.Generic;
using System.Data;

namespace sellaRel.nDataDirect
{
    /// <summary>
    /// This wrapper exposes the stored procedures of a DataDirect database
    /// </summary>
    public class SpWrapper
    {
        /// <summary>
        /// Get alumni by category
        /// </summary>
        /// <param name="schoolId">School ID</param>
        /// <param name="categoryId">Category ID</param>
        /// <returns>DataDirectResult</returns>
        public static List<DataDirectResult> vAffinity(int schoolId, int categoryId)
        {
            //procedure name
            string cmdText = "dbo.vAffinity";

            //parameters
            List<InputParameter> parms = new List<InputParameter>()
            {
                 new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }
                ,new InputParameter { Name = "@group_id", DbType = DbType.Int32, Value = categoryId }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                 {"groupname","CategoryName"}
                ,{"pk","UserId" }
                ,{"Full Name","FullName" }
                ,{"First Name","FirstName" }
                ,{"Last Name", "LastName"}
                ,{"Prefix", "Prefix" }
                ,{"Suffix", "Suffix" }
                ,{"Middle Name", "MiddleName" }
                ,{"Middle Initial", "MiddleInitial" }
                ,{"Maiden Name", "MaidenName" }
                ,{"Nick Name", "NickName" }
                ,{"bio","Bio" }
                ,{"thumb_filename","ThumbFileName" }
                ,{"thumb_url","ThumbUrl" }
                ,{"thumb_height","ThumbHeight" }
                ,{"thumb_width","ThumbWidth" }
                ,{"large_filename","LargeFileName" }
                ,{"large_url","LargeUrl" }
                ,{"large_height","LargeHeight" }
                ,{"large_width","LargeWidth" }
                ,{"grad_year","GradYear" }
                ,{"grad_year_short","GradYearShort" }
                ,{"email","Email" }
                ,{"email_bad","EmailBad" }
                ,{"department","Department" }
                ,{"appointed","Appointed" }
                ,{"education","Education" }
                ,{"job_title","JobTitle" }
                ,{"business_phone","BusinessPhone" }
                ,{"business_name","BusinessName" }
                ,{"appointed_year","AppointedYear" }
            };

            // The category id is sent as @group_id, and the procedure's "pk" column comes back as
            // UserId. The left-hand keys are written as the procedure's column names, spaces and
            // capitals included ("Full Name", "Middle Initial"), so any edit to a key has to
            // follow the procedure's spelling. Many readable names (FullName, Email, Bio, the
            // thumb and large image fields) are the same ones DepartmentFaculty uses, so code that
            // shows people can read either result by the same names.
            return DataDirectResult.GetList(schoolId, cmdText, parms, outputColumnList);
        }

        /// <summary>
        /// Gets annual fund data
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static DataDirectResult vAnnualFund(int schoolId, int Id)
        {
            //procedure name
            string cmdText = "dbo.vAnnualFund";

            //parameters
            List<InputParameter> parms = new List<InputParameter>()
            {
                 new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }
                ,new InputParameter { Name = "@id", DbType = DbType.Int32, Value = Id }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                 {"group_desc","CategoryName"}
                ,{"goal_amt","GoalAmount" }
                ,{"current_amt","CurrentAmount" }
                ,{"participation_goal","GoalParticipation" }
                ,{"participation_current","CurrentParticipation" }
                ,{"as_of_date","AsOfDate" }
                ,{"start_date","StartDate" }
                ,{"end_date","EndDate" }
                ,{"last_year_amt","LastYearAmount" }
                ,{"last_year_participation","LastYearParticipation" }
                ,{"preview_url","PreviewUrl" }
                ,{"long_description","LongDescription" }
            };

            // Because this goes through Get rather than GetList, callers receive one
            // DataDirectResult for the fund chosen by Id, not a list. Goal and current values for
            // both amount and participation come back side by side with last year's figures. No
            // percentage or progress figure is computed here, so any such value is left to the
            // caller.
            return DataDirectResult.Get(schoolId, cmdText, parms, outputColumnList);
        }

        /// <summary>
        /// Gets feed link data
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="rssInd"></param>
        /// <param name="iCalInd"></param>
        /// <param name="podcastInd"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static DataDirectResult vRSSLink(int schoolId, bool rssInd, bool iCalInd, bool podcastInd, int userId)
        {
            //procedure name
            string cmdText = "dbo.vRSSLink";

            //parameters
            List<InputParameter> parms = new List<InputParameter>()
            {
                 new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }
                 ,new InputParameter { Name = "@rss_ind", DbType = DbType.Boolean, Value = rssInd }
                 ,new InputParameter { Name = "@ical_ind", DbType = DbType.Boolean, Value = iCalInd }
                 ,new InputParameter { Name = "@pcast_ind", DbType = DbType.Boolean, Value = podcastInd }
                 ,new InputParameter { Name = "@user_id", DbType = DbType.Int32, Value = userId }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                 {"feed_type","FeedType"}
                 ,{"content","Content" }
                 ,{"id","CategoryId" }
                 ,{"category_description","CategoryDescription" }
            };

            // The three booleans are sent as separate DbType.Boolean flags (@rss_ind, @ical_ind,
            // @pcast_ind) together with the user id, and a single DataDirectResult comes back
            // through Get. The procedure's plain "id" column is exposed as CategoryId, so a caller
            // reads the feed's category under that name, next to FeedType and Content.
            return DataDirectResult.Get(schoolId, cmdText, parms, outputColumnList);
        }

        /// <summary>
        /// Gets all list of DataDirect data
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <returns></returns>
        public static List<DataDirectResult> DPSchoolLevel(int schoolId)
        {
            //procedure name
            string cmdText = "dbo.pd_curriculum_filters";

            //parameters
            List<InputParameter> parms = new List<InputParameter>()
            {
                 new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                 {"dd_id","LevelNum"}
                 ,{"dd_description","LevelDescription" }
                 ,{"has_photos","HasPhotos" }
            };

            // Only @school_id is sent to pd_curriculum_filters, the same procedure
            // DPDepartmentOrGrade calls with two more parameters. Here "dd_id" and
            // "dd_description" are read as LevelNum and LevelDescription, so each entry is named
            // as a school level. Its LevelNum corresponds by name to the levelNum parameter the
            // other curriculum methods take.
            return DataDirectResult.GetList(schoolId, cmdText, parms, outputColumnList);
        }

        /// <summary>
        /// Gets all list of DataDirect data
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="levelNum">School level number</param>
        /// <param name="dept_or_grade">Department or Grade</param>
        /// <returns></returns>
        public static List<DataDirectResult> DPDepartmentOrGrade(int schoolId, string levelNum, string dept_or_grade)
        {
            //procedure name
            string cmdText = "dbo.pd_curriculum_filters";

            //parameters
            List<InputParameter> parms = new List<InputParameter>()
            {
                 new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }
                 ,new InputParameter { Name = "@level_num", DbType = DbType.String, Value = levelNum }
                 ,new InputParameter { Name = "@dept_or_grade", DbType = DbType.String, Value = dept_or_grade }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                 {"dd_id","Id"}
                 , {"dd_description","Description" }
                 , {"has_photos","HasPhotos" }
            };

            // This uses the same procedure and the same three source columns as DPSchoolLevel, but
            // adds @level_num and @dept_or_grade, both sent as strings. The columns are mapped to
            // the generic Id and Description instead of LevelNum and LevelDescription, so a row
            // from this list must be read by different names even though the procedure's columns
            // are identical. levelNum is a string here, while CourseDetailHeading and CourseDetail
            // take it as an int.
            return DataDirectResult.GetList(schoolId, cmdText, parms, outputColumnList);
        }

        /// <summary>
        /// Gets detail description for a Department or Grade for given School level
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="levelNum">School level number</param>
        /// <param name="deptOrGradeId">Department or Grade Id</param>
        /// <param name="deptOrGrade">Is derived from filters list</param>
        /// <returns></returns>
        public static List<DataDirectResult> CourseDetailHeading(int schoolId, int levelNum, int deptOrGradeId, string deptOrGrade)
        {
            //procedure name
            string cmdText = "dbo.pd_curriculum_view";

            //parameters dept_or_grade_info: the path "1" is for detail heading, path "2" is detail course
            List<InputParameter> parms = new List<InputParameter>()
            {
                 new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }
                 ,new InputParameter { Name = "@level_num", DbType = DbType.Int32, Value = levelNum }
                 ,new InputParameter { Name = "@dept_or_grade_id", DbType = DbType.Int32, Value = deptOrGradeId }
                 ,new InputParameter { Name = "@dept_or_grade", DbType = DbType.String, Value = deptOrGrade }
                 ,new InputParameter { Name = "@dept_or_grade_info", DbType = DbType.String, Value = 1 }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                 {"short_description","Description"}
                 , {"greeting","Greeting" }
            };

            // This matches CourseDetail except for the @dept_or_grade_info value (1 here) and the
            // columns mapped. Here the procedure's short_description and greeting are read as
            // Description and Greeting. Although this describes a single heading, the result is
            // still a List, so callers have to allow for zero or several rows.
            return DataDirectResult.GetList(schoolId, cmdText, parms, outputColumnList);
        }

        /// <summary>
        /// Gets detail description for a Department or Grade for given School level
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="levelNum">School level number</param>
        /// <param name="deptOrGradeId">Department or Grade Id</param>
        /// <param name="deptOrGrade">Is derived from filters list</param>
        /// <returns></returns>
        public static List<DataDirectResult> CourseDetail(int schoolId, int levelNum, int deptOrGradeId, string deptOrGrade)
        {
            //procedure name
            string cmdText = "dbo.pd_curriculum_view";

            //parameters dept_or_grade_info: the path "1" is for detail heading, path "2" is detail course
            List<InputParameter> parms = new List<InputParameter>()
            {
                 new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }
                 ,new InputParameter { Name = "@level_num", DbType = DbType.Int32, Value = levelNum }
                 ,new InputParameter { Name = "@dept_or_grade_id", DbType = DbType.Int32, Value = deptOrGradeId }
                 ,new InputParameter { Name = "@dept_or_grade", DbType = DbType.String, Value = deptOrGrade }
                 ,new InputParameter { Name = "@dept_or_grade_info", DbType = DbType.String, Value = 2 }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                 {"course_id","CourseId"}
                 , {"course_title","CourseTitle" }
                 , {"sort_order","SortOrder" }
                 , {"course_description","CourseDescription" }
            };

            // With @dept_or_grade_info set to 2, the same procedure returns course rows read as
            // CourseId, CourseTitle, SortOrder and CourseDescription. SortOrder is only mapped,
            // not applied, so this method does not reorder anything. The four identifying
            // parameters are the same as in CourseDetailHeading, so the two parameter lists must
            // be kept in step.
            return DataDirectResult.GetList(schoolId, cmdText, parms, outputColumnList);
        }

        /// <summary>
        /// Gets all list of DataDirect data
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="deptOrGradeId">Department ID</param>
        /// <returns></returns>
        public static List<DataDirectResult> DepartmentFaculty(int schoolId, int deptOrGradeId)
        {
            //procedure name
            string cmdText = "dbo.pd_curriculum_faculty_view";

            //parameters
            List<InputParameter> parms = new List<InputParameter>()
            {
                 new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }
                 ,new InputParameter { Name = "@dept_or_grade_id", DbType = DbType.Int32, Value = deptOrGradeId }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                 {"char_ind","ChairInd"}
                 , {"affinity_id","AffinityId" }
                 , {"Full Name","FullName" }
                 , {"First Name","FirstName" }
                 , {"Last Name", "LastName"}
                 , {"Prefix", "Prefix" }
                 , {"Suffix", "Suffix" }
                 , {"Middle Name", "MiddleName" }
                 , {"Maiden Name", "MaidenName" }
                 , {"Grad Year", "GradYear" }
                 , {"Nick Name", "NickName" }
                 , {"email","Email" }
                 , {"email_bad","EmailBad" }
                 , {"bio","Bio" }
                 , {"thumb_filename","ThumbFileName" }
                 , {"thumb_height","ThumbHeight" }
                 , {"thumb_width","ThumbWidth" }
                 , {"large_filename","LargeFileName" }
                 , {"large_height","LargeHeight" }
                 , {"large_width","LargeWidth" }
                 , {"department","Department" }
                 , {"appointed_year","AppointedYear" }
                 , {"education","Education" }
                 , {"job_title","JobTitle" }
                 , {"phone_number","BusinessPhone" }
            };

            // Only the department or grade id is sent. There is no level number and no
            // dept_or_grade string as in the course methods. The procedure's "char_ind" is read as
            // ChairInd and "phone_number" as BusinessPhone. Keys differ from vAffinity even where
            // the readable names match: "Grad Year" with a space here against "grad_year" there,
            // and "appointed_year" mapped to AppointedYear.
            return DataDirectResult.GetList(schoolId, cmdText, parms, outputColumnList);
        }

        /// <summary>
        /// Gets all list of DataDirect data
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="sectionId">Section Id</param>
        /// <returns></returns>
        public static List<DataDirectResult> CoachesView(int schoolId, int sectionId)
        {
            //procedure name
            string cmdText = "dbo.pl_atl_coaches_view";

            //parameters
            List<InputParameter> parms = new List<InputParameter>()
            {
                 new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }
                 ,new InputParameter { Name = "@section_id", DbType = DbType.Int32, Value = sectionId }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                 {"head","Head"}
                 , {"name","Name" }
                 , {"email","Email" }
                 , {"thumb_filename","ThumbURL" }
                 , {"thumb_width","ThumbWidth" }
                 , {"firstname","FirstName" }
                 , {"lastname","LastName" }
                 , {"bio","Bio" }
                 , {"phone_home","BusinessPhone" }
                 , {"appointed","AppointedYear" }
                 , {"faculty_user_id","UserId" }
                 , {"title","Title" }
            };

            // The source columns differ from the faculty and alumni procedures, but the readable
            // names are shared. "thumb_filename" is exposed as ThumbURL, "phone_home" as
            // BusinessPhone, "appointed" as AppointedYear and "faculty_user_id" as UserId. Only
            // the thumbnail width is mapped, not its height. Coaches come back as a List, one
            // entry per row the procedure returns.
            return DataDirectResult.GetList(schoolId, cmdText, parms, outputColumnList);
        }

        public static List<DataDirectResult> AthleticWinLossGet(int schoolId, int sectionId, int statType)
        {
            //procedure name
            string cmdText = "dbo.pl_atl_winloss_view";

            //parameters
            List<InputParameter> parms = new List<InputParameter>()
            {
                 new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }
                 , new InputParameter { Name = "@team_id", DbType = DbType.Int32, Value = sectionId }
                 , new InputParameter { Name = "@stat_type", DbType = DbType.Int32, Value = statType }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                 {"numberofwins","NumberOfWins"}
                 , {"numberoflosses","NumberOfLosses" }
                 , {"numberofties","NumberOfTies" }
            };

            return DataDirectResult.GetList(schoolId, cmdText, parms, outputColumnList);
        }

        /// <summary>
        /// Gets all list of DataDirect data
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="offeringId">Offering Id</param>
        /// <param name="schoolYearLabel">School year label</param>
        /// <returns></returns>
        public static List<DataDirectResult> TeamSection(int schoolId, int offeringId, string schoolYearLabel)
        {
            //procedure name
            string cmdText = "dbo.cm_team_section";

            //parameters
            List<InputParameter> parms = new List<InputParameter>()
            {
                 new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }
                 , new InputParameter { Name = "@offering_id", DbType = DbType.Int32, Value = offeringId }
                 , new InputParameter { Name = "@school_year_label", DbType = DbType.String, Value = schoolYearLabel }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                  { "season", "Season" }
                , { "offering_id", "OfferingId" }
                , { "lead_section_id", "LeadSectionId" }
            };

            // The offering id and a school year label, passed as a string rather than a number,
            // pick the rows. Each row gives a Season with its OfferingId and LeadSectionId.
            // LeadSectionId carries a section id, the same kind of value that CoachesView and
            // AthleticWinLossGet take as sectionId.
            return DataDirectResult.GetList(schoolId, cmdText, parms, outputColumnList);
        }

        /// <summary>
        /// Returns the day rows the calendar procedure builds for a month. Only the target date is
        /// sent, as DbType.Date, a date-only type. schoolId is not a procedure parameter here and
        /// is used only as the first argument to GetList. Each row describes one day cell, with its
        /// WeekRow and DayColumn position and indicator flags such as CurrentMonthInd, TodayInd,
        /// PastInd and TargetDateInd.
        /// </summary>
        public static List<DataDirectResult> CalendarMonthGen(int schoolId, DateTime targetDate)
        {
            //procedure name
            string cmdText = "dbo.sp_calendar_month_gen";

            //parameters
            List<InputParameter> parms = new List<InputParameter>()
            {
                  new InputParameter { Name = "@dt_target", DbType = DbType.Date, Value = targetDate }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                 {"calendar_date","CalendarDate" }
                 , {"calendar_date_display", "DisplayDate"}
                 , {"calendar_date_ymd", "YMDDate"}
                 , {"calenday_day", "CalendarDay" }
                 , {"calendar_index", "CalendarIndex" }
                 , {"week_row", "WeekRow" }
                 , {"day_column", "DayColumn" }
                 , {"current_month_ind", "CurrentMonthInd" }
                 , {"weekday_ind", "WeekdayInd" }
                 , {"today_ind", "TodayInd" }
                 , {"past_ind", "PastInd" }
                 , {"future_ind", "FutureInd" }
                 , {"target_date_ind", "TargetDateInd" }
            };

            // The key "calenday_day" is kept exactly as written because keys follow the
            // procedure's column names. The readable name CalendarDay is what callers use, so the
            // key can only change together with the procedure.
            return DataDirectResult.GetList(schoolId, cmdText, parms, outputColumnList);
        }

        /// <summary>
        /// Returns the totals for one store cart. The cart is identified by cartGuid, passed as a
        /// string with DbType.String rather than as a Guid, and one DataDirectResult comes back
        /// through Get.
        /// </summary>
        public static DataDirectResult StoreTotalGet(int schoolId, string cartGuid)
        {
            //procedure name
            string cmdText = "dbo.fc_store_cart_totals_view";

            //parameters
            List<InputParameter> parms = new List<InputParameter>()
            {
                 new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }
                 , new InputParameter { Name = "@cart_guid", DbType = DbType.String, Value = cartGuid }
            };

            //columns returned
            OutputColumnList outputColumnList = new OutputColumnList
            {
                 {"cart_guid","CartGuid"}
                 , {"num_items","NumItems" }
                 , {"sub_total","SubTotal" }
                 , {"sales_tax_label","SalesTaxLabel" }
                 , {"sales_tax_percent","SalesTaxPercent" }
                 , {"sales_tax","SalesTax" }
                 , {"shipping","Shipping" }
                 , {"employee_name","EmployeeName" }
                 , {"discount_percent","DiscountPercent" }
                 , {"discount_amount","DiscountAmount" }
                 , {"fee","Fee" }
                 , {"taxable_subtotal","TaxableSubtotal" }
                 , {"grand_total","GrandTotal" }
            };

            // No arithmetic happens in this method. SubTotal, TaxableSubtotal, SalesTax, Shipping,
            // DiscountAmount, Fee and GrandTotal are all read as the procedure computes them, so
            // changing how a total is built means changing the procedure, not this mapping.
            // SalesTaxPercent and DiscountPercent come back next to their amounts, so a caller can
            // show a rate beside the figure it produced.
            return DataDirectResult.Get(schoolId, cmdText, parms, outputColumnList);
        }
    }
}
