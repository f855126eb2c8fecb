/*
 * Describes a payment gateway by identifier and name, each mapped to a database column through
 * DALColumn and exposed as a data member under an empty contract namespace.
 */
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

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class PaymentGateway : BaseObj, IPaymentGateway
    {
        private int? _gatewayId;
        private string _name;

        /// <summary>
        /// Nullable, so an object without a gateway identifier can leave it unset instead of
        /// holding zero.
        /// </summary>
        [DataMember]
        [DALColumn("gateway_id")]
        public int? GatewayId
        {
            get { return this._gatewayId; }
            set { this._gatewayId = value; }
        }

        [DataMember]
        [DALColumn("gateway_name")]
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }
    }
}
