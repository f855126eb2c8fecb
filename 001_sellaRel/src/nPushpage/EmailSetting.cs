/*
 * Holds a school's email sending settings: the SendAsHTML flag read from pu_multipart_ind, plus
 * alternative text, link and link text. EmailSettingsGet loads one object through the school's
 * provider. EmailSettingsUpdate hands this same object back to the provider, so whatever the
 * properties hold at call time is what gets sent.
 */
using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nPushpage;
using quateBex.nDalInterfaces;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nPushpage
{
	[DataContract()]
	public class EmailSetting : BaseObj, IEmailSetting
	{
		#region "Properties"
		private bool _SendAsHTML;
		private string _AlternativeText;
		private string _AlternativeLink;
		private string _SendAsLinkText;

		[DALColumn("pu_multipart_ind")]
		[DataMember()]
		public bool SendAsHTML {
			get { return _SendAsHTML; }
			set { _SendAsHTML = value; }
		}

		[DALColumn("pu_alt_text")]
		[DataMember()]
		public string AlternativeText {
			get { return _AlternativeText; }
			set { _AlternativeText = value; }
		}

		[DALColumn("pu_alt_link")]
		[DataMember()]
		public string AlternativeLink {
			get { return _AlternativeLink; }
			set { _AlternativeLink = value; }
		}

		[DALColumn("pu_alt_link_text")]
		[DataMember()]
		public string SendAsLinkText {
			get { return _SendAsLinkText; }
			set { _SendAsLinkText = value; }
		}
		#endregion

		#region "DB Calls"
		public static EmailSetting EmailSettingsGet(int schoolId, int loggedInUserId)
		{
			IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).EmailSettingsGet();
			return cCBO.FillType<EmailSetting>(dr);
		}

		#endregion

		/// <summary>
		/// Set the properties before calling, because the provider receives this instance together
		/// with the logged-in user ID.
		/// </summary>
		public void EmailSettingsUpdate(int schoolID, int loggedInuserID)
		{
			DbProviderFactory.GetDbProvider(schoolID).EmailSettingsUpdate(loggedInuserID, this);
		}
	}
}
