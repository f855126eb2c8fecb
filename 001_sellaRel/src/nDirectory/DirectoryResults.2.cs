/*
 * Holds one person's published directory fields and builds lists of these objects from
 * stored-procedure readers. Each public getter takes an IDataReader from
 * cSqlDataProvider.Instance(SchoolID) and passes it to GetResultsList, directly or through
 * ConvertReaderToList. GetResultsList makes one object per run of consecutive rows for the same
 * user, passing each field row to AddPubFieldValue, then reads a count from a second result set.
 * GetFamilyResultsList first reads a family-rank result set to choose users and link relatives,
 * then reads their field rows, fills the caller's parent dictionaries and builds child-name rows.
 * ResultsComparer sorts the finished lists by a property named through SortColumns, using
 * reflection.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using quateBex;
using sellaRel.nDirectory;
using clAuthorization = sellaRel.nAuthorization;


namespace sellaRel.nDirectory
{

    /// <summary>
    /// used by directory and my contacts results
    /// </summary>
    public class DirectoryResults : BaseObj
    {

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public DirectoryResults()
        {

        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Stays 0 until a reader sets it from the user_id column, which happens when a row's user
        /// differs from the previous row's.
        /// </summary>
        private int _UserID = 0;
        private string _FirstName;
        private string _LastName;
        private string _FieldsMatched;

        /// <summary>
        /// Becomes true only when a pub_user_profile row's value converts to the integer 1.
        /// </summary>
        private bool _PublishUserProfile = false;
        private string _LargeFileName;

        /// <summary>
        /// Set by every email row, together with PublishEmail = true and EmailBad = false; no code
        /// in this class sets EmailBad to true.
        /// </summary>
        private string _Email;
        private bool _EmailBad = false;
        private bool _PublishEmail = false;

        /// <summary>
        /// The address parts through Country take values only from rows marked preferred, whatever
        /// the address kind (home, business, home2, summer or winter). If several preferred rows
        /// fill the same part, the last row read wins.
        /// </summary>
        private string _AddressLine1;
        private string _AddressLine2;
        private string _AddressLine3;
        private string _City;
        /// <summary>
        /// Also receives province values, so a preferred province row and a preferred state row
        /// overwrite each other in reading order.
        /// </summary>
        private string _State;
        private string _Zip;
        private string _Country;

        /// <summary>
        /// The phone fields are assigned from their rows whether or not the row is marked
        /// preferred.
        /// </summary>
        private string _HomePhone;
        private string _CellPhone;
        private string _OfficePhone;
        /// <summary>
        /// Holds the viewer's my_contacts_id for this user when the contacts dictionary passed to
        /// GetResultsList has the user; otherwise stays 0.
        /// </summary>
        private int _MyContactsID = 0;
        private string _HomePhone2;

        /// <summary>
        /// True only when a relationships row's value converts to the integer 1.
        /// </summary>
        private bool _HasRelationships;

        #region User Info Private Variables

        private string _Prefix;
        private string _Nickname;
        private string _Middlename;
        private string _MaidenName;
        private string _Suffix;
        /// <summary>
        /// Objects built by the readers start GradYear, Grade and Department as empty strings
        /// rather than null. Grade and department rows fill GradeDisplay and DepartmentDisplay
        /// instead of these fields.
        /// </summary>
        private string _GradYear;
        private string _Grade;
        private string _Department;
        /// <summary>
        /// Set only by GetFamilyResultsList, and only to a rank that ends in "A".
        /// </summary>
        private string _FamilyRank;
        /// <summary>
        /// Filled by GetFamilyResultsList from the first non-null spouse_id seen for this user; 0
        /// means none was recorded.
        /// </summary>
        private int _SpouseID = 0;
        /// <summary>
        /// Built by GetFamilyResultsList as "LastName, FirstName" entries joined by " and ".
        /// </summary>
        private string _ChildNames;
        /// <summary>
        /// Null until GetFamilyResultsList links this person to a base person. It then holds the
        /// user IDs of the rank-A people whose family block listed this person under a different
        /// last name.
        /// </summary>
        private List<int> _ChildIDs;

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// gets/sets user ID
        /// </summary>
        [DALColumn("user_id")]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        /// <summary>
        /// gets/sets first name
        /// </summary>
        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }

        /// <summary>
        /// gets/sets last name
        /// </summary>
        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }

        /// <summary>
        /// gets/sets fields matched
        /// </summary>
        public string FieldsMatched
        {
            get { return _FieldsMatched; }
            set { _FieldsMatched = value; }
        }

        /// <summary>
        /// gets/sets publish user profile
        /// </summary>
        public bool PublishUserProfile
        {
            get { return _PublishUserProfile; }
            set { _PublishUserProfile = value; }
        }

        /// <summary>
        /// gets/sets large file name for url
        /// </summary>
        public string LargeFileName
        {
            get { return _LargeFileName; }
            set { _LargeFileName = value; }
        }

        /// <summary>
        /// gets/sets email
        /// </summary>
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }

        /// <summary>
        /// to have an email link reflect a bad address
        /// </summary>
        public bool EmailBad
        {
            get { return _EmailBad; }
            set { _EmailBad = value; }
        }

        /// <summary>
        /// gets/sets publish email
        /// </summary>
        public bool PublishEmail
        {
            get { return _PublishEmail; }
            set { _PublishEmail = value; }
        }

        /// <summary>
        /// gets/sets home address line 1
        /// </summary>
        public string AddressLine1
        {
            get { return _AddressLine1; }
            set { _AddressLine1 = value; }
        }

        /// <summary>
        /// gets/sets home address line 2
        /// </summary>
        public string AddressLine2
        {
            get { return _AddressLine2; }
            set { _AddressLine2 = value; }
        }

        /// <summary>
        /// gets/sets home address line 3
        /// </summary>
        public string AddressLine3
        {
            get { return _AddressLine3; }
            set { _AddressLine3 = value; }
        }

        /// <summary>
        /// gets/sets home address city
        /// </summary>
        public string City
        {
            get { return _City; }
            set { _City = value; }
        }

        /// <summary>
        /// gets/sets home address state
        /// </summary>
        public string State
        {
            get { return _State; }
            set { _State = value; }
        }

        /// <summary>
        /// gets/sets home address zip
        /// </summary>
        public string Zip
        {
            get { return _Zip; }
            set { _Zip = value; }
        }

        /// <summary>
        /// gets/sets home address country
        /// </summary>
        public string Country
        {
            get { return _Country; }
            set { _Country = value; }
        }

        /// <summary>
        /// gets/sets home phone number
        /// </summary>
        public string HomePhone
        {
            get { return _HomePhone; }
            set { _HomePhone = value; }
        }

        /// <summary>
        /// gets/sets cell phone number
        /// </summary>
        public string CellPhone
        {
            get { return _CellPhone; }
            set { _CellPhone = value; }
        }

        /// <summary>
        /// gets/sets office phone number
        /// </summary>
        public string OfficePhone
        {
            get { return _OfficePhone; }
            set { _OfficePhone = value; }
        }

        /// <summary>
        /// gets/sets myContactsID
        /// </summary>
        public int MyContactsID
        {
            get { return _MyContactsID;  }
            set { _MyContactsID = value; }
        }

        /// <summary>
        /// gets/sets additional home phone number
        /// </summary>
        public string HomePhone2
        {
            get { return _HomePhone2; }
            set { _HomePhone2 = value; }
        }

        /// <summary>
        /// gets/sets has relationships
        /// </summary>
        public bool HasRelationships
        {
            get { return _HasRelationships; }
            set { _HasRelationships = value; }
        }

        #region User Info Properties

        public string Prefix
        {
            get
            {
                return _Prefix;
            }
            set
            {
                _Prefix = value;
            }
        }

        public string Nickname
        {
            get
            {
                return _Nickname;
            }
            set
            {
                _Nickname = value;
            }
        }

        public string Middlename
        {
            get
            {
                return _Middlename;
            }
            set
            {
                _Middlename = value;
            }
        }

        public string MaidenName
        {
            get
            {
                return _MaidenName;
            }
            set
            {
                _MaidenName = value;
            }
        }

        public string Suffix
        {
            get
            {
                return _Suffix;
            }
            set
            {
                _Suffix = value;
            }
        }

        public string GradYear
        {
            get
            {
                return _GradYear;
            }
            set
            {
                _GradYear = value;
            }
        }

        public string Grade
        {
            get
            {
                return _Grade;
            }
            set
            {
                _Grade = value;
            }
        }

        /// <summary>
        /// Collects every non-empty grade or student_grade value joined with ", ". In family print
        /// rows it can be overwritten with a linked child's value when grouping by grade.
        /// </summary>
        public string GradeDisplay
        {
            get
            {
                return _GradeDisplay;
            }
            set
            {
                _GradeDisplay = value;
            }
        }

        public string Department
        {
            get
            {
                return _Department;
            }
            set
            {
                _Department = value;
            }
        }

        /// <summary>
        /// Collects every non-empty department value joined with ", ".
        /// </summary>
        public string DepartmentDisplay
        {
            get
            {
                return _DepartmentDisplay;
            }
            set
            {
                _DepartmentDisplay = value;
            }
        }

        public string FamilyRank
        {
            get
            {
                return _FamilyRank;
            }
            set
            {
                _FamilyRank = value;
            }
        }

        /// <summary>
        /// 0 means no spouse is recorded. GetFamilyResultsList reads this value to decide whether a
        /// C-ranked person goes to the grandparent list.
        /// </summary>
        public int SpouseID
        {
            get
            {
                return _SpouseID;
            }
            set
            {
                _SpouseID = value;
            }
        }

        public string ChildNames
        {
            get
            {
                return _ChildNames;
            }
            set
            {
                _ChildNames = value;
            }
        }

        /// <summary>
        /// ShallowCopy copies only the reference, so a copy and its original share this list.
        /// </summary>
        public List<int> ChildIDs
        {
            get
            {
                return _ChildIDs;
            }
            set
            {
                _ChildIDs = value;
            }
        }
        #endregion

        /// <summary>
        /// gets numeric grade for sorting
        /// </summary>
        public int GradeNumeric
        {
            // Only GetFamilyResultsList sets this: it starts at -999 there and is copied from a
            // linked child when grouping by grade. AddPubFieldValue fills GradeNumericDisplay, not
            // this value.
            get { return _GradeNumeric; }
            set { _GradeNumeric = value; }
        }

        /// <summary>
        /// gets displayed numeric grade for sorting
        /// </summary>
        public string GradeNumericDisplay
        {
            // Values are joined with a bare comma, so rows "5" then "6" give "5,6", unlike the ",
            // " used for GradeDisplay.
            get { return _GradeNumericDisplay; }
            set { _GradeNumericDisplay = value; }
        }

        private string _GradeDisplay;
        private string _DepartmentDisplay;
        private int _GradeNumeric;
        private string _GradeNumericDisplay;
        private int _TotalCount;
        public int TotalCount
        {
            get { return _TotalCount; }
            set { _TotalCount = value; }
        }

        /// <summary>
        /// True only when the isDeceased row's value is exactly the string "1".
        /// </summary>
        private bool _Deceased;
        public bool Deceased
        {
            get { return _Deceased; }
            set { _Deceased = value; }
        }


        #endregion

        #region Public Methods
        /// <summary>
        /// Static method calling stored procedure
        /// </summary>
        /// <param name="SchoolID">ConnectionStringKey</param>
        /// <param name="viewerID">viewer id</param>
        /// <param name="directoryID">get results in the order they appear in the directory</param>
        /// <param name="userCount">num rows search should bring back - to speed reponse time</param>
        /// <param name="ContactsDictionary">contains record of user's contacts id (value) and user id (key)</param>
        /// <param name="TotalCount">number of returned rows - passed in by reference</param>
        /// <returns></returns>
        public static List<DirectoryResults> DirectoryResultsInitialGet(int SchoolID, int viewerID, int directoryID, int userCount, Dictionary<int, int> ContactsDictionary, ref int TotalCount)
        {
            // SchoolID selects the provider instance. ConvertReaderToList builds the list and
            // closes the reader, and TotalCount changes only if the reader returns a second result
            // set.
            IDataReader reader = cSqlDataProvider.Instance(SchoolID).DirectoryResultsInitialGet(viewerID, directoryID, userCount);
            return ConvertReaderToList(reader, ContactsDictionary, ref TotalCount);
        }

        /// <summary>
        /// Static method calling stored procedure
        /// </summary>
        /// <param name="SchoolID">ConnectionStringKey</param>
        /// <param name="viewerID">viewer id</param>
        /// <param name="directoryID">get results in the order they appear in the directory</param>
        /// <param name="facetXML">faceting xml</param>
        /// <param name="ContactsDictionary">contains record of user's contacts id (value) and user id (key)</param>
        /// <param name="TotalCount">number of returned rows - passed in by reference</param>
        /// <returns></returns>
        public static List<DirectoryResults> DirectoryResultsXMLGet(int SchoolID, int viewerID, int directoryID, string facetXML, Dictionary<int, int> ContactsDictionary, ref int TotalCount)
        {
            // Same flow as DirectoryResultsInitialGet; the facet XML goes to the provider
            // unchanged, and row parsing does not depend on it.
            IDataReader reader = cSqlDataProvider.Instance(SchoolID).DirectoryResultsXMLGet(viewerID, directoryID, facetXML);
            return ConvertReaderToList(reader, ContactsDictionary, ref TotalCount);
        }

        /// <summary>
        /// Static method calling stored procedure
        /// </summary>
        /// <param name="SchoolID">ConnectionStringKey</param>
        /// <param name="viewerID">viewer id</param>
        /// <param name="directoryID">get results in the order they appear in the directory</param>
        /// <param name="search">search param</param>
        /// <param name="userCount">num rows search should bring back - to speed reponse time</param>
        /// <param name="ContactsDictionary">contains record of user's contacts id (value) and user id (key)</param>
        /// <param name="TotalCount">number of returned rows - passed in by reference</param>
        /// <param name="nameOnly">whether to search names only or all text</param>
        /// <returns></returns>
        public static List<DirectoryResults> DirectoryResultsValueGet(int SchoolID, int viewerID, int directoryID, string search, int userCount, Dictionary<int, int> ContactsDictionary, ref int TotalCount, bool nameOnly)
        {
            // search, userCount and nameOnly reach only the provider; the returned rows are parsed
            // exactly as for the other directory searches.
            IDataReader reader = cSqlDataProvider.Instance(SchoolID).DirectoryResultsValueGet(viewerID, directoryID, search, userCount, nameOnly);
            return ConvertReaderToList(reader, ContactsDictionary, ref TotalCount);
        }

        /// <summary>
        /// Static method calling stored procedure
        /// </summary>
        /// <param name="SchoolID">ConnectionStringKey</param>
        /// <param name="viewerID">viewer id</param>
        /// <param name="directoryID">get results in the order they appear in the directory</param>
        /// <param name="search">search param</param>
        /// <param name="facetXML">faceting xml</param>
        /// <param name="ContactsDictionary">contains record of user's contacts id (value) and user id (key)</param>
        /// <param name="TotalCount">number of returned rows - passed in by reference</param>
        /// <param name="nameOnly">whether to search names only or all text</param>
        /// <returns></returns>
        public static List<DirectoryResults> DirectoryResultsValueAndXMLGet(int SchoolID, int viewerID, int directoryID, string search, string facetXML, Dictionary<int, int> ContactsDictionary, ref int TotalCount, bool nameOnly)
        {
            // Combines the text search and the facet filter in one provider call; the result and
            // TotalCount are handled as in the other wrappers.
            IDataReader reader = cSqlDataProvider.Instance(SchoolID).DirectoryResultsValueAndXMLGet(viewerID, directoryID, search, facetXML, nameOnly);
            return ConvertReaderToList(reader, ContactsDictionary, ref TotalCount);
        }


        /// <summary>
        /// Returns an unsorted dictionary of contact user ids as keys and my contacts ids as values
        /// </summary>
        /// <param name="SchoolID">Connection String Key</param>
        /// <param name="viewerID">viewer id</param>
        /// <returns>Dictionary of contact user ids and my contacts ids</returns>
        public static Dictionary<int, int> MyContactIDsGet(int SchoolID, int viewerID)
        {
            // Keys are contact user IDs and values are my_contacts_id. Dictionary.Add throws
            // ArgumentException if the reader returns the same contact_user_id twice; the finally
            // still closes the reader in that case.
            Dictionary<int, int> results = new Dictionary<int, int>();
            IDataReader reader = null;
            try
            {
                reader = cSqlDataProvider.Instance(SchoolID).MyContactIDsGet(viewerID);
                // A null reader yields an empty dictionary rather than an error.
                if(reader != null)
                {
                    while(reader.Read())
                    {
                        results.Add(Convert.ToInt32(reader["contact_user_id"]), Convert.ToInt32(reader["my_contacts_id"]));
                    }
                }
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
            return results;

        }
        /// <summary>
        /// Passes myContacts = true, so GetResultsList fills ContactCount from contact_count and
        /// the local totalCount is discarded. GetResultsList closes the reader itself. A null
        /// reader returns an empty list and leaves ContactCount as the caller passed it.
        /// </summary>
        public static List<DirectoryResults> MyContactsGet(int SchoolID, int viewerID, string search, Dictionary<int, int> ContactsDictionary, ref int ContactCount, bool nameOnly)
        {
            IDataReader reader = cSqlDataProvider.Instance(SchoolID).MyContactsGet(viewerID, search, nameOnly);
            List<DirectoryResults> contactsResults = new List<DirectoryResults>();
            if (reader != null)
            {
                int totalCount = 0;
                contactsResults = GetResultsList(reader, ref ContactCount, ContactsDictionary, ref totalCount, true);
            }
            return contactsResults;

        }

        /// <summary>
        /// Static method calling stored procedure for the family print directory
        /// </summary>
        /// <param name="SchoolID">ConnectionStringKey</param>
        /// <param name="viewerID">viewer id</param>
        /// <param name="directoryID">directory id</param>
        /// <param name="level1ParentList">parents found in the results - passed in by reference</param>
        /// <param name="level2ParentList">grandparents found in the results - passed in by reference</param>
        /// <param name="groupBy">grouping option</param>
        /// <returns></returns>
        public static List<DirectoryResults> DirectoryFamilyPrintGet(int SchoolID, int viewerID, int directoryID, ref Dictionary<string, DirectoryResults> level1ParentList, ref Dictionary<string, DirectoryResults> level2ParentList, Directory.GroupByOptions groupBy)
        {
            // When the reader is not null, GetFamilyResultsList replaces both ref dictionaries
            // with new instances, so their contents on entry are discarded. groupBy only affects
            // how child names are split into rows.
            IDataReader reader = cSqlDataProvider.Instance(SchoolID).DirectoryFamilyPrintGet(viewerID, directoryID);
            return GetFamilyResultsList(reader, ref level1ParentList, ref level2ParentList, groupBy);
        }


        #endregion

        #region Private Methods
        /// <summary>
        /// Returns a List
        /// </summary>
        /// <param name="reader">IDataReader containing Directory Search result</param>
        /// <param name="ContactsDictionary">User's Contacts Dictionary</param>
        /// <param name="TotalCount">number of returned rows - passed in by reference</param>
        /// <returns></returns>
        private static List<DirectoryResults> ConvertReaderToList(IDataReader reader, Dictionary<int, int> ContactsDictionary, ref int TotalCount)
        {
            List<DirectoryResults> results = new List<DirectoryResults>();
            try
            {
                if (reader != null)
                {
                    int myContactsCount = 0;
                    // myContactsCount only satisfies the ref parameter; passing false makes
                    // GetResultsList write total_count into TotalCount.
                    results = GetResultsList(reader, ref myContactsCount, ContactsDictionary, ref TotalCount, false);
                }
            }
            finally
            {
                // GetResultsList closes the reader in its own finally; the IsClosed check skips a
                // second close in that case.
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }

            return results;
        }

        /// <summary>
        /// Reads through search results reader instance.  Assigns returned results to DirectoryResults objects and
        /// adds objects to result List of DirectoryResults 
        /// </summary>
        /// <param name="dr">IDataReader from cSqlDataProvider.Instance(SchoolID).DirectoryResultsGet()</param>
        /// <param name="contactCount">optionally used by MyContactsGet method, passed in by reference</param>
        /// <param name="contactsDictionary">contains record of user's contacts id (value) and user id (key)</param>
        /// <param name="totalCount">optionally used by the directory results methods, passed in by reference</param>
        /// <param name="myContacts">whether the results are the user's contacts</param>
        /// <returns>List(of DirectoryResults)</returns>
        public static List<DirectoryResults> GetResultsList(IDataReader dr, ref int contactCount,
            Dictionary<int, int> contactsDictionary, ref int totalCount, bool myContacts)
        {
            List<DirectoryResults> ret = new List<DirectoryResults>();

            try
            {
                // Starts at 0, so the first row opens a new object unless its user_id is also 0.
                int currentUserID = 0;
                bool preferred;
                int preferredOrdinal;
                DirectoryResults result = null;
                string value = null;
                int fieldID = 0;
                // contactCount is reset to 0 here. totalCount keeps the caller's value unless the
                // second result set is read.
                contactCount = 0;
                // Looked up once before the loop; IDataReader.GetOrdinal throws
                // IndexOutOfRangeException if the result set has no preferred_ind column, even
                // when it has no rows.
                preferredOrdinal = dr.GetOrdinal("preferred_ind");

                while (dr.Read())
                {
                    // Rows must arrive grouped by user. A new object starts whenever user_id
                    // differs from the previous row, so rows for users 5, 7, 5 produce three
                    // objects, and the third holds only the later fields of user 5.
                    bool newUser = Convert.ToInt32(dr["user_id"]) != currentUserID;
                    if (newUser)
                    {
                        // The object is added to the list before any of its fields are filled;
                        // later rows for the same user keep changing it through result.
                        result = new DirectoryResults { GradYear = string.Empty, Grade = string.Empty, Department = string.Empty };
                        ret.Add(result);
                        result.UserID = Convert.ToInt32(dr["user_id"]);
                        currentUserID = Convert.ToInt32(dr["user_id"]);

                        // A null contactsDictionary is allowed and leaves MyContactsID at 0.
                        if (contactsDictionary != null && contactsDictionary.ContainsKey(currentUserID))
                        {
                            result.MyContactsID = contactsDictionary[currentUserID];
                        }
                    }

                    // Each row carries one published field. A DBNull value becomes an empty string
                    // through ToString, but Convert.ToInt32 throws InvalidCastException on a
                    // DBNull pub_field_id.
                    value = dr["pub_field_value"].ToString();
                    fieldID = Convert.ToInt32(dr["pub_field_id"]);

                    // A null preferred_ind counts as not preferred, so AddPubFieldValue ignores
                    // any address part on that row.
                    if (!dr.IsDBNull(preferredOrdinal))
                    {
                        preferred = Convert.ToBoolean(dr["preferred_ind"]);
                    }
                    else
                    {
                        preferred = false;
                    }

                    AddPubFieldValue(result, value, fieldID, preferred);
                }

                // for displaying number of users returned
                if (dr.NextResult())
                {
                    // The return value of Read is not checked, so the second result set must
                    // contain a row. Only the column matching myContacts is read: total_count for
                    // directory searches and contact_count for contacts.
                    dr.Read();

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
                // Runs even when a conversion in the loop throws, so the exception reaches the
                // caller with the reader already closed.
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Assigns Directory result field value to appropriate data member in DirectoryResults object
        /// </summary>
        /// <param name="result">DirectoryResults instance</param>
        /// <param name="value">Result field value</param>
        /// <param name="fieldID">Result field id</param>
        /// <param name="preferred">Whether this is contact information marked as preferred</param>
        public static void AddPubFieldValue(DirectoryResults result, string value, int fieldID, bool preferred)
        {
            // Control character 11 is turned into a space before any assignment. value must not be
            // null; callers pass the result of ToString, which never returns null.
            value = value.Replace((char)(11), ' ');

            // Casting an int to an enum never throws, so unknown field IDs reach no case and leave
            // result unchanged. result must not be null.
            switch ((clAuthorization.FieldAccess.FieldList)fieldID)
            {
                case clAuthorization.FieldAccess.FieldList.firstname:
                    result.FirstName = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.lastname:
                    result.LastName = value;
                    break;
                // An email row is what marks the email as published; nothing in this method clears
                // the flag once it is set.
                case clAuthorization.FieldAccess.FieldList.email:
                    result.Email = value;
                    result.PublishEmail = true;
                    result.EmailBad = false;
                    break;
                // All five address kinds feed the same properties, and rows that are not preferred
                // are dropped. The object therefore shows at most one address per part, taken from
                // preferred rows.
                case clAuthorization.FieldAccess.FieldList.home_addressline1:
                case clAuthorization.FieldAccess.FieldList.business_addressline1:
                case clAuthorization.FieldAccess.FieldList.home2_addressline1:
                case clAuthorization.FieldAccess.FieldList.summer_addressline1:
                case clAuthorization.FieldAccess.FieldList.winter_addressline1:
                    if (preferred)
                        result.AddressLine1 = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.home_addressline2:
                case clAuthorization.FieldAccess.FieldList.business_addressline2:
                case clAuthorization.FieldAccess.FieldList.home2_addressline2:
                case clAuthorization.FieldAccess.FieldList.summer_addressline2:
                case clAuthorization.FieldAccess.FieldList.winter_addressline2:
                    if (preferred)
                        result.AddressLine2 = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.home_addressline3:
                case clAuthorization.FieldAccess.FieldList.business_addressline3:
                case clAuthorization.FieldAccess.FieldList.home2_addressline3:
                case clAuthorization.FieldAccess.FieldList.summer_addressline3:
                case clAuthorization.FieldAccess.FieldList.winter_addressline3:
                    if (preferred)
                        result.AddressLine3 = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.home_city:
                case clAuthorization.FieldAccess.FieldList.business_city:
                case clAuthorization.FieldAccess.FieldList.home2_city:
                case clAuthorization.FieldAccess.FieldList.summer_city:
                case clAuthorization.FieldAccess.FieldList.winter_city:
                    if (preferred)
                        result.City = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.home_state:
                case clAuthorization.FieldAccess.FieldList.business_state:
                case clAuthorization.FieldAccess.FieldList.home2_state:
                case clAuthorization.FieldAccess.FieldList.summer_state:
                case clAuthorization.FieldAccess.FieldList.winter_state:
                    if (preferred)
                        result.State = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.home_zip:
                case clAuthorization.FieldAccess.FieldList.business_zip:
                case clAuthorization.FieldAccess.FieldList.home2_zip:
                case clAuthorization.FieldAccess.FieldList.summer_zip:
                case clAuthorization.FieldAccess.FieldList.winter_zip:
                    if (preferred)
                        result.Zip = value;
                    break;
                // Provinces share State with US states; a later preferred row of either kind
                // replaces the earlier one.
                case clAuthorization.FieldAccess.FieldList.home_province:
                case clAuthorization.FieldAccess.FieldList.business_province:
                case clAuthorization.FieldAccess.FieldList.home2_province:
                case clAuthorization.FieldAccess.FieldList.summer_province:
                case clAuthorization.FieldAccess.FieldList.winter_province:
                    if (preferred)
                        result.State = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.home_country:
                case clAuthorization.FieldAccess.FieldList.business_country:
                case clAuthorization.FieldAccess.FieldList.home2_country:
                case clAuthorization.FieldAccess.FieldList.summer_country:
                case clAuthorization.FieldAccess.FieldList.winter_country:
                    if (preferred)
                        result.Country = value;
                    break;
                // Phone rows are stored unconditionally, so a later row of the same field ID
                // replaces an earlier one.
                case clAuthorization.FieldAccess.FieldList.home_phone_number:
                    result.HomePhone = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.wireless_phone_number:
                    result.CellPhone = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.business_phone_number:
                    result.OfficePhone = value;
                    break;
                // Convert.ToInt32 throws FormatException on non-numeric text. No caller here
                // catches it, so such a row aborts the whole read, although the reader is still
                // closed.
                case clAuthorization.FieldAccess.FieldList.pub_user_profile:
                    result.PublishUserProfile = Convert.ToInt32(value) == 1;
                    break;
                case clAuthorization.FieldAccess.FieldList.user_photo:
                    result.LargeFileName = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.home2_phone_number:
                    result.HomePhone2 = value;
                    break;
                // Same parsing rule as pub_user_profile: only the integer 1 sets the flag.
                case clAuthorization.FieldAccess.FieldList.relationships:
                    result.HasRelationships = Convert.ToInt32(value) == 1;
                    break;
                case clAuthorization.FieldAccess.FieldList.prefix:
                    result.Prefix = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.nickname:
                    result.Nickname = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.middlename:
                    result.Middlename = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.maidenname:
                    result.MaidenName = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.suffix:
                    result.Suffix = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.grad_year:
                    result.GradYear = value;
                    break;
                case clAuthorization.FieldAccess.FieldList.grade:
                case clAuthorization.FieldAccess.FieldList.student_grade:
                    // Empty values are skipped. Grades "5" and "7" for one user give GradeDisplay
                    // "5, 7". Grade itself is left untouched.
                    if (!String.IsNullOrEmpty(value))
                    {
                        if (!String.IsNullOrEmpty(result.GradeDisplay))
                        {
                            result.GradeDisplay = result.GradeDisplay + ", " + value;
                        }
                        else
                        {
                            result.GradeDisplay = value;
                        }
                    }
                    break;
                case clAuthorization.FieldAccess.FieldList.department:
                    // Accumulates into DepartmentDisplay the same way, e.g. "Math" then "Science"
                    // gives "Math, Science".
                    if (!String.IsNullOrEmpty(value))
                    {
                        if (!String.IsNullOrEmpty(result.DepartmentDisplay))
                        {
                            result.DepartmentDisplay = result.DepartmentDisplay + ", " + value;
                        }
                        else
                        {
                            result.DepartmentDisplay = value;
                        }
                    }
                    break;
                case clAuthorization.FieldAccess.FieldList.grade_numeric:
                case clAuthorization.FieldAccess.FieldList.student_grade_numeric:
                    // Both numeric grade field IDs append to GradeNumericDisplay; GradeNumeric is
                    // not changed here.
                    if (!String.IsNullOrEmpty(value))
                    {
                        if (!String.IsNullOrEmpty(result.GradeNumericDisplay))
                        {
                            result.GradeNumericDisplay = result.GradeNumericDisplay + "," + value;
                        }
                        else
                        {
                            result.GradeNumericDisplay = value;
                        }
                    }
                    break;
                case clAuthorization.FieldAccess.FieldList.isDeceased:
                    // Ordinal string equality, so "1" sets true and any other text, including "
                    // 1", sets false.
                    result.Deceased = (value == "1");
                    break;
            }
        }

        /// <summary>
        /// Creates a copy of Directory Result
        /// </summary>
        /// <returns>DirectoryResults</returns>
        public DirectoryResults ShallowCopy()
        {
            // MemberwiseClone copies field values only: the copy shares the ChildIDs list with the
            // original, while reassigning a string property on the copy leaves the original
            // unchanged.
            return (DirectoryResults)this.MemberwiseClone();
        }

        /// <summary>
        /// Reads two result sets. The first holds family_rank, user_id, spouse_id and lastname rows
        /// and selects people and links. The second holds per-field rows for them. Ranks are
        /// strings whose last letter is "A" for the base person, "B" for the level-1 parent list
        /// and "C" for the level-2 list or a B person's spouse.
        /// </summary>
        public static List<DirectoryResults> GetFamilyResultsList(IDataReader dr, ref Dictionary<string, DirectoryResults> level1ParentList, ref Dictionary<string, DirectoryResults> level2ParentList, Directory.GroupByOptions groupBy)
        {
            int currentUserID = 0;
            // Holds the user ID of the most recent accepted row whose rank ends in "A"; the rows
            // that follow are matched against that person.
            int spouseUserID = 0;
            DirectoryResults result = null;
            string value = null;
            int fieldID = 0;
            List<DirectoryResults> results = new List<DirectoryResults>();
            // User ID to every rank under which that user was accepted; one user can appear in
            // several families.
            Dictionary<int, List<string>> userRanks = new Dictionary<int, List<string>>();
            string rank = null;
            List<string> ranks = null;
            // User ID to the first non-null spouse_id seen for that user.
            Dictionary<int, int> userSpouses = new Dictionary<int, int>();

            // Key "userID_rank" maps to the base person's user ID. For example, user 42 ranked
            // "3B" under base user 17 gives the entry "42_3B" -> 17.
            Dictionary<string, int> childIDDict = new Dictionary<string, int>();
            // Base-person IDs that have at least one linked relative. The value stays null until
            // the second pass finds that person's field rows, and remains null if it finds none.
            Dictionary<int, DirectoryResults> levelBaseParentDict = new Dictionary<int, DirectoryResults>();
            // Parent and grandparent objects that received ChildIDs, each listed once; these later
            // produce the child-name rows.
            List<DirectoryResults> childIDResults = new List<DirectoryResults>();
            DirectoryResults relativeResult = null;

            StringBuilder childStringBuilder = null;
            string lastName = string.Empty;
            string firstName = string.Empty;

            try
            {
                if (dr != null)
                {
                    // Looked up once; a missing spouse_id column throws here before any row is
                    // read.
                    int spouseIDOrdinal = dr.GetOrdinal("spouse_id");
                    // get queried users and users of immediate relation and add them to userRanks dictionary
                    while (dr.Read())
                    {
                        rank = dr["family_rank"].ToString();
                        // Keeps a row if its rank ends in "A", or if the last base person's first
                        // recorded rank equals this rank with its last letter turned into "A".
                        // After a base row ranked "3A", a row ranked "3B" is kept and "4B" is
                        // skipped. Non-A rows before the first A row are skipped because no base
                        // person is recorded yet.
                        if (rank.EndsWith("A") || (userRanks.ContainsKey(spouseUserID) && (userRanks[spouseUserID][0] == rank.Replace(rank.Substring(rank.Length - 1), "A"))))
                        {
                            currentUserID = Convert.ToInt32(dr["user_id"]);
                            if (userRanks.ContainsKey(currentUserID))
                            {
                                // Records the extra rank of a user who appears again, possibly in
                                // another family.
                                userRanks[currentUserID].Add(rank);
                            }
                            else
                            {
                                ranks = new List<string>();
                                ranks.Add(rank);

                                userRanks.Add(Convert.ToInt32(dr["user_id"]), ranks);
                            }

                            // if user is a base parent - add him/her to userSpouses dictionary
                            if (!dr.IsDBNull(spouseIDOrdinal) && !userSpouses.ContainsKey(currentUserID))
                            {
                                userSpouses.Add(currentUserID, Convert.ToInt32(dr["spouse_id"]));
                            }

                            if (rank.EndsWith("A"))
                            {
                                // Stores the base person's last name and ID for comparison with
                                // the relatives in the rows that follow.
                                lastName = dr["lastname"].ToString();
                                spouseUserID = Convert.ToInt32(dr["user_id"]);
                            }
                            else
                            {

                                // Only relatives whose last name differs from the base person's
                                // are linked, so their ChildNames can later list that person.
                                // childIDDict.Add throws ArgumentException if the same user and
                                // rank are linked twice.
                                if (dr["lastname"].ToString() != lastName)
                                {
                                    childIDDict.Add(dr["user_id"].ToString() + "_" + rank, spouseUserID);
                                    if (!levelBaseParentDict.ContainsKey(spouseUserID))
                                    {
                                        levelBaseParentDict.Add(spouseUserID, null);
                                    }
                                }
                            }
                        }
                    }

                    // The new dictionaries are created even if no second result set follows, so
                    // the caller then gets empty ones.
                    level1ParentList = new Dictionary<string, DirectoryResults>();
                    level2ParentList = new Dictionary<string, DirectoryResults>();
                    if (dr.NextResult())
                    {
                        // preferred_ind must exist in the second result set; GetOrdinal throws
                        // otherwise.
                        int preferredOrdinal = dr.GetOrdinal("preferred_ind");
                        bool preferred;
                        currentUserID = 0;
                        while (dr.Read())
                        {
                            // Field rows for users not accepted in the first pass are skipped
                            // entirely.
                            if (userRanks.ContainsKey(Convert.ToInt32(dr["user_id"])))
                            {
                                // As in GetResultsList, rows for one user must be contiguous; each
                                // change of user_id starts a new object.
                                if (Convert.ToInt32(dr["user_id"]) != currentUserID)
                                {
                                    // Display fields start empty and GradeNumeric starts at -999,
                                    // the same default ResultsComparer uses for GradeNumeric.
                                    result = new DirectoryResults
                                    {
                                        GradYear = string.Empty,
                                        Grade = string.Empty,
                                        GradeDisplay = string.Empty,
                                        Department = string.Empty,
                                        DepartmentDisplay = string.Empty,
                                        GradeNumeric = -999,
                                        GradeNumericDisplay = string.Empty
                                    };

                                    currentUserID = Convert.ToInt32(dr["user_id"]);
                                    result.UserID = currentUserID;

                                    ranks = userRanks[currentUserID];

                                    // Each rank decides which collections this object joins. One
                                    // object can end up in results and in both parent
                                    // dictionaries, so later changes show in all of them.
                                    foreach (string r in ranks)
                                    {
                                        rank = r;

                                        // Only A-ranked users are added to results in this pass; B
                                        // and C people appear in results only through the
                                        // child-name step below.
                                        if (rank.EndsWith("A"))
                                        {
                                            result.FamilyRank = rank;
                                            results.Add(result);

                                            // make sure that its a base person, if it is assign object for setting ChildIDs property
                                            if (levelBaseParentDict.ContainsKey(currentUserID))
                                            {
                                                levelBaseParentDict[currentUserID] = result;
                                            }
                                        }

                                        if (rank.EndsWith("B"))
                                        {
                                            if (userSpouses.ContainsKey(currentUserID))
                                            {
                                                result.SpouseID = userSpouses[currentUserID];
                                            }

                                            // GetParentKey keeps keys unique: a second person
                                            // ranked "3B" is stored as "3B1", a third as "3B2".
                                            level1ParentList.Add(GetParentKey(rank, level1ParentList), result);
                                            // ChildIDs is created only when the object first
                                            // enters childIDResults, so links from several ranks
                                            // of the same user collect in one list.
                                            if (childIDDict.ContainsKey(currentUserID.ToString() + "_" + rank))
                                            {
                                                if (!childIDResults.Contains(result))
                                                {
                                                    childIDResults.Add(result);
                                                    result.ChildIDs = new List<int>();
                                                }
                                                result.ChildIDs.Add(childIDDict[currentUserID.ToString() + "_" + rank]);
                                            }
                                        }

                                        if (rank.EndsWith("C"))
                                        {
                                            // determine whether this is a parent or grandparent
                                            if (userSpouses.ContainsKey(currentUserID))
                                            {
                                                result.SpouseID = userSpouses[currentUserID];
                                            }

                                            // this is hit where either person has no spouse or if person is part of a C couple with B level spouse                                    
                                            if (result.SpouseID == 0 || (result.SpouseID > 0 && userRanks.ContainsKey(result.SpouseID) && userRanks[result.SpouseID].Contains(rank)))
                                            {
                                                // grandparent - only adds once
                                                level2ParentList.Add(GetParentKey(rank, level2ParentList), result);
                                            }
                                            else // currentUser is spouse of a B level person - add them as a member of the B level object
                                            {
                                                // Every "C" in the rank becomes "B", so "3C" is
                                                // stored under "3B", or under "3B1" if "3B" is
                                                // taken.
                                                level1ParentList.Add(GetParentKey(rank.Replace("C", "B"), level1ParentList), result);
                                            }

                                            if (childIDDict.ContainsKey(currentUserID.ToString() + "_" + rank))
                                            {
                                                // Same linking as for B ranks: add once to
                                                // childIDResults, then append the base person's ID.
                                                if (!childIDResults.Contains(result))
                                                {
                                                    childIDResults.Add(result);
                                                    result.ChildIDs = new List<int>();
                                                }
                                                result.ChildIDs.Add(childIDDict[currentUserID.ToString() + "_" + rank]);
                                            }
                                        }
                                    }
                                }
                                // add search results
                                value = dr["pub_field_value"].ToString();
                                // This runs for every row of an accepted user, including the
                                // first, so fields accumulate on the current object.
                                fieldID = Convert.ToInt32(dr["pub_field_id"]);

                                // Reset per row so a null flag never carries over from the
                                // previous row. GetBoolean expects a boolean column, unlike the
                                // Convert.ToBoolean used in GetResultsList.
                                preferred = false;
                                if (!dr.IsDBNull(preferredOrdinal))
                                {
                                    preferred = dr.GetBoolean(preferredOrdinal);
                                }

                                AddPubFieldValue(result, value, fieldID, preferred);
                            }
                        }

                        // Runs after all field rows are read, so base persons' names and grades
                        // are complete before they are copied into child-name rows.
                        if (childIDResults.Count > 0)
                        {
                            DirectoryResults directoryResult = null;
                            foreach (DirectoryResults cd in childIDResults)
                            {
                                directoryResult = cd;
                                childStringBuilder = new StringBuilder();
                                // Parent objects are appended after the A-ranked people, so a
                                // caller wanting another order must sort with ResultsComparer.
                                results.Add(directoryResult);
                                List<int> childIDs = directoryResult.ChildIDs;
                                // The index matters: only entries after the first may start a new
                                // row or add " and ".
                                for (int i = 0; i <= childIDs.Count - 1; i++)
                                {
                                    if (levelBaseParentDict.ContainsKey(childIDs[i]))
                                    {
                                        relativeResult = levelBaseParentDict[childIDs[i]];
                                        // A base person with no field rows stays null in
                                        // levelBaseParentDict and is skipped, adding no name.
                                        if (relativeResult != null)
                                        {
                                            if (i > 0)
                                            {
                                                switch (groupBy)
                                                {
                                                    case Directory.GroupByOptions.Grade:
                                                        // If the grades differ, the names so far are closed
                                                        // off and a new row with the same parent name starts
                                                        // for this child. For children in grades "5" and
                                                        // "7", the parent row gets "L1, F1" with grade "5"
                                                        // and a new row gets "L2, F2" with grade "7".
                                                        if (directoryResult.GradeDisplay != relativeResult.GradeDisplay)
                                                        {
                                                            directoryResult.ChildNames = childStringBuilder.ToString();
                                                            childStringBuilder = new StringBuilder();

                                                            lastName = directoryResult.LastName;
                                                            firstName = directoryResult.FirstName;
                                                            // The new row copies only the parent's names and the
                                                            // child's grade fields; it has no UserID, address or
                                                            // rank.
                                                            directoryResult = new DirectoryResults
                                                            {
                                                                GradeDisplay = relativeResult.GradeDisplay,
                                                                GradeNumericDisplay = relativeResult.GradeNumericDisplay,
                                                                GradeNumeric = relativeResult.GradeNumeric,
                                                                FirstName = firstName,
                                                                LastName = lastName
                                                            };
                                                            results.Add(directoryResult);
                                                        }
                                                        else
                                                        {
                                                            // Same grade as the previous child, so both names
                                                            // share one row.
                                                            childStringBuilder.Append(" and ");
                                                        }
                                                        break;
                                                    case Directory.GroupByOptions.GradYear:
                                                        // Same splitting as for grade, keyed on GradYear,
                                                        // which is compared as a string.
                                                        if (directoryResult.GradYear != relativeResult.GradYear)
                                                        {
                                                            directoryResult.ChildNames = childStringBuilder.ToString();
                                                            childStringBuilder = new StringBuilder();

                                                            lastName = directoryResult.LastName;
                                                            firstName = directoryResult.FirstName;
                                                            directoryResult = new DirectoryResults
                                                            {
                                                                GradYear = relativeResult.GradYear,
                                                                FirstName = firstName,
                                                                LastName = lastName
                                                            };
                                                            results.Add(directoryResult);
                                                        }
                                                        else
                                                        {
                                                            childStringBuilder.Append(" and ");
                                                        }
                                                        break;
                                                    default:
                                                        // Without grouping, all linked children are joined
                                                        // on one row, e.g. "L1, F1 and L2, F2".
                                                        childStringBuilder.Append(" and ");
                                                        break;
                                                }
                                            }

                                            switch (groupBy)
                                            {
                                                case Directory.GroupByOptions.Grade:
                                                    // Overwrites the parent's own grade values with the
                                                    // child's, so the row sorts and groups under the
                                                    // child. Because the same object may sit in the
                                                    // parent dictionaries, they see the change too.
                                                    directoryResult.GradeDisplay = relativeResult.GradeDisplay;
                                                    directoryResult.GradeNumericDisplay = relativeResult.GradeNumericDisplay;
                                                    directoryResult.GradeNumeric = relativeResult.GradeNumeric;
                                                    break;
                                                case Directory.GroupByOptions.GradYear:
                                                    directoryResult.GradYear = relativeResult.GradYear;
                                                    break;
                                            }

                                            // Names are written as "LastName, FirstName"; null
                                            // names append nothing, leaving just ", ".
                                            childStringBuilder.Append(relativeResult.LastName);
                                            childStringBuilder.Append(", ");
                                            childStringBuilder.Append(relativeResult.FirstName);
                                        }
                                    }
                                }
                                // The final row gets its accumulated names; a row that gained no
                                // names is removed again.
                                if (childStringBuilder.ToString().Length > 0)
                                {
                                    directoryResult.ChildNames = childStringBuilder.ToString();
                                }
                                else
                                {
                                    // List.Remove drops the first occurrence of this reference,
                                    // which only happens when no linked child had field rows.
                                    results.Remove(directoryResult);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Closes the reader even if a first-pass Add or a conversion throws.
                if (dr != null && !dr.IsClosed)
                {
                    dr.Close();
                }
            }

            return results;
        }

        /// <summary>
        /// Returns rank unchanged if it is free, otherwise rank plus the smallest free number from
        /// 1 up. With "3B" and "3B1" taken, the result is "3B2".
        /// </summary>
        private static string GetParentKey(string rank, Dictionary<string, DirectoryResults> parentList)
        {
            string parentKey = rank;
            if (parentList.ContainsKey(rank))
            {
                int i = 1;
                while (parentList.ContainsKey(rank + i.ToString()))
                {
                    i++;
                }

                parentKey = rank + i.ToString();
            }
            return parentKey;
        }

        #endregion

        #region Public Class
        /// <summary>
        /// Orders by one SortColumns property and breaks ties through LastName and then FirstName,
        /// always in ascending order.
        /// </summary>
        public class ResultsComparer : System.Collections.Generic.IComparer<DirectoryResults>
        {
            SortType lSort;
            SortColumns lProperty;

            /// <summary>
            /// When true, a non-null MaidenName replaces LastName whenever the LastName column is
            /// compared, including in tie-breaks.
            /// </summary>
            private bool _useMaiden = false;

            public ResultsComparer(SortColumns sortColumn, SortType sort)
            {
                this.lSort = sort;
                this.lProperty = sortColumn;
            }

            public ResultsComparer(SortColumns sortColumn, SortType sort, bool useMaiden)
            {
                this.lSort = sort;
                this.lProperty = sortColumn;
                this._useMaiden = useMaiden;
            }

            public int Compare(DirectoryResults x, DirectoryResults y)
            {

                // Delegates to the private overload, which calls itself for tie-breaks with other
                // columns.
                return Compare(x, y, lProperty, lSort);
            }

            private int Compare(DirectoryResults x, DirectoryResults y, SortColumns column, SortType sort)
            {
                int ret = 0;
                // Property values are read by reflection using the enum member's name, so each
                // SortColumns member must match a public property of DirectoryResults; otherwise
                // GetProperty returns null and the call throws NullReferenceException.
                if (column == SortColumns.GradeNumeric)
                {
                    int first = -999;
                    int second = -999;
                    if (x.GetType().GetProperty(column.ToString()).GetValue(x, null) != null)
                    {
                        first = (int)x.GetType().GetProperty(column.ToString()).GetValue(x, null);
                    }
                    if (y.GetType().GetProperty(column.ToString()).GetValue(y, null) != null)
                    {
                        second = (int)y.GetType().GetProperty(column.ToString()).GetValue(y, null);
                    }
                    if (first == second)
                    {
                        // Equal numeric grades fall back to LastName ascending, and from there to
                        // FirstName.
                        ret = Compare(x, y, SortColumns.LastName, SortType.ASC);
                    }
                    else if (first < second)
                    {
                        // The sign follows sort: for ASC the smaller grade comes first, for DESC
                        // the larger.
                        if (sort == SortType.ASC)
                        {
                            ret = -1;
                        }
                        else if (sort == SortType.DESC)
                        {
                            ret = 1;
                        }
                    }
                    else
                    {
                        if (sort == SortType.ASC)
                        {
                            ret = 1;
                        }
                        else if (sort == SortType.DESC)
                        {
                            ret = -1;
                        }
                    }

                    return ret;
                }
                else
                {
                    string first = string.Empty;
                    string second = string.Empty;

                    // A MaidenName that is an empty string is not null, so it is still used and
                    // sorts first in ascending order.
                    if (_useMaiden && column == SortColumns.LastName && x.GetType().GetProperty("MaidenName").GetValue(x, null) != null)
                    {
                        first = x.GetType().GetProperty("MaidenName").GetValue(x, null).ToString();
                    }
                    else if (x.GetType().GetProperty(column.ToString()).GetValue(x, null) != null)
                    {
                        // Null property values compare as empty strings.
                        first = x.GetType().GetProperty(column.ToString()).GetValue(x, null).ToString();
                    }

                    if (_useMaiden && column == SortColumns.LastName && y.GetType().GetProperty("MaidenName").GetValue(y, null) != null)
                    {
                        second = y.GetType().GetProperty("MaidenName").GetValue(y, null).ToString();
                    }
                    else if (y.GetType().GetProperty(column.ToString()).GetValue(y, null) != null)
                    {
                        second = y.GetType().GetProperty(column.ToString()).GetValue(y, null).ToString();
                    }

                    if (first == second)
                    {
                        // Tie-break chain: LastName ties go to FirstName, FirstName ties return 0,
                        // and ties on any other column go to LastName and then FirstName, all
                        // ascending.
                        if (column == SortColumns.LastName)
                        {
                            ret = Compare(x, y, SortColumns.FirstName, SortType.ASC);
                        }
                        else if (column == SortColumns.FirstName)
                        {
                            ret = 0;
                        }
                        else
                        {
                            ret = Compare(x, y, SortColumns.LastName, SortType.ASC);
                        }
                    }
                    else if (first.CompareTo(second) < 0)
                    {
                        if (sort == SortType.ASC)
                        {
                            ret = -1;
                        }
                        else if (sort == SortType.DESC)
                        {
                            ret = 1;
                        }
                    }
                    else
                    {
                        if (sort == SortType.ASC)
                        {
                            ret = 1;
                        }
                        else if (sort == SortType.DESC)
                        {
                            ret = -1;
                        }
                    }

                    return ret;
                }
            }
        }

        /// <summary>
        /// Member names are turned into property names by ToString in ResultsComparer, so renaming
        /// one requires renaming the matching property.
        /// </summary>
        public enum SortColumns
        {
            LastName,
            GradeNumeric,
            GradYear,
            Department,
            FirstName
        }

        /// <summary>
        /// ResultsComparer maps ASC and DESC to opposite signs; the sort direction is not applied
        /// to tie-breaks.
        /// </summary>
        public enum SortType
        {
            ASC,
            DESC
        }
        #endregion
    }
}
