/*
 * Reads and writes FAQ categories and FAQ items through stored procedures, always scoped to
 * SchoolId. Category detail, save and delete all send the same fixed content id of 7. Items are
 * fetched per category for display or for management, and saved with an XML list of the categories
 * they belong to. They are deleted within one category under an option code and reordered through
 * an XML sort list. Save methods return the key the procedure writes to @return_id, and read
 * methods return an open reader the caller must close.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;

using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProviderForFaq
    {
        public IDataReader FaqItemsViewPC(int categoryId, int? faqId, bool? onlyShowPublic, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vFaq"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, categoryId);
                
                // A null faqId leaves @list_id out, so the procedure uses its default; a value
                // sends that one id.
                if( faqId.HasValue ) _db.AddInParameter(dbCommand, "@list_id", DbType.Int32, faqId.Value);
                // The public-only flag is sent only when it has a value, so an explicit false
                // differs from null.
                if (onlyShowPublic.HasValue) _db.AddInParameter(dbCommand, "@onlyShowPublic", DbType.Boolean, onlyShowPublic.Value);
                // The viewer is added only for a positive id, so 0 and negative ids both leave
                // @viewer_id out.
                if (loggedInUserId > 0) _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// Uses the same optional-parameter scheme as FormContentCategoryList, run against the FAQ
        /// list procedure: null or empty search and null paging values are left out.
        /// </summary>
        public IDataReader FaqCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pm_get_faqs"))
            {

                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                if (!String.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(dbCommand, "@cat_name", DbType.String, search);
                }
                if (rowsPerPage != null)
                {
                    _db.AddInParameter(dbCommand, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber != null)
                {
                    _db.AddInParameter(dbCommand, "@page_number", DbType.Int32, pageNumber.Value);
                }
                return _db.ExecuteReader(dbCommand);
            }
        }
        public IDataReader FaqCategoryDetail(int loggedInUserId, int categoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_faq_group_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                // The content id 7 matches the value that FaqCategorySave and FaqCategoryDelete
                // send.
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, 7);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, categoryId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        
        public int FaqCategorySave(int loggedInUserId, int categoryId, IFaqCategory category)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_faq_group_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, categoryId);
                // The category name from group_name is sent as the description, and the preview
                // URL below is always null.
                _db.AddInParameter(dbCommand, "@description", DbType.String, category.group_name);
                _db.AddInParameter(dbCommand, "@used_in", DbType.Int32, category.UsedIn);
                _db.AddInParameter(dbCommand, "@preview_url", DbType.String, null);
                _db.AddInParameter(dbCommand, "@public_group_ind", DbType.Boolean, category.PublicGroupInd);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                
                _db.AddInParameter(dbCommand, "@is_public", DbType.Int16, category.IsPublic);
                _db.AddInParameter(dbCommand, "@security_roles_xml", DbType.String, category.SecurityRolesXml);
                // The same fixed content id 7 as the detail and delete calls.
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, 7);
                // The procedure writes the saved category's id here; it is read after
                // ExecuteNonQuery, and a null value would make Convert.ToInt32 throw.
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);

                // Return the value of category id, returned from the call
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        public void FaqCategoryDelete(int loggedInUserId, int categoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_faq_group_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, categoryId);
                // The FAQ XML is always null on delete, so only the group, content id and user are
                // given to the procedure.
                _db.AddInParameter(dbCommand, "@faq_xml", DbType.String, null);
                _db.AddInParameter(dbCommand, "@content_id", DbType.Int32, 7);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Reads one category's FAQ items for management, with a caller-chosen date filter; the
        /// sort style is always 0.
        /// </summary>
        public IDataReader FaqManageGet(int groupId, int dateFilter)
        {
            using(DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_faq_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(dbCommand, "@date_filter", DbType.Int32, dateFilter);
                _db.AddInParameter(dbCommand, "@sort_style", DbType.Int32, 0);

                return _db.ExecuteReader(dbCommand);
            }
        }

        
        public int FaqItemSave(int loggedInUserId, IFaq faqItem, string groupXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_faq_new_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                // The item's own Id is sent as-is, and the id the procedure reports in @return_id
                // becomes the method's result.
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, faqItem.Id);
                _db.AddInParameter(dbCommand, "@select_groups_xml", DbType.String, groupXml);
                _db.AddInParameter(dbCommand, "@Q", DbType.String, faqItem.Question);
                _db.AddInParameter(dbCommand, "@A", DbType.String, faqItem.Answer);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(dbCommand, "@return_id", DbType.Int32, 4);
                _db.ExecuteNonQuery(dbCommand);
                // Return the value of faq_id, returned from the call
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@return_id"));
            }
        }

        /// <summary>
        /// Removes an item within one category; option is passed through unchanged for the
        /// procedure to act on.
        /// </summary>
        public void FaqItemDelete( int loggedInUserId, int id, int groupId, int option)
        { 
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_faq_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, id);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(dbCommand, "@option", DbType.Int32, option);
                // The editing user goes under @edit_user_id here, not @last_modify_user_id as in
                // the other FAQ calls.
                _db.AddInParameter(dbCommand, "@edit_user_id", DbType.Int32, loggedInUserId);
                
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Stores a new item order for a category from faqXml, which is passed unchanged, so its
        /// order and contents must already be the ones to save.
        /// </summary>
        public void SaveFaqSortOrder(int loggedInUserId, int groupId, string faqXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_faq_sort_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(dbCommand, "@faq_xml", DbType.String, faqXml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
    }
}
