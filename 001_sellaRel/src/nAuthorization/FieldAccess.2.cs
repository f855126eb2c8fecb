/*
 * Holds one set of field permission bit masks for a viewer and a profile, and answers whether a
 * given profile field may be viewed or edited. Every FieldList member is matched by name to one of
 * three 64-bit part enums, which yields a part number and a single bit. The publish, profile-view
 * and profile-edit masks for that part are then tested or added to. Load methods fill the masks
 * from provider readers keyed by a pub_part column of 0, 1 or 2. Save methods serialise the same
 * masks to XML with matching pub_part attributes before handing them to the provider. An instance
 * must be loaded, or built up with the AddSelected methods, before its checks or saves mean
 * anything, because every method works on the nine mask fields the instance shares.
 */
using System;
using System.Xml;
using System.Web;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Xml.XPath;
using System.Web.UI.WebControls;
using quateBex.nDalInterfaces;

namespace sellaRel.nAuthorization
{
    /// <summary>
    /// All state lives in nine long masks (publish, profile view and profile edit, each split into
    /// three parts) plus RestrictAll. The fields start at zero, so a new instance grants nothing
    /// through the profile checks until something is loaded or added. Loaders overwrite only the
    /// parts that appear in their rows, so a reused instance keeps earlier values for any part the
    /// database did not return.
    /// </summary>
    public class FieldAccess
    {
        /// <summary>
        /// Address component selector used by GetAddressField, which combines it with an address
        /// type label to pick the matching FieldList member; block selects the whole-address block
        /// field rather than a single line.
        /// </summary>
        public enum AddressFields
        {
            line1,
            line2,
            line3,
            city,
            province,
            state,
            zip,
            region,
            country,
            block
        }

        /// <summary>
        /// Publish masks: bit n set in a part makes the publish test in hasFieldViewAccess succeed
        /// for the field whose part enum value is 2^n. They are filled by GetPublishFields,
        /// GetPublishRoleFields and LoadDefaultPublishMasks, and written out by
        /// GetDefaultPublishXML.
        /// </summary>
        public long PartOnePublishValue { get { return this._PartOnePublishValue; } set { this._PartOnePublishValue = value; } }
        private long _PartOnePublishValue;
        public long PartTwoPublishValue { get { return this._PartTwoPublishValue; } set { this._PartTwoPublishValue = value; } }
        private long _PartTwoPublishValue;
        public long PartThreePublishValue { get { return this._PartThreePublishValue; } set{ this._PartThreePublishValue = value; } }
        private long _PartThreePublishValue;

        /// <summary>
        /// Profile view masks, tested by hasProfileFieldAccess and by hasFieldViewAccess for the
        /// profile access types. They are loaded from profile_mask_view or, in GetProfileFields,
        /// from mask_number.
        /// </summary>
        public long PartOneProfileValue { get { return this._PartOneProfileValue; } set { this._PartOneProfileValue = value; } }
        private long _PartOneProfileValue;
        public long PartTwoProfileValue { get { return this._PartTwoProfileValue; } set { this._PartTwoProfileValue = value; } }
        private long _PartTwoProfileValue;
        public long PartThreeProfileValue { get { return this._PartThreeProfileValue; } set { this._PartThreeProfileValue = value; } }
        private long _PartThreeProfileValue;

        /// <summary>
        /// Profile edit masks, tested only by hasProfileFieldEditAccess, loaded from
        /// profile_mask_edit and written as mask_number_edit. GetProfileFields does not touch them,
        /// so they keep whatever an earlier load or AddSelectedProfileField left.
        /// </summary>
        public long PartOneProfileEditValue { get { return this._PartOneProfileEditValue; } set { this._PartOneProfileEditValue = value; } }
        private long _PartOneProfileEditValue;
        public long PartTwoProfileEditValue { get { return this._PartTwoProfileEditValue; } set { this._PartTwoProfileEditValue = value; } }
        private long _PartTwoProfileEditValue;
        public long PartThreeProfileEditValue { get { return this._PartThreeProfileEditValue; } set { this._PartThreeProfileEditValue = value; } }
        private long _PartThreeProfileEditValue;

        /// <summary>
        /// Set from the restrict_all column by LoadProfileRelationshipMasks when that column is not
        /// null; none of the access checks in this class consult it.
        /// </summary>
        public bool RestrictAll { get { return this._RestrictAll; } set { this._RestrictAll = value; } }
        private bool _RestrictAll;

        /// <summary>
        /// Master list of profile fields. Only the names matter to the mask logic, because
        /// GetMaskValue looks each name up in the three part enums. A new field therefore needs an
        /// identically spelled member in one part enum to be controllable. Names found in no part
        /// enum, such as grad_year, department, role and isDeceased, resolve to part 0 with mask 0.
        /// </summary>
        public enum FieldList
        {
            lastname = 1,
            firstname,
            nickname,
            maidenname,
            home_city,
            middlename,
            prefix,
            suffix,
            home_state,
            home_zip,
            home_country,
            home_province,
            home_region,
            home_addressline1,
            home_addressline2,
            home_addressline3,
            business_city,
            business_state,
            business_zip,
            business_country,
            business_province,
            business_region,
            business_addressline1,
            business_addressline2,
            business_addressline3,
            home2_city,
            home2_state,
            home2_zip,
            home2_country,
            home2_province,
            home2_region,
            home2_addressline1,
            home2_addressline2,
            home2_addressline3,
            summer_city,
            summer_state,
            summer_zip,
            summer_country,
            summer_province,
            summer_region,
            summer_addressline1,
            summer_addressline2,
            summer_addressline3,
            winter_city,
            winter_state,
            winter_zip,
            winter_country,
            winter_province,
            winter_region,
            winter_addressline1,
            winter_addressline2,
            winter_addressline3,
            business_fax_phone_number,
            business_phone_number,
            dorm_phone_number,
            home2_phone_number,
            home_phone_number,
            home_fax_phone_number,
            summer_phone_number,
            winter_phone_number,
            wireless_phone_number,
            custom_1,
            custom_2,
            custom_3,
            custom_4,
            custom_5,
            custom_6,
            custom_7,
            custom_8,
            custom_9,
            custom_10,
            retire_date,
            dob,
            gender,
            boarding_or_day,
            living_status,
            affiliation,
            religion,
            ethnicity,
            ssn,
            citizenship,
            personal_bio,
            education,
            relationships,
            is_abroad,
            class_note,
            user_photo,
            ec_phone,
            ec_email,
            business_url,
            industry,
            occupation,
            job_title,
            business_name,
            organization,
            matching_gift,
            specialty,
            parent_company,
            years_employed,
            employment_status,
            job_function,
            job_history,
            email,
            bcc_email,
            greeting,
            personal_web,
            screen_name,
            start_end_date,
            /// <summary>
            /// Explicit values restart the numbering here: cc_email is 110, deceased 111 and lost
            /// 112, while preferred_address is set back to 109 to fill the gap after start_end_date
            /// (108). Inserting a member before an explicit value shifts every implicit value up to
            /// it. For example, a new member after lastname would move firstname from 2 to 3.
            /// </summary>
            cc_email = 110,
            deceased,
            lost,
            preferred_address = 109,
            home_address_block = 113,
            work_address_block,
            home2_address_block,
            summer_address_block,
            winter_address_block,
            mail_inc,
            label_salutation,
            links,
            user_name,
            attachments,
            grad_year,
            department,
            role,
            grade,
            user_photo_filename,
            profession,
            password,
            student_grade,
            /// <summary>
            /// No member has value 131 or 132; has_relationships restarts at 133, and isDeceased
            /// jumps to 140 after student_grade_numeric at 136.
            /// </summary>
            has_relationships = 133,
            pub_user_profile,
            grade_numeric,
            student_grade_numeric,
            isDeceased = 140

        }

        /// <summary>
        /// Part-one bits, each a distinct power of two from 2^0 (lastname) to 2^52 (password), so
        /// all fit in a positive long. Values from matching_gift (2^31) upward exceed the int range
        /// and rely on the long underlying type.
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
            /// <summary>
            /// password is also declared in PartThreeFieldList. GetMaskValue tries this enum first,
            /// so password always resolves to part 1 with mask 4503599627370496, and the lookup
            /// never yields the part-three password bit.
            /// </summary>
            password = 4503599627370496
        }

        /// <summary>
        /// Part-two bits covering the five address sets and their block fields, from 2^0
        /// (home_city) through 2^50 (winter_address_block). Each address set takes nine consecutive
        /// bits; for example, business uses 2^9 to 2^17.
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
            /// <summary>
            /// preferred_address and the five block fields follow the forty-five single address
            /// bits, taking 2^45 to 2^50.
            /// </summary>
            preferred_address = 35184372088832,
            home_address_block = 70368744177664,
            work_address_block = 140737488355328,
            home2_address_block = 281474976710656,
            summer_address_block = 562949953421312,
            winter_address_block = 1125899906842624
        }

        /// <summary>
        /// Part-three bits: the nine phone fields at 2^0 to 2^8, custom_1 to custom_10 at 2^9 to
        /// 2^18, and password at 2^19, which the name lookup never reaches because part one also
        /// defines password.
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
            password = 524288
        }

        /// <summary>
        /// Enumeration that is used to determine which publish field should be saved to.
        /// </summary>
        public enum FieldEditType
        {
            /// <summary>
            /// GetFieldList sends the member's integer value to the provider, so publish sends 0,
            /// profile 1 and profileRelationship 2; reordering these members changes what is
            /// requested.
            /// </summary>
            publish,
            profile,
            profileRelationship
        }

        /// <summary>
        /// Enumeration that is used to determine what type of field check should be performed when 
        /// the hasFieldViewAccess method is called.
        /// </summary>
        public enum FieldAccessType
        {
            /// <summary>
            /// profile tests only the profile view mask and publish only the publish mask;
            /// publish_or_profile grants access when either mask has the field's bit.
            /// </summary>
            publish,
            profile,
            publish_or_profile
        }

        /// <summary>
        /// Resolves the field to its part and bit, picks that part's publish and profile view
        /// masks, and tests the bit according to accessType; edit masks are never consulted.
        /// Example: firstname maps to part 1 with mask 2. With PartOnePublishValue 3 and accessType
        /// publish, 3 &amp; 2 = 2, so the result is true.
        /// </summary>
        public bool hasFieldViewAccess(FieldList field, FieldAccessType accessType)
        {
            bool fieldAccess = false;
            long publishValue = 0;
            long profileval = 0;
            long fieldMask = 0;
            int partNumber = 0;

            // get the mask number and also the enum number so you know
            // which value to test against
            fieldMask = GetMaskValue(field, ref partNumber);

            // A field that belongs to no part enum has no bit to test, so it counts as viewable
            // whatever the masks hold. grad_year, role and the other unmapped FieldList members
            // always return true here.
            if (partNumber == 0)
            {    
                fieldAccess = true;        
            }
            else
            {
                // partNumber is 1, 2 or 3 at this point and selects which part's publish and view
                // masks the bit is tested against.
                switch (partNumber)
                {
                    case 1:
                        publishValue = this._PartOnePublishValue;
                        profileval = this._PartOneProfileValue;
                        break;
                    case 2:
                        publishValue = this._PartTwoPublishValue;
                        profileval = this._PartTwoProfileValue;
                        break;
                    case 3:
                        publishValue = this._PartThreePublishValue;
                        profileval = this._PartThreeProfileValue;
                        break;
                }

                switch (accessType)
                {
                    case FieldAccessType.profile:
                        fieldAccess = (profileval & fieldMask) != 0;
                        break;
                    case FieldAccessType.publish:
                        fieldAccess = (publishValue & fieldMask) != 0;
                        break;
                    case FieldAccessType.publish_or_profile:
                        // The non-short-circuit | evaluates both tests; neither has side effects,
                        // so the result equals a logical or.
                        fieldAccess = ((publishValue & fieldMask) != 0) | ((profileval & fieldMask) != 0);
                        break;
                }
            }

            return fieldAccess;
        }

        /// <summary>
        /// Uses the same part lookup as hasFieldViewAccess but tests only the profile view mask.
        /// There is no part 0 shortcut here: an unmapped field leaves profileVal and fieldMask at
        /// 0, so the result is false.
        /// </summary>
        public bool hasProfileFieldAccess(FieldList field)
        {

            bool fieldAccess = false;
            long profileVal = 0;
            long fieldMask = 0;
            int partNumber = 0;

            // get the mask number and also the enum number so you know
            // which value to test against
            fieldMask = GetMaskValue(field, ref partNumber);

            switch (partNumber)
            {
                case 1:
                    profileVal = this._PartOneProfileValue;
                    break;
                case 2:
                    profileVal = this._PartTwoProfileValue;
                    break;
                case 3:
                    profileVal = this._PartThreeProfileValue;
                    break;
            }

            fieldAccess = (profileVal & fieldMask) != 0;

            return fieldAccess;
        }


        /// <summary>
        /// Edit counterpart of hasProfileFieldAccess; it tests the profile edit mask of the field's
        /// part, and unmapped fields give mask 0 and therefore false. Example: custom_1 is part 3
        /// bit 512, so a PartThreeProfileEditValue of 1536 (custom_1 plus custom_2) yields true.
        /// </summary>
        public bool hasProfileFieldEditAccess(FieldList field)
        {

            bool fieldAccess = false;
            long profileEditVal = 0;
            long fieldMask = 0;
            int partNumber = 0;

            // get the mask number and also the enum number so you know
            // which value to test against
            fieldMask = GetMaskValue(field, ref partNumber);

            switch (partNumber)
            {
                case 1:
                    profileEditVal = this._PartOneProfileEditValue;
                    break;
                case 2:
                    profileEditVal = this._PartTwoProfileEditValue;
                    break;
                case 3:
                    profileEditVal = this._PartThreeProfileEditValue;
                    break;
            }

            fieldAccess = (profileEditVal & fieldMask) != 0;

            return fieldAccess;
        }

        /// <summary>
        /// Adds the field's bit to the publish mask of its part; unmapped fields change nothing
        /// because no case handles part 0. The bit is set, so adding a field twice leaves the mask
        /// as adding it once.
        /// </summary>
        public void AddSelectedPublishField(FieldList field)
        {
            long fieldMask = 0;
            int partNumber = 0;

            // get the mask number and also the enum number so you know
            // which value to test against
            fieldMask = GetMaskValue(field, ref partNumber);

            switch (partNumber)
            {
                case 1:
                    this._PartOnePublishValue = this._PartOnePublishValue | fieldMask;
                    break;
                case 2:
                    this._PartTwoPublishValue = this._PartTwoPublishValue | fieldMask;
                    break;
                case 3:
                    this._PartThreePublishValue = this._PartThreePublishValue | fieldMask;
                    break;
            }
        }

        /// <summary>
        /// Works like AddSelectedPublishField but targets the profile masks: edit true adds to the
        /// part's edit mask, and false adds to its view mask. The two masks are independent, so
        /// adding the edit bit does not set the view bit.
        /// </summary>
        public void AddSelectedProfileField(FieldList field, bool edit)
        {
            long fieldMask = 0;
            int partNumber = 0;

            // get the mask number and also the enum number so you know
            // which value to test against
            fieldMask = GetMaskValue(field, ref partNumber);

            switch (partNumber)
            {
                case 1:
                    if (edit)
                    {
                        this._PartOneProfileEditValue = this._PartOneProfileEditValue | fieldMask;
                    }
                    else
                    {
                        this._PartOneProfileValue = this._PartOneProfileValue | fieldMask;
                    }
                    break;
                case 2:
                    if (edit)
                    {
                        this._PartTwoProfileEditValue = this._PartTwoProfileEditValue | fieldMask;
                    }
                    else
                    {
                        this._PartTwoProfileValue = this._PartTwoProfileValue | fieldMask;
                    }
                    break;
                case 3:
                    if (edit)
                    {
                        this._PartThreeProfileEditValue = this._PartThreeProfileEditValue | fieldMask;
                    }
                    else
                    {
                        this._PartThreeProfileValue = this._PartThreeProfileValue | fieldMask;
                    }
                    break;
            }

        }

        /// <summary>
        /// Maps a FieldList member to its single-bit mask and reports its part (1, 2 or 3) through
        /// partNumber. The field's name is checked against PartOne, then PartTwo, then PartThree,
        /// and the first enum defining that name wins. partNumber is assigned only on a match, so
        /// callers set it to 0 beforehand and read 0 as no part, with fieldMask 0.
        /// </summary>
        private long GetMaskValue(FieldList field, ref int partNumber)
        {
            PartOneFieldList partOneFields = 0;
            PartTwoFieldList partTwoFields = 0;
            PartThreeFieldList partThreeFields = 0;
            long fieldMask = 0;

            // Enum.IsDefined with a string compares member names case-sensitively. A FieldList
            // value without a name, such as the 0 returned by the lookup helpers, becomes a digit
            // string and matches nothing.
            if (Enum.IsDefined(partOneFields.GetType(), field.ToString()))
            {
                partNumber = 1;
                // Enum.Parse returns the boxed part-enum value, and Convert.ToInt64 converts it
                // through its long underlying type; for example, dob becomes 256.
                fieldMask = Convert.ToInt64(Enum.Parse(partOneFields.GetType(), field.ToString()));
            }
            else if (Enum.IsDefined(partTwoFields.GetType(), field.ToString()))
            {
                partNumber = 2;
                fieldMask = Convert.ToInt64(Enum.Parse(partTwoFields.GetType(), field.ToString()));
            }
            else if (Enum.IsDefined(partThreeFields.GetType(), field.ToString()))
            {
                partNumber = 3;
                fieldMask = Convert.ToInt64(Enum.Parse(partThreeFields.GetType(), field.ToString()));
            }

            return fieldMask;
        }

        /// <summary>
        /// Writes the three publish masks as one Fields element with a Field child per part, using
        /// pub_part 0 to 2 for parts one to three, the same numbering the load methods read. With
        /// only lastname and firstname published in part one, the first Field has mask_number 3 and
        /// pub_part 0.
        /// </summary>
        private string GetDefaultPublishXML()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            // OmitXmlDeclaration makes WriteStartDocument emit no declaration, so the string
            // begins directly with the Fields element.
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = null;
            StringBuilder xml = new StringBuilder("");

            writer = XmlWriter.Create(xml, settings);
            writer.WriteStartDocument();

            writer.WriteStartElement("Fields");

            writer.WriteStartElement("Field");
            writer.WriteAttributeString("mask_number", this._PartOnePublishValue.ToString());
            writer.WriteAttributeString("pub_part", "0");
            writer.WriteEndElement();

            writer.WriteStartElement("Field");
            writer.WriteAttributeString("mask_number", this._PartTwoPublishValue.ToString());
            writer.WriteAttributeString("pub_part", "1");
            writer.WriteEndElement();

            writer.WriteStartElement("Field");
            writer.WriteAttributeString("mask_number", this._PartThreePublishValue.ToString());
            writer.WriteAttributeString("pub_part", "2");
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteEndDocument();

            // Close flushes the writer's buffer into the StringBuilder, so xml is read only after
            // this call.
            writer.Close();

            return xml.ToString();
        }

        /// <summary>
        /// Profile counterpart of GetDefaultPublishXML: each part's Field element carries both
        /// mask_number_view and mask_number_edit, again with pub_part 0, 1 and 2 for parts one to
        /// three. SaveProfileFieldMasks and SaveProfileRelationshipFieldMasks both use it, so both
        /// store whatever view and edit masks the instance holds at call time.
        /// </summary>
        private string GetProfileFieldXML()
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = null;
            StringBuilder xml = new StringBuilder("");

            writer = XmlWriter.Create(xml, settings);
            writer.WriteStartDocument();

            writer.WriteStartElement("Fields");

            writer.WriteStartElement("Field");
            writer.WriteAttributeString("mask_number_view", this._PartOneProfileValue.ToString());
            writer.WriteAttributeString("mask_number_edit", this._PartOneProfileEditValue.ToString());
            writer.WriteAttributeString("pub_part", "0");
            writer.WriteEndElement();

            writer.WriteStartElement("Field");
            writer.WriteAttributeString("mask_number_view", this._PartTwoProfileValue.ToString());
            writer.WriteAttributeString("mask_number_edit", this._PartTwoProfileEditValue.ToString());
            writer.WriteAttributeString("pub_part", "1");
            writer.WriteEndElement();

            writer.WriteStartElement("Field");
            writer.WriteAttributeString("mask_number_view", this._PartThreeProfileValue.ToString());
            writer.WriteAttributeString("mask_number_edit", this._PartThreeProfileEditValue.ToString());
            writer.WriteAttributeString("pub_part", "2");
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteEndDocument();

            writer.Close();

            return xml.ToString();
        }

        /// <summary>
        /// Checks to see if the currently logged in user has view access based on their membership.
        /// </summary>
        public bool CheckViewAccess(FieldAccess.FieldList field, bool UsePublishFields, bool isAdmin)
        {
            // Defaults to the publish-only test, so this overload ignores the profile view masks.
            return CheckViewAccess(field, UsePublishFields, isAdmin, FieldAccessType.publish);
        }

        /// <summary>
        /// Checks to see if the currently logged in user has view access based on their membership or profile.
        /// </summary>
        public bool CheckViewAccess(FieldAccess.FieldList field, bool UsePublishFields, bool isAdmin, FieldAccessType accessType)
        {
            // The checks run in a fixed order: admins pass first, then schools that do not use
            // publish fields, and only then the mask test.
            if (isAdmin)
            {
                // the current user is an administrator
                return true;
            }

            // Returning here means the masks are never read when UsePublishFields is false, even
            // if they were loaded.
            if (UsePublishFields == false)
            {
                // the current user is not an admin but the school does not restrict
                // access based on membership so just show the info
                return true;
            }

            // accessType decides which masks hasFieldViewAccess tests; unmapped fields also pass
            // here because of its part 0 rule.
            if (UsePublishFields && this.hasFieldViewAccess(field, accessType))
            {
                // user has view access
                return true;
            }

            return false;

        }

        /// <summary>
        /// Translates an address type label and a component into the specific FieldList member. The
        /// labels are matched exactly and case-sensitively: Home, Home 2, Business/College, Summer
        /// and Winter. Business/College uses the business_ fields and, for block,
        /// work_address_block.
        /// </summary>
        public static FieldAccess.FieldList GetAddressField(string addressType, AddressFields field)
        {
            FieldAccess.FieldList addressField = 0;

            switch (addressType)
            {
                case "Winter":

                    switch (field)
                    {
                        case AddressFields.line1: addressField = FieldAccess.FieldList.winter_addressline1; break;
                        case AddressFields.line2: addressField = FieldAccess.FieldList.winter_addressline2; break;
                        case AddressFields.line3: addressField = FieldAccess.FieldList.winter_addressline3; break;
                        case AddressFields.city: addressField = FieldAccess.FieldList.winter_city; break;
                        case AddressFields.province: addressField = FieldAccess.FieldList.winter_province; break;
                        case AddressFields.region: addressField = FieldAccess.FieldList.winter_region; break;
                        case AddressFields.state: addressField = FieldAccess.FieldList.winter_state; break;
                        case AddressFields.zip: addressField = FieldAccess.FieldList.winter_zip; break;
                        case AddressFields.country: addressField = FieldAccess.FieldList.winter_country; break;
                        case AddressFields.block: addressField = FieldAccess.FieldList.winter_address_block; break;
                    }

                    break;

                case "Summer":

                    switch (field)
                    {
                        case AddressFields.line1: addressField = FieldAccess.FieldList.summer_addressline1; break;
                        case AddressFields.line2: addressField = FieldAccess.FieldList.summer_addressline2; break;
                        case AddressFields.line3: addressField = FieldAccess.FieldList.summer_addressline3; break;
                        case AddressFields.city: addressField = FieldAccess.FieldList.summer_city; break;
                        case AddressFields.province: addressField = FieldAccess.FieldList.summer_province; break;
                        case AddressFields.region: addressField = FieldAccess.FieldList.summer_region; break;
                        case AddressFields.state: addressField = FieldAccess.FieldList.summer_state; break;
                        case AddressFields.zip: addressField = FieldAccess.FieldList.summer_zip; break;
                        case AddressFields.country: addressField = FieldAccess.FieldList.summer_country; break;
                        case AddressFields.block: addressField = FieldAccess.FieldList.summer_address_block; break;
                    }

                    break;

                case "Home 2":

                    switch (field)
                    {
                        case AddressFields.line1: addressField = FieldAccess.FieldList.home2_addressline1; break;
                        case AddressFields.line2: addressField = FieldAccess.FieldList.home2_addressline2; break;
                        case AddressFields.line3: addressField = FieldAccess.FieldList.home2_addressline3; break;
                        case AddressFields.city: addressField = FieldAccess.FieldList.home2_city; break;
                        case AddressFields.province: addressField = FieldAccess.FieldList.home2_province; break;
                        case AddressFields.region: addressField = FieldAccess.FieldList.home2_region; break;
                        case AddressFields.state: addressField = FieldAccess.FieldList.home2_state; break;
                        case AddressFields.zip: addressField = FieldAccess.FieldList.home2_zip; break;
                        case AddressFields.country: addressField = FieldAccess.FieldList.home2_country; break;
                        case AddressFields.block: addressField = FieldAccess.FieldList.home2_address_block; break;
                    }

                    break;

                case "Business/College":

                    switch (field)
                    {
                        case AddressFields.line1: addressField = FieldAccess.FieldList.business_addressline1; break;
                        case AddressFields.line2: addressField = FieldAccess.FieldList.business_addressline2; break;
                        case AddressFields.line3: addressField = FieldAccess.FieldList.business_addressline3; break;
                        case AddressFields.city: addressField = FieldAccess.FieldList.business_city; break;
                        case AddressFields.province: addressField = FieldAccess.FieldList.business_province; break;
                        case AddressFields.region: addressField = FieldAccess.FieldList.business_region; break;
                        case AddressFields.state: addressField = FieldAccess.FieldList.business_state; break;
                        case AddressFields.zip: addressField = FieldAccess.FieldList.business_zip; break;
                        case AddressFields.country: addressField = FieldAccess.FieldList.business_country; break;
                        case AddressFields.block: addressField = FieldAccess.FieldList.work_address_block; break;
                    }

                    break;

                case "Home":

                    switch (field)
                    {
                        case AddressFields.line1: addressField = FieldAccess.FieldList.home_addressline1; break;
                        case AddressFields.line2: addressField = FieldAccess.FieldList.home_addressline2; break;
                        case AddressFields.line3: addressField = FieldAccess.FieldList.home_addressline3; break;
                        case AddressFields.city: addressField = FieldAccess.FieldList.home_city; break;
                        case AddressFields.province: addressField = FieldAccess.FieldList.home_province; break;
                        case AddressFields.region: addressField = FieldAccess.FieldList.home_region; break;
                        case AddressFields.state: addressField = FieldAccess.FieldList.home_state; break;
                        case AddressFields.zip: addressField = FieldAccess.FieldList.home_zip; break;
                        case AddressFields.country: addressField = FieldAccess.FieldList.home_country; break;
                        case AddressFields.block: addressField = FieldAccess.FieldList.home_address_block; break;
                    }

                    break;
            }

            // An unrecognised address type leaves addressField at 0, which names no FieldList
            // member. GetMaskValue then finds no part for it, so hasFieldViewAccess returns true
            // and the profile checks return false.
            return addressField;
        }

        /// <summary>
        /// Converts a column-style component name to AddressFields and delegates to
        /// GetAddressField; state_short, not state, selects the state field.
        /// </summary>
        public static FieldAccess.FieldList GetAddressFieldFromString(string addressType, string FieldName)
        {
            // Because the default is block, any unmatched or differently cased name selects the
            // whole-address block field; for example, State or line1 with Home both give
            // home_address_block.
            FieldAccess.AddressFields field = FieldAccess.AddressFields.block;

            switch (FieldName)
            {
                case "addressline1": field = FieldAccess.AddressFields.line1; break;
                case "addressline2": field = FieldAccess.AddressFields.line2; break;
                case "addressline3": field = FieldAccess.AddressFields.line3; break;
                case "city": field = FieldAccess.AddressFields.city; break;
                case "state_short": field = FieldAccess.AddressFields.state; break;
                case "zip": field = FieldAccess.AddressFields.zip; break;
                case "country": field = FieldAccess.AddressFields.country; break;
                case "region": field = FieldAccess.AddressFields.region; break;
                case "province": field = FieldAccess.AddressFields.province; break;
            }

            return GetAddressField(addressType, field);
        }

        /// <summary>
        /// Maps an exact phone type label to its phone field. Labels outside the nine cases,
        /// including differently cased ones, return 0, which GetMaskValue places in no part.
        /// </summary>
        public static FieldAccess.FieldList GetPhoneField(string phoneType)
        {
            FieldAccess.FieldList phoneField = 0;
            switch (phoneType)
            {
                case "Dorm": phoneField = FieldAccess.FieldList.dorm_phone_number; break;
                case "Winter": phoneField = FieldAccess.FieldList.winter_phone_number; break;
                case "Summer": phoneField = FieldAccess.FieldList.summer_phone_number; break;
                case "Home 2": phoneField = FieldAccess.FieldList.home2_phone_number; break;
                case "Home Fax": phoneField = FieldAccess.FieldList.home_fax_phone_number; break;
                case "Business/College": phoneField = FieldAccess.FieldList.business_phone_number; break;
                case "Home": phoneField = FieldAccess.FieldList.home_phone_number; break;
                case "Business Fax": phoneField = FieldAccess.FieldList.business_fax_phone_number; break;
                case "Wireless": phoneField = FieldAccess.FieldList.wireless_phone_number; break;
            }

            return phoneField;
        }

        /// <summary>
        /// Maps 1 to 10 onto custom_1 to custom_10, which sit at part-three bits 2^9 to 2^18; any
        /// other number returns 0.
        /// </summary>
        public static FieldAccess.FieldList GetCustomField(int fieldNumber)
        {
            FieldAccess.FieldList customField = 0;
            switch (fieldNumber)
            {
                case 1: customField = FieldAccess.FieldList.custom_1; break;
                case 2: customField = FieldAccess.FieldList.custom_2; break;
                case 3: customField = FieldAccess.FieldList.custom_3; break;
                case 4: customField = FieldAccess.FieldList.custom_4; break;
                case 5: customField = FieldAccess.FieldList.custom_5; break;
                case 6: customField = FieldAccess.FieldList.custom_6; break;
                case 7: customField = FieldAccess.FieldList.custom_7; break;
                case 8: customField = FieldAccess.FieldList.custom_8; break;
                case 9: customField = FieldAccess.FieldList.custom_9; break;
                case 10: customField = FieldAccess.FieldList.custom_10; break;
            }

            return customField;
        }

        /// <summary>
        /// Parses a FieldList member by exact name. Enum.IsDefined on a string checks names only,
        /// so numeric text such as 5 and unknown or miscased names return 0 instead of being parsed
        /// as numbers. A null name makes IsDefined throw ArgumentNullException.
        /// </summary>
        public static FieldAccess.FieldList GetFieldFromString(string name)
        {
            FieldAccess.FieldList field = 0;
            if (Enum.IsDefined(field.GetType(), name))
            {
                field = (FieldAccess.FieldList)Enum.Parse(field.GetType(), name);
            }

            return field;
        }


        /// <summary>
        /// Used to load the fields that can be added to the profile 
        /// or the publish mask.
        /// </summary>
        public static DataSet GetFieldList(int schoolID, FieldEditType type)
        {
            // DbProviderFactory chooses the provider per school, and the result is cast to
            // IDbDataProviderForUser. The FieldEditType goes out as its integer value.
            IDbDataProviderForUser provider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolID);
            return provider.ProfilePublishFieldListGet(Convert.ToInt32(type));
        }

        /// <summary>
        /// Loads the default publish fields. This is to be used only by 
        /// administrators since the reader doesn't check any permissions
        /// </summary>
        public void LoadDefaultPublishMasks(int schoolID, int roleID, int otherRoleID)
        {
            // Each row read here carries a pub_part, and its default_publish_fields value replaces
            // the publish mask of that part. Parts with no row, and rows whose pub_part is outside
            // 0 to 2, leave the existing mask untouched.
            using (IDataReader reader = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolID)).ProfilePublishDefaultMasksGet(roleID, otherRoleID))
            {
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        // pub_part is converted with Convert.ToInt32, so a null value throws
                        // before any mask is set for that row.
                        switch (Convert.ToInt32(reader["pub_part"]))
                        {
                            case 0:
                                this._PartOnePublishValue = Convert.ToInt64(reader["default_publish_fields"]);
                                break;
                            case 1:
                                this._PartTwoPublishValue = Convert.ToInt64(reader["default_publish_fields"]);
                                break;
                            case 2:
                                this._PartThreePublishValue = Convert.ToInt64(reader["default_publish_fields"]);
                                break;
                        }
                    }
                }

                if (reader != null && reader.IsClosed == false)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Saves the default fields. This is used in the administrator area only since the sproc
        /// used doesn't check any permissions.
        /// </summary>
        public void SaveDefaultPublishMasks(int schoolID, int roleID, int otherRoleID, int userID, int action, int lastModify)
        {
            // Serialises the current publish masks before the provider call, so they must already
            // hold the intended values, for example after LoadDefaultPublishMasks or
            // AddSelectedPublishField calls.
            string newData = GetDefaultPublishXML();
            IDbDataProviderForUser dac = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolID);
            dac.ProfilePublishDefaultMasksSave(roleID, otherRoleID, userID, newData, action, lastModify);

        }

        /// <summary>
        /// Loads the Profile masks for the given roleid.
        /// </summary>
        public void LoadProfileMasks(int schoolID, int roleID)
        {
            // Reads per-part rows for one role and sets both the view and edit profile masks of
            // each part from profile_mask_view and profile_mask_edit. As with the other loaders,
            // parts missing from the result keep their earlier values, and the publish masks and
            // RestrictAll are not touched.
            using (IDataReader reader = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolID)).ProfileFieldMasksGet(roleID))
            {
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        switch (Convert.ToInt32(reader["pub_part"]))
                        {
                            case 0:
                                this._PartOneProfileValue = Convert.ToInt64(reader["profile_mask_view"]);
                                this._PartOneProfileEditValue = Convert.ToInt64(reader["profile_mask_edit"]);
                                break;
                            case 1:
                                this._PartTwoProfileValue = Convert.ToInt64(reader["profile_mask_view"]);
                                this._PartTwoProfileEditValue = Convert.ToInt64(reader["profile_mask_edit"]);
                                break;
                            case 2:
                                this._PartThreeProfileValue = Convert.ToInt64(reader["profile_mask_view"]);
                                this._PartThreeProfileEditValue = Convert.ToInt64(reader["profile_mask_edit"]);
                                break;
                        }
                    }
                }

                if (reader != null && reader.IsClosed == false)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Saves the Profile masks that users can use for their profile. This is used in the 
        /// administrator area only since the sproc used doesn't check any permissions and can
        /// be used by anyone
        /// </summary>
        public void SaveProfileFieldMasks(int schoolID, int roleID, string regionDDLB, string email, int lastModify)
        {
            // The XML carries view and edit masks for all three parts. The provider receives email
            // ahead of regionDDLB, the reverse of this method's parameter order.
            string newData = GetProfileFieldXML();
            IDbDataProviderForUser dac = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolID);
            dac.ProfileFieldMasksSave(roleID, newData, email, regionDDLB, lastModify);
        }


        #region Profile Relationship Fields

        /// <summary>
        /// Loads view and edit masks per part like LoadProfileMasks, but for a role pair, and each
        /// row may also carry restrict_all.
        /// </summary>
        public void LoadProfileRelationshipMasks(int schoolID, int roleID, int otherRoleID)
        {
            using (IDataReader reader = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolID)).ProfileRelationshipMasksGet(roleID, otherRoleID))
            {
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        switch (Convert.ToInt32(reader["pub_part"]))
                        {
                            case 0:
                                this._PartOneProfileValue = Convert.ToInt64(reader["profile_mask_view"]);
                                this._PartOneProfileEditValue = Convert.ToInt64(reader["profile_mask_edit"]);
                                break;
                            case 1:
                                this._PartTwoProfileValue = Convert.ToInt64(reader["profile_mask_view"]);
                                this._PartTwoProfileEditValue = Convert.ToInt64(reader["profile_mask_edit"]);
                                break;
                            case 2:
                                this._PartThreeProfileValue = Convert.ToInt64(reader["profile_mask_view"]);
                                this._PartThreeProfileEditValue = Convert.ToInt64(reader["profile_mask_edit"]);
                                break;
                        }

                        // restrict_all is read on every row, so with several rows the last
                        // non-null value wins. If every row holds null, RestrictAll keeps its
                        // previous value rather than being reset to false.
                        if (!reader.IsDBNull(reader.GetOrdinal("restrict_all")))
                        {
                            this._RestrictAll = Convert.ToBoolean(reader["restrict_all"]);
                        }
                    }
                }

                if (reader != null && reader.IsClosed == false)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Stores the instance's profile view and edit masks for the role pair. restrictAll is
        /// passed in as an int and is not taken from the RestrictAll property, so it is supplied
        /// separately.
        /// </summary>
        public void SaveProfileRelationshipFieldMasks(int schoolID, int roleID, int otherRoleID, int restrictAll, int lastModify)
        {
            string newData = GetProfileFieldXML();
            IDbDataProviderForUser dac = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolID);
            dac.ProfileRelationshipMasksSave(roleID, otherRoleID, newData, restrictAll, lastModify);
        }

        /// <summary>
        /// Deletes the role-pair masks through the provider; the instance's own masks are left
        /// unchanged.
        /// </summary>
        public void RemoveProfileRelationshipFieldMasks(int schoolID, int roleID, int otherRoleID, int lastModify)
        {
            IDbDataProviderForUser dac = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolID);
            dac.ProfileRelationshipMasksRemove(roleID, otherRoleID, lastModify);
        }

        #endregion

        /// <summary>
        /// Gets the publish masks of all three parts
        /// </summary>
        /// <param name="UserId">User ID of the person viewing a profile</param>
        /// <param name="ShowUserID">User ID of the profile being shown</param>
        /// <param name="SchoolID">SchoolID that the user belongs to</param>
        public void GetPublishFields(int UserId, int ShowUserID, int SchoolID)
        {
            // Treats the request as an ordinary user profile view.
            GetPublishFields(UserId, ShowUserID, SchoolID, ProfileTypeEnum.User);
        }

        /// <summary>
        /// Gets the publish masks of all three parts
        /// </summary>
        /// <param name="UserId">User ID of the person viewing a profile</param>
        /// <param name="ShowUserID">User ID of the profile being shown</param>
        /// <param name="SchoolID">SchoolID that the user belongs to</param>
        public void GetPublishFields(int UserId, int ShowUserID, int SchoolID, ProfileTypeEnum ProfileType)
        {
            // The reader is declared outside try so that finally can close it. It stays null for a
            // ProfileType with no case below; then nothing is loaded and the publish masks keep
            // their prior values.
            IDataReader reader = null;

            try
            {
                // Each profile type uses its own provider query, but the rows of all three are
                // read identically below, so each must supply pub_part and mask_number columns.
                switch (ProfileType)
                {
                    case ProfileTypeEnum.User:
                        reader = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(SchoolID)).PublishedUserFields(UserId, ShowUserID);
                        break;
                    case ProfileTypeEnum.Mentor:
                        reader = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(SchoolID)).PublishedUserFieldsMentor(UserId, ShowUserID);
                        break;
                    case ProfileTypeEnum.Mentee:
                        reader = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(SchoolID)).PublishedUserFieldsMentee(UserId, ShowUserID);
                        break;
                }

                if (reader != null)
                {
                    while (reader.Read())
                    {
                        // pub_part 0, 1 and 2 select parts one to three, the same numbering
                        // GetDefaultPublishXML writes.
                        switch (Convert.ToInt32(reader["pub_part"]))
                        {
                            case 0:
                                this._PartOnePublishValue = Convert.ToInt64(reader["mask_number"]);
                                break;
                            case 1:
                                this._PartTwoPublishValue = Convert.ToInt64(reader["mask_number"]);
                                break;
                            case 2:
                                this._PartThreePublishValue = Convert.ToInt64(reader["mask_number"]);
                                break;
                        }
                    }
                }
            }
            finally
            {
                // Closes the reader even when a read or conversion throws; for example, a null
                // mask_number makes Convert.ToInt64 fail.
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Sets the value of the 3 profile fields based on the current user
        /// and the user we are viewing
        /// </summary>
        public void GetProfileFields(int UserID, int ShowID, int SchoolID)
        {
            // Loads viewer-specific profile view masks from the mask_number column, based on both
            // users. Edit masks are not read, so hasProfileFieldEditAccess still answers from
            // whatever edit masks the instance held before.
            using (IDataReader reader = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(SchoolID)).ProfileUserFields(UserID, ShowID))
            {
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        switch (Convert.ToInt32(reader["pub_part"]))
                        {
                            case 0:
                                this._PartOneProfileValue = Convert.ToInt64(reader["mask_number"]);
                                break;
                            case 1:
                                this._PartTwoProfileValue = Convert.ToInt64(reader["mask_number"]);
                                break;
                            case 2:
                                this._PartThreeProfileValue = Convert.ToInt64(reader["mask_number"]);
                                break;
                        }
                    }
                }

                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// The user fields doesn't take anything into considerationg. this should be used
        /// only by admins
        /// </summary>
        public void GetUserProfileFields(int UserID, int SchoolID)
        {
            // Loads one user's profile view and edit masks from profile_mask_view and
            // profile_mask_edit. No second user is supplied, so the result does not vary with who
            // is viewing.
            using (IDataReader reader = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(SchoolID)).UserProfileFields(UserID))
            {
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        switch (Convert.ToInt32(reader["pub_part"]))
                        {
                            case 0:
                                this._PartOneProfileValue = Convert.ToInt64(reader["profile_mask_view"]);
                                this._PartOneProfileEditValue = Convert.ToInt64(reader["profile_mask_edit"]);
                                break;
                            case 1:
                                this._PartTwoProfileValue = Convert.ToInt64(reader["profile_mask_view"]);
                                this._PartTwoProfileEditValue = Convert.ToInt64(reader["profile_mask_edit"]);
                                break;
                            case 2:
                                this._PartThreeProfileValue = Convert.ToInt64(reader["profile_mask_view"]);
                                this._PartThreeProfileEditValue = Convert.ToInt64(reader["profile_mask_edit"]);
                                break;
                        }
                    }
                }

                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }


        /// <summary>
        /// Loads publish masks for a user and a role rather than a viewer and profile pair,
        /// overwriting the publish mask of each part returned. Parts absent from the result keep
        /// their earlier values.
        /// </summary>
        public void GetPublishRoleFields(int UserId, int SchoolID, int RoleID)
        {
            using (IDataReader reader = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(SchoolID)).PublishedUserRoleFields(UserId, RoleID))
            {
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        switch (Convert.ToInt32(reader["pub_part"]))
                        {
                            case 0:
                                this._PartOnePublishValue = Convert.ToInt64(reader["mask_number"]);
                                break;
                            case 1:
                                this._PartTwoPublishValue = Convert.ToInt64(reader["mask_number"]);
                                break;
                            case 2:
                                this._PartThreePublishValue = Convert.ToInt64(reader["mask_number"]);
                                break;
                        }
                    }
                }

                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }
    }
}
