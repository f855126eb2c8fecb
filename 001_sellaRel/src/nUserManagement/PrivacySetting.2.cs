/*
 * Builds a user's list of directory publish choices and saves the user's selections back.
 * PrivacySettingsGet loads the user's profile field access, copies its profile edit and view
 * values into a second FieldAccess, and then loads the role's publish fields onto that same
 * object. It then concatenates five groups in a fixed order: general (1), custom (2), address (3),
 * phone (4) and business (5). In every group a field is listed when IncludeField allows it, and
 * the row is marked Selected when IsSelected reports publish access. SaveFields goes the other
 * way: it turns a pipe-separated list of numeric field ids into three publish mask numbers and
 * sends them as XML to the school's data provider.
 */
using System;
using System.Collections.Generic;
using System.Text;
using sellaRel.nAuthorization;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nUserManagement
{
	/// <summary>
	/// Each instance is one row of the settings list. Id is the field enum, Label and Value are
	/// display text, Selected is the current publish state, and GroupId/Group name the section the
	/// row belongs to.
	/// </summary>
	public class PrivacySetting
	{
		private int groupId;
		public int GroupId
		{
			get { return groupId; }
			set { groupId = value; }
		}

		private string group;
		public string Group
		{
			get { return group; }
			set { group = value; }
		}

		private FieldAccess.FieldList id;
		public FieldAccess.FieldList Id
		{
			get { return id; }
			set { id = value; }
		}

		private string label;
		public string Label
		{
			get { return label; }
			set { label = value; }
		}

		private string value;
		public string Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		private bool selected;
		public bool Selected
		{
			get { return selected; }
			set { selected = value; }
		}	

		/// <summary>
		/// The order of calls matters here. Profile fields must be loaded before their values are
		/// copied. The copy must come before GetPublishRoleFields so that publishAccess can answer
		/// both the profile checks in IncludeField and the publish checks in IsSelected. The groups
		/// are appended in the order rows are shown, so their GroupIds rise from 1 to 5.
		/// </summary>
		public static List<PrivacySetting> PrivacySettingsGet(int schoolId, int userId, int roleId)
		{
			List<PrivacySetting> result = new List<PrivacySetting>();
			FieldAccess profileAccess = new FieldAccess();
			profileAccess.GetUserProfileFields(userId, schoolId);
			FieldAccess publishAccess = new FieldAccess();
			// IncludeField reads profile access from this same publishAccess object, so all six
			// profile edit and view values are carried over before the publish data is loaded.
			publishAccess.PartOneProfileEditValue = profileAccess.PartOneProfileEditValue;
			publishAccess.PartOneProfileValue = profileAccess.PartOneProfileValue;
			publishAccess.PartTwoProfileEditValue = profileAccess.PartTwoProfileEditValue;
			publishAccess.PartTwoProfileValue = profileAccess.PartTwoProfileValue;
			publishAccess.PartThreeProfileEditValue = profileAccess.PartThreeProfileEditValue;
			publishAccess.PartThreeProfileValue = profileAccess.PartThreeProfileValue;
			publishAccess.GetPublishRoleFields(userId, schoolId, roleId);
			// userId is passed twice, once as the user being read and once as the one viewing,
			// with view permission and no flags.
			UserExtended userInfo = UserExtended.UserDetailByUserId(schoolId, userId, userId, cEnum.eTypeOfPermission.view, eReferences.eFlags.none);
			result.AddRange(GeneralInfoFieldsGet(publishAccess, userInfo));
			result.AddRange(CustomFieldsGet(schoolId, userId, publishAccess, userInfo));
			result.AddRange(AddressFieldsGet(publishAccess, userInfo));
			result.AddRange(PhoneFieldsGet(publishAccess, userInfo));
			result.AddRange(OccupationFieldsGet(publishAccess, userInfo));			
			return result;
		}

		/// <summary>
		/// Lists the general profile fields in the fixed order below, keeping only those
		/// IncludeField allows. firstname and lastname are not offered here; SaveFields always
		/// publishes them.
		/// </summary>
		private static List<PrivacySetting> GeneralInfoFieldsGet(FieldAccess access, UserExtended userInfo)
		{
			List<PrivacySetting> result = new List<PrivacySetting>();
			// Fields with no case in GeneralInfoValueGet, such as religion, ssn or user_photo, are
			// still listed when allowed, but their Value is an empty string.
			List<FieldAccess.FieldList> fieldList = new List<FieldAccess.FieldList>()
			{
				FieldAccess.FieldList.nickname
                 ,FieldAccess.FieldList.prefix
                 ,FieldAccess.FieldList.suffix
                 ,FieldAccess.FieldList.middlename
                 ,FieldAccess.FieldList.maidenname
                 ,FieldAccess.FieldList.email
                 ,FieldAccess.FieldList.screen_name
				 ,FieldAccess.FieldList.retire_date
				 ,FieldAccess.FieldList.dob
                 ,FieldAccess.FieldList.gender
				 ,FieldAccess.FieldList.boarding_or_day				 
                 ,FieldAccess.FieldList.living_status
                 ,FieldAccess.FieldList.religion
                 ,FieldAccess.FieldList.ethnicity
                 ,FieldAccess.FieldList.affiliation
                 ,FieldAccess.FieldList.citizenship
                 ,FieldAccess.FieldList.personal_web
                 ,FieldAccess.FieldList.ssn
                 ,FieldAccess.FieldList.education
                 ,FieldAccess.FieldList.relationships
                 ,FieldAccess.FieldList.deceased
                 ,FieldAccess.FieldList.lost
                 ,FieldAccess.FieldList.personal_bio
                 ,FieldAccess.FieldList.ec_phone
                 ,FieldAccess.FieldList.ec_email
                 ,FieldAccess.FieldList.class_note
				 ,FieldAccess.FieldList.user_photo
			};

			foreach (FieldAccess.FieldList field in fieldList)
			{
				if (IncludeField(access, field))
				{
					result.Add(new PrivacySetting()
					{
						Id = field,
						Label = GeneralInfoLabelGet(field),
						Value = GeneralInfoValueGet(field, userInfo).Trim(),
						Selected = IsSelected(access, field),
					});
				}
			}
			
			// The group is stamped after filtering, so only rows that were kept carry GroupId 1.
			foreach (PrivacySetting q in result)
			{
				q.GroupId = 1;
				q.Group = "General Information";
			}

			return result;
		}

		/// <summary>
		/// Maps a field to the user's stored text. Dates use ToShortDateString, so their format
		/// follows the current culture. Cases that break, and any field not named here, return an
		/// empty string.
		/// </summary>
		private static string GeneralInfoValueGet(FieldAccess.FieldList field, UserExtended userInfo)
		{
			switch (field)
			{
				case FieldAccess.FieldList.firstname:
					return userInfo.firstname;
				case FieldAccess.FieldList.lastname:
					return userInfo.lastname;
				case FieldAccess.FieldList.nickname:
					return userInfo.nickname;
				case FieldAccess.FieldList.prefix:
					return userInfo.prefix;
				case FieldAccess.FieldList.suffix:
					return userInfo.suffix;
				case FieldAccess.FieldList.middlename:
					return userInfo.middlename;
				case FieldAccess.FieldList.maidenname:
					return userInfo.maidenname;
				case FieldAccess.FieldList.email:
					return userInfo.email;
				case FieldAccess.FieldList.screen_name:
					return userInfo.screen_name;
				case FieldAccess.FieldList.retire_date:
					return userInfo.retire_date.ToShortDateString();
				case FieldAccess.FieldList.personal_web:
					return userInfo.personal_web;
				case FieldAccess.FieldList.dob:
					return userInfo.dob.ToShortDateString();
				case FieldAccess.FieldList.gender:
					return userInfo.gender;
				case FieldAccess.FieldList.boarding_or_day:
					return userInfo.boarding_or_day;
				case FieldAccess.FieldList.home_city:
					break;
				case FieldAccess.FieldList.bcc_email:
					break;
				case FieldAccess.FieldList.greeting:
					break;
				default:
					break;
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns the display label for a general field. The named cases that break fall through
		/// to field.ToString(), exactly as the default does. So any field without a text label
		/// shows its enum name, for example "home_city".
		/// </summary>
		private static string GeneralInfoLabelGet(FieldAccess.FieldList field)
		{
			switch (field)
			{
				case FieldAccess.FieldList.firstname:
					return "Firstname";
				case FieldAccess.FieldList.lastname:
					return "Lastname";
				case FieldAccess.FieldList.nickname:
					return "Nickname";
				case FieldAccess.FieldList.prefix:
					return "Prefix";
				case FieldAccess.FieldList.suffix:
					return "Suffix";
				case FieldAccess.FieldList.middlename:
					return "Middle Name";
				case FieldAccess.FieldList.maidenname:
					return "Maiden Name";
				case FieldAccess.FieldList.email:
					return "E-mail";
				case FieldAccess.FieldList.screen_name:
					return "Screen Name";
				case FieldAccess.FieldList.retire_date:
					return "Retire Date";
				case FieldAccess.FieldList.dob:
					return "Date of Birth";
				case FieldAccess.FieldList.gender:
					return "Gender";
				case FieldAccess.FieldList.boarding_or_day:
					return "Boarding/Day";
				case FieldAccess.FieldList.living_status:
					return "Living Status";
				case FieldAccess.FieldList.religion:
					return "Religion";
				case FieldAccess.FieldList.ethnicity:
					return "Ethnicity";
				case FieldAccess.FieldList.affiliation:
					return "Affiliation";
				case FieldAccess.FieldList.citizenship:
					return "Citizenship";
				case FieldAccess.FieldList.personal_web:
					return "Personal Web";
				case FieldAccess.FieldList.ssn:
					return "S.S.N.";
				case FieldAccess.FieldList.education:
					return "Education";
				case FieldAccess.FieldList.relationships:
					return "Relationships";
				case FieldAccess.FieldList.deceased:
					return "Deceased";
				case FieldAccess.FieldList.lost:
					return "Lost";
				case FieldAccess.FieldList.personal_bio:
					return "Personal Bio";
				case FieldAccess.FieldList.ec_phone:
					return "Emergency Contact Phone";
				case FieldAccess.FieldList.ec_email:
					return "Emergency Contact E-mail";
				case FieldAccess.FieldList.class_note:
					return "Class Notes";
				case FieldAccess.FieldList.user_photo:
					return "User Photo";	
				case FieldAccess.FieldList.home_city:
					break;
				case FieldAccess.FieldList.is_abroad:
					break;
				case FieldAccess.FieldList.business_url:
					break;
				case FieldAccess.FieldList.industry:
					break;
				case FieldAccess.FieldList.occupation:
					break;
				case FieldAccess.FieldList.job_title:
					break;
				case FieldAccess.FieldList.business_name:
					break;
				case FieldAccess.FieldList.organization:
					break;
				case FieldAccess.FieldList.matching_gift:
					break;
				case FieldAccess.FieldList.specialty:
					break;
				case FieldAccess.FieldList.parent_company:
					break;
				case FieldAccess.FieldList.years_employed:
					break;
				case FieldAccess.FieldList.employment_status:
					break;
				case FieldAccess.FieldList.job_function:
					break;
				case FieldAccess.FieldList.job_history:
					break;
				case FieldAccess.FieldList.bcc_email:
					break;
				case FieldAccess.FieldList.greeting:
					break;
				case FieldAccess.FieldList.start_end_date:
					break;
				case FieldAccess.FieldList.preferred_address:
					break;
				case FieldAccess.FieldList.cc_email:
					break;
				default:
					return field.ToString();
			}

			return field.ToString();
		}
		
		/// <summary>
		/// Custom slots 1 to 10 are shown only when they are both allowed by IncludeField and given
		/// a label for this school and user. An allowed slot whose label is null or empty is
		/// dropped entirely.
		/// </summary>
		private static List<PrivacySetting> CustomFieldsGet(int schoolId, int userId, FieldAccess access, UserExtended userInfo)
		{
			List<PrivacySetting> result = new List<PrivacySetting>();
			// The labels are fetched once, before the loop, and are shared by all ten slots.
			CustomUserFieldLabel label = CustomUserFieldLabel.CustomUserFieldLabelGet(schoolId, userId);
			List<FieldAccess.FieldList> fieldList = new List<FieldAccess.FieldList>()
			{
				FieldAccess.FieldList.custom_1,
                FieldAccess.FieldList.custom_2,
                FieldAccess.FieldList.custom_3,
                FieldAccess.FieldList.custom_4,
                FieldAccess.FieldList.custom_5,
                FieldAccess.FieldList.custom_6,
                FieldAccess.FieldList.custom_7,
                FieldAccess.FieldList.custom_8,
                FieldAccess.FieldList.custom_9,
                FieldAccess.FieldList.custom_10
			};
			
			foreach (FieldAccess.FieldList field in fieldList)
			{
				if (IncludeField(access, field))
				{
					// The value is read and trimmed before the label check, so it is computed even
					// for slots that are dropped afterwards.
					string value = CustomFieldValueGet(field, userInfo).Trim();
					string labelString = CustomFieldLabelGet(label, field);
					if (!string.IsNullOrEmpty(labelString))
					{
						result.Add(new PrivacySetting()
						{
							Id = field,
							Label = labelString,
							Value = value,
							Selected = IsSelected(access, field),
						});
					}
				}
			}

			foreach (PrivacySetting setting in result)
			{
				// Custom rows get GroupId 2 with the heading "Other Information".
				setting.GroupId = 2;
				setting.Group = "Other Information";
			}

			return result;
		}

		/// <summary>
		/// Maps custom_N to userInfo.custom_fieldN, one to one. Any other field gives an empty
		/// string.
		/// </summary>
		private static string CustomFieldValueGet(FieldAccess.FieldList field, UserExtended userInfo)
		{
			switch (field)
			{
				case FieldAccess.FieldList.custom_1:
					return userInfo.custom_field1;
				case FieldAccess.FieldList.custom_2:
					return userInfo.custom_field2;
				case FieldAccess.FieldList.custom_3:
					return userInfo.custom_field3;
				case FieldAccess.FieldList.custom_4:
					return userInfo.custom_field4;
				case FieldAccess.FieldList.custom_5:
					return userInfo.custom_field5;
				case FieldAccess.FieldList.custom_6:
					return userInfo.custom_field6;
				case FieldAccess.FieldList.custom_7:
					return userInfo.custom_field7;
				case FieldAccess.FieldList.custom_8:
					return userInfo.custom_field8;
				case FieldAccess.FieldList.custom_9:
					return userInfo.custom_field9;
				case FieldAccess.FieldList.custom_10:
					return userInfo.custom_field10;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Reads the label configured for slot N. A null or empty result tells CustomFieldsGet to
		/// skip that slot.
		/// </summary>
		private static string CustomFieldLabelGet(CustomUserFieldLabel customUserFieldLabel, FieldAccess.FieldList field)
		{
			switch (field)
			{
				case FieldAccess.FieldList.custom_1:
					return customUserFieldLabel.CustomField1;
				case FieldAccess.FieldList.custom_2:
					return customUserFieldLabel.CustomField2;
				case FieldAccess.FieldList.custom_3:
					return customUserFieldLabel.CustomField3;
				case FieldAccess.FieldList.custom_4:
					return customUserFieldLabel.CustomField4;
				case FieldAccess.FieldList.custom_5:
					return customUserFieldLabel.CustomField5;
				case FieldAccess.FieldList.custom_6:
					return customUserFieldLabel.CustomField6;
				case FieldAccess.FieldList.custom_7:
					return customUserFieldLabel.CustomField7;
				case FieldAccess.FieldList.custom_8:
					return customUserFieldLabel.CustomField8;
				case FieldAccess.FieldList.custom_9:
					return customUserFieldLabel.CustomField9;
				case FieldAccess.FieldList.custom_10:
					return customUserFieldLabel.CustomField10;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Builds the address group. It starts with one preferred_address row whose label and value
		/// are both the fixed text "Preferred Address". After that come rows for each address's
		/// non-empty parts, each labelled with the address type, so every part of one address
		/// shares a label.
		/// </summary>
		private static List<PrivacySetting> AddressFieldsGet(FieldAccess access, UserExtended userInfo)
		{
			List<PrivacySetting> result = new List<PrivacySetting>();
			List<FieldAccess.FieldList> listPreferredField = new List<FieldAccess.FieldList>()
			{
				FieldAccess.FieldList.preferred_address
			};
			// This loop runs over a one-item list and adds at most one preferred-address row.
			foreach (FieldAccess.FieldList field in listPreferredField)
			{
				if (IncludeField(access, field))
				{
					result.Add(new PrivacySetting
					{
						Id = field,
						Label = "Preferred Address",
                        Value = "Preferred Address",
						Selected = IsSelected(access, field),
					});
				}
			}

			// A null or empty address list leaves only the possible preferred-address row.
			if (userInfo.AddressList != null && userInfo.AddressList.Count > 0)
			{
				foreach (AddressExtended address in userInfo.AddressList)
				{
					// The block field for the address type gates the whole address. The nine
					// component fields are not checked with IncludeField themselves; they are
					// consulted only for Selected.
					FieldAccess.FieldList field = FieldAccess.GetAddressField(address.address_type, FieldAccess.AddressFields.block);
					if (IncludeField(access, field))
					{
						List<FieldAccess.FieldList> listField = new List<FieldAccess.FieldList>()
						{
							FieldAccess.GetAddressField(address.address_type, FieldAccess.AddressFields.line1),
							FieldAccess.GetAddressField(address.address_type, FieldAccess.AddressFields.line2),
							FieldAccess.GetAddressField(address.address_type, FieldAccess.AddressFields.line3),
							FieldAccess.GetAddressField(address.address_type, FieldAccess.AddressFields.city),
							FieldAccess.GetAddressField(address.address_type, FieldAccess.AddressFields.state),
							FieldAccess.GetAddressField(address.address_type, FieldAccess.AddressFields.zip),
							FieldAccess.GetAddressField(address.address_type, FieldAccess.AddressFields.province),
							FieldAccess.GetAddressField(address.address_type, FieldAccess.AddressFields.country),
							FieldAccess.GetAddressField(address.address_type, FieldAccess.AddressFields.region)
						};

						foreach (FieldAccess.FieldList q in listField)
						{
							// Empty components are skipped. For example, an address holding only
							// line1 and city adds two rows, both labelled with its address_type.
							string value = AddressFieldValueGet(q, address);
							if (!string.IsNullOrEmpty(value))
							{
								result.Add(new PrivacySetting()
								{
									Id = q,
                                    Label = address.address_type,
									Value = value,
									Selected = IsSelected(access, q),
								});
							}
						}
					}
				}
			}

			foreach (PrivacySetting setting in result)
			{
				setting.GroupId = 3;
				setting.Group = "Address";
			}

			return result;
		}

		/// <summary>
		/// Chooses the Address property by the ending of the enum name rather than by its exact
		/// value. This relies on GetAddressField returning names that end in line1, line2, line3,
		/// city, state, zip, province, country or region. Any other name returns an empty string,
		/// which AddressFieldsGet then skips.
		/// </summary>
		private static string AddressFieldValueGet(FieldAccess.FieldList field, Address address)
		{
			string baseField = field.ToString();
			if (baseField.EndsWith("line1")) {
				return address.addressline1;
			}	
			else if (baseField.EndsWith("line2"))
			{
				return address.addressline2;
			}
			else if (baseField.EndsWith("line3")) {
				return address.addressline3;
			} else if (baseField.EndsWith("city")) {
				return address.city;
			} else if (baseField.EndsWith("state")) {
				// State is taken from the short form.
				return address.state_short;
			} else if (baseField.EndsWith("zip")) {
				return address.zip;
			} else if (baseField.EndsWith("province")) {
				return address.province;
			} else if (baseField.EndsWith("country")) {
				return address.country;
			} else if (baseField.EndsWith("region")) {
				return address.region;
			} 

			return string.Empty;
		}

		/// <summary>
		/// Builds the phone group from the user's phone list in its stored order. Rows are labelled
		/// with the phone type and keep the number as given. A number that is null or empty adds no
		/// row.
		/// </summary>
		private static List<PrivacySetting> PhoneFieldsGet(FieldAccess access, UserExtended userInfo)
		{
			List<PrivacySetting> result = new List<PrivacySetting>();
			if (userInfo.PhoneList != null && userInfo.PhoneList.Count > 0)
			{
				// These start as "" and -1, so the first phone is always considered.
				string prev = "";
				int prevType = -1;
				foreach (Phone phone in userInfo.PhoneList)
				{
					//if duplicate number, skip it.
					if (prev != phone.phone_number || prevType != phone.phone_type_id)
					{
						// The field is looked up from the phone_type text. Access for that field
						// decides whether the row appears and whether it is selected.
						FieldAccess.FieldList field = FieldAccess.GetPhoneField(phone.phone_type);
						if (IncludeField(access, field))
						{
							string value = phone.phone_number;
							if (!string.IsNullOrEmpty(value))
							{
								result.Add(new PrivacySetting()
								{
									Id = field,
									Label = phone.phone_type,
									Value = value,
									Selected = IsSelected(access, field),
								});
							}
						}
					}

					// prev is updated on every pass, including entries that were skipped or
					// excluded, so the comparison is always against the phone just before.
					prev = phone.phone_number;
					prevType = phone.phone_type_id;
				}
			}

			foreach (PrivacySetting setting in result)
			{
				setting.GroupId = 4;
				setting.Group = "Phone";
			}

			return result;
		}

		/// <summary>
		/// Builds the business group from the first occupation only. With no occupations the group
		/// is empty, even when its fields are allowed. Allowed fields are listed in the order below
		/// and stamped with GroupId 5.
		/// </summary>
		private static List<PrivacySetting> OccupationFieldsGet(FieldAccess access, UserExtended userInfo)
		{
			List<PrivacySetting> result = new List<PrivacySetting>();
			List<FieldAccess.FieldList> fieldList = new List<FieldAccess.FieldList>()
			{
				FieldAccess.FieldList.job_title,
				FieldAccess.FieldList.occupation,
				FieldAccess.FieldList.business_name,
				FieldAccess.FieldList.business_url,
				FieldAccess.FieldList.industry,
				FieldAccess.FieldList.organization,
				FieldAccess.FieldList.matching_gift,
				FieldAccess.FieldList.start_end_date,
				FieldAccess.FieldList.specialty,
				FieldAccess.FieldList.parent_company,
				FieldAccess.FieldList.years_employed,
				FieldAccess.FieldList.employment_status,
				FieldAccess.FieldList.job_function,
				FieldAccess.FieldList.job_history
			};

			if (userInfo.OccupationList != null && userInfo.OccupationList.Count > 0)
			{
				// Any further occupations in the list are not shown.
				Occupation occupation = userInfo.OccupationList[0];
				foreach (FieldAccess.FieldList field in fieldList)
				{
					if (IncludeField(access, field))
					{
						result.Add(new PrivacySetting()
						{
							Id = field,
							Label = OccupationLabelGet(field),
							Value = OccupationValueGet(field, occupation).Trim(),
							Selected = IsSelected(access, field),
						});
					}
				}
			}

			foreach (PrivacySetting setting in result)
			{
				setting.GroupId = 5;
				setting.Group = "Business";
			}

			return result;
		}

		/// <summary>
		/// Maps a field to text from the occupation. employment_status and job_history have no case
		/// and give an empty string. start_end_date shows only end_date, formatted with
		/// ToShortDateString.
		/// </summary>
		private static string OccupationValueGet(FieldAccess.FieldList field, Occupation occupation)
		{
			switch (field)
			{
				case FieldAccess.FieldList.job_title:
					return occupation.job_title;
				case FieldAccess.FieldList.occupation:
					return occupation.occupation;
				case FieldAccess.FieldList.business_name:
					return occupation.business_name;
				case FieldAccess.FieldList.business_url:
					return occupation.business_url;
				case FieldAccess.FieldList.industry:
					return occupation.industry;
				case FieldAccess.FieldList.organization:
					return occupation.organization;
				case FieldAccess.FieldList.matching_gift:
					// A null nullable value becomes an empty string, so the Trim in
					// OccupationFieldsGet has text to work on.
					return occupation.matching_gift.HasValue ? occupation.matching_gift.Value.ToString() : string.Empty;
				case FieldAccess.FieldList.start_end_date:
					return occupation.end_date.ToShortDateString();
				case FieldAccess.FieldList.specialty:
					return occupation.specialty;
				case FieldAccess.FieldList.parent_company:
					return occupation.parent_company;
				case FieldAccess.FieldList.years_employed:
					return occupation.years_employed.HasValue ? occupation.years_employed.Value.ToString() : string.Empty;
				case FieldAccess.FieldList.job_function:
					return occupation.job_function;
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Returns the display label for an occupation field. Any field not named here returns an
		/// empty string.
		/// </summary>
		private static string OccupationLabelGet(FieldAccess.FieldList field)
		{
			switch (field)
			{
				case FieldAccess.FieldList.job_title:
					return "Job Title";
				case FieldAccess.FieldList.occupation:
					return "Occupation";
				case FieldAccess.FieldList.business_name:
					return "Business Name";
				case FieldAccess.FieldList.business_url:
					return "Business Url";
				case FieldAccess.FieldList.industry:
					return "Industry";
				case FieldAccess.FieldList.organization:
					return "Organization";
				case FieldAccess.FieldList.matching_gift:
					return "Matching Gift";
				case FieldAccess.FieldList.start_end_date:
					return "Start/End Data";
				case FieldAccess.FieldList.specialty:
					return "Specialty";
				case FieldAccess.FieldList.parent_company:
					return "Parent Company";
				case FieldAccess.FieldList.years_employed:
					return "Years Employed";
				case FieldAccess.FieldList.employment_status:
					return "Employment Status";
				case FieldAccess.FieldList.job_function:
					return "Job Function";
				case FieldAccess.FieldList.job_history:
					return "Job History";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// A field is offered when the user can edit it in the profile or can view it there. Either
		/// one is enough.
		/// </summary>
		private static bool IncludeField(FieldAccess access, FieldAccess.FieldList field)
		{
			return access.hasProfileFieldEditAccess(field) || access.hasFieldViewAccess(field, FieldAccess.FieldAccessType.profile);
		}

		/// <summary>
		/// Selected reflects publish view access, which is read from the data loaded by
		/// GetPublishRoleFields.
		/// </summary>
		private static bool IsSelected(FieldAccess access, FieldAccess.FieldList field)
		{
			return access.hasFieldViewAccess(field, FieldAccess.FieldAccessType.publish);
		}
    
		/// <summary>
		/// fields holds integer values of FieldAccess.FieldList separated by '|'. For example,
		/// "3|17|" adds fields 3 and 17, and the empty piece is ignored. A piece that is not an
		/// integer makes int.Parse throw before anything is written. Parsed numbers are cast to the
		/// enum without any range check. This builds a fresh FieldAccess, so only the fields passed
		/// in plus firstname and lastname end up published.
		/// </summary>
		public static bool SaveFields(int schoolId, int userId, int roleId, string fields)
		{
			FieldAccess publishAccess = new FieldAccess();
			//firstname and lastname must always be included since these fields are required for directory
			publishAccess.AddSelectedPublishField(FieldAccess.FieldList.firstname);
			publishAccess.AddSelectedPublishField(FieldAccess.FieldList.lastname);
			foreach (string field in fields.Split('|'))
			{
				if (!string.IsNullOrEmpty(field))
				{
					publishAccess.AddSelectedPublishField((FieldAccess.FieldList)int.Parse(field));
				}
			}

			// The output has no XML declaration, and characters are checked as they are written.
			// The writer targets the StringBuilder stb.
			System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
			settings.CheckCharacters = true;
			settings.CloseOutput = true;
			settings.OmitXmlDeclaration = true;
			System.Text.StringBuilder stb = new StringBuilder(string.Empty);
			System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(stb, settings);
			// The payload is a PUBLISHSETTINGS element holding three DATA elements. Each carries
			// user_id and role_id; pub_part 0, 1 and 2 carry the PartOne, PartTwo and PartThree
			// publish values as mask_number.
			xw.WriteStartElement("PUBLISHSETTINGS");
			xw.WriteStartElement("DATA");
			xw.WriteAttributeString("user_id", userId.ToString());
			xw.WriteAttributeString("role_id", roleId.ToString());
			xw.WriteAttributeString("pub_part", "0");
			xw.WriteAttributeString("mask_number", publishAccess.PartOnePublishValue.ToString());
			xw.WriteEndElement();
			xw.WriteStartElement("DATA");
			xw.WriteAttributeString("user_id", userId.ToString());
			xw.WriteAttributeString("role_id", roleId.ToString());
			xw.WriteAttributeString("pub_part", "1");
			xw.WriteAttributeString("mask_number", publishAccess.PartTwoPublishValue.ToString());
			xw.WriteEndElement();
			xw.WriteStartElement("DATA");
			xw.WriteAttributeString("user_id", userId.ToString());
			xw.WriteAttributeString("role_id", roleId.ToString());
			xw.WriteAttributeString("pub_part", "2");
			xw.WriteAttributeString("mask_number", publishAccess.PartThreePublishValue.ToString());
			xw.WriteEndElement();
			xw.WriteEndElement();
			// Close flushes the writer into stb. It must come before stb.ToString(), or the text
			// sent to the provider could be incomplete.
			xw.Close();
			((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).PublishSettingsUpdate(stb.ToString());
			// Reaching this line always returns true; failures in parsing, XML writing or the
			// provider call surface as exceptions instead.
			return true;
		}
    }
}
