/*
 * Describes one entry of the older mobile menu, along with the lookup rows used to build such
 * entries. The static methods take a school id to choose that school's IDbDataProviderForMobile.
 * They turn its results into MenuItem objects through cCBO, one provider call each, for the menu,
 * the menu types, the content for one type and a single item. The instance methods save or delete
 * the current item, using the inherited school_id, which must already be set. Because several
 * different queries fill this one class, a given list may use only some of its properties.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using quateBex;
using quateBex.nBusObjInterfaces.nMobile.nOld;
using quateBex.nDalInterfaces;

namespace sellaRel.nMobile.nOld
{
    public class MenuItem : BaseObj, iMenuItem
    {
        private int _menuId;
        [DALColumn("menu_id")]
        public int MenuId
        {
            get { return _menuId; }
            set { _menuId = value; }
        }
        /// <summary>
        /// Has no DALColumn attribute, unlike MenuId and the other mapped columns.
        /// </summary>
        private int _sortorder;
        public int Sortorder
        {
            get { return _sortorder; }
            set { _sortorder = value; }
        }
        private string _menuDescription;
        [DALColumn("menu_description")]
        public string MenuDescription
        {
            get { return _menuDescription; }
            set { _menuDescription = value; }
        }
        private int _menuTypeId;
        [DALColumn("menu_type_id")]
        public int MenuTypeId
        {
            get { return _menuTypeId; }
            set { _menuTypeId = value; }
        }
        private string _typeDescription;
        [DALColumn("type_description")]
        public string TypeDescription
        {
            get { return _typeDescription; }
            set { _typeDescription = value; }
        }
        private int _contentId;
        [DALColumn("content_id")]
        public int ContentId
        {
            get { return _contentId; }
            set { _contentId = value; }
        }
        /// <summary>
        /// Tagged with two column names, so the mapping can fill this property from result sets
        /// that use either content_pk or pk.
        /// </summary>
        private int _contentPk;
        [DALColumn("content_pk")]
        [DALColumn("pk")]
        public int ContentPk
        {
            get { return _contentPk; }
            set { _contentPk = value; }
        }
        private string _contentDescription;
        /// <summary>
        /// Likewise tagged twice, for a content_category column or a description column.
        /// </summary>
        [DALColumn("content_category")]
        [DALColumn("description")]
        public string ContentDescription
        {
            get { return _contentDescription; }
            set { _contentDescription = value; }
        }
        private string _textDescription;
        [DALColumn("text_description")]
        public string TextDescription
        {
            get { return _textDescription; }
            set { _textDescription = value; }
        }
        private string _dirOptions;
        /// <summary>
        /// Carries no DALColumn attribute.
        /// </summary>
        public string DirOptions
        {
            get { return _dirOptions; }
            set { _dirOptions = value; }
        }
        /// <summary>
        /// This flag and the seven that follow are separate bool columns. Each one is true or false
        /// for one name or contact field (prefix, suffix, first, last and nick name, job title,
        /// business phone, email) on this item.
        /// </summary>
        private bool _prefixEnabled;
        [DALColumn("prefix_enabled")]
        public bool PrefixEnabled
        {
            get { return _prefixEnabled; }
            set { _prefixEnabled = value; }
        }
        private bool _suffixEnabled;
        [DALColumn("suffix_enabled")]
        public bool SuffixEnabled
        {
            get { return _suffixEnabled; }
            set { _suffixEnabled = value; }
        }

        private bool _firstnameEnabled;
        [DALColumn("firstname_enabled")]
        public bool FirstnameEnabled
        {
            get { return _firstnameEnabled; }
            set { _firstnameEnabled = value; }
        }
        private bool _lastnameEnabled;
        [DALColumn("lastname_enabled")]
        public bool LastnameEnabled
        {
            get { return _lastnameEnabled; }
            set { _lastnameEnabled = value; }
        }

        private bool _nicknameEnabled;
        [DALColumn("nickname_enabled")]
        public bool NicknameEnabled
        {
            get { return _nicknameEnabled; }
            set { _nicknameEnabled = value; }
        }

        private bool _jobTitleEnabled;
        [DALColumn("job_title_enabled")]
        public bool JobTitleEnabled
        {
            get { return _jobTitleEnabled; }
            set { _jobTitleEnabled = value; }
        }

        private bool _busPhoneEnabled;
        [DALColumn("bus_phone_enabled")]
        public bool BusPhoneEnabled
        {
            get { return _busPhoneEnabled; }
            set { _busPhoneEnabled = value; }
        }

        private bool _emailEnabled;
        [DALColumn("email_enabled")]
        public bool EmailEnabled
        {
            get { return _emailEnabled; }
            set { _emailEnabled = value; }
        }

        /// <summary>
        /// Reads the whole menu for the school, through the provider's MobileMenuOldGet call.
        /// </summary>
        public static List<MenuItem> MobileMenuGet(int SchoolID)
        {
            IDbDataProviderForMobile provider = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolID);
            return cCBO.FillList<MenuItem>(provider.MobileMenuOldGet());
        }
        /// <summary>
        /// Returns the menu types as MenuItem rows, so mainly the type columns such as MenuTypeId
        /// and TypeDescription are expected to be filled.
        /// </summary>
        public static List<MenuItem> MobileMenuTypeGet(int SchoolID)
        {
            IDbDataProviderForMobile provider = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolID);
            return cCBO.FillList<MenuItem>(provider.MobileMenuTypeGet());
        }
        /// <summary>
        /// Lists the content choices for one menu type. MenuTypeId is passed to the provider
        /// unchanged.
        /// </summary>
        public static List<MenuItem> MobileMenuContentGet(int SchoolID, int MenuTypeId)
        {
            IDbDataProviderForMobile provider = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolID);
            return cCBO.FillList<MenuItem>(provider.MobileMenuContentGet(MenuTypeId));
        }
        /// <summary>
        /// Reads one item by its MenuId through FillType, rather than a list.
        /// </summary>
        public static MenuItem MobileMenuItemGet(int SchoolID, int MenuId)
        {
            IDbDataProviderForMobile provider = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolID);
            return cCBO.FillType<MenuItem>(provider.MobileMenuItemGet(MenuId));
        }
        public void MobileMenuItemSave()
        {
            // Reads school_id.Value, so the inherited school id must be set before saving.
            IDbDataProviderForMobile provider = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(this.school_id.Value);
            provider.MobileMenuItemSave(this);
        }
        /// <summary>
        /// Returns the opposite of the provider's answer. For example, if the provider reports true
        /// for MenuId 5 and SortOrder 3, this method returns false.
        /// </summary>
        public static bool MobileMenuSortCheck(int SchoolID, int MenuId, int SortOrder)
        {
            IDbDataProviderForMobile provider = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(SchoolID);
            return !provider.MobileMenuSortCheck(MenuId, SortOrder);
        }
        public void MobileMenuItemDelete()
        {
            // As with saving, school_id must be set, and the whole item is passed to the provider.
            IDbDataProviderForMobile provider = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(this.school_id.Value);
            provider.MobileMenuItemDelete(this);
        }
    }
}
