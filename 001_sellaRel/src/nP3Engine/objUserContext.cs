/*
 * Builds the session context for one school user in UserContext.UserContextGet and reports
 * per-token status in UserContext's sibling UserStatus. UserContextGet picks one of three paths. A
 * zero userId gets empty users and only the task list. A Wh master user who is not impersonating
 * gets only the Wh task and persona lookups. Everyone else gets the full set, including groups,
 * directories, calendars, children, alumni registration and inbox settings. Impersonation is
 * decided by comparing the two ids, and it controls whether UserInfo is loaded separately or
 * shares the master's object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using sellaRel.nUserManagement;
using sellaRel.nContent;
using sellaRel.nGroups;
using System.Runtime.Serialization;
using sellaRel.nDirectory;
using sellaRel.nAlumni;

namespace sellaRel.nP3Engine
{
    [Serializable, DataContract(Namespace = "")]
    public class UserContext
    {
        [DataMember(Name = "UserInfo")]
        public sellaRel.nUserManagement.User UserInfo { get; set; }

        [DataMember(Name = "MasterUserInfo")]
        public sellaRel.nUserManagement.User MasterUserInfo { get; set; }

        [DataMember(Name = "Tasks")]
        public List<Task> Tasks { get; set; }

        [DataMember(Name = "Personas")]
        public List<Persona> Personas { get; set; }

        [DataMember(Name = "Groups")]
        public List<UserGroup> Groups { get; set; }

        [DataMember(Name = "Children")]
        public List<Child> Children { get; set; }

        [DataMember(Name = "IsImpersonating")]
        public bool? IsImpersonating { get; set; }

        [DataMember(Name = "ShowGuidedTours")]
        public bool? ShowGuidedTours { get; set; }

        [DataMember(Name = "GuidedTourSetting")]
        public bool? GuidedTourSetting { get; set; }

        [DataMember(Name = "Directories")]
        public List<sellaRel.nDirectory.Directory> Directories { get; set; }

        [DataMember(Name = "WHMasterUser")]
        public bool WHMasterUser { get; set; }

        [DataMember(Name = "Calendars")]
        public List<CalendarView> Calendars { get; set; }

        [DataMember(Name = "PodiumCalendars")]
        public List<CalendarView> PodiumCalendars { get; set; }

        [DataMember(Name = "AlumHasRegistration")]
        public bool? AlumHasRegistration { get; set; }

        [DataMember(Name = "UserParam")]
        public UserParamP3 UserParam { get; set; }

        [DataMember(Name = "InboxSettings")]
        public InboxSettings InboxSettings { get; set; }

        /// <summary>
        /// Members not filled on the chosen path stay null, so callers must check lists such as
        /// Groups, Directories and Children before use.
        /// </summary>
        public static UserContext UserContextGet (int schoolId, int masterUserId, int userId, bool masterWhUser)
        {
            UserContext uc = new UserContext();
            // Any difference between the ids counts as impersonation, including a zero userId with
            // a nonzero masterUserId.
            bool isImpersonating = masterUserId != userId;

            // Anonymous request: Personas is left null, so UserInPersona returns false, and
            // WHMasterUser keeps its default of false.
            if (userId == 0)
            {
                uc.UserInfo = new User();
                uc.MasterUserInfo = new User();
                uc.Tasks = Task.P3MasterTaskLoad(schoolId, userId);
            }
            else
            {
                uc.WHMasterUser = masterWhUser;
                if (masterWhUser)
                {
                    uc.MasterUserInfo = User.WhUserDetailsGet(schoolId, masterUserId, masterUserId);
                }
                else
                {
                    uc.MasterUserInfo = User.UserDetailsGet(schoolId, masterUserId, masterUserId, clEnum.cEnum.eTypeOfPermission.Regular);
                }
                // On the Wh path, Groups, Directories, Calendars, PodiumCalendars, Children,
                // AlumHasRegistration and InboxSettings all stay null.
                if (masterWhUser == true && isImpersonating == false)
                {
                    uc.Tasks = Task.P3MasterTaskLoadForWhUser(schoolId, userId);
                    uc.Personas = Persona.GetPersonasForWhUser(schoolId, userId);
                }
                else
                {
                    uc.Tasks = Task.P3MasterTaskLoad(schoolId, userId);
                    uc.Personas = Persona.GetPersonasForUser(schoolId, userId);
                    uc.Groups = UserGroup.GetContextGroupList(schoolId, userId);
                    uc.Directories = sellaRel.nDirectory.Directory.DirectoriesGet(schoolId, userId);
                    uc.Calendars = CalendarView.CalendarViewsGet(schoolId, userId);
                    uc.PodiumCalendars = CalendarView.CalendarViewsPodiumGet(schoolId, userId);
                    // Children and AlumHasRegistration are loaded only when the matching persona
                    // is present; otherwise they remain null rather than empty.
                    foreach (Persona p in uc.Personas)
                    {
                        if (p.Id == (int)Persona.Personas.Parent) uc.Children = Child.ParentNav(schoolId, userId);
                        if (p.Id == (int)Persona.Personas.Alumni) uc.AlumHasRegistration = nAlumni.Register.HasRegistartionRows(schoolId, userId);
                    }
                    uc.InboxSettings = nP3Engine.InboxSettings.GetInboxSettings(schoolId, userId);
                }

                if (isImpersonating) {
                    // The target user is read with View permission, with the master id passed as
                    // the requester, so the master sees the impersonated user's details.
                    uc.UserInfo = User.UserDetailsGet(schoolId, masterUserId, userId, clEnum.cEnum.eTypeOfPermission.View);
                    uc.IsImpersonating = true;
                } else {
                    // UserInfo and MasterUserInfo point to the same object here, so changing one
                    // changes the other.
                    uc.UserInfo = uc.MasterUserInfo;
                    uc.IsImpersonating = false;
                }                  

                uc.GuidedTourSetting = GuidedTour.GuidedTourUserPreferenceGet(schoolId, userId);
                uc.UserParam = UserParamP3.GetUserParamP3(schoolId, userId, masterUserId);
            }
            return uc;
        }

        /// <summary>
        /// Determines if a user is in a certain persona.
        /// </summary>
        /// <param name="persona"></param>
        /// <returns>true if is in persona else false</returns>
        public bool UserInPersona(Persona.Personas persona)
        {
            // Personas is null for anonymous contexts, so this returns false instead of throwing.
            if (Personas == null)
            {
                return false;
            }
            else
            {
                foreach (Persona p in Personas)
                {
                    // Matching is on the numeric value of the enum, so a persona counts whenever
                    // its Id equals that value.
                    if (p.Id == (int)persona) return true;
                }
                return false;
            }            
        }
    }

    [DataContract(Namespace = "")]
    public class UserStatus
    {
        [DataMember]
        [quateBex.DALColumn("unread_message_count")]
        public int? UnreadMessageCount { get; set; }

        [DataMember]
        [quateBex.DALColumn("token_is_valid")]
        public bool? TokenValid { get; set; }
        
        [DataMember]
        [quateBex.DALColumn("emergency_bulletin_count")]
        public int EmergencyBulletinCount { get; set; }
        
        [DataMember]
        [quateBex.DALColumn("schedule_processed_count")]
        public int ScheduleProcessedCount { get; set; }
        
        [DataMember]
        [quateBex.DALColumn("schedule_failed_count")]
        public int ScheduleFailedCount { get; set; }

        /// <summary>
        /// DeviceValid has no column mapping, so UserStatusGet does not fill it from the query
        /// result.
        /// </summary>
        [DataMember]
        public bool? DeviceValid { get; set; }

        /// <summary>
        /// The provider query is keyed by the token, and its columns map to properties through the
        /// DALColumn names on each property.
        /// </summary>
        public static UserStatus UserStatusGet(int schoolId, string token)
        {
            return sellaRel.cCBO.FillType<UserStatus>(
                DbProviderFactory.GetDbProvider(schoolId).P3UserStatus(token)
            );
        }
    }
}
