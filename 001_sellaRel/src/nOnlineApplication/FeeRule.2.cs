/*
 * Represents an online-application fee rule and moves lists of these rules between callers and the
 * school's data provider. Reads return lists mapped from provider rows. Updates log the action,
 * turn the whole list into one XML string through GenerateRulesXml, and pass it to the provider in
 * a single call. Selected roles are held in two linked forms: a comma-separated string that
 * matches the data column, and an int array that clients and the XML writer use. Setting either
 * form with a non-empty value refreshes the other. Removing a rule from a form goes to the
 * provider directly by form id and rule id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using System.Xml;
using System.Globalization;
using Newtonsoft.Json;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class FeeRule : BaseObj, IFeeRule
    {
       
        #region FaImport

        /// <summary>
        /// Backing fields for SelectedRoleString and SelectedRoles. A null or empty value assigned
        /// to one setter updates only its own field and leaves the other unchanged.
        /// </summary>
        private string _selected_roles_string;
        private Int32[] _selected_roles;
        #endregion

        [DataMember()]
        [DALColumn("oa_fee_rule_id")]
        public int? FeeRuleId { get; set; }

        [DataMember()]
        [DALColumn("financial_aid_amt")]        
        public decimal? FinancialAidAmount { get; set; }

        [DataMember()]
        [DALColumn("fee_amt")]
        public decimal FeeAmount { get; set; }

        [DataMember()]
        [DALColumn("active_ind")]
        public bool Active { get; set; }

        [DataMember()]
        [DALColumn("used_ind")]
        public bool InUse { get; set; }

        [DataMember()]
        [DALColumn("oa_application_form_id")]
        public int ApplicationFormId { get; set; }

        [DataMember()]
        [DALColumn("used_on_form_ind")]
        public bool InUseOnForm { get; set; }

        [DataMember()]
        [DALColumn("oa_fee_rule_type_id")]
        public int FeeRuleTypeId { get; set; }

        /// <summary>
        /// Mapped to the same oa_fee_rule_type_id column as FeeRuleTypeId, so a load gives both
        /// properties the same value; GenerateRulesXml still writes this one separately as
        /// oa_form_type_id.
        /// </summary>
        [DataMember()]
        [DALColumn("oa_fee_rule_type_id")]
        public int FormTypeId { get; set; }

        [DataMember()]
        [DALColumn("oa_fee_rule_type_desc")]
        public string FeeRuleTypeDesc { get; set; }

        /// <summary>
        /// Has no DALColumn, so it is never loaded from data; it reaches the provider only as
        /// delete_ind in the rules XML.
        /// </summary>
        [DataMember()]
        public bool DeleteInd { get; set; }
        [DALColumn("selected_roles")]
        //helper for import through DAL
        public string SelectedRoleString
        {
            get
            {
                return _selected_roles_string;
            }
            set
            {
                _selected_roles_string = value;
                if (_selected_roles_string != null && _selected_roles_string.Length > 0)
                {
                    // For example "3,7" becomes [3, 7]; int.Parse throws FormatException on any
                    // piece that is not a number, including the empty piece left by a trailing
                    // comma.
                    _selected_roles = Array.ConvertAll<string, int>(_selected_roles_string.Split(','), int.Parse);
                }
            }
        }

        [DataMember()]
        public Int32[] SelectedRoles
        {
            get
            {
                return _selected_roles;
            }
            set
            {
                _selected_roles = value;
                if (_selected_roles != null && _selected_roles.Length > 0)
                {
                    //constructing the string with roles that we will save to the database 
                    _selected_roles_string = string.Join(",", Array.ConvertAll<Int32, string>(_selected_roles, x => x.ToString()));
                }
            }
        }
        [DataMember()]
        [DALColumn("selected_roles_text")]
        public string SelectedRolesText { get; set; }
        public static List<FeeRule> FeeRuleGet(int schoolId, int loggedInUserId, int formTypeId)
        {
            List<FeeRule> rules;

            // Rows are mapped by DALColumn names; when selected_roles is loaded through
            // SelectedRoleString's setter, SelectedRoles is filled at the same time.
            rules = cCBO.FillList<FeeRule>(((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).FeeRuleGet(formTypeId));

            return rules;
        }

        public static List<FeeRule> FormFeeRuleGet(int schoolId, int loggedInUserId, int id, bool? includeEligible)
        {
            List<FeeRule> rules;

            // includeEligible is passed to the provider unchanged, null included.
            rules = cCBO.FillList<FeeRule>(((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).FormFeeRuleGet(id, includeEligible));

            return rules;
        }

        public static void FeeRuleUpdate(int schoolId, int loggedInUserId, List<FeeRule> rules)
        {
            // An empty list returns without logging or calling the database; a null list throws on
            // Count.
            if (rules.Count <= 0)
                return;
            else
                cLogger.LogBLAction(schoolId, loggedInUserId, "FeeRule.FeeRuleUpdate", cEnum.ActionType.Update);

            ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).FeeRuleSave(GenerateRulesXml(rules), loggedInUserId);
        }

        public static void FormFeeRuleUpdate(int schoolId, int loggedInUserId, int applicationFormId, List<FeeRule> rules)
        {
            // Works like FeeRuleUpdate but saves the rules against one application form; an empty
            // list again returns before logging.
            if (rules.Count <= 0)
                return;
            else
                cLogger.LogBLAction(schoolId, loggedInUserId, "FeeRule.FormFeeRuleUpdate", cEnum.ActionType.Update);

            ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).FormFeeRuleSave(applicationFormId, GenerateRulesXml(rules), loggedInUserId);            
        }

        public static void FormFeeRuleDelete(int schoolId, int loggedInUserId, int applicationFormId, int FeeRuleId)
        {
            // The log entry is written before the delete call, so it exists even if the provider
            // call fails.
            cLogger.LogBLAction(schoolId, loggedInUserId, "FeeRule.FormFeeRuleDelete", cEnum.ActionType.Update);

            ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).FormFeeRuleDelete(applicationFormId, FeeRuleId);
        }

        /// <summary>
        /// Builds a rules element that holds one rule element per list entry, in list order. id and
        /// financial_aid_amt appear only when they have values. Booleans are written as 0 or 1, and
        /// all numbers use the invariant culture so decimals keep a period. For example, an active
        /// rule with no id, fee 25.00 and roles [3] becomes a rule element with fee_amt="25.00" and
        /// active_ind="1" that holds a roles element with one role of role_id="3".
        /// </summary>
        public static string GenerateRulesXml(List<FeeRule> rules)
        {
            StringBuilder sb = new StringBuilder();

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.CheckCharacters = true;
            xmlWriterSettings.CloseOutput = true;
            // With OmitXmlDeclaration, WriteStartDocument emits no xml header, so the result
            // starts directly with the rules element.
            xmlWriterSettings.OmitXmlDeclaration = true;

            XmlWriter writer = XmlWriter.Create(sb, xmlWriterSettings);

            writer.WriteStartDocument();
            writer.WriteStartElement("rules");

            foreach (FeeRule rule in rules)
            {
                writer.WriteStartElement("rule");

                if (rule.FeeRuleId.HasValue)
                {
                    writer.WriteAttributeString("id", rule.FeeRuleId.Value.ToString(CultureInfo.InvariantCulture));
                }

                if (rule.FinancialAidAmount.HasValue)
                {
                    writer.WriteAttributeString("financial_aid_amt", rule.FinancialAidAmount.Value.ToString(CultureInfo.InvariantCulture));
                }
                
                // A decimal keeps its scale when formatted, so 25.00m is written as "25.00" rather
                // than "25".
                writer.WriteAttributeString("fee_amt", rule.FeeAmount.ToString(CultureInfo.InvariantCulture));

                writer.WriteAttributeString("active_ind", Convert.ToInt32(rule.Active).ToString(CultureInfo.InvariantCulture));

                writer.WriteAttributeString("used_on_form_ind", Convert.ToInt32(rule.InUseOnForm).ToString(CultureInfo.InvariantCulture));

                writer.WriteAttributeString("oa_fee_rule_type_id", Convert.ToInt32(rule.FeeRuleTypeId).ToString(CultureInfo.InvariantCulture));

                writer.WriteAttributeString("oa_form_type_id", Convert.ToInt32(rule.FormTypeId).ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("delete_ind", Convert.ToInt32(rule.DeleteInd).ToString(CultureInfo.InvariantCulture));

                //that's the roles part, we need to create nested tag in order to comply with SP
                if (rule.SelectedRoles != null && rule.SelectedRoles.Length > 0)
                {
                    writer.WriteStartElement("roles");
                    foreach (Int32 r in rule.SelectedRoles)
                    {
                        writer.WriteStartElement("role");
                        writer.WriteAttributeString("role_id", Convert.ToInt32(r).ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Close flushes buffered output into sb; reading sb before this could return
            // incomplete XML.
            writer.Close();

            return sb.ToString();
        }
    }
}
