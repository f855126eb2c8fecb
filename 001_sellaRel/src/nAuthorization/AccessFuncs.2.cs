/*
 * Answers whether one user (the viewer) may see parts of another user's profile (the shown user).
 * Most checks open their own connection to the school's database through cConnection, run one
 * stored procedure with the school, viewer and shown IDs, and reduce the result to a bool.
 * Exceptions are caught, so a failed query reads as "no access", or as whatever value was set
 * before the failure. ProfileTabGet calls several of these checks one after another, so one call
 * makes several database round trips. It combines their results with in-memory lookups over the
 * caller's categories, personas and tasks into a map from tab name to visibility.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.SqlClient;

//Database Helper
using clConn.nConn;
using clEnum;
using sellaRel.nP3Engine;

using sellaRel.nUserManagement;

namespace sellaRel.nAuthorization
{
    public class AccessFuncs
    {
        /// <summary>
        /// Determines if the viewer is a teacher viewing one of their students.
        /// </summary>
        /// <param name="ViewerID"></param>
        /// <param name="ShowID"></param>
        /// <param name="SchoolID"></param>
        /// <returns></returns>
        public static bool TeacherViewingStudent(int ViewerID, int ShowID, int SchoolID)
        {
            SqlConnection cnn;
            SqlCommand cmd;

            //Set up an instance of the helper
            cConnection hConn = new clConn.nConn.cConnection(SchoolID);

            cnn = new SqlConnection(hConn.DBConnectionString);

            cmd = new SqlCommand("dbo.app_role_teacher_viewing_student", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@school_id", SqlDbType.Int)).Value = SchoolID;
            cmd.Parameters.Add(new SqlParameter("@viewer_id", SqlDbType.Int)).Value = ViewerID;
            cmd.Parameters.Add(new SqlParameter("@show_id", SqlDbType.Int)).Value = ShowID;

            try
            {
                cnn.Open();
                return Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception)
            {
                // Any failure, from opening the connection through converting the scalar, is
                // reported as no access rather than thrown.
                return false;
            }
            finally
            {
                // Open can fail and leave the connection closed, so the state is checked before
                // Close.
                if (cnn.State == ConnectionState.Open) cnn.Close();
            }
        }

        /// <summary>
        /// Determines if assignments are shown for the user.
        /// </summary>
        /// <param name="ShowID"></param>
        /// <param name="SchoolID"></param>
        /// <returns></returns>
        public static bool ShowUserAssignments(int ShowID, int SchoolID)
        {
            SqlConnection cnn;
            SqlCommand cmd;

            //Set up an instance of the helper
            cConnection hConn = new clConn.nConn.cConnection(SchoolID);

            cnn = new SqlConnection(hConn.DBConnectionString);

            cmd = new SqlCommand("dbo.app_role_assignment_check", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@school_id", SqlDbType.Int)).Value = SchoolID;
            cmd.Parameters.Add(new SqlParameter("@show_id", SqlDbType.Int)).Value = ShowID;

            try
            {
                cnn.Open();
                return Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (cnn.State == ConnectionState.Open) cnn.Close();
            }
        }

        /// <summary>
        /// Checks the persona assignments of the user for the user being shown.
        /// </summary>
        /// <param name="ShowID"></param>
        /// <param name="SchoolID"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static bool ShowPersonaAssignments(int ShowID, int SchoolID, int userId)
        {
            SqlConnection cnn;
            SqlCommand cmd;

            //Set up an instance of the helper
            cConnection hConn = new clConn.nConn.cConnection(SchoolID);

            cnn = new SqlConnection(hConn.DBConnectionString);

            cmd = new SqlCommand("app_persona_assignment_check", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@school_id", SqlDbType.Int)).Value = SchoolID;
            cmd.Parameters.Add(new SqlParameter("@user_id", SqlDbType.Int)).Value = userId;
            cmd.Parameters.Add(new SqlParameter("@show_id", SqlDbType.Int)).Value = ShowID;

            try
            {
                cnn.Open();
                return Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (cnn.State == ConnectionState.Open) cnn.Close();
            }
        }

        public static bool ShowUserAdmissions(int ViewerID, int ShowID, int SchoolID)
        {
            bool bViewingCandidate = false;
            // Overload for callers that only need the main result; the candidate flag goes to a
            // local variable and is discarded.
            return AccessFuncs.ShowUserAdmissions(ViewerID, ShowID, SchoolID, ref bViewingCandidate);
        }
        /// <summary>
        /// Returns true if the procedure yields at least one row, whatever its role. The ref flag
        /// is only ever set to true, never reset, so callers should pass it in as false.
        /// </summary>
        public static bool ShowUserAdmissions(int ViewerID, int ShowID, int SchoolID, ref bool bViewingCandidate)
        {
            SqlConnection cnn;
            SqlCommand cmd;
            bool bResult = false;

            //Set up an instance of the helper
            cConnection hConn = new clConn.nConn.cConnection(SchoolID);

            cnn = new SqlConnection(hConn.DBConnectionString);

            cmd = new SqlCommand("dbo.app_role_candidate_check", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@school_id", SqlDbType.Int)).Value = SchoolID;
            cmd.Parameters.Add(new SqlParameter("@viewer_id", SqlDbType.Int)).Value = ViewerID;
            cmd.Parameters.Add(new SqlParameter("@show_id", SqlDbType.Int)).Value = ShowID;

            try
            {
                cnn.Open();
                IDataReader rs = cmd.ExecuteReader();
                if (rs != null)
                {
                    while (rs.Read())
                    {
                        bResult = true;
                        // A row counts as a candidate view when parent_role_id is any of six
                        // roles: prospective student, applicant, the two "_nb" student variants,
                        // open house or tour. The int and enum comparisons test the same value.
                        if ((int)(cEnum.ParentRoleEnum)rs["parent_role_id"] == (int)cEnum.ParentRoleEnum.prospective_student ||
                            (int)(cEnum.ParentRoleEnum)rs["parent_role_id"] == (int)cEnum.ParentRoleEnum.applicant ||
                            (cEnum.ParentRoleEnum)rs["parent_role_id"] == cEnum.ParentRoleEnum.student_prospective_nb ||
                            (cEnum.ParentRoleEnum)rs["parent_role_id"] == cEnum.ParentRoleEnum.student_applicant_nb ||
                            (int)(cEnum.ParentRoleEnum)rs["parent_role_id"] == (int)cEnum.ParentRoleEnum.open_house ||
                            (cEnum.ParentRoleEnum)rs["parent_role_id"] == cEnum.ParentRoleEnum.tour)
                        {
                            bViewingCandidate = true;
                        }
                    }
                }
                // The reader is closed inside the try, before finally closes the connection.
                rs.Close();
                rs = null;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (cnn.State == ConnectionState.Open) cnn.Close();
            }

            return bResult;
        }

        /// <summary>
        /// This indicates whether the viewer has access to
        /// various Profile Tabs that are not otherwise accessible
        /// through the di_role object
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="viewerId"></param>
        /// <param name="isImpersonating"></param>
        /// <param name="showId"></param>
        /// <param name="appCategories"></param>
        /// <param name="personas"></param>
        /// <param name="tasks"></param>
        /// <returns></returns>
        public static Dictionary<string, bool> ProfileTabGet(int schoolId, int viewerId, bool isImpersonating, int showId
            , List<AppCategory> appCategories, List<Persona> personas, List<Task> tasks)
        {
            // teacher should have access if the viewer is an admin, the student being displayed is the viewer, or the viewer is a teacher viewing their own student
            bool isTeacherViewingMyStudent = TeacherViewingStudent(viewerId, showId, schoolId);
            // isAdmin is folded into isSelf below, so an admin is treated as viewing themselves
            // for the Progress tab.
            bool isAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, viewerId);
            // the viewer is an admin or is viewing themselves
            bool isSelf = isAdmin || viewerId == showId;
            // may the viewer see the schedule of the user being viewed?
            bool hasSchedule = AccessFuncs.ShowSchedule(viewerId, showId, schoolId);
            // Unlike the other parent check below, this asks the database about persona
            // assignments and does not look at the personas list.
            bool isParent2 = AccessFuncs.ShowPersonaAssignments(showId, schoolId, viewerId);


            // is the user being viewed a student?
            bool viewerIsStudent = AccessFuncs.UserViewingStudent(schoolId, showId);
            // is the viewing user a student user.
            bool viewingUserIsStudent = UserViewingStudent(schoolId, viewerId);

            // Needs persona 1 in the viewer's personas plus a parental-access relationship from
            // viewer to shown user. See IsParent.
            bool viewingUserIsParent = IsParent(schoolId, viewerId, showId, personas);
            // does the current user have course request admin permission?
            bool mayAccessPermission = AccessFuncs.AdvisorViewingStudentCourseRequests(viewerId, showId, schoolId);
           


            // Progress, Schedule, Official Notes, Assignments and Contact Card are always added.
            // Course Requests and Medical are added only when granted, so a missing key means no
            // access. Indexing those keys directly throws KeyNotFoundException when they are
            // absent.
            Dictionary<string, bool> ret = new Dictionary<string, bool>();
            if (isSelf || isTeacherViewingMyStudent || viewingUserIsParent)
            {
                ret.Add("Progress", true);
            }
            else
            {
                ret.Add("Progress", false);
            }

            // Both the category with id 23 and a row from dbo.vSchedule are required. Either one
            // alone leaves Schedule false.
            if (HasCategory(appCategories, 23) && hasSchedule)
            {
                ret.Add("Schedule", true);
            }
            else
            {
                ret.Add("Schedule", false);
            }

            // Only a teacher of the shown student sees this tab, and only with category 22. Admins
            // and parents are not included here.
            if (HasCategory(appCategories, 22) && isTeacherViewingMyStudent)
            {
                ret.Add("Official Notes", true);
            }
            else
            {
                ret.Add("Official Notes", false);
            }

            // A parent viewing a student, or a viewer with course request access for the student
            if ((HasCategory(appCategories, 29) && viewerIsStudent && !viewingUserIsStudent // a student being viewed by someone who is not a student
                && (HasTaskAndRole(tasks, 23041) || HasTaskAndRole(tasks, 23038)) && viewingUserIsParent)
                || ((HasTaskAndRole(tasks, 23041) || HasTaskAndRole(tasks, 23038)) && mayAccessPermission)
                )
            {
                // There are two paths. First, a parent viewing a student, who is not a student
                // themselves, has category 29 and holds task 23041 or 23038 under role "16" or
                // "23". Second, anyone holding one of those tasks under those roles for whom
                // dbo.si_os_access_check reports has_access.
                ret.Add("Course Requests", true);
            }


            if (HasCategory(appCategories, 8) && (isAdmin || isTeacherViewingMyStudent || viewingUserIsParent))
            {
                // Even when the outer test passes (category 8 plus admin, teacher or parent), the
                // persona-assignment check must also pass. For example, an admin with category 8
                // and isParent2 false gets Assignments false.
                if (isParent2)
                {
                    ret.Add("Assignments", true);
                }
                else
                {
                    ret.Add("Assignments", false);
                }
            }
            else
            {
                ret.Add("Assignments", false);
            }

            // everybody has access to contact card
            ret.Add("Contact Card", true);

            // student viewing their own medical page
            if (viewerIsStudent && HasTask(tasks, 53386) && !isImpersonating)
            {
                // The added value is always true, because the condition already required the task.
                // The key is left out when the shown user is not a student, when the task is
                // missing, or while impersonating.
                ret.Add("Medical", HasTask(tasks, 53386));
            }

            return ret;
        }

        /// <summary>
        /// Queries relationships only when the persona list has an entry with Id 1. Otherwise it
        /// returns false without touching the database.
        /// </summary>
        public static bool IsParent(int schoolId, int viewerId, int showId, List<Persona> personas)
        {
            bool ret = false;

            if (personas.FindIndex(item => item.Id == 1) > -1)
            {
                List<RelationshipExtended>  parentInfo = RelationshipExtended.RelationshipExtendedGetByUser(schoolId
                    , viewerId, showId, cEnum.eTypeOfPermission.full);
                foreach (RelationshipExtended relExt in parentInfo)
                {
                    // The direction matters: viewer must be user_id1 and shown user user_id2, so
                    // the reversed pair does not count. A null give_parental_access is treated as
                    // false.
                    if ((relExt.give_parental_access ?? false)
                        && relExt.user_id1 == viewerId
                        && relExt.user_id2 == showId)
                    {
                        ret = true;
                    }
                }
            }
            return ret;

        }



        /// <summary>
        /// The task must match by id and also have "16" or "23" among its Roles. Holding the task
        /// under any other role is not enough.
        /// </summary>
        public static bool HasTaskAndRole(List<Task> tasks, int taskId)
        {
            int idx = tasks.FindIndex(item => item.TaskId == taskId && (item.Roles.Contains("16") || item.Roles.Contains("23")));
            return (idx > -1);

        }

        /// <summary>
        /// Linear search by task id only, with no role filter. An empty list gives false.
        /// </summary>
        public static bool HasTask(List<Task> tasks, int taskId)
        {
            int idx = tasks.FindIndex(item => item.TaskId == taskId);
            return (idx > -1);

        }

        /// <summary>
        /// Linear search by category id. An empty list gives false.
        /// </summary>
        public static bool HasCategory(List<AppCategory> appCategories, int categoryId)
        {
            int idx = appCategories.FindIndex(item => item.CategoryId == categoryId);
            return (idx > -1);
        }

        /// <summary>
        /// Only the presence of rows matters. Any row from dbo.vSchedule grants access and no
        /// column is read.
        /// </summary>
        public static bool ShowSchedule(int ViewerID, int ShowID, int SchoolID)
        {
            SqlConnection cnn;
            SqlCommand cmd;
            bool bResult = false;

            //Set up an instance of the helper
            cConnection hConn = new clConn.nConn.cConnection(SchoolID);

            cnn = new SqlConnection(hConn.DBConnectionString);

            // Run as a stored procedure by name, even though the name reads like a view.
            cmd = new SqlCommand("dbo.vSchedule", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@school_id", SqlDbType.Int)).Value = SchoolID;
            cmd.Parameters.Add(new SqlParameter("@viewer_id", SqlDbType.Int)).Value = ViewerID;
            cmd.Parameters.Add(new SqlParameter("@show_id", SqlDbType.Int)).Value = ShowID;

            try
            {
                cnn.Open();
                IDataReader rs = cmd.ExecuteReader();

                if (rs != null)
                {
                    while (rs.Read())
                    {
                        bResult = true;
                    }
                }
                rs.Close();
                rs = null;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (cnn.State == ConnectionState.Open) cnn.Close();
            }

            return bResult;
        }
        /// <summary>
        /// Goes through the school's data provider instead of a direct SqlCommand. The cast throws
        /// InvalidCastException if that provider does not implement IDbDataProviderForUser.
        /// </summary>
        public static bool UserIsAdmin(int schoolID, int userID, int taskID)
        {
            var dp = (quateBex.nDalInterfaces.IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolID);
            return dp.UserIsAdmin(userID, taskID);
        }
        public static bool UserIsAdminInCategory(int schoolID, int userID)
        {
            // ProfileTabGet uses this call as its isAdmin test.
            var dp = (quateBex.nDalInterfaces.IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolID);
            return dp.UserIsAdminInCategory(userID);
        }

        /// <summary>
        ///  check to see if you are a student
        /// SchoolID is the current schoolID of the viewer, not the schoolId of the underlying schoolID being viewed.
        /// </summary>
        /// <param name="SchoolID"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static bool UserViewingStudent(int SchoolID, int userId)
        {
            SqlConnection cnn;
            SqlCommand cmd;
            bool bResult = false;

            //Set up an instance of the helper
            cConnection hConn = new clConn.nConn.cConnection(SchoolID);

            cnn = new SqlConnection(hConn.DBConnectionString);

            cmd = new SqlCommand("dbo.user_persona_get", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@school_id", SqlDbType.Int)).Value = SchoolID;
            cmd.Parameters.Add(new SqlParameter("@user_id", SqlDbType.Int)).Value = userId;

            try
            {
                cnn.Open();
                IDataReader rs = cmd.ExecuteReader();

                if (rs != null)
                {
                    while (rs.Read())
                    {
                        // The (int) cast requires persona_id to come back as an int. Any other
                        // type throws, is caught, and leaves the result as found so far.
                        if ((int)rs["persona_id"] == 2)
                            bResult = true;
                    }
                }
                rs.Close();
                rs = null;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (cnn.State == ConnectionState.Open) cnn.Close();
            }

            return bResult;
        }

        /// <summary>
        /// Determines if the viewer has access to the course requests of the user being shown.
        /// </summary>
        /// <param name="ViewerID"></param>
        /// <param name="ShowID"></param>
        /// <param name="SchoolID"></param>
        /// <returns></returns>
        public static bool AdvisorViewingStudentCourseRequests(int ViewerID, int ShowID, int SchoolID)
        {
            SqlConnection cnn;
            SqlCommand cmd;
            bool bReturn = false;
            
            cConnection hConn = new clConn.nConn.cConnection(SchoolID);

            cnn = new SqlConnection(hConn.DBConnectionString);

            cmd = new SqlCommand("dbo.si_os_access_check", cnn);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@school_id", SqlDbType.Int)).Value = SchoolID;
            cmd.Parameters.Add(new SqlParameter("@viewer_id", SqlDbType.Int)).Value = ViewerID;
            cmd.Parameters.Add(new SqlParameter("@show_id", SqlDbType.Int)).Value = ShowID;

            try
            {
                cnn.Open();
                IDataReader rs = cmd.ExecuteReader();
                if (rs != null)
                {
                    while (rs.Read())
                    {
                        // A DBNull has_access throws on the cast and is swallowed by the catch
                        // below, keeping bReturn as it stood.
                        if ((bool)rs["has_access"])
                        {
                            bReturn = true;
                        }
                    }
                }
                rs.Close();
                rs = null;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (cnn.State == ConnectionState.Open) cnn.Close();
            }

            return bReturn;
        }
    }
}
