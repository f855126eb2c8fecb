/*
 * Reads and saves one school's front-end status row through the school's database provider, with
 * the school id carried on the BaseObj base class.
 */
using quateBex;
using System.Runtime.Serialization;
using clEnum;
using quateBex.nBusObjInterfaces.nP3Engine;

namespace sellaRel.nP3Engine
{
    [DataContract(Namespace = "")]
    public class SchoolStatus : BaseObj, ISchoolStatus
    {
        /// <summary>
        /// The override only re-attributes the base property: it maps the row's id column and
        /// serialises as Id.
        /// </summary>
        [DBNotExposed]
        [DataMember(Name = "Id")]
        [WebApiNotExposed]
        [DALColumn("id")]
        public override int? school_id { get => base.school_id; set => base.school_id = value;}

        [DataMember]
        [DALColumn("podium_frontend_status")]
        public cEnum.PodiumFrontEndStatuses PodiumFrontEndStatus { get; set; }

        public static SchoolStatus SchoolStatusGet(int schoolId)
        {
            return cCBO.FillType<SchoolStatus>(DbProviderFactory.GetDbProvider(schoolId).SchoolStatusGet());
        }

        /// <summary>
        /// Main data save method
        /// </summary>
        /// <param name="loggedInUserId">int Id of the logged in user</param>
        /// <returns>int for success</returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            // school_id.Value throws InvalidOperationException when no school id is set, so the
            // object must come from SchoolStatusGet or have school_id assigned first. The 1
            // returned does not reflect the provider's outcome.
            DbProviderFactory.GetDbProvider(school_id.Value).SchoolStatusSave(this);
            return 1;
        }

    }
}
