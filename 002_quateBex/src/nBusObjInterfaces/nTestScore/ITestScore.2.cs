using System.Collections.Generic;
using System;
namespace quateBex.nBusObjInterfaces.nTestScore
{
	/// <summary>
	///	Represents a a TestScore rocord with nested group of subtest records
	/// </summary>
	public interface ITestScore: IBaseObj
	{
		/// <summary>
		/// TestScore Reord Unique key Id
		/// </summary>
		int TestScoreId { get; set; }
		/// <summary>
		/// Test being scored from TestScore list of teststype
		/// </summary>
		int TestId { get; set; }
		/// <summary>
		/// TestDate when this student took the test
		/// </summary>
		DateTime TestDate { get; set; }
		/// <summary>
		/// Description of TestType to record 
		/// </summary>
		string TestType { get; set; }
		/// <summary>
		/// Total score the student got for the test
		/// </summary>
		int? OverallScore { get; set; }
		/// <summary>
		/// Description for a sub Test
		/// </summary>
		string SubTestType { get; set; }
		int? Score { get; set; }
		int UserId { get; set; }
		string Comment { get; set; }
		/// <summary>
		/// original name of the result file only
		/// </summary>
		string AttachmentFile { get; set; }
		/// <summary>
		/// XML string to represent a list of SubTestItem. 
		/// The XML is used as a transport mechanism to move the data between real Test Score and temp table for processing new and deleted child records 
		/// </summary>
		string subTestXML { get; set; }
		/// <summary>
		/// Business object of List of SubTestItem. The object is used to load data from real database to the business object for user interface to display and in the mean time to save new and deleted child records
		/// </summary>
		List<SubTestItem> SubTest { get; set; }
	}
}
