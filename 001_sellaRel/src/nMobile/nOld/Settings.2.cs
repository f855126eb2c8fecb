/*
 * Extends the mobile Settings with colour and gradient fields for the older mobile layout. It
 * keeps every mapping of the base class and adds three gradient filenames tied to columns. The
 * nine colour properties have no DALColumn attribute. Its own MobileSettingsGet and
 * MobileSettingsSave hide the base methods of the same name, since those are not virtual. Which
 * one runs therefore depends on the static type of the reference: a call through a
 * sellaRel.nMobile.Settings variable runs the base version.
 */
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using quateBex;
using quateBex.nBusObjInterfaces.nMobile.nOld;
using quateBex.nDalInterfaces;

namespace sellaRel.nMobile.nOld
{
    /// <summary>
    /// Here iSettings resolves to the interface in quateBex.nBusObjInterfaces.nMobile.nOld, the
    /// only interface namespace this file imports.
    /// </summary>
    public class Settings : sellaRel.nMobile.Settings, iSettings
    {
        private string _headerBgColor;
        public string HeaderBgColor
        {
            get { return _headerBgColor; }
            set { _headerBgColor = value; }
        }
        private string _headerColor;
        public string HeaderColor
        {
            get { return _headerColor; }
            set { _headerColor = value; }
        }
        private string _channelBgColor;
        public string ChannelBgColor
        {
            get { return _channelBgColor; }
            set { _channelBgColor = value; }
        }
        private string _channelColor;
        public string ChannelColor
        {
            get { return _channelColor; }
            set { _channelColor = value; }
        }
        private string _headlinkColor;
        public string HeadlinkColor
        {
            get { return _headlinkColor; }
            set { _headlinkColor = value; }
        }
        private string _navbarHeaderBg;
        public string NavbarHeaderBg
        {
            get { return _navbarHeaderBg; }
            set { _navbarHeaderBg = value; }
        }
        private string _navbarColor;
        public string NavbarColor
        {
            get { return _navbarColor; }
            set { _navbarColor = value; }
        }
        private string _navbarGotoColor;
        public string NavbarGotoColor
        {
            get { return _navbarGotoColor; }
            set { _navbarGotoColor = value; }
        }
        private string _textColor;
        public string TextColor
        {
            get { return _textColor; }
            set { _textColor = value; }
        }
        private string _headerGradient;
        /// <summary>
        /// This property and the next two are mapped to *_gradient_filename columns, so they hold
        /// file names rather than colour values.
        /// </summary>
        [DALColumn("header_gradient_filename")]
        public string HeaderGradient
        {
            get { return _headerGradient; }
            set { _headerGradient = value; }
        }
        private string _channelGradient;
        [DALColumn("channel_gradient_filename")]
        public string ChannelGradient
        {
            get { return _channelGradient; }
            set { _channelGradient = value; }
        }
        private string _navbarGradient;
        [DALColumn("navbar_gradient_filename")]
        public string NavbarGradient
        {
            get { return _navbarGradient; }
            set { _navbarGradient = value; }
        }

        /// <summary>
        /// Same signature as the base static method. Here FillType&lt;Settings&gt; builds this
        /// derived type, so the gradient columns are filled as well.
        /// </summary>
        public static Settings MobileSettingsGet(int SchoolID)
        {
            IDbDataProviderForMobile provider = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolID);
            return cCBO.FillType<Settings>(provider.MobileSettingsGet());
        }
        public void MobileSettingsSave()
        {
            IDbDataProviderForMobile provider = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(this.school_id.Value);
            // The cast gives the argument the static type of the nOld iSettings interface. That
            // type, not the base class's, decides which MobileSettingsSave the provider call binds
            // to.
            provider.MobileSettingsSave((iSettings)this);
        }

    }
}
