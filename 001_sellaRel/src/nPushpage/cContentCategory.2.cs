/*
 * Describes a push page content category and loads a school's full category list from its data
 * provider. Unlike the other push page types, it does not derive from BaseObj.
 */
using System.Collections.Generic;
using quateBex;
using clEnum;
using quateBex.nDataAccessLayer;
using quateBex.nDalInterfaces;

namespace sellaRel.nPushpage
{
    public class cContentCategory
    {
        cEnum.ContentEnum _ContentType;
        int _PK;
        string _Description;

        [DALColumn("pk")]
        public int PK
        {
            get { return _PK; }
            set { _PK = value; }
        }
        
        /// <summary>
        /// The content_id column is exposed here as a ContentEnum value rather than a plain
        /// integer.
        /// </summary>
        [DALColumn("content_id")]
        public cEnum.ContentEnum ContentType
        {
            get { return _ContentType; }
            set { _ContentType = value; }
        }

        [DALColumn("description")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public static List<cContentCategory> PushpagePageContentCategoriesGet(int SchoolID)
        {
            return cCBO.FillList<cContentCategory>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpagePageContentCategoriesGet());
        }
    }
}
