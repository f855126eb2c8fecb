/*
 * Loads and saves the fees on an enrollment contract, each tied to the grade levels it applies to.
 * The database hands each fee its grades as one XML string. The loaders parse that string into
 * ContractGrade objects and clear it, and the save overrides rebuild it from Grades just before
 * calling the provider, so Grades is the working copy between the two. The display order of a
 * whole fee schedule is saved separately as an XML list of fee ids and positions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Xml;
using System.Globalization;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using quateBex.nBusObjInterfaces;
using sellaRel.nBlExceptions;

namespace sellaRel.nEnrollmentContract {
	#region ContractFee
	[DataContract]
	public class ContractFee : BaseObj, IContractFee {
		[DataMember][DALColumn("em_fee_id")]
		public int? FeeId { get; set; }
		[DataMember][DALColumn("oa_application_form_id")]
		public int ApplicationFormId { get; set; }
		[DataMember][DALColumn("em_fee_type_id")]
		public int FeeTypeId { get; set; }
		[DataMember][DALColumn("name")]
		public string Name { get; set; }
		[DataMember][DALColumn("amount")]
		public decimal? Amount { get; set; }
		[DataMember][DALColumn("sort_order")]
		public int SortOrder { get; set; }
		/// <summary>
		/// Not serialized to clients; it only carries the grades XML to and from the provider.
		/// </summary>
		[DALColumn("grades_xml")]
		public string GradesXML { get; set; }
		[DataMember]
		public List<ContractGrade> Grades { get; set; }
		[DataMember]
		public string GradesList {
			get {
				string result = string.Empty;
				if (Grades != null) {
					foreach (var grade in Grades) {
						result += grade.GradeLevelDisplay + ',';
					}
				}
				return result.TrimEnd(',');
			}
		}

		#region static methods
		/// <summary>
		/// Passes a null fee id and false as the last flag, so rows are chosen by form and, when
		/// given, by fee type. A fee with no grades XML keeps Grades null.
		/// </summary>
		public static List<ContractFee> ContractFeeScheduleGet(
				int schoolId,
				int loggedInUserId,
				int applicationFormId,
				int? feeTypeId) {
			var conn = DbProviderFactory.GetDbProvider(schoolId);
			var fees = cCBO.FillList<ContractFee>(
						((IDbDataProviderForEnrollmentContract)conn)
							.ContractFeeGet(
						applicationFormId,
						null,
						feeTypeId,
						false));
			//fill grades
			foreach (var item in fees) {
				if (!string.IsNullOrEmpty(item.GradesXML)) {
					item.Grades = ContractGrade.FillGrades(item.GradesXML);
					// Cleared once parsed so that Grades is the only copy; saving regenerates the
					// XML from Grades.
					item.GradesXML = null;
				}
			}
			return fees;
		}

		/// <summary>
		/// With three int arguments this overload is chosen, because the other one needs a fourth
		/// int. includeEligibleGrades is forwarded as the provider's last flag.
		/// </summary>
		public static ContractFee ContractFeeGet(
				int schoolId,
				int loggedInUserId,
				int feeId,
				bool includeEligibleGrades = false) {
			var conn = DbProviderFactory.GetDbProvider(schoolId);
			var fee = cCBO.FillType<ContractFee>(
					((IDbDataProviderForEnrollmentContract)conn)
						.ContractFeeGet(
							null,
							feeId,
							null,
							includeEligibleGrades));
			//fill grades
			if (!string.IsNullOrEmpty(fee.GradesXML)) {
				fee.Grades = ContractGrade.FillGrades(fee.GradesXML);
				fee.GradesXML = null;
			}
			return fee;
		}

		/// <summary>
		/// Use when retrieving fees for the rendering form for the parent.
		/// This will get fees where the CATEGORY of fee matches the form that
		/// the user is filling out. E.g., even if the pro's tuition renewal fees
		/// are all marked inactive, the activated renewal fees will still return.
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="loggedInUserId"></param>
		/// <param name="applicationFormId"></param>
		/// <param name="feeTypeId"></param>
		/// <returns></returns>
		public static ContractFee ContractFeeGet(
				int schoolId,
				int loggedInUserId,
				int applicationFormId,
				int feeTypeId) {
			var conn = DbProviderFactory.GetDbProvider(schoolId);
			// Makes the same provider call as the fee-id overload, but keyed by form and fee type,
			// with the last flag fixed to true.
			var fee = cCBO.FillType<ContractFee>(
					((IDbDataProviderForEnrollmentContract)conn)
						.ContractFeeGet(
							applicationFormId,
							null,
							feeTypeId,
							true));
			//fill grades
			if (!string.IsNullOrEmpty(fee.GradesXML)) {
				fee.Grades = ContractGrade.FillGrades(fee.GradesXML);
				fee.GradesXML = null;
			}
			return fee;
		}
		#endregion

		#region crud method overrides
		protected override int CreateObject(int loggedInUserId) {
			// Grades must be non-null here because GenerateGradesXml iterates it, and school_id
			// must have a value. The id the provider returns becomes FeeId and is also the result.
			this.GradesXML = ContractGrade.GenerateGradesXml(
								this.Grades);
			this.FeeId = ((IDbDataProviderForEnrollmentContract)DbProviderFactory
					.GetDbProvider(this.school_id.Value))
					.ContractFeeSave(this);
			return this.FeeId.Value;
		}

		protected override int UpdateObject(int loggedInUserId) {
			this.GradesXML = ContractGrade.GenerateGradesXml(
								this.Grades ?? new List<ContractGrade>());
			// Works the same as create: one provider save serves both cases, and its returned id
			// replaces FeeId.
			this.FeeId = ((IDbDataProviderForEnrollmentContract)DbProviderFactory
					.GetDbProvider(this.school_id.Value))
					.ContractFeeSave(this);
			return this.FeeId.Value;
		}

		/// <summary>
		/// FeeId must be set, because casting a null value throws before the provider is called.
		/// The method always returns 0.
		/// </summary>
		protected override int DeleteObject(int loggedInUserId) {
			((IDbDataProviderForEnrollmentContract)DbProviderFactory
					.GetDbProvider(this.school_id.Value))
				.ContractFeeDelete((int)this.FeeId);
			return 0;
		}

		public static void FeeScheduleSortUpdate(
				int schoolId,
				int loggedInUserId,
				int applicationFormId,
				List<ContractFee> fees) {
			// An empty list returns without touching the database. Otherwise the positions are
			// written through the online-application provider, with "em_fee" as the last argument.
			if (fees.Count <= 0)
				return;
			var conn = DbProviderFactory.GetDbProvider(schoolId);
			((IDbDataProviderForOnlineApplication)conn)
				.ApplicationFormPositionSave(
				 applicationFormId,
				 GenerateFeesSortXml(fees),
				 "em_fee");
		}

		private static string GenerateFeesSortXml(List<ContractFee> fees) {
			StringBuilder xml = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.CheckCharacters = true;
			settings.CloseOutput = true;
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(xml, settings)) {
				writer.WriteStartDocument();
				writer.WriteStartElement("order");
				foreach (var fee in fees) {
					// Validation happens while writing, so one bad row throws cBLException and no
					// XML is returned; a SortOrder of 0 is allowed. For example, fee 12 at
					// position 2 yields <row pk="12" new_position="2" />.
					if (fee.FeeId == null || fee.SortOrder < 0) {
						throw new cBLException(
							"FeeId and SortOrder must be set for each row.",
							ExceptionCode.RequiredFieldMissing);
					}
					writer.WriteStartElement("row");
					writer.WriteAttributeString(
						"pk",
						fee.FeeId.Value.ToString(
							CultureInfo.InvariantCulture));
					writer.WriteAttributeString(
						"new_position",
						fee.SortOrder.ToString(
							CultureInfo.InvariantCulture));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Close();
			}
			return xml.ToString();
		}
		#endregion
	}
	#endregion

	#region ContractGrade
	[DataContract]
	public class ContractGrade : BaseObj {
		[DataMember]
		public int GradeId { get; set; }
		[DataMember]
		public string ShortDescription { get; set; }
		[DataMember]
		public bool SelectedInd { get; set; }
		[DataMember]
		public string GradeLevelDisplay { get; set; }

		#region static methods
		public static List<ContractGrade> FillGrades(string gradesXML) {
			// The string is read as an element fragment, so it needs no declaration. With
			// XmlResolver set to null, no external resources are resolved while parsing.
			using (XmlTextReader reader = new XmlTextReader(
					gradesXML,
					System.Xml.XmlNodeType.Element,
					null)) {
				reader.XmlResolver = null;
				List<ContractGrade> grades = new List<ContractGrade>();
				while (reader.Read()) {
					// Only grade start tags that carry attributes become objects. Other nodes,
					// such as the wrapping element, are passed over, and missing attributes leave
					// the default values.
					if (reader.Name == "grade" &&
							reader.NodeType == XmlNodeType.Element &&
							reader.AttributeCount > 0) {
						ContractGrade grade = new ContractGrade();
						string value = reader.GetAttribute("grade_id");
						if (value != null) {
							grade.GradeId = Convert.ToInt32(value);
						}
						value = reader.GetAttribute("short_description");
						if (value != null) {
							grade.ShortDescription = value;
						}
						value = reader.GetAttribute("display_level");
						if (value != null) {
							grade.GradeLevelDisplay = value;
						}
						value = reader.GetAttribute("used_ind");
						// used_ind is read as an integer first, so "0" gives false and any other
						// number gives true. Non-numeric text throws FormatException.
						if (value != null) {
							grade.SelectedInd = Convert.ToBoolean(
										Convert.ToInt32(value));
						}
						grades.Add(grade);
					}
				}
				return grades;
			}
		}

		/// <summary>
		/// Writes grade_id, short_description and used_ind (1 or 0) for each grade under a grades
		/// root. GradeLevelDisplay is not written, and a null list throws.
		/// </summary>
		public static string GenerateGradesXml(List<ContractGrade> grades) {
			StringBuilder xml = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.CheckCharacters = true;
			settings.CloseOutput = true;
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(xml, settings)) {
				writer.WriteStartDocument();
				writer.WriteStartElement("grades");
				foreach (var grade in grades) {
					writer.WriteStartElement("grade");
					writer.WriteAttributeString(
						"grade_id",
						grade.GradeId.ToString(
							CultureInfo.InvariantCulture));
					writer.WriteAttributeString(
						"short_description",
						grade.ShortDescription);
					writer.WriteAttributeString(
						"used_ind",
						Convert.ToInt32(grade.SelectedInd).ToString(
							CultureInfo.InvariantCulture));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Close();
			}
			return xml.ToString();
		}
		#endregion
	}
	#endregion
}
