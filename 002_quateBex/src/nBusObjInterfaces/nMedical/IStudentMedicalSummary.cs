/*
 * Contract for a student's medical summary: form, insurance and permission-to-treat flags, a
 * preferred hospital, the primary physician's contact details, primary and secondary insurance
 * providers with contact person details, and a Canadian health card. The two insurance blocks
 * mirror each other field for field after their Primary or Secondary prefix.
 */
using System;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IStudentMedicalSummary : quateBex.nBusObjInterfaces.IBaseObj 
    {
        int StudentId { get; set; }
        bool MedicalFormReceived { get; set; }
        bool SchoolInsurance { get; set; }
        bool InsuranceOnFile { get; set; }
        bool PermissionToTreat { get; set; }
        /// <summary>
        /// Nullable, so a date can be missing even when PermissionToTreat is true.
        /// </summary>
        DateTime? PermissionToTreatDate { get; set; }

        string PreferredHospital { get; set; }

        //PCP Physician
        string PhysicianContact { get; set; }
        string PhysicianPhone { get; set; }
        string PhysicianEmail { get; set; }
        string PhysicianFax { get; set; }
        /// <summary>
        /// Physician addresses allow three street lines plus both State and Province fields
        /// alongside Zip and Country.
        /// </summary>
        string PhysicianAddressLine1 { get; set; }
        string PhysicianAddressLine2 { get; set; }
        string PhysicianAddressLine3 { get; set; }
        string PhysicianCity { get; set; }
        string PhysicianState { get; set; }
        string PhysicianZip { get; set; }
        string PhysicianCountry { get; set; }
        string PhysicianProvince { get; set; }

        //Primary Insurance
        string PrimaryProvider { get; set; }
        string PrimaryProviderAddressLine1 { get; set; }
        string PrimaryProviderAddressLine2 { get; set; }
        string PrimaryProviderAddressLine3 { get; set; }
        string PrimaryProviderCity { get; set; }
        string PrimaryProviderState { get; set; }
        string PrimaryProviderZip { get; set; }
        string PrimaryProviderCountry { get; set; }
        string PrimaryProviderProvince { get; set; }
        string PrimaryProviderPhone { get; set; }
        string PrimaryProviderEmail { get; set; }
        string PrimaryProviderFax { get; set; }
        /// <summary>
        /// Policy and group numbers are strings, which keeps leading zeros and letters.
        /// </summary>
        string PrimaryProviderPolicyNumber { get; set; }
        string PrimaryProviderGroupNumber { get; set; }
        /// <summary>
        /// ContactName through ContactBirthdate describe the insurance contact person, whose
        /// relationship to the student is free text.
        /// </summary>
        string PrimaryProviderContactName { get; set; }
        string PrimaryProviderContactRelationshipToStudent { get; set; }
        string PrimaryProviderContactNumber { get; set; }
        /// <summary>
        /// The contact birthdate is nullable, so it may be left unset.
        /// </summary>
        DateTime? PrimaryProviderContactBirthdate { get; set; }

        //Secondary Insurance
        string SecondaryProvider { get; set; }
        string SecondaryProviderAddressLine1 { get; set; }
        string SecondaryProviderAddressLine2 { get; set; }
        string SecondaryProviderAddressLine3 { get; set; }
        string SecondaryProviderCity { get; set; }
        string SecondaryProviderState { get; set; }
        string SecondaryProviderZip { get; set; }
        string SecondaryProviderCountry { get; set; }
        string SecondaryProviderProvince { get; set; }
        string SecondaryProviderPhone { get; set; }
        string SecondaryProviderEmail { get; set; }
        string SecondaryProviderFax { get; set; }
        string SecondaryProviderPolicyNumber { get; set; }
        string SecondaryProviderGroupNumber { get; set; }
        string SecondaryProviderContactName { get; set; }
        string SecondaryProviderContactRelationshipToStudent { get; set; }
        string SecondaryProviderContactNumber { get; set; }
        DateTime? SecondaryProviderContactBirthdate { get; set; }

        /// <summary>
        /// The card number is a string with a nullable expiry date; FromProvince is free text.
        /// </summary>
        string CanadianHealthCardNumber { get; set; }
        DateTime? CardExpiryDate { get; set; }
        
        string FromProvince { get; set; }
    }
}
