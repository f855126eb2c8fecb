/*
 * Represents an athletic season as a Term, mapping the columns dd_id, dd_description and cur onto
 * its properties through DALColumn attributes. SportSeasonsGet logs the call, reads every season
 * from the school's athletics provider and fills a list from the reader. SportSeasonGetFull loads
 * the terms for a school year through the inherited TermsGet. It then keeps only athletic-event
 * terms that have a positive DurationId.
 */
using System.Collections.Generic;
using System.Data;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel;
using sellaRel.nSchoolInfo;
using sellaRel.nTools;
using sellaRel.nBlExceptions;
using sellaRel.nUserManagement;
using clEnum;
using clEnum.cEnum;

namespace sellaRel.nObsolete
{
	public class SportSeason : Term
	{
		private bool _current_indicator;

		[DALColumn( "dd_id" )]
		public int season_id
		{
			// A missing internal id reads as 0 rather than throwing.
			get { return ( this.internal_id.HasValue ? this.internal_id.Value : 0 ); }
			set { this.internal_id = value; }
		}

		[DALColumn( "dd_description" )]
		public string season_description
		{
			get { return this.TermDescription; }
			set { this.TermDescription = value; }
		}

		[DALColumn( "cur" )]
		public bool current_indicator
		{
			get { return _current_indicator; }
			set { _current_indicator = value; }
		}

		public static System.Collections.Generic.List<SportSeason> SportSeasonsGet( int schoolId, int loggedInUserId )
		{
			// logging
			cLogger.LogBLAction( schoolId, loggedInUserId, "SportSeasonsGet", ActionType.GetData );

			// The cast throws InvalidCastException if the school's provider does not implement
			// IDbDataProviderForAthletics.
			IDbDataProviderForAthletics provider = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider( schoolId );
			IDataReader reader = provider.SportSeasonsGet();
			return cCBO.FillList<SportSeason>( reader );
		}

		public static List<SportSeason> SportSeasonGetFull( int schoolId, int loggedInUserId, string schoolYearLabel )
		{
			cLogger.LogBLAction( schoolId, loggedInUserId, "SportSeasonGetFull", ActionType.GetData );
			List<SportSeason> terms = SportSeason.TermsGet<SportSeason>( schoolId, loggedInUserId, schoolYearLabel );
			List<SportSeason> seasons = new List<SportSeason>();
			// A term is kept only when both tests pass. For example, an athletic event with
			// DurationId 0 is dropped.
			foreach ( SportSeason season in terms )
			{
				// use season.DurationId > 0 to get the entries that are actually linked to a season.
				if ( season.OfferingType == OfferingTypeEnum.AthleticEvent && season.DurationId > 0 )
				{
					seasons.Add( season );
				}
			}
			return seasons;
		}
	}
}
