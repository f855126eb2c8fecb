/*
 * Represents an athletic venue: its name, an address, directions, travel time, map link and the
 * opponent it belongs to, mapped to columns through DALColumn. AthleticLocationGet fills one from
 * the database, and the overridden create, update and delete methods check required values, log
 * the action and call the school's provider. Deleting first reloads the stored row to learn its
 * address id, so the provider can remove the location and that address in one call. Create and
 * update share AthleticLocationSave; update returns the existing Id, while create returns the id
 * the provider gives back.
 */
using System.Linq;
using System.Data;
using System.Security.Cryptography;

using quateBex;
using quateBex.nBusObjInterfaces.nAthletics;

namespace sellaRel.nAthletics
{
    public class AthleticLocation : BaseObj, IAthleticLocation
    {
        private string _name;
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

        [DALColumn("location_id")]
        public virtual int Id 
        {
            // The id lives in the base object's internal id; an unset id reads as 0, which the
            // update and delete checks reject.
            get {return this.internal_id ?? default(int); }
            set
            {
                this.MakeDirty();
                this._internal_id = value;
            }
        }

        [DALColumn("location_name")]
        public virtual string Name
        {
            get { return _name; }
            set
            {
                this.MakeDirty();
                _name = value;
            }
        }

        [DALColumn("address_id")]
        [WebApiNotExposed]
        public int AddressId
        {
            get { return _addressId; }
            set
            {
                this.MakeDirty();
                _addressId = value;
            }
        }

        [DALColumn("line_one")]
        public virtual string AddressLine1
        {
            get { return _addressLine1; }
            set
            {
                this.MakeDirty();
                _addressLine1 = value;
            }
        }

        [DALColumn("line_two")]
        public virtual string AddressLine2
        {
            get { return _addressLine2; }
            set
            {
                this.MakeDirty();
                _addressLine2 = value;
            }
        }

        [DALColumn("line_three")]
        public virtual string AddressLine3
        {
            get { return _addressLine3; }
            set
            {
                this.MakeDirty();
                _addressLine3 = value;
            }
        }

        [DALColumn("city")]
        public virtual string City
        {
            get { return _city; }
            set
            {
                this.MakeDirty();
                _city = value;
            }
        }

        [DALColumn("state_short")]
        public virtual string StateShort
        {
            get { return _stateShort; }
            set
            {
                this.MakeDirty();
                _stateShort = value;
            }
        }

        [DALColumn("state")]
        public string State
        {
            get { return _state; }
            set
            {
                this.MakeDirty();
                _state = value;
            }
        }

        [DALColumn("zip")]
        public virtual string Zip
        {
            get { return _zip; }
            set
            {
                this.MakeDirty();
                _zip = value;
            }
        }

        [DALColumn("country")]
        public virtual string Country
        {
            get { return _country; }
            set
            {
                this.MakeDirty();
                _country = value;
            }
        }

        [DALColumn("province")]
        public virtual string Province
        {
            get { return _province; }
            set
            {
                this.MakeDirty();
                _province = value;
            }
        }

        [DALColumn("directions")]
        public virtual string Directions
        {
            get { return _directions; }
            set
            {
                this.MakeDirty();
                _directions = value;
            }
        }

        [DALColumn("travel_time")]
        public virtual int TravelTime
        {
            get { return _travelTime; }
            set
            {
                this.MakeDirty();
                // cNull.IsNull decides whether the incoming int counts as null; such a value is
                // stored as 0, so TravelTime never holds it.
                if (cNull.IsNull(value))
                {
                    _travelTime = 0;
                }
                else
                {
                    _travelTime = value;
                }
            }
        }

        /// <summary>
        /// Required for legacy.  Switch over when ready!
        /// </summary>
        int IAthleticLocation.TraveTime { get { return this.TravelTime; } set { this.TravelTime = value; } }


        [DALColumn("opponent_id")]
        [WebApiNotExposed]
        public virtual int OpponentId
        {
            get { return _opponentId; }
            set
            {
                // Same null-to-0 rule as TravelTime; unlike the other setters, this one doesn't
                // call MakeDirty.
                if (cNull.IsNull(value))
                {
                    _opponentId = 0;
                }
                else
                {
                    _opponentId = value;
                }
            }
        }

        [DALColumn("opponent_name")]
        public virtual string OpponentName
        {
            get { return _opponentName; }
            set
            {
                this.MakeDirty();
                _opponentName = value;
            }
        }

        [DALColumn("map_url")]
        public virtual string MapUrl
        {
            get { return _mapUrl; }
            set
            {
                this.MakeDirty();
                _mapUrl = value;
            }
        }

        /// <summary>
        /// Returns a athletic location object populated from the database
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="locationId">Location id</param>
        /// <returns>Athletic Location object</returns>
        public static AthleticLocation AthleticLocationGet(int schoolId, int loggedInUserId, int locationId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId,
                System.Reflection.MethodBase.GetCurrentMethod().Name, // Method identification.
                clEnum.cEnum.ActionType.GetData);
            IDataReader AthleticLoc = DbProviderFactory.GetDbProvider(schoolId).
                AthleticLocationGet(locationId);

            AthleticLocation location = cCBO.FillType<AthleticLocation>(AthleticLoc,true);
            // A null result is returned as is; otherwise the school id is set, because the save
            // and delete methods read school_id.Value to pick the provider.
            if (location != null)
            {
                location.school_id = schoolId;
            }
            return location;
        }


        protected override int DeleteObject(int loggedInUserId)
        {
            // Checked before logging, so a missing id throws without leaving a log entry.
            if (Id <= 0)
            {
                throw new nBlExceptions.cBLException("Location ID is Required for Update: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);
            }


            cLogger.LogBLAction(school_id.Value, loggedInUserId,
                "AthleticLocationDelete", // Method identification.
                clEnum.cEnum.ActionType.Update);

            // Load the existing address, so we will know if we need to remove it as well at the end....irrespective of the fact that it is used by someone else,
            // it has to happen!
            AthleticLocation athLoc = cCBO.FillType<AthleticLocation>(DbProviderFactory.
                GetDbProvider(school_id.Value).AthleticLocationGet(Id));

            // If the stored row is gone, address id 0 is passed to the delete.
            int deleteAddressId = 0;
            if (athLoc != null)
            {
                deleteAddressId = athLoc.AddressId;
            }

            DbProviderFactory.GetDbProvider(school_id.Value).AthleticLocationDelete(Id, deleteAddressId);

            // A completed delete always reports 0.
            return 0;
        }

        /// <summary>
        /// Creates a new Athletic Location from the values of the current instance
        /// </summary>
        /// <param name="loggedInUserId">User Id of Logged In User</param>
        protected override int CreateObject(int loggedInUserId)
        {
            // Create logs before validating, so a rejected create still leaves a log entry.
            cLogger.LogBLAction(school_id.Value, loggedInUserId,
                this.GetType().Name + ".CreateObject", // Method identification.
                clEnum.cEnum.ActionType.Update);

            // Name is the only value required for a new location; null and empty both fail.
            if (string.IsNullOrEmpty(Name))
            {
                throw new nBlExceptions.cBLException("Location Name is Required for Create: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);
            }

            // The id returned goes back to the caller, but this method doesn't assign it to Id.
            int newId = DbProviderFactory.GetDbProvider(school_id.Value).
                AthleticLocationSave(this);
            return newId; // Return the ID of the newly created object
        }
        /// <summary>
        /// Updates an existing Athletic Location from the values of the current instance.
        /// Note that this doesn't validate that all required fields are valid. That must be done via other pages.
        /// </summary>
        /// <param name="loggedInUserId">User Id of Logged In User</param>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId,
                this.GetType().Name + ".UpdateObject", // Method identification.
                clEnum.cEnum.ActionType.Update);

            // Both Id and Name must be set; either failure throws cBLException with
            // MissingParameters before anything is saved.
            if (Id <= 0)
            {
                throw new nBlExceptions.cBLException("Location ID is Required for Update: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);
            }

            if (string.IsNullOrEmpty(Name))
            {
                throw new nBlExceptions.cBLException("Location Name is Required for Create: " + this.GetType().Name,
                    nBlExceptions.ExceptionCode.MissingParameters);
            }

            // The provider's return value is not used; the caller gets the Id the object already
            // had.
            DbProviderFactory.GetDbProvider(school_id.Value).AthleticLocationSave(this);

            return Id;
        }

    }
}
