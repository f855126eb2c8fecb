/*
 * Calls the school database's stored procedures for directory, fundraising, feed, curriculum,
 * athletics, calendar, store and settings data, and returns what they give back as
 * DataDirectResult objects. Every method follows one pattern. It names a dbo procedure and builds
 * a list of typed InputParameter values. It also supplies an OutputColumnList whose entries pair
 * each procedure column name with a second, property-style name. All of this goes to
 * DataDirectResult.Get when one result is wanted or GetList when a list is wanted, always with the
 * school id as the first argument. The methods share no state and can be called in any order;
 * several pairs call the same procedure and differ only in the parameters they send or the columns
 * they read.
 */
using System;
using System.Collections.Generic;
using quateBex.nDataDirect;
using System.Data;

namespace sellaRel.nDataDirect
{
	/// <summary>
	/// Only static methods and no fields, so each call stands alone and nothing carries over
	/// between calls.
	/// </summary>
	public class SpWrapper
	{

        public static List<DataDirectResult> vAffinity(int schoolId, int categoryId)
        {
			return DataDirectResult.GetList(schoolId, "dbo.vAffinity",
                new List<InputParameter>()
                {
                    new InputParameter() { Name= "@school_id", DbType=DbType.Int32, Value=schoolId},
					new InputParameter() { Name= "@group_id", DbType=DbType.Int32, Value=categoryId}
				},
                new OutputColumnList()
				{
                    {"groupname","CategoryName" },
                    {"pk","UserId" },
                    {"Full Name","FullName" },
                    {"First Name","FirstName" },
                    {"Last Name","LastName" },
                    {"Prefix","Prefix" },
                    {"Suffix","Suffix" },
                    {"Middle Name","MiddleName" },
                    {"Middle Initial","MiddleInitial" },
                    {"Maiden Name","MaidenName" },
                    {"Nick Name","NickName" },
                    {"bio","Bio" },
                    {"thumb_filename","ThumbFileName" },
                    {"thumb_url","ThumbUrl" },
                    {"thumb_height","ThumbHeight" },
                    {"thumb_width","ThumbWidth" },
                    {"large_filename","LargeFileName" },
                    {"large_url","LargeUrl" },
                    {"large_height","LargeHeight" },
                    {"large_width","LargeWidth" },
                    {"grad_year","GradYear" },
                    {"grad_year_short","GradYearShort" },
                    {"email","Email" },
                    {"email_bad","EmailBad" },
                    {"department","Department" },
                    {"appointed","Appointed" },
                    {"education","Education" },
                    {"job_title","JobTitle" },
                    {"business_phone","BusinessPhone" },
                    {"business_name","BusinessName" },
                    {"appointed_year","AppointedYear" },
                });
		}

        public static DataDirectResult vAnnualFund(int schoolId, int Id)
        {
            return DataDirectResult.Get(schoolId, "dbo.vAnnualFund",
                new List<InputParameter>() {new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId },
													new InputParameter() { Name = "@id", DbType = DbType.Int32, Value = Id }},
                new OutputColumnList()
                {
                    {"group_desc","CategoryName" },
                    {"goal_amt","GoalAmount" },
                    {"current_amt","CurrentAmount" },
                    {"participation_goal","GoalParticipation" },
                    {"participation_current","CurrentParticipation" },
                    {"as_of_date","AsOfDate" },
                    {"start_date","StartDate" },
                    {"end_date","EndDate" },
                    {"last_year_amt","LastYearAmount" },
                    {"last_year_participation","LastYearParticipation" },
                    {"preview_url","PreviewUrl" },
                    {"long_description","LongDescription" },
                });
        }

        public static DataDirectResult vRSSLink(int schoolId, bool rssInd, bool iCalInd, bool podcastInd, int userId)
        {
            return DataDirectResult.Get(schoolId, "dbo.vRSSLink",
                new List<InputParameter>() {new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId },
													new InputParameter() { Name = "@rss_ind", DbType = DbType.Boolean, Value = rssInd },
													new InputParameter() { Name = "@ical_ind", DbType = DbType.Boolean, Value = iCalInd },
													new InputParameter() { Name = "@pcast_ind", DbType = DbType.Boolean, Value = podcastInd },
													new InputParameter() { Name = "@user_id", DbType = DbType.Int32, Value = userId } },
                new OutputColumnList()
                {
                    {"feed_type","FeedType"},
                    {"content","Content"},
                    {"id","CategoryId"},
                    {"category_description","CategoryDescription"},
                });
        }

        public static List<DataDirectResult> DPSchoolLevel(int schoolId)
        {
            return DataDirectResult.GetList(schoolId, "dbo.pd_curriculum_filters",
				new List<InputParameter>() { new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId }},
				new OutputColumnList()
				{
                    {"dd_id", "LevelNum" },
                    {"dd_description","LevelDescription" },
                    {"has_photos","HasPhotos" },
				});
        }

		/// <summary>
		/// levelNum is sent here as a string (DbType.String), while CourseDetailHeading and
		/// CourseDetail take it as an int. The same dd_id and dd_description columns that
		/// DPSchoolLevel names LevelNum and LevelDescription are named Id and Description in this
		/// method.
		/// </summary>
		public static List<DataDirectResult> DPDepartmentOrGrade(int schoolId, string levelNum, string dept_or_grade)
		{
			return DataDirectResult.GetList(schoolId, "dbo.pd_curriculum_filters",
				new List<InputParameter>() { new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId },
													new InputParameter() { Name = "@level_num", DbType = DbType.String, Value = levelNum },
													new InputParameter() { Name = "@dept_or_grade", DbType = DbType.String, Value = dept_or_grade } },
				new OutputColumnList()
				{
					{"dd_id","Id" },
					{"dd_description","Description" },
					{"has_photos","HasPhotos" },
				});
		}

		public static List<DataDirectResult> CourseDetailHeading(int schoolId, int levelNum, int deptOrGradeId, string deptOrGrade)
		{
			return DataDirectResult.GetList(schoolId, "dbo.pd_curriculum_view",
				new List<InputParameter>() { new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId },
													new InputParameter() { Name = "@level_num", DbType = DbType.Int32, Value = levelNum },
													new InputParameter() { Name = "@dept_or_grade_id", DbType = DbType.Int32, Value = deptOrGradeId },
													new InputParameter() { Name = "@dept_or_grade", DbType = DbType.String, Value = deptOrGrade },
													new InputParameter() { Name = "@dept_or_grade_info", DbType = DbType.String, Value = 1 } },
				new OutputColumnList()
				{
					{"short_description","Description" },
					{"greeting","Greeting" },
				});
		}


		public static List<DataDirectResult> CourseDetail(int schoolId, int levelNum, int deptOrGradeId, string deptOrGrade)
		{
			return DataDirectResult.GetList(schoolId, "dbo.pd_curriculum_view",
				new List<InputParameter>() { new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId },
													new InputParameter() { Name = "@level_num", DbType = DbType.Int32, Value = levelNum },
													new InputParameter() { Name = "@dept_or_grade_id", DbType = DbType.Int32, Value = deptOrGradeId },
													new InputParameter() { Name = "@dept_or_grade", DbType = DbType.String, Value = deptOrGrade },
													new InputParameter() { Name = "@dept_or_grade_info", DbType = DbType.String, Value = 2 } },
				new OutputColumnList()
				{
					{"course_id", "CourseId"},
					{"course_title","CourseTitle" },
					{"sort_order","SortOrder" },
					{"course_description","CourseDescription" },
				});
		}

		public static List<DataDirectResult> DepartmentFaculty(int schoolId, int deptOrGradeId, int? rec_type)
		{
			return DataDirectResult.GetList(schoolId, "dbo.pd_curriculum_faculty_view",
				new List<InputParameter>() { new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId },
													new InputParameter() { Name = "@dept_or_grade_id", DbType = DbType.Int32, Value = deptOrGradeId },
													new InputParameter() { Name = "@rec_type", DbType = DbType.Int16, Value = rec_type.HasValue ? rec_type.Value : -1 } },
				new OutputColumnList()
				{
					{"char_ind","ChairInd" },
					{"affinity_id","AffinityId" },
					{"Full Name","FullName" },
					{"First Name","FirstName" },
					{"Last Name","LastName" },
					{"Prefix","Prefix" },
					{"Suffix","Suffix" },
					{"Middle Name","MiddleName" },
					{"Maiden Name","MaidenName" },
					{"Grad Year","GradYear" },
					{"Nick Name","NickName" },
					{"email","Email" },
					{"email_bad","EmailBad" },
					{"bio","Bio" },
					{"thumb_filename","ThumbFileName" },
					{"thumb_height","ThumbHeight" },
					{"thumb_width","ThumbWidth" },
					{"large_filename","LargeFileName" },
					{"large_height","LargeHeight" },
					{"large_width","LargeWidth" },
					{"department","Department" },
					{"appointed","AppointedYear" },
					{"education","Education" },
					{"job_title","JobTitle" },
					{"business_phone","BusinessPhone" },
				});
		}
		public static List<DataDirectResult> CoachesView(int schoolId, int sectionId)
		{
			return DataDirectResult.GetList(schoolId, "dbo.pl_atl_coaches_view",
				new List<InputParameter>() { new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId },
													new InputParameter() { Name = "@section_id", DbType = DbType.Int32, Value = sectionId } },
				new OutputColumnList()
				{
                   {"head", "Head" },
				   {"name", "Name" },
				   {"email", "Email" },
				   {"thumb_filename", "ThumbURL" },
				   {"thumb_width", "ThumbWidth" },
				   {"firstname", "FirstName" },
				   {"lastname", "LastName" },
				   {"bio", "Bio" },
				   {"phone_home","BusinessPhone" },
				   {"appointed", "AppointedYear" },
				   {"faculty_user_id", "UserId" },
				   {"title", "Title" }
                });
		}

		public static List<DataDirectResult> AthleticWinLossGet(int schoolId, int sectionId, int statType)
		{
			return DataDirectResult.GetList(schoolId, "dbo.pl_atl_winloss_view",
				new List<InputParameter>() { new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId },
													new InputParameter() { Name = "@team_id", DbType = DbType.Int32, Value = sectionId },
													new InputParameter() { Name = "@stat_type", DbType = DbType.Int32, Value = statType } },
				new OutputColumnList()
				{
					{"numberofwins","NumberOfWins" },
                    {"numberoflosses","NumberOfLosses" },
                    {"numberofties","NumberOfTies" }
                });
		}

		public static List<DataDirectResult> TeamSection(int schoolId, int offeringId, string schoolYearLabel)
		{
			return DataDirectResult.GetList(schoolId, "dbo.cm_team_section",
				new List<InputParameter>() { new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId },
                                                    new InputParameter() { Name = "@offering_id", DbType = DbType.Int32, Value = offeringId },
													new InputParameter() { Name = "@school_year_label", DbType = DbType.String, Value = schoolYearLabel } },
				new OutputColumnList()
				{
					{"season","Season" },
					{"offering_id","OfferingId" },
                    {"lead_section_id","LeadSectionId" }
				});
		}

		public static List<DataDirectResult> CalendarMonthGen(int schoolId, DateTime targetDate)
		{
			return DataDirectResult.GetList(schoolId, "dbo.sp_calendar_month_gen",
				new List<InputParameter>() { new InputParameter() { Name = "@dt_target", DbType = DbType.Date, Value = targetDate } },
				new OutputColumnList()
				{
					{"calendar_date","CalendarDate" },
					{"calendar_date_display","DisplayDate" },
					{"calendar_date_ymd","YMDDate" },
					{"calenday_day","CalendarDay" },
					{"calendar_index","CalendarIndex" },
					{"week_row","WeekRow" },
					{"day_column","DayColumn" },
					{"current_month_ind","CurrentMonthInd" },
					{"weekday_ind","WeekdayInd" },
					{"today_ind","TodayInd" },
					{"past_ind","PastInd" },
					{"future_ind","FutureInd" },
					{"target_date_ind","TargetDateInd" },
				});
		}

		/// <summary>
		/// cartGuid is sent as a plain string. Get returns one result of cart totals: item count,
		/// subtotal, taxable subtotal, tax label, percent and amount, shipping, employee name,
		/// discount percent and amount, fee and grand total.
		/// </summary>
		public static DataDirectResult StoreTotalGet(int schoolId, string cartGuid)
		{
			return DataDirectResult.Get(schoolId, "dbo.fc_store_cart_totals_view",
				new List<InputParameter>() { new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId },
													new InputParameter() { Name = "@cart_guid", DbType = DbType.String, Value = cartGuid } },
				new OutputColumnList()
				{
					{"cart_guid","CartGuid" },
					{"num_items","NumItems" },
					{"sub_total","SubTotal" },
					{"sales_tax_label","SalesTaxLabel" },
					{"sales_tax_percent","SalesTaxPercent" },
					{"sales_tax","SalesTax" },
					{"shipping","Shipping" },
					{"employee_name","EmployeeName" },
					{"discount_percent","DiscountPercent" },
					{"discount_amount","DiscountAmount" },
					{"fee","Fee" },
					{"taxable_subtotal","TaxableSubtotal" },
					{"grand_total","GrandTotal" },
				});
		}
        public static DataDirectResult SchoolApiUrlGet(int schoolId, string currUrl)
        {
            return DataDirectResult.Get(schoolId, "dbo.school_api_url_get",
                new List<InputParameter>() { new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId },
													new InputParameter() { Name = "@curr_url", DbType = DbType.String, Value = currUrl } },
                new OutputColumnList()
                {
                    {"api_url","ApiUrl" }
                });
        }

        public static DataDirectResult FcCcpeSettingsApiKeyGet(int schoolId, int fcCcpeSettingsId)
        {
            return DataDirectResult.Get(schoolId, "dbo.fc_ccpe_settings_apikey_get",
                new List<InputParameter>() { new InputParameter() { Name = "@school_id", DbType = DbType.Int32, Value = schoolId },
													new InputParameter() { Name = "@fc_ccpe_settings_id", DbType = DbType.Int32, Value = fcCcpeSettingsId } },
                new OutputColumnList()
                {
                    {"api_key","ApiKey" }
                });
        }

        // Members that only SpWrapper.2.cs had (that copy stays out of the build).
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
    }
}
