using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nMedical.ContactCard;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nMedical.ContactCard
{
  /// <summary>
  /// Medical contact card student class.
  /// </summary>
  [DataContract]
  public class MedicalContactCardStudent
  {
    #region Properties

    /// <summary>
    /// Gets or sets id.
    /// </summary>
    [DALColumn("id")]
    public int Id { get; set; }

    /// <summary>
    /// Gets or sets name.
    /// </summary>
    [DataMember]
    [DALColumn("name")]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets photo url.
    /// </summary>
    [DataMember]
    [DALColumn("photo_url")]
    public string PhotoUrl { get; set; }

    /// <summary>
    /// Gets or sets gender.
    /// </summary>
    [DataMember]
    [DALColumn("gender")]
    public string Gender { get; set; }

    /// <summary>
    /// Gets or sets the birth date.
    /// </summary>
    [DataMember]
    [DALColumn("dob")]
    public DateTime? BirthDate { get; set; }

    /// <summary>
    /// Gets or sets the preferred hospital.
    /// </summary>
    [DataMember]
    [DALColumn("preferred_hospital")]
    public string PreferredHospital { get; set; }

    /// <summary>
    /// Gets or sets indicates if permission to treat is granted.
    /// </summary>
    [DataMember]
    [DALColumn("permission_to_treat")]
    public bool PermissionToTreat { get; set; }

    /// <summary>
    /// Gets or sets the permission to treat date.
    /// </summary>
    [DataMember]
    [DALColumn("permission_to_treat_date")]
    public DateTime? PermissionToTreatDate { get; set; }

    /// <summary>
    /// Gets or sets the physician name.
    /// </summary>
    [DataMember]
    [DALColumn("physician_contact")]
    public string PhysicianName { get; set; }

    /// <summary>
    /// Gets or sets the physician address line 1.
    /// </summary>
    [DataMember]
    [DALColumn("physician_addressline1")]
    public string PhysicianAddressLine1 { get; set; }

    /// <summary>
    /// Gets or sets the physician address line 2.
    /// </summary>
    [DataMember]
    [DALColumn("physician_addressline2")]
    public string PhysicianAddressLine2 { get; set; }

    /// <summary>
    /// Gets or sets the physician address line 3.
    /// </summary>
    [DataMember]
    [DALColumn("physician_addressline3")]
    public string PhysicianAddressLine3 { get; set; }

    /// <summary>
    /// Gets or sets the physician city.
    /// </summary>
    [DataMember]
    [DALColumn("physician_city")]
    public string PhysicianCity { get; set; }

    /// <summary>
    /// Gets or sets the physician state province.
    /// </summary>
    [DataMember]
    [DALColumn("physician_state_province")]
    public string PhysicianStateProvince { get; set; }

    /// <summary>
    /// Gets or sets the physician zip.
    /// </summary>
    [DataMember]
    [DALColumn("physician_zip")]
    public string PhysicianZip { get; set; }

    /// <summary>
    /// Gets or sets the physician phone.
    /// </summary>
    [DataMember]
    [DALColumn("physician_phone")]
    public string PhysicianPhone { get; set; }

    /// <summary>
    /// Gets or sets the physician email.
    /// </summary>
    [DataMember]
    [DALColumn("physician_email")]
    public string PhysicianEmail { get; set; }

    /// <summary>
    /// Gets or sets the primary provider.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider")]
    public string PrimaryProvider { get; set; }

    /// <summary>
    /// Gets or sets the primary provider address line 1.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_addressline1")]
    public string PrimaryProviderAddressLine1 { get; set; }

    /// <summary>
    /// Gets or sets the primary provider address line 2.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_addressline2")]
    public string PrimaryProviderAddressLine2 { get; set; }

    /// <summary>
    /// Gets or sets the primary provider address line 3.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_addressline3")]
    public string PrimaryProviderAddressLine3 { get; set; }

    /// <summary>
    /// Gets or sets the primary provider city.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_city")]
    public string PrimaryProviderCity { get; set; }

    /// <summary>
    /// Gets or sets the primary provider state province.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_state_province")]
    public string PrimaryProviderStateProvince { get; set; }

    /// <summary>
    /// Gets or sets the primary provider zip.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_zip")]
    public string PrimaryProviderZip { get; set; }

    /// <summary>
    /// Gets or sets the primary provider phone.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_phone")]
    public string PrimaryProviderPhone { get; set; }

    /// <summary>
    /// Gets or sets the primary provider policy number.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_policy_number")]
    public string PrimaryProviderPolicyNumber { get; set; }

    /// <summary>
    /// Gets or sets the primary provider group number.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_group_number")]
    public string PrimaryProviderGroupNumber { get; set; }

    /// <summary>
    /// Gets or sets the primary provider contact name.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_contact_name")]
    public string PrimaryProviderContactName { get; set; }

    /// <summary>
    /// Gets or sets the primary provider contact relationship.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_contact_relationship_to_student")]
    public string PrimaryProviderContactRelationship { get; set; }

    /// <summary>
    /// Gets or sets the primary provider contact phone.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_contact_number")]
    public string PrimaryProviderContactPhone { get; set; }

    /// <summary>
    /// Gets or sets the primary provider contact birth date.
    /// </summary>
    [DataMember]
    [DALColumn("primary_provider_contact_birthdate")]
    public DateTime? PrimaryProviderContactBirthdate { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider")]
    public string SecondaryProvider { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider address line 1.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_addressline1")]
    public string SecondaryProviderAddressLine1 { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider address line 2.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_addressline2")]
    public string SecondaryProviderAddressLine2 { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider address line 3.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_addressline3")]
    public string SecondaryProviderAddressLine3 { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider city.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_city")]
    public string SecondaryProviderCity { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider state province.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_state_province")]
    public string SecondaryProviderStateProvince { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider zip.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_zip")]
    public string SecondaryProviderZip { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider phone.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_phone")]
    public string SecondaryProviderPhone { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider policy number.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_policy_number")]
    public string SecondaryProviderPolicyNumber { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider group number.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_group_number")]
    public string SecondaryProviderGroupNumber { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider contact name.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_contact_name")]
    public string SecondaryProviderContactName { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider contact relationship.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_contact_relationship_to_student")]
    public string SecondaryProviderContactRelationship { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider contact phone.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_contact_number")]
    public string SecondaryProviderContactPhone { get; set; }

    /// <summary>
    /// Gets or sets the secondary provider contact birth date.
    /// </summary>
    [DataMember]
    [DALColumn("secondary_provider_contact_birthdate")]
    public DateTime? SecondaryProviderContactBirthdate { get; set; }

    /// <summary>
    /// Gets or sets the canadian health card number.
    /// </summary>
    [DataMember]
    [DALColumn("canadian_health_card_number")]
    public string CanadianHealthCardNumber { get; set; }

    /// <summary>
    /// Gets or sets the card expiry date.
    /// </summary>
    [DataMember]
    [DALColumn("card_expiry_date")]
    public DateTime? CardExpiryDate { get; set; }

    /// <summary>
    /// Gets or sets the from province.
    /// </summary>
    [DataMember]
    [DALColumn("from_province")]
    public string FromProvince { get; set; }

    /// <summary>
    /// Gets or sets the parents.
    /// </summary>
    [DataMember]
    public List<MedicalContactCardParent> Parents { get; set; }

    /// <summary>
    /// Gets or sets the emergency contact phones.
    /// </summary>
    [DataMember]
    public List<MedicalContactCardEmergencyContactPhoneEmail> EmergencyContactPhones { get; set; }

    /// <summary>
    /// Gets or sets the emergency contact emails.
    /// </summary>
    [DataMember]
    public List<MedicalContactCardEmergencyContactPhoneEmail> EmergencyContactEmails { get; set; }

    /// <summary>
    /// Gets or sets the allergies.
    /// </summary>
    [DataMember]
    public List<MedicalContactCardAllergyConditionMedication> Allergies { get; set; }

    /// <summary>
    /// Gets or sets the conditions.
    /// </summary>
    [DataMember]
    public List<MedicalContactCardAllergyConditionMedication> Conditions { get; set; }

    /// <summary>
    /// Gets or sets the medications.
    /// </summary>
    [DataMember]
    public List<MedicalContactCardAllergyConditionMedication> Medications { get; set; }
    #endregion
  }
}
