/*
 * Maps report rows by the DALColumn names and fetches them per user with ReportUserGet. The id and
 * name properties carry the same columns as ReportId and ReportName.
 */
#pragma warning disable 1591

using quateBex;
using System.Collections.Generic;
namespace sellaRel.nReport
{

	/// <example>
	/// var model = Report.ReportUserGet(...);
	/// </example>
	public class Report : BaseObj
	{

		/// <summary><c>report_id</c></summary>
			[DALColumn("report_id")]
		public int id { get; set; }

		/// <summary><c>report_name</c></summary>
			[DALColumn("report_name")]
		public string name { get; set; }

		/// <summary><c>report_id</c></summary>
			[DALColumn("report_id")]
		public int ReportId { get; set; }

		/// <summary><c>report_name</c></summary>
			[DALColumn("report_name")]
		public string ReportName { get; set; }

		/// <summary><c>report_type</c></summary>
			[DALColumn("report_type")]
		public int ReportType { get; set; }

		/// <summary><c>custom</c></summary>
			[DALColumn("custom")]
		public int Custom { get; set; }

		#region Named Procs
		/// <summary><code>ReportUserGet</code></summary>
		public static List<Report> ReportUserGet(int schoolId,int userId,int? reportType)
		{
			var provider = (quateBex.nDalInterfaces.IDbDataProviderForReport)DbProviderFactory.GetDbProvider(schoolId);
			// schoolId both selects the provider and is sent to the query itself, and a null
			// reportType is passed on as null.
			var reader = provider.ReportUserGet(schoolId,userId,reportType);
			// The reader is turned into Report objects and cast to List<Report>.
			return (List<Report>)cCBO.FillList<Report>(reader);
		}
		#endregion
	}
}
#pragma warning restore 1591
