/*
 * Handles rows in a list of possible duplicate users and merges or resolves a chosen pair.
 * PotentialDuplicateUserDetailGet reads the rows from the school's provider, then parses each
 * row's relationship XML and role XML into plain string lists. PotentialDuplicateUserManage wraps
 * a list of those rows for serialization and sends a pair of user ids to the provider after
 * logging the action.
 */
namespace sellaRel.nUserManagement.DuplicateUsers;
using System.Collections.Generic;
using quateBex.nBusObjInterfaces;
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using System.Data.SqlTypes;
using Newtonsoft.Json;

/// <summary>
///  Class for the Potential Duplicate User table
/// </summary>
public class PotentialDuplicateUserDetail : BaseObj
{
	#region properties

	[DALColumn("existing_user_row")]
	[DataMember]
	public int ExistingRow { get; set; }

	[DALColumn("id")]
	[DataMember]
	public int UserId { get; set; }

	[DataMember]
	public string UserName { get; set; }

	[DataMember]
	public string Name { get; set; }

	[DataMember]
	public string Email { get; set; }

	[DataMember]
	[DALColumn("h_address_id")]
	public int? hAddressId { get; set; }

	[DALColumn("h_address")]
	[DataMember]
	public string hAddress { get; set; }

	[DataMember]
	[DALColumn("h_phone_id")]
	public int? hPhoneId { get; set; }

	[DALColumn("h_phone_number")]
	[DataMember]
	public string hPhone { get; set; }

	[DALColumn("w_phone_id")]
	[DataMember]
	public int? wPhoneId { get; set; }

	[DataMember]
	[DALColumn("w_phone_number")]
	public string wPhone { get; set; }

	[DataMember]
	[DALColumn("selected_ind")]
	public int? Selected { get; set; }

	[DataMember]
	[DALColumn("changed_ind")]
	public int Changed { get; set; }

	[DataMember]
	[DALColumn("rel_XML")]
	public string RelXML { get; set; }

	/// <summary>
	/// Not a DataMember and has no DALColumn. It is built only from RelXML by FillRelXML.
	/// </summary>
	public List<string> UserRels { get; set; }

	[DALColumn("role_XML")]
	[DataMember]
	public string RoleXML { get; set; }

	/// <summary>
	/// Built only from RoleXML by FillRoleXML.
	/// </summary>
	public List<string> RoleRels { get; set; }

	[DataMember]
	[DALColumn("app_form")]
	public string AppForm { get; set; }

	[DataMember]
	[DALColumn("entering_year")]
	public string EnteringYear { get; set; }

	#endregion

	#region business logic

	/// <summary>
	/// DataSelect all potential duplicates which matches given userId
	/// </summary>
	public static List<PotentialDuplicateUserDetail> PotentialDuplicateUserDetailGet(int schoolId, int loggedInUserId, int userId, int? dupGroup)
	{
		List<PotentialDuplicateUserDetail> potentialDuplicateUserDetail = cCBO.FillList<PotentialDuplicateUserDetail>(DbProviderFactory.GetDbProvider(schoolId).PotentialDuplicateUserDetailGet(userId, loggedInUserId, dupGroup));

		foreach (PotentialDuplicateUserDetail item in potentialDuplicateUserDetail)
		{
			// Rows with null or empty XML are skipped, so their UserRels stays null rather than an
			// empty list.
			if (!string.IsNullOrEmpty(item.RelXML))
			{
				item.FillRelXML(item.RelXML);
			}
		}
		foreach (PotentialDuplicateUserDetail item in potentialDuplicateUserDetail)
		{
			if (!string.IsNullOrEmpty(item.RoleXML))
			{
				item.FillRoleXML(item.RoleXML);
			}
		}
		return potentialDuplicateUserDetail;
	}

	private void FillRelXML(string relXML)
	{
		// Parses the text as an XML fragment, so several top-level USER elements with no root
		// element are accepted.
		System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(relXML, System.Xml.XmlNodeType.Element, null);
		// A null resolver stops the reader from loading external resources named in the XML.
		reader.XmlResolver = null;

		// The list is created only when missing, so a second call appends to the values already
		// there instead of replacing them.
		if (UserRels == null)
		{
			UserRels = new List<string>();
		}
		while (reader.Read())
		{
			// Only USER start elements that have attributes are read. Elements without user_rel
			// add nothing.
			if (reader.Name == "USER" && reader.NodeType == System.Xml.XmlNodeType.Element && reader.AttributeCount > 0)
			{
				string userRel = reader.GetAttribute("user_rel");
				if (userRel != null) UserRels.Add(userRel.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
	}

	private void FillRoleXML(string roleXML)
	{
		System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(roleXML, System.Xml.XmlNodeType.Element, null);
		reader.XmlResolver = null;

		if (RoleRels == null)
		{
			RoleRels = new List<string>();
		}
		while (reader.Read())
		{
			if (reader.Name == "USER" && reader.NodeType == System.Xml.XmlNodeType.Element && reader.AttributeCount > 0)
			{
				// Reads role_name from the same USER elements that FillRelXML reads from its own
				// XML.
				string roleRel = reader.GetAttribute("role_name");
				if (roleRel != null) RoleRels.Add(roleRel.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
	}
	#endregion
}

public class PotentialDuplicateUserManage : BaseObj
{
	[DataMember]
	[DALSubInfo(typeof(PotentialDuplicateUserDetail))]
	[JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
	public List<PotentialDuplicateUserDetail> DupUsers { get; set; }

	public static void DuplicateUserManage(int schoolId, int loggedInUserId, int userId1, int userId2)
	{
		// Logged as an EditInsert action before the provider call. userId1 and userId2 are passed
		// on in the same order.
		cLogger.LogBLAction(schoolId, loggedInUserId, "DuplicateUserManage", cEnum.ActionType.EditInsert);
		DbProviderFactory.GetDbProvider(schoolId).DuplicateUserManage(loggedInUserId, userId1, userId2);
	}
}
