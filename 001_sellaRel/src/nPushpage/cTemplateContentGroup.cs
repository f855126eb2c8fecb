/*
 * Lists the content groups available to a newsletter template for one content type and viewing
 * user. The single static method picks the school's provider, converts the content enum to its
 * integer value, and returns the rows cCBO.FillList builds. Each property's DALColumn attribute
 * names its column.
 */
using System;
using System.Collections.Generic;
using clEnum;
using quateBex;
using clEnum.cEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nPushpage
{
    public class cTemplateContentGroup
    {
        #region Data members

        /// <summary>
        /// Typed as the association enum, so association_id is held as a cEnum.AssociationEnum
        /// member rather than a raw int.
        /// </summary>
        private cEnum.AssociationEnum _AssociationID;
        private string _AssociationName;
        private int _CategoryID;
        private string _CategoryName;
        private int _LevelNum;
        private string _LevelDescription;
        private int _PK;
        private string _GroupName;
        private string _CurrentOwner;
        /// <summary>
        /// Held as an int rather than a bool, so callers compare it to a number instead of testing
        /// it directly.
        /// </summary>
        private int _IsPublicCategory;
        #endregion

        #region Properties

        [quateBex.DALColumn("association_id")]
        public cEnum.AssociationEnum AssociationID
        {
            get { return _AssociationID; }
            set { _AssociationID = value; }
        }

        [quateBex.DALColumn("association")]
        public string AssociationName
        {
            get { return _AssociationName; }
            set { _AssociationName = value; }
        }

        [quateBex.DALColumn("category_id")]
        public int CategoryID
        {
            get { return _CategoryID; }
            set { _CategoryID = value; }
        }

        [quateBex.DALColumn("category")]
        public string CategoryName
        {
            get { return _CategoryName; }
            set { _CategoryName = value; }
        }

        [quateBex.DALColumn("level_num")]
        public int LevelNum
        {
            get { return _LevelNum; }
            set { _LevelNum = value; }
        }

        [quateBex.DALColumn("level_description")]
        public string LevelDescription
        {
            get { return _LevelDescription; }
            set { _LevelDescription = value; }
        }

        [quateBex.DALColumn("pk")]
        public int PK
        {
            get { return _PK; }
            set { _PK = value; }
        }

        [quateBex.DALColumn("group_name")]
        public string GroupName
        {
            get { return _GroupName; }
            set { _GroupName = value; }
        }

        [quateBex.DALColumn("current_owner")]
        public string CurrentOwner
        {
            get { return _CurrentOwner; }
            set { _CurrentOwner = value; }
        }

        [quateBex.DALColumn("is_public_category")]
        public int IsPublicCategory
        {
            get { return _IsPublicCategory; }
            set { _IsPublicCategory = value; }
        }

        #endregion

        #region Methods
        #region Static (shared) methods

        /// <summary>
        /// Convert.ToInt32 on the enum yields its underlying numeric value, and that number is what
        /// the provider receives; a member declared as 3, for example, goes across as 3. UserID is
        /// passed last and unchanged.
        /// </summary>
        public static List<cTemplateContentGroup> PushpageTemplateContentGroupsGet(int SchoolID, int TemplateID, cEnum.ContentEnum ContentID, int UserID)
        {
	        return cCBO.FillList<cTemplateContentGroup>
                (DbProviderFactory.GetDbProvider(SchoolID).PushpageTemplateContentGroupsGet(TemplateID, Convert.ToInt32(ContentID), UserID));
        }

        #endregion

        #endregion


        // Members that only cTemplateContentGroup.2.cs had (that copy stays out of the build).
        public cTemplateContentGroup()
        {

        }
    }
}
