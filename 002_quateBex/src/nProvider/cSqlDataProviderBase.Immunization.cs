/*
 * Runs the medical stored procedures through the shared Enterprise Library database object, one
 * method per procedure. Each method builds a command, sends the provider's SchoolId with the
 * caller's ids, and then either reads output parameters or hands back a reader. On read, the
 * student summary arrives through about sixty output parameters. On save, it goes back under the
 * same parameter names as inputs, so the object that StudentMedicalSummaryPrep fills, StudentId
 * included, is the one StudentMedicalSummarySave expects. Import calls are linked by the id that
 * MedicalImportStageData returns, and methods that return IDataReader leave closing that reader to
 * the caller.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nMedical.Import;
using quateBex.nDalInterfaces;

#endregion

namespace quateBex.nProvider
{
    public abstract partial class cSqlDataProviderBase : IDbDataProviderForAdvisory, IDbDataProviderForAdmProfileSettings,
        IDbDataProviderForBackgroundJobs, IDbDataProviderForAdmChecklist, IDbDataProviderForEnrollment,
        IDbDataProviderForEnrollmentContract, IDbDataProviderForIntermediateLM, IDbDataProviderForLti, IDbDataProviderForConnectRE,
        IDbDataProviderForMedical, IDbDataProviderForProspectChecklist,
        IDbDataProviderForSchedule, IDbDataProviderForSchoolForm,
        IDbDataProviderForPaymentServices, IDbDataProviderForSmartTuition, IDbDataProviderForSsatb, IDbDataProviderForVenue,IDbDataProviderForFinancials
    {
        /// <summary>
        /// Fills a caller-supplied summary object in place rather than returning a new one, so the
        /// caller must pass a non-null instance. Every value comes back through output parameters
        /// of one procedure call, not through a result set, so no reader is opened or left open
        /// here.
        /// </summary>
        public void StudentMedicalSummaryPrep(int loggedInUserId, int studentId, IStudentMedicalSummary summary)
        {
            // The command is disposed when the block ends, which is safe here because every output
            // value is copied into the summary before the block closes.
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medical_summary_prep"))
            {
                // The three inputs come first and scope the read; everything after them is an
                // output slot that the procedure fills during ExecuteNonQuery.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // The size argument on each output parameter is the room reserved for the returned
                // value. For the string outputs it is a character count, so a longer value coming
                // back from the procedure would need a larger size here too.
                _db.AddOutParameter(cmd, "@medical_form_received", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@school_insurance", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@insurance_on_file", DbType.Boolean, 1);
                _db.AddOutParameter(cmd, "@permission_to_treat", DbType.Boolean, 1);
                // Date outputs reserve 4 bytes and use DbType.Date, so only the day comes back and
                // any time of day is not carried.
                _db.AddOutParameter(cmd, "@permission_to_treat_date", DbType.Date, 4);
                // String sizes here match the save call's implicit lengths only by convention.
                // Name, email and provider fields use 100, address lines and phones use 50, and
                // the same layout repeats for the physician and both providers.
                _db.AddOutParameter(cmd, "@preferred_hospital", DbType.String, 100);
                _db.AddOutParameter(cmd, "@physician_contact", DbType.String, 100);
                _db.AddOutParameter(cmd, "@physician_phone", DbType.String, 50);
                _db.AddOutParameter(cmd, "@physician_email", DbType.String, 100);
                _db.AddOutParameter(cmd, "@physician_fax", DbType.String, 50);
                _db.AddOutParameter(cmd, "@physician_addressline1", DbType.String, 50);
                _db.AddOutParameter(cmd, "@physician_addressline2", DbType.String, 50);
                _db.AddOutParameter(cmd, "@physician_addressline3", DbType.String, 50);
                _db.AddOutParameter(cmd, "@physician_city", DbType.String, 50);
                // State is held to 2 characters while province gets 50, so a full state name would
                // not fit in this slot and belongs in the province field instead.
                _db.AddOutParameter(cmd, "@physician_short_state", DbType.String, 2);
                _db.AddOutParameter(cmd, "@physician_zip", DbType.String, 11);
                _db.AddOutParameter(cmd, "@physician_country", DbType.String, 25);
                _db.AddOutParameter(cmd, "@physician_province", DbType.String, 50);
                _db.AddOutParameter(cmd, "@primary_provider", DbType.String, 100);
                _db.AddOutParameter(cmd, "@primary_provider_addressline1", DbType.String, 50);
                _db.AddOutParameter(cmd, "@primary_provider_addressline2", DbType.String, 50);
                _db.AddOutParameter(cmd, "@primary_provider_addressline3", DbType.String, 50);
                _db.AddOutParameter(cmd, "@primary_provider_city", DbType.String, 50);
                _db.AddOutParameter(cmd, "@primary_provider_short_state", DbType.String, 2);
                _db.AddOutParameter(cmd, "@primary_provider_zip", DbType.String, 11);
                _db.AddOutParameter(cmd, "@primary_provider_country", DbType.String, 25);
                _db.AddOutParameter(cmd, "@primary_provider_province", DbType.String, 50);
                _db.AddOutParameter(cmd, "@primary_provider_phone", DbType.String, 50);
                _db.AddOutParameter(cmd, "@primary_provider_email", DbType.String, 100);
                _db.AddOutParameter(cmd, "@primary_provider_fax", DbType.String, 50);
                _db.AddOutParameter(cmd, "@primary_provider_policy_number", DbType.String, 50);
                _db.AddOutParameter(cmd, "@primary_provider_group_number", DbType.String, 50);
                _db.AddOutParameter(cmd, "@primary_provider_contact_name", DbType.String, 100);
                _db.AddOutParameter(cmd, "@primary_provider_contact_relationship_to_student", DbType.String, 50);
                _db.AddOutParameter(cmd, "@primary_provider_contact_number", DbType.String, 50);
                _db.AddOutParameter(cmd, "@primary_provider_contact_birthdate", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@secondary_provider", DbType.String, 100);
                _db.AddOutParameter(cmd, "@secondary_provider_addressline1", DbType.String, 50);
                _db.AddOutParameter(cmd, "@secondary_provider_addressline2", DbType.String, 50);
                _db.AddOutParameter(cmd, "@secondary_provider_addressline3", DbType.String, 50);
                _db.AddOutParameter(cmd, "@secondary_provider_city", DbType.String, 50);
                _db.AddOutParameter(cmd, "@secondary_provider_short_state", DbType.String, 2);
                _db.AddOutParameter(cmd, "@secondary_provider_zip", DbType.String, 11);
                _db.AddOutParameter(cmd, "@secondary_provider_country", DbType.String, 25);
                _db.AddOutParameter(cmd, "@secondary_provider_province", DbType.String, 50);
                _db.AddOutParameter(cmd, "@secondary_provider_phone", DbType.String, 50);
                _db.AddOutParameter(cmd, "@secondary_provider_email", DbType.String, 100);
                _db.AddOutParameter(cmd, "@secondary_provider_fax", DbType.String, 50);
                _db.AddOutParameter(cmd, "@secondary_provider_policy_number", DbType.String, 50);
                _db.AddOutParameter(cmd, "@secondary_provider_group_number", DbType.String, 50);
                _db.AddOutParameter(cmd, "@secondary_provider_contact_name", DbType.String, 100);
                _db.AddOutParameter(cmd, "@secondary_provider_contact_relationship_to_student", DbType.String, 50);
                _db.AddOutParameter(cmd, "@secondary_provider_contact_number", DbType.String, 50);
                _db.AddOutParameter(cmd, "@secondary_provider_contact_birthdate", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@canadian_health_card_number", DbType.String, 50);
                _db.AddOutParameter(cmd, "@card_expiry_date", DbType.Date, 4);
                _db.AddOutParameter(cmd, "@from_province", DbType.String, 50);
                // The output parameters are only populated after the procedure has run, so every
                // read below must stay after this call.
                _db.ExecuteNonQuery(cmd);
                // Each value is read with the type the summary property expects. Changing a
                // property's type means changing the type argument here as well, or the conversion
                // happens against the wrong type.
                summary.MedicalFormReceived = _db.GetParameterValueOrDefault<bool>(cmd, "@medical_form_received");
                summary.SchoolInsurance = _db.GetParameterValueOrDefault<bool>(cmd, "@school_insurance");
                summary.InsuranceOnFile = _db.GetParameterValueOrDefault<bool>(cmd, "@insurance_on_file");
                summary.PermissionToTreat = _db.GetParameterValueOrDefault<bool>(cmd, "@permission_to_treat");
                // Read as a non-nullable DateTime, unlike the two contact birthdates and the card
                // expiry date below. Those three can therefore carry an absent value through to
                // the summary, and this one cannot.
                summary.PermissionToTreatDate = _db.GetParameterValueOrDefault<DateTime>(cmd, "@permission_to_treat_date");
                summary.PreferredHospital = _db.GetParameterValueOrDefault<string>(cmd, "@preferred_hospital");
                summary.PhysicianContact = _db.GetParameterValueOrDefault<string>(cmd, "@physician_contact");
                summary.PhysicianPhone = _db.GetParameterValueOrDefault<string>(cmd, "@physician_phone");
                summary.PhysicianEmail = _db.GetParameterValueOrDefault<string>(cmd, "@physician_email");
                summary.PhysicianFax = _db.GetParameterValueOrDefault<string>(cmd, "@physician_fax");
                summary.PhysicianAddressLine1 = _db.GetParameterValueOrDefault<string>(cmd, "@physician_addressline1");
                summary.PhysicianAddressLine2 = _db.GetParameterValueOrDefault<string>(cmd, "@physician_addressline2");
                summary.PhysicianAddressLine3 = _db.GetParameterValueOrDefault<string>(cmd, "@physician_addressline3");
                summary.PhysicianCity = _db.GetParameterValueOrDefault<string>(cmd, "@physician_city");
                summary.PhysicianState = _db.GetParameterValueOrDefault<string>(cmd, "@physician_short_state");
                summary.PhysicianZip = _db.GetParameterValueOrDefault<string>(cmd, "@physician_zip");
                summary.PhysicianCountry = _db.GetParameterValueOrDefault<string>(cmd, "@physician_country");
                summary.PhysicianProvince = _db.GetParameterValueOrDefault<string>(cmd, "@physician_province");
                summary.PrimaryProvider = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider");
                summary.PrimaryProviderAddressLine1 = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_addressline1");
                summary.PrimaryProviderAddressLine2 = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_addressline2");
                summary.PrimaryProviderAddressLine3 = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_addressline3");
                summary.PrimaryProviderCity = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_city");
                summary.PrimaryProviderState = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_short_state");
                summary.PrimaryProviderZip = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_zip");
                summary.PrimaryProviderCountry = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_country");
                summary.PrimaryProviderProvince = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_province");
                summary.PrimaryProviderPhone = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_phone");
                summary.PrimaryProviderEmail = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_email");
                summary.PrimaryProviderFax = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_fax");
                summary.PrimaryProviderPolicyNumber = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_policy_number");
                summary.PrimaryProviderGroupNumber = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_group_number");
                summary.PrimaryProviderContactName = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_contact_name");
                summary.PrimaryProviderContactRelationshipToStudent = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_contact_relationship_to_student");
                summary.PrimaryProviderContactNumber = _db.GetParameterValueOrDefault<string>(cmd, "@primary_provider_contact_number");
                // Birthdates and the card expiry date are read as DateTime?, so a student with no
                // secondary provider can leave these empty instead of holding a placeholder date.
                summary.PrimaryProviderContactBirthdate = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@primary_provider_contact_birthdate");
                summary.SecondaryProvider = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider");
                summary.SecondaryProviderAddressLine1 = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_addressline1");
                summary.SecondaryProviderAddressLine2 = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_addressline2");
                summary.SecondaryProviderAddressLine3 = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_addressline3");
                summary.SecondaryProviderCity = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_city");
                summary.SecondaryProviderState = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_short_state");
                summary.SecondaryProviderZip = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_zip");
                summary.SecondaryProviderCountry = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_country");
                summary.SecondaryProviderProvince = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_province");
                summary.SecondaryProviderPhone = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_phone");
                summary.SecondaryProviderEmail = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_email");
                summary.SecondaryProviderFax = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_fax");
                summary.SecondaryProviderPolicyNumber = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_policy_number");
                summary.SecondaryProviderGroupNumber = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_group_number");
                summary.SecondaryProviderContactName = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_contact_name");
                summary.SecondaryProviderContactRelationshipToStudent = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_contact_relationship_to_student");
                summary.SecondaryProviderContactNumber = _db.GetParameterValueOrDefault<string>(cmd, "@secondary_provider_contact_number");
                summary.SecondaryProviderContactBirthdate = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@secondary_provider_contact_birthdate");
                summary.CanadianHealthCardNumber = _db.GetParameterValueOrDefault<string>(cmd, "@canadian_health_card_number");
                // The Canadian health card fields sit alongside the US-style address fields, so a
                // summary can carry both a province and a state-style short code at once.
                summary.CardExpiryDate = _db.GetParameterValueOrDefault<DateTime?>(cmd, "@card_expiry_date");
                summary.FromProvince = _db.GetParameterValueOrDefault<string>(cmd, "@from_province");
                // StudentId is set from the argument, not from the procedure, so the summary
                // always names the student it was read for. For example, Prep(7, 42, s) leaves
                // s.StudentId at 42, and Save(7, s) later sends @student_id 42.
                summary.StudentId = studentId;
            }
        }

        /// <summary>
        /// Sends every summary field back as an input parameter, under the same names and in the
        /// same order as the read. The return value is the summary's own StudentId echoed back, not
        /// a value produced by the database.
        /// </summary>
        public int StudentMedicalSummarySave(int loggedInUserId, IStudentMedicalSummary summary)
        {
            // Unlike the read, this call has no @user_id input; the logged-in user goes in as
            // @last_modify_user_id at the end instead.
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medical_summary_save"))
            {
                // The student is taken from summary.StudentId, so a summary that never went
                // through StudentMedicalSummaryPrep must have its StudentId set by the caller
                // before saving.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, summary.StudentId);
                _db.AddInParameter(cmd, "@medical_form_received", DbType.Boolean, summary.MedicalFormReceived);
                _db.AddInParameter(cmd, "@school_insurance", DbType.Boolean, summary.SchoolInsurance);
                _db.AddInParameter(cmd, "@insurance_on_file", DbType.Boolean, summary.InsuranceOnFile);
                _db.AddInParameter(cmd, "@permission_to_treat", DbType.Boolean, summary.PermissionToTreat);
                // PermissionToTreatDate is a non-nullable DateTime on the read side, so some date
                // value is always sent here. The nullable birthdates and expiry date further down
                // can be sent empty.
                _db.AddInParameter(cmd, "@permission_to_treat_date", DbType.Date, summary.PermissionToTreatDate);
                _db.AddInParameter(cmd, "@preferred_hospital", DbType.String, summary.PreferredHospital);
                _db.AddInParameter(cmd, "@physician_contact", DbType.String, summary.PhysicianContact);
                _db.AddInParameter(cmd, "@physician_phone", DbType.String, summary.PhysicianPhone);
                _db.AddInParameter(cmd, "@physician_email", DbType.String, summary.PhysicianEmail);
                _db.AddInParameter(cmd, "@physician_fax", DbType.String, summary.PhysicianFax);
                _db.AddInParameter(cmd, "@physician_addressline1", DbType.String, summary.PhysicianAddressLine1);
                _db.AddInParameter(cmd, "@physician_addressline2", DbType.String, summary.PhysicianAddressLine2);
                _db.AddInParameter(cmd, "@physician_addressline3", DbType.String, summary.PhysicianAddressLine3);
                _db.AddInParameter(cmd, "@physician_city", DbType.String, summary.PhysicianCity);
                _db.AddInParameter(cmd, "@physician_short_state", DbType.String, summary.PhysicianState);
                _db.AddInParameter(cmd, "@physician_zip", DbType.String, summary.PhysicianZip);
                _db.AddInParameter(cmd, "@physician_country", DbType.String, summary.PhysicianCountry);
                _db.AddInParameter(cmd, "@physician_province", DbType.String, summary.PhysicianProvince);
                _db.AddInParameter(cmd, "@primary_provider", DbType.String, summary.PrimaryProvider);
                _db.AddInParameter(cmd, "@primary_provider_addressline1", DbType.String, summary.PrimaryProviderAddressLine1);
                _db.AddInParameter(cmd, "@primary_provider_addressline2", DbType.String, summary.PrimaryProviderAddressLine2);
                _db.AddInParameter(cmd, "@primary_provider_addressline3", DbType.String, summary.PrimaryProviderAddressLine3);
                _db.AddInParameter(cmd, "@primary_provider_city", DbType.String, summary.PrimaryProviderCity);
                _db.AddInParameter(cmd, "@primary_provider_short_state", DbType.String, summary.PrimaryProviderState);
                _db.AddInParameter(cmd, "@primary_provider_zip", DbType.String, summary.PrimaryProviderZip);
                _db.AddInParameter(cmd, "@primary_provider_country", DbType.String, summary.PrimaryProviderCountry);
                _db.AddInParameter(cmd, "@primary_provider_province", DbType.String, summary.PrimaryProviderProvince);
                _db.AddInParameter(cmd, "@primary_provider_phone", DbType.String, summary.PrimaryProviderPhone);
                _db.AddInParameter(cmd, "@primary_provider_email", DbType.String, summary.PrimaryProviderEmail);
                _db.AddInParameter(cmd, "@primary_provider_fax", DbType.String, summary.PrimaryProviderFax);
                _db.AddInParameter(cmd, "@primary_provider_policy_number", DbType.String, summary.PrimaryProviderPolicyNumber);
                _db.AddInParameter(cmd, "@primary_provider_group_number", DbType.String, summary.PrimaryProviderGroupNumber);
                _db.AddInParameter(cmd, "@primary_provider_contact_name", DbType.String, summary.PrimaryProviderContactName);
                _db.AddInParameter(cmd, "@primary_provider_contact_relationship_to_student", DbType.String, summary.PrimaryProviderContactRelationshipToStudent);
                _db.AddInParameter(cmd, "@primary_provider_contact_number", DbType.String, summary.PrimaryProviderContactNumber);
                // A null DateTime? here becomes a null parameter value, which lets the save clear
                // a contact birthdate as well as set one.
                _db.AddInParameter(cmd, "@primary_provider_contact_birthdate", DbType.Date, summary.PrimaryProviderContactBirthdate);
                _db.AddInParameter(cmd, "@secondary_provider", DbType.String, summary.SecondaryProvider);
                _db.AddInParameter(cmd, "@secondary_provider_addressline1", DbType.String, summary.SecondaryProviderAddressLine1);
                _db.AddInParameter(cmd, "@secondary_provider_addressline2", DbType.String, summary.SecondaryProviderAddressLine2);
                _db.AddInParameter(cmd, "@secondary_provider_addressline3", DbType.String, summary.SecondaryProviderAddressLine3);
                _db.AddInParameter(cmd, "@secondary_provider_city", DbType.String, summary.SecondaryProviderCity);
                _db.AddInParameter(cmd, "@secondary_provider_short_state", DbType.String, summary.SecondaryProviderState);
                _db.AddInParameter(cmd, "@secondary_provider_zip", DbType.String, summary.SecondaryProviderZip);
                _db.AddInParameter(cmd, "@secondary_provider_country", DbType.String, summary.SecondaryProviderCountry);
                _db.AddInParameter(cmd, "@secondary_provider_province", DbType.String, summary.SecondaryProviderProvince);
                _db.AddInParameter(cmd, "@secondary_provider_phone", DbType.String, summary.SecondaryProviderPhone);
                _db.AddInParameter(cmd, "@secondary_provider_email", DbType.String, summary.SecondaryProviderEmail);
                _db.AddInParameter(cmd, "@secondary_provider_fax", DbType.String, summary.SecondaryProviderFax);
                _db.AddInParameter(cmd, "@secondary_provider_policy_number", DbType.String, summary.SecondaryProviderPolicyNumber);
                _db.AddInParameter(cmd, "@secondary_provider_group_number", DbType.String, summary.SecondaryProviderGroupNumber);
                _db.AddInParameter(cmd, "@secondary_provider_contact_name", DbType.String, summary.SecondaryProviderContactName);
                _db.AddInParameter(cmd, "@secondary_provider_contact_relationship_to_student", DbType.String, summary.SecondaryProviderContactRelationshipToStudent);
                _db.AddInParameter(cmd, "@secondary_provider_contact_number", DbType.String, summary.SecondaryProviderContactNumber);
                _db.AddInParameter(cmd, "@secondary_provider_contact_birthdate", DbType.Date, summary.SecondaryProviderContactBirthdate);
                _db.AddInParameter(cmd, "@canadian_health_card_number", DbType.String, summary.CanadianHealthCardNumber);
                _db.AddInParameter(cmd, "@card_expiry_date", DbType.Date, summary.CardExpiryDate);
                _db.AddInParameter(cmd, "@from_province", DbType.String, summary.FromProvince);

                // Records who made the change. It is placed after all the data fields only for
                // readability, since parameters are bound by name.
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // The procedure's row count or any result is ignored; a database error surfaces as
                // an exception from this call instead.
                _db.ExecuteNonQuery(cmd);
                // Returns the id the caller already supplied. With summary.StudentId 42 the method
                // returns 42 whatever the procedure did, so callers cannot use this value to
                // detect a failed write.
                return summary.StudentId;
            }
        }
        /// <summary>
        /// Returns an open reader over the student's immunization requirements. The caller owns the
        /// reader and must dispose it, since this method only disposes the command object once the
        /// reader has been created.
        /// </summary>
        public IDataReader StudentMedicalImmunizationRequirementList(int loggedInUserId, int studentId)
        {
            // The command's using block ends as soon as ExecuteReader returns, before any rows are
            // read. The rows stay reachable through the reader, not through the command.
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medical_immunization_requirement_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // Each row carries an Id that StudentMedicalImmunizationRequirementSave takes back
                // to update that one requirement.
                return _db.ExecuteReader(cmd);
            }
        }
        /// <summary>
        /// Updates one requirement row identified by requirement.Id. Only the completion flag and
        /// date are sent, so the other fields the list returns are not written through this call.
        /// </summary>
        public void StudentMedicalImmunizationRequirementSave(int loggedInUserId, IStudentMedicalImmunizationRequirement requirement)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medical_immunization_requirement_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, requirement.Id);
                // Completed and CompletedDate are sent independently, so the method itself never
                // stops a row from being marked complete with no date, or given a date while not
                // complete.
                _db.AddInParameter(cmd, "@completed", DbType.Boolean, requirement.Completed);
                // Sent as DbType.Date, so only the day of CompletedDate reaches the procedure. A
                // value taken at 3:45 PM is stored as that day alone.
                _db.AddInParameter(cmd, "@completed_date", DbType.Date, requirement.CompletedDate);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }
        /// <summary>
        /// Reads the school-wide tracking flag from a single output parameter. No student is
        /// involved, so the result is the same for every student in the school.
        /// </summary>
        public bool StudentMedicalImmunizationRequirementTrackingGet(int loggedInUserId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medical_immunization_requirement_tracking_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // Size 1 reserves room for the single bit that the procedure writes back.
                _db.AddOutParameter(cmd, "@enabled", DbType.Boolean, 1);
                _db.ExecuteNonQuery(cmd);
                // The value is read only after ExecuteNonQuery, because output parameters are
                // filled when the call completes.
                return _db.GetParameterValueOrDefault<bool>(cmd, "@enabled");
            }
        }
        /// <summary>
        /// Sets the tracking flag to the given value rather than flipping whatever the current
        /// value is, so sending true twice leaves it true.
        /// </summary>
        public void StudentMedicalImmunizationRequirementTrackingToggle(int loggedInUserId, bool enabled)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medical_immunization_requirement_tracking_toggle"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // The input is named @enable here while the get call reads @enabled. Each name
                // must match its own procedure, so they cannot be unified in this code alone.
                _db.AddInParameter(cmd, "@enable", DbType.Boolean, enabled);
                _db.ExecuteNonQuery(cmd);
            }
        }
        /// <summary>
        /// Works the same way as the immunization list, with the same school, student and user
        /// inputs, but runs the clearance procedure. Here too the caller owns and must dispose the
        /// returned reader.
        /// </summary>
        public IDataReader StudentMedicalClearanceRequirementList(int loggedInUserId, int studentId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medical_clearance_requirement_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }
        /// <summary>
        /// Mirrors the immunization save, sending the id, completion flag, day-only completion date
        /// and modifying user for one clearance requirement row.
        /// </summary>
        public void StudentMedicalClearanceRequirementSave(int loggedInUserId, IStudentMedicalClearanceRequirement requirement)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.student_medical_clearance_requirement_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, requirement.Id);
                _db.AddInParameter(cmd, "@completed", DbType.Boolean, requirement.Completed);
                _db.AddInParameter(cmd, "@completed_date", DbType.Date, requirement.CompletedDate);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Lists profile updates across the whole school for the given user; no student filter is
        /// sent. The caller owns and must dispose the returned reader.
        /// </summary>
        public IDataReader MedicalProfileUpdateList(int loggedInUserId)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.medical_profile_updates_list"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Returns audit rows for one student between two dates, as a reader the caller must
        /// dispose.
        /// </summary>
        public IDataReader MedicalProfileAuditList(int loggedInUserId, int studentId, DateTime startDate, DateTime endDate)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.medical_audit_profile_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@student_id", DbType.Int32, studentId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // Both bounds go as DbType.Date, so the time parts of startDate and endDate are
                // dropped. Whether the end day is inclusive depends on how the procedure compares
                // the days.
                _db.AddInParameter(cmd, "@start_date", DbType.Date, startDate);
                _db.AddInParameter(cmd, "@end_date", DbType.Date, endDate);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Stages one import from an XML payload and returns the new import's id. That id is what
        /// MedicalImportGetData, MedicalImportSaveExceptions and MedicalImportGetExceptions take as
        /// their medicalImportId.
        /// </summary>
        public int MedicalImportStageData(int loggedInUserId, string importItemXml, bool createTableEntries)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.medical_import_stage_data"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                // Parameters are bound by name, so declaring the output @id before the inputs does
                // not change how the procedure receives them.
                _db.AddOutParameter(cmd, "@id", DbType.Int32, 4);
                // The XML goes as a string typed DbType.Xml, so malformed XML is rejected by the
                // database when the call runs, not by this method.
                _db.AddInParameter(cmd, "@import_item_xml", DbType.Xml, importItemXml);
                // The flag is stored with the staged import and comes back later through
                // MedicalImportGetData into import.CreateTableEntries.
                _db.AddInParameter(cmd, "@create_table_entries", DbType.Boolean, createTableEntries);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
                // The id is read after execution, once the procedure has filled it. The returned
                // int keys every later import call.
                return _db.GetParameterValueOrDefault<int>(cmd, "@id");
            }
        }
        /// <summary>
        /// Returns the staged rows and, as a side effect, sets import.CreateTableEntries to the
        /// flag that was recorded at staging. The caller therefore gets both the data and the flag
        /// from one call.
        /// </summary>
        public IDataReader MedicalImportGetData(int loggedInUserId, int medicalImportId, IMedicalImport import)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.medical_import_get_data"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, medicalImportId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // This flag comes back through an output parameter, and ADO.NET fills output
                // parameters only after every result set has been consumed. That is why this
                // method cannot simply return a live reader as the other list methods do.
                _db.AddOutParameter(cmd, "@create_table_entries", DbType.Boolean, 1);
                // ExecuteDataSet reads every result set into memory and finishes the call, so the
                // output parameter on the next line is already set by the time it is read.
                DataSet normalResultSet = _db.ExecuteDataSet(cmd);
                import.CreateTableEntries = _db.GetParameterValueOrDefault<bool>(cmd, "@create_table_entries");
                // The reader is built over the in-memory DataSet, so it needs no open connection.
                // If the procedure returns more than one result set, the extra sets are still
                // reachable with NextResult.
                return normalResultSet.CreateDataReader();
            }
        }
        /// <summary>
        /// Records which staged rows of an import are exceptions, keyed by the id that
        /// MedicalImportStageData returned.
        /// </summary>
        public void MedicalImportSaveExceptions(int loggedInUserId, int medicalImportId, List<int> exceptionIds)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.medical_import_save_exceptions"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, medicalImportId);
                // The whole list goes as one string built by cNull.ConvertToCommaSepString, not as
                // one parameter per id, so any number of ids fits in a single call.
                _db.AddInParameter(cmd, "@exceptionIds", DbType.String, cNull.ConvertToCommaSepString(exceptionIds));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }
        /// <summary>
        /// Reads back the exception rows for one import, narrowed by import type. The caller owns
        /// and must dispose the returned reader.
        /// </summary>
        public IDataReader MedicalImportGetExceptions(int loggedInUserId, int medicalImportId, 
            clEnum.cEnum.MedicalImportType importTypeCode)
        {
            using (var cmd = _db.GetStoredProcCommand("dbo.medical_import_get_exceptions"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, medicalImportId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                // The enum value is sent as DbType.Byte, so its numeric value has to stay within 0
                // to 255 for the conversion to succeed.
                _db.AddInParameter(cmd, "@import_type_code", DbType.Byte, importTypeCode);
                // As with the other readers, the command is disposed when this block ends, while
                // the rows stay available to the caller through the returned reader.
                return _db.ExecuteReader(cmd);
            }
        }
    }
}
