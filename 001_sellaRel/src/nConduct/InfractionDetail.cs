/*
 * Returns reported infraction details only to users allowed to see the student they concern. Each
 * static method loads rows through the school's conduct data provider and tests the caller against
 * the student's user id: the AccessFuncs checks for teacher, admin and parent, plus the caller
 * being the student. When none of these passes, the method throws cBLAuthorizationException.
 * InfractionDetailGet checks after loading one row, while InfractionStudentDetail checks before it
 * queries the student's list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using nDalInterfaces = quateBex.nDalInterfaces;
using sellaRel.nP3Engine;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;

namespace sellaRel.nConduct
{
    [DataContractAttribute()]
    public class InfractionDetail : BaseObj
    {
        [DALColumn("reported_infraction_id")]
        [DataMember()]
        public int ReportedInfractionId { get; set; }
        [DataMember()]
        [DALColumn("occurred_on_datetime")]
        public DateTime OccurredOnDatetime { get; set; }
        [DALColumn("occurred_on_date")]
        [DataMember()]
        public DateTime OccurredOnDate { get; set; }
        [DALColumn("insert_date")]
        [DataMember()]
        public DateTime InsertDate { get; set; }
        [DALColumn("infraction_type")]
        [DataMember()]
        public String InfractionType { get; set; }
        [DataMember()]
        [DALColumn("author_name")]
        public String AuthorName { get; set; }
        [DataMember()]
        [DALColumn("external_description")]
        public String ExternalDescription { get; set; }
        [DALColumn("internal_description")]
        [DataMember()]
        public String InternalDescription { get; set; }
        [DALColumn("points")]
        [DataMember()]
        public int Points { get; set; }
        [DALColumn("notes")]
        [DataMember()]
        public String Notes { get; set; }
        [DALColumn("location")]
        [DataMember()]
        public String Location { get; set; }
        [DataMember()]
        [DALColumn("infraction_id")]
        public int InfractionId { get; set; }
        [DALColumn("consequence")]
        [DataMember()]
        public String Consequence { get; set; }
        /// <summary>
        /// StatusInd and DraftInd come from the row as is; nothing in this class filters on them.
        /// </summary>
        [DALColumn("status_ind")]
        [DataMember()]
        public int StatusInd { get; set; }
        [DataMember()]
        [DALColumn("student_user_id")]
        public int StudentUserId { get; set; }
        [DALColumn("draft_ind")]
        [DataMember()]
        public bool DraftInd { get; set; }
        [DataMember()]
        [DALColumn("use_points_ind")]
        public bool UsePointsInd { get; set; }

        /// <summary>
        /// A null detail skips the check and is returned as null. The conditions are joined with
        /// ||, so evaluation stops at the first one that passes, and the persona lookup for the
        /// parent check runs only when the teacher, admin and same-user checks all fail.
        /// </summary>
        public static InfractionDetail InfractionDetailGet(int schoolId, int loggedInUserId, int infractionId) {

            nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(schoolId) as nDalInterfaces.IDbDataProviderForConduct;
            InfractionDetail detail = sellaRel.cCBO.FillType<sellaRel.nConduct.InfractionDetail>(dp.InfractionDetailGet(infractionId));

            //the infraction's student must be one the current user teaches, the user's own record or child, or the user an admin
            if (detail != null && !(AccessFuncs.TeacherViewingStudent(loggedInUserId, detail.StudentUserId, schoolId) || AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId) || loggedInUserId == detail.StudentUserId
                || AccessFuncs.IsParent(schoolId, loggedInUserId, detail.StudentUserId, Persona.GetPersonasForUser(schoolId, loggedInUserId))))
            {
                throw new cBLAuthorizationException("Invalid Access");
            }
            return detail;
        }

        /// <summary>
        /// personas comes from the caller and feeds only the parent check; viewerPersonaId, the
        /// year label, search text, date range and startNum go to the provider unchanged.
        /// </summary>
        public static List<InfractionDetail> InfractionStudentDetail(int schoolId, int loggedInUserId, List<Persona> personas, int studentUserId, int viewerPersonaId, String schoolYearLabel, String search, DateTime? fromDate, DateTime? toDate, Int32? startNum)
        {
            //we need to auth: the studentUserId asked for is of a student who the current user (loggedinUserId) is one of the students teachers. 

            bool loggedInTeacher = AccessFuncs.TeacherViewingStudent(loggedInUserId, studentUserId, schoolId);
            // adminAccess is folded into sameUser on the next line, so an admin with
            // loggedInUserId 7 asking for student 42 passes even though 7 differs from 42.
            bool adminAccess = AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId);
            //parent will only be used if currently logged in persona is a parent. In this case, the effective viewer will be the contact
            bool sameUser = adminAccess || (loggedInUserId == studentUserId);
            bool isParent = AccessFuncs.IsParent(schoolId, loggedInUserId, studentUserId, personas);

            // All four checks have already run, each regardless of the others, and any one being
            // true is enough to reach the query.
            if (loggedInTeacher || sameUser || isParent) {


                //sp to fetch the list of approved infractions and consequences
                nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(schoolId) as nDalInterfaces.IDbDataProviderForConduct;

                return sellaRel.cCBO.FillList<InfractionDetail>(dp.InfractionStudentDetail(studentUserId, loggedInUserId, viewerPersonaId, schoolYearLabel, search, fromDate, toDate, startNum));

            }

            // Reached only when every check failed; no query runs in that case.
            throw new cBLAuthorizationException("Invalid Access");
            
        }

    }
}
