/*
 * Represents an opposing school for athletics and moves it between the business layer and one
 * school's data provider. Every contact and address setter calls MakeDirty, so edits mark the
 * object as changed. Id and ConferenceId do not call it. AthleticOpponentGet loads a row through
 * cCBO.FillType and stamps school_id on the result. The delete, create and update overrides need
 * that value, because each reads school_id.Value to log the action and pick the provider. Create
 * and update both hand the whole object to AthleticOpponentSave and return the id it gives back.
 */
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using quateBex;
using System;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
namespace sellaRel.nAthletics
{
    [DataContract]
    public class AthleticOpponent : BaseObj, IAthleticOpponent
    {
        #region constants
        /// <summary>
        /// Id reports this value when internal_id is null, so an opponent that was never loaded or
        /// saved has Id 0. The Id &lt;= 0 checks in delete and update reject such an opponent.
        /// </summary>
        public const int NoOpponentId = 0;
        #endregion constants
        #region attributes
        private string _name;
        private string _phone1;
        private string _phone2;
        private string _fax;
        private string _adFirstName;
        private string _adLastName;
        private string _adEmail;
        private string _asstAdFirstName;
        private string _asstAdLastName;
        private string _asstAdEmail;
        private string _addressLine1;
        private string _addressLine2;
        private string _addressLine3;
        private string _city;
        private string _state;
        private string _stateShort;
        private string _zip;
        private string _country;
        private string _province;
        #endregion attributes
        #region properties
        [DALColumn("opponent_name")]
        [DALColumn("name")]
        [DataMember] public string Name
        {
            get { return _name; }
            set { MakeDirty(); _name = value; }
        }
        [DALColumn("opponent_id")]
        [DataMember]
        public int Id
        {
            // Setting Id only stores internal_id and never calls MakeDirty, so assigning an id
            // alone does not mark the object as changed.
            get { return internal_id ?? NoOpponentId; }
            set { internal_id = value; }
        }
        [DataMember]
        public string VendorExternalId
        {
            get { return _vendorExternalId; }
            // The value is stored after StringUtility.ScrubText. It skips MakeDirty, so changing
            // it does not mark the object as changed.
            set { _vendorExternalId = StringUtility.ScrubText(value); }
        }
        [DALColumn("phone")]
        [DataMember]
        public string Phone1
        {
            get { return _phone1; }
            set { MakeDirty(); _phone1 = value; }
        }
        [DALColumn("phone_alt")]
        [DataMember]
        public string Phone2
        {
            get { return _phone2; }
            set { MakeDirty(); _phone2 = value; }
        }
        [DALColumn("fax")]
        [DataMember]
        public string Fax
        {
            get { return _fax; }
            set { MakeDirty(); _fax = value; }
        }

        [DALColumn("ad_first_name")]
        [DataMember]
        public string AdFirstName
        {
            get { return _adFirstName; }
            set { MakeDirty(); _adFirstName = value; }
        }
        [DALColumn("ad_last_name")]
        [DataMember]
        public string AdLastName
        {
            get { return _adLastName; }
            set { MakeDirty(); _adLastName = value; }
        }
        [DALColumn("ad_email")]
        [DataMember]
        public string AdEmail
        {
            get { return _adEmail; }
            set { MakeDirty(); _adEmail = value; }
        }
        [DALColumn("asst_ad_first_name")]
        [DataMember]
        public string AsstAdFirstName
        {
            get { return _asstAdFirstName; }
            set { MakeDirty(); _asstAdFirstName = value; }
        }
        [DALColumn("asst_ad_last_name")]
        [DataMember]
        public string AsstAdLastName
        {
            get { return _asstAdLastName; }
            set { MakeDirty(); _asstAdLastName = value; }
        }
        [DALColumn("asst_ad_email")]
        [DataMember]
        public string AsstAdEmail
        {
            get { return _asstAdEmail; }
            set { MakeDirty(); _asstAdEmail = value; }
        }
        #region address info
        /// <summary>
        /// AddressId has no DataMember attribute, so DataContract serialization leaves it out. An
        /// opponent received from a client therefore arrives with AddressId 0, and UpdateObject
        /// restores it from the stored row before saving.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("address_id")]
        public int AddressId { get; set; }
        [DALColumn("line_one")]
        [DataMember]
        public string AddressLine1
        {
            get { return _addressLine1; }
            set { MakeDirty(); _addressLine1 = value; }
        }
        [DALColumn("line_two")]
        [DataMember]
        public string AddressLine2
        {
            get { return _addressLine2; }
            set { MakeDirty(); _addressLine2 = value; }
        }
        [DALColumn("line_three")]
        [DataMember]
        public string AddressLine3
        {
            get { return _addressLine3; }
            set { MakeDirty(); _addressLine3 = value; }
        }
        [DALColumn("city")]
        [DataMember]
        public string City
        {
            get { return _city; }
            set { MakeDirty(); _city = value; }
        }
        [DALColumn("state_short")]
        [DataMember]
        public string StateShort
        {
            get { return _stateShort; }
            set { MakeDirty(); _stateShort = value; }
        }
        [DALColumn("state")]
        [DataMember]
        public string State
        {
            get { return _state; }
            set { MakeDirty(); _state = value; }
        }
        [DALColumn("zip")]
        [DataMember]
        public string Zip
        {
            get { return _zip; }
            set { MakeDirty(); _zip = value; }
        }
        [DALColumn("country")]
        [DataMember]
        public string Country
        {
            get { return _country; }
            set { MakeDirty(); _country = value; }
        }
        [DALColumn("province")]
        [DataMember]
        public string Province
        {
            get { return _province; }
            set { MakeDirty(); _province = value; }
        }
        #endregion  address info
        /// <summary>
        /// Nullable, so an opponent can be saved with no conference.
        /// </summary>
        [DALColumn("conference_id")]
        [DataMember]
        public int? ConferenceId { get; set; }
        #endregion properties
        #region constructors
        /// <summary>
        /// The View action is logged before the read, so a lookup is recorded even when no row is
        /// found. If FillType yields no object, null is returned with no school id set.
        /// </summary>
        public static AthleticOpponent AthleticOpponentGet(int schoolId, int loggedInUserId, int opponentId)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "AthleticOpponentGet", clEnum.cEnum.ActionType.View);
            var dal = DbProviderFactory.GetDbProvider(schoolId);
            AthleticOpponent rObj = cCBO.FillType<AthleticOpponent>(dal.AthleticOpponentGet(opponentId), true);
            if (rObj != null)
            {
                // DeleteObject, CreateObject and UpdateObject all read school_id.Value, which
                // throws if school_id was never set. A loaded object is only usable for writes
                // because of this line.
                rObj.school_id = schoolId;
            }
            return rObj;
        }
        #endregion constructors

        #region methods
        protected override int DeleteObject(int loggedInUserId)
        {
            // Negative ids are refused as well as the unsaved value 0. This check runs before
            // logging, so a rejected delete writes no log entry.
            if (Id <= 0)
            {
                throw new cBLException("Opponent ID is Required for Update: " + GetType().Name, ExceptionCode.MissingRequiredParameter);
            }
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "AthleticOpponentDelete", clEnum.cEnum.ActionType.Modify);
            var dal = DbProviderFactory.GetDbProvider(school_id.Value);
            dal.AthleticOpponentDelete(Id);
            // Always returns 0, whatever the data layer did.
            return 0;
        }
        protected override int CreateObject(int loggedInUserId)
        {
            // The Modify action is logged before Name is validated, so a create rejected for a
            // missing name still leaves a log entry.
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "AthleticOpponent.CreateObject", clEnum.cEnum.ActionType.Modify);

            // IsNullOrEmpty rejects null and an empty name, but a name made only of spaces passes.
            if (String.IsNullOrEmpty(Name))
            {
                throw new cBLException("Opponent Name is Required for Create: " + GetType().Name, ExceptionCode.MissingRequiredParameter);
            }

            // Cleared so that the save for a new opponent never receives an address id left on
            // this instance, for example one copied from a previously loaded opponent.
            AddressId = 0;
            var dal = DbProviderFactory.GetDbProvider(school_id.Value);
            // The whole object goes to AthleticOpponentSave, the same call UpdateObject uses, and
            // the returned id becomes the method's result.
            var rId = dal.AthleticOpponentSave(this);

            return rId;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            // Logging happens before validation here too, so updates rejected by the checks below
            // are still recorded.
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "Address.UpdateObject", clEnum.cEnum.ActionType.Modify);

            if (Id <= 0)
            {
                throw new cBLException("Opponent ID is Required for Update: " + GetType().Name, ExceptionCode.MissingRequiredParameter);
            }

            if (String.IsNullOrEmpty(Name))
            {
                throw new cBLException("Opponent Name is Required for Create: " + GetType().Name, ExceptionCode.MissingRequiredParameter);
            }

            var dal = DbProviderFactory.GetDbProvider(school_id.Value);

            // Reads the stored row for this Id only to recover AddressId, which a client-sent
            // object lacks because it is not serialized. If no row comes back, fOp is null and
            // AddressId keeps whatever this instance already holds.
            var fOp = cCBO.FillType<AthleticOpponent>(dal.AthleticOpponentGet(Id));
            if (fOp != null)
            {
                AddressId = fOp.AddressId;
            }

            var rId = dal.AthleticOpponentSave(this);

            return rId;
        }
        #endregion methods

    }
}
