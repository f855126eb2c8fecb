/*
 * Represents a student's drop-box submission for an assignment in a section. It carries row data
 * from the school's data provider plus a few values that have no column mapping. Static methods
 * fetch lists of submissions, students, a student's folder or one drop box, and delete single
 * files, each through DbProviderFactory.GetDbProvider for the given school. DropBoxSave writes the
 * current object and keeps the id the provider returns. FormatKilobytes turns FileSize into a
 * display string, and the nested SubmissionComparer orders lists by one chosen column, falling
 * back to student name on ties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;
using System.Collections;

namespace sellaRel.nAcademics
{
    [Serializable()]
    [DataContract]
    public class AssignmentSubmission : BaseObj, IAssignmentSubmission
    {
        #region Enums
        /// <summary>
        /// Each name must match a property name exactly, because SubmissionComparer finds the
        /// property by reflection using the enum value's ToString.
        /// </summary>
        public enum SortColumns
        {
            StudentName,
            SectionName,
            LastSubmitDate,
            FileSize,
            AssignmentIndexID,
            Grade
        }

        public enum SortType
        {
            ASC,
            DESC
        }
        #endregion
        #region IAssignmentSubmission Members

        [DataMember]
        [DALColumn(columnName: "assignment_id")]
        public int AssignmentID { get; set; }

        [DataMember]
        [DALColumn(columnName: "section_id")]
        public int SectionID { get; set; }

        [DataMember]
        [DALColumn(columnName: "assignment_description")]
        public string AssignmentDescription
        {
            get;
            set;
        }

        [DataMember]
        [DALColumn("marking_period_id")]
        public int MarkingPeriodID { get; set; }

        /// <summary>
        /// Kept as text, unlike integer counts such as NumFiles.
        /// </summary>
        [DataMember]
        [DALColumn("num_submitted")]
        public string NumSubmitted { get; set; }

        [DataMember]
        [DALColumn("student_user_id")]
        public int StudentUserID
        {
            get;
            set;
        }

        [DataMember]
        [DALColumn("student_name")]
        public string StudentName { get; set; }

        [DataMember]
        [DALColumn("section_name")]
        public string SectionName { get; set; }

        [DataMember]
        [DALColumn("drop_box_id")]
        public int DropBoxID
        {
            get;
            set;
        }

        [DataMember]
        [DALColumn("last_submit_date")]
        public DateTime LastSubmitDate { get; set; }

        [DataMember]
        [DALColumn("file_size")]
        public int FileSize { get; set; }

        [DataMember]
        [DALColumn("num_files")]
        public int NumFiles { get; set; }

        [DataMember]
        [DALColumn("late_ind")]
        public bool LateInd { get; set; }

        [DataMember]
        [DALColumn("detail")]
        public string Detail { get; set; }

        [DataMember]
        [DALColumn("drop_box_file_id")]
        public int DropBoxFileID { get; set; }

        [DataMember]
        [DALColumn("file_name")]
        public string FileName { get; set; }

        /// <summary>
        /// TempFile, FileDetail and OriginalFile have no DALColumn mapping, unlike the neighbouring
        /// properties.
        /// </summary>
        [DataMember]
        public string TempFile { get; set; }

        [DataMember]
        [DALColumn("assignment_index_id")]
        public int AssignmentIndexID { get; set; }

        [DataMember]
        public string FileDetail { get; set; }

        [DataMember]
        [DALColumn("ready_ind")]
        public bool ReadyInd { get; set; }

        [DataMember]
        public string OriginalFile
        {
            get;
            set;
        }

        [DataMember]
        [DALColumn("date_due")]
        public DateTime DateDue { get; set; }

        [DataMember]
        [DALColumn("date_assigned")]
        public DateTime DateAssigned { get; set; }

        [DataMember]
        [DALColumn("drop_box_late_time")]
        public DateTime DropBoxLateTime { get; set; }

        [DataMember]
        [DALColumn("inc_grade_book")]
        public bool IncGradeBook { get; set; }

        [DataMember]
        [DALColumn("folder_name")]
        public string FolderName { get; set; }

        /// <summary>
        /// Grade has no DALColumn mapping, yet it is one of the sort columns. An unset grade is the
        /// decimal default of 0.
        /// </summary>
        [DataMember]
        public decimal Grade { get; set; }

        [DataMember]
        [DALColumn("has_comment")]
        public bool HasComment { get; set; }

        [DataMember]
        [DALColumn("external_id")]
        public string ExternalId { get; set; }

        #endregion
        #region Methods
        /// <summary>
        /// Returns the size in the largest unit that fits, stepping by 1024. The divisions are
        /// integer divisions, so each value is already truncated before Math.Round runs: 1,572,864
        /// bytes gives 1572864 / 1048576 = 1 and shows "1 MB". A drop box with no files returns
        /// "N/A". No drop box (id 0 or below), or a FileSize of 0 or below with files present,
        /// returns an empty string.
        /// </summary>
        public string FormatKilobytes()
        {
            string kb = string.Empty;
            if (DropBoxID > 0 && NumFiles > 0)
            {
                // 1024 * 1024 * 1024 is 1,073,741,824, which still fits in an int, so the constant
                // does not overflow.
                if (FileSize >= 1024 * 1024 * 1024)
                {
                    double fs = Convert.ToDouble(Math.Round(Convert.ToDouble(this.FileSize / (1024 * 1024 * 1024))));
                    kb = fs.ToString() + " GB";
                }
                else if (this.FileSize >= 1024 * 1024)
                {
                    double fs = Convert.ToDouble(Math.Round(Convert.ToDouble(this.FileSize / (1024 * 1024))));
                    kb = fs.ToString() + " MB";
                }
                else if (this.FileSize >= 1024)
                {
                    double fs = Convert.ToDouble(Math.Round(Convert.ToDouble(this.FileSize / (1024))));
                    kb = fs.ToString() + " KB";
                }
                else if (this.FileSize < 1024 && this.FileSize > 0)
                {
                    double fs = FileSize;
                    kb = fs + " Bytes";
                }
            }
            else if (DropBoxID > 0)
                kb = "N/A";
            return kb;
        }//eom
        #endregion
        #region Static methods
        /// <summary>
        /// Faculty view that passes the teacher, school year label, current flag, section,
        /// assignment, calling assignment and viewBy mode straight to the provider. The
        /// four-argument overload below fetches by assignment, section and viewer instead.
        /// </summary>
        public static List<AssignmentSubmission> DropBoxSubmissionsGet(int schoolID, int facultyUserID, string schoolYearLabel,
                bool Current, int sectionID, int assignmentID, int callingAssignmentID, int viewBy)
        {
            return cCBO.FillList<AssignmentSubmission>
                    (DbProviderFactory.GetDbProvider(schoolID).DropBoxSubmissionsGet(facultyUserID, schoolYearLabel, Current, sectionID, assignmentID, callingAssignmentID, viewBy));
        }//eom

        /// <summary>
        /// Needs school_id and last_modify_user_id to hold values, since both are read with .Value.
        /// The provider's result is converted with Convert.ToInt32 and replaces DropBoxID, so after
        /// a save the object carries the id the provider returned.
        /// </summary>
        public void DropBoxSave()
        {
            DropBoxID = Convert.ToInt32(DbProviderFactory.GetDbProvider(school_id.Value).DropBoxSave(this, last_modify_user_id.Value));
        }//eom

        public static List<AssignmentSubmission> DropBoxGet(int schoolID, int dropBoxID)
        {
            return cCBO.FillList<AssignmentSubmission>
                        (DbProviderFactory.GetDbProvider(schoolID).DropBoxGet(dropBoxID));
        }//eom

        /// <summary>
        /// Returns the provider's folder string as is, with no mapping to objects.
        /// </summary>
        public static string DropBoxFolderGet(int schoolID, int studentUserID)
        {
            return DbProviderFactory.GetDbProvider(schoolID).DropBoxFolderGet(studentUserID);
        }//eom

        public static List<AssignmentSubmission> DropBoxStudentsGet(int schoolID, int facultyUserID,
            string schoolYearLabel, bool current, int sectionID, int assignmentID)
        {
            return cCBO.FillList<AssignmentSubmission>
                (DbProviderFactory.GetDbProvider(schoolID).DropBoxStudentsGet(facultyUserID, schoolYearLabel, current, sectionID, assignmentID));
        }//eom

        /// <summary>
        /// Deletes one file by its DropBoxFileID and passes the logged-in user to the provider.
        /// Nothing is returned to the caller.
        /// </summary>
        public static void DropBoxFileDelete(int schoolID, int dropBoxFileID, int loggedInUserID)
        {
            DbProviderFactory.GetDbProvider(schoolID).DropBoxFileDelete(dropBoxFileID, loggedInUserID);
        }//eom

        public static List<AssignmentSubmission> DropBoxSubmissionsGet(int schoolID, int assignmentID, int sectionID, int viewerID)
        {
            return cCBO.FillList<AssignmentSubmission>
                (DbProviderFactory.GetDbProvider(schoolID).DropBoxSubmissionsGet(assignmentID, sectionID, viewerID));
        }
        #endregion
        #region IComparer implementations
        /// <summary>
        /// Sorts by the column and direction given to the constructor, which overwrites the field
        /// initialisers. Ties fall back to StudentName ascending, whatever direction was requested.
        /// </summary>
        public class SubmissionComparer : IComparer<AssignmentSubmission>
        {
            private SortType lSort = SortType.ASC;
            private SortColumns lProperty = SortColumns.StudentName;

            public SubmissionComparer(SortColumns sortColumn, SortType sort)
            {
                this.lSort = sort;
                this.lProperty = sortColumn;
            }//eom

            #region IComparer Members

            /// <summary>
            /// Entry point for List.Sort and other IComparer callers. It hands the stored column
            /// and direction to the private overload.
            /// </summary>
            public int Compare(AssignmentSubmission x, AssignmentSubmission y)
            {
                return this.Compare(x, y, lProperty, lSort);
            }//eom

            /// <summary>
            /// Recursive function for sorting.
            /// Keeps calling itself in the event of equal values.
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="column"></param>
            /// <param name="sort"></param>
            /// <returns></returns>
            private int Compare(AssignmentSubmission x, AssignmentSubmission y, SortColumns column, SortType sort)
            {
                // FileSize and AssignmentIndexID compare as integers, Grade as a decimal and
                // LastSubmitDate as a DateTime. Every other column (StudentName, SectionName)
                // compares as the text of its value.
                switch (column)
                {
                    case AssignmentSubmission.SortColumns.FileSize:
                    case AssignmentSubmission.SortColumns.AssignmentIndexID:
                        return CompareInteger(x, y, column, sort);
                    case AssignmentSubmission.SortColumns.Grade:
                        return CompareDecimal(x, y, column, sort);
                    case AssignmentSubmission.SortColumns.LastSubmitDate:
                        int dateComp = x.LastSubmitDate.CompareTo(y.LastSubmitDate);
                        if (dateComp == 0)
                            return Compare(x, y, AssignmentSubmission.SortColumns.StudentName, AssignmentSubmission.SortType.ASC);
                        return sort == AssignmentSubmission.SortType.ASC ? dateComp : (sort == AssignmentSubmission.SortType.DESC ? -dateComp : 0);
                    default:
                        // Reads the property named by the enum and calls ToString on its value, so
                        // the value must not be null. string.CompareTo applies current-culture
                        // rules.
                        string compOne = x.GetType().GetProperty(column.ToString()).GetValue(x, null).ToString();
                        string compTwo = y.GetType().GetProperty(column.ToString()).GetValue(y, null).ToString();

                        // Equal text on any column other than StudentName re-enters with
                        // StudentName ascending. Equal StudentName ends at 0, which stops the
                        // recursion.
                        if (compOne == compTwo)
                        {
                            // To prevent indefinite looping, break
                            // If StudentName is the default compare column
                            if (column == AssignmentSubmission.SortColumns.StudentName)
                                return 0;

                            return Compare(x, y, AssignmentSubmission.SortColumns.StudentName, AssignmentSubmission.SortType.ASC);

                        }//eo if equal

                        // For example, StudentName "Adams" against "Baker" with DESC gives
                        // CompareTo below 0 and returns 1, placing Baker first.
                        if (compOne.CompareTo(compTwo) < 0)
                        {
                            if ((int)sort == (int)AssignmentSubmission.SortType.ASC)
                                return -1;
                            else if (sort == AssignmentSubmission.SortType.DESC)
                                return 1;

                        }
                        else // (compOne.CompareTo(compTwo) > 0)
                        {
                            if ((int)sort == (int)AssignmentSubmission.SortType.ASC)
                                return 1;
                            else if (sort == AssignmentSubmission.SortType.DESC)
                                return -1;

                        }

                        break;
                }
                // Reached only when sort is neither ASC nor DESC, such as an integer cast to
                // SortType.
                return 0;
            }//eo Compare

            /// <summary>
            /// Utilized to convert the strings to integers.
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="column"></param>
            /// <param name="sort"></param>
            /// <returns></returns>
            private int CompareInteger(AssignmentSubmission x, AssignmentSubmission y, SortColumns column, SortType sort)
            {
                // Convert.ToInt32 on the reflected value. Both columns routed here are int
                // properties.
                int compOne = Convert.ToInt32(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                int compTwo = Convert.ToInt32(y.GetType().GetProperty(column.ToString()).GetValue(y, null));

                // Equal FileSize falls back to StudentName ascending. Equal AssignmentIndexID
                // returns 0 at once, with no name tie-break.
                if (compOne == compTwo)
                {
                    if (column == AssignmentSubmission.SortColumns.AssignmentIndexID)
                        return 0;

                    return Compare(x, y, SortColumns.StudentName, SortType.ASC);

                }//eo if equal

                if (compOne < compTwo)
                {
                    if ((int)sort == (int)AssignmentSubmission.SortType.ASC)
                        return -1;
                    else if (sort == AssignmentSubmission.SortType.DESC)
                        return 1;

                }
                else // (compOne.CompareTo(compTwo) > 0)
                {
                    if ((int)sort == (int)AssignmentSubmission.SortType.ASC)
                        return 1;
                    else if (sort == AssignmentSubmission.SortType.DESC)
                        return -1;

                }
                return 0;
            }//eo CompareInteger

            /// <summary>
            /// Utilized to convert the values to decimals.
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="column"></param>
            /// <param name="sort"></param>
            /// <returns></returns>
            private int CompareDecimal(AssignmentSubmission x, AssignmentSubmission y, SortColumns column, SortType sort)
            {
                // Grade is read the same way and converted to decimal.
                decimal compOne = Convert.ToDecimal(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                decimal compTwo = Convert.ToDecimal(y.GetType().GetProperty(column.ToString()).GetValue(y, null));

                // Equal grades, including two unset grades of 0, fall back to StudentName
                // ascending. For example, Grade 85 against 92 with DESC takes the less-than branch
                // and returns 1, so 92 sorts first.
                if (compOne == compTwo)
                    return Compare(x, y, SortColumns.StudentName, SortType.ASC);

                if (compOne < compTwo)
                {
                    if ((int)sort == (int)AssignmentSubmission.SortType.ASC)
                        return -1;
                    else if (sort == AssignmentSubmission.SortType.DESC)
                        return 1;
                }
                else // (compOne.CompareTo(compTwo) > 0)
                {
                    if ((int)sort == (int)AssignmentSubmission.SortType.ASC)
                        return 1;
                    else if (sort == AssignmentSubmission.SortType.DESC)
                        return -1;
                }

                return 0;
            }//eo CompareDecimal

            #endregion
        }//eoc
        #endregion
    }//eoc
}//eons
