/*
 * Represents a class assignment with its dates, grading settings, drop-box options and attached
 * links and downloads. Static loaders and savers all go through the assignment data provider
 * chosen by school id. Most loaders map reader or table rows into Assignment objects by the
 * DALColumn names, while bulk save and section search hand back the provider's DataSet untouched.
 * AssignmentSave needs school_id and last_modify_user_id set. ContentGet leaves empty lists when
 * school_id is missing, and AssignmentGet is the only loader here that sets school_id on what it
 * returns.
 */
#region using ...

using System;
using System.Data;
using System.Collections.Generic;
using quateBex;
using clEnum;

using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;
using quateBex.nDalInterfaces;

using sellaRel.nUserManagement;
using System.Runtime.Serialization;

#endregion

namespace sellaRel.nAcademics
{
    [Serializable]
    [DataContract]
    public class Assignment : BaseObj, IAssignment
    {
        [DALColumn("assignment_id")]
        [DataMember]
        public int AssignmentID { get; set; }
        [DataMember]
        [DALColumn("assignment_type_id")]
        public int AssignmentTypeID { get; set; }
        [DataMember]
        [DALColumn("assignment_type")]
        public string AssignmnetType { get; set; }
        /// <summary>
        /// Brief lists two column names, brief and short_description, so it can be filled from
        /// result sets that use either name; SectionID and GroupName do the same.
        /// </summary>
        [DataMember]
        [DALColumn("brief")]
        [DALColumn("short_description")]
        public string Brief { get; set; }
        /// <summary>
        /// Detail, Factor, GroupsXML, Links and Downloads carry no DALColumn, so row mapping does
        /// not fill them. They are set by code, and Links and Downloads only by ContentGet.
        /// </summary>
        [DataMember]
        public string Detail { get; set; }
        [DataMember]
        [DALColumn("section_id")]
        [DALColumn("primary_key")]
        public int SectionID { get; set; }
        [DataMember]
        [DALColumn("groupname")]
        [DALColumn("group_name")]
        public string GroupName { get; set; }
        [DataMember]
        [DALColumn("date_assigned")]
        public DateTime DateAssigned { get; set; }
        [DataMember]
        [DALColumn("a_time")]
        public TimeSpan TimeAssigned { get; set; }
        [DataMember]
        [DALColumn("date_due")]
        public DateTime DateDue { get; set; }
        [DataMember]
        [DALColumn("publish_ind")]
        public bool PublishInd { get; set; }
        [DataMember]
        [DALColumn("publish_on_assigned_ind")]
        public bool PublishOnAssignedInd { get; set; }
        [DataMember]
        [DALColumn("inc_grade_book")]
        public bool IncGradeBook { get; set; }
        [DataMember]
        [DALColumn("abbr_description")]
        public string AbbrDescription { get; set; }
        [DataMember]
        [DALColumn("max_points")]
        public decimal MaxPoints { get; set; }
        [DataMember]
        public decimal Factor { get; set; }
        [DataMember]
        [DALColumn("extra_credit")]
        public bool ExtraCredit { get; set; }
        [DataMember]
        [DALColumn("inc_cum_grade")]
        public bool IncCumGrade { get; set; }
        [DataMember]
        [DALColumn("publish_grade")]
        public bool PublishGrade { get; set; }
        [DataMember]
        [DALColumn("has_grades")]
        public bool HasGrades { get; set; }
        [DataMember]
        [DALColumn("school_year_label")]
        public string SchoolYearLabel { get; set; }
        [DataMember]
        [DALColumn("current_year")]
        public bool CurrentYear { get; set; }
        [DataMember]
        [DALColumn("begin_date")]
        public DateTime BeginDate { get; set; }
        [DataMember]
        [DALColumn("end_date")]
        public DateTime EndDate { get; set; }
        [DataMember]
        [DALColumn("drop_box_ind")]
        public bool DropBoxInd { get; set; }
        [DataMember]
        [DALColumn("drop_box_num_files")]
        public int DropBoxNumFiles { get; set; }
        [DataMember]
        [DALColumn("drop_box_late_time")]
        public DateTime DropBoxLateTime { get; set; }
        [DataMember]
        [DALColumn("drop_box_submitted")]
        public bool DropBoxSubmitted { get; set; }
        [DataMember]
        public string GroupsXML { get; set; }
        [DataMember]
        [DALColumn("assignment_description")]
        public string AssignmentDescription { get; set; }
        [DataMember]
        [DALColumn("assignment_index_id")]
        public int AssignmentIndexID { get; set; }
        [DataMember]
        [DALColumn("major")]
        public bool Major { get; set; }
        [DataMember]
        [DALColumn("assn_user_name")]
        public string AssnUserName { get; set; }
        [DataMember]
        public List<sellaRel.nContent.LinkItem> Links { get; set; }
        [DataMember]
        public List<sellaRel.nContent.DownloadItem> Downloads { get; set; }


        #region FACTORY METHODS ...

        /// <summary>
        /// Passes the assignment XML and group XML straight to the provider and returns its DataSet
        /// unchanged; nothing is parsed or validated in this layer.
        /// </summary>
        public static DataSet AssignmentBulkSave(
				int schoolId,
				int loggedInUserId,
                string assignmentXML,
				string groupsXML)
		{

            return ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId)).AssignmentBulkSave(
                    loggedInUserId,
					assignmentXML,
					groupsXML);
		}

		/// <summary>
		/// Returns the provider's DataSet for one section as is; viewType is passed through without
		/// any check here.
		/// </summary>
		public static DataSet AssignmentSectionSearch(
				int schoolId,
				int sectionID,
				int viewType)
		{

			return ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId)).AssignmentSectionSearch
				(
					sectionID,
					viewType
				);

		}


        /// <summary>
        /// Loads the rows for one assignment id and sets the school id and requested id on each
        /// object. Later instance calls such as ContentGet and AssignmentSave read school_id.
        /// </summary>
        public static List<Assignment> AssignmentGet(
            int schoolID,
            int assignmentID)
        {
            var assignments = cCBO.FillList<Assignment>(((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).AssignmentGet(assignmentID));

            foreach (Assignment assignment in (List<Assignment>)assignments)
            {
                assignment.school_id = schoolID;
                // The requested id overwrites whatever id the row mapping put there.
                assignment.AssignmentID = assignmentID;
            }

            return assignments;
        }

        /// <summary>
        /// Builds a map from section id to today's date at that section's default time. Column 0 is
        /// the section id and column 1 a time of day. Rows with a null section are skipped, the
        /// first row for a section wins, and a null time leaves midnight. For example, the row
        /// (101, 08:30:00) gives 101 mapped to today at 08:30:00.
        /// </summary>
        public static Dictionary<int, System.DateTime> AssignmentDefaultTimeGet(
                int schoolID,
				int associationID,
				string schoolYearLabel,
				string sectionList)
        {
            Dictionary<int, System.DateTime> listDueDateAssignDate = new Dictionary<int, DateTime>();

            using (IDataReader objReader = ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).AssignmentDefaultTimeGet(
                 associationID,
                 schoolYearLabel,
                 58,
                 sectionList))
            {
 

            while (objReader.Read())
            {
                if (!objReader.IsDBNull(0))
                {
                    int sectionID = objReader.GetInt32(0);
                    if (!listDueDateAssignDate.ContainsKey(sectionID))
                    {
                        // Midnight of the local current date is the fallback used when the time
                        // column is null.
                        DateTime dateDueTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

                        if (!objReader.IsDBNull(1))
                        {
                            // The time column is cast to TimeSpan, so it must come back as a time
                            // value. Only hours, minutes and seconds are copied, so fractions of a
                            // second are dropped.
                            TimeSpan assignTime = (TimeSpan)objReader.GetValue(1);
                            dateDueTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, assignTime.Hours, assignTime.Minutes, assignTime.Seconds);
                        }

                        listDueDateAssignDate.Add(sectionID, dateDueTime);
                    }
                }
            }

            }

            return listDueDateAssignDate;
        }

        /// <summary>
        /// Saves this assignment through the provider for school_id and records last_modify_user_id
        /// as the editor. If either is null, .Value throws InvalidOperationException.
        /// </summary>
        public void AssignmentSave()
        {
            ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(this.school_id.Value)).AssignmentSave(
                        this,
				        this.last_modify_user_id.Value
                        );
        }

        /// <summary>
        /// Forwards every filter to the provider and maps the reader rows. Unlike AssignmentGet, it
        /// does not set school_id on the results, so ContentGet on them loads nothing unless the
        /// caller sets it.
        /// </summary>
        public static List<Assignment> DropBoxAssignmentsGet(
                int schoolID,
                int facultyUserID,
                string schoolYearLabel,
                bool Current,
                int sectionID,
                int callingAssignmentID,
                int viewBy)
        {
            IDataReader objReader = ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).DropBoxAssignmentsGet(facultyUserID, schoolYearLabel, Current, sectionID, callingAssignmentID, viewBy);

            return cCBO.FillList<Assignment>(objReader);
        }


        /// <summary>
        /// Nullable primaryKey, startDate and endDate are forwarded as given; how they filter is
        /// decided by the provider.
        /// </summary>
        public static List<Assignment> AssignmentsGet(
			int schoolId,
			int userId,
			int? primaryKey,
			string includeGroups,
			bool showAllUserGroups,
			int dateFilterType,
			DateTime? startDate,
			DateTime? endDate,
            int loggedInUserId)
        {
            return cCBO.FillList<Assignment>(((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId)).AssignmentsGet(
                        userId,
                        primaryKey,
                        includeGroups,
                        showAllUserGroups,
                        dateFilterType,
                        startDate,
                        endDate,
                        loggedInUserId));

        }

        /// <summary>
        /// Forwards the preset and filter arguments to the provider, which returns a DataSet of
        /// several tables.
        /// </summary>
        public static List<Assignment> AssignmentsGetByPresetId(
			int schoolId,
			int presetId,
			int userId,
			int? primaryKey,
			string includeGroups,
			bool showAllUserGroups,
			int viewBy,
			int groupBy,
			DateTime? startDate,
			DateTime? endDate,
			string customFilter,
			string schoolYearlabel,
			bool currentEnrollmentOnly,
            int loggedInUserId)
        {

            DataSet dsAssignments = ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId)).AssignmentsGetByPresetId(
                        presetId,
                        userId,
                        primaryKey,
                        includeGroups,
                        showAllUserGroups,
                        viewBy,
                        groupBy,
                        startDate,
                        endDate,
                        customFilter,
                        schoolYearlabel,
                        currentEnrollmentOnly,
                        loggedInUserId);

            // Only the second table, at index 1, holds the assignment rows mapped here, and the
            // other tables are discarded. A DataSet with fewer than two tables makes this index
            // throw IndexOutOfRangeException.
            return cCBO.FillList<Assignment>(dsAssignments.Tables[1].CreateDataReader());
        }        

        /// <summary>
        /// Replaces Links and Downloads with new lists, then fills them from the first table of the
        /// provider's content result. Rows with content_enum 2 become links, rows with 3 become
        /// downloads, and any other value is ignored.
        /// </summary>
        public void ContentGet()
        {
            Links = new List<sellaRel.nContent.LinkItem>();
            Downloads = new List<sellaRel.nContent.DownloadItem>();
            // The lists are reset before this check, so a call without school_id leaves empty
            // lists rather than stale content, and the provider is not called.
            if (school_id == null)
                return;
            var resultsDataSet = ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(school_id.Value)).AssignmentContentGet(this.AssignmentID);
            //Links
            var filteredRows = resultsDataSet.Tables[0].Select("content_enum = 2"); //LINK content_enum
            foreach (DataRow row in filteredRows)
            {
                var url = cNull.CheckNull(row["url"]); //prepend http if not present
                if (!url.StartsWith("http"))
                    url = "http://" + url;
                Links.Add(new sellaRel.nContent.LinkItem() { ShortDescription = cNull.CheckNull(row["short_description"]), Description = cNull.CheckNull(row["long_description"]), 
                    Url = url, school_id = school_id });
            }
            //Downloads
            filteredRows = resultsDataSet.Tables[0].Select("content_enum = 3"); //DOWNLOAD content_enum
            foreach (DataRow row in filteredRows)
            {
                // For downloads the url column is stored as the file name, and no http prefix is
                // added.
                var url = cNull.CheckNull(row["url"]);
                Downloads.Add(new sellaRel.nContent.DownloadItem() { ShortDescription = cNull.CheckNull(row["short_description"]), Description = cNull.CheckNull(row["long_description"]), 
                    FileName = url, school_id = school_id});
            }
        }

        #endregion

    }  // end of class
}
