/*
 * Holds one faculty or staff directory entry: the user fields inherited from User plus department,
 * education, job title, phone and photo file names read from database columns.
 * GetFacultyStaffDirResultsPC runs the directory query through the school's provider, maps each
 * row to an object with cCBO, and then stamps the school id on every result. That id must be set
 * before the URL properties are read, because they build image paths from school_id and the stored
 * file names.
 */
using System;
using System.Collections.Generic;
using quateBex;
using clEnum;
using sellaRel.nCommon;
using System.Runtime.Serialization;
using System.Data;


namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class FacultyStaffDirectoryResults : sellaRel.nUserManagement.User
    {
        #region Members
        private string _gradYear;
        private string _department;
        private DateTime _appointed;
        private string _education;
        private string _jobTitle;
        private string _thumbFilename;
        private string _largeFilename;
        private string _businessPhone;
        private bool _chairInd;
        #endregion

        #region Properties
        [DALColumn("grad_year")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GradYear
        {
            get { return _gradYear; }
            set { _gradYear = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("department")]
        public string Department
        {
            get { return _department; }
            set { _department = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("appointed")]
        public DateTime Appointed
        {
            get { return _appointed; }
            set { _appointed = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AppointedYear
        {
            // Derived from Appointed; when no appointed date was set, the DateTime default gives
            // year 1.
            get { return Appointed.Year; }
        }

        [DALColumn("education")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Education
        {
            get { return _education; }
            set { _education = value; }
        }

        [DALColumn("job_title")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string JobTitle
        {
            get { return _jobTitle; }
            set { _jobTitle = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("thumb_filename")]
        public string ThumbFilename
        {
            get { return _thumbFilename; }
            set { _thumbFilename = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("large_filename")]
        public string LargeFilename
        {
            get { return _largeFilename; }
            set { _largeFilename = value; }
        }

        /// <summary>
        /// Has neither a DALColumn nor a DataMember attribute, and nothing in this class assigns
        /// it.
        /// </summary>
        public string SchoolUrl { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ThumbFilenameUrl {
           get
            {
                // With school_id 12 and ThumbFilename "a.jpg" this returns
                // "/ftpimages/12/user/a.jpg"; a null or empty file name gives an empty string
                // rather than a path.
                if (!string.IsNullOrEmpty(ThumbFilename))
                {
                    return "/ftpimages/" + school_id + @"/user/" + ThumbFilename;
                }
                else
                {
                    return "";
                }
            }
            // The empty setter lets the serializer assign a value, while the getter always
            // recomputes the path from ThumbFilename.
            set
            {
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LargeFilenameUrl
        {
            get
            {
                // Same rule as ThumbFilenameUrl, built from LargeFilename.
                if (!string.IsNullOrEmpty(LargeFilename))
                {
                    return "/ftpimages/" + school_id + @"/user/" + LargeFilename;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // stub
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("business_phone")]
        public string BusinessPhone
        {
            get { return _businessPhone; }
            set { _businessPhone = value; }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        [DALColumn("char_ind")]
        public bool ChairInd
        {
            get { return _chairInd; }
            set { _chairInd = value; }
        }

        #endregion

        #region Static Methods

        public static List<FacultyStaffDirectoryResults> GetFacultyStaffDirResultsPC(Int32 schoolId, bool dispDeptLevel, int? gradeId, int? deptId, string lastInit, string levels)
        {
            // The filter arguments reach the provider as given; a null gradeId or deptId is passed
            // through unchanged.
            IDataReader ret = DbProviderFactory.GetDbProvider(schoolId).GetFacultyStaffDirResultsPC(dispDeptLevel, gradeId, deptId, lastInit, levels);
            List<FacultyStaffDirectoryResults> lstUser = cCBO.FillList<FacultyStaffDirectoryResults>(ret);
            // Each result gets schoolId because the URL properties build their paths from
            // school_id; the null and count check hands a null or empty list straight back.
            if (lstUser != null && lstUser.Count > 0)
            {
                foreach (FacultyStaffDirectoryResults user in lstUser)
                {
                    user.school_id = schoolId;
                }
            }
            return lstUser;

        }

        #endregion
    }
}
