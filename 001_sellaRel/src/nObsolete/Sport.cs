/*
 * Represents a sport with its season, level and sort order, filled from database rows and
 * serialised under its own contract names. Each static list method asks the school's provider for
 * rows and fills the caller's chosen Sport subtype from them with cCBO. It then stamps every item
 * with the school id and disposes the reader once the list is built. Sport_List_BySeason does not
 * query by season; it loads the full list and filters it in memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using sellaRel;
using sellaRel.nObsolete;
using quateBex.nDalInterfaces;
using static sellaRel.cXBO;
using cCBO = sellaRel.cCBO;



namespace sellaRel.nObsolete
{
    [Serializable]
    [DataContract]
    public class Sport:BaseObj,quateBex.nBusObjInterfaces.nAthletics.ISport
    {

        #region "Public Property"
        #region "Properties - Data Field Names"
        #region "Passed in CCBO.Fill List"

        private string _sport_description;
        private int _season_id;
        private string _season_description;
        private string _level_description;
        private int _sort_order;

        /// <summary>
        /// Several column names feed this one id, so result sets that call it sport, category or
        /// department id all fill it. The value lives in internal_id, reads as 0 when unset and is
        /// serialised as SportId.
        /// </summary>
        [DataMember(Name = "SportId")]
        [DALColumn("sport_id", DALColumn.Primary.primary)]
        [DALColumn("category_id")]
        [DALColumn("department_id")]
        public int sport_id
        {
            get
            {
                return internal_id ?? 0;
            }
            set
            {
                internal_id = value;
            }
        }

        /// <summary>
        /// Filled from short_description or category, and serialised as Name.
        /// </summary>
        [DALColumn("short_description")]
        [DALColumn("category")]
        [DataMember(Name = "Name")]
        public string sport_description
        {
            get { return _sport_description; }
            set { _sport_description = value; }
        }

        /// <summary>
        /// Has no column attribute of its own; Sport_List_BySeason compares it with the season the
        /// caller asks for.
        /// </summary>
        [DataMember(Name = "SeasonId")]
        public int season_id
        {
            get { return _season_id; }
            set { _season_id = value; }
        }

        [DALColumn("season_description")]
        [DALColumn("duration")]
        [DataMember(Name = "Season")]
        public string season_description
        {
            get { return _season_description; }
            set { _season_description = value; }
        }

        [DALColumn("level")]
        [DataMember(Name="Level")]
        [DALColumn("level_description")]
        public string level_description
        {
            get { return _level_description; }
            set { _level_description = value; }
        }

        /// <summary>
        /// Filled from duration_sort or sort_order, and kept out of the web API.
        /// </summary>
        [DALColumn("duration_sort")]
        [DALColumn("sort_order")]
        [WebApiNotExposed]
        [DataMember]
        public int sort_order
        {
            get { return _sort_order; }
            set { _sort_order = value; }
        }

        #endregion
        #endregion
        #endregion // #Region "Public Property"

        #region "Public Function"
        #endregion  #Region "Public Function"



        #region "Private Function"
        #endregion //  #Region "Private Function"


        #region  "#Region "CSV""

        #endregion

        #region "Control Abstract Methods"
        #endregion #Region "Control Abstract Methods"


        /// <summary>
        /// Keeps the sports whose season_id equals seasonId, in the order the full list returned
        /// them. A season with no sports yields an empty list, and every call queries the full
        /// sport list again.
        /// </summary>
        public static List<T> Sport_List_BySeason<T>(int schoolId, int loggedInUserId, int seasonId) where T : Sport
        {
            List<T> allSports = Sport_List<T>(schoolId, loggedInUserId);
            List<T> seasonSports = new List<T>();
            foreach (T sport in allSports)
            {
                if(sport.season_id == seasonId)
                {
                    seasonSports.Add(sport);
                }
            }
            return seasonSports;
        }
        /// <summary>
        /// Generic, so callers receive their own Sport subtype; each item gets schoolId before the
        /// list is returned.
        /// </summary>
        public static List<T> Sport_List<T>(int schoolId, int loggedInUserId) where T : Sport
        {
            using (IDataReader DataReader = DbProviderFactory.GetDbProvider(schoolId).SportsGet())
            {
                cList<T> cList= cCBO.FillList<T>(DataReader);
                foreach(T t in cList)
                {
                    t.school_id = schoolId;
                }
                return cList;
            }
        }

        public static List<T> SportListOffered<T>(int schoolId, int loggedInUserId, string schoolYearLabel, int levelNum) where T : Sport
        {
            // Asks the provider for the sports offered under one school-year label and level
            // number, passing the user id along.
            using (IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).OfferedSportsGet
                (loggedInUserId, schoolYearLabel, levelNum))
            {
                cList<T> cList= cCBO.FillList<T>(dataReader);
                foreach (var t in cList)
                {
                    t.school_id = schoolId;
                }

                return cList;
            }

        }

        public static List<T> Sport_PublicList<T>(int schoolId, int loggedInUserId) where T : Sport
        {
            // Works like Sport_List but reads from the provider's public sports query.
            using (var dataReader = DbProviderFactory.GetDbProvider(schoolId).SportsPublicGet())
            {
                cList<T> cList= cCBO.FillList<T>(dataReader);
                foreach (var t in cList)
                {
                    t.school_id = schoolId;
                }
                return cList;
            }
        }

    }


    [Serializable]
    [DataContract()]
    public class Team : BaseObj
    {
        [DataMemberAttribute()]
        [DALColumn("team_id", DALColumn.Primary.Yes)]
        [DALColumn("athletic_team_id")]
        public int team_id
        {
            get
            {
                return (internal_id ?? 0);
            }
            set
            {
                internal_id = value;
            }
        }

        string _team_name;
        [DataMemberAttribute()]
        public string team_name
        {
            get { return _team_name; }
            set { _team_name = value; }
        }

        int _level_id;

        [DataMemberAttribute()]
        [DALColumn("level_id"  , DALColumn.Primary.Yes)]
        [DALColumn("levelofplay_id")]
        public int level_id
        {
            get { return _level_id; }
            set { _level_id = value; }
        }
        int _sport_id;

        [DataMemberAttribute()]
        public int sport_id
        {
            get { return _sport_id; }
            set { _sport_id = value; }
        }




        public static List<T> Team_List<T>(int schoolId, int loggedInUserId, string schoolYearLabel) where T : Team
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Team_List", clEnum.cEnum.ActionType.ViewAction);
            IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).TeamsGet(loggedInUserId, schoolYearLabel);

            cList<T> fList = cCBO.FillList<T>(dataReader);

            foreach (T f in fList)
                f.school_id = schoolId;

            return fList;

        }

        public static List<T> Team_PublicList<T>(int schoolId, int loggedInUserId, List<int> sportList) where T : Team
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Team_PublicList", clEnum.cEnum.ActionType.ViewAction);
            System.Text.StringBuilder sportXml = new System.Text.StringBuilder();
            sportXml.Append("<d>");
            foreach (int s in sportList)
            {
                sportXml.Append("<s>");
                sportXml.Append(s.ToString());
                sportXml.Append("</s>");
            }
            sportXml.Append("</d>");
            IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).TeamsPublicGet(loggedInUserId, sportXml.ToString());
            cList<T> fList = cCBO.FillList<T>(dataReader);

            foreach (T f in fList)
                f.school_id = schoolId;

            return fList;
        }

    }
}
