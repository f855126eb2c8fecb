/*
 * Read-only record of checklist status entries for a prospect, with a single static loader.
 * ProspectStatusHistoryGet asks the school's admissions data provider for rows by user and
 * optional prospect instance, and fills a list of these objects from them.
 */
using System;
using System.Collections.Generic;
using quateBex.nBusObjInterfaces.nAdmissions;
using sellaRel.nBlExceptions;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nAdmissions
{
    public class ProspectStatusHistory : BaseObj,IProspectStatusHistory
    {
        #region private properties

        /// <summary>
        /// ProspectInstanceId, ChecklistId and Type are non-nullable ints, so a new object starts
        /// with 0 in each. Only StatusTypeId and StatusDate can hold null.
        /// </summary>
        private int _ProspectInstanceId;
        private int _ChecklistId;
        private int? _StatusTypeId;
        private DateTime? _StatusDate;
        private int _Type;
        private string _StatusDesc;
        
        #endregion private properties

        #region public properties

        [DataMember, DALColumn("prospect_instance_id")]
        public int ProspectInstanceId
        {
            get { return _ProspectInstanceId; }
            set { _ProspectInstanceId = value; }
        }

        [DataMember, DALColumn("checklist_id")]
        public int ChecklistId
        {
            get { return _ChecklistId; }
            set { _ChecklistId = value; }
        }

        [DataMember, DALColumn("status_type_id")]
        public int? StatusTypeId
        {
            get { return _StatusTypeId; }
            set { _StatusTypeId = value; }
        }

        [DataMember, DALColumn("status_date")]
        public DateTime? StatusDate
        {
            get { return _StatusDate; }
            set { _StatusDate = value; }
        }

        [DataMember, DALColumn("type")]
        public int Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        [DataMember, DALColumn("status")]
        public string StatusDesc
        {
            get { return _StatusDesc; }
            set { _StatusDesc = value; }
        }
      
        #endregion public properties

        /// <summary>
        /// The provider is picked by schoolId. UserId and the possibly null ProspectInstanceId are
        /// passed through unchanged, and loggedInUserId is not used in the query. The filled list
        /// is returned as it is.
        /// </summary>
        public static List<ProspectStatusHistory> ProspectStatusHistoryGet(
            int schoolId,
            int loggedInUserId,
            int UserId,
            int? ProspectInstanceId
            )
        {
            List<ProspectStatusHistory> records = cCBO.FillList<ProspectStatusHistory>(
                ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectStatusHistoryGet(
                UserId,
                ProspectInstanceId
                ));
            return records;
        }
    }
}
