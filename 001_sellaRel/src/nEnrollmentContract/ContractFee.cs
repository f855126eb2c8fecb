/*
 * Represents a fee on an application form, with the grades it applies to. It loads fees through
 * the enrollment-contract data provider, and the grade list travels between database and object as
 * an XML string. The load methods parse that string into Grades and then clear it. The create and
 * update overrides rebuild it from Grades just before saving. A separate static path writes only
 * the display order of a fee list, as pk and new_position rows.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using quateBex.nDalInterfaces;
using clEnum;
using System.Globalization;
using System.Runtime.Serialization;

namespace sellaRel.nEnrollmentContract
{
    public class ContractFee : BaseObj, IContractFee
    {
        #region "Properties"

        /// <summary>
        /// Null until a save; CreateObject and UpdateObject store the id returned by
        /// ContractFeeSave here, and DeleteObject requires it to be set.
        /// </summary>
        private int? m_FeeId = null;
        [DataMember, DALColumn("em_fee_id")]
        public int? FeeId
        {
            get { return m_FeeId; }
            set { m_FeeId = value; }
        }

        private int m_ApplicationFormId;
        [DALColumn("oa_application_form_id"), DataMember]
        public int ApplicationFormId
        {
            get { return m_ApplicationFormId; }
            set { m_ApplicationFormId = value; }
        }

        private int m_FeeTypeId;
        [DataMember, DALColumn("em_fee_type_id")]
        public int FeeTypeId
        {
            get { return m_FeeTypeId; }
            set { m_FeeTypeId = value; }
        }

        private string m_Name;
        [DataMember, DALColumn("name")]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        private decimal? m_Amount;
        [DataMember, DALColumn("amount")]
        public decimal? Amount
        {
            get { return m_Amount; }
            set { m_Amount = value; }
        }

        private int m_SortOrder;
        [DataMember, DALColumn("sort_order")]
        public int SortOrder
        {
            get { return m_SortOrder; }
            set { m_SortOrder = value; }
        }

        /// <summary>
        /// Raw grade XML from the grades_xml column. It has no DataMember, so it is not serialized
        /// with the fee. It is only a hand-over buffer between the database and Grades.
        /// </summary>
        private string m_GradesXML;
        [DALColumn("grades_xml")]
        public string GradesXML
        {
            get { return m_GradesXML; }
            set { m_GradesXML = value; }
        }

        private List<ContractGrade> m_Grades;
        [DataMember]
        public List<ContractGrade> Grades
        {
            get { return m_Grades; }
            set { m_Grades = value; }
        }

        /// <summary>
        /// Joins each grade's GradeLevelDisplay with commas. For grades shown as K, 1 and 2 it
        /// returns "K,1,2". TrimEnd drops the trailing comma, and a null Grades gives an empty
        /// string.
        /// </summary>
        [DataMember]
        public string GradesList
        {
            get
            {
                string grades = string.Empty;
                if (Grades != null)
                {
                    foreach (ContractGrade g in Grades)
                    {
                        grades += g.GradeLevelDisplay + ",";
                    }
                }
                return grades.TrimEnd(',');
            }
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Loads every fee of the form, optionally narrowed by feeTypeId, with no fee id and
        /// eligible grades off. Each fee that came with grade XML gets its Grades list filled, and
        /// its raw XML is then cleared.
        /// </summary>
        public static List<ContractFee> ContractFeeScheduleGet(int schoolId, int loggedInUserId, int applicationFormId, int? feeTypeId)
        {
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            List<ContractFee> feeList = cCBO.FillList<ContractFee>(dbProvider.ContractFeeGet(applicationFormId, null, feeTypeId, false));
            foreach (ContractFee cf in feeList)
            {
                if (!string.IsNullOrEmpty(cf.GradesXML))
                {
                    cf.Grades = ContractGrade.FillGrades(cf.GradesXML);
                    cf.GradesXML = null;
                }
            }
            return feeList;
        }

        /// <summary>
        /// Loads a single fee by its id. includeEligibleGrades is passed to the query as given, and
        /// the grade XML is parsed into Grades as in the list load.
        /// </summary>
        public static ContractFee ContractFeeGet(int schoolId, int loggedInUserId, int feeId, bool includeEligibleGrades = false)
        {
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            ContractFee fee = cCBO.FillType<ContractFee>(dbProvider.ContractFeeGet(null, feeId, null, includeEligibleGrades));
            if (!string.IsNullOrEmpty(fee.GradesXML))
            {
                fee.Grades = ContractGrade.FillGrades(fee.GradesXML);
                fee.GradesXML = null;
            }
            return fee;
        }

        /// <summary>
        /// Loads the fee of one type on one form, always asking the query to include eligible
        /// grades.
        /// </summary>
        public static ContractFee ContractFeeGet(int schoolId, int loggedInUserId, int applicationFormId, int feeTypeId)
        {
            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId);
            ContractFee fee = cCBO.FillType<ContractFee>(dbProvider.ContractFeeGet(applicationFormId, null, feeTypeId, true));
            if (!string.IsNullOrEmpty(fee.GradesXML))
            {
                fee.Grades = ContractGrade.FillGrades(fee.GradesXML);
                fee.GradesXML = null;
            }
            return fee;
        }

        /// <summary>
        /// Logs the action, then serializes Grades into GradesXML before the save, so the provider
        /// receives the grade selections together with the fee row. school_id must already be set,
        /// because its Value is read.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ContractFee.CreateObject", cEnum.ActionType.Modify);

            GradesXML = ContractGrade.GenerateGradesXml(Grades);

            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(school_id.Value);
            FeeId = dbProvider.ContractFeeSave(this);
            return FeeId.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ContractFee.UpdateObject", cEnum.ActionType.Modify);

            // A null Grades is replaced by an empty list, so the saved XML is an empty grades
            // element and the fee ends up with no grades.
            GradesXML = ContractGrade.GenerateGradesXml(Grades ?? new List<ContractGrade>());

            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(school_id.Value);
            FeeId = dbProvider.ContractFeeSave(this);
            return FeeId.Value;
        }

        /// <summary>
        /// Deletes the row for FeeId after logging. The returned 0 carries no id.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ContractFee.DeleteObject", cEnum.ActionType.Modify);

            IDbDataProviderForEnrollmentContract dbProvider = (IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(school_id.Value);
            dbProvider.ContractFeeDelete(FeeId.Value);
            return 0;
        }

        /// <summary>
        /// An empty list returns before anything is logged or saved. Otherwise the whole new order
        /// goes in one call through the online-application provider, with "em_fee" naming the table
        /// whose rows are repositioned.
        /// </summary>
        public static void FeeScheduleSortUpdate(int schoolId, int loggedInUserId, int applicationFormId, List<ContractFee> fees)
        {
            if (fees.Count == 0)
                return;

            cLogger.LogBLAction(schoolId, loggedInUserId, "ContractFee.FeeScheduleSortUpdate", cEnum.ActionType.Modify);

            IDbDataProviderForOnlineApplication dbProvider = (IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId);
            dbProvider.ApplicationFormPositionSave((int)applicationFormId, GenerateFeesSortXml(fees), "em_fee");
        }

        /// <summary>
        /// Builds an order element with one row per fee, in list order.
        /// </summary>
        private static string GenerateFeesSortXml(List<ContractFee> fees)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.CheckCharacters = true;
            xmlSettings.CloseOutput = true;
            xmlSettings.OmitXmlDeclaration = true;
            XmlWriter xmlWriter = XmlWriter.Create(sb, xmlSettings);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement("order");
            foreach (ContractFee fee in fees)
            {
                // Any fee without an id or with a negative SortOrder aborts the whole build with a
                // cBLException. Because this happens before the provider call, no positions are
                // saved.
                if (!fee.FeeId.HasValue || fee.SortOrder < 0)
                {
                    cBLException bl = new cBLException("FeeId and SortOrder must be set for each row.", ExceptionCode.RequiredFieldNotProvided);
                    throw (bl);
                }

                // For FeeId 4 and SortOrder 1 this writes a row with pk="4" and new_position="1".
                xmlWriter.WriteStartElement("row");
                xmlWriter.WriteAttributeString("pk", fee.FeeId.Value.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString("new_position", fee.SortOrder.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Close();
            string sortOrderXml = sb.ToString();

            return sortOrderXml;
        }

        #endregion
    }
}
