/*
 * Reads sport seasons as Term objects. season_id and season_description read and write the
 * inherited internal_id and TermDescription, so they change the base Term's own state.
 * SportSeasonsGet fills a list straight from the school's athletics data provider.
 * SportSeasonGetFull narrows the school year's terms to athletics seasons.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nSchoolInfo;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nObsolete
{
    [DataContract]
    public class SportSeason : Term
    {
        private bool _current_indicator;

        #region -- Public properties --

        [DataMember]
		[DALColumn("dd_id")]
        public int season_id
        {
            // A null internal_id reads as 0, so a season with no id yet reports season_id 0.
            get { return internal_id ?? 0; }
            set { internal_id = value; }
        }

        [DALColumn("dd_description")]
        [DataMember]
        public string season_description
        {
            get { return TermDescription; }
            set { TermDescription = value; }
        }

        [DALColumn("cur")]
        [DataMember]
        public bool current_indicator
        {
            get { return _current_indicator; }
            set { _current_indicator = value; }
        }

        #endregion

        #region GetSportSeasons
        public static List<SportSeason> SportSeasonsGet(int schoolId, int loggedInUserId)
        {
			// The school's provider is cast to IDbDataProviderForAthletics, and the language
			// throws an InvalidCastException if it does not implement that interface.
			return cCBO.FillList<SportSeason>(((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).SportSeasonsGet());
        }
        #endregion

		#region  GET Sport Seasons Full
		public static List<SportSeason> SportSeasonGetFull(int schoolId, int loggedInUserId, string schoolYearLabel)
        {
	        var terms = Term.TermsGet<SportSeason>(schoolId,loggedInUserId,schoolYearLabel);
			var result = new List<SportSeason>();
			foreach (SportSeason term in terms)
			{
				// A term is kept only if it is an athletics offering and its DurationId is above
				// zero, so a term with DurationId 0 or below is dropped.
				if (term.OfferingType == cEnum.OfferingTypeEnum.Athletics && term.DurationId >0)
				{
					result.Add(term);
				}
			}
			return result;
        }

        #endregion
	}
}
