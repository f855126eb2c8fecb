/*
 * Holds login and account-activity records for a school, one per action. They are fetched through
 * the security provider with filters for user, view type, date range, result count and sort order.
 * Every field, including the date and the user id, comes back as a string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nSecurity
{
	[DataContract]
	public class LoginHistory : BaseObj
	{
		[DataMember]
		[DALColumn("action_type")]
		public string Type { get; set; }
		[DALColumn("action_date")]
		[DataMember]
		public string Date { get; set; }
		[DataMember]
		[DALColumn("action_data")]
		public string Action { get; set; }
		[DALColumn("action_user_id")]
		[DataMember]
		public string ActionUserId { get; set; }
		[DataMember]
		[DALColumn("action_user_name")]
		public string ActionUsername { get; set; }
		[DataMember]
		[DALColumn("client_ip_address")]
		public string IpAddress { get; set; }

		public static List<LoginHistory> LoginHistoryGet ( int schoolId, int userId, int viewType
			, string startDate, string endDate, int? resultCount, int sortBy, bool sortAsc )
		{
			// Both dates are parsed with Convert.ToDateTime in the current culture. A string that
			// does not parse throws FormatException, and a null string becomes DateTime.MinValue.
			List<LoginHistory> returnValue = cCBO.FillList<LoginHistory>(((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider (schoolId))
				.LoginHistoryGet(userId, viewType, Convert.ToDateTime(startDate), Convert.ToDateTime(endDate), resultCount, sortBy, sortAsc));
			
			return returnValue;
		}
	}
}
