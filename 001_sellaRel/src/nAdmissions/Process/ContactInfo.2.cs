/*
 * Holds contact details for one user: email, wireless and home phones, and a postal address, plus
 * nullable ids for the user, the home phone and the address. CandidateRelationships carries an
 * instance as its ContactInfo and names this type in KnownType and DALSubInfo, so it is filled and
 * serialized as part of a relationship row.
 */
using Microsoft.VisualBasic;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions.Process;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions.Process
{
    public class ContactInfo : BaseObj, IContactInfo
    {
        /// <summary>
        /// The id fields are int? so that an absent id stays null rather than defaulting to 0.
        /// </summary>
        int? _UserId;
        string _EMail;
        string _WirelessPhone;
        int? _HPhoneId;
        string _HomePhone;
        int? _AddressId;
        string _AddressLine1;
        string _AddressLine2;
        string _AddressLine3;
        string _City;
        string _State;
        string _Province;
        string _Zip;
        string _Country;
        string _Region;

        public ContactInfo()
        {
            // When deserializing JSON subobjects from forms, we should be working with full datasets.  There is the
            // chance that fields in a datarow may not populate, and in those instances, we want the nulls to propagate
            // to the SP, so to overwrite existing data.  
            _useFieldsToNull = true;
        }

        [DataMember]
        [DALColumn("user_id")]
        public int? UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        /// <summary>
        /// EMail, the three address lines, City, State, Province, Zip, Country and Region have
        /// DataMember but no DALColumn tag. Only user_id, wireless_phone, hphone_id, home_phone and
        /// address_id are tagged.
        /// </summary>
        [DataMember]
        public string EMail
        {
            get { return _EMail; }
            set { _EMail = value; }
        }

        [DataMember]
        [DALColumn("wireless_phone")]
        public string WirelessPhone
        {
            get { return _WirelessPhone; }
            set { _WirelessPhone = value; }
        }

        [DataMember]
        [DALColumn("hphone_id")]
        public int? HPhoneId
        {
            get { return _HPhoneId; }
            set { _HPhoneId = value; }
        }

        [DataMember]
        [DALColumn("home_phone")]
        public string HomePhone
        {
            get { return _HomePhone; }
            set { _HomePhone = value; }
        }

        [DataMember]
        [DALColumn("address_id")]
        public int? AddressId
        {
            get { return _AddressId; }
            set { _AddressId = value; }
        }

        [DataMember]
        public string AddressLine1
        {
            get { return _AddressLine1; }
            set { _AddressLine1 = value; }
        }

        [DataMember]
        public string AddressLine2
        {
            get { return _AddressLine2; }
            set { _AddressLine2 = value; }
        }

        [DataMember]
        public string AddressLine3
        {
            get { return _AddressLine3; }
            set { _AddressLine3 = value; }
        }

        [DataMember]
        public string City
        {
            get { return _City; }
            set { _City = value; }
        }

        /// <summary>
        /// State and Province are separate fields, and nothing in this class fills one from the
        /// other.
        /// </summary>
        [DataMember]
        public string State
        {
            get { return _State; }
            set { _State = value; }
        }

        [DataMember]
        public string Province
        {
            get { return _Province; }
            set { _Province = value; }
        }

        [DataMember]
        public string Zip
        {
            get { return _Zip; }
            set { _Zip = value; }
        }

        [DataMember]
        public string Country
        {
            get { return _Country; }
            set { _Country = value; }
        }

        [DataMember]
        public string Region
        {
            get { return _Region; }
            set { _Region = value; }
        }    
    }
}
