/*
 * Describes one content group a pushpage template can draw on: its association, category, level,
 * key, group name, owner and a public-category marker. The single static method casts the school's
 * provider to IDbDataProviderForPushpage, passes TemplateID, the ContentEnum as an int, and
 * UserID, and fills a list with cCBO.FillList. The class derives from no base type and keeps no
 * state between calls.
 */
using System.Collections.Generic;
using quateBex;
using clEnum.cEnum;
using quateBex.nDalInterfaces;


namespace sellaRel.nPushpage
{
    /// <summary>
    /// Not derived from BaseObj, unlike most classes in this namespace.
    /// </summary>
    public class cTemplateContentGroup
    {
        public cTemplateContentGroup()
        {

        }

        /// <summary>
        /// Typed as AssociationEnum although the column is association_id, so the stored number is
        /// read as that enum.
        /// </summary>
        private AssociationEnum _AssociationID;
        [DALColumn("association_id")]
        public AssociationEnum AssociationID
        {
            get
            {
                return _AssociationID;
            }
            set
            {
                _AssociationID = value;
            }
        }

        private string _AssociationName;
        [DALColumn("association")]
        public string AssociationName
        {
            get
            {
                return _AssociationName;
            }
            set
            {
                _AssociationName = value;
            }
        }

        private int _CategoryID;
        [DALColumn("category_id")]
        public int CategoryID
        {
            get
            {
                return _CategoryID;
            }
            set
            {
                _CategoryID = value;
            }
        }

        private string _CategoryName;
        [DALColumn("category")]
        public string CategoryName
        {
            get
            {
                return _CategoryName;
            }
            set
            {
                _CategoryName = value;
            }
        }

        private int _LevelNum;
        [DALColumn("level_num")]
        public int LevelNum
        {
            get
            {
                return _LevelNum;
            }
            set
            {
                _LevelNum = value;
            }
        }

        private string _LevelDescription;
        [DALColumn("level_description")]
        public string LevelDescription
        {
            get
            {
                return _LevelDescription;
            }
            set
            {
                _LevelDescription = value;
            }
        }

        /// <summary>
        /// PK is a plain int from the pk column.
        /// </summary>
        private int _PK;
        [DALColumn("pk")]
        public int PK
        {
            get
            {
                return _PK;
            }
            set
            {
                _PK = value;
            }
        }

        private string _GroupName;
        [DALColumn("group_name")]
        public string GroupName
        {
            get
            {
                return _GroupName;
            }
            set
            {
                _GroupName = value;
            }
        }

        private string _CurrentOwner;
        [DALColumn("current_owner")]
        public string CurrentOwner
        {
            get
            {
                return _CurrentOwner;
            }
            set
            {
                _CurrentOwner = value;
            }
        }

        /// <summary>
        /// IsPublicCategory is an int, not a bool. Callers compare it numerically.
        /// </summary>
        private int _IsPublicCategory;
        [DALColumn("is_public_category")]
        public int IsPublicCategory
        {
            get
            {
                return _IsPublicCategory;
            }
            set
            {
                _IsPublicCategory = value;
            }
        }

        /// <summary>
        /// ContentID is cast to int before the provider call, so the provider sees only the enum's
        /// numeric value.
        /// </summary>
        public static List<cTemplateContentGroup> PushpageTemplateContentGroupsGet(int SchoolID, int TemplateID, ContentEnum ContentID, int UserID)
        {
            return cCBO.FillList<cTemplateContentGroup>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageTemplateContentGroupsGet(TemplateID, (int)ContentID, UserID));
        }
    }
}
