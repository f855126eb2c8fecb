/*
 * A venue record holds the address, directions, travel time, map link and owning opponent. It is
 * loaded and saved through the data layer, and most setters call MakeDirty. AthleticLocationGet
 * loads one venue by id and treats blank strings as null. Create and update both pass the whole
 * object to AthleticLocationSave and differ only in their checks and return value. Delete reads
 * the stored row again to learn its address id, so the location and its address are removed in one
 * call.
 */
using System.Runtime.Serialization;


using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nDalInterfaces;

namespace sellaRel.nAthletics
{
    [DataContract]
    public class AthleticLocation : BaseObj, IAthleticLocation
    {
        #region Private Properties
        private string _name;

        /// <summary>
        /// Filled from the stored row; DeleteObject reads it again from the database and does not
        /// use this field.
        /// </summary>
        private int _addressId;
        private string _addressLine1;
        private string _addressLine2;
        private string _addressLine3;
        private string _city;
        private string _state;
        private string _stateShort;
        private string _zip;
        private string _country;
        private string _province;
        
        private string _directions;
        private int _travelTime;
        private int _opponentId;
        private string _opponentName;
        private string _mapUrl;
        #endregion

        #region Public Properties
        /// <summary>
        /// Reads internal_id and gives 0 when it is unset; the setter writes the backing
        /// _internal_id directly.
        /// </summary>
        [DALColumn("location_id")]
        [DataMember]
        public virtual int Id
        {
            get { return internal_id ?? 0; }
            set
            {
                MakeDirty();
                _internal_id = value;
            }
        }

        [DALColumn("location_name")]
        [DataMember]
        public virtual string Name
        {
            get { return _name; }
            set
            {
                MakeDirty();
                _name = value;
            }
        }

        [DataMember]
        [DALColumn("address_id")]
        [WebApiNotExposed]
        public int AddressId
        {
            get { return _addressId; }
            set
            {
                MakeDirty();
                _addressId = value;
            }
        }

        [DataMember]
        [DALColumn("line_one")]
        public virtual string AddressLine1
        {
            get { return _addressLine1; }
            set
            {
                MakeDirty();
                _addressLine1 = value;
            }
        }

        [DataMember]
        [DALColumn("line_two")]
        public virtual string AddressLine2
        {
            get { return _addressLine2; }
            set
            {
                MakeDirty();
                _addressLine2 = value;
            }
        }

        [DataMember]
        [DALColumn("line_three")]
        public virtual string AddressLine3
        {
            get { return _addressLine3; }
            set
            {
                MakeDirty();
                _addressLine3 = value;
            }
        }

        [DataMember]
        [DALColumn("city")]
        public virtual string City
        {
            get { return _city; }
            set
            {
                MakeDirty();
                _city = value;
            }
        }

        [DataMember]
        [DALColumn("state_short")]
        public virtual string StateShort
        {
            get { return _stateShort; }
            set
            {
                MakeDirty();
                _stateShort = value;
            }
        }

        [DataMember]
        [DALColumn("state")]
        public string State
        {
            get { return _state; }
            set
            {
                MakeDirty();
                _state = value;
            }
        }

        [DataMember]
        [DALColumn("zip")]
        public virtual string Zip
        {
            get { return _zip; }
            set
            {
                MakeDirty();
                _zip = value;
            }
        }

        [DataMember]
        [DALColumn("country")]
        public virtual string Country
        {
            get { return _country; }
            set
            {
                MakeDirty();
                _country = value;
            }
        }

        [DataMember]
        [DALColumn("province")]
        public virtual string Province
        {
            get { return _province; }
            set
            {
                MakeDirty();
                _province = value;
            }
        }

        [DataMember]
        [DALColumn("directions")]
        public virtual string Directions
        {
            get { return _directions; }
            set
            {
                MakeDirty();
                _directions = value;
            }
        }

        [DataMember]
        [DALColumn("travel_time")]
        public virtual int TravelTime
        {
            get { return _travelTime; }
            set
            {
                MakeDirty();
                // Stores 0 whenever cNull.IsNull reports the value as null, so that marker value
                // is never kept.
                if (cNull.IsNull(value))
                    _travelTime = 0;
                else
                    _travelTime = value;
            }
        }
        /// <summary>
        /// Explicit IAthleticLocation member named TraveTime that forwards both get and set to
        /// TravelTime, so both names share one value.
        /// </summary>
        [DataMember]
        int IAthleticLocation.TraveTime
        {
            get { return TravelTime; }
            set { TravelTime = value; }
        }

        [DataMember]
        [DALColumn("opponent_id")]
        [WebApiNotExposed]
        public virtual int OpponentId
        {
            get { return _opponentId; }
            set
            {
                // Uses the same null-to-0 rule as TravelTime, but this setter doesn't call
                // MakeDirty, so changing only the opponent leaves the dirty state as it was.
                if (cNull.IsNull(value))
                    _opponentId = 0;
                else
                    _opponentId = value;
            }
        }

        [DataMember]
        [DALColumn("opponent_name")]
        public virtual string OpponentName
        {
            get { return _opponentName; }
            set
            {
                MakeDirty();
                _opponentName = value;
            }
        }

        [DALColumn("map_url")]
        [DataMember]
        public virtual string MapUrl
        {
            get { return _mapUrl; }
            set
            {
                MakeDirty();
                _mapUrl = value;
            }
        }
        #endregion

        #region public events
        /// <summary>
        /// Sets school_id on a found venue so that later saves and deletes reach the right
        /// database; a null result is returned as it is.
        /// </summary>
        public static AthleticLocation AthleticLocationGet(int schoolId, int loggedInUserId, int locationId)
        {
            AthleticLocation ret = cCBO.FillType<AthleticLocation>(DbProviderFactory.GetDbProvider(schoolId).AthleticLocationGet(locationId), blankStringsAsNull: true);
            if (ret != null)
                ret.school_id = schoolId;

            return ret;
        }
        #endregion

        #region private methods and events
        /// <summary>
        /// Needs a positive Id. It reads the stored location to find its address id, and passes 0
        /// when the location is no longer there. It always returns 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            if (Id <= 0)
                throw new cBLException("Location ID is Required for Update: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);

            AthleticLocation location = cCBO.FillType<AthleticLocation>(DbProviderFactory.GetDbProvider(school_id.Value).AthleticLocationGet(Id));
            int addressId = 0;
            if (location != null)
                addressId = location.AddressId;

            DbProviderFactory.GetDbProvider(school_id.Value).AthleticLocationDelete(Id, addressId);
            return 0;
        }

        /// <summary>
        /// Rejects a null or empty name. It returns the id given by the save without writing it
        /// into Id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            if (string.IsNullOrEmpty(Name))
                throw new cBLException("Location Name is Required for Create: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);

            int retId;
            retId = DbProviderFactory.GetDbProvider(school_id.Value).AthleticLocationSave(this);

            return retId;
        }

        /// <summary>
        /// Uses the same save as CreateObject, but first requires a positive Id as well as a name,
        /// and returns this object's Id instead of the save's result.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {

            if (Id <= 0)
                throw new cBLException("Location ID is Required for Update: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);

            if (string.IsNullOrEmpty(Name))
                throw new cBLException("Location Name is Required for Create: " + GetType().Name + "", ExceptionCode.InvalidDataForMethod);

            DbProviderFactory.GetDbProvider(school_id.Value).AthleticLocationSave(this);
            return this.Id;
        }
        #endregion
    }
}
