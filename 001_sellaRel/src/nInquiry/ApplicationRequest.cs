/*
 * Application request deleted through the school's database provider; DeleteObject passes the
 * whole object and returns ApplicationRequestId.
 */
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nInquiry;

namespace sellaRel.nInquiry
{
    [DataContract(Namespace = "")]
    public class ApplicationRequest : BaseObj, IApplicationRequest
    {
        [DataMember]
        public int ApplicationRequestId { get; set; }

        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).ApplicationRequestDelete(this);
            return ApplicationRequestId;
        }

    }
}
