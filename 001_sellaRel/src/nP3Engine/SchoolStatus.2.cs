#region

using System;
using quateBex;
using clEnum.cEnum;

#endregion

namespace sellaRel.nP3Engine
{
    /// <summary>
    /// Provides methods to retrieve and save the status of a school's website.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "")]
    public class SchoolStatus : BaseObj, quateBex.nBusObjInterfaces.nP3Engine.ISchoolStatus
    {
        [System.Runtime.Serialization.DataMember(Name = "Id")]
        [DALColumn("id")]
        [WebApiNotExposed]
        [DBNotExposed]
        public override Int32? school_id
        {
            get
            {
                return base.school_id;
            }
            set
            {
                base.school_id = value;
            }
        }


        [DALColumn("podium_frontend_status")]
        [System.Runtime.Serialization.DataMember]
        public PodiumFrontEndStatuses PodiumFrontEndStatus { get; set; }

        /// <summary>
        /// Get the status of the Podium Education website
        /// </summary>
        /// <param name="schoolId">ID of the school to use to instanciate the proper database communication class</param>
        /// <returns>SchoolStatus instance</returns>
        public static SchoolStatus SchoolStatusGet(Int32 schoolId)
        {
            SchoolStatus schoolStatus = cCBO.FillType<SchoolStatus>(DbProviderFactory.GetDbProvider(schoolId).SchoolStatusGet());
            return schoolStatus;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SchoolStatus.UpdateObject", ActionType.Upd);
            DbProviderFactory.GetDbProvider(school_id.Value).SchoolStatusSave(this);
            return 1;
        }
    }
}
