/*
 * Declares shared enumerations that name entity kinds, permission levels, object actions, user
 * relationships, lookup-list ids, process-center stages, target databases and export column sets.
 * The types hold only constants and have no behaviour. Most members carry explicit numbers, so a
 * member's stored value does not change when members are added or reordered. Serialization
 * attributes decide which constants take part in data exchange: on the data-contract enum, only
 * constants marked EnumMember belong to the contract.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace clEnum.cEnum
{
	/// <summary>
	/// Because this enum carries DataContract, DataContractSerializer writes only the constants
	/// marked EnumMember. A value such as Building or Term lacks that attribute, so it is not part
	/// of the contract and cannot be serialized through it.
	/// </summary>
	[DataContract(Namespace = "")]
	public enum eType
	{
		[XmlIgnore]
		Undefined = 0,
		[XmlIgnore]
		Building = 1,
		[XmlIgnore]
		Room = 2,
		[EnumMemberAttribute()]
		EventItem = 3,
		[XmlIgnore]
		user_main = 4,
		[XmlIgnore]
		PracticeSchedule = 5,
		[EnumMemberAttribute()]
		User = 6,
		[EnumMemberAttribute()]
		Address = 7,
		[EnumMemberAttribute()]
		Phone = 8,
		[EnumMemberAttribute()]
		Occupation = 9,
		[EnumMemberAttribute()]
		Team = 10,
		[EnumMemberAttribute()]
		ScoreBoard = 11,
		[EnumMemberAttribute()]
		CalendarView = 12,
		/// <summary>
		/// No member uses 13, so the value 13 cast to eType has no name and ToString returns "13".
		/// </summary>
		[EnumMemberAttribute()]
		EventCategory = 14,
		[EnumMemberAttribute()]
		SportSeason = 15,
		[EnumMemberAttribute()]
		UserExtended = 16,
		[EnumMemberAttribute()]
		Role = 17,
		[EnumMemberAttribute()]
		Sport = 18,
		[EnumMemberAttribute()]
		SchoolYear = 19,
		[EnumMemberAttribute()]
		AthleteUser = 20,
		[EnumMemberAttribute()]
		NewsItem = 21,
		[EnumMemberAttribute()]
		VendorParameter = 22,
		[EnumMemberAttribute()]
		TeamExtended = 23,
		[EnumMemberAttribute()]
		Department = 24,
		[XmlIgnore]
		GradeLevel = 30,
		[EnumMemberAttribute()]
		SportExtended = 31,
		[EnumMemberAttribute()]
		RepositoryItem = 40,
		[EnumMemberAttribute()]
		NewsCategory = 41,
		[EnumMemberAttribute()]
		PhotoCategory = 42,
		[EnumMemberAttribute()]
		Album = 43,
		[EnumMemberAttribute()]
		PhotoItem = 44,
		[EnumMemberAttribute()]
		OpponentLocation = 45,
		[EnumMemberAttribute()]
		AnnouncementItem = 46,
		[EnumMemberAttribute()]
		ContentTag = 47,
		[EnumMemberAttribute()]
		PhotoCategoryExtended = 48,
		[EnumMemberAttribute()]
		AnnouncementCategory =51,
		[EnumMemberAttribute()]
		LinkCategory = 52,
		[EnumMemberAttribute()]
		LinkItem = 53,
		[EnumMemberAttribute()]
		RoleAudit = 54,
		/// <summary>
		/// Term has neither attribute. Because its number and OfferinType's number are set
		/// explicitly, their position does not matter: OfferinType is 58 even though it follows
		/// 1000.
		/// </summary>
		Term = 1000,
		[XmlIgnore]
		OfferinType = 58,
		/// <summary>Last unused value</summary>
		[XmlIgnore]
		Z_Reserved = int.MaxValue    // Always last enum item. To prevent "... could not find an acceptable overloaded member ..."
	}

	public enum eTypeOfPermission
	{
		/// <summary>
		/// The first three constants take the implicit values 0, 1 and 2 from their position, and
		/// richProfileOnly = 3 continues that sequence. Inserting a constant before them would
		/// renumber them.
		/// </summary>
		NormalUser,
		AdminUser,
		DataSyncUser,
		richProfileOnly = 3,
		View = 4,
		modify = 5,
		full = 6,
		Edit = 7,
		Entity = 8,
		Regular = 9,
		None = 10,
		/// <summary>
		/// The names view, edit, read and READ are aliases that share the values of View (4), Edit
		/// (7) and Read (12). When two or more names share one value, which name ToString returns
		/// is not defined. Parsing "read" or "READ" yields the same value as "Read".
		/// </summary>
		view = View,
		edit = Edit,
		ViewProfile = 11,
		Read = 12,
		VIEW_ACCESS = 13,
		organization = 14,
		PublishView = 15,
		read = Read,
		Add = 16,
		user = 17,
		PUBLIC = 18,
		Limited = 19,
		FinancialAidApp = 20,
		ADMN_ACCESS = 21,
		ViewPublishInd = 22,
		writable = 23,
		readonlyview = 24,
		READ = Read
	}

	/// <summary>
	/// Unlike eType, this enum has no DataContract attribute, so data-contract serialization
	/// accepts every constant by name. The numbers skip 1, 23 to 30, 61 and 65.
	/// </summary>
	public enum eObjectAction
	{
		[XmlIgnore]
		Undefined = 0,
		User_Directory = 2,
		User_List = 3,
		Team_List = 4,
		ScoreBoard_List = 5,
		CalendarView_List = 6,
		EventItem_List = 7,
		EventCategory_List = 8,
		SportSeason_List = 9,
		Role_DirectoryAccess = 10,
		Sport_List = 11,
		[XmlIgnore]
		UserExtended_Get = 12,
		SchoolYear_List = 13,
		AthleteUser_TeamRoster = 14,
		NewsItem_Team = 15,
		VendorParameter_List = 16,
		TeamExtended_List = 17,
		SportExtended_List = 18,
		EventItem_ListAll = 19,
		User_IdGet = 20,
		UserExtended_DataSyncGet = 21,
		Department_DataSyncGet = 22,
		RepositoryItem_InternalList = 31,
		RepositoryItem_ExternalList = 32,
		[XmlIgnore]
		RepositoryItem_Get = 33,
		[XmlIgnore]
		RepositoryItem_Create = 34,
		[XmlIgnore]
		RepositoryItem_Update = 35,
		[XmlIgnore]
		RepositoryItem_Delete = 36,
		NewsCategory_List = 37,
		NewsItem_List = 38,
		[XmlIgnore]
		NewsItem_Get = 39,
		PhotoCategoryExtended_ML_List = 40,
		PhotoItem_ML_List = 41,
		[XmlIgnore]
		OpponentLocation_Get = 42,
		Role_UserList = 43,
		AnnouncementItem_List = 44,
		ContentTag_List = 45,
		PhotoCategory_EditList = 46,
		PhotoCategory_Get = 47,
		Album_EditList = 48,
		[XmlIgnore]
		Album_Get = 49,
		[XmlIgnore]
		PhotoItem_EditList = 50,
		[XmlIgnore]
		PhotoItem_Get = 51,
		AnnouncementCategory_PageContentList = 52,
		AnnouncementItem_PageContentList = 53,
		LinkCategory_PageContentList = 54,
		LinkItem_PageContentList = 55,
		EventCategory_PageContentList = 56,
		EventItem_PageContentList = 57,
		NewsCategory_PageContentList = 58,
		NewsItem_PageContentList = 59,
		Sport_PublicList = 60,
		Team_PublicList = 62,
		Scoreboard_PublicList = 63,
		RoleAudit_List = 64,
		AthleticLocation_Get = 66,
		Directory_List = 67,
		Directory_Search = 68,
		UserAudit_Get = 69,
		Role_List = 70,
		Directory_FacetList = 71,
		List_Get = 72,
		EventItem_Create = 73,
		EventItem_Update = 74,
		EventItem_Delete = 75,
		EventItem_Get = 76,
		[XmlIgnore]
		Team_Get = 77,
		[XmlIgnore]
		Sport_Get = 78,
		[XmlIgnore]
		Term_Get = 79,
		[XmlIgnore]
		AthleticSchedule_Get = 80,
		[XmlIgnore]
		AthleticRoster_Get = 81,
		[XmlIgnore]
		SportsLevels_Get = 82,
		LogUtilities_LogException = 83,
		GradeLevels_Get = 84,
		SchoolLevels_List = 85,
		List_List = 86,
		/// <summary>Last unused value</summary>
		[XmlIgnore]
		Z_Reserved = int.MaxValue    // Always last enum item. To prevent "... could not find an acceptable overloaded member ..."
	}

	public enum eUserRelationship
	{
		/// <summary>
		/// NOT_SET (0) is also the type's default value. Each name pairs the two sides of a
		/// relationship, and the values fall into two separate blocks, 1 to 9 and 51 to 60.
		/// </summary>
		NOT_SET = 0,
		StepParent_StepChild = 1,
		GrGrandParent_GrGrandChild = 2,
		Guardian_Ward = 3,
		AuntUncle_NieceNephew = 4,
		Grandparent_Grandchild = 5,
		Parent_Child = 6,
		Custodian_Student = 7,
		Consultant_Student = 8,
		Caretaker_Charge = 9,
	
		// Mirror relationships: READ ONLY !!!
		SpousePartner_SpousePartner = 51,
		StepSibling_StepSibling		= 52,
		ExHusband_ExWife			= 53,
		Associate_Associate			= 54,
		HalfSibling_HalfSibling		= 55,
		Husband_Wife				= 56,
		Spouse_Spouse				= 57,
		Sibling_Sibling				= 58,
		Cousin_Cousin				= 59,
		Friend_Friend				= 60
	}

	public enum eDictionaryDataDirect
	{
		/// <summary>
		/// The lookup-list ids are sparse (1, 20, 34 and so on), so the enum cannot be treated as a
		/// contiguous range, and NOT_SET at 0 stands for the default.
		/// </summary>
		NOT_SET = 0,
		ddlb_address_type_id = 1,
		ddlb_country = 20,
		ddlb_grad_year_pd = 34,
		ddlb_grade_level_pd = 35,
		ddlb_inquiry_source = 38,
		ddlb_phone_type_id = 55,
		ddlb_province = 56,
		ddlb_relationship_type_id = 65,
		ddlb_roles_constituent_employee = 69,
		ddlb_school_year = 82,
		ddlb_school_year_current = 83,
		ddlb_states = 88,
		ddlb_transfer_school = 94,
		ddlb_ethnicity_types = 99,
		ddlb_religion_types = 100,
		si_adm_interview_types_get = 101,
		si_adm_admissions_staff_get = 102,
		si_adm_prospect_visit_type_get = 103,
		si_adm_reference_types_get = 104,
		si_adm_tests_get = 105,
		in_application_current_grade_get = 106,
		si_adm_admission_programs_get = 107,
		si_adm_inactive_status_type_get = 108,
		si_adm_contract_type_get = 109,
		si_adm_decision_get = 110,
		si_adm_financial_aid_get = 111,
		si_adm_checklist_ddlb_get = 112,
		pd_ddlb_adm_decision_types_no_all = 113,
		pd_ddlb_adm_special_relationships = 114,
		si_adm_reason_declined_get_all = 115,
		ddlb_province_by_country = 116,
		si_adm_ddlb_connections_rel_type = 117,
		si_adm_ddlb_connections_type = 118,
		ddlb_em_contract_category = 119,
		oa_fee_rule_type_get = 120,
		ddlb_options_ind = 121,
		oa_fee_rule_role_get = 122,
		ddlb_states_plus_apo = 123,
		si_adm_status_types_get = 124,
		si_adm_reminder_types_get = 125,
		si_adm_data_collection_types_get = 126,
		si_adm_prospect_data_collection_checklist_items = 127,
		si_adm_prospect_data_collection_statuses = 128,
		in_application_how_hear_get = 129,
		ddlb_adm_event_type = 130,
		ddlb_em_deposit_percentage_type = 131,
	}

	/// <summary>
	/// Numbering starts at 1, so default(eProcessCenterType), which is 0, matches no named
	/// constant. A field left unassigned will not equal Inquiry.
	/// </summary>
	public enum eProcessCenterType
	{
		Inquiry = 1,
		NeedsChecklist = 2,
		Application = 3
	}

	/// <summary>
	/// Numbering here also starts at 1, so an unassigned dbToUse is 0 and names none of the three
	/// databases.
	/// </summary>
	public enum dbToUse
	{
		School = 1,
		SchoolMeta = 2,
		SchoolLog = 3
	}

	/// <summary>
	/// The only constant is 1, so the default value 0 is not Admissions.
	/// </summary>
	public enum WorklistExportColumnList
	{
		Admissions = 1
	}
}
