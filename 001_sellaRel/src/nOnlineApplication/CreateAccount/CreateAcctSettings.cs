/*
 * Loads and saves a school's create-account settings: the enable flag, the login, create-account
 * and forgot-login texts, and the school years offered. Reading expects the provider's data set to
 * hold the settings row in its first table and the school years in its second. Saving passes the
 * object to the provider together with an XML list of the selected school years.
 */
using System.Collections.Generic;
using System.Data;
using System.Xml.Linq;
using System.Globalization;
using System.Runtime.Serialization;

using sellaRel.nSchoolInfo;
using quateBex;
using quateBex.nBusObjInterfaces.nOnlineApplication.CreateAccount;
using quateBex.nDalInterfaces;

namespace sellaRel.nOnlineApplication.CreateAccount
{
    [DataContract]
    [KnownType(typeof(SchoolYear))]
    public class CreateAcctSettings: BaseObj, ICreateAcctSettings
    {
        [DataMember, DALColumn("enable_create_acct")]
        public bool EnableCreateAcct { get; set; }

        [DataMember, DALColumn("login_apply_text")]
        public string LoginApplyText { get; set; }

        [DataMember, DALColumn("create_acct_text")]
        public string CreateAcctText { get; set; }

        [DataMember, DALColumn("forgot_login_text")]
        public string ForgotLoginText { get; set; }

        [DataMember]
        [Newtonsoft.Json.JsonPropertyAttribute(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.None)]
        [DALSubInfo(typeof(SchoolYear))]
        public List<SchoolYear> CreateAccountSchoolYears { get; set; }

        #region CRUD
        /// <summary>
        /// Each table is read through its own data reader. A data set with fewer than two tables
        /// makes Tables[1] throw.
        /// </summary>
        public static CreateAcctSettings CreateAcctSettingsGet(int schoolId, int loggedInUserId)
        {
            CreateAcctSettings item;
            DataSet ds = DbProviderFactory.GetDbProvider(schoolId).CreateAcctSettingsGet();
            item = cCBO.FillType<CreateAcctSettings>(ds.CreateDataReader(ds.Tables[0]));
            item.CreateAccountSchoolYears = cCBO.FillList<SchoolYear>(ds.CreateDataReader(ds.Tables[1]));
            return item;
        }

        /// <summary>
        /// Returns the school id rather than a row id, and needs school_id to be set, or .Value
        /// throws.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;
            DbProviderFactory.GetDbProvider(this.school_id.Value).CreateAcctSettingsSave(this, GetSchoolYearXML());
            return this.school_id.Value;
        }


        /// <summary>
        /// Only years whose SelectedInd is true are written; for example, SelectedInd values true,
        /// false and null yield one ITEM. A null list returns null. A list with no selected years
        /// returns an empty DATA element.
        /// </summary>
        private string GetSchoolYearXML()
        {
            XElement root = new XElement("DATA");
            if (this.CreateAccountSchoolYears != null)
            {
                foreach (SchoolYear sy in CreateAccountSchoolYears)
                {
                    if (sy.SelectedInd.GetValueOrDefault() && sy.SelectedInd.HasValue)
                    {
                        XElement item = new XElement("ITEM");
                        item.SetAttributeValue("school_year", sy.school_year_label.ToString(CultureInfo.InvariantCulture));
                        root.Add(item);
                    }
                }
                return root.ToString();
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}
