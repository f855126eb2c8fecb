/*
 * Extends the current mobile Settings with legacy colour and gradient fields, and loads and saves
 * them through the school's database provider using the old iSettings interface. The colour
 * properties have no column mapping, while the three gradient file names map to their own columns.
 */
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
using quateBex.nBusObjInterfaces.nMobile.nOld;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMobile;

using clEnum.cEnum;


using x = sellaRel;

namespace sellaRel.nMobile.nOld
{
    [DataContract]
    public class Settings : sellaRel.nMobile.Settings, quateBex.nBusObjInterfaces.nMobile.nOld.iSettings
    {

        [DataMember]
        public string HeaderBgColor { get; set; }

        [DataMember]
        public string HeaderColor { get; set; }

        [DataMember]
        public string ChannelBgColor { get; set; }

        [DataMember]
        public string ChannelColor { get; set; }

        [DataMember]
        public string HeadlinkColor { get; set; }

        [DataMember]
        public string NavbarHeaderBg { get; set; }


        [DataMember]
        public string NavbarColor { get; set; }

        [DataMember]
        public string NavbarGotoColor { get; set; }

        [DataMember]
        public string TextColor { get; set; }

        [DALColumn("header_gradient_filename")]
        [DataMember]
        public string HeaderGradient { get; set; }

        [DALColumn("channel_gradient_filename")]
        [DataMember]
        public string ChannelGradient { get; set; }

        [DALColumn("navbar_gradient_filename")]
        [DataMember]
        public string NavbarGradient { get; set; }

       

        /// <summary>
        /// Hides the base class's static MobileSettingsGet, so a call through this type returns the
        /// legacy Settings with both base and legacy fields filled from one provider result.
        /// </summary>
        public static Settings MobileSettingsGet(int SchoolID)
        {
            return FillType<Settings>(DbProviderFactory.GetDbProvider(SchoolID).MobileSettingsGet());
        }

        public void MobileSettingsSave()
        {
            // The cast selects the provider's MobileSettingsSave overload for the old iSettings,
            // because this object also implements the newer iSettings through its base.
            DbProviderFactory.GetDbProvider(school_id.Value).MobileSettingsSave((quateBex.nBusObjInterfaces.nMobile.nOld.iSettings)this);

        }



    }
}
