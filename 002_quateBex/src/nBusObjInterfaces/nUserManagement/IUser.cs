/*
 * Declares the settable fields of a person record: names and their variants, contact details and
 * e-mail flags, and biographical, residency, visa and passport data. It also holds locker and
 * mailbox details, ten free-text custom fields, a note and one read-only display string. Most
 * value-type fields are nullable so they can be left unset. The DateTime fields are not nullable,
 * so an absent date still has to be held as some DateTime value.
 */
using clEnum;
using System;

namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IUser : IBaseObj
    {
        int? user_id { get; set; }
        string firstname { get; set; }
        string lastname { get; set; }
        string grad_year { get; set; }
        string email { get; set; }
        string password { get; set; }
        string user_name { get; set; }
        string temp_password { get; set; }
        string host_id { get; set; }
        string greeting { get; set; }
        string maidenname { get; set; }
        string nickname { get; set; }
        string prefix { get; set; }
        string suffix { get; set; }
        string middlename { get; set; }
        string email_bad { get; set; }
        /// <summary>
        /// Sits beside the string email_bad, and nothing in this contract ties the two together.
        /// cc_email_bad and cc_email_bad_bool form the same kind of pair.
        /// </summary>
        bool? email_bad_bool { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so when unset it holds default(DateTime), which is
        /// DateTime.MinValue, rather than null. The same holds for dob, deceased_date,
        /// resident_from_date and the visa and passport dates.
        /// </summary>
        DateTime retire_date { get; set; }
        string other_lastname { get; set; }
        string cc_email { get; set; }
        string cc_email_bad { get; set; }
        bool? cc_email_bad_bool { get; set; }
        int? religion_type_id { get; set; }
        string affiliation { get; set; }
        string gender { get; set; }
        /// <summary>
        /// Get-only, so callers read a value the implementation produces and cannot assign it.
        /// </summary>
        string StudentDisplay { get; }
        bool? show_email { get; set; }
        cStudentInfoBase StudentInfo { get; set; }
        DateTime dob { get; set; }
        string ssn { get; set; }
        string boarding_or_day { get; set; }
        bool? deceased { get; set; }
        DateTime deceased_date { get; set; }
        int? ethnicity_type_id { get; set; }
        string citizenship { get; set; }
        string personal_web { get; set; }
        string living_status { get; set; }
        bool? publish_user_page { get; set; }
        bool? manager_ind { get; set; }
        int? parent_id { get; set; }
        bool? lost { get; set; }
        bool? is_abroad { get; set; }
        string screen_name { get; set; }
        string im_service { get; set; }
        string personal_bio { get; set; }
        string bio { get; set; }
        int? citizenship_id { get; set; }
        int? latino_hispanic { get; set; }
        bool? in_state_resident { get; set; }
        string resident_county { get; set; }
        DateTime resident_from_date { get; set; }
        string birth_place { get; set; }
        int? primary_language_id { get; set; }
        /// <summary>
        /// Carries languages as one XML string, so its layout is agreed between implementations and
        /// callers and is not checked by the type.
        /// </summary>
        string languagesXml { get; set; }
        string visa_number { get; set; }
        int? visa_type_id { get; set; }
        int? visa_status { get; set; }
        DateTime visa_issue_date { get; set; }
        DateTime visa_expire_date { get; set; }
        string passport_number { get; set; }
        DateTime passport_expire_date { get; set; }
        string student_id { get; set; }
        string locker_nbr { get; set; }
        string locker_combo { get; set; }
        string mailbox_nbr { get; set; }
        string mailbox_combo { get; set; }

        /// <summary>
        /// These are ten fixed slots, so adding another means changing this interface and every
        /// class that implements it.
        /// </summary>
        string custom_field1 { get; set; }
        string custom_field2 { get; set; }
        string custom_field3 { get; set; }
        string custom_field4 { get; set; }
        string custom_field5 { get; set; }
        string custom_field6 { get; set; }
        string custom_field7 { get; set; }
        string custom_field8 { get; set; }
        string custom_field9 { get; set; }
        string custom_field10 { get; set; }
        string Note { get; set; }

    }
}
