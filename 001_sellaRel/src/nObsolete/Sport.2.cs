/*
 * Loads sport and team lists through the per-school database provider and maps the rows onto Sport
 * and Team objects. Every list method logs a view action with cLogger and gets an IDataReader from
 * DbProviderFactory.GetDbProvider(schoolId). It then fills a typed list with cCBO.FillList and
 * sets school_id on each item. The methods are generic in T, so a caller can fill a subclass of
 * Sport or Team. Sport_List_BySeason filters in memory after loading all sports, and
 * Team_PublicList builds an XML list of sport ids for its query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using cXBO;
using cCBO = quateBex.cCBO;

namespace sellaRel.nObsolete
{
    [Serializable]
    [DataContract()]
    public class Sport : BaseObj, quateBex.nBusObjInterfaces.nAthletics.ISport
    {
        #region methods and static methods

        /// <summary>
        /// Backed by BaseObj.internal_id, so it reads 0 when no id is stored. Under DataContract
        /// serialization the members appear as SportId, Name, SeasonId, Season and Level;
        /// sort_order has no DataMember, so it is left out.
        /// </summary>
        [DataMemberAttribute(Name = "SportId")]
        [DALColumn("sport_id", DALColumn.Primary.Yes)]
        [DALColumn("department_id")]
        [DALColumn("category_id")]
        public int sport_id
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

        string _sport_description;

        [DataMemberAttribute(Name = "Name")]
        [DALColumn("category")]
        [DALColumn("short_description")]
        public string sport_description
        {
            get { return _sport_description; }
            set { _sport_description = value; }
        }
        
        int _season_id;

        [DataMemberAttribute(Name = "SeasonId")]
        public int season_id
        {
            get { return _season_id; }
            set { _season_id = value; }
        }

        string _season_description;

        [DataMemberAttribute(Name = "Season")]
        [DALColumn("duration")]
        [DALColumn("season_description")]
        public string season_description
        {
            get { return _season_description; }
            set { _season_description = value; }
        }

        string _level_description;

        [DataMemberAttribute(Name = "Level")]
        [DALColumn("level")]
        [DALColumn("level_description")]
        public string level_description
        {
            get { return _level_description; }
            set { _level_description = value; }
        }

        int _sort_order;

        [WebApiNotExposed]
        [DALColumn("sort_order")]
        [DALColumn("duration_sort")]
        public int sort_order
        {
            get { return _sort_order; }
            set { _sort_order = value; }
        }

        public static List<T> Sport_List_BySeason<T>(int schoolId, int loggedInUserId, int seasonId) where T : Sport
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "Sport_List_BySeason", clEnum.cEnum.ActionType.ViewAction);

            // Loads every sport and keeps those whose season_id equals seasonId, in the provider's
            // order; e.g. seasonId 2 keeps only season 2 sports. Both this method and Sport_List
            // log a view action, so one call writes two log entries.
            List<T> sportList = Sport_List<T>(schoolId, loggedInUserId);
            List<T> orderedList = new List<T>();
            foreach (var sport in sportList)
            {
                if (sport.season_id == seasonId)
                {
                    orderedList.Add(sport);
                }
            }
            return orderedList;

        }


        public static List<T> Sport_List<T>(int schoolId, int loggedInUserId) where T : Sport
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "Sport_List", clEnum.cEnum.ActionType.ViewAction);

            // No user id or filter is passed to SportsGet; schoolId only selects the provider.
            IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).SportsGet();
            cList<T> fList = cCBO.FillList<T>(dataReader);

            // school_id is set on every item after filling, as in the other list methods.
            foreach (T f in fList)
                f.school_id = schoolId;

            return fList;

        }

        public static List<T> SportListOffered<T>(int schoolId, int loggedInUserId, string schoolYearLabel, int levelNum) where T : Sport
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "Sport_ListOffered",
                clEnum.cEnum.ActionType.ViewAction);

            // schoolYearLabel and levelNum are passed unchanged to OfferedSportsGet.
            IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).OfferedSportsGet(loggedInUserId, schoolYearLabel, levelNum);
            cList<T> fList = cCBO.FillList<T>(dataReader);

            foreach (T f in fList)
                f.school_id = schoolId;

            return fList;
        }

        public static List<T> Sport_PublicList<T>(int schoolId, int loggedInUserId) where T : Sport
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "Sport_PublicList", clEnum.cEnum.ActionType.ViewAction);

            IDataReader dataReader = DbProviderFactory.GetDbProvider(schoolId).SportsPublicGet();
            cList<T> fList = cCBO.FillList<T>(dataReader);

            foreach (T f in fList)
                f.school_id = schoolId;

            return fList;
        }
        #endregion
    }

    [Serializable]
    [DataContract()]
    public class Team : BaseObj
    {
        /// <summary>
        /// team_id is backed by internal_id and reads 0 when unset. DataMemberAttribute has no Name
        /// here, so the members serialize under their property names.
        /// </summary>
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
        #region methods and static methods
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
            // schoolYearLabel is passed unchanged to TeamsGet.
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
            // Sport ids are sent as XML: [3, 7] becomes "<d><s>3</s><s>7</s></d>", and an empty
            // list gives "<d></d>".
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

        #endregion
    }

}
