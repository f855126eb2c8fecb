/*
 * Maps one broadcast queue row, a single queued send to an address or number, onto a serializable
 * object, and reads and records queue activity through the school's broadcast data provider.
 * BroadcastQueueGet fills a list from the provider. BroadcastQueueSaveHistory hands a loaded entry
 * back to record its history. BroadcastBounceSave records a bounce from plain values without
 * building an object. Every persisted setter calls MakeDirty, and the identity lives in the
 * inherited _internal_id. The create, update and delete overrides only hand back that id.
 */
using sellaRel.nBlExceptions;
using sellaRel.nMessage;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nBroadcast;
using quateBex.nDalInterfaces;
using clEnum.cEnum;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web.UI;
using clEnum;

namespace sellaRel.nBroadcast
{
    /// <summary>
    /// Only members marked DataMember are serialized, and the DALColumn attributes name the result
    /// column each persisted property is paired with.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class BroadcastQueue : BaseObj, IBroadcastQueue
    {
        #region properties
        protected string _body;

        private int _broadCastId;
        [DataMember()]
        [DALColumn("broadcast_queue_id")]
        public int? BroadcastQueueId
        {
            // There is no own backing field here, so BroadcastQueueId and the inherited
            // _internal_id are always the same value.
            get { return _internal_id; }
            set { MakeDirty(); _internal_id = value; }
        }

        [DataMember()]
        [DALColumn("broadcast_id")]
        public int BroadcastId
        {
            get { return _broadCastId; }
            set { MakeDirty(); _broadCastId = value; }
        }

        private int _userId;
        [DataMember()]
        [DALColumn("user_id")]
        public int UserId
        {
            get { return _userId; }
            set { MakeDirty(); _userId = value; }
        }

        private string _userName;
        [DataMember()]
        [DALColumn("user_name")]
        public string UserName
        {
            get { return _userName; }
            set { MakeDirty(); _userName = value; }
        }

        private BroadCastECTypeId _ecType;
        [DataMember()]
        [DALColumn("ec_type_id")]
        public BroadCastECTypeId EcTypeId
        {
            get { return _ecType; }
            set { MakeDirty(); _ecType = value; }
        }

        private Nullable<int> _ecUserId;
        [DataMember()]
        [DALColumn("ec_user_id")]
        public Nullable<int> EcUserId
        {
            get { return _ecUserId; }
            set { MakeDirty(); _ecUserId = value; }
        }

        private string _ecName;
        [DataMember()]
        [DALColumn("ec_name")]
        public string EcName
        {
            get { return _ecName; }
            set { MakeDirty(); _ecName = value; }
        }

        private string _ecRelationship;
        [DataMember()]
        [DALColumn("ec_relationship")]
        public string EcRelationship
        {
            get { return _ecRelationship; }
            set { MakeDirty(); _ecRelationship = value; }
        }

        private BroadcastType _broadCastType;
        [DataMember()]
        [DALColumn("broadcast_type")]
        public BroadcastType BroadCastType
        {
            get { return _broadCastType; }
            set { MakeDirty(); _broadCastType = value; }
        }

        private string _toAddressOrNumber;
        [DataMember()]
        [DALColumn("to_address")]
        public string ToAddressOrNumber
        {
            get { return _toAddressOrNumber; }
            set { MakeDirty(); _toAddressOrNumber = value; }
        }

        private string _toName;
        [DataMember()]
        [DALColumn("to_name")]
        public string ToName
        {
            get { return _toName; }
            set { MakeDirty(); _toName = value; }
        }

        private DateTime _sendDateLocal;
        [DataMember()]
        [DALColumn("send_date_local")]
        public DateTime SendDateLocal
        {
            get { return _sendDateLocal; }
            set { MakeDirty(); _sendDateLocal = value; }
        }

        private DateTime _sendDateServer;
        [DataMember()]
        [DALColumn("send_date_server")]
        public DateTime SendDateServer
        {
            get { return _sendDateServer; }
            set { MakeDirty(); _sendDateServer = value; }
        }

        private DateTime _savedDate;
        [DataMember()]
        [DALColumn("saved_date_server")]
        public DateTime SavedDateServer
        {
            get { return _savedDate; }
            set { MakeDirty(); _savedDate = value; }
        }


        private int _savedBy;
        [DataMember()]
        [DALColumn("saved_by")]
        public int SavedBy
        {
            get { return _savedBy; }
            set { MakeDirty(); _savedBy = value; }
        }

        private BroadcastStatusTypes _qStatus;
        [DataMember()]
        [DALColumn("q_status")]
        public BroadcastStatusTypes QueueStatus
        {
            get { return _qStatus; }
            set { MakeDirty(); _qStatus = value; }
        }

        /// <summary>
        /// These are plain auto-properties with no MakeDirty and no DALColumn, and they are marked
        /// DBNotExposed and WebApiNotExposed. Setting them leaves the dirty state untouched, and
        /// since they carry no DataMember, serialization drops them.
        /// </summary>
        [WebApiNotExposed]
        [DBNotExposed]
        public Boolean HasTransmissionError { get; set; }

        [DBNotExposed]
        [WebApiNotExposed]
        public string ErrorMessage { get; set; }

        #endregion properties

        #region baseobj methods

        /// <summary>
        /// Each override returns the existing BroadcastQueueId and does nothing else. Because
        /// .Value throws InvalidOperationException when the id is null, these need an entry whose
        /// id is already set.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            return BroadcastQueueId.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            return BroadcastQueueId.Value;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            return BroadcastQueueId.Value;
        }

        #endregion

        #region public methods

        /// <summary>
        /// The school id picks the provider, and cCBO.FillList turns each row of its
        /// BroadcastQueueGet result into one BroadcastQueue. No filter is passed, so the provider
        /// alone decides which entries come back.
        /// </summary>
        public static List<BroadcastQueue> BroadcastQueueGet(int school_id)
        {
            return (cCBO.FillList<BroadcastQueue>(((IDbDataProviderForBroadcast)DbProviderFactory.GetDbProvider(school_id)).BroadcastQueueGet()));
        }

        /// <summary>
        /// This uses the entry's own school_id, which must be set because .Value throws on null.
        /// The whole object is handed to the provider, so the current property values are what gets
        /// recorded.
        /// </summary>
        public void BroadcastQueueSaveHistory()
        {
            ((IDbDataProviderForBroadcast)DbProviderFactory.GetDbProvider(school_id.Value)).BroadcastQueueSaveHistory(this);
        }

        /// <summary>
        /// Saves a bounce for a queued broadcast straight to the DB, without building a bounce object.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="BroadcastQueueId"></param>
        /// <param name="BounceType"></param>
        /// <param name="BounceMessage"></param>
        /// <param name="BroadcastBounceId"></param>
        public static void BroadcastBounceSave(int schoolId, int BroadcastQueueId, int? BounceType, string BounceMessage, int? BroadcastBounceId)
        {
            ((IDbDataProviderForBroadcast)DbProviderFactory.GetDbProvider(schoolId)).BroadcastBounceSave(BroadcastQueueId, BounceType, BounceMessage, BroadcastBounceId);
        }
        #endregion public methods

        // Members that only BroadcastQueue.2.cs had (that copy stays out of the build).
        public BroadcastQueue() { }
    }
}
