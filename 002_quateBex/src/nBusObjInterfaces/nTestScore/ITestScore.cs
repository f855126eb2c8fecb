/*
 * One test result for a user: date, type, optional overall and subtest scores, a comment and an
 * attachment file.
 */
using System.Collections.Generic;
using System;

namespace quateBex.nBusObjInterfaces.nTestScore {
	public interface ITestScore : IBaseObj {
		int TestScoreId { get; set; }
		int TestId { get; set; }
		DateTime TestDate { get; set; }
		string TestType { get; set; }
		int? OverallScore { get; set; }
		string SubTestType { get; set; }
		int? Score { get; set; }
		int UserId { get; set; }
		string Comment { get; set; }
		string AttachmentFile { get; set; }
		/// <summary>
		/// Subtests appear twice: as an XML string and as a SubTestItem list.
		/// </summary>
		string subTestXML { get; set; }
		List<SubTestItem> SubTest { get; set; }
	}
}
