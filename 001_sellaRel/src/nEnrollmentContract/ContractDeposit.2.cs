/*
 * Holds one deposit amount for one grade on an application form. It reads the form's deposit rows
 * through the enrollment-contract data provider and maps them into objects. GenerateDepositsXml
 * turns an edited list back into one compact XML string. Deposits without an amount are left out
 * of that string, and a list with no amounts at all yields null rather than XML.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using quateBex.nDalInterfaces;
using clEnum;
using clEnum.nConstant;
using System.Globalization;
using System.Runtime.Serialization;

namespace sellaRel.nEnrollmentContract
{
    public class ContractDeposit : BaseObj, IContractDeposit
    {
        #region "Properties"

        /// <summary>
        /// Null for a deposit that has no stored row yet; GenerateDepositsXml then writes the
        /// element without an id attribute.
        /// </summary>
        private int? m_DepositId = null;
        [DataMember, DALColumn("em_deposit_id")]
        public int? DepositId
        {
            get { return m_DepositId; }
            set { m_DepositId = value; }
        }

        private int m_ApplicationFormId;
        [DALColumn("oa_application_form_id"), DataMember]
        public int ApplicationFormId
        {
            get { return m_ApplicationFormId; }
            set { m_ApplicationFormId = value; }
        }

        /// <summary>
        /// Null means the amount was left blank; such rows are skipped when the XML is built.
        /// </summary>
        private decimal? m_DepositAmount;
        [DALColumn("deposit_amt"), DataMember]
        public decimal? DepositAmount
        {
            get { return m_DepositAmount; }
            set { m_DepositAmount = value; }
        }

        private int m_GradeId;
        [DALColumn("grade_id"), DataMember]
        public int GradeId
        {
            get { return m_GradeId; }
            set { m_GradeId = value; }
        }

        private int m_GradeLevel;
        [DALColumn("grade_level"), DataMember]
        public int GradeLevel
        {
            get { return m_GradeLevel; }
            set { m_GradeLevel = value; }
        }

        private string m_ShortDescription;
        [DALColumn("short_description"), DataMember]
        public string ShortDescription
        {
            get { return m_ShortDescription; }
            set { m_ShortDescription = value; }
        }

        private string m_DisplayDescription;
        [DataMember, DALColumn("display_description")]
        public string DisplayDescription
        {
            get { return m_DisplayDescription; }
            set { m_DisplayDescription = value; }
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Picks the data provider for the given school, runs the deposit query for
        /// applicationFormId and maps the result rows into a list; allGrades is passed through to
        /// the query unchanged.
        /// </summary>
        public static List<ContractDeposit> ContractDepositListGet(int schoolId, int loggedInUserId, int applicationFormId, bool allGrades = true)
        {
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            List<ContractDeposit> depositList = cCBO.FillList<ContractDeposit>(dbProvider.ContractDepositListGet(applicationFormId, allGrades));
            return depositList;
        }

        public static string GenerateDepositsXml(List<ContractDeposit> deposits)
        {
            // Stays null when the list is null, empty or holds no amount at all, so callers
            // receive null instead of an empty deposits element.
            string sortOrderXml = null;
            if (deposits != null && deposits.Count > 0 && deposits.Exists(d => d.DepositAmount.HasValue))
            {
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings xmlSettings = new XmlWriterSettings();
                xmlSettings.CheckCharacters = true;
                xmlSettings.CloseOutput = true;
                xmlSettings.OmitXmlDeclaration = true;
                // OmitXmlDeclaration keeps the output to bare elements, so WriteStartDocument adds
                // no declaration text.
                XmlWriter xmlWriter = XmlWriter.Create(sb, xmlSettings);
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("deposits");
                foreach (ContractDeposit deposit in deposits)
                {
                    if (deposit.DepositAmount.HasValue)
                    {   // don't save new deposits that are blank
                        // For id 3, amount 500.00 and grade 7 this writes a deposit element with
                        // id="3", amt="500.00" and grade="7"; invariant culture keeps the decimal
                        // point whatever the thread culture.
                        xmlWriter.WriteStartElement("deposit");
                        if (deposit.DepositId.HasValue)
                        {
                            xmlWriter.WriteAttributeString("id", deposit.DepositId.Value.ToString(CultureInfo.InvariantCulture));
                        }
                        xmlWriter.WriteAttributeString("amt", deposit.DepositAmount.Value.ToString(CultureInfo.InvariantCulture));
                        xmlWriter.WriteAttributeString("grade", deposit.GradeId.ToString());
                        xmlWriter.WriteEndElement();
                    }
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                // Close flushes the writer into the StringBuilder; reading sb before this could
                // miss buffered output.
                xmlWriter.Close();
                sortOrderXml = sb.ToString();
            }
            return sortOrderXml;
        }

        #endregion
    }
}
