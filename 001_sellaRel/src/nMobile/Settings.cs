/*
 * Holds a school's mobile site settings and reads and saves them through the school's database
 * provider. These cover header and footer text, the redirect flag, subdomain, main homepage,
 * navigation style and sign-in display. MobileSettingsGet fills one object from the provider
 * result, and MobileSettingsSave sends this object back for the school in its school_id.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using clEnum;
using System.ServiceModel.Activation;
using System.Web.Hosting;


using clEnum;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nMobile;
using quateBex.nBusObjInterfaces;

using clEnum.cEnum;


using x = sellaRel;

namespace sellaRel.nMobile
{
    [DataContract]
    public class Settings : BaseObj, iSettings
    {

        [DALColumn("header_text")]
        [DataMember]
        public string HeaderText { get; set; }

        [DALColumn("footer_text")]
        [DataMember]
        public string FooterText { get; set; }

        /// <summary>
        /// City has no column mapping, and nothing in this class sets it.
        /// </summary>
        [DataMember]
        public string City { get; set; }

        [DataMember]
        [DALColumn("redirect_ind")]
        public bool RedirectInd { get; set; }

        [DALColumn("subdomain_name")]
        [DataMember]
        public string SubdomainName { get; set; }

        [DALColumn("main_homepage")]
        [DataMember]
        public string MainHomepage { get; set; }

        /// <summary>
        /// An int rather than a bool like RedirectInd, so it holds whatever number the column
        /// stores.
        /// </summary>
        [DataMember]
        [DALColumn("new_mobile_ind")]
        public int NewMobileInd { get; set; }

        [DALColumn("mobile_navigation")]
        [DataMember]
        public MobileNavigationType MobileNavigation { get; set; }


        [DALColumn("display_signin")]
        [DataMember]
        public bool DisplaySignIn { get; set; }


        public static Settings MobileSettingsGet(int SchoolID)
        {
            return FillType<Settings>(DbProviderFactory.GetDbProvider(SchoolID).MobileSettingsGet());
        }

        public void MobileSettingsSave()
        {
            DbProviderFactory.GetDbProvider(school_id.Value).MobileSettingsSave(this);

        }

        /// <summary>
        /// Grid is 0 and List is 1, and the mobile_navigation column value is read as one of these.
        /// </summary>
        public enum MobileNavigationType
        {
            Grid,
            List
        }




    }
}
