/*
 * Holds the contact details of one person: user id, email, phones and a postal address. Every
 * string property passes its assigned value through StringUtility.ScrubText before storing it, so
 * the getter returns the scrubbed text rather than what was set. Only UserId, WirelessPhone,
 * HPhoneId, HomePhone and AddressId name a DALColumn; the email and address text properties do
 * not. CandidateRelationships carries one of these as its ContactInfo sub-object.
 */
using System.Runtime.Serialization;
using quateBex;
using Newtonsoft.Json;
using sellaRel.nTools;
using nBusObjInterfaces = quateBex.nBusObjInterfaces.nAdmissions.Process;

namespace sellaRel.nAdmissions.Process
{
    [DataContract]
    public class ContactInfo : BaseObj, nBusObjInterfaces.IContactInfo
    {
        #region DataMembers
        [DataMember]
        [DALColumn("user_id")]
        public int? UserId { get; set; }

        private string _email;
        [DataMember]
        public string EMail
        {
            get { return _email; }
            // A null or empty assignment still goes through ScrubText; what is stored then depends
            // on StringUtility.
            set { _email = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// The backing field for HomePhone is declared here, beside the wireless phone field,
        /// though its property follows HPhoneId.
        /// </summary>
        private string _homePhone;
        private string _wirelessPhone;
        [DataMember]
        [DALColumn("wireless_phone")]
        public string WirelessPhone
        {
            get { return _wirelessPhone; }
            set { _wirelessPhone = StringUtility.ScrubText(value); }
        }

        [DALColumn("hphone_id")]
        [DataMember]
        public int? HPhoneId { get; set; }

        [DataMember]
        [DALColumn("home_phone")]
        public string HomePhone
        {
            get { return _homePhone; }
            set { _homePhone = StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("address_id")]
        public int? AddressId { get; set; }

        private string _addressLine1;
        [DataMember]
        public string AddressLine1
        {
            get { return _addressLine1; }
            set { _addressLine1 = StringUtility.ScrubText(value); }
        }

        private string _addressLine2;
        [DataMember]
        public string AddressLine2
        {
            get { return _addressLine2; }
            set { _addressLine2 = StringUtility.ScrubText(value); }
        }

        private string _addressLine3;
        [DataMember]
        public string AddressLine3
        {
            get { return _addressLine3; }
            set { _addressLine3 = StringUtility.ScrubText(value); }
        }

        private string _city;
        [DataMember]
        public string City
        {
            get { return _city; }
            set { _city = StringUtility.ScrubText(value); }
        }

        private string _state;
        [DataMember]
        public string State
        {
            get { return _state; }
            set { _state = StringUtility.ScrubText(value); }
        }

        private string _province;
        [DataMember]
        public string Province
        {
            get { return _province; }
            set { _province = StringUtility.ScrubText(value); }
        }

        private string _zip;
        [DataMember]
        public string Zip
        {
            get { return _zip; }
            set { _zip = StringUtility.ScrubText(value); }
        }

        private string _country;
        [DataMember]
        public string Country
        {
            get { return _country; }
            set { _country = StringUtility.ScrubText(value); }
        }

        private string _region;
        [DataMember]
        public string Region
        {
            get { return _region; }
            set { _region = StringUtility.ScrubText(value); }
        }
        #endregion

        #region Constructor
        public ContactInfo()
        {
            // Sets the inherited _useFieldsToNull flag to true, as the CandidateRelationships
            // constructor also does; nothing in this class reads the flag.
            this._useFieldsToNull = true;
        }
        #endregion
    }
}
