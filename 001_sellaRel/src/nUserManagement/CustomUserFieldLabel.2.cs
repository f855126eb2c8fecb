/*
 * Holds the labels for ten custom user fields, field1 to field10, for one school. A single static
 * call logs a read action and then maps the provider's result into one object. Each property is
 * both a DataContract member, kept under its property name, and a DALColumn mapping.
 */
namespace sellaRel.nUserManagement;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;

	/// <summary>
	/// Namespace is set to an empty string, so serialized output carries no XML namespace for this
	/// contract.
	/// </summary>
	[DataContract(Namespace="")]
	public class CustomUserFieldLabel : BaseObj, ICustomUserFieldLabel
	{

		#region properties

		[DataMember(Name= "CustomField1")]
		[DALColumn("field1")]
		public string CustomField1 { get; set; }

		[DataMember(Name = "CustomField2")]
		[DALColumn("field2")]
		public string CustomField2 { get; set; }

		[DataMember(Name = "CustomField3")]
		[DALColumn("field3")]
		public string CustomField3 { get; set; }

		[DataMember(Name = "CustomField4")]
		[DALColumn("field4")]
		public string CustomField4 { get; set; }

		[DataMember(Name = "CustomField5")]
		[DALColumn("field5")]
		public string CustomField5 { get; set; }

		[DataMember(Name = "CustomField6")]
		[DALColumn("field6")]
		public string CustomField6 { get; set; }

		[DataMember(Name = "CustomField7")]
		[DALColumn("field7")]
		public string CustomField7 { get; set; }

		[DataMember(Name = "CustomField8")]
		[DALColumn("field8")]
		public string CustomField8 { get; set; }

		[DataMember(Name = "CustomField9")]
		[DALColumn("field9")]
		public string CustomField9 { get; set; }

		[DataMember(Name = "CustomField10")]
		[DALColumn("field10")]
		public string CustomField10 { get; set; }

		#endregion

		#region business logic

		/// <summary>
		/// Retrieve custom user field labels
		/// </summary>
		public static CustomUserFieldLabel CustomUserFieldLabelGet(int schoolId, int loggedInUserId)
		{
			// The read is logged before the query runs, so the log entry is written even if the
			// provider call then fails.
			cLogger.LogBLAction(schoolId, loggedInUserId, "User.CustomUserFieldLabelGet", cEnum.ActionType.Read);
			// FillType maps the result into one object, so one set of labels is returned per
			// school rather than a list.
			CustomUserFieldLabel customUserFieldLabel = cCBO.FillType<CustomUserFieldLabel>(DbProviderFactory.GetDbProvider(schoolId).CustomUserFieldLabelGet());
			return customUserFieldLabel;
		}

		#endregion
	}
