using System;
using System.Collections.Generic;
using System.Data;

using sellaRel;

using quateBex;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nDalInterfaces;

namespace sellaRel.nSchoolInfo
{
    // //--------------------------------------------------------------------------------------------
    /// <summary>
    /// Class Definition for StartingPageUser
    /// DESCRIPTION:  
    /// A link to a uniquely named StartingPageUser object.  Note that this class is a child of BaseObj.
    /// This object is filled using cCBO.FillList
    /// </summary>

    public class StartingPageUser : BaseObj, IStartingPageUser
    {

        //
        // P r i v a t e   V a r i a b l e s
        //

        private Int32 _userId;
        private Int32 _startingPageId;
        private String _startingPageName;
        private String _startingPageDesc;
        private String _icon;
        private Int32 _personaId;
        private String _personaDesc;
        private Int32 _personaType;
        private Int32 _allowUserDefine;


        //
        // P u b l i c   A c c e s s o r s
        //

              
    
        [DALColumn("user_id")]
        public Int32 UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        [DALColumn("starting_page_id")]
        public Int32 StartingPageId
        {
            get { return _startingPageId; }
            set { _startingPageId = value; }
        }
        [DALColumn("starting_page_name")]
        public String StartingPageName
        {
            get { return _startingPageName; }
            set { _startingPageName = value; }
        }
        [DALColumn("starting_page_desc")]
        public String StartingPageDesc
        {
            get { return _startingPageDesc; }
            set { _startingPageDesc = value; }
        }
        [DALColumn("icon")]
        public String Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }
        [DALColumn("persona_id")]
        public Int32 PersonaId
        {
            get { return _personaId; }
            set { _personaId = value; }
        }
        [DALColumn("persona_desc")]
        public String PersonaDesc
        {
            get { return _personaDesc; }
            set { _personaDesc = value; }
        }
        [DALColumn("persona_type")]
        public Int32 PersonaType
        {
            get { return _personaType; }
            set { _personaType = value; }
        }
        [DALColumn("allow_user_define")]
        public Int32 AllowUserDefine
        {
            get { return _allowUserDefine; }
            set { _allowUserDefine = value; }
        }


        //
        // S t a t i c   F u n c t i o n s
        //

        public static List<StartingPageUser> StartingPageListGet(Int32 schoolId, Int32 loggedInUserId)
        {
            // create a new database logging record
            cLogger.LogBLAction(schoolId, loggedInUserId, "StartingPageUser.StartingPageListGet", clEnum.cEnum.ActionType.Read);

            // get the database provider 
            IDbDataProviderForUser dal = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);

            IDataReader iDR = dal.StartingPageUserListGet(loggedInUserId);
            
            return cCBO.FillList<StartingPageUser>(iDR);
        }

        //
        // P r o t e c t e d   F u n c t i o n s
        //

        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            // write a record to the log
            cLogger.LogBLAction((Int32)this.school_id, loggedInUserId, "StartingPage.UpdateObject", clEnum.cEnum.ActionType.Write);

            // get the provider for the database
            IDbDataProviderForUser dal = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider((Int32)this.school_id);

            // save the record
            dal.StartingPageUserSave(loggedInUserId, this);

            return 0;  
        }
    }
}
