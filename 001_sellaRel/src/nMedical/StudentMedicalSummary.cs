/*
 * Holds one student's medical form as a data-contract object. It carries flags for form receipt,
 * insurance and permission to treat, plus a preferred hospital, a physician contact block, primary
 * and secondary insurance provider blocks each with a contact person, and health card details.
 * Every string property runs its incoming value through StringUtility.ScrubText in its setter, so
 * values set in code and values set by DataContractSerializer are both stored scrubbed.
 * StudentMedicalSummaryPrep creates the object with its school set and passes it to that school's
 * database provider. UpdateObject later hands the same object back to that provider to be saved.
 */
using System;
using System.Web;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedical;
using sellaRel.nTools;

namespace sellaRel.nMedical
{
    /// <summary>
    /// A Student's medical summary which contains primary contact details, insurance details and personal details that are part of the student mdedical form
    /// </summary>
    [DataContract]
    public class StudentMedicalSummary : BaseObj, IStudentMedicalSummary
    {
        #region DataMembers
        /// <summary>
        /// Identifies the student this summary belongs to, alongside school_id inherited from
        /// BaseObj; the class never checks it, so an unset value of 0 is passed through as is.
        /// </summary>
        [DataMember]
        public int StudentId { get; set; }

        /// <summary>
        /// The four flags are plain auto-properties with no scrubbing or cross-checks; on a newly
        /// constructed object they are all false until something sets them.
        /// </summary>
        [DataMember]
        public bool MedicalFormReceived { get; set; }

        [DataMember]
        public bool SchoolInsurance { get; set; }

        [DataMember]
        public bool InsuranceOnFile { get; set; }

        [DataMember]
        public bool PermissionToTreat { get; set; }

        /// <summary>
        /// Nullable, so a missing date is held as null; nothing here ties it to PermissionToTreat,
        /// so a true flag with a null date, or a date with a false flag, is accepted unchanged.
        /// </summary>
        [DataMember]
        public DateTime? PermissionToTreatDate { get; set; }

        /// <summary>
        /// The string properties from here on share one pattern: a public DataMember property over
        /// a private backing field, where only the setter changes the value.
        /// </summary>
        [DataMember]
        public string PreferredHospital 
        { 
            get
            {
                // The getter returns the stored, already scrubbed value, so scrubbing happens once
                // per assignment and never on read.
                return _preferredHospital;
            }
            set
            {
                // ScrubText is applied on every assignment, including null or empty input. It also
                // runs when DataContractSerializer fills the object, because the DataMember
                // attribute sits on the property and the serializer goes through the setter. What
                // comes out for odd input is decided by StringUtility, not here.
                _preferredHospital = StringUtility.ScrubText(value);
            }
        }
        /// <summary>
        /// Backing fields carry no DataMember attribute, so serialization always reads and writes
        /// through the properties and their scrubbing.
        /// </summary>
        private string _preferredHospital;

        /// <summary>
        /// Physician contact details are free text; no format is checked here, so a phone, email or
        /// fax value is kept exactly as ScrubText leaves it.
        /// </summary>
        [DataMember]
        public string PhysicianContact
        {
            get
            {
                return _physicianContact;
            }
            set
            {
                _physicianContact = StringUtility.ScrubText(value);
            }
        }
        private string _physicianContact;

        [DataMember]
        public string PhysicianPhone
        {
            get
            {
                return _physicianPhone;
            }
            set
            {
                _physicianPhone = StringUtility.ScrubText(value);
            }
        }
        private string _physicianPhone;

        [DataMember]
        public string PhysicianEmail
        {
            get
            {
                return _physicianEmail;
            }
            set
            {
                _physicianEmail = StringUtility.ScrubText(value);
            }
        }
        private string _physicianEmail;

        [DataMember]
        public string PhysicianFax
        {
            get
            {
                return _physicianFax;
            }
            set
            {
                _physicianFax = StringUtility.ScrubText(value);
            }
        }
        private string _physicianFax;
        
        /// <summary>
        /// Three free address lines plus city, state, zip, country and province; state and province
        /// exist side by side, and nothing here requires one to be empty when the other is set.
        /// </summary>
        [DataMember]
        public string PhysicianAddressLine1
        {
            get
            {
                return _physicianAddressLine1;
            }
            set
            {
                _physicianAddressLine1 = StringUtility.ScrubText(value);
            }
        }
        private string _physicianAddressLine1;

        [DataMember]
        public string PhysicianAddressLine2
        {
            get
            {
                return _physicianAddressLine2;
            }
            set
            {
                _physicianAddressLine2 = StringUtility.ScrubText(value);
            }
        }
        private string _physicianAddressLine2;

        [DataMember]
        public string PhysicianAddressLine3
        {
            get
            {
                return _physicianAddressLine3;
            }
            set
            {
                _physicianAddressLine3 = StringUtility.ScrubText(value);
            }
        }
        private string _physicianAddressLine3;

        [DataMember]
        public string PhysicianCity
        {
            get
            {
                return _physicianCity;
            }
            set
            {
                _physicianCity = StringUtility.ScrubText(value);
            }
        }
        private string _physicianCity;

        /// <summary>
        /// Like every address part, state is free text with no lookup against a list of valid
        /// values.
        /// </summary>
        [DataMember]
        public string PhysicianState
        {
            get
            {
                return _physicianState;
            }
            set
            {
                _physicianState = StringUtility.ScrubText(value);
            }
        }
        private string _physicianState;

        [DataMember]
        public string PhysicianZip
        {
            get
            {
                return _physicianZip;
            }
            set
            {
                _physicianZip = StringUtility.ScrubText(value);
            }
        }
        private string _physicianZip;

        [DataMember]
        public string PhysicianCountry
        {
            get
            {
                return _physicianCountry;
            }
            set
            {
                _physicianCountry = StringUtility.ScrubText(value);
            }
        }
        private string _physicianCountry;

        [DataMember]
        public string PhysicianProvince
        {
            get
            {
                return _physicianProvince;
            }
            set
            {
                _physicianProvince = StringUtility.ScrubText(value);
            }
        }
        private string _physicianProvince;
        
        /// <summary>
        /// Primary insurance provider block: provider name, address, phone, email and fax, the
        /// policy and group numbers, and a contact person for that provider.
        /// </summary>
        [DataMember]
        public string PrimaryProvider 
        { 
            get
            {
                return _primaryProvider;
            }
            set
            {
                _primaryProvider = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProvider;

        [DataMember]
        public string PrimaryProviderAddressLine1
        {
            get
            {
                return _primaryProviderAddressLine1;
            }
            set
            {
                _primaryProviderAddressLine1 = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderAddressLine1;

        [DataMember]
        public string PrimaryProviderAddressLine2
        {
            get
            {
                return _primaryProviderAddressLine2;
            }
            set
            {
                _primaryProviderAddressLine2 = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderAddressLine2;

        [DataMember]
        public string PrimaryProviderAddressLine3
        {
            get
            {
                return _primaryProviderAddressLine3;
            }
            set
            {
                _primaryProviderAddressLine3 = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderAddressLine3;

        [DataMember]
        public string PrimaryProviderCity
        {
            get
            {
                return _primaryProviderCity;
            }
            set
            {
                _primaryProviderCity = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderCity;

        [DataMember]
        public string PrimaryProviderState
        {
            get
            {
                return _primaryProviderState;
            }
            set
            {
                _primaryProviderState = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderState;

        [DataMember]
        public string PrimaryProviderZip
        {
            get
            {
                return _primaryProviderZip;
            }
            set
            {
                _primaryProviderZip = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderZip;

        [DataMember]
        public string PrimaryProviderCountry
        {
            get
            {
                return _primaryProviderCountry;
            }
            set
            {
                _primaryProviderCountry = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderCountry;

        [DataMember]
        public string PrimaryProviderProvince
        {
            get
            {
                return _primaryProviderProvince;
            }
            set
            {
                _primaryProviderProvince = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderProvince;


        [DataMember]
        public string PrimaryProviderPhone
        {
            get
            {
                return _primaryProviderPhone;
            }
            set
            {
                _primaryProviderPhone = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderPhone;

        [DataMember]
        public string PrimaryProviderEmail
        {
            get
            {
                return _primaryProviderEmail;
            }
            set
            {
                _primaryProviderEmail = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderEmail;
        
        [DataMember]
        public string PrimaryProviderFax
        {
            get
            {
                return _primaryProviderFax;
            }
            set
            {
                _primaryProviderFax = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderFax;

        /// <summary>
        /// Policy and group numbers are strings, so leading zeros and letters survive; they are
        /// scrubbed like every other text field but not validated.
        /// </summary>
        [DataMember]
        public string PrimaryProviderPolicyNumber
        {
            get
            {
                return _primaryProviderPolicyNumber;
            }
            set
            {
                _primaryProviderPolicyNumber = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderPolicyNumber;

        [DataMember]
        public string PrimaryProviderGroupNumber
        {
            get
            {
                return _primaryProviderGroupNumber;
            }
            set
            {
                _primaryProviderGroupNumber = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderGroupNumber;

        /// <summary>
        /// Contact person for the primary provider; name, relationship and number are free text,
        /// and only the birthdate below is typed.
        /// </summary>
        [DataMember]
        public string PrimaryProviderContactName
        {
            get
            {
                return _primaryProviderContactName;
            }
            set
            {
                _primaryProviderContactName = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderContactName;

        [DataMember]
        public string PrimaryProviderContactRelationshipToStudent
        {
            get
            {
                return _primaryProviderContactRelationshipToStudent;
            }
            set
            {
                _primaryProviderContactRelationshipToStudent = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderContactRelationshipToStudent;

        [DataMember]
        public string PrimaryProviderContactNumber
        {
            get
            {
                return _primaryProviderContactNumber;
            }
            set
            {
                _primaryProviderContactNumber = StringUtility.ScrubText(value);
            }
        }
        private string _primaryProviderContactNumber;

        /// <summary>
        /// An auto-property with no scrubbing, like every DateTime? member here; null means no
        /// birthdate was given, and no range is enforced.
        /// </summary>
        [DataMember]
        public DateTime? PrimaryProviderContactBirthdate { get; set; }

        /// <summary>
        /// The secondary provider block mirrors the primary one field for field with the same
        /// scrubbing. Nothing here requires a secondary provider to be present when a primary one
        /// is, or the reverse.
        /// </summary>
        [DataMember]
        public string SecondaryProvider
        {
            get
            {
                return _secondaryProvider;
            }
            set
            {
                _secondaryProvider = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProvider;

        [DataMember]
        public string SecondaryProviderAddressLine1
        {
            get
            {
                return _secondaryProviderAddressLine1;
            }
            set
            {
                _secondaryProviderAddressLine1 = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderAddressLine1;

        [DataMember]
        public string SecondaryProviderAddressLine2
        {
            get
            {
                return _secondaryProviderAddressLine2;
            }
            set
            {
                _secondaryProviderAddressLine2 = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderAddressLine2;

        [DataMember]
        public string SecondaryProviderAddressLine3
        {
            get
            {
                return _secondaryProviderAddressLine3;
            }
            set
            {
                _secondaryProviderAddressLine3 = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderAddressLine3;

        [DataMember]
        public string SecondaryProviderCity
        {
            get
            {
                return _secondaryProviderCity;
            }
            set
            {
                _secondaryProviderCity = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderCity;

        [DataMember]
        public string SecondaryProviderState
        {
            get
            {
                return _secondaryProviderState;
            }
            set
            {
                _secondaryProviderState = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderState;

        [DataMember]
        public string SecondaryProviderZip
        {
            get
            {
                return _secondaryProviderZip;
            }
            set
            {
                _secondaryProviderZip = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderZip;

        [DataMember]
        public string SecondaryProviderCountry
        {
            get
            {
                return _secondaryProviderCountry;
            }
            set
            {
                _secondaryProviderCountry = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderCountry;

        [DataMember]
        public string SecondaryProviderProvince
        {
            get
            {
                return _secondaryProviderProvince;
            }
            set
            {
                _secondaryProviderProvince = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderProvince;

        [DataMember]
        public string SecondaryProviderPhone
        {
            get
            {
                return _secondaryProviderPhone;
            }
            set
            {
                _secondaryProviderPhone = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderPhone;

        [DataMember]
        public string SecondaryProviderEmail
        {
            get
            {
                return _secondaryProviderEmail;
            }
            set
            {
                _secondaryProviderEmail = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderEmail;

        [DataMember]
        public string SecondaryProviderFax
        {
            get
            {
                return _secondaryProviderFax;
            }
            set
            {
                _secondaryProviderFax = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderFax;

        [DataMember]
        public string SecondaryProviderPolicyNumber
        {
            get
            {
                return _secondaryProviderPolicyNumber;
            }
            set
            {
                _secondaryProviderPolicyNumber = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderPolicyNumber;

        [DataMember]
        public string SecondaryProviderGroupNumber
        {
            get
            {
                return _secondaryProviderGroupNumber;
            }
            set
            {
                _secondaryProviderGroupNumber = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderGroupNumber;

        [DataMember]
        public string SecondaryProviderContactName
        {
            get
            {
                return _secondaryProviderContactName;
            }
            set
            {
                _secondaryProviderContactName = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderContactName;

        [DataMember]
        public string SecondaryProviderContactRelationshipToStudent
        {
            get
            {
                return _secondaryProviderContactRelationshipToStudent;
            }
            set
            {
                _secondaryProviderContactRelationshipToStudent = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderContactRelationshipToStudent;

        [DataMember]
        public string SecondaryProviderContactNumber
        {
            get
            {
                return _secondaryProviderContactNumber;
            }
            set
            {
                _secondaryProviderContactNumber = StringUtility.ScrubText(value);
            }
        }
        private string _secondaryProviderContactNumber;

        /// <summary>
        /// Same rule as the primary contact's birthdate: nullable, not scrubbed and not checked
        /// against any range.
        /// </summary>
        [DataMember]
        public DateTime? SecondaryProviderContactBirthdate { get; set; }

        /// <summary>
        /// Health card number, stored as scrubbed text with no check on length or format.
        /// </summary>
        [DataMember]
        public string CanadianHealthCardNumber
        {
            get
            {
                return _canandianHealthCardNumber;
            }
            set
            {
                _canandianHealthCardNumber = StringUtility.ScrubText(value);
            }
        }
        private string _canandianHealthCardNumber;
        
        /// <summary>
        /// Nullable and not compared with any date here, so a card with a past expiry is still held
        /// and saved as given.
        /// </summary>
        [DataMember]
        public DateTime? CardExpiryDate { get; set; }


        /// <summary>
        /// Province the card comes from, held as free text and independent of the physician and
        /// provider province fields above.
        /// </summary>
        [DataMember]
        public string FromProvince
        {
            get
            {
                return _fromProvince;
            }
            set
            {
                _fromProvince = StringUtility.ScrubText(value);
            }
        }
        private string _fromProvince;

        #endregion

        /// <summary>
        /// Builds a summary for one student. school_id is set first, then the provider chosen for
        /// that school receives the object, the student id and the logged-in user. The object is
        /// returned whatever the provider did to it, and the method never returns null.
        /// </summary>
        public static StudentMedicalSummary StudentMedicalSummaryPrep(int schoolId, int studentId, int loggedInUserId)
        {
            // school_id must be set here, because UpdateObject later reads school_id.Value and
            // would throw InvalidOperationException if it were still null.
            var healthDetails = new StudentMedicalSummary { school_id = schoolId };
            // The provider gets the object itself rather than returning a new one, so anything it
            // fills is left in place on healthDetails.
            DbProviderFactory.GetDbProvider(schoolId).StudentMedicalSummaryPrep(loggedInUserId, studentId, healthDetails);

            return healthDetails;
        }

        /// <summary>
        /// Saves the whole summary through the provider for its school. Precondition: school_id is
        /// set, as StudentMedicalSummaryPrep does, since school_id.Value throws
        /// InvalidOperationException when it is null.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            // The BaseObj hook is called first, before the provider is reached, as in every save
            // and delete in these medical classes.
            NotLoadedFromDb();

            // The whole object is passed, so the provider sees every field at once rather than
            // only the changed ones.
            DbProviderFactory.GetDbProvider(school_id.Value).StudentMedicalSummarySave(loggedInUserId, this);

            // Returns 0 on every call; the result carries no id or row count.
            return 0;
        }
    }
}
