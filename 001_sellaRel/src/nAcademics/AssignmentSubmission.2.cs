/*
 * Holds one drop-box submission row, mapping columns to properties through DALColumn attributes
 * and inheriting BaseObj. The static methods pick the data provider for a school through
 * DbProviderFactory, cast it to IDbDataProviderForAssignment, and either return the provider's
 * result directly or turn its rows into AssignmentSubmission lists with cCBO.FillList. DropBoxSave
 * is the only instance call that writes: it sends this object to the provider and keeps the id
 * that comes back. The nested SubmissionComparer sorts these lists by a SortColumns value and
 * direction, breaking ties by student name. FormatKilobytes turns the stored byte count into a
 * display string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex;
using quateBex.nBusObjInterfaces.nAcademics;
using quateBex.nDalInterfaces;

namespace sellaRel.nAcademics
{
    /// <summary>
    /// business object for AssignmentSubmission
    /// </summary>
    [Serializable]
    public class AssignmentSubmission : BaseObj, IAssignmentSubmission
    {

        #region properties
        /// <summary>
        /// Backing fields for the properties below; each property reads and writes its field
        /// directly with no checks, and FormatKilobytes and DropBoxSave work on these fields rather
        /// than on the properties.
        /// </summary>
        private int _AssignmentID;
        private string _AssignmentDescription;
        private int _MarkingPeriodID;
        /// <summary>
        /// Held as text rather than a number, so a caller that needs the count as a number must
        /// parse it.
        /// </summary>
        private string _NumSubmitted;
        private int _StudentUserID;
        private string _StudentName;
        private int _SectionID;
        private string _SectionName;
        /// <summary>
        /// Filled from drop_box_id and also overwritten by DropBoxSave with the provider's return
        /// value; FormatKilobytes treats a value above zero as meaning a drop box exists.
        /// </summary>
        private int _DropBoxID;
        private DateTime _LastSubmitDate;
        /// <summary>
        /// An int byte count, so it can only go up to just under 2 GB; FormatKilobytes divides it
        /// by powers of 1024.
        /// </summary>
        private int _FileSize;
        private int _NumFiles;
        private bool _LateInd;
        private string _Detail;
        private int _DropBoxFileID;
        private string _FileName;
        private string _TempFile;
        private int _AssignmentIndexID;
        private string _FileDetail;
        private bool _ReadyInd;
        private string _OrignalFile;
        private DateTime _DateDue;
        private DateTime _DateAssigned;
        private DateTime _DropBoxLateTime;
        private bool _IncGradeBook;
        private string _FolderName;
        /// <summary>
        /// The Grade property has no DALColumn attribute, so this field holds whatever a caller
        /// assigns; sorting on the Grade column compares this value.
        /// </summary>
        private decimal _Grade;
        private bool _HasComment;
        private string _ExternalId;

        /// <summary>
        /// assignment id
        /// </summary>
        [DALColumn("assignment_id")]
        public int AssignmentID
        {
            get
            {
                return _AssignmentID;
            }
            set
            {
                _AssignmentID = value;
            }
        }
        /// <summary>
        /// section id
        /// </summary>
        [DALColumn("section_id")]
        public int SectionID
        {
            get
            {
                return _SectionID;
            }
            set
            {
                _SectionID = value;
            }
        }
        /// <summary>
        /// assignment description
        /// </summary>
        [DALColumn("assignment_description")]
        public string AssignmentDescription
        {
            get
            {
                return _AssignmentDescription;
            }
            set
            {
                _AssignmentDescription = value;
            }
        }
        /// <summary>
        /// marking period id
        /// </summary>
        [DALColumn("marking_period_id")]
        public int MarkingPeriodID
        {
            get
            {
                return _MarkingPeriodID;
            }
            set
            {
                _MarkingPeriodID = value;
            }
        }
        /// <summary>
        /// number submitted
        /// </summary>
        [DALColumn("num_submitted")]
        public string NumSubmitted
        {
            get
            {
                return _NumSubmitted;
            }
            set
            {
                _NumSubmitted = value;
            }
        }
        /// <summary>
        /// student user id
        /// </summary>
        [DALColumn("student_user_id")]
        public int StudentUserID
        {
            get
            {
                return _StudentUserID;
            }
            set
            {
                _StudentUserID = value;
            }
        }
        /// <summary>
        /// student name
        /// </summary>
        [DALColumn("student_name")]
        public string StudentName
        {
            get
            {
                return _StudentName;
            }
            set
            {
                _StudentName = value;
            }
        }
        /// <summary>
        /// section name
        /// </summary>
        [DALColumn("section_name")]
        public string SectionName
        {
            get
            {
                return _SectionName;
            }
            set
            {
                _SectionName = value;
            }
        }
        /// <summary>
        /// drop box id
        /// </summary>
        [DALColumn("drop_box_id")]
        public int DropBoxID
        {
            get
            {
                return _DropBoxID;
            }
            set
            {
                _DropBoxID = value;
            }
        }
        /// <summary>
        /// last submit date
        /// </summary>
        [DALColumn("last_submit_date")]
        public DateTime LastSubmitDate
        {
            get
            {
                return _LastSubmitDate;
            }
            set
            {
                _LastSubmitDate = value;
            }
        }
        /// <summary>
        /// file size
        /// </summary>
        [DALColumn("file_size")]
        public int FileSize
        {
            get
            {
                return _FileSize;
            }
            set
            {
                _FileSize = value;
            }
        }
        /// <summary>
        /// number of files
        /// </summary>
        [DALColumn("num_files")]
        public int NumFiles
        {
            get
            {
                return _NumFiles;
            }
            set
            {
                _NumFiles = value;
            }
        }
        /// <summary>
        /// is late indicator
        /// </summary>
        [DALColumn("late_ind")]
        public bool LateInd
        {
            get
            {
                return _LateInd;
            }
            set
            {
                _LateInd = value;
            }
        }
        /// <summary>
        /// comment
        /// </summary>
        [DALColumn("detail")]
        public string Detail
        {
            get
            {
                return _Detail;
            }
            set
            {
                _Detail = value;
            }
        }
        /// <summary>
        /// drop box file id
        /// </summary>
        [DALColumn("drop_box_file_id")]
        public int DropBoxFileID
        {
            get
            {
                return _DropBoxFileID;
            }
            set
            {
                _DropBoxFileID = value;
            }
        }
        /// <summary>
        /// file name
        /// </summary>
        [DALColumn("file_name")]
        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
            }
        }
        /// <summary>
        /// temp file
        /// </summary>
        public string TempFile
        {
            // TempFile, FileDetail, OriginalFile and Grade carry no DALColumn attribute, unlike
            // the other properties, so no column is mapped to them.
            get
            {
                return _TempFile;
            }
            set
            {
                _TempFile = value;
            }
        }
        /// <summary>
        /// assignment index id
        /// </summary>
        [DALColumn("assignment_index_id")]
        public int AssignmentIndexID
        {
            get
            {
                return _AssignmentIndexID;
            }
            set
            {
                _AssignmentIndexID = value;
            }
        }
        /// <summary>
        /// file detail
        /// </summary>
        public string FileDetail
        {
            get
            {
                return _FileDetail;
            }
            set
            {
                _FileDetail = value;
            }
        }
        /// <summary>
        /// ready indicator
        /// </summary>
        [DALColumn("ready_ind")]
        public bool ReadyInd
        {
            get
            {
                return _ReadyInd;
            }
            set
            {
                _ReadyInd = value;
            }
        }
        /// <summary>
        /// orignal file
        /// </summary>
        public string OriginalFile
        {
            get
            {
                return _OrignalFile;
            }
            set
            {
                _OrignalFile = value;
            }
        }
        /// <summary>
        /// date due
        /// </summary>
        [DALColumn("date_due")]
        public DateTime DateDue
        {
            get
            {
                return _DateDue;
            }
            set
            {
                _DateDue = value;
            }
        }
        /// <summary>
        /// date assigned 
        /// </summary>
        [DALColumn("date_assigned")]
        public DateTime DateAssigned
        {
            get
            {
                return _DateAssigned;
            }
            set
            {
                _DateAssigned = value;
            }
        }
        /// <summary>
        /// drop box late time
        /// </summary>
        [DALColumn("drop_box_late_time")]
        public DateTime DropBoxLateTime
        {
            get
            {
                return _DropBoxLateTime;
            }
            set
            {
                _DropBoxLateTime = value;
            }
        }
        /// <summary>
        /// inc grad book
        /// </summary>
        [DALColumn("inc_grade_book")]
        public bool IncGradeBook
        {
            get
            {
                return _IncGradeBook;
            }
            set
            {
                _IncGradeBook = value;
            }
        }
        /// <summary>
        /// folder name
        /// </summary>
        [DALColumn("folder_name")]
        public string FolderName
        {
            get
            {
                return _FolderName;
            }
            set
            {
                _FolderName = value;
            }
        }
        /// <summary>
        /// grade
        /// </summary>
        public decimal Grade
        {
            get
            {
                return _Grade;
            }
            set
            {
                _Grade = value;
            }
        }
        /// <summary>
        /// has comment
        /// </summary>
        [DALColumn("has_comment")]
        public bool HasComment
        {
            get
            {
                return _HasComment;
            }
            set
            {
                _HasComment = value;
            }
        }
        /// <summary>
        /// external id
        /// </summary>
        [DALColumn("external_id")]
        public string ExternalId
        {
            get
            {
                return _ExternalId;
            }
            set
            {
                _ExternalId = value;
            }
        }
        #endregion

        #region enums
        /// <summary>
        /// Sort Columns
        /// </summary>
        public enum SortColumns
        {
            /// <summary>
            /// student name
            /// </summary>
            StudentName,
            /// <summary>
            /// section name
            /// </summary>
            SectionName,
            /// <summary>
            /// last submit date
            /// </summary>
            LastSubmitDate,
            /// <summary>
            /// file size
            /// </summary>
            FileSize,
            /// <summary>
            /// assignment index id
            /// </summary>
            AssignmentIndexID,
            /// <summary>
            /// grade
            /// </summary>
            Grade
        }
        /// <summary>
        /// Sort Type
        /// </summary>
        public enum SortType
        {
            /// <summary>
            /// acending sorting
            /// </summary>
            ASC,
            /// <summary>
            /// descending sorting
            /// </summary>
            DESC
        }
        #endregion

        #region methods
        /// <summary>
        /// comparer 
        /// </summary>
        public class SubmissionComparer: IComparer<AssignmentSubmission>
        {
            /// <summary>
            /// Column and direction are fixed when the comparer is built, so one instance always
            /// sorts one way.
            /// </summary>
            private AssignmentSubmission.SortType lSort;
            private AssignmentSubmission.SortColumns lProperty;
            /// <summary>
            /// sorter based on column
            /// </summary>
            /// <param name="sortColumn"></param>
            /// <param name="sort"></param>
            public SubmissionComparer(AssignmentSubmission.SortColumns sortColumn, AssignmentSubmission.SortType sort)
            {
                lSort = sort;
                lProperty = sortColumn;
            }
            /// <summary>
            /// comparer
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public int Compare(AssignmentSubmission x, AssignmentSubmission y)
            {
                // Delegates to the four-argument overload so that tie-break calls can pass a
                // different column and direction from the stored ones.
                return Compare(x, y, lProperty, lSort);
            }
            /// <summary>
            /// compare with two assignment submission to find what is sortable
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="column"></param>
            /// <param name="sort"></param>
            /// <returns></returns>
            private int Compare(AssignmentSubmission x, AssignmentSubmission y, SortColumns column, SortType sort)
            {
                // FileSize and AssignmentIndexID go to the int comparer and Grade to the decimal
                // comparer; StudentName, SectionName and LastSubmitDate fall to the default branch
                // and are compared as strings.
                switch (column)
                {
                    case SortColumns.FileSize:
                    case SortColumns.AssignmentIndexID:
                        return CompareInteger(x, y, column, sort);
                    case SortColumns.Grade:
                        return CompareDecimal(x, y, column, sort);
                    default:
                        // LastSubmitDate becomes its tick count padded to 19 digits, so string
                        // order matches time order; unpadded, "9" would sort after "10". Other
                        // columns are read by reflection using the enum member's name, so each
                        // SortColumns name must match a public property name exactly or the lookup
                        // fails.
                        string s1 = column == SortColumns.LastSubmitDate ? x.LastSubmitDate.Ticks.ToString("D19") : x.GetType().GetProperty(column.ToString()).GetValue(x, null).ToString();
                        string s2 = column == SortColumns.LastSubmitDate ? y.LastSubmitDate.Ticks.ToString("D19") : y.GetType().GetProperty(column.ToString()).GetValue(y, null).ToString();                       
                        // Equal values fall back to StudentName ascending, whatever direction was
                        // asked for; when StudentName itself ties, 0 is returned so the recursion
                        // stops.
                        if (s1 == s2)                        
                            return (column == SortColumns.StudentName) ? 0: Compare(x, y, SortColumns.StudentName, SortType.ASC);
                        
                        // String.CompareTo compares using the current culture, so names are
                        // ordered by that culture's rules rather than by raw character codes.
                        if (s1.CompareTo(s2) < 0)
                        {
                            // ASC keeps the natural order and DESC reverses it; for example,
                            // "Adams" against "Baker" gives -1 for ASC and 1 for DESC.
                            if (sort == SortType.ASC)
                            { return -1; }
                            else if (sort == SortType.DESC)
                            { return 1; }
                        }
                        else
                        {
                            if (sort == SortType.ASC)
                            { return 1; }
                            else if (sort == SortType.DESC)
                            { return -1; }
                        }
                        // Reached only when sort holds a value other than ASC or DESC, which then
                        // falls through to return 0.
                        break;
                }
                return 0;
            }
            /// <summary>
            /// Compare integer
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="column"></param>
            /// <param name="sort"></param>
            /// <returns></returns>
            private int CompareInteger(AssignmentSubmission x, AssignmentSubmission y, SortColumns column, SortType sort)
            {
                // Reads the property named by the column through reflection; FileSize and
                // AssignmentIndexID are both int properties, so the conversion does not change the
                // value.
                int n1 = Convert.ToInt32(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                int n2 = Convert.ToInt32(y.GetType().GetProperty(column.ToString()).GetValue(y, null));
                // Equal AssignmentIndexID values count as equal outright, while equal FileSize
                // values are ordered by StudentName ascending. For example, two 2048-byte files
                // from Cole and Avery put Avery first even in a DESC sort.
                if (n1 == n2)                
                    return column == SortColumns.AssignmentIndexID ? 0 : Compare(x, y, SortColumns.StudentName, SortType.ASC);

                if (n1.CompareTo(n2) < 0)
                {
                    if (sort == SortType.ASC)
                    { return -1; }
                    else if (sort == SortType.DESC)
                    { return 1; }
                }
                else
                {
                    if (sort == SortType.ASC)
                    { return 1; }
                    else if (sort == SortType.DESC)
                    { return -1; }
                }
                // Reached only when sort is neither ASC nor DESC.
                return 0;
            }
            /// <summary>
            /// Compare decimal
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="column"></param>
            /// <param name="sort"></param>
            /// <returns></returns>
            private int CompareDecimal(AssignmentSubmission x, AssignmentSubmission y, SortColumns column, SortType sort)
            {
                // Grade is decimal, so it needs its own comparer; converting to int would make
                // 89.5 and 89.9 both 90 and treat them as equal.
                decimal n1 = Convert.ToDecimal(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
                decimal n2 = Convert.ToDecimal(y.GetType().GetProperty(column.ToString()).GetValue(y, null));
                // Every tie on Grade, including two unset grades of 0, falls back to StudentName
                // ascending; no Grade tie returns 0 at this point.
                if (n1 == n2)
                    return Compare(x, y, SortColumns.StudentName, SortType.ASC);

                if (n1.CompareTo(n2) < 0)
                {
                    if (sort == SortType.ASC)
                    { return -1; }
                    else if (sort == SortType.DESC)
                    { return 1; }
                }
                else
                {
                    if (sort == SortType.ASC)
                    { return 1; }
                    else if (sort == SortType.DESC)
                    { return -1; }
                }
                return 0;
            }
        }
        /// <summary>
        /// Format Kilobytes
        /// </summary>
        /// <returns></returns>
        public string FormatKilobytes()
        {
            // The empty string stays as the result when no drop box exists, and also when a drop
            // box has files but _FileSize is zero or negative, because no branch below matches
            // those cases.
            string returnValue = string.Empty;
            // A size is shown only when there is both a drop box and at least one file; a drop box
            // with no files gives "N/A" instead.
            if (_DropBoxID > 0 && _NumFiles > 0)
            {
                // The thresholds are binary units: 1073741824 is 1024 cubed, 1048576 is 1024
                // squared, and 1024 is one kilobyte.
                if (_FileSize >= 1073741824) // 1 Gigabyte or greater
                {
                    // Because _FileSize is an int, this branch only sees sizes from 1 GB up to
                    // just under 2 GB, which show as "1 GB" or "2 GB" with no decimals.
                    returnValue = Math.Round(Convert.ToDouble(_FileSize) / 1073741824).ToString() + " GB";
                }
                else if (_FileSize >= 1048576) // 1 Megabyte-1 Gigabyte
                {
                    // Math.Round without a mode rounds halves to even: 2621440 bytes is exactly
                    // 2.5 MB and shows "2 MB", while 3670016 bytes (3.5 MB) shows "4 MB".
                    returnValue = Math.Round(Convert.ToDouble(_FileSize) / 1048576).ToString() + " MB";
                }
                else if (_FileSize >= 1024) // 1 Kilobyte-1 Megabyte
                {
                    // A value just under the next threshold rounds up within the same unit, so
                    // 1048575 bytes shows "1024 KB" rather than "1 MB".
                    returnValue = Math.Round(Convert.ToDouble(_FileSize) / 1024).ToString() + " KB";
                }
                else if (_FileSize < 1024 && _FileSize > 0) // less then 1 Kilobyte
                {
                    // Sizes under one kilobyte are shown unscaled, so 512 gives "512 Bytes".
                    returnValue = _FileSize.ToString() + " Bytes";
                }
            }
            else if (_DropBoxID > 0)
                returnValue = "N/A";

            // The result is never null: it is a formatted size, "N/A", or the empty string.
            return returnValue;
        }
        /// <summary>
        /// DropBoxSubmissionsGet
        /// </summary>
        /// <param name="schoolID"></param>
        /// <param name="facultyUserID"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="Current"></param>
        /// <param name="sectionID"></param>
        /// <param name="assignmentID"></param>
        /// <param name="callingAssignmentID"></param>
        /// <param name="viewBy"></param>
        /// <returns></returns>
        public static List<AssignmentSubmission> DropBoxSubmissionsGet(int schoolID, int facultyUserID, string schoolYearLabel, bool Current, int sectionID, int assignmentID, int callingAssignmentID, int viewBy)
        {
            // Picks the provider for schoolID and passes the remaining filters to it unchanged;
            // cCBO.FillList turns the returned rows into AssignmentSubmission objects.
            return cCBO.FillList<AssignmentSubmission>(((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).DropBoxSubmissionsGet(facultyUserID, schoolYearLabel, Current, sectionID, assignmentID, callingAssignmentID, viewBy));
        }
        /// <summary>
        /// DropBoxSave
        /// </summary>
        public void DropBoxSave()
        {
            // Saves this object through the provider for its own school_id, converts the return
            // value to int and stores it in _DropBoxID. school_id and last_modify_user_id must
            // hold values before this is called, because both are cast to int here.
            this._DropBoxID = Convert.ToInt32(((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider((int)school_id)).DropBoxSave(this, (int)last_modify_user_id));
        }
        /// <summary>
        /// DropBoxGet
        /// </summary>
        /// <param name="schoolID"></param>
        /// <param name="dropBoxID"></param>
        /// <returns></returns>
        public static List<AssignmentSubmission> DropBoxGet(int schoolID, int dropBoxID)
        {
            // Returns the rows for a single drop box id as a list; the list's order is the order
            // of the provider's rows.
            return cCBO.FillList<AssignmentSubmission>(((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).DropBoxGet(dropBoxID));
        }
        /// <summary>
        /// DropBoxFolderGet
        /// </summary>
        /// <param name="schoolID"></param>
        /// <param name="studentUserID"></param>
        /// <returns></returns>
        public static string DropBoxFolderGet(int schoolID, int studentUserID)
        {
            // Returns the folder string directly from the provider, without building any objects.
            return ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).DropBoxFolderGet(studentUserID);
        }
        /// <summary>
        /// DropBoxStudentsGet
        /// </summary>
        /// <param name="schoolID"></param>
        /// <param name="facultyUserID"></param>
        /// <param name="schoolYearLabel"></param>
        /// <param name="current"></param>
        /// <param name="sectionID"></param>
        /// <param name="assignmentID"></param>
        /// <returns></returns>
        public static List<AssignmentSubmission> DropBoxStudentsGet(int schoolID, int facultyUserID, string schoolYearLabel, bool current, int sectionID, int assignmentID)
        {
            // Same pattern as the faculty submission lookup, but it calls the provider's student
            // query and takes no callingAssignmentID or viewBy.
            return cCBO.FillList<AssignmentSubmission>(((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).DropBoxStudentsGet(facultyUserID, schoolYearLabel, current, sectionID, assignmentID));
        }
        /// <summary>
        /// Static function that removes a file using the provided schoolId.
        /// Uses a faster DELETE abstract statement with a provided dropBoxFileId.
        /// </summary>
        /// <param name="schoolID"></param>
        /// <param name="dropBoxFileID"></param>
        /// <param name="loggedInUserID"></param>
        public static void DropBoxFileDelete(int schoolID, int dropBoxFileID, int loggedInUserID)
        {
            ((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).DropBoxFileDelete(dropBoxFileID, loggedInUserID);
        }
        /// <summary>
        /// DropBoxSubmissionsGet
        /// </summary>
        /// <param name="schoolID"></param>
        /// <param name="assignmentID"></param>
        /// <param name="sectionID"></param>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        public static List<AssignmentSubmission> DropBoxSubmissionsGet(int schoolID, int assignmentID, int sectionID, int viewerID)
        {
            // This overload takes only an assignment, a section and a viewer id, and calls the
            // provider's three-argument DropBoxSubmissionsGet instead of the seven-argument one.
            return cCBO.FillList<AssignmentSubmission>(((IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolID)).DropBoxSubmissionsGet(assignmentID, sectionID, viewerID));
        }
        #endregion
    }
}
