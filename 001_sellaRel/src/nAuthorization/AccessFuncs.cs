/*
 * Decides which profile tabs a viewer may open for a shown user by combining database checks with
 * the categories, personas and tasks the caller passes in. Each small wrapper resolves the data
 * provider for the school id on every call and forwards one question to it. ProfileTabGet runs
 * those checks once up front, then maps them through fixed category and task ids into a dictionary
 * of tab name to flag. The list helpers do the in-memory tests that feed those decisions.
 */
using System;
using System.Collections.Generic;
using quateBex;
using clEnum;
using sellaRel.nP3Engine;

namespace sellaRel.nAuthorization
{
    public class AccessFuncs
    {
        public static Boolean TeacherViewingStudent(Int32 ViewerID, Int32 ShowID, Int32 SchoolID)
        {
            return DbProviderFactory.GetDbProvider(SchoolID).TeacherViewingStudent(ViewerID, ShowID);
        }

        public static Boolean ShowUserAssignments(Int32 ShowID, Int32 SchoolID)
        {
            return DbProviderFactory.GetDbProvider(SchoolID).ShowUserAssignments(ShowID);
        }

        public static Boolean ShowPersonaAssignments(Int32 ShowID, Int32 SchoolID, Int32 userId)
        {
            return DbProviderFactory.GetDbProvider(SchoolID).ShowPersonaAssignments(ShowID, userId);
        }

        public static Boolean ShowUserAdmissions(Int32 ViewerID, Int32 ShowID, Int32 SchoolID)
        {
            Boolean bViewingCandidate = false;

            // Supplies a throwaway flag, so whether the shown user is a candidate is discarded.
            return ShowUserAdmissions(ViewerID, ShowID, SchoolID, ref bViewingCandidate);
        }

        public static Boolean ShowUserAdmissions(Int32 ViewerID, Int32 ShowID, Int32 SchoolID, ref Boolean bViewingCandidate)
        {
            return DbProviderFactory.GetDbProvider(SchoolID).ShowUserAdmissions(ViewerID, ShowID, ref bViewingCandidate);
        }

        /// <summary>
        /// Makes one provider call per check before deciding any tab; all three lists are always
        /// consulted, so none may be null.
        /// </summary>
        public static Dictionary<String, Boolean> ProfileTabGet(Int32 schoolId, Int32 viewerId, Boolean isImpersonating, Int32 showId, List<AppCategory> appCategories, List<Persona> personas, List<Task> tasks)
        {
            // Teachers can view student progress if they are assigned to the student.
            Boolean viewStudentProgress = TeacherViewingStudent(viewerId, showId, schoolId);
            // User can view student progress only if they have an admin role in any category or they are viewing their own profile
            Boolean userIsAdminInCategory = UserIsAdminInCategory(schoolId, viewerId);
            // Viewing one's own profile is enough without admin status: viewer 5 viewing user 5
            // gives true.
            Boolean viewerCanView = userIsAdminInCategory || (viewerId == showId);

            Boolean viewerCanViewStudentSchedule = ShowSchedule(viewerId, showId, schoolId);

            // Whether this user can view the Assignments tab
            Boolean ViewingOwnProfile = ShowPersonaAssignments(showId, schoolId, viewerId);
            // UserViewingStudent is asked about the shown user here and about the viewer on the
            // next line; Course Requests needs the first true and the second false.
            Boolean ViewingSomeoneElsesProfile = UserViewingStudent(schoolId, showId);
            Boolean IsMyRole = UserViewingStudent(schoolId, viewerId);

            Boolean IsParent1 = IsParent(schoolId, viewerId, showId, personas);
            Boolean advisorViewingCourseRequests = AdvisorViewingStudentCourseRequests(viewerId, showId, schoolId);

            // Progress, Schedule, Official Notes, Assignments, Contact Card and Conduct are always
            // added with true or false, while Course Requests and the medical keys appear only
            // when granted, so callers must check for those keys before reading them.
            Dictionary<String, Boolean> finalResult = new Dictionary<String, Boolean>();
            if (viewerCanView || viewStudentProgress || IsParent1)
            {
                finalResult.Add("Progress", true);
            }
            else
            {
                finalResult.Add("Progress", false);
            }

            if (HasCategory(appCategories, 23) && (viewerCanViewStudentSchedule != false))
            {
                finalResult.Add("Schedule", true);
            }
            else
            {
                finalResult.Add("Schedule", false);
            }

            // Depends only on category 22 and the teacher-assigned check, not on admin or parent
            // status.
            if (HasCategory(appCategories, 22) && viewStudentProgress != false)
            {
                finalResult.Add("Official Notes", true);
            }
            else
            {
                finalResult.Add("Official Notes", false);
            }

            // Because && binds tighter than ||, this reads as (category 29, shown user passes
            // UserViewingStudent, viewer does not, task 23041 or 23038 with role, and parent) or
            // (task 23041 or 23038 with role and advisor check). An advisor holding task 23038
            // with role "16" therefore gets the tab without category 29.
            if (HasCategory(appCategories, 29) && ViewingSomeoneElsesProfile && (IsMyRole == false) && ((HasTaskAndRole(tasks, 23041) == true || HasTaskAndRole(tasks, 23038) == true) && IsParent1 != false) || (HasTaskAndRole(tasks, 23041) == true || HasTaskAndRole(tasks, 23038) == true) && advisorViewingCourseRequests != false)
            {
                finalResult.Add("Course Requests", true);
            }

            if ((HasCategory(appCategories, 8)))
            {
                // Requires category 8, at least one of admin, teacher-assigned or parent, and the
                // ShowPersonaAssignments check.
                if ((userIsAdminInCategory || viewStudentProgress || IsParent1) && ViewingOwnProfile)
                {
                    finalResult.Add("Assignments", true);
                }
                else
                {
                    finalResult.Add("Assignments", false);
                }
            }
            else
            {
                finalResult.Add("Assignments", false);
            }

            finalResult.Add("Contact Card", true);

            // Medical profile tab
            if (ViewingSomeoneElsesProfile && (isImpersonating == false))
            {
                // Checked in priority order, so at most one medical key is added: task 53386 beats
                // the parent edit case, which beats view. Impersonating, or a shown user failing
                // UserViewingStudent, adds none.
                if (HasTask(tasks, 53386))
                {
                    finalResult.Add("MedicalProfileNurse", true);
                }
                else
                    if (IsParent1 == true && HasTask(tasks, 53403))
                {
                    finalResult.Add("MedicalProfileEdit", true);
                }
                else
                        if (HasTask(tasks, 53394))
                {
                    finalResult.Add("MedicalProfileView", true);
                }
            }

            // Conduct selection
            if ((HasCategory(appCategories, 124)))
            {
                // By grouping, a parent needs task 53487, the teacher-assigned check alone grants
                // Conduct, and admin status grants it only when the shown user passes
                // UserViewingStudent.
                if (IsParent1 && HasTask(tasks, 53487) || (viewStudentProgress || ViewingSomeoneElsesProfile && userIsAdminInCategory != false))
                {
                    finalResult.Add("Conduct", true);
                }
                else
                {
                    finalResult.Add("Conduct", false);
                }
            }
            else
            {
                finalResult.Add("Conduct", false);
            }

            return finalResult;
        }

        public static Boolean IsParent(Int32 schoolId, Int32 viewerId, Int32 showId, List<Persona> personas)
        {
            Boolean result = false;

            //Is the current user a parent?
            if (personas.FindIndex(delegate(Persona item) { return item.Id == 1; }) > -1)
            {
                // This is whether this is the right relationship...
                List<nUserManagement.RelationshipExtended> rs =
                    nUserManagement.RelationshipExtended.RelationshipExtendedGetByUser(schoolId, viewerId, showId, cEnum.eTypeOfPermission.View);

                foreach (nUserManagement.RelationshipExtended ri in rs)
                {
                    // A match needs parental access true and the relationship running from the
                    // viewer (user_id1) to the shown user (user_id2); the reverse direction does
                    // not count.
                    if (ri.give_parental_access != null && ri.give_parental_access == true && (ri.user_id1 != null && ri.user_id1 == viewerId) && (ri.user_id2 != null && ri.user_id2 == showId))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        public static Boolean HasTaskAndRole(List<Task> tasks, Int32 taskId)
        {
            // A task counts only if its id matches and its Roles contain "16" or "23"; the same
            // task id with other roles gives false.
            int index = tasks.FindIndex(delegate(Task item) { return item.TaskId == taskId && (item.Roles.Contains("16") || item.Roles.Contains("23")); });

            Boolean done = false;
            if (index > -1)
            {
                done = true;
            }

            return done; ;
        }

        public static Boolean HasTask(List<Task> tasks, Int32 taskId)
        {
            // Matches on task id alone, ignoring roles; an empty list gives false.
            int index = tasks.FindIndex(delegate(Task item) { return item.TaskId == taskId; });

            Boolean done = false;
            if (index > -1)
            {
                done = true;
            }

            return done; ;
        }

        public static Boolean HasCategory(List<AppCategory> appCategories, Int32 categoryId)
        {
            // Same lookup by category id; false on an empty list.
            int index = appCategories.FindIndex(delegate(AppCategory item) { return item.CategoryId == categoryId; });

            Boolean done = false;
            if (index > -1)
            {
                done = true;
            }

            return done; ;
        }

        public static Boolean ShowSchedule(Int32 ViewerID, Int32 ShowID, Int32 SchoolID)
        {
            return DbProviderFactory.GetDbProvider(SchoolID).ShowSchedule(ViewerID, ShowID);
        }

        public static Boolean UserIsAdmin(Int32 schoolID, Int32 userID, Int32 taskID)
        {
            return DbProviderFactory.GetDbProvider(schoolID).UserIsAdmin(userID, taskID);
        }

        public static Boolean UserIsAdminInCategory(Int32 schoolID, Int32 userID)
        {
            return DbProviderFactory.GetDbProvider(schoolID).UserIsAdminInCategory(userID);
        }

        public static Boolean UserViewingStudent(Int32 SchoolID, Int32 userId)
        {
            return DbProviderFactory.GetDbProvider(SchoolID).UserViewingStudent(userId);
        }

        public static Boolean AdvisorViewingStudentCourseRequests(Int32 ViewerID, Int32 ShowID, Int32 SchoolID)
        {
            return DbProviderFactory.GetDbProvider(SchoolID).AdvisorViewingStudentCourseRequests(ViewerID, ShowID);
        }
    }
}
