/*
 * Holds one imported row of a student's medical summary as scrubbed text, then turns it into a
 * typed record and saves it. Every property setter passes its value through
 * StringUtility.ScrubText, so the getters return the scrubbed form whether the value was set by
 * code or by the data contract serializer. Save first checks whether the school's address country
 * is Canada, then calls PopulateDataObject. That method copies each field into the cached
 * StudentMedicalSummary, converts yes/no text and dates, resolves countries and US states through
 * the data provider, and checks e-mail addresses. Any failed check throws before Update is called,
 * so a bad row writes nothing, and SampleRecords supplies two complete rows built from the same
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedical.Import;
using quateBex.nBusObjInterfaces.nUserManagement;
using clEnum;

namespace sellaRel.nMedical.Import
{
    /// <summary>
    /// Only members marked with DataMember take part in data contract serialization; every text
    /// property below carries that mark, so all of them travel with the item.
    /// </summary>
    [DataContract]
    public class StudentMedicalSummaryImportItem : MedicalImportItem
    {
        /// <summary>
        /// Created on first read and kept in the inherited _dataObject field, so
        /// PopulateDataObject, MakeDirty and Update inside Save all work on the same
        /// StudentMedicalSummary instance. A second Save on the same item reuses that instance and
        /// overwrites what it holds.
        /// </summary>
        public override IBaseObj DataObject
        {
            get
            {
                return _dataObject ?? (_dataObject = new StudentMedicalSummary());
            }
        }

        /// <summary>
        /// Fixed code that tags every item of this class as the student medical summary import
        /// type, whatever its field values are.
        /// </summary>
        public override cEnum.MedicalImportType ImportTypeCode
        {
            get
            {
                return cEnum.MedicalImportType.StudentMedicalSummary;
            }
        }

        /// <summary>
        /// Raw yes/no text. PopulateDataObject turns it into the record's flag through the
        /// inherited GetBoolean, and school insurance, insurance on file and permission to treat
        /// take the same path.
        /// </summary>
        private string _medicalFormReceived;
        [DataMember]
        [DALColumn("medical_form_received")]
        public string MedicalFormReceived
        {
            get
            {
                return _medicalFormReceived;
            }
            // Scrubs on every assignment, including the one the serializer makes, so no property
            // of this class ever holds text that skipped ScrubText.
            set
            {
                _medicalFormReceived = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Like the other yes/no fields, it stays text until PopulateDataObject converts it. An
        /// item that is only serialized and never saved keeps it as text.
        /// </summary>
        private string _schoolInsurance;
        [DALColumn("school_insurance")]
        [DataMember]
        public string SchoolInsurance
        {
            get
            {
                return _schoolInsurance;
            }
            set
            {
                _schoolInsurance = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Converted by GetBoolean in PopulateDataObject. Unlike permission to treat, no other
        /// field depends on its value.
        /// </summary>
        private string _insuranceOnFile;
        [DataMember]
        [DALColumn("insurance_on_file")]
        public string InsuranceOnFile
        {
            get
            {
                return _insuranceOnFile;
            }
            set
            {
                _insuranceOnFile = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// When GetBoolean reads this as true, PopulateDataObject also requires
        /// PermissionToTreatDate to produce a date. If it does not, the row fails with a
        /// required-field error for "Authorized as of date".
        /// </summary>
        private string _permissionToTreat;
        [DataMember]
        [DALColumn("permission_to_treat")]
        public string PermissionToTreat
        {
            get
            {
                return _permissionToTreat;
            }
            set
            {
                _permissionToTreat = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Kept as text here and parsed only in PopulateDataObject by GetDateTime. Any error is
        /// reported under the label "Authorized as of date", not under this property's name.
        /// </summary>
        private string _permissionToTreatDate;
        [DALColumn("permission_to_treat_date")]
        [DataMember]
        public string PermissionToTreatDate
        {
            get
            {
                return _permissionToTreatDate;
            }
            set
            {
                _permissionToTreatDate = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Copied into the record unchanged apart from scrubbing; no lookup or format check
        /// applies.
        /// </summary>
        private string _preferredHospital;
        [DataMember]
        [DALColumn("preferred_hospital")]
        public string PreferredHospital
        {
            get
            {
                return _preferredHospital;
            }
            set
            {
                _preferredHospital = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// The physician's name, phone and fax are copied as given. Only the e-mail, country and
        /// state of the physician block are checked.
        /// </summary>
        private string _physicianContact;
        [DALColumn("physician_contact")]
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

        /// <summary>
        /// No phone format is enforced; any scrubbed text is stored.
        /// </summary>
        private string _physicianPhone;
        [DALColumn("physician_phone")]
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

        /// <summary>
        /// Optional. An empty value skips the format check, and anything else must pass
        /// StringUtility.IsValidEmailAddress or the row fails with a not-valid error for "Physician
        /// email address".
        /// </summary>
        private string _physicianEmail;
        [DataMember]
        [DALColumn("physician_email")]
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

        private string _physicianFax;
        [DataMember]
        [DALColumn("physician_fax")]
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

        /// <summary>
        /// The three address lines, the city and the zip are stored as free text with no checks, so
        /// foreign formats are accepted.
        /// </summary>
        private string _physicianAddressLine1;
        [DataMember]
        [DALColumn("physician_address_line_1")]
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

        private string _physicianAddressLine2;
        [DataMember]
        [DALColumn("physician_address_line_2")]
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

        private string _physicianAddressLine3;
        [DataMember]
        [DALColumn("physician_address_line_3")]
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

        private string _physicianCity;
        [DataMember]
        [DALColumn("physician_city")]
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

        /// <summary>
        /// One input serves for either a US state or any other region. After the country resolves,
        /// PopulateDataObject stores it as a validated state code when the country is the United
        /// States, and otherwise as free text in the province field.
        /// </summary>
        private string _physicianStateProvince;
        [DALColumn("physician_state_province")]
        [DataMember]
        public string PhysicianStateProvince
        {
            get
            {
                return _physicianStateProvince;
            }
            set
            {
                _physicianStateProvince = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// No postal-code check is made, so a zip that does not match its state is still accepted.
        /// </summary>
        private string _physicianZip;
        [DataMember]
        [DALColumn("physician_zip")]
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

        /// <summary>
        /// Accepts either a country name or a country code, matched without regard to case.
        /// PopulateDataObject replaces it with the provider's canonical country name before the
        /// state lookup uses it.
        /// </summary>
        private string _physicianCountry;
        [DataMember]
        [DALColumn("physician_country")]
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

        /// <summary>
        /// The primary insurance block follows the physician block's rules. Its country and state
        /// are resolved the same way, its e-mail is checked, and its errors use "Primary Insurance"
        /// labels.
        /// </summary>
        private string _primaryProvider;
        [DataMember]
        [DALColumn("primary_provider")]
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

        private string _primaryProviderAddressLine1;
        [DALColumn("primary_provider_address_line_1")]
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

        private string _primaryProviderAddressLine2;
        [DataMember]
        [DALColumn("primary_provider_address_line_2")]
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

        private string _primaryProviderAddressLine3;
        [DataMember]
        [DALColumn("primary_provider_address_line_3")]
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

        private string _primaryProviderCity;
        [DataMember]
        [DALColumn("primary_provider_city")]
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

        /// <summary>
        /// Becomes PrimaryProviderState when the resolved country is the United States and a state
        /// matches. Otherwise it is stored as PrimaryProviderProvince.
        /// </summary>
        private string _primaryProviderStateProvince;
        [DataMember]
        [DALColumn("primary_provider_state_province")]
        public string PrimaryProviderStateProvince
        {
            get
            {
                return _primaryProviderStateProvince;
            }
            set
            {
                _primaryProviderStateProvince = StringUtility.ScrubText(value);
            }
        }

        private string _primaryProviderZip;
        [DALColumn("primary_provider_zip")]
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

        /// <summary>
        /// Resolved through GetValidCountry under the label "Primary Insurance Country". A blank
        /// value is allowed and also turns off state validation for this block.
        /// </summary>
        private string _primaryProviderCountry;
        [DataMember]
        [DALColumn("primary_provider_country")]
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

        private string _primaryProviderPhone;
        [DALColumn("primary_provider_phone")]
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

        /// <summary>
        /// Validated under "Primary Insurance email address"; a blank value passes.
        /// </summary>
        private string _primaryProviderEmail;
        [DALColumn("primary_provider_email")]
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

        private string _primaryProviderFax;
        [DataMember]
        [DALColumn("primary_provider_fax")]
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

        /// <summary>
        /// Policy and group numbers are stored exactly as scrubbed, whatever their format, for
        /// example digits with dashes or letters mixed with digits.
        /// </summary>
        private string _primaryProviderPolicyNumber;
        [DALColumn("primary_provider_policy_number")]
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

        private string _primaryProviderGroupNumber;
        [DataMember]
        [DALColumn("primary_provider_group_number")]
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

        private string _primaryProviderContactName;
        [DataMember]
        [DALColumn("primary_provider_contact_name")]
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

        private string _primaryProviderContactRelationshipToStudent;
        [DataMember]
        [DALColumn("primary_provider_contact_relationship_to_student")]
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

        private string _primaryProviderContactNumber;
        [DALColumn("primary_provider_contact_number")]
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

        /// <summary>
        /// Parsed by GetDateTime under "Primary Insurance Contact Birthdate". Unlike the permission
        /// date, no rule makes it required.
        /// </summary>
        private string _primaryProviderContactBirthdate;
        [DALColumn("primary_provider_contact_birthdate")]
        [DataMember]
        public string PrimaryProviderContactBirthdate
        {
            get
            {
                return _primaryProviderContactBirthdate;
            }
            set
            {
                _primaryProviderContactBirthdate = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// The secondary insurance block mirrors the primary one field for field, with "Secondary
        /// Insurance" labels in its errors.
        /// </summary>
        private string _secondaryProvider;
        [DataMember]
        [DALColumn("secondary_provider")]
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

        private string _secondaryProviderAddressLine1;
        [DataMember]
        [DALColumn("secondary_provider_address_line_1")]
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

        private string _secondaryProviderAddressLine2;
        [DataMember]
        [DALColumn("secondary_provider_address_line_2")]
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

        private string _secondaryProviderAddressLine3;
        [DataMember]
        [DALColumn("secondary_provider_address_line_3")]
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

        private string _secondaryProviderCity;
        [DataMember]
        [DALColumn("secondary_provider_city")]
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

        /// <summary>
        /// Resolved after SecondaryProviderCountry in the same way as the other blocks; for a
        /// non-US country it falls back to the province field.
        /// </summary>
        private string _secondaryProviderStateProvince;
        [DataMember]
        [DALColumn("secondary_provider_state_province")]
        public string SecondaryProviderStateProvince
        {
            get
            {
                return _secondaryProviderStateProvince;
            }
            set
            {
                _secondaryProviderStateProvince = StringUtility.ScrubText(value);
            }
        }

        private string _secondaryProviderZip;
        [DALColumn("secondary_provider_zip")]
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

        /// <summary>
        /// Resolved to the provider's country name. A value the provider does not know fails the
        /// row under "Secondary Insurance Country".
        /// </summary>
        private string _secondaryProviderCountry;
        [DataMember]
        [DALColumn("secondary_provider_country")]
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

        private string _secondaryProviderPhone;
        [DataMember]
        [DALColumn("secondary_provider_phone")]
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

        /// <summary>
        /// Checked only when it is not empty, under "Secondary Insurance email address".
        /// </summary>
        private string _secondaryProviderEmail;
        [DALColumn("secondary_provider_email")]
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

        private string _secondaryProviderFax;
        [DataMember]
        [DALColumn("secondary_provider_fax")]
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

        private string _secondaryProviderPolicyNumber;
        [DataMember]
        [DALColumn("secondary_provider_policy_number")]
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

        private string _secondaryProviderGroupNumber;
        [DataMember]
        [DALColumn("secondary_provider_group_number")]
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

        private string _secondaryProviderContactName;
        [DataMember]
        [DALColumn("secondary_provider_contact_name")]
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

        private string _secondaryProviderContactRelationshipToStudent;
        [DataMember]
        [DALColumn("secondary_provider_contact_relationship_to_student")]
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

        private string _secondaryProviderContactNumber;
        [DALColumn("secondary_provider_contact_number")]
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

        /// <summary>
        /// Parsed under "Secondary Insurance Contact Birthdate"; empty input is passed to
        /// GetDateTime like any other value.
        /// </summary>
        private string _secondaryProviderContactBirthdate;
        [DataMember]
        [DALColumn("secondary_provider_contact_birthdate")]
        public string SecondaryProviderContactBirthdate
        {
            get
            {
                return _secondaryProviderContactBirthdate;
            }
            set
            {
                _secondaryProviderContactBirthdate = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// The three Canadian health card fields are always accepted and scrubbed.
        /// PopulateDataObject copies them only when the school's address country is exactly
        /// "Canada", and for other schools they are dropped without error.
        /// </summary>
        private string _canadianHealthCardNumber;
        [DataMember]
        [DALColumn("canadian_health_card_number")]
        public string CanadianHealthCardNumber
        {
            get
            {
                return _canadianHealthCardNumber;
            }
            set
            {
                _canadianHealthCardNumber = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Parsed as a date only for Canadian schools, so malformed text here fails a Canadian
        /// school's row but is ignored for any other school.
        /// </summary>
        private string _cardExpiryDate;
        [DALColumn("card_expiry_date")]
        [DataMember]
        public string CardExpiryDate
        {
            get
            {
                return _cardExpiryDate;
            }
            set
            {
                _cardExpiryDate = StringUtility.ScrubText(value);
            }
        }

        private string _fromProvince;
        [DataMember]
        [DALColumn("from_province")]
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

        /// <summary>
        /// Builds a new list on every read, so callers can change the returned items without
        /// affecting later reads. The first sample sets permission to "Yes" and gives a date, which
        /// meets the required-date rule. The second sets permission to "No" and leaves the date
        /// out, which is allowed because the rule applies only to a granted permission. Both give
        /// the country as a full name and the states as short codes, which GetValidState tries
        /// against state_province_code once no name matches. Both also fill the Canadian fields,
        /// which Save keeps only for Canadian schools.
        /// </summary>
        public override List<IMedicalImportItem> SampleRecords
        {
            get
            {
                return new List<IMedicalImportItem>
                {
                    new StudentMedicalSummaryImportItem
                    {
                        // StudentId is set alongside the text fields because PopulateDataObject
                        // reads StudentId.Value, so a row without a student cannot be saved.
                        StudentId = 1569066,
                        MedicalFormReceived = "Yes",
                        SchoolInsurance = "Yes",
                        InsuranceOnFile = "Yes",
                        PermissionToTreat = "Yes",
                        PermissionToTreatDate = "2015-01-03",
                        PreferredHospital = "St. Francis Roper Hospital",
                        PhysicianContact = "Dr. Alice Morgan",
                        PhysicianPhone = "(843) 555-2512",
                        PhysicianEmail = "amorgan@example.com",
                        PhysicianFax = "(843) 555-2513",
                        PhysicianAddressLine1 = "2095 Henry Tecklenburg Dr.",
                        PhysicianCity = "Charleston",
                        PhysicianStateProvince = "SC",
                        PhysicianZip = "29414",
                        PhysicianCountry = "United States",
                        PrimaryProvider = "Mega Insurance Company",
                        PrimaryProviderAddressLine1 = "1234 Safety Drive",
                        PrimaryProviderCity = "New York",
                        PrimaryProviderStateProvince = "NY",
                        PrimaryProviderZip = "00100",
                        PrimaryProviderCountry = "United States",
                        PrimaryProviderPhone = "(212) 555-1212",
                        PrimaryProviderEmail = "insure@example.com",
                        PrimaryProviderFax = "(212) 555-2234",
                        PrimaryProviderPolicyNumber = "1234-6789-2245",
                        PrimaryProviderGroupNumber = "9384-2233-5522",
                        PrimaryProviderContactName = "John Smith",
                        PrimaryProviderContactRelationshipToStudent = "Father",
                        PrimaryProviderContactNumber = "(843) 555-1236",
                        PrimaryProviderContactBirthdate = "1976-11-10",
                        SecondaryProvider = "Mini Insurance Company",
                        SecondaryProviderAddressLine1 = "2345 Small Street",
                        SecondaryProviderCity = "Columbia",
                        SecondaryProviderStateProvince = "SC",
                        SecondaryProviderZip = "29456",
                        SecondaryProviderCountry = "United States",
                        SecondaryProviderPhone = "(803) 555-6282",
                        SecondaryProviderEmail = "small@example.com",
                        SecondaryProviderFax = "(803) 555-9234",
                        SecondaryProviderPolicyNumber = "653556",
                        SecondaryProviderGroupNumber = "565-32-333",
                        SecondaryProviderContactName = "Jane Smith",
                        SecondaryProviderContactRelationshipToStudent = "Mother",
                        SecondaryProviderContactNumber = "(843) 555-1237",
                        SecondaryProviderContactBirthdate = "1978-09-05",
                        CanadianHealthCardNumber = "ABCD1234",
                        CardExpiryDate = "2018-12-31",
                        FromProvince = "Ontario",
                    },
                    new StudentMedicalSummaryImportItem
                    {
                        StudentId = 1574374,
                        MedicalFormReceived = "No",
                        SchoolInsurance = "No",
                        InsuranceOnFile = "No",
                        PermissionToTreat = "No",
                        PreferredHospital = "Medical University of South Carolina",
                        PhysicianContact = "Dr. Horace Hill",
                        PhysicianPhone = "(843) 555-3784",
                        PhysicianEmail = "horace@example.com",
                        PhysicianFax = "(843) 555-2842",
                        PhysicianAddressLine1 = "171 Ashley Avenue",
                        PhysicianCity = "Charleston",
                        PhysicianStateProvince = "SC",
                        PhysicianZip = "29425",
                        PhysicianCountry = "United States",
                        PrimaryProvider = "Some Insurance Company",
                        PrimaryProviderAddressLine1 = "33 Some Drive",
                        PrimaryProviderCity = "Philadelphia",
                        PrimaryProviderStateProvince = "PA",
                        PrimaryProviderZip = "19111",
                        PrimaryProviderCountry = "United States",
                        PrimaryProviderPhone = "(215) 555-0038",
                        PrimaryProviderEmail = "eagles@example.com",
                        PrimaryProviderFax = "(215) 555-3842",
                        PrimaryProviderPolicyNumber = "Q45AX0303",
                        PrimaryProviderGroupNumber = "GR997713",
                        PrimaryProviderContactName = "Barry White",
                        PrimaryProviderContactRelationshipToStudent = "Father",
                        PrimaryProviderContactNumber = "(843) 555-5724",
                        PrimaryProviderContactBirthdate = "1969-03-01",
                        SecondaryProvider = "Another Insurance Company",
                        SecondaryProviderAddressLine1 = "2265 Another Street",
                        SecondaryProviderCity = "Lexington",
                        SecondaryProviderStateProvince = "KY",
                        SecondaryProviderZip = "40512",
                        SecondaryProviderCountry = "United States",
                        SecondaryProviderPhone = "(859) 555-3452",
                        SecondaryProviderEmail = "another@example.com",
                        SecondaryProviderFax = "(803) 555-0005",
                        SecondaryProviderPolicyNumber = "3141592",
                        SecondaryProviderGroupNumber = "653589793238",
                        SecondaryProviderContactName = "Barry White",
                        SecondaryProviderContactRelationshipToStudent = "Father",
                        SecondaryProviderContactNumber = "(843) 555-5724",
                        SecondaryProviderContactBirthdate = "1969-03-01",
                        CanadianHealthCardNumber = "XYZ456",
                        CardExpiryDate = "2022-12-31",
                        FromProvince = "Alberta",
                    },
                };
            }
        }

        /// <summary>
        /// Turns free text into the provider's canonical country name. Null or empty text returns
        /// null without querying the provider, so a blank country is allowed. A name match is tried
        /// first and a code match only when no name matches, and both ignore case. For example, if
        /// the provider lists name "Canada" with code "CA", both "canada" and "ca" return "Canada".
        /// No match throws the not-found error built for fieldName.
        /// </summary>
        internal static string GetValidCountry(IMedicalImportDataProvider dataProvider, string country, string fieldName)
        {
            if (string.IsNullOrEmpty(country))
            {
                return null;
            }
            // The list is fetched once per call and reused for both the name pass and the code
            // pass.
            var countries = dataProvider.GetCountries();
            // SingleOrDefault throws InvalidOperationException when two entries share the matching
            // name or code, so duplicate rows in the country data fail the import instead of one
            // being picked.
            var validCountry = countries.SingleOrDefault(c => string.Equals(c.country_name, country, StringComparison.OrdinalIgnoreCase))
                ?? countries.SingleOrDefault(c => string.Equals(c.country_code, country, StringComparison.OrdinalIgnoreCase));
            if (validCountry == null)
            {
                throw GetNotFoundException(fieldName);
            }
            return validCountry.country_name;
        }

        /// <summary>
        /// Returns a state code only for the United States. The country is compared with "United
        /// States" exactly and case-sensitively, which is why callers pass the country already
        /// resolved by GetValidCountry rather than the raw input. An input code works as long as
        /// the provider's canonical name for it is that exact string. Blank state text or any other
        /// country returns null without querying the provider, and the caller then keeps the raw
        /// text as a province.
        /// </summary>
        internal static string GetValidState(IMedicalImportDataProvider dataProvider, string country, string stateProvince, string fieldName)
        {
            if (string.IsNullOrEmpty(stateProvince) || country != "United States")
            {
                return null;
            }
            var states = dataProvider.GetStates();
            // The name is tried first and then the code, and the code is what is returned. If the
            // list holds "New York" with "NY", both "new york" and "ny" produce "NY". As with
            // countries, duplicate matches make SingleOrDefault throw.
            var state = states.SingleOrDefault(s => string.Equals(s.state_province_name, stateProvince, StringComparison.OrdinalIgnoreCase))
                ?? states.SingleOrDefault(s => string.Equals(s.state_province_code, stateProvince, StringComparison.OrdinalIgnoreCase));
            // For a US address an unknown state fails the row; it does not fall back to the
            // province field.
            if (state == null)
            {
                throw GetNotFoundException(fieldName);
            }
            return state.state_province_code;
        }

        /// <summary>
        /// Blank addresses pass and only non-empty ones are checked. It throws instead of returning
        /// a result, so PopulateDataObject stops at the first bad address.
        /// </summary>
        internal static void ValidateEmailAddress(string emailAddress, string fieldName)
        {
            if (!string.IsNullOrEmpty(emailAddress) && !StringUtility.IsValidEmailAddress(emailAddress))
            {
                throw GetNotValidException(fieldName);
            }
        }

        /// <summary>
        /// Copies the scrubbed properties into the cached StudentMedicalSummary in a fixed order,
        /// converting and validating as it goes. The first failing check throws and leaves later
        /// fields unset on that object. Because Save calls Update only after this returns, no
        /// partial record is written. isCanadian decides whether the health card fields are copied
        /// at all.
        /// </summary>
        private void PopulateDataObject(bool createTableEntries, bool isCanadian)
        {
            var dataObject = (StudentMedicalSummary)DataObject;
            dataObject.school_id = SchoolId;
            // .Value throws InvalidOperationException when StudentId holds no value, so every row
            // must name a student before this runs.
            dataObject.StudentId = StudentId.Value;
            dataObject.MedicalFormReceived = GetBoolean(MedicalFormReceived);
            dataObject.SchoolInsurance = GetBoolean(SchoolInsurance);
            dataObject.InsuranceOnFile = GetBoolean(InsuranceOnFile);
            dataObject.PermissionToTreat = GetBoolean(PermissionToTreat);
            // The flag and the date are both computed before the check below, which needs both. A
            // row whose permission text reads as true but whose date text gives no date fails
            // here. The same missing date with permission false is accepted, and comparing with
            // true means a flag that is not true never demands a date.
            dataObject.PermissionToTreatDate = GetDateTime(PermissionToTreatDate, "Authorized as of date");
            if (dataObject.PermissionToTreat == true && dataObject.PermissionToTreatDate == null)
            {
                throw GetRequiredFieldException("Authorized as of date");
            }
            dataObject.PreferredHospital = PreferredHospital;
            dataObject.PhysicianContact = PhysicianContact;
            dataObject.PhysicianPhone = PhysicianPhone;
            // The check comes before the assignment, so an invalid address never reaches the data
            // object.
            ValidateEmailAddress(PhysicianEmail, "Physician email address");
            dataObject.PhysicianEmail = PhysicianEmail;
            dataObject.PhysicianFax = PhysicianFax;
            dataObject.PhysicianAddressLine1 = PhysicianAddressLine1;
            dataObject.PhysicianAddressLine2 = PhysicianAddressLine2;
            dataObject.PhysicianAddressLine3 = PhysicianAddressLine3;
            dataObject.PhysicianCity = PhysicianCity;
            dataObject.PhysicianZip = PhysicianZip;
            // The country must be resolved before the state. GetValidState reads the resolved
            // value from the data object, and swapping these lines would make it read a country
            // not yet set for this row.
            dataObject.PhysicianCountry = GetValidCountry(DataProvider, PhysicianCountry, "Physician Country");
            dataObject.PhysicianState = GetValidState(DataProvider, dataObject.PhysicianCountry, PhysicianStateProvince, "Physician State");
            // When the state lookup returns nothing, the raw text is kept as a province: for a
            // non-US or blank country, or blank state text. For example, a country other than
            // "United States" with state text "Ontario" leaves PhysicianState null and stores
            // "Ontario" in PhysicianProvince. For a resolved US state the province field is left
            // untouched.
            if (string.IsNullOrEmpty(dataObject.PhysicianState))
            {
                dataObject.PhysicianProvince = PhysicianStateProvince;
            }
            dataObject.PrimaryProvider = PrimaryProvider;
            dataObject.PrimaryProviderAddressLine1 = PrimaryProviderAddressLine1;
            dataObject.PrimaryProviderAddressLine2 = PrimaryProviderAddressLine2;
            dataObject.PrimaryProviderAddressLine3 = PrimaryProviderAddressLine3;
            dataObject.PrimaryProviderCity = PrimaryProviderCity;
            dataObject.PrimaryProviderZip = PrimaryProviderZip;
            // Same resolution pattern as the physician block. The labels passed here are the names
            // that appear in not-found errors for the primary insurance.
            dataObject.PrimaryProviderCountry = GetValidCountry(DataProvider, PrimaryProviderCountry, "Primary Insurance Country");
            dataObject.PrimaryProviderState = GetValidState(DataProvider, dataObject.PrimaryProviderCountry, PrimaryProviderStateProvince, "Primary Insurance State");
            if (string.IsNullOrEmpty(dataObject.PrimaryProviderState))
            {
                dataObject.PrimaryProviderProvince = PrimaryProviderStateProvince;
            }
            dataObject.PrimaryProviderPhone = PrimaryProviderPhone;
            // Validated just before it is stored, as for the physician address.
            ValidateEmailAddress(PrimaryProviderEmail, "Primary Insurance email address");
            dataObject.PrimaryProviderEmail = PrimaryProviderEmail;
            dataObject.PrimaryProviderFax = PrimaryProviderFax;
            dataObject.PrimaryProviderPolicyNumber = PrimaryProviderPolicyNumber;
            dataObject.PrimaryProviderGroupNumber = PrimaryProviderGroupNumber;
            dataObject.PrimaryProviderContactName = PrimaryProviderContactName;
            dataObject.PrimaryProviderContactRelationshipToStudent = PrimaryProviderContactRelationshipToStudent;
            dataObject.PrimaryProviderContactNumber = PrimaryProviderContactNumber;
            // The contact birthdate is parsed with its own label so a bad date points at the right
            // field; there is no required rule.
            dataObject.PrimaryProviderContactBirthdate = GetDateTime(PrimaryProviderContactBirthdate, "Primary Insurance Contact Birthdate");
            dataObject.SecondaryProvider = SecondaryProvider;
            dataObject.SecondaryProviderAddressLine1 = SecondaryProviderAddressLine1;
            dataObject.SecondaryProviderAddressLine2 = SecondaryProviderAddressLine2;
            dataObject.SecondaryProviderAddressLine3 = SecondaryProviderAddressLine3;
            dataObject.SecondaryProviderCity = SecondaryProviderCity;
            dataObject.SecondaryProviderZip = SecondaryProviderZip;
            // The secondary block repeats the resolution and fallback steps with "Secondary
            // Insurance" labels. A failure here still leaves every earlier field set on the cached
            // object.
            dataObject.SecondaryProviderCountry = GetValidCountry(DataProvider, SecondaryProviderCountry, "Secondary Insurance Country");
            dataObject.SecondaryProviderState = GetValidState(DataProvider, dataObject.SecondaryProviderCountry, SecondaryProviderStateProvince, "Secondary Insurance State");
            if (string.IsNullOrEmpty(dataObject.SecondaryProviderState))
            {
                dataObject.SecondaryProviderProvince = SecondaryProviderStateProvince;
            }
            dataObject.SecondaryProviderPhone = SecondaryProviderPhone;
            ValidateEmailAddress(SecondaryProviderEmail, "Secondary Insurance email address");
            dataObject.SecondaryProviderEmail = SecondaryProviderEmail;
            dataObject.SecondaryProviderFax = SecondaryProviderFax;
            dataObject.SecondaryProviderPolicyNumber = SecondaryProviderPolicyNumber;
            dataObject.SecondaryProviderGroupNumber = SecondaryProviderGroupNumber;
            dataObject.SecondaryProviderContactName = SecondaryProviderContactName;
            dataObject.SecondaryProviderContactRelationshipToStudent = SecondaryProviderContactRelationshipToStudent;
            dataObject.SecondaryProviderContactNumber = SecondaryProviderContactNumber;
            dataObject.SecondaryProviderContactBirthdate = GetDateTime(SecondaryProviderContactBirthdate, "Secondary Insurance Contact Birthdate");
            // For non-Canadian schools these three fields keep whatever the data object already
            // held, which is the default for a new instance, and the row's values are ignored. The
            // expiry date is parsed only in this branch.
            if (isCanadian)
            {
                dataObject.CanadianHealthCardNumber = CanadianHealthCardNumber;
                dataObject.CardExpiryDate = GetDateTime(CardExpiryDate, "Card Expiry Date");
                dataObject.FromProvince = FromProvince;
            }
        }

        /// <summary>
        /// Saves one row. It works out from the school's address whether the school is Canadian,
        /// fills the data object, then marks it changed and updates it. loggedInUserId is used both
        /// for the address lookup and for Update.
        /// </summary>
        public override void Save(int loggedInUserId, bool createTableEntries)
        {
            // The comparison with "Canada" is exact and case-sensitive, so any other spelling of
            // the school's country counts as non-Canadian and the health card fields are skipped.
            var isCanadian = sellaRel.nSchoolInfo.SchoolAddress.SchoolAddressGet(SchoolId, loggedInUserId, 0).Country == "Canada";
            PopulateDataObject(createTableEntries, isCanadian);
            // Reached only when every check in PopulateDataObject has passed. The object is
            // flagged as changed after all its fields are set and just before Update runs.
            DataObject.MakeDirty();
            DataObject.Update(loggedInUserId, null);
        }
    }
}
