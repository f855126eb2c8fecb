/*
 * Maps starting-page options, each with a persona and a user-define flag, to objects, loads the
 * full list for a school, and saves one back through the school's data provider.
 */
#region Namespaces
#region System 
using System.Collections.Generic;
using System.Data;
#endregion
#region Internal
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using clEnum;
#endregion
#endregion

namespace sellaRel.nSchoolInfo
{
    public class StartingPage : BaseObj, IStartingPage
    {
        #region properties
        [DALColumn("starting_page_id")]
        public int StartingPageId { get; set; }

        [DALColumn("starting_page_name")]
        public string StartingPageName { get; set; }

        [DALColumn("starting_page_desc")]
        public string StartingPageDesc { get; set; }

        [DALColumn("icon")]
        public string Icon { get; set; }

        [DALColumn("persona_id")]
        public int PersonaId { get; set; }

        [DALColumn("persona_desc")]
        public string PersonaDesc { get; set; }

        [DALColumn("allow_user_define")]
        public int AllowUserDefine { get; set; }
        #endregion

        #region Factory Methods
        /// <summary>
        /// The provider call takes no filter, so the list holds every row the provider returns for
        /// that school, filled by column name.
        /// </summary>
        public static List<StartingPage> StartingPageListGet(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StartingPage.StartingPageListGet", cEnum.ActionType.BllFetch);
            IDataReader data = DbProviderFactory.GetDbProvider(schoolId).StartingPageListGet();
            return cCBO.FillList<StartingPage>(data);
        }

        /// <summary>
        /// Needs school_id set, or school_id.Value throws; the whole object and the user id go to
        /// StartingPageSave, and the method always returns 0.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "StartingPage.UpdateObject", cEnum.ActionType.BllSave);
            DbProviderFactory.GetDbProvider(school_id.Value).StartingPageSave(loggedInUserId, this);
            return 0;
        }
        #endregion

    }
}
