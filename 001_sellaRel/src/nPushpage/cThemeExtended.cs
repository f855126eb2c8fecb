/*
 * Adds page layout settings and lazily loaded lists of content regions and style classes to a
 * theme. ThemeExtendedGet fills one theme from the school's data provider and stamps the school id
 * onto it, which the lazy loaders need later. On first read, each collection getter loads its list
 * from the database and sorts it, but only when the object came from the database and has a
 * positive ThemeID; otherwise it gets an empty list. The layout getters fill in defaults on first
 * read, so they never return null.
 */
namespace sellaRel.nPushpage
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using sellaRel.nSite.nStyle;
	using sellaRel.nPushpage.nContent;
	using quateBex;
	using quateBex.nDalInterfaces;

	[DataContract()]
	public class cThemeExtended : cTheme
	{
		/// <summary>
		/// A null collection is what triggers loading in the getter, so setting a collection to
		/// null forces a reload on the next read.
		/// </summary>
		private List<cContentRegion> _ContentRegionCollection;
		private List<cStyleClass> _StyleClassCollection;
		private int? _PageWidth;
		private int? _SkinnyColumnWidth;
		private string _PageAlignment;

		[DataMember]
		public List<cContentRegion> ContentRegionCollection {
			get {
				if (_ContentRegionCollection == null) {
					LoadContentData();
				}
				return _ContentRegionCollection;
			}
			set { _ContentRegionCollection = value; }
		}

		[DataMember]
		public List<cStyleClass> StyleClassCollection {
			get {
				if (_StyleClassCollection == null) {
					LoadStyleData();
				}
				return _StyleClassCollection;
			}
			set { _StyleClassCollection = value; }
		}

		[DataMember()]
		[DALColumn("page_width")]
		public int? PageWidth {
			get {
				// The default is written into the field, so after one read 600 stays stored and is
				// serialized as a real value, just as 200 and "left" are below.
				if (!_PageWidth.HasValue) {
					_PageWidth = 600;
				}
				return _PageWidth;
			}
			set { _PageWidth = value; }
		}

		[DataMember()]
		[DALColumn("skinny_col_width")]
		public int? SkinnyColumnWidth {
			get {
				if (!_SkinnyColumnWidth.HasValue) {
					_SkinnyColumnWidth = 200;
				}
				return _SkinnyColumnWidth;
			}
			set { _SkinnyColumnWidth = value; }
		}

		[DataMember()]
		[DALColumn("page_alignment")]
		public string PageAlignment {
			get {
				if (string.IsNullOrEmpty(_PageAlignment)) {
					_PageAlignment = "left";
				}
				return _PageAlignment;
			}
			set { _PageAlignment = value; }
		}

		#region Static Methods

		public static cThemeExtended ThemeExtendedGet(int SchoolID, int ThemeID)
		{
			IDbDataProviderForPushpage dp = (IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID);
			cThemeExtended oTheme = cCBO.FillType<cThemeExtended>(dp.PushpageThemeGet(ThemeID));
			// school_id must be set here because the lazy loaders read school_id.Value.
			if (oTheme != null) {
				oTheme.school_id = SchoolID;
			}
			return oTheme;
		}

		#endregion

		#region Private Methods

		private void LoadContentData()
		{
			// The field is assigned before SortContent runs, so the getter that SortContent calls
			// finds a list and does not start a second load; the same holds for the style list.
			if (_loadedFromDb && ThemeID > 0) {
				_ContentRegionCollection = cContentRegion.PushpageThemeContentGet(school_id.Value, ThemeID);
				SortContent();
			} else {
				_ContentRegionCollection = new List<cContentRegion>();
			}
		}

		public void SortContent()
		{
			ContentRegionCollection.Sort(new cTemplateIssueExtended.ContentRegionComparer());
		}

		private void LoadStyleData()
		{
			if (_loadedFromDb && ThemeID > 0) {
				_StyleClassCollection = cStyleClass.PushpageThemeStyleGet(school_id.Value, ThemeID);
				SortStyle();
			} else {
				_StyleClassCollection = new List<cStyleClass>();
			}
		}

		public void SortStyle()
		{
			StyleClassCollection.Sort(new cTemplateIssueExtended.StyleClassComparer());
		}

		#endregion
	}

}
