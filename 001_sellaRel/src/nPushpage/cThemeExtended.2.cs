/*
 * Holds a theme row with layout defaults and two lazily loaded, sorted lists: its content regions
 * and its style classes. ThemeExtendedGet fills the object from the school's pushpage provider and
 * sets school_id, which both loaders read when they query. The first read of either collection
 * runs its loader. The loader fetches and sorts only for a database-loaded theme with a positive
 * ThemeID, and stores an empty list otherwise.
 */
using System;
using System.Collections.Generic;
using quateBex;
using sellaRel.nSite;
using sellaRel.nSite.nStyle;
using clEnum;

namespace sellaRel.nPushpage
{
    public class cThemeExtended : cTheme
    {
        private List<cContentRegion> _ContentRegionCollection;
        public List<cContentRegion> ContentRegionCollection
        {
            get
            {
                // Loads once, after which the field is never null. Assigning null through the
                // setter makes the next read load again.
                if (_ContentRegionCollection == null) LoadContentData();
                return _ContentRegionCollection;
            }
            set { _ContentRegionCollection = value; }
        }

        private List<cStyleClass> _StyleClassCollection;
        public List<cStyleClass> StyleClassCollection
        {
            get
            {
                if (_StyleClassCollection == null) LoadStyleData();
                return _StyleClassCollection;
            }
            set { _StyleClassCollection = value; }
        }

        private int? _PageWidth;
        [DALColumn("page_width")]
        public int? PageWidth
        {
            get
            {
                // A missing width is replaced by 600 and stored, so a null column reads back as
                // 600 from then on.
                if (!_PageWidth.HasValue) _PageWidth = 600;
                return _PageWidth;
            }
            set { _PageWidth = value; }
        }

        private int? _SkinnyColumnWidth;
        [DALColumn("skinny_col_width")]
        public int? SkinnyColumnWidth
        {
            get
            {
                if (!_SkinnyColumnWidth.HasValue) _SkinnyColumnWidth = 200;
                return _SkinnyColumnWidth;
            }
            set { _SkinnyColumnWidth = value; }
        }

        private String _PageAlignment;
        [DALColumn("page_alignment")]
        public String PageAlignment
        {
            get
            {
                // An empty string counts as missing too, so both null and an empty string read
                // back as left.
                if (String.IsNullOrEmpty(_PageAlignment)) _PageAlignment = "left";
                return _PageAlignment;
            }
            set { _PageAlignment = value; }
        }

        public static cThemeExtended ThemeExtendedGet(int SchoolID, int ThemeID)
        {
            var provider = (quateBex.nDalInterfaces.IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
            var item = (cThemeExtended)cCBO.FillType<cThemeExtended>(provider.PushpageThemeGet(ThemeID));
            // Both loaders call school_id.Value, so a theme made any other way needs school_id set
            // before its lists are read.
            if (item != null) item.school_id = SchoolID;
            return item;
        }

        private void LoadContentData()
        {
            if (_loadedFromDb && ThemeID > 0)
            {
                // The field is set before sorting because SortContent goes through the property,
                // which would otherwise call this loader again.
                _ContentRegionCollection = cContentRegion.PushpageThemeContentGet(school_id.Value, ThemeID);
                SortContent();
            }
            else
            {
                _ContentRegionCollection = new List<cContentRegion>();
            }
        }

        public void SortContent()
        {
            ContentRegionCollection.Sort(new cTemplateIssueExtended.ContentRegionComparer());
        }

        private void LoadStyleData()
        {
            if (_loadedFromDb && ThemeID > 0)
            {
                _StyleClassCollection = cStyleClass.PushpageThemeStyleGet(school_id.Value, ThemeID);
                SortStyle();
            }
            else
            {
                _StyleClassCollection = new List<cStyleClass>();
            }
        }

        public void SortStyle()
        {
            StyleClassCollection.Sort(new cTemplateIssueExtended.StyleClassComparer());
        }
    }
}
