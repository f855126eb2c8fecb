/*
 * Carries the same starting page details as StartingPage plus a user id and persona type. The
 * records are listed for the logged-in user instead of for the whole school, and each is saved
 * with that user's id.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nSchoolInfo;

namespace sellaRel.nSchoolInfo
{
    [DataContract]
    public class StartingPageUser : BaseObj, IStartingPageUser
    {
        [DALColumn("user_id"), DataMember]
        public int UserId
        {
            get;
            set;
        }

        [DataMember, DALColumn("starting_page_id")]
        public int StartingPageId
        {
            get;
            set;
        }

        [DALColumn("starting_page_name"), DataMember]
        public string StartingPageName
        {
            get;
            set;
        }

        [DALColumn("starting_page_desc"), DataMember]
        public string StartingPageDesc
        {
            get;
            set;
        }

        [DataMember, DALColumn("icon")]
        public string Icon
        {
            get;
            set;
        }

        [DataMember, DALColumn("persona_id")]
        public int PersonaId
        {
            get;
            set;
        }

        [DataMember, DALColumn("persona_desc")]
        public string PersonaDesc
        {
            get;
            set;
        }

        /// <summary>
        /// Persona type exists only on this user-level record; StartingPage carries just the
        /// persona id and description.
        /// </summary>
        [DataMember, DALColumn("persona_type")]
        public int PersonaType
        {
            get;
            set;
        }

        [DALColumn("allow_user_define"), DataMember]
        public int AllowUserDefine
        {
            get;
            set;
        }

        #region static methods

        /// <summary>
        /// Unlike StartingPage.StartingPageListGet, this passes the logged-in user id to the
        /// provider, so the rows depend on both the school and that user.
        /// </summary>
        public static List<StartingPageUser> StartingPageListGet(int schoolId, int loggedInUserId)
        {
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).StartingPageUserListGet(loggedInUserId);
            return cCBO.FillList<StartingPageUser>(rdr);
        }

        #endregion

        /// <summary>
        /// Saves through StartingPageUserSave with the logged-in user id and always returns 0;
        /// school_id must hold a value or .Value throws.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(this.school_id.Value).StartingPageUserSave(loggedInUserId, this);
            return 0;
        }
    }
}
