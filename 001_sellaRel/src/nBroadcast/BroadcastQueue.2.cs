/*
 * Holds one queued broadcast message for a single recipient and maps it to table columns through
 * DALColumn attributes. It is serialized through DataContract attributes. Every mapped property
 * setter calls MakeDirty before it stores its value. The two error-reporting properties have
 * neither DALColumn nor DataMember and live only in memory. The static BroadcastQueueGet resolves
 * the school's data provider and lets cCBO.FillList build the objects. History and bounce records
 * are written through the same provider, while the create, update and delete overrides do no data
 * access of their own.
 */
using System;
using System.Collections.Generic;
using quateBex.nDalInterfaces;
using quateBex;
using clEnum;
using System.Runtime.Serialization;

#pragma warning disable 1591
namespace sellaRel.nBroadcast
{
    /// <summary>
    /// DataContract serialization writes only the members marked DataMember, so
    /// HasTransmissionError and ErrorMessage are never part of the serialized object.
    /// </summary>
    [DataContract]
    public  class BroadcastQueue : BaseObj, quateBex.nBusObjInterfaces.nBroadcast.IBroadcastQueue
    {
        public BroadcastQueue() { }

        /*--references--*/
        int _broadCastId;

        int _userId;
        string _userName;

        cEnum.BroadCastECTypeId _ecType;
        int? _ecUserId;
        string _ecName;
        string _ecRelationship;

        cEnum.BroadcastType _broadCastType;
        string _toAddressOrNumber;
        string _toName;

        DateTime _sendDateLocal;
        DateTime _sendDateServer;
        DateTime _savedDate;
        int _savedBy;

        cEnum.BroadcastStatusTypes _qStatus;
        protected string _body;


        /// <summary>
        /// The id lives in the inherited _internal_id field and is nullable, so an unsaved row has
        /// no id. The create, update and delete overrides below read it with .Value.
        /// </summary>
        [DataMember]
        [DALColumn("broadcast_queue_id")]
        public int? BroadcastQueueId { get { return _internal_id; } set { MakeDirty(); _internal_id = value; } }

        [DALColumn("broadcast_id")]
        [DataMember]
        public int BroadcastId { get { return _broadCastId; } set { MakeDirty(); _broadCastId = value; } }

        [DALColumn("user_id")]
        [DataMember]
        public int UserId { get { return _userId; } set { MakeDirty(); _userId = value; } }

        [DataMember]
        [DALColumn("user_name")]
        public string UserName{ get { return _userName; } set { MakeDirty(); _userName = value; } }

        [DataMember]
        [DALColumn("ec_type_id")]
        public cEnum.BroadCastECTypeId EcTypeId { get { return _ecType; } set { MakeDirty(); _ecType = value; } }

        [DataMember]
        [DALColumn("ec_user_id")]
        public int? EcUserId { get { return _ecUserId; } set { MakeDirty(); _ecUserId = value; } }

        [DataMember]
        [DALColumn("ec_name")]     
        public string EcName { get { return _ecName; } set { MakeDirty(); _ecName = value; } }

        [DALColumn("ec_relationship")]
        [DataMember]
        public string EcRelationship { get { return _ecRelationship; } set { MakeDirty(); _ecRelationship = value; } }

        [DataMember]
        [DALColumn("broadcast_type")]
        public cEnum.BroadcastType BroadCastType { get { return _broadCastType; } set { MakeDirty(); _broadCastType = value; } }

        [DALColumn("to_address")]
        [DataMember]
        public string ToAddressOrNumber { get { return _toAddressOrNumber; } set { MakeDirty(); _toAddressOrNumber = value; } }
         
        [DataMember]
        [DALColumn("to_name")]
        public string ToName { get { return _toName; } set { MakeDirty(); _toName = value; } }

        [DataMember]
        [DALColumn("send_date_local")]
        public DateTime SendDateLocal { get { return _sendDateLocal; } set { MakeDirty(); _sendDateLocal = value; } }

        [DALColumn("send_date_server")]
        [DataMember]
        public DateTime SendDateServer { get { return _sendDateServer; } set { MakeDirty(); _sendDateServer = value; } }


        [DALColumn("saved_date_server")]
        [DataMember]
        public DateTime SavedDateServer { get { return _savedDate; } set { MakeDirty(); _savedDate = value; } }

        [DataMember]
        [DALColumn("saved_by")]
        public int SavedBy { get { return _savedBy; } set { MakeDirty(); _savedBy = value; } }
      
        [DALColumn("q_status")]
        [DataMember]
        public cEnum.BroadcastStatusTypes QueueStatus { get { return _qStatus; } set { MakeDirty(); _qStatus = value; } }

        private bool _hasTransmissionError = false;


        /// <summary>
        /// These attributes keep the flag out of the database and the web API. Unlike the mapped
        /// properties above, its setter does not call MakeDirty, and ErrorMessage below works the
        /// same way.
        /// </summary>
        [DBNotExposed]
        [WebApiNotExposed]
        public Boolean HasTransmissionError
        {
            get { return this._hasTransmissionError; }
            set { this._hasTransmissionError = value; }
        }

        private string _errorMessage;


        [DBNotExposed]
        [WebApiNotExposed]
        public string ErrorMessage
        {
            get { return this._errorMessage; }
            set { this._errorMessage = value; }
        }


        /*--create update delete--*/
        protected override int CreateObject(int loggedInUserId)
        {
            // Returns the existing id without calling any provider, and .Value throws
            // InvalidOperationException if BroadcastQueueId is null. UpdateObject and DeleteObject
            // below behave the same way.
            return this.BroadcastQueueId.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            return this.BroadcastQueueId.Value;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            return this.BroadcastQueueId.Value;
        }


        /*--list--*/
        public static List<BroadcastQueue> BroadcastQueueGet(int school_id)
        {
            // The as cast yields null if the school's provider does not implement
            // IDbDataProviderForBroadcast, and the next line would then throw
            // NullReferenceException.
            IDbDataProviderForBroadcast dp = DbProviderFactory.GetDbProvider(school_id) as IDbDataProviderForBroadcast;
            // FillList builds one BroadcastQueue for each reader row, matching columns to
            // properties by their DALColumn names.
            return cCBO.FillList<BroadcastQueue>(dp.BroadcastQueueGet());
        }


        //saved SP
        public void BroadcastQueueSaveHistory()
        {
            // Reads the inherited school_id with .Value, so school_id must be set before this
            // call. The whole object is handed to the provider.
            IDbDataProviderForBroadcast dp = DbProviderFactory.GetDbProvider(school_id.Value) as IDbDataProviderForBroadcast;
            dp.BroadcastQueueSaveHistory(this);
        }

        //saved SP
        public static void BroadcastBounceSave(int schoolId, int BroadcastQueueId, int? BounceType, string BounceMessage, int? BroadcastBounceId)
        {
            IDbDataProviderForBroadcast dp = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForBroadcast;
            // The arguments, nulls included, go to the provider unchanged, and nothing here checks
            // BroadcastQueueId.
            dp.BroadcastBounceSave(BroadcastQueueId, BounceType, BounceMessage, BroadcastBounceId);
        }



    }
}
#pragma warning restore 1591
