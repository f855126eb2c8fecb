/*
 * Builds a serializable object holding what is known about the current user: user details, tasks,
 * routes, personas, groups, directories, calendars and settings. UserContextGet takes one of three
 * paths. An anonymous user (userId 0) gets empty User objects plus tasks and routes. A WH master
 * user who is not impersonating gets WH-specific tasks, routes and personas. Anyone else gets the
 * standard loads plus groups, directories, calendars and persona-dependent data. Comparing the
 * master and effective user ids decides whether the call counts as impersonation and where
 * UserInfo comes from.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nUserManagement;
using sellaRel.nAlumni;
using sellaRel.nContent;
using sellaRel.nGroups;
using clEnum;
using sellaRel.nDirectory;
using System;
using System.Threading.Tasks;
using clCache;

namespace sellaRel.nP3Engine
{
    [DataContract(Namespace="")]
    public class UserContext
    {
        #region "Data Members"

        [DataMember(Name = "UserInfo")]
        public User UserInfo { get; set; }

        [DataMember(Name = "MasterUserInfo")]
        public User MasterUserInfo { get; set; }

        [DataMember(Name = "Tasks")]
        public List<Task> Tasks { get; set; }

        /// <summary>
        /// Routes has no DataMember attribute, so the data contract serializer leaves it out even
        /// though UserContextGet fills it.
        /// </summary>
        public List<Route> Routes { get; set; }

        [DataMember(Name = "Personas")]
        public List<Persona> Personas { get; set; }

        [DataMember(Name = "Groups")]
        public List<UserGroup> Groups { get; set; }

        [DataMember(Name = "Children")]
        public List<Child> Children { get; set; }

        [DataMember(Name = "IsImpersonating")]
        public bool IsImpersonating { get; set; }

        [DataMember(Name = "ShowGuidedTours")]
        public bool ShowGuidedTours { get; set; }

        [DataMember(Name = "GuidedTourSetting")]
        public bool GuidedTourSetting { get; set; }

        [DataMember(Name = "Directories")]
        public List<Directory> Directories { get; set; }

        [DataMember(Name = "WHMasterUser")]
        public bool WHMasterUser { get; set; }

        [DataMember(Name = "Calendars")]
        public List<CalendarView> Calendars { get; set; }

        [DataMember(Name = "AlumHasRegistration")]
        public bool AlumHasRegistration { get; set; }

        [DataMember(Name="UserParam")]
        public UserParamP3 UserParam { get; set; }

        #endregion
        #region "Methods"

        /// <summary>
        ///   Retrieves the user context.
        /// </summary>
        public static UserContext UserContextGet(int schoolId, int masterUserId, int userId, bool masterWhUser)
        {
            UserContext context = new UserContext();
            // Any difference between the ids counts as impersonation; for example, masterUserId 10
            // with userId 25 loads MasterUserInfo for 10 and UserInfo for 25.
            bool isImpersonating = masterUserId != userId;
            // Only UserInfo, MasterUserInfo, Tasks and Routes are set here. Personas and the other
            // lists stay null, so UserInPersona returns false, and IsImpersonating stays false
            // even when masterUserId is nonzero.
            if (userId == 0)
            {
                //use defaults for non-logged in users - security is handled within security service
                context.UserInfo = new User();
                context.MasterUserInfo = new User();
                context.Tasks = Task.P3MasterTaskLoad(schoolId, userId);
                context.Routes = Route.GetApiRoutesForUser(schoolId, userId);
            }
            else  //user logged in
            {
                // Master details always come from masterUserId, through the WH lookup when
                // masterWhUser is set.
                context.WHMasterUser = masterWhUser;
                if (masterWhUser)
                    context.MasterUserInfo = User.WhUserDetailsGet(schoolId, masterUserId, masterUserId);
                else
                    context.MasterUserInfo = User.UserDetailsGet(schoolId, masterUserId, masterUserId, cEnum.eTypeOfPermission.Entity);

                // The WH-specific loads apply only when the WH master user acts as themself; while
                // impersonating, the target user's standard data is loaded instead.
                if(masterWhUser && !isImpersonating)
                {
                    // This path leaves Groups, Directories, Calendars, Children and
                    // AlumHasRegistration at their defaults.
                    context.Tasks = Task.P3MasterTaskLoadForWhUser(schoolId, userId);
                    context.Routes = Route.GetApiRoutesForWhUser(schoolId, userId);
                    context.Personas = Persona.GetPersonasForWhUser(schoolId, userId);

                }
                else
                {
                    context.Tasks = Task.P3MasterTaskLoad(schoolId, userId);
                    context.Routes = Route.GetApiRoutesForUser(schoolId, userId);
                    context.Personas = Persona.GetPersonasForUser(schoolId, userId);
                    context.Groups = UserGroup.GetContextGroupList(schoolId, userId);
                    context.Directories = Directory.DirectoriesGet(schoolId, userId);
                    context.Calendars = CalendarView.CalendarViewsGet(schoolId, userId);

                    // Children and AlumHasRegistration are filled only when the user has the
                    // Parent or Alumni persona; otherwise they stay null and false.
                    foreach (Persona p in context.Personas)
                    {
                        if (p.Id == (int)cEnum.ePersona.Parent)
                        {
                            context.Children = Child.ParentNav(schoolId, userId);
                        }

                        if (p.Id == (int)cEnum.ePersona.Alumni)
                        {
                            context.AlumHasRegistration = Register.HasRegistartionRows(schoolId, userId);
                        }
                    }
                }

                if (isImpersonating)
                {
                    // The target user's details are fetched with masterUserId as the requesting id
                    // and userId as the subject.
                    context.UserInfo = User.UserDetailsGet(schoolId, masterUserId, userId, cEnum.eTypeOfPermission.Entity);
                    context.IsImpersonating = true;
                }
                else
                {
                    // Without impersonation both properties point to the same User object, so a
                    // change through one shows through the other.
                    context.UserInfo = context.MasterUserInfo;
                    context.IsImpersonating = false;
                }

                // Both settings are read for userId, the effective user, on both logged-in paths;
                // UserParamP3 also receives masterUserId.
                context.GuidedTourSetting = GuidedTour.GuidedTourUserPreferenceGet(schoolId, userId);
                context.UserParam = UserParamP3.GetUserParamP3(schoolId, userId, masterUserId);
            }
            return context;
        }

        /// <summary>
        /// Matches the enum's integer value against each loaded persona's Id; returns false when
        /// Personas was never loaded, as for anonymous users.
        /// </summary>
        public bool UserInPersona(Persona.Personas persona)
        {
            if (Personas == null)
                return false;

            foreach (Persona p in Personas)
            {
                if (p.Id == (int)persona)
                    return true;
            }

            return false;
        }

        #endregion

        // Members that only objUserContext.cs had (that copy stays out of the build).
        [DataMember(Name = "PodiumCalendars")]
        public List<CalendarView> PodiumCalendars { get; set; }
        [DataMember(Name = "InboxSettings")]
        public InboxSettings InboxSettings { get; set; }
    }
}
