/*
 * Legacy mobile menu entry with wrappers over the school's database provider. These cover lists of
 * entries, menu types and content per type, a single entry by id, save, delete and a sort-order
 * check. One class carries the menu, type and content fields, so each query fills only the
 * properties whose columns it returns.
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






//custom
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nMobile.nOld;
using quateBex.nBusObjInterfaces;
using clEnum.cEnum;

using x = sellaRel;

namespace sellaRel.nMobile.nOld
{
    [DataContract]
    public class MenuItem : BaseObj, iMenuItem
    {

        [DALColumn("menu_id")]
        [DataMember]
        public int MenuId { get; set; }


        /// <summary>
        /// Sortorder and DirOptions have no column mapping, so only code sets them.
        /// </summary>
        [DataMember]
        public int Sortorder { get; set; }

        [DataMember]
        [DALColumn("menu_description")]
        public string MenuDescription { get; set; }

        [DALColumn("menu_type_id")]
        [DataMember]
        public int MenuTypeId { get; set; }

        [DataMember]
        [DALColumn("type_description")]
        public string TypeDescription { get; set; }

        [DALColumn("content_id")]
        [DataMember]
        public int ContentId { get; set; }

        /// <summary>
        /// Two column names map here, so a result that calls the key pk and one that calls it
        /// content_pk both fill ContentPk; ContentDescription below works the same way with
        /// content_category and description.
        /// </summary>
        [DALColumn("pk")]
        [DALColumn("content_pk")]
        [DataMember]
        public int ContentPk { get; set; }

        [DALColumn("content_category")]
        [DALColumn("description")]
        [DataMember]
        public string ContentDescription { get; set; }

        [DataMember]
        [DALColumn("text_description")]
        public string TextDescription { get; set; }


        [DataMember]
        public string DirOptions { get; set; }

        [DataMember]
        [DALColumn("prefix_enabled")]
        public bool PrefixEnabled { get; set; }

        [DataMember]
        [DALColumn("suffix_enabled")]
        public bool SuffixEnabled { get; set; }

        [DataMember]
        [DALColumn("firstname_enabled")]
        public bool FirstnameEnabled { get; set; }

        [DALColumn("lastname_enabled")]
        [DataMember]
        public bool LastnameEnabled { get; set; }

        [DataMember]
        [DALColumn("nickname_enabled")]
        public bool NicknameEnabled { get; set; }

        [DALColumn("job_title_enabled")]
        [DataMember]
        public bool JobTitleEnabled { get; set; }

        [DataMember]
        [DALColumn("bus_phone_enabled")]
        public bool BusPhoneEnabled { get; set; }

        [DALColumn("email_enabled")]
        [DataMember]
        public bool EmailEnabled { get; set; }

        
        public static List<MenuItem> MobileMenuGet(int SchoolID)
        {       
            return FillList<MenuItem>(DbProviderFactory.GetDbProvider(SchoolID).MobileMenuOldGet());

        }

        public static List<MenuItem> MobileMenuTypeGet(int SchoolID)
        {
            return FillList<MenuItem>(DbProviderFactory.GetDbProvider(SchoolID).MobileMenuTypeGet());

        }

        /// <summary>
        /// Returns content rows for the given menu type only.
        /// </summary>
        public static List<MenuItem> MobileMenuContentGet(int SchoolID, int MenuTypeId)
        {
            return FillList<MenuItem>(DbProviderFactory.GetDbProvider(SchoolID).MobileMenuContentGet(MenuTypeId) );

        }




        /// <summary>
        /// Uses FillType, so it returns a single MenuItem rather than a list.
        /// </summary>
        public static MenuItem MobileMenuItemGet(int SchoolID, int MenuId)
        {
            return FillType<MenuItem>(DbProviderFactory.GetDbProvider(SchoolID).MobileMenuItemGet(MenuId));

        }

        /// <summary>
        /// Save and delete both pick the provider from this object's school_id, so it must be set
        /// first.
        /// </summary>
        public void MobileMenuItemSave()
        {
         
            DbProviderFactory.GetDbProvider(school_id.Value).MobileMenuItemSave(this);
            
        }

        /// <summary>
        /// Negates the provider's answer, so true here means the provider reported false for that
        /// menu id and sort order.
        /// </summary>
        public static bool MobileMenuSortCheck(int SchoolID, int MenuId, int SortOrder)
        {
            return !DbProviderFactory.GetDbProvider(SchoolID).MobileMenuSortCheck(MenuId, SortOrder);

        }

        public void MobileMenuItemDelete()
        {
            DbProviderFactory.GetDbProvider(school_id.Value).MobileMenuItemDelete(this);
        }

    }
}
