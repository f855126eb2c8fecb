/*
 * Holds one person's or role's field permissions as nine 64-bit masks: publish, profile view and
 * profile edit, each split across three parts. It answers whether a given field may be shown,
 * published or edited. A FieldList member is matched by name against PartOneFieldList,
 * PartTwoFieldList and PartThreeFieldList, which gives its part and its bit, and that bit is
 * tested against the mask of that part. Masks are filled from database readers whose rows are
 * keyed by pub_part 0 to 2, or by adding selected fields one at a time. They are written back as
 * XML using the same pub_part numbering. Static helpers turn address, phone, custom-field and name
 * strings into FieldList values that feed those checks.
 */
using System;
using System.Text;
using quateBex;
using quateBex.nDalInterfaces;
using System.Data;
using System.Xml;
using System.IO;

namespace sellaRel.nAuthorization
{
    /// <summary>
    /// Instances are mutable and are never reset by the load methods: each load overwrites only the
    /// parts whose rows it reads. So one instance can hold publish masks from one call and profile
    /// masks from another, and stale values stay in any part that a later load does not return.
    /// </summary>
    public class FieldAccess
    {
        #region properties
        /// <summary>
        /// Publish mask for part one. Bit value v set means the PartOneFieldList member with value
        /// v is published; for example 257 (256 + 1) publishes dob and lastname. The part-two and
        /// part-three publish fields below follow the same rule against their own part enums.
        /// </summary>
        private long _PartOnePublishValue;
        public long PartOnePublishValue
        {
            get
            {
                return _PartOnePublishValue;
            }
            set
            {
                _PartOnePublishValue = value;
            }
        }
        private long _PartTwoPublishValue;
        public long PartTwoPublishValue
        {
            get
            {
                return _PartTwoPublishValue;
            }
            set
            {
                _PartTwoPublishValue = value;
            }
        }
        private long _PartThreePublishValue;
        public long PartThreePublishValue
        {
            get
            {
                return _PartThreePublishValue;
            }
            set
            {
                _PartThreePublishValue = value;
            }
        }
        /// <summary>
        /// Profile view masks, one per part, with the same bit meaning as the publish masks.
        /// hasProfileFieldAccess and the profile branches of hasFieldViewAccess test them. Every
        /// loader that reads profile_mask_view or mask_number into them picks the part from that
        /// row's pub_part.
        /// </summary>
        private long _PartOneProfileValue;
        public long PartOneProfileValue
        {
            get
            {
                return _PartOneProfileValue;
            }
            set
            {
                _PartOneProfileValue = value;
            }
        }
        private long _PartTwoProfileValue;
        public long PartTwoProfileValue
        {
            get
            {
                return _PartTwoProfileValue;
            }
            set
            {
                _PartTwoProfileValue = value;
            }
        }
        private long _PartThreeProfileValue;
        public long PartThreeProfileValue
        {
            get
            {
                return _PartThreeProfileValue;
            }
            set
            {
                _PartThreeProfileValue = value;
            }
        }
        /// <summary>
        /// Profile edit masks, one per part, tested only by hasProfileFieldEditAccess.
        /// GetProfileFields never sets them, while LoadProfileMasks, LoadProfileRelationshipMasks
        /// and GetUserProfileFields set them together with the view masks.
        /// </summary>
        private long _PartOneProfileEditValue;
        public long PartOneProfileEditValue
        {
            get
            {
                return _PartOneProfileEditValue;
            }
            set
            {
                _PartOneProfileEditValue = value;
            }
        }
        private long _PartTwoProfileEditValue;
        public long PartTwoProfileEditValue
        {
            get
            {
                return _PartTwoProfileEditValue;
            }
            set
            {
                _PartTwoProfileEditValue = value;
            }
        }
        private long _PartThreeProfileEditValue;
        public long PartThreeProfileEditValue
        {
            get
            {
                return _PartThreeProfileEditValue;
            }
            set
            {
                _PartThreeProfileEditValue = value;
            }
        }
        /// <summary>
        /// Only LoadProfileRelationshipMasks and this setter assign it; none of the access checks
        /// in this class read it.
        /// </summary>
        private bool _RestrictAll;
        public bool RestrictAll
        {
            get
            {
                return _RestrictAll;
            }
            set
            {
                _RestrictAll = value;
            }
        }
        #endregion
        #region view access
        /// <summary>
        /// Finds the field's part and bit, takes that part's publish and profile view masks, and
        /// tests the bit as accessType asks. Example: home_zip is bit 4 of part two. With
        /// _PartTwoPublishValue = 6 (home_state + home_zip), publish gives 6 &amp; 4 = 4, so the
        /// result is true; profile with a part-two view mask of 0 gives false.
        /// </summary>
        public bool hasFieldViewAccess(FieldAccess.FieldList field, FieldAccessType accessType)
        {
            bool hasAccess = false;
            long partValue = 0;
            long profilePartValue = 0;
            long fieldValue = 0;
            int partNumber = 0;
            fieldValue = GetMaskValue(field, ref partNumber);
            // GetMaskValue leaves partNumber at 0 when no part enum names the field, as for
            // grad_year or role. It also does so for the value 0 that the static lookups return on
            // unknown input. Both cases count as visible here, whatever the masks hold.
            if (partNumber == 0)
            {
                hasAccess = true;
            }
            else
            {
                switch (partNumber)
                {
                    case 1:
                        // The publish and profile masks of one part are picked together so the
                        // accessType switch below can test either one without looking the part up
                        // again.
                        partValue = _PartOnePublishValue;
                        profilePartValue = _PartOneProfileValue;
                        break;
                    case 2:
                        partValue = _PartTwoPublishValue;
                        profilePartValue = _PartTwoProfileValue;
                        break;
                    case 3:
                        partValue = _PartThreePublishValue;
                        profilePartValue = _PartThreeProfileValue;
                        break;
                }
                // An accessType outside these three cases matches nothing and leaves hasAccess
                // false.
                switch (accessType)
                {
                    case FieldAccessType.profile:
                        hasAccess = ((profilePartValue & fieldValue) != 0);
                        break;
                    case FieldAccessType.publish:
                        hasAccess = ((partValue & fieldValue) != 0);
                        break;
                    // Either mask is enough: a field that is published or profile-visible passes
                    // under this type; it fails only when its bit is clear in both.
                    case FieldAccessType.publish_or_profile:
                        if (((partValue & fieldValue) != 0) || ((profilePartValue & fieldValue) != 0))
                        {
                            hasAccess = true;
                        }
                        else
                        {
                            hasAccess = false;
                        }
                        break;
                }
            }
            return hasAccess;
        }
        /// <summary>
        /// Tests only the profile view mask of the field's part. Unlike hasFieldViewAccess, a field
        /// in no part yields false here, because the mask and the bit both stay 0 and 0 &amp; 0 is
        /// 0. Example: custom_1 is bit 512 of part three; a part-three view mask of 1536 (custom_1
        /// + custom_2) gives 1536 &amp; 512 = 512, so true.
        /// </summary>
        public bool hasProfileFieldAccess(FieldAccess.FieldList field)
        {
            bool hasAccess = false;
            long profilePartValue = 0;
            long fieldValue = 0;
            int partNumber = 0;
            fieldValue = GetMaskValue(field, ref partNumber);
            switch (partNumber)
            {
                case 1:
                    profilePartValue = _PartOneProfileValue;
                    break;
                case 2:
                    profilePartValue = _PartTwoProfileValue;
                    break;
                case 3:
                    profilePartValue = _PartThreeProfileValue;
                    break;
            }
            // A nonzero AND means the single bit of this field is set in the mask; other bits in
            // the mask do not affect the result.
            hasAccess = ((profilePartValue & fieldValue) != 0);
            return hasAccess;
        }
        /// <summary>
        /// Same lookup as hasProfileFieldAccess, but against the edit masks, so a field can be
        /// viewable and not editable or the reverse. Fields that lie in no part are never editable.
        /// Example: lastname is bit 1 of part one, so an edit mask of 65 (lastname + suffix) allows
        /// it.
        /// </summary>
        public bool hasProfileFieldEditAccess(FieldAccess.FieldList field)
        {
            bool hasAccess = false;
            long profilePartValue = 0;
            long fieldValue = 0;
            int partNumber = 0;
            fieldValue = GetMaskValue(field, ref partNumber);
            switch (partNumber)
            {
                case 1:
                    profilePartValue = _PartOneProfileEditValue;
                    break;
                case 2:
                    profilePartValue = _PartTwoProfileEditValue;
                    break;
                case 3:
                    profilePartValue = _PartThreeProfileEditValue;
                    break;
            }
            hasAccess = ((profilePartValue & fieldValue) != 0);
            return hasAccess;
        }
        #endregion
        #region set values
        /// <summary>
        /// Puts the field's bit into its part's publish mask by setting the bit value. Fields in no
        /// part change nothing, because no case matches partNumber 0. Example: starting from a
        /// zeroed part one, adding lastname (1) and then suffix (64) leaves 65, and
        /// GetDefaultPublishXML would then write 65 for pub_part 0.
        /// </summary>
        public void AddSelectedPublishField(FieldAccess.FieldList field)
        {
            long fieldValue = 0;
            int partNumber = 0;
            fieldValue = GetMaskValue(field, ref partNumber);
            switch (partNumber)
            {
                case 1:
                    _PartOnePublishValue = (_PartOnePublishValue | fieldValue);
                    break;
                case 2:
                    _PartTwoPublishValue = (_PartTwoPublishValue | fieldValue);
                    break;
                case 3:
                    _PartThreePublishValue = (_PartThreePublishValue | fieldValue);
                    break;
            }
        }
        /// <summary>
        /// Same as AddSelectedPublishField but for the profile masks, with edit choosing the edit
        /// mask instead of the view mask. A field that should be both viewable and editable needs
        /// two calls, one with each flag. GetProfileFieldXML later writes the view and edit masks
        /// of each part side by side.
        /// </summary>
        public void AddSelectedProfileField(FieldAccess.FieldList field, bool edit)
        {
            long fieldValue = 0;
            int partNumber = 0;

            fieldValue = GetMaskValue(field, ref partNumber);
            switch (partNumber)
            {
                case 1:
                    // The edit flag is checked inside each part case, so only one of the two masks
                    // of that part is touched per call.
                    if (edit)
                    {
                        _PartOneProfileEditValue = (_PartOneProfileEditValue | fieldValue);
                    }
                    else
                    {
                        _PartOneProfileValue = (_PartOneProfileValue | fieldValue);
                    }
                    break;
                case 2:
                    if (edit)
                    {
                        _PartTwoProfileEditValue = (_PartTwoProfileEditValue | fieldValue);
                    }
                    else
                    {
                        _PartTwoProfileValue = (_PartTwoProfileValue | fieldValue);
                    }
                    break;
                case 3:
                    if (edit)
                    {
                        _PartThreeProfileEditValue = (_PartThreeProfileEditValue | fieldValue);
                    }
                    else
                    {
                        _PartThreeProfileValue = (_PartThreeProfileValue | fieldValue);
                    }
                    break;
            }
        }
        #endregion
        #region private methods
        /// <summary>
        /// Maps a FieldList member to its part and bit by name, because FieldList's own numbers
        /// (dob = 73) are not masks. Example: dob is found in PartOneFieldList as 256, so
        /// partNumber becomes 1 and 256 is returned. Parts are tried in the order one, two, three,
        /// so a name present in more than one part, such as password, resolves to the first. If no
        /// part has the name, partNumber keeps the caller's value (always 0 in the callers here)
        /// and 0 is returned.
        /// </summary>
        private long GetMaskValue(FieldAccess.FieldList field, ref int partNumber)
        {
            // These instances only supply their enum types to Enum.IsDefined and Enum.Parse; their
            // values are not used.
            FieldAccess.PartOneFieldList partOne = new FieldAccess.PartOneFieldList();
            FieldAccess.PartTwoFieldList partTwo = new FieldAccess.PartTwoFieldList();
            FieldAccess.PartThreeFieldList partThree = new FieldAccess.PartThreeFieldList();
            long fieldValue = 0;

            // field.ToString() gives the member name. For a FieldList value with no name, such as
            // 0, it gives the digits instead, and Enum.IsDefined with a string compares names
            // only, so every branch is skipped.
            if (Enum.IsDefined(partOne.GetType(), field.ToString()))
            {
                partNumber = 1;
                // Parsing the same name against the part enum yields that enum's bit value, which
                // Convert.ToInt64 turns into the long used for masking.
                fieldValue = Convert.ToInt64(Enum.Parse(partOne.GetType(), field.ToString()));
            }
            else if (Enum.IsDefined(partTwo.GetType(), field.ToString()))
            {
                partNumber = 2;
                fieldValue = Convert.ToInt64(Enum.Parse(partTwo.GetType(), field.ToString()));
            }
            else if (Enum.IsDefined(partThree.GetType(), field.ToString()))
            {
                partNumber = 3;
                fieldValue = Convert.ToInt64(Enum.Parse(partThree.GetType(), field.ToString()));
            }

            return fieldValue;
        }
        /// <summary>
        /// Writes the three publish masks into a Fields element holding one Field per part. Each
        /// Field carries mask_number and pub_part 0, 1 or 2 for parts one, two and three, the
        /// numbering the load methods switch on. Example: masks 65, 0 and 16 produce three Field
        /// elements with mask_number 65, 0 and 16 in that order, and no XML declaration.
        /// </summary>
        public string GetDefaultPublishXML()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            // The writer appends into sb, and the text is complete only after Close flushes the
            // writer, which is why sb is read after the using block.
            StringBuilder sb = new StringBuilder("");
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                // WriteStartDocument is still called even though OmitXmlDeclaration keeps the
                // declaration out of the output text.
                writer.WriteStartDocument();
                writer.WriteStartElement("Fields");
                writer.WriteStartElement("Field");
                writer.WriteAttributeString("mask_number", _PartOnePublishValue.ToString());
                writer.WriteAttributeString("pub_part", "0");
                writer.WriteEndElement();

                writer.WriteStartElement("Field");
                writer.WriteAttributeString("mask_number", _PartTwoPublishValue.ToString());
                writer.WriteAttributeString("pub_part", "1");
                writer.WriteEndElement();

                writer.WriteStartElement("Field");
                writer.WriteAttributeString("mask_number", _PartThreePublishValue.ToString());
                writer.WriteAttributeString("pub_part", "2");
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            string strXML = sb.ToString();
            return strXML;
        }
        /// <summary>
        /// Same layout as GetDefaultPublishXML, but each part's Field carries mask_number_view and
        /// mask_number_edit instead of mask_number. Both profile saves use this text: the role
        /// masks in SaveProfileFieldMasks and the relationship masks in
        /// SaveProfileRelationshipFieldMasks.
        /// </summary>
        private string GetProfileFieldXML()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            StringBuilder sb = new StringBuilder("");
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Fields");
                writer.WriteStartElement("Field");
                writer.WriteAttributeString("mask_number_view", _PartOneProfileValue.ToString());
                writer.WriteAttributeString("mask_number_edit", _PartOneProfileEditValue.ToString());
                writer.WriteAttributeString("pub_part", "0");
                writer.WriteEndElement();

                writer.WriteStartElement("Field");
                writer.WriteAttributeString("mask_number_view", _PartTwoProfileValue.ToString());
                writer.WriteAttributeString("mask_number_edit", _PartTwoProfileEditValue.ToString());
                writer.WriteAttributeString("pub_part", "1");
                writer.WriteEndElement();

                writer.WriteStartElement("Field");
                writer.WriteAttributeString("mask_number_view", _PartThreeProfileValue.ToString());
                writer.WriteAttributeString("mask_number_edit", _PartThreeProfileEditValue.ToString());
                writer.WriteAttributeString("pub_part", "2");
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            string strXML = sb.ToString();
            return strXML;
        }
        #endregion
        #region other methods
        /// <summary>
        /// Shorthand that checks against the publish masks alone.
        /// </summary>
        public bool CheckViewAccess(FieldAccess.FieldList field, bool UsePublishFields, bool isAdmin)
        {
            return CheckViewAccess(field, UsePublishFields, isAdmin, FieldAccessType.publish);
        }
        /// <summary>
        /// Admins always pass, and when UsePublishFields is false the masks are not consulted at
        /// all. Only a non-admin with publish fields in use is held to hasFieldViewAccess. The
        /// result is therefore false only for a non-admin with UsePublishFields true and a field
        /// whose bit is clear for the chosen accessType; fields in no part still pass.
        /// </summary>
        public bool CheckViewAccess(FieldAccess.FieldList field, bool UsePublishFields, bool isAdmin, FieldAccessType accessType)
        {
            if (isAdmin)
            {
                return true;
            }
            else
            {
                if (!UsePublishFields)
                {
                    return true;
                }
                else
                {
                    if ((UsePublishFields) && (hasFieldViewAccess(field, accessType)))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }
        #endregion
        #region static enums
        /// <summary>
        /// Master list of field identifiers passed to the checks and helpers. Its numbers are
        /// identifiers only and are never used as bits; GetMaskValue links each member by name to a
        /// bit in one part enum. Members absent from all three part enums, such as grad_year,
        /// department, role, grade and student_grade, have no bit and follow the no-part rules of
        /// the check methods.
        /// </summary>
        public enum FieldList : int
        {
            lastname = 1,
            firstname = 2,
            nickname = 3,
            maidenname = 4,
            middlename = 6,
            prefix = 7,
            suffix = 8,
            retire_date = 72,
            dob = 73,
            gender = 74,
            boarding_or_day = 75,
            living_status = 76,
            affiliation = 77,
            religion = 78,
            ethnicity = 79,
            ssn = 80,
            citizenship = 81,
            personal_bio = 82,
            education = 83,
            relationships = 84,
            is_abroad = 85,
            class_note = 86,
            user_photo = 87,
            ec_phone = 88,
            ec_email = 89,
            business_url = 90,
            industry = 91,
            occupation = 92,
            job_title = 93,
            business_name = 94,
            organization = 95,
            matching_gift = 96,
            specialty = 97,
            parent_company = 98,
            years_employed = 99,
            employment_status = 100,
            job_function = 101,
            job_history = 102,
            email = 103,
            bcc_email = 104,
            greeting = 105,
            personal_web = 106,
            screen_name = 107,
            start_end_date = 108,
            home_city = 5,
            home_state = 9,
            home_zip = 10,
            home_country = 11,
            home_province = 12,
            home_region = 13,
            home_addressline1 = 14,
            home_addressline2 = 15,
            home_addressline3 = 16,
            business_city = 17,
            business_state = 18,
            business_zip = 19,
            business_country = 20,
            business_province = 21,
            business_region = 22,
            business_addressline1 = 23,
            business_addressline2 = 24,
            business_addressline3 = 25,
            home2_city = 26,
            home2_state = 27,
            home2_zip = 28,
            home2_country = 29,
            home2_province = 30,
            home2_region = 31,
            home2_addressline1 = 32,
            home2_addressline2 = 33,
            home2_addressline3 = 34,
            summer_city = 35,
            summer_state = 36,
            summer_zip = 37,
            summer_country = 38,
            summer_province = 39,
            summer_region = 40,
            summer_addressline1 = 41,
            summer_addressline2 = 42,
            summer_addressline3 = 43,
            winter_city = 44,
            winter_state = 45,
            winter_zip = 46,
            winter_country = 47,
            winter_province = 48,
            winter_region = 49,
            winter_addressline1 = 50,
            winter_addressline2 = 51,
            winter_addressline3 = 52,
            business_fax_phone_number = 53,
            business_phone_number = 54,
            dorm_phone_number = 55,
            home2_phone_number = 56,
            home_phone_number = 57,
            home_fax_phone_number = 58,
            summer_phone_number = 59,
            winter_phone_number = 60,
            wireless_phone_number = 61,
            custom_1 = 62,
            custom_2 = 63,
            custom_3 = 64,
            custom_4 = 65,
            custom_5 = 66,
            custom_6 = 67,
            custom_7 = 68,
            custom_8 = 69,
            custom_9 = 70,
            custom_10 = 71,
            cc_email = 110,
            deceased = 111,
            lost = 112,
            preferred_address = 109,
            home_address_block = 113,
            work_address_block = 114,
            home2_address_block = 115,
            summer_address_block = 116,
            winter_address_block = 117,
            mail_inc = 118,
            label_salutation = 119,
            links = 120,
            user_name = 121,
            attachments = 122,
            grad_year = 123,
            department = 124,
            role = 125,
            grade = 126,
            user_photo_filename = 127,
            profession = 128,
            password = 129,
            student_grade = 130,
            has_relationships = 133,
            pub_user_profile = 134,
            grade_numeric = 135,
            student_grade_numeric = 136,
            isDeceased = 140,
            latino_hispanic = 141,
            in_state_resident = 142,
            resident_county = 143,
            resident_from_date = 144,
            birth_place = 145,
            primary_language_id = 146,
            spoken_languages = 147,
            visa = 148,
            passport = 149,
            student_id = 150,
            locker_nbr = 151,
            locker_combo = 152,
            mailbox_nbr = 153,
            mailbox_combo = 154,
            is_student_ind = 155,
            preferred_address_lat = 156,
            preferred_address_lng = 157,
            preferred_address_id = 158,
            deceased_relationships = 159,
        }
        /// <summary>
        /// Bit values for part one, each a distinct power of two from 1 up to 2^62, covering names,
        /// personal details, employment and email fields. Member names must match FieldList names
        /// exactly, because the lookup goes by name and not by number.
        /// </summary>
        public enum PartOneFieldList : long
        {
            lastname = 1,
            firstname = 2,
            nickname = 4,
            maidenname = 8,
            middlename = 16,
            prefix = 32,
            suffix = 64,
            retire_date = 128,
            dob = 256,
            gender = 512,
            boarding_or_day = 1024,
            living_status = 2048,
            affiliation = 4096,
            religion = 8192,
            ethnicity = 16384,
            ssn = 32768,
            citizenship = 65536,
            personal_bio = 131072,
            education = 262144,
            relationships = 524288,
            is_abroad = 1048576,
            class_note = 2097152,
            user_photo = 4194304,
            ec_phone = 8388608,
            ec_email = 16777216,
            business_url = 33554432,
            industry = 67108864,
            occupation = 134217728,
            job_title = 268435456,
            business_name = 536870912,
            organization = 1073741824,
            matching_gift = 2147483648,
            specialty = 4294967296,
            parent_company = 8589934592,
            years_employed = 17179869184,
            employment_status = 34359738368,
            job_function = 68719476736,
            job_history = 137438953472,
            email = 274877906944,
            bcc_email = 549755813888,
            greeting = 1099511627776,
            personal_web = 2199023255552,
            screen_name = 4398046511104,
            start_end_date = 8796093022208,
            cc_email = 17592186044416,
            deceased = 35184372088832,
            lost = 70368744177664,
            mail_inc = 140737488355328,
            label_salutation = 281474976710656,
            links = 562949953421312,
            user_name = 1125899906842624,
            attachments = 2251799813685248,
            password = 4503599627370496,
            latino_hispanic = 9007199254740992,
            in_state_resident = 18014398509481984,
            resident_county = 36028797018963968,
            resident_from_date = 72057594037927936,
            birth_place = 144115188075855872,
            primary_language_id = 288230376151711744,
            spoken_languages = 576460752303423488,
            visa = 1152921504606846976,
            passport = 2305843009213693952,
            deceased_relationships = 4611686018427387904,
        }
        /// <summary>
        /// Bit values for part two: the address components of each address type, then
        /// preferred_address and the address blocks, as powers of two from 1 up to 2^50.
        /// </summary>
        public enum PartTwoFieldList : long
        {
            home_city = 1,
            home_state = 2,
            home_zip = 4,
            home_country = 8,
            home_province = 16,
            home_region = 32,
            home_addressline1 = 64,
            home_addressline2 = 128,
            home_addressline3 = 256,
            business_city = 512,
            business_state = 1024,
            business_zip = 2048,
            business_country = 4096,
            business_province = 8192,
            business_region = 16384,
            business_addressline1 = 32768,
            business_addressline2 = 65536,
            business_addressline3 = 131072,
            home2_city = 262144,
            home2_state = 524288,
            home2_zip = 1048576,
            home2_country = 2097152,
            home2_province = 4194304,
            home2_region = 8388608,
            home2_addressline1 = 16777216,
            home2_addressline2 = 33554432,
            home2_addressline3 = 67108864,
            summer_city = 134217728,
            summer_state = 268435456,
            summer_zip = 536870912,
            summer_country = 1073741824,
            summer_province = 2147483648,
            summer_region = 4294967296,
            summer_addressline1 = 8589934592,
            summer_addressline2 = 17179869184,
            summer_addressline3 = 34359738368,
            winter_city = 68719476736,
            winter_state = 137438953472,
            winter_zip = 274877906944,
            winter_country = 549755813888,
            winter_province = 1099511627776,
            winter_region = 2199023255552,
            winter_addressline1 = 4398046511104,
            winter_addressline2 = 8796093022208,
            winter_addressline3 = 17592186044416,
            preferred_address = 35184372088832,
            home_address_block = 70368744177664,
            work_address_block = 140737488355328,
            home2_address_block = 281474976710656,
            summer_address_block = 562949953421312,
            winter_address_block = 1125899906842624,
        }
        /// <summary>
        /// Bit values for part three: phone numbers, the ten custom fields, and school items such
        /// as student_id and lockers, as powers of two from 1 up to 2^24.
        /// </summary>
        public enum PartThreeFieldList : long
        {
            business_fax_phone_number = 1,
            business_phone_number = 2,
            dorm_phone_number = 4,
            home2_phone_number = 8,
            home_phone_number = 16,
            home_fax_phone_number = 32,
            summer_phone_number = 64,
            winter_phone_number = 128,
            wireless_phone_number = 256,
            custom_1 = 512,
            custom_2 = 1024,
            custom_3 = 2048,
            custom_4 = 4096,
            custom_5 = 8192,
            custom_6 = 16384,
            custom_7 = 32768,
            custom_8 = 65536,
            custom_9 = 131072,
            custom_10 = 262144,
            password = 524288,
            student_id = 1048576,
            locker_nbr = 2097152,
            locker_combo = 4194304,
            mailbox_nbr = 8388608,
            mailbox_combo = 16777216,
        }
        /// <summary>
        /// Selects an address component independent of address type. These numbers are not bits;
        /// they only serve as switch cases in GetAddressField.
        /// </summary>
        public enum AddressFields : int
        {
            line1 = 0,
            line2 = 1,
            line3 = 2,
            city = 3,
            province = 4,
            state = 5,
            zip = 6,
            region = 7,
            country = 8,
            block = 9
        }
        #endregion
        #region static methods
        /// <summary>
        /// Combines an address type label with a component to give the matching FieldList member;
        /// for example ("Summer", zip) gives summer_zip. Labels are compared exactly, case
        /// included. "Business/College" maps to the business_ fields, and its block maps to
        /// work_address_block. An unknown label or component returns FieldList value 0, which
        /// GetMaskValue places in no part.
        /// </summary>
        public static FieldAccess.FieldList GetAddressField(string addressType, AddressFields field)
        {
            // new FieldList() is the value 0, which names no member; unmatched inputs return it
            // unchanged.
            FieldAccess.FieldList returnList = new FieldAccess.FieldList();
            switch (addressType)
            {
                case "Winter":
                    switch (field)
                    {
                        case AddressFields.block:
                            returnList = FieldList.winter_address_block;
                            break;
                        case AddressFields.city:
                            returnList = FieldList.winter_city;
                            break;
                        case AddressFields.country:
                            returnList = FieldList.winter_country;
                            break;
                        case AddressFields.line1:
                            returnList = FieldList.winter_addressline1;
                            break;
                        case AddressFields.line2:
                            returnList = FieldList.winter_addressline2;
                            break;
                        case AddressFields.line3:
                            returnList = FieldList.winter_addressline3;
                            break;
                        case AddressFields.province:
                            returnList = FieldList.winter_province;
                            break;
                        case AddressFields.region:
                            returnList = FieldList.winter_region;
                            break;
                        case AddressFields.state:
                            returnList = FieldList.winter_state;
                            break;
                        case AddressFields.zip:
                            returnList = FieldList.winter_zip;
                            break;
                    }
                    break;
                case "Summer":
                    switch (field)
                    {
                        case AddressFields.block:
                            returnList = FieldList.summer_address_block;
                            break;
                        case AddressFields.city:
                            returnList = FieldList.summer_city;
                            break;
                        case AddressFields.country:
                            returnList = FieldList.summer_country;
                            break;
                        case AddressFields.line1:
                            returnList = FieldList.summer_addressline1;
                            break;
                        case AddressFields.line2:
                            returnList = FieldList.summer_addressline2;
                            break;
                        case AddressFields.line3:
                            returnList = FieldList.summer_addressline3;
                            break;
                        case AddressFields.province:
                            returnList = FieldList.summer_province;
                            break;
                        case AddressFields.region:
                            returnList = FieldList.summer_region;
                            break;
                        case AddressFields.state:
                            returnList = FieldList.summer_state;
                            break;
                        case AddressFields.zip:
                            returnList = FieldList.summer_zip;
                            break;
                    }
                    break;
                case "Home 2":
                    switch (field)
                    {
                        case AddressFields.block:
                            returnList = FieldList.home2_address_block;
                            break;
                        case AddressFields.city:
                            returnList = FieldList.home2_city;
                            break;
                        case AddressFields.country:
                            returnList = FieldList.home2_country;
                            break;
                        case AddressFields.line1:
                            returnList = FieldList.home2_addressline1;
                            break;
                        case AddressFields.line2:
                            returnList = FieldList.home2_addressline2;
                            break;
                        case AddressFields.line3:
                            returnList = FieldList.home2_addressline3;
                            break;
                        case AddressFields.province:
                            returnList = FieldList.home2_province;
                            break;
                        case AddressFields.region:
                            returnList = FieldList.home2_region;
                            break;
                        case AddressFields.state:
                            returnList = FieldList.home2_state;
                            break;
                        case AddressFields.zip:
                            returnList = FieldList.home2_zip;
                            break;
                    }
                    break;
                case "Business/College":
                    switch (field)
                    {
                        case AddressFields.block:
                            returnList = FieldList.work_address_block;
                            break;
                        case AddressFields.city:
                            returnList = FieldList.business_city;
                            break;
                        case AddressFields.country:
                            returnList = FieldList.business_country;
                            break;
                        case AddressFields.line1:
                            returnList = FieldList.business_addressline1;
                            break;
                        case AddressFields.line2:
                            returnList = FieldList.business_addressline2;
                            break;
                        case AddressFields.line3:
                            returnList = FieldList.business_addressline3;
                            break;
                        case AddressFields.province:
                            returnList = FieldList.business_province;
                            break;
                        case AddressFields.region:
                            returnList = FieldList.business_region;
                            break;
                        case AddressFields.state:
                            returnList = FieldList.business_state;
                            break;
                        case AddressFields.zip:
                            returnList = FieldList.business_zip;
                            break;
                    }
                    break;
                case "Home":
                    switch (field)
                    {
                        case AddressFields.block:
                            returnList = FieldList.home_address_block;
                            break;
                        case AddressFields.city:
                            returnList = FieldList.home_city;
                            break;
                        case AddressFields.country:
                            returnList = FieldList.home_country;
                            break;
                        case AddressFields.line1:
                            returnList = FieldList.home_addressline1;
                            break;
                        case AddressFields.line2:
                            returnList = FieldList.home_addressline2;
                            break;
                        case AddressFields.line3:
                            returnList = FieldList.home_addressline3;
                            break;
                        case AddressFields.province:
                            returnList = FieldList.home_province;
                            break;
                        case AddressFields.region:
                            returnList = FieldList.home_region;
                            break;
                        case AddressFields.state:
                            returnList = FieldList.home_state;
                            break;
                        case AddressFields.zip:
                            returnList = FieldList.home_zip;
                            break;
                    }
                    break;
            }
            return returnList;
        }
        /// <summary>
        /// Translates a column-style component name into AddressFields and then delegates to
        /// GetAddressField. The name state_short, not state, selects the state component. Any other
        /// name, empty included, falls back to block, so ("Home", "foo") gives home_address_block.
        /// </summary>
        public static FieldAccess.FieldList GetAddressFieldFromString(string addressType, string FieldName)
        {
            AddressFields thisField = AddressFields.block;
            switch (FieldName)
            {
                case "addressline1":
                    thisField = AddressFields.line1;
                    break;
                case "addressline2":
                    thisField = AddressFields.line2;
                    break;
                case "addressline3":
                    thisField = AddressFields.line3;
                    break;
                case "city":
                    thisField = AddressFields.city;
                    break;
                case "state_short":
                    thisField = AddressFields.state;
                    break;
                case "zip":
                    thisField = AddressFields.zip;
                    break;
                case "country":
                    thisField = AddressFields.country;
                    break;
                case "region":
                    thisField = AddressFields.region;
                    break;
                case "province":
                    thisField = AddressFields.province;
                    break;
            }
            // Only the address type can still lead to the 0 result here, since the component
            // always resolves to some AddressFields value.
            return GetAddressField(addressType, thisField);
        }
        /// <summary>
        /// Maps a phone type label to its FieldList member, all of which have their bits in part
        /// three. Labels are matched exactly, and an unknown label returns value 0.
        /// </summary>
        public static FieldAccess.FieldList GetPhoneField(string phoneType)
        {
            FieldAccess.FieldList returnField = new FieldAccess.FieldList();
            switch (phoneType)
            {
                case "Dorm":
                    returnField = FieldList.dorm_phone_number;
                    break;
                case "Winter":
                    returnField = FieldList.winter_phone_number;
                    break;
                case "Summer":
                    returnField = FieldList.summer_phone_number;
                    break;
                case "Home 2":
                    returnField = FieldList.home2_phone_number;
                    break;
                case "Home Fax":
                    returnField = FieldList.home_fax_phone_number;
                    break;
                case "Business/College":
                    returnField = FieldList.business_phone_number;
                    break;
                case "Home":
                    returnField = FieldList.home_phone_number;
                    break;
                case "Business Fax":
                    returnField = FieldList.business_fax_phone_number;
                    break;
                case "Wireless":
                    returnField = FieldList.wireless_phone_number;
                    break;
            }
            return returnField;
        }
        /// <summary>
        /// Maps 1 to 10 onto custom_1 to custom_10. Any other number, 0 and negatives included,
        /// returns FieldList value 0.
        /// </summary>
        public static FieldAccess.FieldList GetCustomField(int fieldNumber)
        {
            FieldAccess.FieldList returnList = new FieldAccess.FieldList();
            switch (fieldNumber)
            {
                case 1:
                    returnList = FieldAccess.FieldList.custom_1;
                    break;
                case 2:
                    returnList = FieldAccess.FieldList.custom_2;
                    break;
                case 3:
                    returnList = FieldAccess.FieldList.custom_3;
                    break;
                case 4:
                    returnList = FieldAccess.FieldList.custom_4;
                    break;
                case 5:
                    returnList = FieldAccess.FieldList.custom_5;
                    break;
                case 6:
                    returnList = FieldAccess.FieldList.custom_6;
                    break;
                case 7:
                    returnList = FieldAccess.FieldList.custom_7;
                    break;
                case 8:
                    returnList = FieldAccess.FieldList.custom_8;
                    break;
                case 9:
                    returnList = FieldAccess.FieldList.custom_9;
                    break;
                case 10:
                    returnList = FieldAccess.FieldList.custom_10;
                    break;
            }
            return returnList;
        }
        /// <summary>
        /// Looks up a FieldList member by its exact, case-sensitive name. An unknown name returns
        /// value 0 instead of throwing, because Enum.Parse runs only after Enum.IsDefined accepts
        /// the name. Since IsDefined with a string compares names only, a numeric string such as
        /// "73" is also treated as unknown.
        /// </summary>
        public static FieldAccess.FieldList GetFieldFromString(string name)
        {
            FieldAccess.FieldList returnList = new FieldAccess.FieldList();
            if (Enum.IsDefined(returnList.GetType(), name))
            {
                returnList = (FieldAccess.FieldList)Enum.Parse(returnList.GetType(), name);
            }
            return returnList;
        }
        #endregion
        #region DAL interaction
        /// <summary>
        /// Returns the dataset that the school's data provider builds for one edit type. The
        /// provider receives the enum's int value: publish 0, profile 1, profileRelationship 2.
        /// </summary>
        public static DataSet GetFieldList(int schoolID, FieldEditType type)
        {
            IDbDataProviderForUser sqlDAL = DbProviderFactory.GetDbProvider(schoolID);
            return sqlDAL.ProfilePublishFieldListGet(Convert.ToInt32(type));
        }
        #region default publish masks
        /// <summary>
        /// Reads the default publish masks for a role pair. Each row's default_publish_fields is
        /// stored in the part named by its pub_part (0, 1 and 2 for parts one, two and three). Rows
        /// with any other pub_part are ignored, and parts with no row keep whatever this instance
        /// already held, which is 0 on a fresh instance.
        /// </summary>
        public void LoadDefaultPublishMasks(int schoolID, int roleID, int otherRoleID)
        {
            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolID).ProfilePublishDefaultMasksGet(roleID, otherRoleID))
            {
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        // Uses the same 0, 1, 2 part numbering that GetDefaultPublishXML writes
                        // into pub_part.
                        switch (Convert.ToInt32(dr["pub_part"]))
                        {
                            case 0:
                                _PartOnePublishValue = Convert.ToInt64(dr["default_publish_fields"]);
                                break;
                            case 1:
                                _PartTwoPublishValue = Convert.ToInt64(dr["default_publish_fields"]);
                                break;
                            case 2:
                                _PartThreePublishValue = Convert.ToInt64(dr["default_publish_fields"]);
                                break;
                        }
                    }
                }
                if (dr != null && !dr.IsClosed) { dr.Close(); }
            }
        }
        /// <summary>
        /// Sends the current publish masks, serialized by GetDefaultPublishXML, to the school's
        /// provider. The role pair, userID, action and lastModify are passed through unchanged.
        /// Masks should be built with AddSelectedPublishField or loaded beforehand, since the XML
        /// reflects whatever the instance holds.
        /// </summary>
        public void SaveDefaultPublishMasks(int schoolID, int roleID, int otherRoleID, int userID, int action, int lastModify)
        {
            string strXML = GetDefaultPublishXML();
            DbProviderFactory.GetDbProvider(schoolID).ProfilePublishDefaultMasksSave(roleID, otherRoleID, userID, strXML, action, lastModify);
        }
        #endregion
        #region profile field masks
        /// <summary>
        /// Loads a role's profile masks; each row sets both the view and the edit mask of one part,
        /// from profile_mask_view and profile_mask_edit. Publish masks and RestrictAll are left
        /// untouched.
        /// </summary>
        public void LoadProfileMasks(int schoolID, int roleID)
        {
            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolID).ProfileFieldMasksGet(roleID))
            {
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        // pub_part selects the part exactly as in the publish loaders, and rows
                        // with other values are skipped.
                        switch (Convert.ToInt32(dr["pub_part"]))
                        {
                            case 0:
                                _PartOneProfileValue = Convert.ToInt64(dr["profile_mask_view"]);
                                _PartOneProfileEditValue = Convert.ToInt64(dr["profile_mask_edit"]);
                                break;
                            case 1:
                                _PartTwoProfileValue = Convert.ToInt64(dr["profile_mask_view"]);
                                _PartTwoProfileEditValue = Convert.ToInt64(dr["profile_mask_edit"]);
                                break;
                            case 2:
                                _PartThreeProfileValue = Convert.ToInt64(dr["profile_mask_view"]);
                                _PartThreeProfileEditValue = Convert.ToInt64(dr["profile_mask_edit"]);
                                break;
                        }
                    }
                }
                if (dr != null && !dr.IsClosed) { dr.Close(); }
            }
        }
        /// <summary>
        /// Writes the role's profile masks as produced by GetProfileFieldXML. The provider call
        /// takes email before regionDDLB, the reverse of this method's parameter order.
        /// </summary>
        public void SaveProfileFieldMasks(int schoolID, int roleID, string regionDDLB, string email, int lastModify)
        {
            string strXML = GetProfileFieldXML();
            DbProviderFactory.GetDbProvider(schoolID).ProfileFieldMasksSave(roleID, strXML, email, regionDDLB, lastModify);
        }
        #endregion
        #region profile relationship masks
        /// <summary>
        /// Same row handling as LoadProfileMasks, but for the mask pair stored for roleID and
        /// otherRoleID, and it also reads restrict_all. RestrictAll is set from every row whose
        /// restrict_all is not null, so the last such row wins. If every row has it null, the
        /// previous value stays.
        /// </summary>
        public void LoadProfileRelationshipMasks(int schoolID, int roleID, int otherRoleID)
        {
            using (IDataReader dr = DbProviderFactory.GetDbProvider(schoolID).ProfileRelationshipMasksGet(roleID, otherRoleID))
            {
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        switch (Convert.ToInt32(dr["pub_part"]))
                        {
                            case 0:
                                _PartOneProfileValue = Convert.ToInt64(dr["profile_mask_view"]);
                                _PartOneProfileEditValue = Convert.ToInt64(dr["profile_mask_edit"]);
                                break;
                            case 1:
                                _PartTwoProfileValue = Convert.ToInt64(dr["profile_mask_view"]);
                                _PartTwoProfileEditValue = Convert.ToInt64(dr["profile_mask_edit"]);
                                break;
                            case 2:
                                _PartThreeProfileValue = Convert.ToInt64(dr["profile_mask_view"]);
                                _PartThreeProfileEditValue = Convert.ToInt64(dr["profile_mask_edit"]);
                                break;
                        }
                        // The null check comes first because Convert.ToBoolean cannot convert
                        // DBNull.
                        if (!dr.IsDBNull(dr.GetOrdinal("restrict_all")))
                        {
                            _RestrictAll = Convert.ToBoolean(dr["restrict_all"]);
                        }
                    }
                }
                if (dr != null && !dr.IsClosed) { dr.Close(); }
            }
        }
        /// <summary>
        /// restrictAll arrives as an int argument and is not taken from the RestrictAll property,
        /// so callers supply it separately from the masks sent in the XML.
        /// </summary>
        public void SaveProfileRelationshipFieldMasks(int schoolID, int roleID, int otherRoleID, int restrictAll, int lastModify)
        {
            string strXML = GetProfileFieldXML();
            DbProviderFactory.GetDbProvider(schoolID).ProfileRelationshipMasksSave(roleID, otherRoleID, strXML, restrictAll, lastModify);
        }
        /// <summary>
        /// Deletes the stored masks for the role pair through the provider; the masks held by this
        /// instance are not changed.
        /// </summary>
        public void RemoveProfileRelationshipFieldMasks(int schoolID, int roleID, int otherRoleID, int lastModify)
        {
            DbProviderFactory.GetDbProvider(schoolID).ProfileRelationshipMasksRemove(roleID, otherRoleID, lastModify);
        }
        #endregion
        #region user publish fields
        /// <summary>
        /// Uses the plain user profile type by default.
        /// </summary>
        public void GetPublishFields(int UserId, int ShowUserID, int SchoolID) { GetPublishFields(UserId, ShowUserID, SchoolID, ProfileTypeEnum.User); }
        /// <summary>
        /// Chooses the provider query by ProfileType, then copies each row's mask_number into the
        /// publish mask of the part named by pub_part. A ProfileType outside the three cases leaves
        /// dr null, so nothing is read and the masks keep their values. Because no using block is
        /// used here, the finally block closes the reader even when reading or conversion throws.
        /// </summary>
        public void GetPublishFields(int UserId, int ShowUserID, int SchoolID, ProfileTypeEnum ProfileType)
        {
            IDataReader dr = null;
            try
            {
                switch (ProfileType)
                {
                    case ProfileTypeEnum.User:
                        dr = DbProviderFactory.GetDbProvider(SchoolID).PublishedUserFields(UserId, ShowUserID);
                        break;
                    case ProfileTypeEnum.Mentor:
                        dr = DbProviderFactory.GetDbProvider(SchoolID).PublishedUserFieldsMentor(UserId, ShowUserID);
                        break;
                    case ProfileTypeEnum.Mentee:
                        dr = DbProviderFactory.GetDbProvider(SchoolID).PublishedUserFieldsMentee(UserId, ShowUserID);
                        break;
                }
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        // Only the publish masks are written; the profile view and edit masks keep
                        // what an earlier load left.
                        switch (Convert.ToInt32(dr["pub_part"]))
                        {
                            case 0:
                                _PartOnePublishValue = Convert.ToInt64(dr["mask_number"]);
                                break;
                            case 1:
                                _PartTwoPublishValue = Convert.ToInt64(dr["mask_number"]);
                                break;
                            case 2:
                                _PartThreePublishValue = Convert.ToInt64(dr["mask_number"]);
                                break;
                        }
                    }
                }
            }
            finally
            {
                // The null check covers both the unmatched ProfileType case and a provider that
                // returned no reader.
                if (dr != null && !dr.IsClosed) { dr.Close(); }
            }
        }
        /// <summary>
        /// Copies mask_number into the profile view masks only and leaves the edit masks as they
        /// were. After this call, hasProfileFieldEditAccess reflects an earlier load or 0.
        /// </summary>
        public void GetProfileFields(int UserID, int ShowID, int SchoolID)
        {
            using (IDataReader dr = DbProviderFactory.GetDbProvider(SchoolID).ProfileUserFields(UserID, ShowID))
            {
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        switch (Convert.ToInt32(dr["pub_part"]))
                        {
                            case 0:
                                _PartOneProfileValue = Convert.ToInt64(dr["mask_number"]);
                                break;
                            case 1:
                                _PartTwoProfileValue = Convert.ToInt64(dr["mask_number"]);
                                break;
                            case 2:
                                _PartThreeProfileValue = Convert.ToInt64(dr["mask_number"]);
                                break;
                        }
                    }
                }
                if (dr != null && !dr.IsClosed) { dr.Close(); }
            }
        }
        /// <summary>
        /// Loads the view and edit profile masks for one user from profile_mask_view and
        /// profile_mask_edit, with the same part mapping as LoadProfileMasks. Publish masks stay
        /// untouched.
        /// </summary>
        public void GetUserProfileFields(int UserID, int SchoolID)
        {
            using (IDataReader dr = DbProviderFactory.GetDbProvider(SchoolID).UserProfileFields(UserID))
            {
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        switch (Convert.ToInt32(dr["pub_part"]))
                        {
                            case 0:
                                _PartOneProfileValue = Convert.ToInt64(dr["profile_mask_view"]);
                                _PartOneProfileEditValue = Convert.ToInt64(dr["profile_mask_edit"]);
                                break;
                            case 1:
                                _PartTwoProfileValue = Convert.ToInt64(dr["profile_mask_view"]);
                                _PartTwoProfileEditValue = Convert.ToInt64(dr["profile_mask_edit"]);
                                break;
                            case 2:
                                _PartThreeProfileValue = Convert.ToInt64(dr["profile_mask_view"]);
                                _PartThreeProfileEditValue = Convert.ToInt64(dr["profile_mask_edit"]);
                                break;
                        }
                    }
                }
                if (dr != null && !dr.IsClosed) { dr.Close(); }
            }
        }
        /// <summary>
        /// Loads the publish masks for a user within one role, using the same mask_number and
        /// pub_part mapping as GetPublishFields; profile masks stay untouched.
        /// </summary>
        public void GetPublishRoleFields(int UserId, int SchoolID, int RoleID)
        {
            using (IDataReader dr = DbProviderFactory.GetDbProvider(SchoolID).PublishedUserRoleFields(UserId, RoleID))
            {
                if (dr != null)
                {
                    while (dr.Read())
                    {
                        switch (Convert.ToInt32(dr["pub_part"]))
                        {
                            case 0:
                                _PartOnePublishValue = Convert.ToInt64(dr["mask_number"]);
                                break;
                            case 1:
                                _PartTwoPublishValue = Convert.ToInt64(dr["mask_number"]);
                                break;
                            case 2:
                                _PartThreePublishValue = Convert.ToInt64(dr["mask_number"]);
                                break;
                        }
                    }
                }
                if (dr != null && !dr.IsClosed) { dr.Close(); }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Selects which field list GetFieldList requests; its int value is what the provider
        /// receives.
        /// </summary>
        public enum FieldEditType : int
        {
            publish = 0,
            profile = 1,
            profileRelationship = 2
        }
        /// <summary>
        /// Chooses which masks hasFieldViewAccess tests: the publish masks, the profile view masks,
        /// or either one.
        /// </summary>
        public enum FieldAccessType : int
        {
            publish = 0,
            profile = 1,
            publish_or_profile = 2
        }
    }
}
