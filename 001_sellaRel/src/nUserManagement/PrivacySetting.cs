/*
 * Builds a grouped list of one member's profile fields that may be shown to a given role, and
 * saves the member's chosen publish settings for that role. PrivacySettingsGet loads the member's
 * profile access and the role's publish access into one FieldAccess object, loads the member's
 * details, and passes both to six group builders. Each builder keeps a field only when
 * IncludeField allows it, reads its value and label, and marks it Selected from the publish
 * access. SaveFields goes the other way: it turns a pipe-separated list of field numbers into
 * three publish mask values and sends them to the database as XML.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace sellaRel.nUserManagement
{
    /// <summary>
    /// One row of the privacy settings list: a profile field of the member, the group it belongs
    /// to, its current value and whether it is published to the chosen role.
    /// </summary>
    public class PrivacySetting
    {
        /// <summary>
        /// Set by each group builder after its rows are made: 1 General Information, 2 Other
        /// Information, 3 Address, 4 Phone, 5 Business, 6 Citizenship/Residency.
        /// </summary>
        public int GroupId { get; set; }
        public string Group { get; set; }
        /// <summary>
        /// The field enum value. For address and phone rows it comes from GetAddressField or
        /// GetPhoneField, so it depends on the address or phone type.
        /// </summary>
        public sellaRel.nAuthorization.FieldAccess.FieldList Id { get; set; }
        /// <summary>
        /// The text shown for the field. Address and phone rows use the address or phone type here
        /// rather than the field's own name.
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// The member's current value as display text. Dates are culture-formatted short dates, and
        /// fields with no case in the value switches are empty.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// True when the role's publish access already grants view access to this field, as read by
        /// IsSelected.
        /// </summary>
        public bool Selected { get; set; }

        /// <summary>
        /// Returns all rows for one member and one role, in the order General, Other, Citizenship,
        /// Address, Phone, Business. That order comes from the AddRange calls, not from GroupId, so
        /// sorting by GroupId gives a different order.
        /// </summary>
        public static List<PrivacySetting> PrivacySettingsGet(int schoolId, int userId, int roleId)
        {
            List<PrivacySetting> list = new List<PrivacySetting>();

            // Reads the member's own profile edit and view values, which decide which fields are
            // listed at all.
            var fieldAccess = new sellaRel.nAuthorization.FieldAccess();
            fieldAccess.GetUserProfileFields(userId, schoolId);

            // A second FieldAccess gets the profile values copied in, so that it holds both
            // profile and publish data. IncludeField and IsSelected are then both called on this
            // one object.
            var publishFields = new sellaRel.nAuthorization.FieldAccess();
            publishFields.PartOneProfileEditValue = fieldAccess.PartOneProfileEditValue;
            publishFields.PartOneProfileValue = fieldAccess.PartOneProfileValue;
            publishFields.PartTwoProfileEditValue = fieldAccess.PartTwoProfileEditValue;
            publishFields.PartTwoProfileValue = fieldAccess.PartTwoProfileValue;
            publishFields.PartThreeProfileEditValue = fieldAccess.PartThreeProfileEditValue;
            publishFields.PartThreeProfileValue = fieldAccess.PartThreeProfileValue;
            

            // Adds the publish values for this role on top of the copied profile values.
            // IsSelected reads these publish values.
            publishFields.GetPublishRoleFields(userId, schoolId, roleId);
           

            // Loads the member's details, including the address, phone and occupation lists that
            // the builders below iterate. The userId is passed both as the user to read and in the
            // following user position.
            UserExtended user = UserExtended.UserDetailByUserId(schoolId, userId, userId, clEnum.cEnum.eTypeOfPermission.Add, quateBex.eReferences.eFlags.none);

            // General Information Fields
            list.AddRange(GeneralInfoFieldsGet(publishFields, user));
            // Custom fields need schoolId and userId as well, because their labels are looked up
            // per school and user rather than taken from a fixed table.
            list.AddRange(CustomFieldsGet(schoolId, userId, publishFields, user));
            list.AddRange(CitizenshipResidentFieldsGet(publishFields, user));
            list.AddRange(AddressFieldsGet(publishFields, user));
            list.AddRange(PhoneFieldsGet(publishFields, user));
            list.AddRange(OccupationFieldsGet(publishFields, user));

            return list;
        }

        /// <summary>
        /// Lists the general profile fields in the fixed order of fieldList. Only fields that
        /// IncludeField allows become rows. firstname and lastname are not in the list, so they
        /// never appear here, although SaveFields always publishes them.
        /// </summary>
        public static List<PrivacySetting> GeneralInfoFieldsGet(sellaRel.nAuthorization.FieldAccess access, UserExtended userInfo)
        {
            List<PrivacySetting> list = new List<PrivacySetting>();
            var fieldList = new List<sellaRel.nAuthorization.FieldAccess.FieldList>(){
                sellaRel.nAuthorization.FieldAccess.FieldList.nickname,
                sellaRel.nAuthorization.FieldAccess.FieldList.prefix,
                sellaRel.nAuthorization.FieldAccess.FieldList.suffix,
                sellaRel.nAuthorization.FieldAccess.FieldList.middlename,
                sellaRel.nAuthorization.FieldAccess.FieldList.maidenname,
                sellaRel.nAuthorization.FieldAccess.FieldList.email,
                sellaRel.nAuthorization.FieldAccess.FieldList.screen_name,
                sellaRel.nAuthorization.FieldAccess.FieldList.retire_date,
                sellaRel.nAuthorization.FieldAccess.FieldList.dob,
                sellaRel.nAuthorization.FieldAccess.FieldList.gender,
                sellaRel.nAuthorization.FieldAccess.FieldList.boarding_or_day,
                sellaRel.nAuthorization.FieldAccess.FieldList.living_status,
                sellaRel.nAuthorization.FieldAccess.FieldList.religion,
                sellaRel.nAuthorization.FieldAccess.FieldList.affiliation,
                sellaRel.nAuthorization.FieldAccess.FieldList.personal_web,
                sellaRel.nAuthorization.FieldAccess.FieldList.ssn,
                sellaRel.nAuthorization.FieldAccess.FieldList.education,
                sellaRel.nAuthorization.FieldAccess.FieldList.relationships,
                sellaRel.nAuthorization.FieldAccess.FieldList.deceased_relationships,
                sellaRel.nAuthorization.FieldAccess.FieldList.deceased,
                sellaRel.nAuthorization.FieldAccess.FieldList.lost,
                sellaRel.nAuthorization.FieldAccess.FieldList.personal_bio,
                sellaRel.nAuthorization.FieldAccess.FieldList.ec_phone,
                sellaRel.nAuthorization.FieldAccess.FieldList.ec_email,
                sellaRel.nAuthorization.FieldAccess.FieldList.class_note,
                sellaRel.nAuthorization.FieldAccess.FieldList.user_photo,
                sellaRel.nAuthorization.FieldAccess.FieldList.student_id,
                sellaRel.nAuthorization.FieldAccess.FieldList.locker_nbr,
                sellaRel.nAuthorization.FieldAccess.FieldList.locker_combo,
                sellaRel.nAuthorization.FieldAccess.FieldList.mailbox_nbr,
                sellaRel.nAuthorization.FieldAccess.FieldList.mailbox_combo
            };

            // Each field is tested on its own, so an access object that allows none of them gives
            // an empty list.
            foreach (var field in fieldList)
            {
                if (IncludeField(access, field))
                {
                    list.Add(new PrivacySetting()
                    {
                        Id = field,
                        Label = GeneralInfoLabelGet(field),
                        Value = GeneralInfoValueGet(field, userInfo).Trim(),
                        Selected = IsSelected(access, field)
                    });
                }
            }

            // Group id and name are set on the finished rows rather than in the initializer. Every
            // row in this list gets the same group.
            foreach (var p in list)
            {
                p.GroupId = 1;
                p.Group = "General Information";
            }

            return list;
        }

        /// <summary>
        /// Maps a general field to the member's value. Fields without a case, such as
        /// living_status, religion, ssn, education, personal_bio and user_photo, fall to the
        /// default and show an empty value even when the row is listed.
        /// </summary>
        private static string GeneralInfoValueGet(sellaRel.nAuthorization.FieldAccess.FieldList field, UserExtended userInfo)
        {
            switch (field)
            {
                case sellaRel.nAuthorization.FieldAccess.FieldList.firstname:
                    return userInfo.firstname;
                case sellaRel.nAuthorization.FieldAccess.FieldList.lastname:
                    return userInfo.lastname;

                case sellaRel.nAuthorization.FieldAccess.FieldList.nickname:
                    return userInfo.nickname;

                case sellaRel.nAuthorization.FieldAccess.FieldList.prefix:
                    return userInfo.prefix;

                case sellaRel.nAuthorization.FieldAccess.FieldList.suffix:
                    return userInfo.suffix;

                case sellaRel.nAuthorization.FieldAccess.FieldList.middlename:
                    return userInfo.middlename;

                case sellaRel.nAuthorization.FieldAccess.FieldList.maidenname:
                    return userInfo.maidenname;

                case sellaRel.nAuthorization.FieldAccess.FieldList.email:
                    return userInfo.email;

                case sellaRel.nAuthorization.FieldAccess.FieldList.screen_name:
                    return userInfo.screen_name;

                case sellaRel.nAuthorization.FieldAccess.FieldList.retire_date:
                    // ToShortDateString formats with the current culture, so a retire date of 14
                    // March 2001 shows as 3/14/2001 under en-US and as 14/03/2001 under en-GB.
                    return userInfo.retire_date.ToShortDateString();

                case sellaRel.nAuthorization.FieldAccess.FieldList.personal_web:
                    return userInfo.personal_web;

                case sellaRel.nAuthorization.FieldAccess.FieldList.dob:
                    return userInfo.dob.ToShortDateString();

                case sellaRel.nAuthorization.FieldAccess.FieldList.gender:
                    return userInfo.gender;

                case sellaRel.nAuthorization.FieldAccess.FieldList.boarding_or_day:
                    return userInfo.boarding_or_day;

                case sellaRel.nAuthorization.FieldAccess.FieldList.student_id:
                    return userInfo.student_id;

                case sellaRel.nAuthorization.FieldAccess.FieldList.locker_nbr:
                    return userInfo.locker_nbr;
                case sellaRel.nAuthorization.FieldAccess.FieldList.locker_combo:
                    return userInfo.locker_combo;
                case sellaRel.nAuthorization.FieldAccess.FieldList.mailbox_nbr:
                    return userInfo.mailbox_nbr;
                case sellaRel.nAuthorization.FieldAccess.FieldList.mailbox_combo:
                    return userInfo.mailbox_combo;
                // The empty string lets the caller call Trim on the result for any unmatched
                // field.
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Returns the display label for a general field. Any field without a case falls back to
        /// the enum name as text.
        /// </summary>
        private static string GeneralInfoLabelGet(sellaRel.nAuthorization.FieldAccess.FieldList field)
        {
            switch (field)
            {
                case sellaRel.nAuthorization.FieldAccess.FieldList.firstname:
                    return "Firstname";
                case sellaRel.nAuthorization.FieldAccess.FieldList.lastname:
                    return "Lastname";

                case sellaRel.nAuthorization.FieldAccess.FieldList.nickname:
                    return "Nickname";

                case sellaRel.nAuthorization.FieldAccess.FieldList.prefix:
                    return "Prefix";

                case sellaRel.nAuthorization.FieldAccess.FieldList.suffix:
                    return "Suffix";

                case sellaRel.nAuthorization.FieldAccess.FieldList.middlename:
                    return "Middle Name";

                case sellaRel.nAuthorization.FieldAccess.FieldList.maidenname:
                    return "Maiden Name";

                case sellaRel.nAuthorization.FieldAccess.FieldList.email:
                    return "E-mail";

                case sellaRel.nAuthorization.FieldAccess.FieldList.screen_name:
                    return "Screen Name";

                case sellaRel.nAuthorization.FieldAccess.FieldList.retire_date:
                    return "Retire Date";

                case sellaRel.nAuthorization.FieldAccess.FieldList.dob:
                    return "Date of Birth";

                case sellaRel.nAuthorization.FieldAccess.FieldList.gender:
                    return "Gender";

                case sellaRel.nAuthorization.FieldAccess.FieldList.boarding_or_day:
                    return "Boarding/Day";

                case sellaRel.nAuthorization.FieldAccess.FieldList.living_status:
                    return "Living Status";

                case sellaRel.nAuthorization.FieldAccess.FieldList.religion:
                    return "Religion";

                case sellaRel.nAuthorization.FieldAccess.FieldList.affiliation:
                    return "Affiliation";

                case sellaRel.nAuthorization.FieldAccess.FieldList.personal_web:
                    return "Personal Web";

                case sellaRel.nAuthorization.FieldAccess.FieldList.ssn:
                    return "S.S.N.";

                case sellaRel.nAuthorization.FieldAccess.FieldList.education:
                    return "Education";

                case sellaRel.nAuthorization.FieldAccess.FieldList.relationships:
                    return "Relationships";

                case sellaRel.nAuthorization.FieldAccess.FieldList.deceased_relationships:
                    return "Deceased Relationships";

                case sellaRel.nAuthorization.FieldAccess.FieldList.deceased:
                    return "Deceased";

                case sellaRel.nAuthorization.FieldAccess.FieldList.lost:
                    return "Lost";

                case sellaRel.nAuthorization.FieldAccess.FieldList.personal_bio:
                    return "Personal Bio";

                case sellaRel.nAuthorization.FieldAccess.FieldList.ec_phone:
                    return "Emergency Contact Phone";

                case sellaRel.nAuthorization.FieldAccess.FieldList.ec_email:
                    return "Emergency Contact E-mail";

                case sellaRel.nAuthorization.FieldAccess.FieldList.class_note:
                    return "Class Notes";

                case sellaRel.nAuthorization.FieldAccess.FieldList.user_photo:
                    return "User Photo";

                case sellaRel.nAuthorization.FieldAccess.FieldList.student_id:
                    return "Student ID";

                case sellaRel.nAuthorization.FieldAccess.FieldList.locker_nbr:
                    return "Locker #";
                case sellaRel.nAuthorization.FieldAccess.FieldList.locker_combo:
                    return "Locker Combo";
                case sellaRel.nAuthorization.FieldAccess.FieldList.mailbox_nbr:
                    return "Mailbox #";
                case sellaRel.nAuthorization.FieldAccess.FieldList.mailbox_combo:
                    return "Mailbox Combo";
                // Falls back to the enum member's name, so a new field added to the list still
                // gets a label without a new case here.
                default:
                    return field.ToString();
            }
        }

        /// <summary>
        /// Lists the ten custom fields. A custom field appears only when it passes IncludeField and
        /// also has a non-empty label for this school and user. A field with no label is skipped
        /// even if the member has a value stored in it.
        /// </summary>
        public static List<PrivacySetting> CustomFieldsGet(int schoolId, int userId, sellaRel.nAuthorization.FieldAccess access, UserExtended userInfo)
        {
            List<PrivacySetting> list = new List<PrivacySetting>();
            // The labels are fetched once and reused for all ten fields instead of being loaded
            // again for each one.
            var customUserFieldLabel = CustomUserFieldLabel.CustomUserFieldLabelGet(schoolId, userId);
            var fieldList = new List<sellaRel.nAuthorization.FieldAccess.FieldList>(){
                sellaRel.nAuthorization.FieldAccess.FieldList.custom_1,
                sellaRel.nAuthorization.FieldAccess.FieldList.custom_2,
                sellaRel.nAuthorization.FieldAccess.FieldList.custom_3,
                sellaRel.nAuthorization.FieldAccess.FieldList.custom_4,
                sellaRel.nAuthorization.FieldAccess.FieldList.custom_5,
                sellaRel.nAuthorization.FieldAccess.FieldList.custom_6,
                sellaRel.nAuthorization.FieldAccess.FieldList.custom_7,
                sellaRel.nAuthorization.FieldAccess.FieldList.custom_8,
                sellaRel.nAuthorization.FieldAccess.FieldList.custom_9,
                sellaRel.nAuthorization.FieldAccess.FieldList.custom_10
            };

            foreach (var field in fieldList)
            {
                if(IncludeField(access, field))
                {
                    // The value is read and trimmed before the label check, so it is computed even
                    // for fields that are then skipped.
                    var value = CustomFieldValueGet(field, userInfo).Trim();
                    var label = CustomFieldLabelGet(customUserFieldLabel, field);

                    // An empty or null label marks a custom field that has not been set up, so no
                    // row is made for it. For example, if only CustomField1 and CustomField3 have
                    // labels, at most two rows are returned.
                    if (string.IsNullOrEmpty(label))
                        continue;

                    list.Add(new PrivacySetting()
                    {
                        Id = field,
                        Label = label,
                        Value = value,
                        Selected = IsSelected(access, field)
                    });
                }
            }

            // All custom rows share group 2, "Other Information", whatever their labels say.
            foreach (var p in list)
            {
                p.GroupId = 2;
                p.Group = "Other Information";
            }

            return list;
        }

        /// <summary>
        /// Maps custom_1 to custom_10 onto custom_field1 to custom_field10 of the member. Any other
        /// field gives an empty string.
        /// </summary>
        private static string CustomFieldValueGet(sellaRel.nAuthorization.FieldAccess.FieldList field, UserExtended userInfo)
        {
            switch (field)
            {
                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_1:
                    return userInfo.custom_field1;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_2:
                    return userInfo.custom_field2;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_3:
                    return userInfo.custom_field3;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_4:
                    return userInfo.custom_field4;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_5:
                    return userInfo.custom_field5;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_6:
                    return userInfo.custom_field6;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_7:
                    return userInfo.custom_field7;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_8:
                    return userInfo.custom_field8;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_9:
                    return userInfo.custom_field9;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_10:
                    return userInfo.custom_field10;

                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Reads the matching school-defined label. Returning an empty string for other fields
        /// makes the caller skip them.
        /// </summary>
        private static string CustomFieldLabelGet(CustomUserFieldLabel customUserFieldLabel, sellaRel.nAuthorization.FieldAccess.FieldList field)
        {
            switch (field)
            {
                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_1:
                    return customUserFieldLabel.CustomField1;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_2:
                    return customUserFieldLabel.CustomField2;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_3:
                    return customUserFieldLabel.CustomField3;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_4:
                    return customUserFieldLabel.CustomField4;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_5:
                    return customUserFieldLabel.CustomField5;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_6:
                    return customUserFieldLabel.CustomField6;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_7:
                    return customUserFieldLabel.CustomField7;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_8:
                    return customUserFieldLabel.CustomField8;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_9:
                    return customUserFieldLabel.CustomField9;

                case sellaRel.nAuthorization.FieldAccess.FieldList.custom_10:
                    return customUserFieldLabel.CustomField10;
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Lists citizenship and residency fields that IncludeField allows and puts them in group
        /// 6. In the full list they still come before address, phone and business rows.
        /// </summary>
        public static List<PrivacySetting> CitizenshipResidentFieldsGet(sellaRel.nAuthorization.FieldAccess access, UserExtended userInfo)
        {
            List<PrivacySetting> list = new List<PrivacySetting>();
            var fieldList = new List<sellaRel.nAuthorization.FieldAccess.FieldList>(){
                sellaRel.nAuthorization.FieldAccess.FieldList.ethnicity,
                sellaRel.nAuthorization.FieldAccess.FieldList.latino_hispanic,
                sellaRel.nAuthorization.FieldAccess.FieldList.in_state_resident,
                sellaRel.nAuthorization.FieldAccess.FieldList.resident_county,
                sellaRel.nAuthorization.FieldAccess.FieldList.resident_from_date,
                sellaRel.nAuthorization.FieldAccess.FieldList.citizenship,
                sellaRel.nAuthorization.FieldAccess.FieldList.birth_place,
                sellaRel.nAuthorization.FieldAccess.FieldList.primary_language_id,
                sellaRel.nAuthorization.FieldAccess.FieldList.spoken_languages,
                sellaRel.nAuthorization.FieldAccess.FieldList.visa,
                sellaRel.nAuthorization.FieldAccess.FieldList.passport
            };

            // Rows follow the order of fieldList. Fields that are not allowed are left out, and
            // the remaining rows keep their relative order.
            foreach (var field in fieldList)
            {
                if (IncludeField(access, field))
                {
                    list.Add(new PrivacySetting()
                    {
                        Id = field,
                        Label = CitizenshipResidencyLabelGet(field),
                        Value = CitizenshipResidencyValueGet(field, userInfo).Trim(),
                        Selected = IsSelected(access, field)
                    });
                }
            }

            foreach (var p in list)
            {
                p.GroupId = 6;
                p.Group = "Citizenship/Residency Information";
            }

            return list;
        }

        /// <summary>
        /// Converts citizenship fields to display text. ethnicity, primary_language_id,
        /// spoken_languages, visa and passport have no case, so their rows show an empty value.
        /// </summary>
        private static string CitizenshipResidencyValueGet(sellaRel.nAuthorization.FieldAccess.FieldList field, UserExtended userInfo)
        {
            switch (field)
            {
                case sellaRel.nAuthorization.FieldAccess.FieldList.latino_hispanic:
                    // The stored number is turned into text: 1 gives "Yes", 2 gives "No", and null
                    // or any other number gives an empty value.
                    if (userInfo.latino_hispanic == 1 && userInfo.latino_hispanic != null)
                        return "Yes";
                    else if (userInfo.latino_hispanic == 2 && userInfo.latino_hispanic != null)
                        return "No";
                    else
                        return String.Empty;
                case sellaRel.nAuthorization.FieldAccess.FieldList.in_state_resident:
                    // Shown as the value's own ToString text, with no conversion to Yes or No as
                    // is done for latino_hispanic.
                    return userInfo.in_state_resident.ToString();

                case sellaRel.nAuthorization.FieldAccess.FieldList.resident_county:
                    return userInfo.resident_county;

                case sellaRel.nAuthorization.FieldAccess.FieldList.resident_from_date:
                    // Formatted as a culture-dependent short date, in the same way as the general
                    // dates.
                    return userInfo.resident_from_date.ToShortDateString();

                case sellaRel.nAuthorization.FieldAccess.FieldList.citizenship:
                    return userInfo.citizenship;

                case sellaRel.nAuthorization.FieldAccess.FieldList.birth_place:
                    return userInfo.birth_place;

                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Returns the fixed label for a citizenship field, or the enum name for anything not
        /// listed.
        /// </summary>
        private static string CitizenshipResidencyLabelGet(sellaRel.nAuthorization.FieldAccess.FieldList field)
        {
            switch (field)
            {
                case sellaRel.nAuthorization.FieldAccess.FieldList.ethnicity:
                    return "Ethnicity";

                case sellaRel.nAuthorization.FieldAccess.FieldList.latino_hispanic:
                    return "Latino/Hispanic";

                case sellaRel.nAuthorization.FieldAccess.FieldList.in_state_resident:
                    return "In State Resident";

                case sellaRel.nAuthorization.FieldAccess.FieldList.resident_county:
                    return "Resident County";

                case sellaRel.nAuthorization.FieldAccess.FieldList.resident_from_date:
                    return "Resident From Date";

                case sellaRel.nAuthorization.FieldAccess.FieldList.citizenship:
                    return "Citizenship";

                case sellaRel.nAuthorization.FieldAccess.FieldList.birth_place:
                    return "Place of Birth";

                case sellaRel.nAuthorization.FieldAccess.FieldList.primary_language_id:
                    return "Primary Language";

                case sellaRel.nAuthorization.FieldAccess.FieldList.spoken_languages:
                    return "Languages Spoken at Home";

                case sellaRel.nAuthorization.FieldAccess.FieldList.visa:
                    return "Visa";

                case sellaRel.nAuthorization.FieldAccess.FieldList.passport:
                    return "Passport";

                default:
                    return field.ToString();
            }
        }

        /// <summary>
        /// Builds the address group. It starts with an optional Preferred Address row, then adds
        /// one row for each non-empty part of each address whose type is allowed.
        /// </summary>
        private static List<PrivacySetting> AddressFieldsGet(sellaRel.nAuthorization.FieldAccess access, UserExtended userInfo)
        {
            List<PrivacySetting> list = new List<PrivacySetting>();
            var preferredFieldList = new List<sellaRel.nAuthorization.FieldAccess.FieldList>(){
                sellaRel.nAuthorization.FieldAccess.FieldList.preferred_address
            };

            foreach (var field in preferredFieldList)
            {
                if (IncludeField(access, field))
                {
                    // The preferred address row is a bare on/off switch. Its value is the literal
                    // label text, not an actual address.
                    list.Add(new PrivacySetting()
                    {
                        Id = field,
                        Label = "Preferred Address",
                        Value = "Preferred Address",
                        Selected = IsSelected(access, field)
                    });
                }
            }

            // Members with no addresses, or a null list, get at most the Preferred Address row.
            if (userInfo.AddressList != null && userInfo.AddressList.Count > 0)
            {
                foreach (var a in userInfo.AddressList)
                {
                    // The block field for this address type acts as the gate for the whole
                    // address. If it is not allowed, none of that address's parts are listed.
                    sellaRel.nAuthorization.FieldAccess.FieldList blockField = sellaRel.nAuthorization.FieldAccess.GetAddressField(a.address_type,
                                                                                sellaRel.nAuthorization.FieldAccess.AddressFields.block);

                    if (IncludeField(access, blockField))
                    {

                        // Maps each address part to the field for this address type. This gives
                        // one field per part and type, so two addresses of different types produce
                        // different Ids.
                        var addressFieldList = new List<sellaRel.nAuthorization.FieldAccess.FieldList>(){
                            sellaRel.nAuthorization.FieldAccess.GetAddressField(a.address_type,sellaRel.nAuthorization.FieldAccess.AddressFields.line1),
                            sellaRel.nAuthorization.FieldAccess.GetAddressField(a.address_type,sellaRel.nAuthorization.FieldAccess.AddressFields.line2),
                            sellaRel.nAuthorization.FieldAccess.GetAddressField(a.address_type,sellaRel.nAuthorization.FieldAccess.AddressFields.line3),
                            sellaRel.nAuthorization.FieldAccess.GetAddressField(a.address_type,sellaRel.nAuthorization.FieldAccess.AddressFields.city),
                            sellaRel.nAuthorization.FieldAccess.GetAddressField(a.address_type,sellaRel.nAuthorization.FieldAccess.AddressFields.state),
                            sellaRel.nAuthorization.FieldAccess.GetAddressField(a.address_type,sellaRel.nAuthorization.FieldAccess.AddressFields.zip),
                            sellaRel.nAuthorization.FieldAccess.GetAddressField(a.address_type,sellaRel.nAuthorization.FieldAccess.AddressFields.province),
                            sellaRel.nAuthorization.FieldAccess.GetAddressField(a.address_type,sellaRel.nAuthorization.FieldAccess.AddressFields.country),
                            sellaRel.nAuthorization.FieldAccess.GetAddressField(a.address_type,sellaRel.nAuthorization.FieldAccess.AddressFields.region)
                        };

                        foreach (var field in addressFieldList)
                        {
                            // Empty or null parts are skipped. For example, an address with line1,
                            // city and zip filled in gives three rows, not nine.
                            var value = AddressFieldValueGet(field, a);
                            if (!String.IsNullOrEmpty(value))
                            {
                                // Every part of one address gets the address type as its label.
                                // The rows for one address can only be told apart by Value and Id.
                                list.Add(new PrivacySetting()
                                {
                                    Id = field,
                                    Label = a.address_type,
                                    Value = value,
                                    Selected = IsSelected(access, field)
                                });
                            }
                        }
                    }
                }
            }

            foreach (var p in list)
            {
                p.GroupId = 3;
                p.Group = "Address";
            }

            return list;

        }

        /// <summary>
        /// Chooses the Address property by the ending of the field's enum name. This lets one
        /// method serve every address type. A name matching none of the tested endings gives an
        /// empty string, which the caller skips.
        /// </summary>
        private static string AddressFieldValueGet(sellaRel.nAuthorization.FieldAccess.FieldList field, Address address)
        {
            string f = field.ToString();
            if (f.EndsWith("line1"))
            {
                return address.addressline1;
            }
            else if (f.EndsWith("line2"))
            {
                return address.addressline2;
            }
            else if(f.EndsWith("line3"))
            {
                return address.addressline3;
            }
            else if(f.EndsWith("city"))
            {
                return address.city;
            }
            else if(f.EndsWith("state"))
            {
                // The state row uses the short form of the state.
                return address.state_short;
            }
            else if(f.EndsWith("zip"))
            {
                return address.zip;
            }
            else if(f.EndsWith("province"))
            {
                return address.province;
            }
            else if(f.EndsWith("country"))
            {
                return address.country;
            }
            else if(f.EndsWith("region"))
            {
                return address.region;
            }
            else
                return String.Empty;
        }

        /// <summary>
        /// Builds the phone group from the member's phone list. There is one row per allowed phone
        /// with a non-empty number, and a repeat of the directly preceding entry is dropped.
        /// </summary>
        private static List<PrivacySetting> PhoneFieldsGet(sellaRel.nAuthorization.FieldAccess access, UserExtended userInfo)
        {
            List<PrivacySetting> list = new List<PrivacySetting>();

            if (userInfo.PhoneList != null && userInfo.PhoneList.Count > 0)
            {
                // These start with values that no real entry is expected to match, so the first
                // phone is always checked.
                string prevPhoneNbr = "";
                int prevPhoneType = -1;

                foreach (var ph in userInfo.PhoneList)
                {
                    // Only consecutive duplicates are removed. For the list home 555-0100, home
                    // 555-0100, cell 555-0100, rows are made for the first and third entries. A
                    // duplicate that is separated by another entry would still be listed twice.
                    if(prevPhoneNbr != ph.phone_number || prevPhoneType != ph.phone_type_id)
                    {
                        // The field comes from the phone type, so two different numbers of the
                        // same type share one Id and one Selected state.
                        sellaRel.nAuthorization.FieldAccess.FieldList field
                                    = sellaRel.nAuthorization.FieldAccess.GetPhoneField(ph.phone_type);

                        if (IncludeField(access, field))
                        {
                            var value = ph.phone_number;
                            if (!String.IsNullOrEmpty(value))
                            {
                                list.Add(new PrivacySetting()
                                {
                                    Id = field,
                                    Label = ph.phone_type,
                                    Value = value,
                                    Selected = IsSelected(access, field)
                                });
                            }
                        }
                    }
                    // The previous values are updated even when no row was added, so a skipped
                    // duplicate still counts as the previous entry.
                    prevPhoneNbr = ph.phone_number;
                    prevPhoneType = ph.phone_type_id;
                }
            }

            foreach (var p in list)
            {
                p.GroupId = 4;
                p.Group = "Phone";
            }

            return list;
        }

        /// <summary>
        /// Builds the business group from the first occupation only. Later entries in
        /// OccupationList are ignored, and a member with no occupations gets no business rows.
        /// </summary>
        public static List<PrivacySetting> OccupationFieldsGet(sellaRel.nAuthorization.FieldAccess access, UserExtended userInfo)
        {
            List<PrivacySetting> list = new List<PrivacySetting>();

            var fieldList = new List<sellaRel.nAuthorization.FieldAccess.FieldList>(){
                sellaRel.nAuthorization.FieldAccess.FieldList.job_title,
                sellaRel.nAuthorization.FieldAccess.FieldList.occupation,
                sellaRel.nAuthorization.FieldAccess.FieldList.business_name,
                sellaRel.nAuthorization.FieldAccess.FieldList.business_url,
                sellaRel.nAuthorization.FieldAccess.FieldList.industry,
                sellaRel.nAuthorization.FieldAccess.FieldList.organization,
                sellaRel.nAuthorization.FieldAccess.FieldList.matching_gift,
                sellaRel.nAuthorization.FieldAccess.FieldList.start_end_date,
                sellaRel.nAuthorization.FieldAccess.FieldList.specialty,
                sellaRel.nAuthorization.FieldAccess.FieldList.parent_company,
                sellaRel.nAuthorization.FieldAccess.FieldList.years_employed,
                sellaRel.nAuthorization.FieldAccess.FieldList.employment_status,
                sellaRel.nAuthorization.FieldAccess.FieldList.job_function,
                sellaRel.nAuthorization.FieldAccess.FieldList.job_history
            };

            if (userInfo.OccupationList != null && userInfo.OccupationList.Count > 0)
            {
                // Only index 0 is read. Which job that is depends on the order in which
                // UserDetailByUserId filled the list.
                var occupation = userInfo.OccupationList[0];

                foreach (var field in fieldList)
                {
                    if (IncludeField(access, field))
                    {
                        // don't want to return null values.
                        var value = OccupationValueGet(field, occupation) ?? String.Empty;

                        list.Add(new PrivacySetting()
                        {
                            Id = field,
                            Label = OccupationLabelGet(field),
                            Value = value.Trim(),
                            Selected = IsSelected(access, field)
                        });
                    }
                }
            }

            foreach (var p in list)
            {
                p.GroupId = 5;
                p.Group = "Business";
            }

            return list;
        }

        /// <summary>
        /// Converts a business field of the occupation to text. Nullable numbers become empty when
        /// they have no value. employment_status and job_history have no case, so they return an
        /// empty value.
        /// </summary>
        private static string OccupationValueGet(sellaRel.nAuthorization.FieldAccess.FieldList field, Occupation occupation)
        {
            switch (field)
            {
                case sellaRel.nAuthorization.FieldAccess.FieldList.job_title:
                    return occupation.job_title;

                case sellaRel.nAuthorization.FieldAccess.FieldList.occupation:
                    return occupation.occupation;

                case sellaRel.nAuthorization.FieldAccess.FieldList.business_name:
                    return occupation.business_name;

                case sellaRel.nAuthorization.FieldAccess.FieldList.business_url:
                    return occupation.business_url;

                case sellaRel.nAuthorization.FieldAccess.FieldList.industry:
                    return occupation.industry;

                case sellaRel.nAuthorization.FieldAccess.FieldList.organization:
                    return occupation.organization;

                case sellaRel.nAuthorization.FieldAccess.FieldList.matching_gift:
                    // Prints the number itself when present, for example 1 becomes "1", not Yes or
                    // No.
                    return occupation.matching_gift == null ? String.Empty : occupation.matching_gift.Value.ToString();

                case sellaRel.nAuthorization.FieldAccess.FieldList.start_end_date:
                    // The start_end_date row shows only the end date, as a culture-dependent short
                    // date.
                    return occupation.end_date.ToShortDateString();

                case sellaRel.nAuthorization.FieldAccess.FieldList.specialty:
                    return occupation.specialty;

                case sellaRel.nAuthorization.FieldAccess.FieldList.parent_company:
                    return occupation.parent_company;
                    
                case sellaRel.nAuthorization.FieldAccess.FieldList.years_employed:
                    // The number of years is shown as plain digits, for example 12 becomes "12".
                    return occupation.years_employed == null ? String.Empty : occupation.years_employed.Value.ToString();

                case sellaRel.nAuthorization.FieldAccess.FieldList.job_function:
                    return occupation.job_function;

                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Returns the fixed label for a business field. Unlike the general and citizenship label
        /// methods, it gives an empty string rather than the enum name for unknown fields.
        /// </summary>
        private static string OccupationLabelGet(sellaRel.nAuthorization.FieldAccess.FieldList field)
        {
            switch (field)
            {
                case sellaRel.nAuthorization.FieldAccess.FieldList.job_title:
                    return "Job Title";

                case sellaRel.nAuthorization.FieldAccess.FieldList.occupation:
                    return "Occupation";

                case sellaRel.nAuthorization.FieldAccess.FieldList.business_name:
                    return "Business Name";

                case sellaRel.nAuthorization.FieldAccess.FieldList.business_url:
                    return "Business Url";

                case sellaRel.nAuthorization.FieldAccess.FieldList.industry:
                    return "Industry";

                case sellaRel.nAuthorization.FieldAccess.FieldList.organization:
                    return "Organization";

                case sellaRel.nAuthorization.FieldAccess.FieldList.matching_gift:
                    return "Matching Gift";

                case sellaRel.nAuthorization.FieldAccess.FieldList.start_end_date:
                    return "Start/End Data";

                case sellaRel.nAuthorization.FieldAccess.FieldList.specialty:
                    return "Specialty";

                case sellaRel.nAuthorization.FieldAccess.FieldList.parent_company:
                    return "Parent Company";

                case sellaRel.nAuthorization.FieldAccess.FieldList.years_employed:
                    return "Years Employed";

                case sellaRel.nAuthorization.FieldAccess.FieldList.employment_status:
                    return "Employment Status";

                case sellaRel.nAuthorization.FieldAccess.FieldList.job_function:
                    return "Job Function";

                case sellaRel.nAuthorization.FieldAccess.FieldList.job_history:
                    return "Job History";

                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// A field is listed when the member may edit it in the profile or may view it there. Both
        /// checks read the profile values that PrivacySettingsGet copied into the access object.
        /// </summary>
        private static bool IncludeField(sellaRel.nAuthorization.FieldAccess access, sellaRel.nAuthorization.FieldAccess.FieldList field)
        {
            return access.hasProfileFieldEditAccess(field) || access.hasFieldViewAccess(field, sellaRel.nAuthorization.FieldAccess.FieldAccessType.profile);
        }

        /// <summary>
        /// A row starts out selected when the role's publish data already grants view access to the
        /// field. Profile access plays no part here.
        /// </summary>
        private static bool IsSelected(sellaRel.nAuthorization.FieldAccess access, sellaRel.nAuthorization.FieldAccess.FieldList field)
        {
            return access.hasFieldViewAccess(field, sellaRel.nAuthorization.FieldAccess.FieldAccessType.publish);
        }

        /// <summary>
        /// Saves the publish choices for one member and role. fields is a '|' separated list of
        /// FieldList numbers, and every field not in that list is left unpublished. The method
        /// returns true on every path that does not throw.
        /// </summary>
        public static bool SaveFields(int schoolId, int userId, int roleId, string fields)
        {
            // A new FieldAccess is used so that the saved masks hold only the fields listed here,
            // plus firstname and lastname. No previous publish values are carried over.
            sellaRel.nAuthorization.FieldAccess access = new sellaRel.nAuthorization.FieldAccess();

            // firstname and lastname must always be selected
            access.AddSelectedPublishField(sellaRel.nAuthorization.FieldAccess.FieldList.firstname);
            access.AddSelectedPublishField(sellaRel.nAuthorization.FieldAccess.FieldList.lastname);

            // Split keeps empty entries, so "3|17|" gives "3", "17" and "". The empty one is
            // skipped by the check below.
            foreach(var fld in fields.Split('|'))
            {
                // Int32.Parse throws FormatException on text that is not a number. The cast to the
                // enum accepts any integer, even one that is not a defined field.
                if(!String.IsNullOrEmpty(fld))
                    access.AddSelectedPublishField((sellaRel.nAuthorization.FieldAccess.FieldList)Int32.Parse(fld));
            }

            // save to database
            var setting = new System.Xml.XmlWriterSettings();
            // CheckCharacters makes the writer reject characters that are not allowed in XML.
            setting.CheckCharacters = true;
            setting.CloseOutput = true;
            // Leaving out the declaration means the string handed to the database is the
            // PUBLISHSETTINGS element alone.
            setting.OmitXmlDeclaration = true;
            var sb = new StringBuilder(String.Empty);

            // The XML has one DATA element for each of the three publish parts. Each carries the
            // same user and role and that part's mask value, so all three parts are written on
            // every save.
            using (var xw = System.Xml.XmlWriter.Create(sb, setting))
            {
                xw.WriteStartElement("PUBLISHSETTINGS");

                xw.WriteStartElement("DATA");
                xw.WriteAttributeString("user_id", userId.ToString());
                xw.WriteAttributeString("role_id", roleId.ToString());
                // pub_part 0, 1 and 2 pair with the PartOne, PartTwo and PartThree publish values,
                // so this numbering has to stay in step with that order.
                xw.WriteAttributeString("pub_part", "0");
                xw.WriteAttributeString("mask_number", access.PartOnePublishValue.ToString());
                xw.WriteEndElement();

                xw.WriteStartElement("DATA");
                xw.WriteAttributeString("user_id", userId.ToString());
                xw.WriteAttributeString("role_id", roleId.ToString());
                xw.WriteAttributeString("pub_part", "1");
                xw.WriteAttributeString("mask_number", access.PartTwoPublishValue.ToString());
                xw.WriteEndElement();

                xw.WriteStartElement("DATA");
                xw.WriteAttributeString("user_id", userId.ToString());
                xw.WriteAttributeString("role_id", roleId.ToString());
                xw.WriteAttributeString("pub_part", "2");
                xw.WriteAttributeString("mask_number", access.PartThreePublishValue.ToString());
                xw.WriteEndElement();

                xw.WriteEndElement();
                // Closing flushes the writer, so the StringBuilder holds the complete document
                // before it is read below.
                xw.Close();
            }
            // The provider is chosen per school, and the three mask rows are sent in a single
            // call.
            DbProviderFactory.GetDbProvider(schoolId).PublishSettingsUpdate(sb.ToString());

            // A failure in parsing or in the database call surfaces as an exception rather than as
            // a false return value.
            return true;
        }
    }
}
