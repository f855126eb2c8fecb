/*
 * Describes a starting page offered for a persona, lists a school's starting pages, and saves
 * changes to one of them through the provider.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nSchoolInfo;

namespace sellaRel.nSchoolInfo
{
    [DataContract]
    public class StartingPage : BaseObj, IStartingPage
    {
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

        [DataMember, DALColumn("allow_user_define")]
        public int AllowUserDefine
        {
            get;
            set;
        }

        #region static methods

        /// <summary>
        /// Turns every row the provider returns for the school into a list through cCBO.FillList;
        /// no user id is passed, so the list is the same for every caller of one school.
        /// </summary>
        public static List<StartingPage> StartingPageListGet(int schoolId, int loggedInUserId)
        {
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).StartingPageListGet();
            return cCBO.FillList<StartingPage>(rdr);
        }

        #endregion

        /// <summary>
        /// Passes the logged-in user id along with the object to StartingPageSave and always
        /// returns 0; school_id must hold a value or .Value throws.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(this.school_id.Value).StartingPageSave(loggedInUserId, this);
            return 0;
        }
    }
}
