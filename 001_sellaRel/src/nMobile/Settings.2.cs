/*
 * Holds a school's mobile site settings, mapped column by column through DALColumn attributes. The
 * static MobileSettingsGet picks the school's provider by an explicit id, reads the settings row
 * and has cCBO.FillType build the object. MobileSettingsSave works on an existing instance
 * instead. It takes the school from the inherited school_id, so that value must be set before
 * saving, and it hands the whole object to the provider.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMobile;
using quateBex.nDalInterfaces;

namespace sellaRel.nMobile
{
    public class Settings : BaseObj, iSettings
    {
        private string _headerText;
        [DALColumn("header_text")]
        public string HeaderText
        {
            get { return _headerText; }
            set { _headerText = value; }
        }
        private string _footerText;
        [DALColumn("footer_text")]
        public string FooterText
        {
            get { return _footerText; }
            set { _footerText = value; }
        }

        private string _city;
        /// <summary>
        /// Unlike the properties around it, City carries no DALColumn attribute.
        /// </summary>
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }
        private bool _redirectInd;
        [DALColumn("redirect_ind")]
        public bool RedirectInd
        {
            get { return _redirectInd; }
            set { _redirectInd = value; }
        }
        private string _subdomainName;
        [DALColumn("subdomain_name")]
        public string SubdomainName
        {
            get { return _subdomainName; }
            set { _subdomainName = value; }
        }
        private string _mainHomepage;
        [DALColumn("main_homepage")]
        public string MainHomepage
        {
            get { return _mainHomepage; }
            set { _mainHomepage = value; }
        }
        /// <summary>
        /// An int, not a bool like the other indicator properties here.
        /// </summary>
        private int _newMobileInd;
        [DALColumn("new_mobile_ind")]
        public int NewMobileInd
        {
            get { return _newMobileInd; }
            set { _newMobileInd = value; }
        }
        /// <summary>
        /// Mapped from the mobile_navigation column onto the enum below.
        /// </summary>
        private Settings.MobileNavigationType _mobileNavigation;
        [DALColumn("mobile_navigation")]
        public Settings.MobileNavigationType MobileNavigation
        {
            get { return _mobileNavigation; }
            set { _mobileNavigation = value; }
        }
        private bool _displaySignIn;
        [DALColumn("display_signin")]
        public bool DisplaySignIn
        {
            get { return _displaySignIn; }
            set { _displaySignIn = value; }
        }

        /// <summary>
        /// The numbers are set explicitly, so a stored 0 means Grid and a stored 1 means List.
        /// Reordering the members does not change what stored values mean.
        /// </summary>
        public enum MobileNavigationType
        {
            Grid = 0,
            List = 1,
        }

        public static Settings MobileSettingsGet(int SchoolID)
        {
            IDbDataProviderForMobile provider = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolID);
            return cCBO.FillType<Settings>(provider.MobileSettingsGet());
        }
        public void MobileSettingsSave()
        {
            // Reads school_id.Value, so an instance with no school set fails here before any
            // provider call.
            IDbDataProviderForMobile provider = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(this.school_id.Value);
            provider.MobileSettingsSave(this);
        }
    }
}
