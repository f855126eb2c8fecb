/*
 * Data contract for one student in the grouped teacher recommendation result; the three mapped
 * columns come from that student's first row.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nOnlineSignup
{
    [DataContract]
    public class OnlineSignupTeacherRecommendStudent
    {
        #region Columns

        [DALColumn("student_user_id")]
        [DataMember]
        public int StudentUserId { get; set; }

        [DALColumn("student_name")]
        [DataMember]
        public string StudentName { get; set; }

        [DALColumn("thumb_filename")]
        [DataMember]
        public string ThumbFilename { get; set; }

        /// <summary>
        /// Not column-mapped; OnlineSignupTeacherRecommendList fills it after mapping.
        /// </summary>
        [DataMember]
        public List<OnlineSignupTeacherRecommend> TeacherRecommendList { get; set; }

        #endregion
    }
}
