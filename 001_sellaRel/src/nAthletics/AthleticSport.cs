#region CHANGE LOG
// 09/27/07 VRK Created
// 10/26/09 VK  Changed the SchoolYear Value to Label
// 02/01/10 CC SY Updated
#endregion

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using System.Data;
using quateBex.nDalInterfaces;
using sellaRel;
using sellaRel.nBlExceptions;
using NLog;
using sellaRel.nSchoolInfo;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// Unlike the section classes, none of the setters here call MakeDirty, so changing a property
    /// does not flag the object as changed.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class AthleticSport : BaseObj
    {
        #region Properties
        [DataMember]
        [DALColumn("sport_id", DALColumn.Primary.Yes)]
        [DALColumn("category_id")]
        [DALColumn("department_id")]
        public int Id
        {
            get
            {
                // Returns 0 when the inherited internal_id is null, so an unset key and a key set
                // to 0 read the same.
                return (internal_id != null ? internal_id.Value : 0);
            }
            set { internal_id = value; }
        }

        private string _name;
        [DataMember]
        [DALColumn("sport_name")]
        [DALColumn("category")]
        [DALColumn("short_description")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Sport_List filters on AthleticSeason.Id, so this must be filled for every sport whenever
        /// a season is requested.
        /// </summary>
        private AthleticSeason _athleticSeason;
        [DataMember]
        [DALSubInfo(typeof(AthleticSeason))]
        public AthleticSeason AthleticSeason
        {
            get { return _athleticSeason; }
            set { _athleticSeason = value; }
        }

        private SchoolLevel _schoolLevel;
        [DataMember]
        [DALSubInfo(typeof(SchoolLevel))]
        public SchoolLevel SchoolLevel
        {
            get { return _schoolLevel; }
            set { _schoolLevel = value; }
        }

        /// <summary>
        /// Not a DataMember and hidden from the web API, so the sort order is not serialized with
        /// the sport.
        /// </summary>
        private int _sortOrder;
        /// <summary>
        /// 03/27/10 DJL Added to support reordering.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("sort_order")]
        [DALColumn("duration_sort")]
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Gets all sports in the AthleticSport order by SortOrder.
        /// </summary>
        /// <var name="schoolId">School Id</var>
        /// <var name="loggedInUserId">Logged-In User Id</var>
        /// <var name="seasonId">Season Id</var>        
        ///<returns>a list of sports</returns>
        /// <exception cref="arg:BBBLDataException"></exception>
        /// <notes></notes>
        public static List<T> Sport_List<T>(int schoolId, int loggedInUserId, int seasonId) where T : AthleticSport
        {
            //Get the appropriate DbProvider instance using the school ID and used that reference to execute the call.
            IDbDataProviderForAthletics dp = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);

            // Loads every sport; season filtering happens afterwards in memory, not in the query.
            var rdr = dp.SportsGet();

            var sports = cCBO.FillList<T>(rdr);

            foreach (var sport in sports)
                sport.school_id = schoolId;

			//04/06/10 VRK AT-5147 Start
			if (seasonId > 0)
			{
				// A positive seasonId keeps only sports whose season matches, in their loaded
				// order. For seasonId 2 and sports in seasons 1, 2 and 2, the last two are
				// returned; a seasonId of zero or less returns the full list.
				var season_sports = new List<T>();
				foreach (var sport in sports)
				{
					if (sport.AthleticSeason.Id == seasonId)
						season_sports.Add(sport);
				}
				return season_sports;
			}
			
			//04/06/10 VRK AT-5147 End
            return sports;
        }

	    /// <notes>
	    /// This returns a list of sports that have at least one active schedule for the logged-in user.
	    /// </notes>
        public static List<T> SportListOffered<T>(int schoolId, int loggedInUserId, string schoolYearLabel, int levelNum) where T : AthleticSport
        {
            var dp = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);
            // Returns the sports offered for the user, school year label and level, each stamped
            // with the school id so it can be saved later.
            var rdr = dp.OfferedSportsGet(loggedInUserId, schoolYearLabel, levelNum);
            var sports = cCBO.FillList<T>(rdr);

            foreach (var sport in sports)
                    sport.school_id = schoolId;

            return sports;
        }


        public static List<T> Sport_PublicList<T>(int schoolId, int loggedInUserId) where T : AthleticSport
        {
            IDataReader rdr;

            //Get the appropriate DbProvider instance using the school ID and used that reference to execute the call.
            IDbDataProviderForAthletics dp = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);

            // Same mapping and school stamping as Sport_List, but the rows come from
            // SportsPublicGet and no season filter is applied.
            rdr = dp.SportsPublicGet();

            var sports = cCBO.FillList<T>(rdr);

            foreach (var sport in sports)
                sport.school_id = schoolId;

            return sports;
        }

        #endregion
    }
}
