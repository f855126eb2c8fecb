/*
 * Describes one content region: its column and sort position, style category, text, title, lock
 * flags and the click-throughs it holds. The two loaders return the same shape for either a
 * template issue or a theme. GetNextClickThruIndex and FindClickThru work on ClickThruCollection,
 * which has no DALColumn tag and stays null until assigned, so both check for null.
 */
using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces;
using clEnum;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nPushpage
{
	[DataContract]
	public class cContentRegion : BaseObj
	{
		#region "properties"
		private int _WorkingIndex = 0;
		private int _ContentRegionID = 0;
		private int _ColumnIndex = 0;
		private int _SortOrder = 0;
		private int? _StyleCategoryID = new int?();
		private string _Text = string.Empty;
		private string _Title = string.Empty;
		private List<cClickThru> _ClickThruCollection;
		private bool _LockEditing = false;
		private bool _LockRemoval = false;
		private bool _LockMoving = false;
		private bool _LockOptions = false;


		/// <summary>
		/// WorkingIndex has no column name, unlike the properties around it, but it is still a
		/// DataMember and is serialised.
		/// </summary>
		[DataMember()]
		public int WorkingIndex {
			get { return _WorkingIndex; }
			set { _WorkingIndex = value; }
		}

		[DALColumn("content_region_id")]
		[DataMember()]
		public int ContentRegionID {
			get { return _ContentRegionID; }
			set { _ContentRegionID = value; }
		}

		[DALColumn("ti_col_index")]
		[DataMember()]
		public int ColumnIndex {
			get { return _ColumnIndex; }
			set { _ColumnIndex = value; }
		}

		[DALColumn("content_region_sort")]
		[DataMember()]
		public int SortOrder {
			get { return _SortOrder; }
			set { _SortOrder = value; }
		}

		/// <summary>
		/// Nullable and null by default, so a region can have no style category.
		/// </summary>
		[DALColumn("style_cat_index_id")]
		[DataMember()]
		public int? StyleCategoryID {
			get { return _StyleCategoryID; }
			set { _StyleCategoryID = value; }
		}

		[DALColumn("region_text")]
		[DataMember()]
		public string Text {
			get { return _Text; }
			set { _Text = value; }
		}

		[DataMember()]
		public List<cClickThru> ClickThruCollection {
			get { return _ClickThruCollection; }
			set { _ClickThruCollection = value; }
		}

		[DALColumn("lock_editing")]
		[DataMember()]
		public bool LockEditing {
			get { return _LockEditing; }
			set { _LockEditing = value; }
		}

		[DALColumn("lock_removing")]
		[DataMember()]
		public bool LockRemoval {
			get { return _LockRemoval; }
			set { _LockRemoval = value; }
		}

		[DALColumn("lock_moving")]
		[DataMember()]
		public bool LockMoving {
			get { return _LockMoving; }
			set { _LockMoving = value; }
		}

		[DALColumn("lock_options")]
		[DataMember()]
		public bool LockOptions {
			get { return _LockOptions; }
			set { _LockOptions = value; }
		}
		/// <summary>
		/// Title comes from the link_label column and, like Text, defaults to an empty string
		/// rather than null.
		/// </summary>
		[DALColumn("link_label")]
		[DataMember()]
		public string Title {
			get { return _Title; }
			set { _Title = value; }
		}
		#endregion

		#region "DB Calls"
		public static List<cContentRegion> PushpageContentGet(int SchoolID, int TemplateIssueID)
		{
			return cCBO.FillList<cContentRegion>(DbProviderFactory.GetDbProvider(SchoolID).PushpageContentGet(TemplateIssueID));
		}

		public static List<cContentRegion> PushpageThemeContentGet(int SchoolID, int ThemeID)
		{
			return cCBO.FillList<cContentRegion>(DbProviderFactory.GetDbProvider(SchoolID).PushpageThemeContentGet(ThemeID));
		}
		#endregion

		#region "methods"
		/// <summary>
		/// A copy whose own fields can change without touching this region; it shares
		/// ClickThruCollection with it.
		/// </summary>
		public cContentRegion ShallowCopy()
		{
			return (cContentRegion)this.MemberwiseClone();
		}

		/// <summary>
		/// Returns the highest ClickThruIndex plus one, starting from 0: indices 1, 2 and 4 give 5,
		/// and a null or empty collection gives 1. Gaps are never reused.
		/// </summary>
		public int GetNextClickThruIndex()
		{
			int tmpCounter = 0;

			if (ClickThruCollection != null) {
				foreach (cClickThru objClickThru in ClickThruCollection) {
					if (objClickThru.ClickThruIndex > tmpCounter) {
						tmpCounter = objClickThru.ClickThruIndex;
					}
				}
			}
			return tmpCounter + 1;
		}

		/// <summary>
		/// Returns the first click-through with this ClickThruIndex, or null when none matches or
		/// the collection is null or empty.
		/// </summary>
		public cClickThru FindClickThru(int ClickThruIndex)
		{
			cClickThru tmpClickThru = null;

			if ((ClickThruCollection != null) && (ClickThruCollection.Count > 0)) {
				foreach (cClickThru objClickThru in ClickThruCollection) {
					if (objClickThru.ClickThruIndex == ClickThruIndex) {
						tmpClickThru = objClickThru;
						break;
					}
				}
			}

			return tmpClickThru;
		}
		#endregion
	}
}
