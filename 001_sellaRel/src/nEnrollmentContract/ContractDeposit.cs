/*
 * Loads the per-grade deposit rows for an application form through the school's
 * enrollment-contract data provider and maps them onto ContractDeposit objects. It also turns a
 * list of them into a compact XML string of id, amount and grade for the database. Rows without an
 * amount are left out of that XML, and a list with no amounts at all yields null instead of an
 * empty root element.
 */
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Xml;
using System.Globalization;

using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using clEnum;

namespace sellaRel.nEnrollmentContract {
	#region ContractDeposit
	[DataContract]
	public class ContractDeposit : BaseObj, IContractDeposit {
		#region properties
		[DataMember][DALColumn("em_deposit_id")]
		public int? DepositId { get; set; }
		[DataMember][DALColumn("oa_application_form_id")]
		public int ApplicationFormId { get; set; }
		[DataMember][DALColumn("deposit_amt")]
		public decimal? DepositAmount { get; set; }
		[DataMember][DALColumn("grade_id")]
		public int GradeId { get; set; }
		[DataMember][DALColumn("short_description")]
		public string ShortDescription { get; set; }
		[DataMember][DALColumn("display_description")]
		public string DisplayDescription { get; set; }
		#endregion

		#region static methods
		/// <summary>
		/// Opens the provider for schoolId and maps every returned row onto a ContractDeposit.
		/// allGrades is passed straight to the provider, and loggedInUserId is not used here.
		/// </summary>
		public static List<ContractDeposit> ContractDepositListGet(
				int schoolId,
				int loggedInUserId,
				int applicationFormId,
				bool allGrades = true) {
			var deposits = cCBO.FillList<ContractDeposit>(
				((IDbDataProviderForEnrollmentContract)DbProviderFactory
					.GetDbProvider(schoolId))
					.ContractDepositListGet(
					applicationFormId,
					allGrades));
			return deposits;
		}

		public static string GenerateDepositsXml(
				List<ContractDeposit> deposits) {
			string result = null;
			// Null comes back for a null or empty list, or when no deposit has an amount, so
			// callers must treat null as nothing to save.
			if (deposits != null && deposits.Count > 0
					&& deposits.Exists(
						d => d.DepositAmount.HasValue)) {
				StringBuilder xml = new StringBuilder();
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.CheckCharacters = true;
				settings.CloseOutput = true;
				// With the declaration omitted, the string starts at the root. For example, a
				// deposit with id 7, amount 500 and grade 3 yields <deposits><deposit id="7"
				// amt="500" grade="3" /></deposits>.
				settings.OmitXmlDeclaration = true;
				using (XmlWriter writer = XmlWriter.Create(xml, settings)) {
					writer.WriteStartDocument();
					writer.WriteStartElement("deposits");
					foreach (var deposit in deposits) {
						if (deposit.DepositAmount.HasValue) {
							writer.WriteStartElement("deposit");
							if (deposit.DepositId.HasValue)
								writer.WriteAttributeString(
									"id",
									deposit.DepositId.Value.ToString(
										CultureInfo.InvariantCulture));
							writer.WriteAttributeString(
								"amt",
								deposit.DepositAmount.Value.ToString(
									CultureInfo.InvariantCulture));
							writer.WriteAttributeString(
								"grade",
								deposit.GradeId.ToString());
							writer.WriteEndElement();
						}
					}
					writer.WriteEndElement();
					writer.WriteEndDocument();
					writer.Close();
				}
				result = xml.ToString();
			}
			return result;
		}
		#endregion

	    // Members that only ContractDeposit.2.cs had (that copy stays out of the build).
        private int m_GradeLevel;
        [DALColumn("grade_level"), DataMember]
        public int GradeLevel
        {
            get { return m_GradeLevel; }
            set { m_GradeLevel = value; }
        }
	}
	#endregion
}
