/*
 * Static search methods ask a per-school data provider for a reader and pass it to one of two
 * builders, which close the reader when they are done. GetResultsList walks rows that each carry
 * one pub field, starts a new DirectoryResults whenever user_id changes, sends every value through
 * AddPubFieldValue, and then reads a single count row from the next result set.
 * GetFamilyResultsList makes two passes: the first reads family ranks to learn who belongs to
 * which family and who is linked to whom, and the second builds records, files them into the two
 * caller-supplied parent dictionaries, and then joins child names onto each parent.
 * ResultsComparer orders finished lists by one column and breaks ties by last name and then first
 * name. MyContactIDsGet builds the user-to-contact map the builders copy into MyContactsID, and
 * AddressGeocodeSave passes coordinate XML to the provider.
 */
#region -Using Statements-
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Text;
using System.Web;
using System.IO;
using quateBex;
using System.Runtime.Serialization;
using sellaRel.nAuthorization;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.DirectoryServices.Protocols;
using Newtonsoft.Json;
using quateBex.nDalInterfaces;
using System.Linq;
using sellaRel.nDirectory;
using clAuthorization = sellaRel.nAuthorization;
#endregion

namespace sellaRel.nDirectory {
    /// <summary>
    /// Contains logic to bind directory search results to the GUI and be passed around as an object.The grid on the main directory page is built from objects of this variety.
    /// </summary>
    [Serializable]
	[DataContract]
	public class DirectoryResults : BaseObj
	{

		#region "SortColumns ENUM"

		/// <summary>
		/// Used on client side ONLY. References sort index position, (0,1,2,etc)
		/// </summary>
		public enum SortColumns
		{
			/// <summary>
			/// LastName
			/// </summary>
			LastName,
			/// <summary>
			/// GradeNumeric
			/// </summary>
			GradeNumeric,
			/// <summary>
			/// GradYear
			/// </summary>
			GradYear,
			/// <summary>
			/// Department
			/// </summary>
			Department,
			/// <summary>
			/// FirstName
			/// </summary>
			FirstName

		}

		/// <summary>
		/// Used on client side ONLY.
		/// </summary>
		public enum SortType
		{
			/// <summary>
			/// Ascending
			/// </summary>
			ASC,
			/// <summary>
			/// Descending
			/// </summary>
			DESC
		}

		#endregion

		#region "ResultsComparer"

		/// <summary>
		/// Comparer delegate for use in .sort() method. Implements IComparer
		/// </summary>
		public class ResultsComparer : IComparer<DirectoryResults>
		{
			/// <summary>
			/// Sort direction, fixed at construction; the public Compare passes it unchanged to the
			/// private overload.
			/// </summary>
			private SortType lSort;
			/// <summary>
			/// Column whose enum member name must match a public property name exactly, because the
			/// private Compare finds the property by reflection from column.ToString(); a member
			/// with no matching property makes GetProperty return null, and the GetValue call on it
			/// then throws.
			/// </summary>
			private SortColumns lProperty;

			/// <summary>
			/// Delegate constructor
			/// </summary>
			/// <param name="sortColumn">SortColumns ENUM</param>
			/// <param name="sort">SortType ENUM</param>
			public ResultsComparer(SortColumns sortColumn, SortType sort)
			{
				lSort = sort;
				lProperty = sortColumn;
			}

			/// <summary>
			/// Entry point used by List.Sort. It delegates with the stored column and direction, so
			/// one comparer instance always sorts the same way. Example: new
			/// ResultsComparer(SortColumns.LastName, SortType.DESC) puts Young before Adams, and
			/// two Young rows are then ordered by FirstName ascending.
			/// </summary>
			public int Compare(DirectoryResults x, DirectoryResults y)
			{
				return Compare(x, y, lProperty, lSort);
			}

			/// <summary>
			/// Recursive worker. When the chosen values tie it calls itself with LastName
			/// ascending; LastName ties call it with FirstName ascending; FirstName ties end at 0.
			/// Tie-breaks therefore stay ascending even when DESC was asked for.
			/// </summary>
			private int Compare(DirectoryResults x, DirectoryResults y,  SortColumns column,  SortType sort)
			{
				int r = 0;
				// GradeNumeric is compared as integers, so grade 10 follows grade 9; every other
				// column is compared as text, where "10" would sort before "9".
				if (column == SortColumns.GradeNumeric)
				{
					// Starting values kept when the property reads null, so two such records start
					// out equal and fall through to the last-name tie-break.
					int thisGrade = -999;
					int otherGrade = -999;
					if (x.GetType().GetProperty(column.ToString()).GetValue(x, null) != null)
						thisGrade = (int)x.GetType().GetProperty(column.ToString()).GetValue(x, null);
					if (y.GetType().GetProperty(column.ToString()).GetValue(y, null) != null)
						otherGrade = (int)y.GetType().GetProperty(column.ToString()).GetValue(y, null);


					// Equal grades fall back to ascending last name and then first name. Example:
					// two grade-5 students, Brown and Adams, come out Adams then Brown in either
					// direction.
					if (thisGrade == otherGrade)
						r = Compare(x, y, SortColumns.LastName, SortType.ASC);
					else if (thisGrade < otherGrade)
					{
						// ASC maps the smaller grade to -1, and DESC flips the sign so higher
						// grades come first.
						if (sort == SortType.ASC)
							r = -1;
						else if (sort == SortType.DESC)
							r = 1;
					}
					else if (sort == SortType.ASC)
						r = 1;
					else if (sort == SortType.DESC)
						r = -1;

					return r;
				}
				// Null property values become empty strings. Records missing the column therefore
				// compare equal to each other and, in ascending order, come before any non-empty
				// value.
				string lValue = string.Empty;
				string rValue = string.Empty;
				if (x.GetType().GetProperty(column.ToString()).GetValue(x, null) != null)
					lValue = x.GetType().GetProperty(column.ToString()).GetValue(x, null).ToString();
				if (y.GetType().GetProperty(column.ToString()).GetValue(y, null)!=null)
					rValue = y.GetType().GetProperty(column.ToString()).GetValue(y, null).ToString();



				// On a tie, LastName moves on to FirstName, FirstName stops at 0, and GradYear or
				// Department start over with LastName ascending.
				if (lValue == rValue)
				{
					if (column == SortColumns.LastName)
						r = Compare(x, y, SortColumns.FirstName, SortType.ASC);
					else if (column == SortColumns.FirstName)
						r = 0;
					else
						r = Compare(x, y, SortColumns.LastName, SortType.ASC);
				}
				else if (lValue.CompareTo(rValue) < 0)
				{
					// string.CompareTo follows the current culture's rules for letters, case and
					// accents. With ASC, "Art" sorts before "Math"; with DESC the order is
					// reversed.
					if (sort == SortType.ASC)
						r = -1;
					else if (sort == SortType.DESC)
						r = 1;
				}
				else if (sort == SortType.ASC)
					r = 1;
				else if (sort == SortType.DESC)
					r = -1;

				// Always -1, 0 or 1 for the two SortType values.
				return r;
			}


		    // Members that only DirectoryResults.2.cs had (that copy stays out of the build).
            private bool _useMaiden = false;
            public ResultsComparer(SortColumns sortColumn, SortType sort, bool useMaiden)
            {
                this.lSort = sort;
                this.lProperty = sortColumn;
                this._useMaiden = useMaiden;
            }
		}

		#endregion

		/// <summary>
		/// Gets or sets the user id.
		/// </summary>
		/// <value>The user id.</value>
		[DALColumn("user_id")]
		[DataMember]
        public int UserID { get; set; }
		/// <summary>
		/// Gets or sets the first name.
		/// </summary>
		/// <value>The first name.</value>
        [DataMember]
        public string FirstName { get; set; }
		/// <summary>
		/// Gets or sets the last name.
		/// </summary>
		/// <value>The last name.</value>
        [DataMember]
        public string LastName { get; set; }
		/// <summary>
		/// Gets or sets the fields matched.
		/// </summary>
		/// <value>The fields matched.</value>
        [DataMember]
        public string FieldsMatched { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [publish user profile].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [publish user profile]; otherwise, <c>false</c>.
		/// </value>
        [DataMember]
        public bool PublishUserProfile { get; set; }
		/// <summary>
		/// Gets or sets the name of the large file.
		/// </summary>
		/// <value>The name of the large file.</value>
        [DataMember]
        public string LargeFileName { get; set; }
		/// <summary>
		/// Gets or sets the email.
		/// </summary>
		/// <value>The email.</value>
        [DataMember]
        public string Email { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [email bad].
		/// </summary>
		/// <value><c>true</c> if [email bad]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool EmailBad { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [publish email].
		/// </summary>
		/// <value><c>true</c> if [publish email]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool PublishEmail { get; set; }
		/// <summary>
		/// Gets or sets the address line1.
		/// </summary>
		/// <value>The address line1.</value>
        [DataMember]
        public string AddressLine1 { get; set; }
		/// <summary>
		/// Gets or sets the address line2.
		/// </summary>
		/// <value>The address line2.</value>
        [DataMember]
        public string AddressLine2 { get; set; }
		/// <summary>
		/// Gets or sets the address line3.
		/// </summary>
		/// <value>The address line3.</value>
        [DataMember]
        public string AddressLine3 { get; set; }
		/// <summary>
		/// Gets or sets the city.
		/// </summary>
		/// <value>The city.</value>
        [DataMember]
        public string City { get; set; }
		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>The state.</value>
        [DataMember]
        public string State { get; set; }
		/// <summary>
		/// Gets or sets the zip.
		/// </summary>
		/// <value>The zip.</value>
        [DataMember]
        public string Zip { get; set; }
		/// <summary>
		/// Gets or sets the country.
		/// </summary>
		/// <value>The country.</value>
        [DataMember]
        public string Country { get; set; }

		/// <summary>
		/// Gets or sets the home phone.
		/// </summary>
		/// <value>The home phone.</value>
        [DataMember]
        public string HomePhone { get; set; }
		/// <summary>
		/// Gets or sets the cell phone.
		/// </summary>
		/// <value>The cell phone.</value>
        [DataMember]
        public string CellPhone { get; set; }
		/// <summary>
		/// Gets or sets the office phone.
		/// </summary>
		/// <value>The office phone.</value>
        [DataMember]
        public string OfficePhone { get; set; }
		/// <summary>
		/// Gets or sets my contacts ID.
		/// </summary>
		/// <value>My contacts ID.</value>
        [DataMember]
        public int MyContactsID { get; set; }
		/// <summary>
		/// Gets or sets the home phone2.
		/// </summary>
		/// <value>The home phone2.</value>
        [DataMember]
        public string HomePhone2 { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [has relationships].
		/// </summary>
		/// <value><c>true</c> if [has relationships]; otherwise, <c>false</c>.</value>
		[DataMember]
        public bool HasRelationships { get; set; }

        /// <summary>
        /// Gets or sets the prefix.
        /// </summary>
        /// <value>
        /// The prefix
        /// </value>
        [DataMember]
        public string Prefix { get; set; }

        /// <summary>
        /// Gets or sets the nickname.
        /// </summary>
        /// <value>
        /// The nickname.
        /// </value>
        [DataMember]
        public string Nickname { get; set; }

        /// <summary>
        /// Gets or sets the middlename.
        /// </summary>
        /// <value>
        /// The middlename.
        /// </value>
        [DataMember]
        public string Middlename { get; set; }

        /// <summary>
        /// Gets or sets the name of the maiden.
        /// </summary>
        /// <value>
        /// The name of the maiden.
        /// </value>
        [DataMember]
        public string MaidenName { get; set; }

        /// <summary>
        /// Gets or sets the suffix.
        /// </summary>
        /// <value>
        /// The suffix.
        /// </value>
        [DataMember]
        public string Suffix { get; set; }

		/// <summary>
		/// Gets or sets the grad year.
		/// </summary>
		/// <value>The grad year.</value>
        [DataMember]
        public string GradYear { get; set; }
		/// <summary>
		/// Gets the grade.
		/// </summary>
		/// <value>The grade.</value>
        [DataMember]
        public string Grade { get; set; }
		/// <summary>
		/// Gets the grade display.
		/// </summary>
		/// <value>The grade display.</value>
        [DataMember]
        public string GradeDisplay { get; set; }
		/// <summary>
		/// Gets or sets the department.
		/// </summary>
		/// <value>The department.</value>
        [DataMember]
        public string Department { get; set; }

		/// <summary>
		/// Gets or sets the department display.
		/// </summary>
		/// <value>The department display.</value>
        [DataMember]
        public string DepartmentDisplay { get; set; }

		/// <summary>
		/// Gets or sets the family rank.
		/// </summary>
		/// <value>The family rank.</value>
        [DataMember]
        public string FamilyRank { get; set; }
		/// <summary>
		/// Gets or sets the spouse ID.
		/// </summary>
		/// <value>The spouse ID.</value>
        [DataMember]
        public int SpouseID { get; set; }
		/// <summary>
		/// Gets or sets the name of the child.
		/// </summary>
		/// <value>The name of the child.</value>
        [DataMember]
        public string ChildNames { get; set; }
		/// <summary>
		/// Gets or sets the child IDs.
		/// </summary>
		/// <value>The child IDs.</value>
        [DataMember]
        public List<int> ChildIDs { get; set; }
		/// <summary>
		/// Gets or sets the grade (numeric version).
		/// </summary>
		/// <value>The grade numeric.</value>
        [DataMember]
        public int GradeNumeric { get; set; }
		/// <summary>
		/// Gets or sets the grade numeric display.
		/// </summary>
		/// <value>The grade numeric display.</value>
        [DataMember]
        public string GradeNumericDisplay { get; set; }
		/// <summary>
		/// Gets or sets the total count.
		/// </summary>
		/// <value>The total count.</value>
        [DataMember]
        public int TotalCount { get; set; }
        /// <summary>
        /// Set to true only when the pub field value is exactly "1"; any other text, including
        /// "true", leaves it false.
        /// </summary>
        [DataMember]
        public bool Deceased { get; set; }
        /// <summary>
        /// Follows the same exact-"1" rule as Deceased, applied to the is_student_ind field.
        /// </summary>
        [DataMember]
        public bool IsStudentInd { get; set; }

        /// <summary>
        /// Gets or sets the preferred address ID.
        /// </summary>
        /// <value>
        /// The preferred address ID.
        /// </value>
        [DataMember]
        public int PreferredAddressId { get; set; }

        /// <summary>
        /// Gets or sets the preferred address latitude.
        /// </summary>
        /// <value>
        /// The preferred address latitude.
        /// </value>
        [DataMember]
        public decimal PreferredAddressLat
        { get; set; }

        /// <summary>
        /// Gets or sets the preferred address longitude.
        /// </summary>
        /// <value>
        /// The preferred address longitude.
        /// </value>
        [DataMember]
        public decimal PreferredAddressLng
        { get; set; }

        /// <summary>
		/// Gets the initial directory result list based on viewing user's permissions given by ViewerID for a specified directory.
		/// If this is the first call to search (no querystring found, default is all) then populate the response lists.
		/// </summary>
		/// <param name="SchoolID">School ID to run this on</param>
		/// <param name="viewerID">Viewing UserID</param>
		/// <param name="directoryID">the chosen directory</param>
		/// <param name="userCount">The number of users to return.</param>
		/// <param name="ContactsDictionary">A dictionary of the users current contacts in the directory search.</param>
		/// <param name="TotalCount">The total number of results being returned</param>
		/// <returns>List of results</returns>
        public static List<DirectoryResults> DirectoryResultsInitialGet(int SchoolID, int viewerID, int directoryID, int userCount, Dictionary<int, int> ContactsDictionary, ref int TotalCount)
		{

			// The reader goes straight to ConvertReaderToList, which closes it and fills
			// TotalCount from the reader's second result set. A null reader gives an empty list
			// and leaves TotalCount as it was passed in.
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryResultsInitialGet(viewerID, directoryID, userCount);
            return ConvertReaderToList(dr, ContactsDictionary, ref TotalCount);

		}

		/// <summary>
		/// Gets the results list using facets (XML only). Gets all users in a directory who meet the facet criteria
		/// </summary>
		/// <param name="SchoolID">School ID to run this on</param>
		/// <param name="viewerID">Viewing UserID</param>
		/// <param name="directoryID">the chosen directory</param>
		/// <param name="facetXML">The xml that defines the facet ocriteria</param>
		/// <param name="ContactsDictionary">A dictionary of the users current contacts in the directory search.</param>
		/// <param name="TotalCount">The total </param>
		/// <returns>List of results</returns>
        public static List<DirectoryResults> DirectoryResultsXMLGet(int SchoolID, int viewerID, int directoryID, string facetXML, Dictionary<int, int> ContactsDictionary, ref int TotalCount)
		{

			// facetXML is passed through untouched; conversion and count handling are the same as
			// for the initial search.
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryResultsXMLGet(viewerID, directoryID, facetXML);
            return ConvertReaderToList(dr, ContactsDictionary, ref TotalCount);

		}

		/// <summary>
		/// Gets the directory results based only ona value passed in (no facets, just a basic search string that can be part of a word or the full word)
		/// </summary>
		/// <param name="SchoolID">School ID to run this on</param>
		/// <param name="viewerID">Viewing UserID</param>
		/// <param name="directoryID">the chosen directory</param>
		/// <param name="search">Search by last name</param>
		/// <param name="userCount">The number of users to return.</param>
		/// <param name="ContactsDictionary">A dictionary of the users current contacts in the directory search.</param>
		/// <param name="TotalCount">The total.</param>
		/// <param name="nameOnly">If true match the first and last name passed in (first letter + lastname)</param>
		/// <returns>
		/// List of results
		/// </returns>
        public static List<DirectoryResults> DirectoryResultsValueGet(int SchoolID, int viewerID, int directoryID, string search, int userCount, Dictionary<int, int> ContactsDictionary, ref int TotalCount, bool nameOnly)
		{

			// search and nameOnly are forwarded as given. This method does no matching of its own
			// and only converts the rows that come back.
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryResultsValueGet(viewerID, directoryID, search, userCount, nameOnly);
            return ConvertReaderToList(dr, ContactsDictionary, ref TotalCount);

		}

		/// <summary>
		/// Gets the results based on value and the facet XML combined. User must match viewer given AND the facets
		/// </summary>
		/// <param name="SchoolID">School ID to run this on</param>
		/// <param name="viewerID">Viewing UserID</param>
		/// <param name="directoryID">the chosen directory</param>
		/// <param name="search">Search by last name</param>
		/// <param name="facetXML">The xml that defines the facet ocriteria</param>
		/// <param name="ContactsDictionary">A dictionary of the users current contacts in the directory search.</param>
		/// <param name="TotalCount">The total.</param>
		/// <param name="nameOnly">If true match the first and last name passed in (first letter + lastname)</param>
		/// <returns>
		/// List of results
		/// </returns>
        public static List<DirectoryResults> DirectoryResultsValueAndXMLGet(int SchoolID, int viewerID, int directoryID, string search, string facetXML, Dictionary<int, int> ContactsDictionary, ref int TotalCount, bool nameOnly)
		{

			// Same pipeline as the other searches; the combined value-and-facet filtering happens
			// in the provider call.
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryResultsValueAndXMLGet(viewerID, directoryID, search, facetXML, nameOnly);
            return ConvertReaderToList(dr, ContactsDictionary, ref TotalCount);

		}

		/// <summary>
		/// Returns a list of the contacts already in a user's contact list in the directory. Returns a dictionary of the users ID to the my_contacts_ID if in contact list.
		/// Triggered when users choose to add to contact list.
		/// </summary>
		/// <param name="SchoolID">School ID to run this on</param>
		/// <param name="viewerID">Viewing UserID</param>
		/// <returns>
		/// A dictionary of the users ID to the my_contacts_ID if in contact list.
		/// </returns>
        public static Dictionary<int, int> MyContactIDsGet(int SchoolID, int viewerID)
		{
            // Keys are contact user ids and values are my_contacts ids. The builders look up each
            // result's user id here to set MyContactsID.
            Dictionary<int, int> myContactsDictionary = new Dictionary<int, int>();
            IDataReader dr = null;

			try
			{
				// Unlike the search methods, this goes through DbProviderFactory and casts to
				// IDbDataProviderForDirectory; the cast throws InvalidCastException if the
				// school's provider does not implement that interface.
				dr = ((IDbDataProviderForDirectory)DbProviderFactory.GetDbProvider(SchoolID)).MyContactIDsGet(viewerID);
				if (dr != null)
				{
					while (dr.Read())
					{

						// Dictionary.Add throws ArgumentException if the reader returns the same
						// contact_user_id twice, and Convert.ToInt32 throws on DBNull in either
						// column; the finally block still closes the reader.
						myContactsDictionary.Add(Convert.ToInt32(dr["contact_user_id"]), Convert.ToInt32(dr["my_contacts_id"]));
					}
				}
			}
			finally
			{
				// The IsClosed test means the reader is closed once, whether the loop finished or
				// threw part way through.
				if (dr != null && !dr.IsClosed)
					dr.Close();
			}

            // Empty when the reader is null or has no rows.
            return myContactsDictionary;
		}

		/// <summary>
		/// Gets all of a users contacts from the My Contacts table in a directory
		/// </summary>
		/// <param name="SchoolID">School ID to run this on</param>
		/// <param name="viewerID">Viewing UserID/contact owner</param>
		/// <param name="search">Search By Last Name</param>
		/// <param name="ContactsDictionary">A dictionary of the users current contacts in the directory search.</param>
		/// <param name="ContactCount">The contact count</param>
		/// <param name="nameOnly">If true match the first and last name passed in (first letter + lastname)</param>
		/// <returns>
		/// List of results
		/// </returns>
        public static List<DirectoryResults> MyContactsGet(int SchoolID, int viewerID, string search, Dictionary<int, int> ContactsDictionary, ref int ContactCount, bool nameOnly)
		{
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).MyContactsGet(viewerID, search, nameOnly);
            List<DirectoryResults> results = new List<DirectoryResults>();
            // A null reader skips building and returns an empty list, with ContactCount left
            // untouched.
            if (dr != null)
            {
                // GetResultsList needs a totalCount ref, but with myContacts true it writes only
                // contactCount, so this local is thrown away.
                int totalCount = 0;
				// Passing true makes the second result set be read as contact_count instead of
				// total_count.
				results = GetResultsList(dr, ref ContactCount, ContactsDictionary, ref totalCount, true);
            }
            return results;

		}

        /// <summary>
        /// Converts the reader to list.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="ContactsDictionary">The contacts dictionary.</param>
        /// <param name="TotalCount">The total count.</param>
        /// <returns></returns>
        private static List<DirectoryResults> ConvertReaderToList(IDataReader reader, Dictionary<int, int> ContactsDictionary, ref int TotalCount)
		{
            // Starts empty so that a null reader returns an empty list rather than null.
            List<DirectoryResults> result = new List<DirectoryResults>();

			try
			{
                if (reader != null)
                {
                        // Throwaway contact count. GetResultsList fills it only when myContacts is
                        // true, and false is passed here, so TotalCount is the count that gets
                        // written.
                        int contactCount = 0;
                        result = GetResultsList(reader, ref contactCount, ContactsDictionary, ref TotalCount, false);
                }


			}
			finally
			{
                // GetResultsList already closes the reader in its own finally; the IsClosed test
                // keeps this second attempt from acting on a reader that is already closed.
                if (reader != null && !reader.IsClosed)
                    reader.Close();
			}

            return result;

		}

		/// <summary>
		/// Specialized result building routine used for printing. Queries DB to gets all users included in the specified directory. data reader is returned in specific order.
		/// There are two "parent" lists that are built from the scan of users in the directory. The "Parents" were detected by figuring out who has family role "A" or "B"
		/// and determining their children from those who indicated they were the B or C level family member of the "A" and "B" parents.
		/// </summary>
		/// <param name="SchoolID">School ID to run this on</param>
		/// <param name="viewerID">Viewing UserID</param>
		/// <param name="directoryID">the chosen directory</param>
		/// <param name="level1ParentList">The level 1 parent list (generated and populated in this routine). (out param)</param>
		/// <param name="level2ParentList">The level 2 parent list (generated and populated in this routine). (out param)</param>
		/// <param name="groupBy">The group by ENUM. Allows us to put children together in the string builder if the the children are in the same grade or
		/// same grad year (else each is made its own object and represented (in GUI part) on its own line</param>
		/// <returns>
		/// The list of DirectoryResults. Yet to be refined after looking back at the level1 and level2 parents.
		/// </returns>
        public static List<DirectoryResults> DirectoryFamilyPrintGet(int SchoolID, int viewerID, int directoryID, ref Dictionary<string, DirectoryResults> level1ParentList, ref Dictionary<string, DirectoryResults> level2ParentList, Directory.GroupByOptions groupBy)
		{
			// GetFamilyResultsList closes the reader and, whenever the reader is not null,
			// replaces level1ParentList and level2ParentList with new dictionaries.
			IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryFamilyPrintGet(viewerID, directoryID);
            return GetFamilyResultsList(dr, ref level1ParentList, ref level2ParentList, groupBy);
		}

        /// <summary>
        /// Gets the results list.
        /// The DataReader will have multiple RecordSets. On first go-around, this routine loops over the first recordset (users in DirSearch of VariableUserList type). The Pub_Field_Values for each user are part of the same datareader recordSet.
        /// The second rs in this datareader has the count in it. Separate, overloaded calls of this routine will handle the two different views and their counts.
        /// This routine has been written with portions pulled out (AddPubFieldValue is separate and so is the details on HasChildren).
        /// If certain trigger text/values are encountered (tell lastname to always display, etc) those things go on the actual directoryResults object and the client code in dirSearch
        /// uses those.
        /// </summary>
		/// <param name="dr">The datareader prepared in a Directory_GW DirectoryResultsInitalGet or DirectoryResultsXMLGet or DirectoryResultsValueGet, DirectoryResultsValueAndXMLGet or MyCOntactGet routine.</param>
		/// <param name="contactCount">The contact count out param.</param>
		/// <param name="contactsDictionary">The contacts dictionary.</param>
		/// <param name="totalCount">The total count. Out parameter.</param>
		/// <param name="myContacts">The my contacts.</param>
		/// <returns>
		/// The List of DirectoryResults to be displayed in a grid (or other card display view on the client)
		/// </returns>
		static public List<DirectoryResults> GetResultsList(IDataReader dr, ref int contactCount, Dictionary<int, int> contactsDictionary, ref int totalCount, bool myContacts)
		{
			// Records appear in the reader's row order; nothing here sorts them.
			List<DirectoryResults> results = new List<DirectoryResults>();

            try
            {
                // 0 means no user seen yet. A new record starts each time user_id differs from the
                // previous row, so all rows for one user must be next to each other or that user
                // is split into several records.
                int oldUserID = 0;
                bool pref;
                int indOrdinal;
                DirectoryResults thisResult = null;
                string pubFieldValue = null;
                int pubFieldId = 0;
                // Reset so that a MyContacts call with no count row reports 0.
                contactCount = 0;
                // The ordinal is looked up once, before the loop, so the first result set must
                // contain preferred_ind even if it has no address rows.
                indOrdinal = dr.GetOrdinal("preferred_ind");
                while (dr.Read())
                {
                    // Example: rows (7, lastname), (7, firstname), (9, lastname) give two records:
                    // user 7 with both names and user 9 with a last name only.
                    if (Convert.ToInt32(dr["user_id"]) != oldUserID)
                    {
                        thisResult = new DirectoryResults();
                        // GradYear, Grade and Department start as empty strings rather than null;
                        // GradeDisplay and DepartmentDisplay stay null until a value arrives.
                        thisResult.GradYear = string.Empty;
                        thisResult.Grade = string.Empty;
                        thisResult.Department = string.Empty;
                        // The record is added to the list before its fields are filled; later rows
                        // change the same object in place.
                        results.Add(thisResult);
                        thisResult.UserID = Convert.ToInt32(dr["user_id"]);
                        oldUserID = Convert.ToInt32(dr["user_id"]);
                        // Users missing from the dictionary, or any user when the dictionary is
                        // null, keep MyContactsID at 0.
                        if (contactsDictionary != null && contactsDictionary.ContainsKey(oldUserID)) { thisResult.MyContactsID = contactsDictionary[oldUserID]; }
                    }
                    // A DBNull value becomes an empty string through ToString, so AddPubFieldValue
                    // never gets null from here.
                    pubFieldValue = dr["pub_field_value"].ToString();
                    pubFieldId = Convert.ToInt32(dr["pub_field_id"]);
                    // Reset on every row. A null preferred_ind counts as not preferred, so address
                    // parts on such rows are ignored.
                    pref = false;

                    if (!dr.IsDBNull(indOrdinal))
                    {
                        pref = Convert.ToBoolean(dr["preferred_ind"]);
                    }

                    AddPubFieldValue(thisResult, pubFieldValue, pubFieldId, pref);
                }

                // The second result set holds the count row. If it is absent, neither count
                // changes, and contactCount stays at the 0 set above.
                if (dr.NextResult())
                {
                    // Read's return value is not checked; the count column is read from the first
                    // row of that set.
                    dr.Read();

                    // Each call writes only one of the two counts, chosen by myContacts.
                    if (myContacts)
                    {
                        contactCount = Convert.ToInt32(dr["contact_count"]);
                    }
                    else
                    {
                        totalCount = Convert.ToInt32(dr["total_count"]);
                    }
                }
            }
            finally
            {
                // Closing here happens on success and on failure alike.
                if (dr != null && !dr.IsClosed)
                    dr.Close();
            }

            return results;

		}

		/// <summary>
		/// Routine determines which property on a DirectoryResults object to populate with the Pub_Field_Value and special handling of the preferred address when it is detected via the
		/// boolean preferred flag.
		/// </summary>
		/// <param name="result">DirectoryResults object (out param)</param>
		/// <param name="value">Pub_Field_Value</param>
		/// <param name="fieldID">Pub_Field_ID</param>
		/// <param name="preferred">If this pub_field is from the preferred address type</param>
		static public void AddPubFieldValue(DirectoryResults result, string value, int fieldID, bool preferred)
		{
			// Holds the parsed preferred address id; it is written to the record only when
			// TryParse succeeds.
			int myint = 0;
			// Vertical-tab characters (code 11) become spaces before anything is stored. value
			// must not be null, or Replace throws.
			value = value.Replace((char)11, ' ');
			// fieldID is cast straight to the FieldList enum; an id with no matching case falls to
			// default and is ignored.
			sellaRel.nAuthorization.FieldAccess.FieldList thisField = (sellaRel.nAuthorization.FieldAccess.FieldList)fieldID;
			switch (thisField)
			{
				case sellaRel.nAuthorization.FieldAccess.FieldList.pub_user_profile:
					// Only 1 means published. Convert.ToInt32 throws FormatException on empty or
					// non-numeric text.
					result.PublishUserProfile = (Convert.ToInt32(value) == 1);
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.lastname:
					result.LastName = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.firstname:
					result.FirstName = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.prefix:
                    result.Prefix = value;
                    break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.nickname:
                    result.Nickname = value;
                    break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.middlename:
                    result.Middlename = value;
                    break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.maidenname:
                    result.MaidenName = value;
                    break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.suffix:
                    result.Suffix = value;
                    break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.grad_year:
					result.GradYear = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.grade:
				case sellaRel.nAuthorization.FieldAccess.FieldList.student_grade:
					// Grade rows for one user build up: "3" then "5" gives GradeDisplay "3, 5".
					// Empty values are skipped, so no stray separators appear. Grade itself is
					// never written here.
					if (!String.IsNullOrEmpty(value))
					{

						if (!String.IsNullOrEmpty(result.GradeDisplay))
							result.GradeDisplay += ", " + value;
						else
							result.GradeDisplay = value;
					}
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.grade_numeric:
                case sellaRel.nAuthorization.FieldAccess.FieldList.student_grade_numeric:
					// Numeric grades are joined with a bare comma: "3" then "5" gives "3,5".
					// GradeNumeric is not touched, so sorting by it uses whatever value it already
					// held.
					if (!String.IsNullOrEmpty(value))
					{
						if (!String.IsNullOrEmpty(result.GradeNumericDisplay))
							result.GradeNumericDisplay += "," + value;
						else
							result.GradeNumericDisplay = value;
					}
					break;

                case sellaRel.nAuthorization.FieldAccess.FieldList.department:
					// Departments are joined the way grades are: "Math" then "Science" gives
					// "Math, Science".
					if (!String.IsNullOrEmpty(value))
					{

						if (!String.IsNullOrEmpty(result.DepartmentDisplay))
							result.DepartmentDisplay += ", " + value;
						else
							result.DepartmentDisplay = value;
					}
					break;
				case sellaRel.nAuthorization.FieldAccess.FieldList.email:
					// Every email row resets PublishEmail to true and EmailBad to false, and the
					// last email row seen supplies Email.
					result.Email = value;
					result.PublishEmail = true; //true by default
                    result.EmailBad = false;
					break;

                case sellaRel.nAuthorization.FieldAccess.FieldList.home_addressline1:
                case sellaRel.nAuthorization.FieldAccess.FieldList.business_addressline1:
                case sellaRel.nAuthorization.FieldAccess.FieldList.home2_addressline1:
                case sellaRel.nAuthorization.FieldAccess.FieldList.summer_addressline1:
                case sellaRel.nAuthorization.FieldAccess.FieldList.winter_addressline1:

					// Address parts from home, business, home2, summer and winter addresses all
					// map onto one set of properties. Only rows flagged preferred are kept, so
					// each record shows a single address.
					if (!preferred)
						break;
					result.AddressLine1 = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.home_addressline2:
                case sellaRel.nAuthorization.FieldAccess.FieldList.business_addressline2:
                case sellaRel.nAuthorization.FieldAccess.FieldList.home2_addressline2:
                case sellaRel.nAuthorization.FieldAccess.FieldList.summer_addressline2:
                case sellaRel.nAuthorization.FieldAccess.FieldList.winter_addressline2:

					if (!preferred)
						break;
					result.AddressLine2 = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.home_addressline3:
                case sellaRel.nAuthorization.FieldAccess.FieldList.business_addressline3:
                case sellaRel.nAuthorization.FieldAccess.FieldList.home2_addressline3:
                case sellaRel.nAuthorization.FieldAccess.FieldList.summer_addressline3:
                case sellaRel.nAuthorization.FieldAccess.FieldList.winter_addressline3:

					if (!preferred)
						break;
					result.AddressLine3 = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.home_city:
                case sellaRel.nAuthorization.FieldAccess.FieldList.business_city:
                case sellaRel.nAuthorization.FieldAccess.FieldList.home2_city:
                case sellaRel.nAuthorization.FieldAccess.FieldList.summer_city:
                case sellaRel.nAuthorization.FieldAccess.FieldList.winter_city:
					if (!preferred)
						break;
					result.City = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.home_state:
                case sellaRel.nAuthorization.FieldAccess.FieldList.business_state:
                case sellaRel.nAuthorization.FieldAccess.FieldList.home2_state:
                case sellaRel.nAuthorization.FieldAccess.FieldList.summer_state:
                case sellaRel.nAuthorization.FieldAccess.FieldList.winter_state:
					if (!preferred)
						break;
					result.State = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.home_zip:
                case sellaRel.nAuthorization.FieldAccess.FieldList.business_zip:
                case sellaRel.nAuthorization.FieldAccess.FieldList.home2_zip:
                case sellaRel.nAuthorization.FieldAccess.FieldList.summer_zip:
                case sellaRel.nAuthorization.FieldAccess.FieldList.winter_zip:
					if (!preferred)
						break;
					result.Zip = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.home_province:
                case sellaRel.nAuthorization.FieldAccess.FieldList.business_province:
                case sellaRel.nAuthorization.FieldAccess.FieldList.home2_province:
                case sellaRel.nAuthorization.FieldAccess.FieldList.summer_province:
                case sellaRel.nAuthorization.FieldAccess.FieldList.winter_province:
					if (!preferred)
						break;
					// Province shares State with the state rows, so for one preferred address
					// whichever of the state and province rows comes later wins.
					result.State = value;//put province into state now we dont have "Province" field, only state
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.home_country:
                case sellaRel.nAuthorization.FieldAccess.FieldList.business_country:
                case sellaRel.nAuthorization.FieldAccess.FieldList.home2_country:
                case sellaRel.nAuthorization.FieldAccess.FieldList.summer_country:
                case sellaRel.nAuthorization.FieldAccess.FieldList.winter_country:
					if (!preferred)
						break;
					result.Country = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.home_phone_number:
					// Phone numbers, unlike address parts, are stored whether or not the row is
					// preferred.
					result.HomePhone = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.wireless_phone_number:
					result.CellPhone = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.business_phone_number:
					result.OfficePhone = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.user_photo:
					result.LargeFileName = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.home2_phone_number:
					result.HomePhone2 = value;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.relationships:
					// Uses the same numeric conversion as pub_user_profile: "1" gives true, "0"
					// gives false, and empty text throws FormatException.
					result.HasRelationships = (Convert.ToInt32(value) == 1) ? true : false;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.preferred_address_id:
					// Empty or non-numeric text leaves PreferredAddressId unchanged instead of
					// throwing.
					if (String.IsNullOrEmpty(value))
						break;

					myint = 0;
					if (!Int32.TryParse(value, out myint))
						break;
					
					result.PreferredAddressId = myint;
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.isDeceased:
                    result.Deceased = value == "1";
                    break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.is_student_ind:
                    result.IsStudentInd = value == "1";
                    break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.preferred_address_lat:
					if (String.IsNullOrEmpty(value))
						break;

					// decimal.Parse follows the current culture, so "41.5" parses only where the
					// dot is the decimal separator, and malformed text throws FormatException.
					// Empty text leaves the coordinate at 0.
					result.PreferredAddressLat = decimal.Parse(value);
					break;
                case sellaRel.nAuthorization.FieldAccess.FieldList.preferred_address_lng:
					// Same parsing rule as the latitude above.
					if (!String.IsNullOrEmpty(value)) result.PreferredAddressLng = decimal.Parse(value);
					break;
				// Field ids with no case here are dropped without error.
				default:
					break;
			}

		}

		/// <summary>
		/// Copies the Directory Results object
		/// </summary>
		/// <returns></returns>
		public DirectoryResults ShallowCopy()
		{
			// MemberwiseClone copies field values only, so the copy shares the ChildIDs list with
			// the original; an id added through one shows up in the other.
			return (DirectoryResults)this.MemberwiseClone();
		}

		/// <summary>
		/// Specialized results retrieval method that has special handling of Family Directory View/Print requests. It processes two passes on the DataReader given (check DirectoryFamlilyPrintGet for
		/// description of that query). Two "parent" lists are generated from this routine. Parents were detected via the family_rank tag.
		/// The second pass over the DataReader builds thw new "child" lists detailing children based on the "B" and "C" parent info passed in from the first pass. The data reader will contain
		/// multiple RecordSets .
        /// </summary>
        /// <param name="dr">The datareader from the specialized print query</param>
		/// <param name="level1ParentList">The level 1 parent list (generated and populated in this routine). (out param)</param>
		/// <param name="level2ParentList">The level 2 parent list (generated and populated in this routine). (out param)</param>
		/// <param name="groupBy">The group by ENUM. Allows us to put children together in the string builder if the the children are in the same grade or
		/// same grad year (else each is made its own object and represented (in GUI part) on its own line</param>
		/// <returns></returns>
        static public List<DirectoryResults> GetFamilyResultsList(IDataReader dr, ref Dictionary<string, DirectoryResults> level1ParentList, ref Dictionary<string, DirectoryResults> level2ParentList, Directory.GroupByOptions groupBy)
		{
			// Set on every kept row of the first pass, so that pass leaves it holding the last
			// kept user id. The second pass starts it again at 0 and compares each row against it
			// to find the first row of each user.
			int oldUserID = 0;
			// User id of the most recent A-ranked row; the B and C rows that follow are credited
			// to this family.
			int fnIdentify = 0;
			DirectoryResults thisResult = null;
			string pubFieldValue = null;
			int pubFieldId = 0;
			List<DirectoryResults> results = new List<DirectoryResults>();
			// Maps each kept user to every family rank they hold, in reading order. A member of
			// two families holds two entries.
			Dictionary<int, List<string>> UserIDFamRank = new Dictionary<int, List<string>>();
			string famRank = null;
			List<string> famRankList = null;
			// Only the first spouse_id seen for a user is stored; later ones are ignored.
			Dictionary<int, int> spouseList = new Dictionary<int, int>();
			// Keys are "userId_rank" for members whose last name differs from their family's A
			// member, and values are that A member's user id. Example: A row user 50 Smith, then B
			// row user 61 Jones with rank "12B", adds "61_12B" → 50.
			Dictionary<string, int> parentList = new Dictionary<string, int>();

			// Keyed by A-member ids that have at least one such linked member. Values start as
			// null and are filled with the A member's record in the second pass.
			Dictionary<int, DirectoryResults> parentResults = new Dictionary<int, DirectoryResults>();
			// Records with at least one parentList link; each one gets ChildIDs listing the linked
			// A-member ids.
			List<DirectoryResults> parents = new List<DirectoryResults>();
			DirectoryResults tmpResults = null;
			
			string lname = string.Empty;
            string fname = string.Empty;
            try
            {
                if (dr != null)
                {
                    int spouseOrdinal = dr.GetOrdinal("spouse_id");

                    while (dr.Read())
                    {
                        famRank = dr["family_rank"].ToString();
                        // Each family's A row must come before its B and C rows. A B or C row is
                        // kept only if its rank, with the last character changed to A, equals the
                        // first rank recorded for the current A member. Example: after "12A",
                        // "12B" becomes "12A" and matches, while "13B" is skipped. Replace swaps
                        // every occurrence of that last character, not only the final one.
                        if (famRank.EndsWith("A") || (UserIDFamRank.ContainsKey(fnIdentify) && UserIDFamRank[fnIdentify][0] == famRank.Replace(famRank.Substring(famRank.Length - 1), "A")))
                        {
                            oldUserID = Convert.ToInt32(dr["user_id"]);

                            //oldID used to do tests against and is a user_id corresponding to the logic we are iterating through in preparing the results in the DirectoryResults object
                            if (UserIDFamRank.ContainsKey(oldUserID))
                            {
                                // A user met again under another rank has that rank appended, so
                                // one person can be both an A member and a B member, or a B member
                                // in two families.
                                UserIDFamRank[oldUserID].Add(famRank);
                            }
                            else
                            {
                                famRankList = new List<string>();
                                famRankList.Add(dr["family_rank"].ToString());
                                UserIDFamRank.Add(Convert.ToInt32(dr["user_id"]), famRankList);
                            }
                            if (!dr.IsDBNull(spouseOrdinal) && !(spouseList.ContainsKey(oldUserID)))
                                spouseList.Add(oldUserID, Convert.ToInt32(dr["spouse_id"]));

                            if (famRank.EndsWith("A"))
                            {
                                // Last name of the A member, compared against each B or C member
                                // that follows.
                                lname = dr["lastname"].ToString();
                                fnIdentify = Convert.ToInt32(dr["user_id"]);
                            }
                            else if (dr["lastname"].ToString() != lname)
                            {
                                // Dictionary.Add throws if the same user comes up twice with the
                                // same rank while the last names differ.
                                parentList.Add(dr["user_id"].ToString() + "_" + famRank, fnIdentify);
                                // Placeholder, filled in the second pass once the A member's
                                // record exists.
                                if (!(parentResults.ContainsKey(fnIdentify)))
                                    parentResults.Add(fnIdentify, null);
                            }
                        }

                    }

                    // These are always new dictionaries once the reader exists, discarding
                    // anything the caller passed in.
                    level1ParentList = new Dictionary<string, DirectoryResults>();
                    level2ParentList = new Dictionary<string, DirectoryResults>();

                    // The second result set holds pub field rows shaped like those GetResultsList
                    // reads. Without it, the method returns an empty list and empty parent
                    // dictionaries.
                    if (dr.NextResult())
                    {
                        int indOrdinal = dr.GetOrdinal("preferred_ind");
                        bool preferred;
                        oldUserID = 0;

                        while (dr.Read())
                        {
                            // Users with no kept rank from the first pass are skipped entirely.
                            if (UserIDFamRank.ContainsKey(Convert.ToInt32(dr["user_id"])))
                            {
                                // Rank handling runs once per user, on that user's first row. The
                                // record is filed into lists before its fields arrive, and the
                                // following rows fill the same object through AddPubFieldValue, so
                                // the dictionaries end up holding complete records.
                                if (Convert.ToInt32(dr["user_id"]) != oldUserID)
                                {
                                    thisResult = new DirectoryResults();
                                    thisResult.GradYear = string.Empty;
                                    thisResult.Grade = string.Empty;
                                    thisResult.GradeDisplay = string.Empty;
                                    thisResult.Department = string.Empty;
                                    thisResult.DepartmentDisplay = string.Empty;
                                    // AddPubFieldValue does not set GradeNumeric, so this starting
                                    // value is what the child-name step copies onto parent rows.
                                    thisResult.GradeNumeric = -999;
                                    thisResult.GradeNumericDisplay = string.Empty;
                                    oldUserID = Convert.ToInt32(dr["user_id"]);
                                    thisResult.UserID = oldUserID;
                                    famRankList = UserIDFamRank[oldUserID];

                                    foreach (string thisRank in famRankList)
                                    {
                                        famRank = thisRank;
                                        if (famRank.EndsWith("A"))
                                        {
                                            // Only A members go into results during this pass; B
                                            // and C members reach results later, and only through
                                            // the parents list.
                                            thisResult.FamilyRank = famRank;
                                            results.Add(thisResult);

                                            // Fills the placeholder so that the child-name step
                                            // can find this record by user id.
                                            if (parentResults.ContainsKey(oldUserID))
                                                parentResults[oldUserID] = thisResult;
                                        }
                                        else if (famRank.EndsWith("B"))
                                        {
                                            if (spouseList.ContainsKey(oldUserID))
                                                thisResult.SpouseID = spouseList[oldUserID];

                                            // GetParentKey keeps keys unique, so a second "12B" is
                                            // stored as "12B1".
                                            level1ParentList.Add(GetParentKey(famRank, level1ParentList), thisResult);

                                            if (parentList.ContainsKey(oldUserID + "_" + famRank))
                                            {
                                                // The Contains check stops a member linked to two
                                                // families from being added twice. ChildIDs is
                                                // created only on that first addition, and each
                                                // later link adds another id.
                                                if (!(parents.Contains(thisResult)))
                                                {
                                                    parents.Add(thisResult);
                                                    thisResult.ChildIDs = new List<int>();
                                                }

                                                thisResult.ChildIDs.Add(parentList[oldUserID + "_" + famRank]);
                                            }
                                        }
                                        else if (famRank.EndsWith("C"))
                                        {
                                            if (spouseList.ContainsKey(oldUserID))
                                                thisResult.SpouseID = spouseList[oldUserID];

                                            // A C member with no spouse, or whose spouse also
                                            // holds this same C rank, goes to level2; otherwise it
                                            // is filed in level1 under the B form of the rank.
                                            // Example: user 70 "12C" with spouse 71 holding only
                                            // "12B" is filed as "12B1". Replace changes every C in
                                            // the rank.
                                            if ((thisResult.SpouseID == 0) ||
                                                ((thisResult.SpouseID > 0) && UserIDFamRank.ContainsKey(thisResult.SpouseID) && UserIDFamRank[thisResult.SpouseID].Contains(famRank)))
                                            {
                                                level2ParentList.Add(GetParentKey(famRank, level2ParentList), thisResult);
                                            }
                                            else
                                            {
                                                level1ParentList.Add(GetParentKey(famRank.Replace("C", "B"), level1ParentList), thisResult);
                                            }

                                            if (parentList.ContainsKey(oldUserID + "_" + famRank))
                                            {
                                                if (!(parents.Contains(thisResult)))
                                                {
                                                    parents.Add(thisResult);
                                                    thisResult.ChildIDs = new List<int>();
                                                }

                                                thisResult.ChildIDs.Add(parentList[oldUserID + "_" + famRank]);
                                            }
                                        }

                                    }
                                }
                                // Runs for every row of a kept user, including the first one,
                                // after rank handling.
                                pubFieldValue = dr["pub_field_value"].ToString();
                                pubFieldId = Convert.ToInt32(dr["pub_field_id"]);
                                preferred = false;

                                if (!dr.IsDBNull(indOrdinal))
                                {
                                    // GetBoolean is used here where GetResultsList uses
                                    // Convert.ToBoolean; it requires the column to hold a
                                    // boolean-typed value.
                                    preferred = dr.GetBoolean(indOrdinal);
                                }
                                AddPubFieldValue(thisResult, pubFieldValue, pubFieldId, preferred);
                            }
                        }




                        StringBuilder childnames = null;
                        DirectoryResults parentParent = null;
                        // Parent rows are appended after all A members: one row per parent, or
                        // several when groupBy splits the children.
                        if (parents.Count > 0)
                        {
                            parentParent = null;
                            foreach (DirectoryResults parent in parents)
                            {
                                parentParent = parent;
                                childnames = new StringBuilder();
                                // The object added here is the same one held in level1ParentList
                                // or level2ParentList, so the ChildNames and grade fields written
                                // below also show up there.
                                results.Add(parentParent);

                                List<int> childsIDs = parentParent.ChildIDs;

                                for (int i = 0; i <= childsIDs.Count - 1; i++)
                                {
                                    // Ids without a placeholder, or whose record is still null,
                                    // are skipped, for example when the A member had no rows in
                                    // the second result set.
                                    if (parentResults.ContainsKey(childsIDs[i]))
                                    {
                                        tmpResults = parentResults[childsIDs[i]];
                                        if (tmpResults != null)
                                        {
                                            // From the second linked id onward, groupBy decides
                                            // between joining with " and " and starting a new row.
                                            // Example with Grade: Ann in grade 3 then Ben in grade
                                            // 5 give a grade-3 row "Smith, Ann" and a new grade-5
                                            // row "Smith, Ben"; if both are in grade 3, one row
                                            // reads "Smith, Ann and Smith, Ben".
                                            if (i > 0)
                                            {
                                                switch (groupBy)
                                                {
                                                    case Directory.GroupByOptions.Grade:
                                                        // parentParent.GradeDisplay holds the previous
                                                        // child's grade, copied in below, so consecutive
                                                        // children are compared in ChildIDs order.
                                                        if (parentParent.GradeDisplay != tmpResults.GradeDisplay)
                                                        {
                                                            parentParent.ChildNames = childnames.ToString();
                                                            childnames = new StringBuilder();
                                                            lname = parentParent.LastName;
                                                            fname = parentParent.FirstName;
                                                            // The split row is a new record that holds only the
                                                            // parent's names and the new grade; it goes into
                                                            // results but not into the level dictionaries.
                                                            parentParent = new DirectoryResults();
                                                            parentParent.GradeDisplay = tmpResults.GradeDisplay;
                                                            parentParent.GradeNumericDisplay = tmpResults.GradeNumericDisplay;
                                                            parentParent.GradeNumeric = tmpResults.GradeNumeric;
                                                            parentParent.FirstName = fname;
                                                            parentParent.LastName = lname;
                                                            results.Add(parentParent);
                                                        }
                                                        else
                                                        {
                                                            childnames.Append(" and ");
                                                        }
                                                        break;

                                                    case Directory.GroupByOptions.GradYear:
                                                        // Same split rule, comparing graduation year text
                                                        // instead of grade.
                                                        if (parentParent.GradYear != tmpResults.GradYear)
                                                        {
                                                            parentParent.ChildNames = childnames.ToString();
                                                            childnames = new StringBuilder();

                                                            lname = parentParent.LastName;
                                                            fname = parentParent.FirstName;
                                                            parentParent = new DirectoryResults();

                                                            parentParent.GradYear = tmpResults.GradYear;

                                                            parentParent.FirstName = fname;
                                                            parentParent.LastName = lname;
                                                            results.Add(parentParent);

                                                        }
                                                        else
                                                        {
                                                            childnames.Append(" and ");
                                                        }
                                                        break;
                                                    default:
                                                        // Any other groupBy value joins every child onto one
                                                        // row.
                                                        childnames.Append(" and ");
                                                        break;
                                                }
                                            }

                                            // Copies the current child's grade or year onto the
                                            // row, so the row shows it and the next child is
                                            // compared against it.
                                            switch (groupBy)
                                            {
                                                case Directory.GroupByOptions.Grade:
                                                    parentParent.GradeDisplay = tmpResults.GradeDisplay;
                                                    parentParent.GradeNumericDisplay = tmpResults.GradeNumericDisplay;
                                                    parentParent.GradeNumeric = tmpResults.GradeNumeric;
                                                    break;
                                                case Directory.GroupByOptions.GradYear:
                                                    parentParent.GradYear = tmpResults.GradYear;
                                                    break;
                                                default:
                                                    break;
                                            }

                                            // Names are written as "Last, First".
                                            childnames.Append(tmpResults.LastName);
                                            childnames.Append(", ");
                                            childnames.Append(tmpResults.FirstName);

                                        }
                                    }
                                }
                                // A row that gathered no names is removed from results. Only the
                                // current row is removed, so parents whose linked children had no
                                // records drop out of the listing.
                                if (childnames.ToString().Length > 0)
                                    parentParent.ChildNames = childnames.ToString();
                                else
                                    results.Remove(parentParent);
                            }
                        }

                    }
                }
            }
            finally
            {
                // The reader is closed even when either pass throws.
                if (dr != null && !dr.IsClosed)
                    dr.Close();
            }
			
			// Order is A members in reading order, followed by parent rows in the order they were
			// first linked.
			return results;


		}

		/// <summary>
		/// Gets the key for the family_rank Parent tag to be the parentList key.
		/// </summary>
		/// <param name="rank">The family rank tag from pub_field directory attributes.</param>
		/// <param name="parentList">The parent list.</param>
		/// <returns></returns>
        private static string GetParentKey(string rank, Dictionary<string, DirectoryResults> parentList)
		{

			// Returns rank unchanged when it is free; otherwise it appends the smallest free
			// counter, starting at 1. Example: with "12B" and "12B1" taken, it returns "12B2". The
			// caller must add the key before the next call, or the same key comes back.
			string key = rank;

            if (parentList.ContainsKey(rank))
            {
                int c = 1;

                while (parentList.ContainsKey(rank + c.ToString()))
                { c++; }
                key = rank + c.ToString();
            }

            return key;
		}

		/// <summary>
		/// Saves address geocodes (long / lat)
		/// </summary>
		/// <param name="schoolId">School id the addresses belong to</param>
		/// <param name="addressXml">Xml string containing the list of AddressGeocodes</param>
		/// <param name="lastModify">User that is modfifying the addresses</param>
		public static void AddressGeocodeSave(Int32 schoolId, string addressXml, Int32 lastModify)
		{
			// The cast throws InvalidCastException if the school's provider does not implement the
			// directory interface.
			IDbDataProviderForDirectory provider = (IDbDataProviderForDirectory)DbProviderFactory.GetDbProvider(schoolId);
			// The XML and the modifier id are forwarded unchanged; nothing is parsed or checked
			// here.
			provider.AddressGeocodeSave(addressXml, lastModify);
		}

	    // Members that only DirectoryResults.2.cs had (that copy stays out of the build).
        /// <summary>
        /// Constructor
        /// </summary>
        public DirectoryResults()
        {

        }
	}

}
