/*
 * Holds one payment gateway account loaded from a school's database and exposes it through a data
 * contract. GatewayAccountGet picks the provider for the given school, runs the category query and
 * lets cCBO.FillList build the list from the rows, matching columns by the DALColumn names on the
 * properties. The number and password properties carry no DataMember, so data-contract
 * serialization leaves them out even when they are filled from the database.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nDalInterfaces;

namespace sellaRel.nOnlineApplication {
    /// <summary>
    /// Lets the data-contract serializer accept PaymentGateway instances wherever they appear in
    /// this object's graph.
    /// </summary>
    [KnownType(typeof(PaymentGateway))]
	[DataContract(Namespace = "")]
	public class GatewayAccount : BaseObj, IGatewayAccount {
		private int? _accountId;
		private int? _gatewayId;
		private string _accountNumber;
		private string _accountPassword;
		private string _accountName;
		private bool _activeInd;
		private bool _recurrenceActivated;

		/// <summary>
		/// Carries two column names, so the key can be mapped from results that call it either id
		/// or account_id.
		/// </summary>
		[DataMember]
        [DALColumn("id")]
        [DALColumn("account_id")]
        public int? AccountId
		{
			get { return this._accountId; }
			set { this._accountId = value; }
		}

		[DataMember]
        [DALColumn("gateway_id")]
		public int? GatewayId
		{
			get { return this._gatewayId; }
			set { this._gatewayId = value; }
		}

        [DALColumn("account_num")]
		public string AccountNumber
		{
			get { return this._accountNumber; }
			set { this._accountNumber = value; }
		}

        [DALColumn("account_pwd")]
        public string AccountPassword
        {
            get { return this._accountPassword; }
            set { this._accountPassword = value; }
        }

		/// <summary>
		/// Filled from the gateway_description column rather than from a name column.
		/// </summary>
		[DataMember]
        [DALColumn("gateway_description")]
		public string AccountName
		{
			get { return this._accountName; }
			set { this._accountName = value; }
		}

        [DALColumn("active_ind")]  
        [DataMember]
        public bool ActiveInd
        {
            get { return this._activeInd; }
            set { this._activeInd = value; }
        }

		[DataMember]
        [DALColumn("recurrence_activated")]
		public bool RecurrenceActivated
		{
			get { return this._recurrenceActivated; }
			set { this._recurrenceActivated = value; }
		}

		public static List<GatewayAccount> GatewayAccountGet(int schoolId, int loggedInUserId, int categoryId)
		{
			IDbDataProviderForFormsCommerce db = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<GatewayAccount>(db.GatewayAccountGet(categoryId));
        }
    }
}
