/*
 * Reads athletic sports for one school through the athletics data provider and turns the rows into
 * sport objects. The three static list methods follow the same order: log the action, get the
 * provider for the school id, fetch a result set, fill a typed list with cCBO.FillList, then set
 * school_id on every item. Sport_List can also narrow the result to one season in memory, while
 * the offered and public lists leave the choice of rows entirely to the provider query. The
 * generic parameter lets callers fill a subclass of AthleticSport.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nSchoolInfo;
using quateBex;
using clEnum;

namespace sellaRel.nAthletics
{
    [DataContract(Namespace = "")]
    [Serializable]
    public class AthleticSport : BaseObj
    {
        // *** Property variables ***

        string _name;
        AthleticSeason _athleticSeason;
        SchoolLevel _schoolLevel;
        int _sortOrder;

        #region DAL-mapped Properties

        /// <summary>
        /// id of this Sport
        /// </summary>
        /// <value></value>
        /// <returns>int</returns>
        [DALColumn("sport_id", DALColumn.Primary.Yes), DataMember, DALColumn("category_id", DALColumn.Primary.None), DALColumn("department_id", DALColumn.Primary.None)]
        public int Id
        {
            get
            {
                // An unset internal_id reads as 0 rather than throwing, so a sport that has not
                // been saved or filled reports Id 0.
                return this.internal_id.HasValue ? this.internal_id.Value : 0;
            }
            set { this.internal_id = value; }
        }

        /// <summary>
        /// name of this Sport
        /// </summary>
        /// <value></value>
        /// <returns>string</returns>
        [DALColumn("short_description", DALColumn.Primary.None), DALColumn("sport_name", DALColumn.Primary.None), DataMember, DALColumn("category", DALColumn.Primary.None)]
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        /// <summary>
        /// Athletic Season of this Sport
        /// </summary>
        /// <value></value>
        /// <returns>AthleticSeason</returns>
        [DALSubInfo(typeof(AthleticSeason)), DataMember]
        public AthleticSeason AthleticSeason
        {
            get { return this._athleticSeason; }
            set { this._athleticSeason = value; }
        }

        /// <summary>
        /// School Level of this Sport
        /// </summary>
        /// <value></value>
        /// <returns>SchoolLevel</returns>
        [DataMember, DALSubInfo(typeof(SchoolLevel))]
        public SchoolLevel SchoolLevel
        {
            get { return this._schoolLevel; }
            set { this._schoolLevel = value; }
        }

        /// <summary>
        /// Unlike Id, Name, AthleticSeason and SchoolLevel, this property has no DataMember
        /// attribute and is marked WebApiNotExposed, while still carrying two column mappings.
        /// </summary>
        [DALColumn("sort_order", DALColumn.Primary.None), WebApiNotExposed, DALColumn("duration_sort", DALColumn.Primary.None)]
        public int SortOrder
        {
            get { return this._sortOrder; }
            set { this._sortOrder = value; }
        }

        #endregion

        // *** Business Methods ***

        public static List<T> Sport_List<T>(int schoolId, int loggedInUserId, int seasonId) where T : AthleticSport
        {
            // Logging comes before the provider lookup, so the call is recorded even if the lookup
            // or the query later throws.
            cLogger.LogBLAction(schoolId, loggedInUserId, "Sport_List");

            // Initialize the provider.
            var provider = (nDalInterfaces.IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);

            // Get all Sports for current school
            var res = provider.SportsGet();
            var rtnsportList = cCBO.FillList<T>(res);
            // FillList builds the objects from the rows; the loop then sets school_id on each one,
            // so every returned sport carries the school it was read for.
            foreach (var i in rtnsportList)
            {
                i.school_id = schoolId; // set school id
            }

            // Filter selected season
            if (seasonId > 0)
            {
                // A positive seasonId keeps only sports whose AthleticSeason.Id matches, in a new
                // list; for example, seasonId 3 with sports in seasons 3, 5 and 3 returns the two
                // in season 3. Zero or a negative value skips filtering and returns every sport.
                var sportList = new List<T>();
                foreach (var i in rtnsportList)
                {
                    if (i.AthleticSeason.Id == seasonId)
                        sportList.Add(i);
                }
                return sportList;
            }
            return rtnsportList;
        }

        public static List<T> SportListOffered<T>(int schoolId, int loggedInUserId, string schoolYearLabel, int levelNum) where T : AthleticSport
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Sport_ListOffered");

            // Initialize the provider.
            var provider = (nDalInterfaces.IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);

            // Get all Sports for current school
            var res = provider.OfferedSportsGet(loggedInUserId, schoolYearLabel, levelNum);
            // The provider decides which sports count as offered from the user, school year label
            // and level number; no further filtering is done here.
            var rtnsportList = cCBO.FillList<T>(res);
            foreach (var i in rtnsportList)
            {
                i.school_id = schoolId; // set school id
            }

            return rtnsportList;
        }

        #region public

        /// <summary>
        /// Get list of sports that have public schedules.
        /// </summary>
        public static List<T> Sport_PublicList<T>(int schoolId, int loggedInUserId) where T : AthleticSport
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Sport_PublicList");

            // Initialize the provider.
            var provider = (nDalInterfaces.IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);

            // Get all Sports for current school
            var res = provider.SportsPublicGet();
            // Only the provider's public query decides which sports appear; this method just fills
            // the list and sets the school id.
            var rtnsportList = cCBO.FillList<T>(res);
            foreach (var i in rtnsportList)
            {
                i.school_id = schoolId; // set school id
            }

            return rtnsportList;
        }

        #endregion public

    }
}
