/*
 * Loads and saves one school's account-creation settings for the online application, together with
 * the school years offered there. The static loader asks the school's data provider for a DataSet.
 * Its first table fills the settings and its second table fills the year list. Saving goes through
 * the UpdateObject override, which logs the action, stamps the modifying user and hands the object
 * plus an XML list of the selected years to the provider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Xml.Linq;

using sellaRel.nSchoolInfo;
using quateBex;
using quateBex.nBusObjInterfaces.nOnlineApplication.CreateAccount;
using quateBex.nDalInterfaces;
using clEnum;
using Newtonsoft.Json;

namespace sellaRel.nOnlineApplication.CreateAccount
{
    [KnownType(typeof(SchoolYear))]
    public class CreateAcctSettings : BaseObj, ICreateAcctSettings
    {
        #region Properties

        [DataMember()]
        [DALColumn("enable_create_acct")]
        public bool EnableCreateAcct { get; set; }

        [DataMember()]
        [DALColumn("login_apply_text")]
        public string LoginApplyText { get; set; }

        [DataMember()]
        [DALColumn("create_acct_text")]
        public string CreateAcctText { get; set; }

        [DataMember()]
        [DALColumn("forgot_login_text")]
        public string ForgotLoginText { get; set; }

        [DataMember()]
        [DALSubInfo(typeof(SchoolYear))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public List<SchoolYear> CreateAccountSchoolYears { get; set; }

        #endregion

        #region Load object

        public static CreateAcctSettings CreateAcctSettingsGet(int schoolId, int loggedInUserId)
        {
            CreateAcctSettings obj;
            DataSet ds = ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).CreateAcctSettingsGet();

            // Tables[0] must hold the settings columns and Tables[1] the school-year rows; if the
            // provider returns fewer than two tables, the indexing here or on the next line
            // throws.
            obj = cCBO.FillType<CreateAcctSettings>(ds.CreateDataReader(ds.Tables[0]));
            obj.CreateAccountSchoolYears = cCBO.FillList<SchoolYear>(ds.CreateDataReader(ds.Tables[1]));

            return obj;
        }
        #endregion

        #region Save Object

        /// <summary>
        /// Returns the school id as the key of the saved record; school_id must have a value, or
        /// .Value throws before anything is logged or saved.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "CreateAcctSettings.UpdateObject", cEnum.ActionType.Update);

            // Set before the provider call so the saved settings carry the user who made this
            // change.
            last_modify_user_id = loggedInUserId;
            ((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(school_id.Value)).CreateAcctSettingsSave((ICreateAcctSettings)this, GetSchoolYearXML());

            return school_id.Value;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Only years with SelectedInd true become ITEM elements under a DATA root; for example
        /// three years with one selected yield a DATA element holding one ITEM. A null list returns
        /// null, while an empty list or one with nothing selected returns an empty DATA element.
        /// </summary>
        private string GetSchoolYearXML()
        {
            XElement xml = new XElement("DATA");

            if (CreateAccountSchoolYears != null)
            {
                foreach (SchoolYear year in CreateAccountSchoolYears)
                {
                    if (year.SelectedInd == true)
                    {
                        XElement x = new XElement("ITEM");
                        // The label is formatted with the invariant culture so the stored text
                        // does not depend on the server's locale.
                        x.SetAttributeValue("school_year", year.school_year_label.ToString(System.Globalization.CultureInfo.InvariantCulture));

                        xml.Add(x);
                    }
                }

                return xml.ToString();
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
