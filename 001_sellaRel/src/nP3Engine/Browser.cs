/*
 * Represents one browser, OS and major-version row with its status and its hit and exception
 * counters, and builds a user-facing alert message for that browser. Each static method resolves
 * the data provider for a school id, casts it to IDbDataProviderForP3Engine and maps the returned
 * data into Browser objects through cCBO. LoadAlertMessage works on an instance that is already
 * loaded. It reads Status and Os and picks a custom text by status. When that text holds the
 * recommended-list token, it calls BrowsersRecommendedGet to expand the token into an HTML list
 * before storing the result in AlertMessage.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using quateBex;
using clEnum;

using quateBex.nDalInterfaces;

using sellaRel.nSchoolInfo;

namespace sellaRel.nP3Engine
{
    [DataContract(Namespace = "")]
    public class Browser
    {
        private int _browser_id;
        private string _os;
        private string _browser;
        private int _major_version;
        private cEnum.BrowserStatuses _status;
        /// <summary>
        /// Build numbers are kept as doubles, so a value such as 4.5 can be stored as it stands.
        /// </summary>
        private double _max_visited_build;
        private double _max_tested_build;
        private int _hit_count;
        private int _exc_count;
        private int _hit_count_above_test;

        /// <summary>
        /// Not bound to any column; only LoadAlertMessage assigns it, so it stays null until that
        /// method finds usable text.
        /// </summary>
        private string _strAlertMessage;

        #region Properties

        [DALColumn("browser_id")]
        [DataMember]
        public int BrowserId
        {
            get { return _browser_id; }
            set { _browser_id = value; }
        }

        [DALColumn("os")]
        [DataMember]
        public string Os
        {
            get { return _os; }
            set { _os = value; }
        }

        [DALColumn("browser")]
        [DataMember]
        public string BrowserName
        {
            get { return _browser; }
            set { _browser = value; }
        }

        [DALColumn("major_version")]
        [DataMember]
        public int MajorVersion
        {
            get { return _major_version; }
            set { _major_version = value; }
        }

        [DALColumn("status")]
        [DataMember]
        public cEnum.BrowserStatuses Status
        {
            get { return _status; }
            set { _status = value; }
        }

        [DALColumn("max_visited_build")]
        [DataMember]
        public double MaxVisitedBuild
        {
            get { return _max_visited_build; }
            set { _max_visited_build = value; }
        }

        [DALColumn("max_tested_build")]
        [DataMember]
        public double MaxTestedBuild
        {
            get { return _max_tested_build; }
            set { _max_tested_build = value; }
        }

        [DALColumn("hit_count")]
        [DataMember]
        public int HitCount
        {
            get { return _hit_count; }
            set { _hit_count = value; }
        }

        [DALColumn("exc_count")]
        [DataMember]
        public int ExceptionCount
        {
            get { return _exc_count; }
            set { _exc_count = value; }
        }

        [DALColumn("hit_count_above_test")]
        [DataMember]
        public int HitCountAboveTest
        {
            get { return _hit_count_above_test; }
            set { _hit_count_above_test = value; }
        }

        /// <summary>
        /// Has no DALColumn attribute, so it is not tied to a database column, though it is still
        /// serialized as a DataMember.
        /// </summary>
        [DataMember]
        public string AlertMessage
        {
            get { return _strAlertMessage; }
            set { _strAlertMessage = value; }
        }
        #endregion

        #region Class methods

        /// <summary>
        /// Passes null for os and leaves any filtering on a missing OS to the provider's
        /// BrowsersGet.
        /// </summary>
        public static List<Browser> BrowsersGet( int schoolId )
        {
            return BrowsersGet( schoolId, null );
        }

        public static List<Browser> BrowsersGet( int schoolId, string os )
        {
            // The cast throws InvalidCastException if the provider for this school does not
            // implement IDbDataProviderForP3Engine.
            IDbDataProviderForP3Engine db = (IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider( schoolId );
            return cCBO.FillList<Browser>( db.BrowsersGet( os ) );
        }

        public static List<Browser> BrowsersRecommendedGet( int schoolId, string os )
        {
            IDbDataProviderForP3Engine db = (IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider( schoolId );
            return cCBO.FillList<Browser>( db.BrowsersRecommendedGet( os ) );
        }

        public static Browser BrowserLookup( int schoolId, string os, string browserName, int majorVersion )
        {
            IDbDataProviderForP3Engine db = (IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider( schoolId );
            return cCBO.FillType<Browser>( db.BrowserLookup( os, browserName, majorVersion ) );
        }
        #endregion

        /// <summary>
        /// Only the Exception and Warn statuses load a text, using custom text id 31 and 30
        /// respectively. Any other status returns without touching AlertMessage.
        /// </summary>
        public void LoadAlertMessage(int schoolId )
        {
            CustomText updateMessage = null;

            if ( Status == cEnum.BrowserStatuses.Exception )
            {
                updateMessage = CustomText.CustomTextGet(schoolId, 31, 0);
            }
            else if ( Status == cEnum.BrowserStatuses.Warn )
            {
                updateMessage = CustomText.CustomTextGet(schoolId, 30, 0);
            }

            // Reached with null when the status matched neither branch or when CustomTextGet
            // returned null.
            if ( updateMessage == null )
                return;

            // The custom Text wins, and DefaultText is used only when Text is null or empty.
            string updateMessageText = (string.IsNullOrEmpty(updateMessage.Text)) ? updateMessage.DefaultText : updateMessage.Text;

            // If both texts are empty, AlertMessage keeps whatever value it had before.
            if ( !string.IsNullOrEmpty( updateMessageText ) )
            {
                // if message text is custom, then returns default recommended browser list
                string containText = "[Recommended Browser List]";
                // Contains is case-sensitive, so the token must match exactly, brackets included.
                // Replace swaps every occurrence.
                if ( updateMessageText.Contains( containText ) )
                {
                    // The list is filtered by this instance's Os, so Os must be loaded before this
                    // call.
                    List<Browser> recommendedBrowsers = BrowsersRecommendedGet( schoolId, Os );
                    if ( recommendedBrowsers != null && recommendedBrowsers.Count > 0 )
                    {
                        string recommendComponent = "<ul style=\"margin-top:10px;\">";
                        foreach ( Browser rb in recommendedBrowsers )
                        {
                            // For example, BrowserName "X" and MajorVersion 9 append "<li>X
                            // 9</li>".
                            recommendComponent += string.Format( "<li>{0} {1}</li>", rb.BrowserName, rb.MajorVersion );
                        }
                        recommendComponent += "</ul>";
                        updateMessageText = updateMessageText.Replace( containText, recommendComponent );
                    }
                    else
                    {
                        // A null or empty recommended list replaces the token with plain text
                        // instead of an empty list.
                        updateMessageText = updateMessageText.Replace( containText, "No Recommended Browsers Available." );
                    }
                }

                AlertMessage = updateMessageText;
            }
        }
    }
}
