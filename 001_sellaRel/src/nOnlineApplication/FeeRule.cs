/*
 * Reads, saves and deletes application fee rules, either at school level by form type or attached
 * to one application form. It also turns rule lists into XML for batched saves. Role selections
 * are kept in two linked forms: a comma-separated string filled from the database column, and an
 * int array exposed in the data contract. Setting either one with a non-empty value updates the
 * other. GenerateRulesXml is shared by the school-level and form-level update calls, and both skip
 * the database when the list is empty.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using System.Xml;

using sellaRel.nAdmissions;
using quateBex;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nDalInterfaces;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class FeeRule : BaseObj, IFeeRule
    {
        [DataMember, DALColumn("oa_fee_rule_id")]
        public Int32? FeeRuleId { get; set; }
        [DataMember, DALColumn("financial_aid_amt")]
        public Decimal? FinancialAidAmount { get; set; }
        [DataMember, DALColumn("fee_amt")]
        public Decimal FeeAmount { get; set; }
        [DataMember, DALColumn("active_ind")]
        public Boolean Active { get; set; }
        [DataMember, DALColumn("used_ind")]
        public Boolean InUse { get; set; }
        [DataMember, DALColumn("oa_application_form_id")]
        public Int32 ApplicationFormId { get; set; }
        [DataMember, DALColumn("used_on_form_ind")]
        public Boolean InUseOnForm { get; set; }
        [DataMember, DALColumn("oa_fee_rule_type_id")]
        public Int32 FeeRuleTypeId { get; set; }
        [DataMember, DALColumn("oa_fee_rule_type_id")]
        public Int32 FormTypeId { get; set; }
        [DataMember, DALColumn("oa_fee_rule_type_desc")]
        public String FeeRuleTypeDesc { get; set; }
        [DataMember]
        public Boolean DeleteInd { get; set; }

        /// <summary>
        /// Backing fields shared by SelectedRoleString and SelectedRoles. Each setter writes its
        /// own field and, for non-empty input, rebuilds the other field.
        /// </summary>
        private String _selected_roles_string;
        private Int32[] _selected_roles;

        /// <summary>
        /// Example: "3,7,12" sets the array to {3, 7, 12}. A null or empty value is stored but
        /// leaves the array as it was. Any entry that is not an integer, as in "3,,7", makes
        /// int.Parse throw FormatException.
        /// </summary>
        [DALColumn("selected_roles")]
        public String SelectedRoleString
        {
            get { return _selected_roles_string; }
            set
            {
                _selected_roles_string = value;
                if (_selected_roles_string != null && _selected_roles_string.Length > 0)
                {
                    _selected_roles = Array.ConvertAll<string, int>(_selected_roles_string.Split(','), int.Parse);
                }
            }
        }

        /// <summary>
        /// Example: {3, 7, 12} sets the string to "3,7,12". A null or empty array is stored but
        /// leaves the string as it was. Only this form is in the data contract; SelectedRoleString
        /// is not a data member.
        /// </summary>
        [DataMember]
        public Int32[] SelectedRoles 
        {
            get { return _selected_roles; }
            set
            {
                _selected_roles = value;
                if (_selected_roles != null && _selected_roles.Length > 0)
                {
                    _selected_roles_string = string.Join(",", Array.ConvertAll(_selected_roles, x => x.ToString()));
                }
            }
        }

        [DataMember, DALColumn("selected_roles_text")]
        public string SelectedRolesText { get; set; }

        /// <summary>
        /// Loads every fee rule for a form type. FormFeeRuleGet instead loads the rules of one form
        /// and passes includeEligible through to the provider.
        /// </summary>
        public static List<FeeRule> FeeRuleGet(int schoolId, int loggedInUserId, int formTypeId)
        {
            return cCBO.FillList<FeeRule>(DbProviderFactory.GetDbProvider(schoolId).FeeRuleGet(formTypeId));
        }

        public static List<FeeRule> FormFeeRuleGet(int schoolId, int loggedInUserId, int id, bool? includeEligible)
        {
            return cCBO.FillList<FeeRule>(DbProviderFactory.GetDbProvider(schoolId).FormFeeRuleGet(id, includeEligible));
        }

        /// <summary>
        /// An empty list returns without a database call. Otherwise all rules are saved in one XML
        /// batch under the caller's user id.
        /// </summary>
        public static void FeeRuleUpdate(int schoolId, int loggedInUserId, List<FeeRule> rules)
        {
            if (rules.Count <= 0)
                return;

            DbProviderFactory.GetDbProvider(schoolId).FeeRuleSave(GenerateRulesXml(rules), loggedInUserId);
        }

        /// <summary>
        /// Works like FeeRuleUpdate, but the batch is saved against one application form.
        /// </summary>
        public static void FormFeeRuleUpdate(int schoolId, int loggedInUserId, int applicationFormId, List<FeeRule> rules)
        {
            if (rules.Count <= 0)
                return;

            DbProviderFactory.GetDbProvider(schoolId).FormFeeRuleSave(applicationFormId, GenerateRulesXml(rules), loggedInUserId);
        }

        public static void FormFeeRuleDelete(int schoolId, int loggedInUserId, int applicationFormId, int FeeRuleId)
        {
            DbProviderFactory.GetDbProvider(schoolId).FormFeeRuleDelete(applicationFormId, FeeRuleId);
        }

        /// <summary>
        /// Output looks like &lt;rules&gt;&lt;rule id="5" fee_amt="50" active_ind="1"
        /// ...&gt;&lt;roles&gt;&lt;role role_id="3" /&gt;&lt;/roles&gt;&lt;/rule&gt;&lt;/rules&gt;.
        /// Flags are written as 0 or 1. Numbers use the invariant culture, so decimals always use a
        /// dot.
        /// </summary>
        public static String GenerateRulesXml(List<FeeRule> rules)
        {
            StringBuilder sb = new StringBuilder(); 
            XmlWriterSettings settings = new XmlWriterSettings(); 
            settings.CheckCharacters = true; 
            settings.CloseOutput = true; 
            settings.OmitXmlDeclaration = true; 

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("rules");

                foreach (FeeRule rule in rules)
                {
                    writer.WriteStartElement("rule");
                    // The id attribute is left out for rules that have no FeeRuleId.
                    if (rule.FeeRuleId != null)
                        writer.WriteAttributeString("id", rule.FeeRuleId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // Only financial_aid_amt depends on the if. The fee_amt write after the
                    // semicolon on the same line runs for every rule.
                    if (rule.FinancialAidAmount != null)
                        writer.WriteAttributeString("financial_aid_amt", rule.FinancialAidAmount.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)); writer.WriteAttributeString("fee_amt", rule.FeeAmount.ToString(System.Globalization.CultureInfo.InvariantCulture)); 
                    writer.WriteAttributeString("active_ind", Convert.ToInt32(rule.Active).ToString(System.Globalization.CultureInfo.InvariantCulture)); 
                    writer.WriteAttributeString("used_on_form_ind", Convert.ToInt32(rule.InUseOnForm).ToString(System.Globalization.CultureInfo.InvariantCulture)); 
                    writer.WriteAttributeString("oa_fee_rule_type_id", Convert.ToInt32(rule.FeeRuleTypeId).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("oa_form_type_id", Convert.ToInt32(rule.FormTypeId).ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // delete_ind sends DeleteInd with the other flags, so removals travel in the
                    // same batch as updates.
                    writer.WriteAttributeString("delete_ind", Convert.ToInt32(rule.DeleteInd).ToString(System.Globalization.CultureInfo.InvariantCulture));

                    // The roles element is written only when the rule has at least one role, so a
                    // rule without roles has no roles child.
                    if (rule.SelectedRoles != null && rule.SelectedRoles.Length > 0)
                    {
                        writer.WriteStartElement("roles");
                        foreach (int role in rule.SelectedRoles)
                        {
                            writer.WriteStartElement("role");
                            writer.WriteAttributeString("role_id", Convert.ToInt32(role).ToString(System.Globalization.CultureInfo.InvariantCulture));
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            return sb.ToString();
        }
    }
}
