/*
 * Maps an opposing team's result row to a serializable business object and runs its load, create,
 * update and delete through the school's athletics data provider. Most setters call MakeDirty so
 * the base object can tell the record has changed, and the DALColumn attributes tie each property
 * to the result columns that cCBO.FillType reads. Every database call first gets a provider for
 * the school id, so an instance needs school_id set; the static getters set it after filling. A
 * derived class reads the same opponent query once more to fill a conference alongside the
 * opponent.
 */
namespace sellaRel.nAthletics
{
    using System;
    using System.Data;
    using nBlExceptions;
    using quateBex;
    using quateBex.nBusObjInterfaces.nAthletics;
    using quateBex.nDalInterfaces;
    using nTools;
    using System.Runtime.Serialization;


    [System.Runtime.Serialization.DataContractAttribute()]
    public class AthleticOpponent : sellaRel.BaseObj, quateBex.nBusObjInterfaces.nAthletics.IAthleticOpponent
    {
        /// <summary>
        /// Id value meaning no opponent; Id also reads back as 0 when the base internal_id is
        /// unset, so an unset id and this value look the same.
        /// </summary>
        public const int NoOpponentId = 0;

        private string _name;
        /// <summary>
        /// The two column attributes let Name be filled from a result set whose column is called
        /// either opponent_name or name.
        /// </summary>
        [DataMember]
        [DALColumn("opponent_name")]
        [DALColumn("name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                this.MakeDirty();
            }
        }


        /// <summary>
        /// Id is stored in the base class's nullable internal_id; the getter turns null into 0, and
        /// the setter does not call MakeDirty, so assigning an id alone does not mark a change.
        /// </summary>
        [DataMember]
        [DALColumn("opponent_id")]
        public int Id
        {
            get
            {
                return this.internal_id ?? 0;
            }
            set
            {
                this.internal_id = value;
            }
        }

        private string _vendorExternalId;
        /// <summary>
        /// Has no column mapping and does not mark the object dirty; every assigned value passes
        /// through StringUtility.ScrubText before it is stored.
        /// </summary>
        [DataMember]
        public string VendorExternalId
        {
            get
            {
                return _vendorExternalId;
            }
            set
            {
                _vendorExternalId = StringUtility.ScrubText(value);
            }
        }

        private string _phone1;
        [DataMember]
        [DALColumn("phone")]
        public string Phone1
        {
            get
            {
                return _phone1;
            }
            set
            {
                _phone1 = value;
                this.MakeDirty();
            }
        }

        private string _phone2;
        [DataMember]
        [DALColumn("phone_alt")]
        public string Phone2
        {
            get
            {
                return _phone2;
            }
            set
            {
                _phone2 = value;
                this.MakeDirty();
            }
        }

        private string _fax;
        [DataMember]
        [DALColumn("fax")]
        public string Fax
        {
            get
            {
                return _fax;
            }
            set
            {
                _fax = value;
                this.MakeDirty();
            }
        }

        private string _adFirstName;
        [DataMember]
        [DALColumn("ad_first_name")]
        public string AdFirstName
        {
            get
            {
                return _adFirstName;
            }
            set
            {
                _adFirstName = value;
                this.MakeDirty();
            }
        }

        private string _adLastName;
        [DataMember]
        [DALColumn("ad_last_name")]
        public string AdLastName
        {
            get
            {
                return _adLastName;
            }
            set
            {
                _adLastName = value;
                this.MakeDirty();
            }
        }

        private string _adEmail;
        [DataMember]
        [DALColumn("ad_email")]
        public string AdEmail
        {
            get
            {
                return _adEmail;
            }
            set
            {
                _adEmail = value;
                this.MakeDirty();
            }
        }

        private string _asstAdFirstName;
        [DataMember]
        [DALColumn("asst_ad_first_name")]
        public string AsstAdFirstName
        {
            get
            {
                return _asstAdFirstName;
            }
            set
            {
                _asstAdFirstName = value;
                this.MakeDirty();
            }
        }

        private string _asstAdLastName;
        [DataMember]
        [DALColumn("asst_ad_last_name")]
        public string AsstAdLastName
        {
            get
            {
                return _asstAdLastName;
            }
            set
            {
                _asstAdLastName = value;
                this.MakeDirty();
            }
        }

        private string _asstAdEmail;
        [DataMember]
        [DALColumn("asst_ad_email")]
        public string AsstAdEmail
        {
            get
            {
                return _asstAdEmail;
            }
            set
            {
                _asstAdEmail = value;
                this.MakeDirty();
            }
        }

        /// <summary>
        /// AddressId has no DataMember attribute, so an opponent received through the data contract
        /// arrives with AddressId 0; CreateObject and UpdateObject set it themselves before saving.
        /// </summary>
        [DALColumn("address_id")]
        [quateBex.WebApiNotExposed()]
        public int AddressId { get; set; }

        private string _addressLine1;
        [DataMember]
        [DALColumn("line_one")]
        public string AddressLine1
        {
            get
            {
                return _addressLine1;
            }
            set
            {
                _addressLine1 = value;
                this.MakeDirty();
            }
        }

        private string _addressLine2;
        [DataMember]
        [DALColumn("line_two")]
        public string AddressLine2
        {
            get
            {
                return _addressLine2;
            }
            set
            {
                _addressLine2 = value;
                this.MakeDirty();
            }
        }

        private string _addressLine3;
        [DataMember]
        [DALColumn("line_three")]
        public string AddressLine3
        {
            get
            {
                return _addressLine3;
            }
            set
            {
                _addressLine3 = value;
                this.MakeDirty();
            }
        }

        private string _city;
        [DataMember]
        [DALColumn("city")]
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                _city = value;
                this.MakeDirty();
            }
        }

        private string _stateShort;
        [DataMember]
        [DALColumn("state_short")]
        public string StateShort
        {
            get
            {
                return _stateShort;
            }
            set
            {
                _stateShort = value;
                this.MakeDirty();
            }
        }

        private string _state;
        [DataMember]
        [DALColumn("state")]
        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                this.MakeDirty();
            }
        }

        private string _zip;
        [DataMember]
        [DALColumn("zip")]
        public string Zip
        {
            get
            {
                return _zip;
            }
            set
            {
                _zip = value;
                this.MakeDirty();
            }
        }

        private string _country;
        [DataMember]
        [DALColumn("country")]
        public string Country
        {
            get
            {
                return _country;
            }
            set
            {
                _country = value;
                this.MakeDirty();
            }
        }

        private string _province;
        [DataMember]
        [DALColumn("province")]
        public string Province
        {
            get
            {
                return _province;
            }
            set
            {
                _province = value;
                this.MakeDirty();
            }
        }

        /// <summary>
        /// Nullable so an opponent can have no conference; unlike the other mapped properties, its
        /// setter does not call MakeDirty.
        /// </summary>
        [DataMember]
        [DALColumn("conference_id")]
        public int? ConferenceId { get; set; }

        #region Project Methods
        /// <summary>
        /// Fills one opponent from the provider's reader; when a row was filled it is stamped with
        /// schoolId so later save or delete calls reach the same provider, and a null result is
        /// returned as is.
        /// </summary>
        public static AthleticOpponent AthleticOpponentGet(int schoolId, int loggedInUserId, int opponentId)
        {
            var ret = cCBO.FillType<AthleticOpponent>(((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId))
                .AthleticOpponentGet(opponentId), true);

            if (ret != null)
                ret.school_id = schoolId;

            return ret;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // An id of 0 or below means the opponent has no stored row, so the delete is refused
            // with an exception before the provider is called.
            if (this.Id <= 0)
                throw new cBLException("Opponent ID is Required for Update: " + this.GetType().Name, ExceptionCode.OppIDRequired);

            ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(this.school_id.Value)).AthleticOpponentDelete(this.Id);

            // Returns 0 whatever the provider call did.
            return 0;

        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Create checks only the name, since a new opponent has no id yet.
            if (String.IsNullOrEmpty(this.Name))
                throw new cBLException("Opponent Name is Required for Create: " + this.GetType().Name, ExceptionCode.OppIDRequired);

            // AddressId is reset to 0 before saving, so no value the object carried is passed to
            // AthleticOpponentSave on create.
            this.AddressId = 0;

            // The create result is whatever AthleticOpponentSave returns.
            int ret = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(this.school_id.Value)).AthleticOpponentSave(this);

            return ret;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Update needs both a stored id and a name; either missing throws before any database
            // call.
            if (this.Id <= 0)
                throw new cBLException("Opponent ID is Required for Update: " + this.GetType().Name, ExceptionCode.OppIDRequired);

            if (String.IsNullOrEmpty(this.Name))
                throw new cBLException("Opponent Name is Required for Create: " + this.GetType().Name, ExceptionCode.OppIDRequired);

            // The stored row is reloaded to copy its AddressId, because that property is not in
            // the data contract; without this step an object received through serialization would
            // be saved with AddressId 0. If no row is found, AddressId keeps its current value.
            var old = cCBO.FillType<AthleticOpponent>(((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(this.school_id.Value)).AthleticOpponentGet(this.Id));

            if (old != null)
            {
                this.AddressId = old.AddressId;
            }

            // The same AthleticOpponentSave call serves create and update, so the id and AddressId
            // set above are what tell the two apart on the provider side.
            var ret = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(this.school_id.Value)).AthleticOpponentSave(this);

            return ret;

        }

        #endregion


    }

    /// <summary>
    /// An opponent together with its conference, both filled from the single row returned by
    /// AthleticOpponentGet.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class AthleticOpponentExtended : AthleticOpponent
    {
        [DataMember]
        public AthleticConference Conference {get; set;}

        public static AthleticOpponentExtended AthleticOpponentExtendedGet(int schoolId, int loggedInUserId, int opponentId)
        {
            // The reader is copied into a DataTable because a data reader can be read only once;
            // the table yields one fresh reader for the opponent and another for the conference.
            using (var dtOpponent = new DataTable())
            {
                using (var drOpp = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticOpponentGet(opponentId))
                {
                    // A null reader leaves the table empty, so the opponent is filled from no rows
                    // and no conference is set.
                    if (drOpp != null) dtOpponent.Load(drOpp);
                }
                var ret = cCBO.FillType<AthleticOpponentExtended>(dtOpponent.CreateDataReader(), true);

                // Conference is filled only when a row came back; with no rows it stays null.
                if (dtOpponent.Rows.Count > 0)
                    ret.Conference = cCBO.FillType<AthleticConference>(dtOpponent.CreateDataReader());

                // As in AthleticOpponentGet, the school id is stamped only on a non-null result so
                // later saves reach the same provider.
                if (ret != null) ret.school_id = schoolId;

                return ret;
            }
        }
    }
}
