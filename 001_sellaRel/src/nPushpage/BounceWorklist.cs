/*
 * Carries rows for bounced-email worklists, with static calls that read and update them. Most
 * calls pick the provider by school ID; the blacklist calls and one log overload pick it by a
 * database location string. One class serves several queries, because some properties accept two
 * column names. UpdateBounceBlackListStatus is the only instance method and needs BounceId and the
 * inherited school_id set first. Both InsertToBBCSLog overloads write a request and response pair
 * and return the provider's integer result.
 */
using quateBex;
using clEnum;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nPushpage
{
	[DataContract()]
	public class BounceWorklist : BaseObj
	{
		#region "properties"
		private int _UserID;
		private string _UserName;
		private string _Email;
		private string _EmailBad;
		private bool _IsBad;
		private bool _IsCC;
		private int _BounceNumber;
		private string _Subject;
		private DateTime _SendDate;
		private DateTime _SendTime;
		private string _BounceType;
		private string _BounceDescription;
		private string _MessageType;
		private int _BounceId;
		private bool _IsUserEmail;

		/// <summary>
		/// The two DALColumn tags let this property fill from either user_id or id. Email,
		/// BounceNumber and SendDate pair names the same way, so result sets that name these
		/// columns differently still fill the same object.
		/// </summary>
		[DALColumn("user_id")]
		[DALColumn("id")]
		[DataMember()]
		public int UserID {
			get { return _UserID; }
			set { _UserID = value; }
		}

		[DALColumn("username")]
		[DataMember()]
		public string UserName {
			get { return _UserName; }
			set { _UserName = value; }
		}

		[DALColumn("email_address")]
		[DALColumn("email")]
		[DataMember()]
		public string Email {
			get { return _Email; }
			set { _Email = value; }
		}

		[DALColumn("email_bad")]
		[DataMember()]
		public string EmailBad {
			get { return _EmailBad; }
			set { _EmailBad = value; }
		}

		[DALColumn("is_bad")]
		[DataMember()]
		public bool IsBad {
			get { return _IsBad; }
			set { _IsBad = value; }
		}

		[DALColumn("cc_ind")]
		[DataMember()]
		public bool IsCC {
			get { return _IsCC; }
			set { _IsCC = value; }
		}

		[DALColumn("total_count")]
		[DALColumn("num")]
		[DataMember()]
		public int BounceNumber {
			get { return _BounceNumber; }
			set { _BounceNumber = value; }
		}

		[DALColumn("subject")]
		[DataMember()]
		public string Subject {
			get { return _Subject; }
			set { _Subject = value; }
		}

		[DALColumn("bounce_date")]
		[DALColumn("send_date")]
		[DataMember()]
		public DateTime SendDate {
			get { return _SendDate; }
			set { _SendDate = value; }
		}

		/// <summary>
		/// SendTime is a separate DateTime from SendDate, read from its own column.
		/// </summary>
		[DALColumn("send_time")]
		[DataMember()]
		public DateTime SendTime {
			get { return _SendTime; }
			set { _SendTime = value; }
		}

		[DALColumn("bounce_type")]
		[DataMember()]
		public string BounceType {
			get { return _BounceType; }
			set { _BounceType = value; }
		}

		[DALColumn("bounce_description")]
		[DataMember()]
		public string BounceDescription {
			get { return _BounceDescription; }
			set { _BounceDescription = value; }
		}

		[DALColumn("message_type")]
		[DataMember()]
		public string MessageType {
			get { return _MessageType; }
			set { _MessageType = value; }
		}

		[DALColumn("bounce_id")]
		[DataMember()]
		public int BounceId {
			get { return _BounceId; }
			set { _BounceId = value; }
		}

		[DALColumn("is_email_address")]
		[DataMember()]
		public bool IsUserEmail {
			get { return _IsUserEmail; }
			set { _IsUserEmail = value; }
		}
		#endregion

		#region "methods"
		public static List<BounceWorklist> BounceWorkListGet(int schoolId, int loggedInUserID, string lastName, int badType, int bounceType, int bounceValue, int jobID)
		{
			IDataReader drRecords = DbProviderFactory.GetDbProvider(schoolId).BounceWorklistGet(lastName, badType, bounceType, bounceValue, jobID);

			return cCBO.FillList<BounceWorklist>(drRecords);
		}

		/// <summary>
		/// Returns only the first table of the provider's DataSet; if that DataSet has no tables,
		/// Tables[0] throws IndexOutOfRangeException.
		/// </summary>
		public static DataTable BounceDescriptionsGet(int schoolId, int loggedInUserID, int UserID)
		{
			DataSet dsDescription = DbProviderFactory.GetDbProvider(schoolId).BounceDescriptionsGet(UserID);

			return dsDescription.Tables[0];
		}

		/// <summary>
		/// Unlike CombinedWorklistUpdate, this call passes the logged-in user ID to the provider
		/// along with userXML.
		/// </summary>
		public static void BounceWorklistUpdate(int schoolID, int loggedInuserID, string userXML)
		{
			DbProviderFactory.GetDbProvider(schoolID).BounceWorklistUpdate(loggedInuserID, userXML);
		}

		public static string MailboxNameGet(int schoolID)
		{
			return DbProviderFactory.GetDbProvider(schoolID).SchoolMailboxGet();
		}

		public static List<BounceWorklist> CombinedBouncesGet(int schoolId, string lastName, int communicationType, int bounceType, int emailType, int bounceCount)
		{
			IDataReader drRecords = DbProviderFactory.GetDbProvider(schoolId).CombinedBouncesGet(lastName, communicationType, bounceType, emailType, bounceCount);
			return cCBO.FillList<BounceWorklist>(drRecords);
		}

		public static List<BounceWorklist> BounceDetailsGet(int schoolId, int userId, int communicationType, int bounceType, string email)
		{
			IDataReader drRecords = DbProviderFactory.GetDbProvider(schoolId).BounceDetailsGet(userId, communicationType, bounceType, email);
			return cCBO.FillList<BounceWorklist>(drRecords);
		}

		/// <summary>
		/// Each new value has its own flag: editEmail goes with email, editCCEmail with ccEmail,
		/// toggleEmailBad with emailBad and toggleCCEmailBad with ccEmailBad. All of them go
		/// straight to the provider.
		/// </summary>
		public static void CombinedWorklistUpdate(int schoolID, int loggedInuserID, int userId, string email, bool editEmail, string ccEmail, bool editCCEmail, bool toggleEmailBad, bool emailBad, bool toggleCCEmailBad, bool ccEmailBad)
		{
			DbProviderFactory.GetDbProvider(schoolID).CombinedWorklistUpdate(userId, email, editEmail, ccEmail, editCCEmail, toggleEmailBad, emailBad, toggleCCEmailBad, ccEmailBad);
		}

		/// <summary>
		/// Takes a database location string instead of a school ID, as do
		/// UpdateBounceBlackListStatus and the first InsertToBBCSLog overload.
		/// </summary>
		public static List<BounceWorklist> GetBounceListByBlacklistStatus(string databaseLocation, int blacklistStatus)
		{
			IDataReader drRecords = DbProviderFactory.GetDbProvider(databaseLocation).GetBounceListByBlacklistStatus(blacklistStatus);
			return cCBO.FillList<BounceWorklist>(drRecords);
		}

		/// <summary>
		/// Reads school_id.Value, which throws InvalidOperationException when school_id has no
		/// value, so set it and BounceId before calling.
		/// </summary>
		public void UpdateBounceBlackListStatus(string databaseLocation, int blackListStatusId)
		{
			DbProviderFactory.GetDbProvider(databaseLocation).UpdateBounceBlackListStatus(school_id.Value, BounceId, blackListStatusId);
		}

		/// <summary>
		/// Picks the provider by databaseLocation and passes schoolID through unchanged, including
		/// null.
		/// </summary>
		public static int InsertToBBCSLog(string databaseLocation, int? schoolID, cEnum.CSLogType cs_log_type_id, string api_request, string api_response)
		{
			int value = DbProviderFactory.GetDbProvider(databaseLocation).InsertToJALREZOLog(schoolID, cs_log_type_id, api_request, api_response);
			return value;
		}

		/// <summary>
		/// Picks the provider by schoolID but passes null as the school ID to log, so the two
		/// overloads differ in where the ID goes.
		/// </summary>
		public static int InsertToBBCSLog(int schoolID, cEnum.CSLogType cs_log_type_id, string api_request, string api_response)
		{
			int value = DbProviderFactory.GetDbProvider(schoolID).InsertToJALREZOLog(null, cs_log_type_id, api_request, api_response);
			return value;
		}

		#endregion
	}
}
