/*
 * Loads search-history rows for one school and sorts them for reports. Each static getter picks
 * the school's provider by SchoolID and passes its result to cCBO.FillList. The result is a list
 * of cHistoryItem for the history table, the content-type list or the graph. HistoryComparer then
 * orders such a list by one SortColumns value in either direction. It reads the property whose
 * name matches the enum member, using reflection.
 */
namespace sellaRel.nSearch
{
	using quateBex;
	using System;
	using System.Runtime.Serialization;
	using System.Data;
	using System.Collections.Generic;
	using System.Collections;
	using System.Xml.Serialization;

	[DataContract()]
	public class cHistoryItem : BaseObj
	{
		#region Public Properties
		[DataMember()]
		[DALColumn("search_string")]
		public string SearchString{get; set;}
		[DataMember()]
		[DALColumn("num_searches")]
		public int TotalSearches{get; set;}
		[DataMember()]
		[DALColumn("num_public")]
		public int PublicSearches{get; set;}
		[DataMember()]
		[DALColumn("num_private")]
		public int PrivateSearches{get; set;}
		[DataMember()]
		[DALColumn("search_results")]
		[DALColumn("impressions")]
		public int TotalResults{get; set;}
		[DataMember()]
		[DALColumn("pub_impressions")]
		public int PublicResults{get; set;}
		[DataMember()]
		[DALColumn("prv_impressions")]
		public int PrivateResults{get; set;}
		[DataMember()]
		[DALColumn("log_date")]
		public DateTime LogDate { get; set; }
		[DataMember()]
		[DALColumn("ip_address")]
		public string IPAddress{get; set;}
		[DataMember()]
		public string FirstName { get; set; }
		[DataMember()]
		public string LastName { get; set; }
		
		[DataMember()]
		[DALColumn("search_content_id")]
		[DALColumn("value")]
		public int ContentID{get; set;}
		[DataMember()]
		[DALColumn("description")]
		public string ContentDescription{get; set;}
		[DataMember()]
		[DALColumn("calendar_date")]
		public DateTime CalendarDate { get; set; }

		/// <summary>
		/// Each member name must match a property name exactly, because HistoryComparer finds the
		/// property with column.ToString(). Renaming either side breaks sorting at run time instead
		/// of at compile time.
		/// </summary>
		public enum SortColumns
		{
			SearchString = 1,
			ContentDescription = 2,
			TotalSearches = 3,
			TotalResults = 4,
			PublicSearches = 5,
			PublicResults = 6,
			PrivateSearches = 7,
			PrivateResults = 8
		}
		public enum SortType
		{
			ASC = 0,
			DESC = 1
		}

		#endregion

		#region	Class Methods

		/// <summary>
		/// The date range, content ID, search text and indicator all go straight to the provider.
		/// This method adds no filtering of its own.
		/// </summary>
		public static List<cHistoryItem> SearchHistoryGet(Int32 SchoolID, DateTime StartDate, DateTime EndDate, int ContentID, string searchString, int searchIndicator)
		{
			List<cHistoryItem> historyList = cCBO.FillList<cHistoryItem>(DbProviderFactory.GetDbProvider(SchoolID).SearchHistoryGet(StartDate, EndDate, ContentID, searchString, searchIndicator));
			return historyList;
		}

		public static List<cHistoryItem> SearchContentTypesGet(Int32 SchoolID)
		{
			List<cHistoryItem> historyList = cCBO.FillList<cHistoryItem>(DbProviderFactory.GetDbProvider(SchoolID).SearchContentTypesGet());
			return historyList;
		}

		public static List<cHistoryItem> SearchHistoryGraphGet(Int32 SchoolID, DateTime StartDate, DateTime EndDate, int ContentID)
		{
			List<cHistoryItem> historyList = cCBO.FillList<cHistoryItem>(DbProviderFactory.GetDbProvider(SchoolID).SearchHistoryGraphGet(StartDate, EndDate, ContentID));
			return historyList;
		}

		#endregion

		public class HistoryComparer : IComparer<cHistoryItem>
		{
			/// <summary>
			/// Both values are fixed when the comparer is built, so one comparer instance always
			/// sorts by one column in one direction.
			/// </summary>
			SortType lSort;
			SortColumns lProperty;
			public HistoryComparer(SortColumns sortColumn, SortType sort)
			{
				lSort = sort;
				lProperty = sortColumn;
			}

			public int Compare(cHistoryItem x, cHistoryItem y)
			{
				return Compare(x, y, lProperty, lSort);
			}
			/// <summary>
			/// String columns are lowercased before string.CompareTo, so "Math" and "math" tie. A
			/// tie on SearchString falls back to ContentDescription in ascending order, whatever
			/// direction was asked for, so equal searches are grouped by content description. A tie
			/// on any other string column returns 0.
			/// </summary>
			private int Compare(cHistoryItem x, cHistoryItem y, SortColumns column, SortType sort)
			{
				switch (column)
				{
					// The count columns go to CompareInteger so that 10 sorts after 9. A string
					// comparison would put "10" first.
					case SortColumns.TotalSearches:
					case SortColumns.TotalResults:
					case SortColumns.PublicSearches:
					case SortColumns.PublicResults:
					case SortColumns.PrivateSearches:
					case SortColumns.PrivateResults:
						return CompareInteger(x, y, column, sort);

					default:
						var a = x.GetType().GetProperty(column.ToString()).GetValue(x, null).ToString().ToLower();
						var b = y.GetType().GetProperty(column.ToString()).GetValue(y, null).ToString().ToLower();
						if (a == b)
						{
							if (column == SortColumns.SearchString)
							{
								return Compare(x, y, SortColumns.ContentDescription, SortType.ASC);
							}
							return 0;
						}

						if (a.CompareTo(b) < 0)
						{
							if (sort == SortType.ASC)
							{
								return -1;
							}
							else if (sort == SortType.DESC)
							{
								return 1;
							}
						}
						else
						{
							if (sort == SortType.ASC)
							{
								return 1;
							}
							else if (sort == SortType.DESC)
							{
								return -1;
							}
						}
						return 0;
				}
			}
			/// <summary>
			/// Uses the same direction rule as the string branch. With a=3 and b=7, ascending
			/// returns -1 and descending returns 1; equal values return 0.
			/// </summary>
			private int CompareInteger(cHistoryItem x, cHistoryItem y, SortColumns column, SortType sort)
			{
				var a = Convert.ToInt32(x.GetType().GetProperty(column.ToString()).GetValue(x, null));
				var b = Convert.ToInt32(y.GetType().GetProperty(column.ToString()).GetValue(y, null));
				if (a == b)
				{
					return 0;
				}

				if (a < b)
				{
					if (sort == SortType.ASC)
					{
						return -1;
					}
					else if (sort == SortType.DESC)
					{
						return 1;
					}
				}
				else
				{
					if (sort == SortType.ASC)
					{
						return 1;
					}
					else if (sort == SortType.DESC)
					{
						return -1;
					}
				}
				return 0;

			}

		}
	}

}
