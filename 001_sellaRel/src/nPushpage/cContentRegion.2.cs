/*
 * Models one content region of a push page template issue or theme: its column, sort position,
 * style, text, title, lock flags and the click-throughs it holds. The static getters map provider
 * rows to flat region lists. ClickThruCollection has no column attribute and may be null.
 * GetNextClickThruIndex and FindClickThru number and locate click-throughs within that collection,
 * and ShallowCopy duplicates a region.
 */
using System.Collections.Generic;
using clEnum;
using System.Data.SqlClient;
using quateBex;
using sellaRel;
using quateBex.nBusObjInterfaces.Administration;
using System.Xml.Serialization;
using quateBex.nDalInterfaces;
using sellaRel.Administration;

namespace sellaRel.nPushpage
{
    public class cContentRegion : BaseObj
    {
        int _WorkingIndex;
        int _ContentRegionID;
        int _ColumnIndex;
        int _SortOrder;
        int? _StyleCategoryID;
        /// <summary>
        /// Text and Title start as empty strings, so they are not null until something else is
        /// assigned.
        /// </summary>
        string _Text = string.Empty;
        string _Title = string.Empty;
        List<cClickThru> _ClickThruCollection;
        bool _LockEditing;
        bool _LockRemoval;
        bool _LockMoving;
        bool _LockOptions;

        /// <summary>
        /// This property has no column attribute, so it is set only through the property itself and
        /// not from a provider column.
        /// </summary>
        public int WorkingIndex
        {
            get { return _WorkingIndex; }
            set { _WorkingIndex = value; }
        }

        [DALColumn("content_region_id")]
        public int ContentRegionID
        {
            get { return _ContentRegionID; }
            set { _ContentRegionID = value; }
        }
        
        [DALColumn("ti_col_index")]
        public int ColumnIndex
        {
            get { return _ColumnIndex; }
            set { _ColumnIndex = value; }
        }

        [DALColumn("content_region_sort")]
        public int SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }

        [DALColumn("style_cat_index_id")]
        public int? StyleCategoryID
        {
            get { return _StyleCategoryID; }
            set { _StyleCategoryID = value; }
        }

        [DALColumn("region_text")]
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        public List<cClickThru> ClickThruCollection
        {
            get { return _ClickThruCollection; }
            set { _ClickThruCollection = value; }
        }

        [DALColumn("lock_editing")]
        public bool LockEditing
        {
            get { return _LockEditing; }
            set { _LockEditing = value; }
        }

        [DALColumn("lock_removing")]
        public bool LockRemoval
        {
            get { return _LockRemoval; }
            set { _LockRemoval = value; }
        }

        [DALColumn("lock_moving")]
        public bool LockMoving
        {
            get { return _LockMoving; }
            set { _LockMoving = value; }
        }

        [DALColumn("lock_options")]
        public bool LockOptions
        {
            get { return _LockOptions; }
            set { _LockOptions = value; }
        }

        [DALColumn("link_label")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        /// <summary>
        /// Gets all of the content for a template issue
        /// </summary>
        /// <returns>List cContentRegion</returns>
        public static List<cContentRegion> PushpageContentGet(int SchoolID, int TemplateIssueID)
        {
            return cCBO.FillList<cContentRegion>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageContentGet(TemplateIssueID));
        }

        /// <summary>
        /// Gets all of the content for a theme
        /// </summary>
        /// <returns>List cContentRegion</returns>
        public static List<cContentRegion> PushpageThemeContentGet(int SchoolID, int ThemeID)
        {
            return cCBO.FillList<cContentRegion>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageThemeContentGet(ThemeID));
        }

        /// <summary>
        /// MemberwiseClone copies fields one by one, so the copy shares the same
        /// ClickThruCollection list and its cClickThru objects with the original; a change made
        /// through either one shows in both.
        /// </summary>
        public cContentRegion ShallowCopy()
        {
            return (cContentRegion)this.MemberwiseClone();
        }

        /// <summary>
        /// Returns the largest ClickThruIndex plus one, counting up from 0. Example: indexes 1, 3
        /// and 2 give 4; a null or empty collection gives 1.
        /// </summary>
        public int GetNextClickThruIndex()
        {
            int iReturn = 0;

            if (ClickThruCollection != null)
            {
                foreach (cClickThru item in ClickThruCollection)
                {
                    if (item.ClickThruIndex > iReturn)
                    {
                        iReturn = item.ClickThruIndex;
                    }
                }
            }

            return iReturn + 1;
        }

        /// <summary>
        /// Returns the first click-through whose ClickThruIndex equals the argument, or null if the
        /// collection is null, empty or has no match.
        /// </summary>
        public cClickThru FindClickThru(int ClickThruIndex)
        {
            cClickThru clickThru = null;

            if ((ClickThruCollection != null) && (ClickThruCollection.Count > 0))
            {
                foreach (cClickThru item in ClickThruCollection)
                {
                    if (item.ClickThruIndex == ClickThruIndex)
                    {
                        clickThru = item;
                        break;
                    }
                }
            }

            return clickThru;
        }
    }
}
