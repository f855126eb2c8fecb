namespace sellaRel.nCalendar
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using quateBex;
    using quateBex.nBusObjInterfaces.nCalendar;

    /// <summary>
    /// CalendarMgmtAccess object. This object inherits from the base Business object for general
    /// proerties and methods that are used for all business objects.
    /// </summary>
    public class CalendarMgmtAccess : BaseObj, ICalendarMgmtAccess
    {
        #region Attributes

        [DataMember, DALColumn("persona_desc")]
        public string PersonaDesc { get; set; }

        [DataMember, DALColumn("persona_id")]
        public int PersonaId { get; set; }

        [DataMember, DALColumn("role_desc")]
        public string RoleDesc { get; set; }

        [DataMember, DALColumn("role_id")]
        public int RoleId { get; set; }

        [DataMember, DALColumn("sort_order")]
        public int SortOrder { get; set; }

        [DataMember, DALColumn("selected_ind")]
        public bool SelectedInd { get; set; }

        #endregion

        /// <summary>
        /// Returns a list of CalendarMgmtAccess.
        /// </summary>
        /// <param name="schoolId">The school ID to get the information for.</param>
        /// <param name="loggedInUserId">The user ID to get the information for.</param>
        /// <param name="presetId">The calendar ID to get the information for.</param>
        /// <returns>A list of CalendarMgmtAccess objects.</returns>
        public static List<CalendarMgmtAccess> CalendarMgmtAccessGet(int schoolId, int loggedInUserId, int presetId)
        {
            var reader = DbProviderFactory.GetDbProvider(schoolId).CalendarMgmtAccessGet(loggedInUserId, presetId);
            var access = cCBO.FillList<CalendarMgmtAccess>(reader);
            return access;
        }
    }
}
