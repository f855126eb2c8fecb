/*
 * Exposes the school store and vendor-integration stored procedures as methods of the partial
 * cSqlDataProvider; each method builds a single command from _db, binds named parameters and
 * executes it once. Most methods bind this.SchoolId first and so work on the school held by the
 * provider instance, while the match-status, object and action lookups omit the school. Changes go
 * through ExecuteNonQuery, StoreOrderSave reads a scalar, and reads hand back a loaded DataSet or
 * an open IDataReader the caller must close. The integration methods are keyed by vendor,
 * integration type and object type, tying the unmatched, matched and cache procedures together.
 */
using System;
using System.Data.Common;
using System.Data;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider
    {

        #region Store Administration Procedures
        /// <summary>
        /// Removes one color from a catalog item; the ids and the modifying user are bound exactly
        /// as received, so a zero or negative id goes to the database as is.
        /// </summary>
        public void StoreCatalogItemColorDelete(int product_id, int color_id, int last_modify_user_id)
        {
            // Because GetStoredProcCommand creates a stored procedure call, the parameters below
            // are matched by name and their order is not significant; the using block disposes the
            // command when the method leaves it.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_color_delete"))
            {
                // SchoolId is read from the provider instance, not supplied by the caller, so this
                // call always targets the instance's own school.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);               
                _db.AddInParameter(cmd, "@product_id", DbType.Int32, product_id);               
                _db.AddInParameter(cmd, "@color_id", DbType.Int32, color_id);               
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);              
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Deletes a catalog item by product id only; no modifying user is sent, in contrast to the
        /// color and group deletes.
        /// </summary>
        public void StoreCatalogItemDelete(int product_id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@product_id", DbType.Int32, product_id);

                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads departments for an offering type and academic_ind; only level_num is passed
        /// through cNull.GetNull, the other two are bound as plain integers.
        /// </summary>
        public IDataReader StoreProductAssocDepartmentGet(int offering_type, int academic_ind, int level_num)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_departments"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offering_type);
                _db.AddInParameter(cmd, "@academic_ind", DbType.Int32, academic_ind);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, cNull.GetNull(level_num));

                // The returned reader is still open after the command is disposed; the caller has
                // to close or dispose it so the connection Enterprise Library opened is released.
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Fetches a product's group rows; department, grade and offering ids are wrapped in
        /// cNull.GetNull, while product_id, offering_type and level_num are bound unwrapped, unlike
        /// StoreProductAssocDepartmentGet, which wraps level_num.
        /// </summary>
        public IDataReader StoreProductGroupGet(int product_id, int offering_type, int level_num, int department_id, int grade_id, int offering_id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_group_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@product_id", DbType.Int32, product_id);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offering_type);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, level_num);
                _db.AddInParameter(cmd, "@department_id", DbType.Int32, cNull.GetNull(department_id));
                _db.AddInParameter(cmd, "@grade_id", DbType.Int32, cNull.GetNull(grade_id));
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, cNull.GetNull(offering_id));
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Saves group definitions and memberships for a product from two XML strings in a single
        /// call, so the procedure receives both sets at once; offering_id and both strings go
        /// through cNull.GetNull.
        /// </summary>
        public void StoreProductGroupSave(int product_id, int offering_id, string group_xml, string member_xml, int last_modify_user_id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_group_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@product_id", DbType.Int32, product_id);
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, cNull.GetNull(offering_id));
                // As a DbType.Xml parameter the text is sent XML-typed, so any non-null string
                // must be well-formed XML or the server rejects the call.
                _db.AddInParameter(cmd, "@group_xml", DbType.Xml, cNull.GetNull(group_xml));
                _db.AddInParameter(cmd, "@member_xml", DbType.Xml, cNull.GetNull(member_xml));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns a DataSet, meaning all result sets are loaded into memory and the connection is
        /// freed before the method returns; the caller has nothing to close, in contrast to the
        /// reader-returning methods.
        /// </summary>
        public DataSet StoreProductGroupView(int product_id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_group_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@product_id", DbType.Int32, product_id);

                return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Deletes a group from a product; the faculty user tied to the group and the user making
        /// the change arrive as two independent parameters.
        /// </summary>
        public void StoreProductGroupDelete(int product_id, int group_id, int faculty_user_id, int last_modify_user_id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_group_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@product_id", DbType.Int32, product_id);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, group_id);
                _db.AddInParameter(cmd, "@faculty_user_id", DbType.Int32, faculty_user_id);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion Store Administration Procedures

        #region Store Parent Pages
        /// <summary>
        /// Adds cart content under a cart_guid; cart_xml is bound as DbType.String here, while
        /// StoreCartUpdate binds the same kind of value as DbType.Xml, so this procedure gets it as
        /// plain text.
        /// </summary>
        public void StoreCartAdd(string cart_guid, string cart_xml)
        {
            

            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_cart_add"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@cart_guid", DbType.String, cart_guid);
                _db.AddInParameter(cmd, "@cart_xml", DbType.String, cart_xml);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads a cart by guid; this is the only cart call that wraps cart_guid in cNull.GetNull,
        /// the others bind it raw.
        /// </summary>
        public IDataReader StoreCartView(string cart_guid)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_cart_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@cart_guid", DbType.String, cNull.GetNull(cart_guid));
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Removes a single cart entry, located by both the cart_guid and the numeric cart_id.
        /// </summary>
        public void StoreCartRemove(string cart_guid, int cart_id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_cart_remove"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@cart_guid", DbType.String, cart_guid);
                _db.AddInParameter(cmd, "@cart_id", DbType.Int32, cart_id);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Replaces a cart's content; since cart_xml is XML-typed in this call, it has to be
        /// well-formed.
        /// </summary>
        public void StoreCartUpdate(string cart_guid, string cart_xml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_cart_update"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@cart_guid", DbType.String, cart_guid);
                _db.AddInParameter(cmd, "@cart_xml", DbType.Xml, cart_xml);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Turns a cart into an order and returns the first column of the first row produced by the
        /// procedure.
        /// </summary>
        public int StoreOrderSave(string cart_guid, string orderinfo_xml, string iteminfo_xml, bool multi_order, int category_id)
        {            
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_order_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@cart_guid", DbType.String, cart_guid);
                _db.AddInParameter(cmd, "@orderinfo_xml", DbType.Xml, orderinfo_xml);
                _db.AddInParameter(cmd, "@iteminfo_xml", DbType.Xml, iteminfo_xml);
                _db.AddInParameter(cmd, "@multi_order", DbType.Boolean, multi_order);
                // category_id goes through cNull.GetNull, whereas multi_order is bound as a plain
                // boolean.
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, cNull.GetNull(category_id));
                
              
                // If the procedure yields no rows, ExecuteScalar returns null and Convert.ToInt32
                // gives 0; a DBNull in that column throws InvalidCastException instead; a returned
                // decimal 42 or string "42" both become 42.
                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// Loads order user details into a DataSet, with the user and the user acted on behalf of
        /// sent as two separate parameters.
        /// </summary>
        public DataSet StoreOrderUserInfoView(int userId, int userOnBehalf)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_order_user_info_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(cmd, "@user_id_on_behalf", DbType.Int32, userOnBehalf);
                
                return _db.ExecuteDataSet(cmd);
            }
        }

         /// <summary>
         /// Reads the items of one order, identified by application_id and order_number, with both
         /// flags bound directly as booleans.
         /// </summary>
         public IDataReader StoreOrderItemsView(
              int  application_id
             , int  order_number
             , bool is_failure
             , bool is_submitted)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_order_items_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@application_id", DbType.Int32,application_id);
                _db.AddInParameter(cmd, "@order_number", DbType.Int32, order_number);
                _db.AddInParameter(cmd, "@is_failure", DbType.Boolean, is_failure);
                _db.AddInParameter(cmd, "@is_submitted", DbType.Boolean, is_submitted);
                
                return _db.ExecuteReader(cmd);
            }
        }
        #endregion Store Parent Pages

        #region Store Loading Pages

        /// <summary>
        /// Reads the order roles of the current school and needs no other input.
        /// </summary>
        public IDataReader StoreOrderRoleGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_order_role_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }
        /// <summary>
        /// Lists orders filtered by application, status and failure flag; reservation, order type
        /// and the two dates are wrapped in cNull.GetNull, while application_id and status_id are
        /// always bound unchanged.
        /// </summary>
        public IDataReader StoreOrderView(int application_id, int status_id, bool show_failed, int reservation_id ,short order_type, DateTime from_date, DateTime to_date)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_order_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@application_id", DbType.Int32, application_id);
                _db.AddInParameter(cmd, "@status_id", DbType.Int32, status_id);
                _db.AddInParameter(cmd, "@show_failed", DbType.Boolean, show_failed);
                _db.AddInParameter(cmd, "@reservation_id", DbType.Int32, cNull.GetNull(reservation_id));
                // order_type goes through the two-argument cNull.GetNull overload, with
                // System.DBNull.Value as the second argument, unlike the one-argument calls beside
                // it.
                _db.AddInParameter(cmd, "@order_type", DbType.Int16, cNull.GetNull(order_type, System.DBNull.Value));
                _db.AddInParameter(cmd, "@from_date", DbType.DateTime, cNull.GetNull(from_date));
                _db.AddInParameter(cmd, "@to_date", DbType.DateTime, cNull.GetNull(to_date));
                                
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads header information for a single order, sending viewerId together with the order
        /// keys.
        /// </summary>
        public IDataReader StoreOrderInfoView(int applicationId, int orderNumber, bool isFailure, int viewerId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_order_info_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@application_id", DbType.Int32, applicationId);
                _db.AddInParameter(cmd, "@order_number", DbType.Int32, orderNumber);
                _db.AddInParameter(cmd, "@is_failure", DbType.Boolean, isFailure);
                _db.AddInParameter(cmd, "@viewer_id", DbType.Int32, viewerId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Updates an order's status and details; although the signature places cardnum before
        /// orderinfo_xml, parameters bind by name, so the AddInParameter order below does not have
        /// to follow the signature.
        /// </summary>
        public void StoreOrderUpdate(
            int order_num,int status_id, string cardnum, string orderinfo_xml,int modified_user, string iteminfo_xml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_order_update"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@order_number", DbType.Int32, order_num);
                _db.AddInParameter(cmd, "@status_id", DbType.Int32, status_id);
                // The two XML strings and the card number are wrapped in cNull.GetNull, while the
                // status and the modifying user are bound as given.
                _db.AddInParameter(cmd, "@orderinfo_xml", DbType.Xml, cNull.GetNull(orderinfo_xml));
                _db.AddInParameter(cmd, "@cardnumber", DbType.String, cNull.GetNull(cardnum));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, modified_user);
                _db.AddInParameter(cmd, "@iteminfo_xml", DbType.Xml, cNull.GetNull(iteminfo_xml));
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads store settings for a single storeType of the current school.
        /// </summary>
        public IDataReader StoreSettingGet(int storeType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_settings"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@store_type", DbType.Int32, storeType);
                                
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Deletes the order keyed by application, order number and failure flag, the same trio
        /// that StoreOrderItemsView and StoreOrderInfoView take.
        /// </summary>
        public void StoreOrderDelete(int application_id, int order_num, bool is_failure)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_order_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@application_id", DbType.Int32, application_id);
                _db.AddInParameter(cmd, "@order_number", DbType.Int32, order_num);
                _db.AddInParameter(cmd, "@is_failure", DbType.Boolean, is_failure);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion Store Loading Pages

        
        /// <summary>
        /// Reads a vendor's school parameters; the vendor is a plain int here, not the IntgVendor
        /// enum the other integration methods use.
        /// </summary>
        public IDataReader VendorParametersGet(int pVendorId, clEnum.cEnum.IntgIntegrationType pIntType, clEnum.cEnum.IntgParam paramId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_vendor_params_school_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, pVendorId);
                // pIntType is bound as the enum value itself with DbType.Int32, whereas paramId on
                // the next line is converted with Convert.ToInt32 and then passed through
                // cNull.GetNull.
                _db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, pIntType);
                _db.AddInParameter(cmd, "@param_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(paramId)));
                return _db.ExecuteReader(cmd);
            }
        }

        public IDataReader VendorRolesUserGet(int VendorID, clEnum.cEnum.IntgIntegrationType IntegrationType, int UserID)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_user_vendor_roles_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, VendorID);
                _db.AddInParameter(cmd, "@integration_type", DbType.Int32, IntegrationType);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, UserID);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads match statuses for a vendor and integration type; no SchoolId is sent, so this
        /// call does not restrict the result to a school.
        /// </summary>
        public IDataReader IntgVendorMatchStatusGet(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_vendor_match_status_get"))
            {
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, intgType);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads the object kinds set up for a vendor and integration type, again with no school
        /// parameter.
        /// </summary>
        public IDataReader IntgVendorObjectGet(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_vendor_object_get"))
            {
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, intgType);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads actions for one vendor, integration type, object type and match status; objectType
        /// and matchStatus are explicitly turned into integers before binding.
        /// </summary>
        public IDataReader IntgVendorActionGet(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, clEnum.cEnum.IntgMatchStatus matchStatus)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_vendor_action_get"))
            {
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(cmd, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                _db.AddInParameter(cmd, "@match_status_id", DbType.Int32, Convert.ToInt32(matchStatus));

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads filter fields for a vendor, integration type and object type within the current
        /// school.
        /// </summary>
        public IDataReader IntgFilterFieldsGet(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_filter_fields_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(cmd, "@object_id", DbType.Int32, Convert.ToInt32(objectType));

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Searches vendor-side records lacking a match, sending xmlSearch as an XML-typed
        /// parameter without cNull.GetNull.
        /// </summary>
        public IDataReader IntgObjDataVendorUnmatched(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string xmlSearch)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_obj_data_vendor_unmatched"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(cmd, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                _db.AddInParameter(cmd, "@search_param", DbType.Xml, xmlSearch);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Uses the very same arguments as IntgObjDataVendorUnmatched but calls the wh_unmatched
        /// procedure, so one set of values can drive both searches.
        /// </summary>
        public IDataReader IntgObjDataWhUnmatched(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string xmlSearch)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_obj_data_wh_unmatched"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(cmd, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                _db.AddInParameter(cmd, "@search_param", DbType.Xml, xmlSearch);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Searches matched records through one of two procedures picked by hasCacheData; since
        /// both get the same five parameters, both must accept that parameter list.
        /// </summary>
        public IDataReader IntgObjDataMatched(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string xmlSearch, bool hasCacheData)
        {
            string storedProc = string.Empty;

            // Example: with hasCacheData true the call runs dbo.intg_obj_data_matched, with false
            // dbo.intg_obj_data_matched_no_cache; both branches set storedProc before the command
            // is created.
            if (hasCacheData)
            {
                storedProc = "dbo.intg_obj_data_matched";
            }
            else
            {
                storedProc = "dbo.intg_obj_data_matched_no_cache";
            }
            using (DbCommand cmd = _db.GetStoredProcCommand(storedProc))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(cmd, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                _db.AddInParameter(cmd, "@search_param", DbType.Xml, xmlSearch);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Inserts records into the integration cache from insertXml, with loggedInUser as the
        /// modifier; because it uses ExecuteReader, rows returned by the procedure reach the
        /// caller, who must close the reader.
        /// </summary>
        public IDataReader IntgDataCacheInsert(int loggedInUser, clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string insertXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_data_cache_insert"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(cmd, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                // insertXml is bound as DbType.String, not DbType.Xml, so the procedure receives
                // text rather than an XML-typed value.
                _db.AddInParameter(cmd, "@insert_xml", DbType.String, insertXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads cached records for external ids passed together as one XML string in
        /// externalIdsXml, bound as DbType.String.
        /// </summary>
        public IDataReader IntgDataCacheGet(int loggedInUser, clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string externalIdsXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_data_cache_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(cmd, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                _db.AddInParameter(cmd, "@external_id_xml", DbType.String, externalIdsXml);

                return _db.ExecuteReader(cmd);
            }
        }


        /// <summary>
        /// Store Order Save
        /// </summary>
        public int StoreOrderSave(string cart_guid, string orderinfo_xml, string iteminfo_xml, bool multi_order, int category_id, int is_complete)
        {
            // Saves an order built from the cart named by cart_guid plus order and item XML, and
            // returns the first column of the first row the procedure produces, or 0 when there is
            // no row.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_order_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@cart_guid", DbType.String, cart_guid);
                _db.AddInParameter(_cmd, "@orderinfo_xml", DbType.Xml, orderinfo_xml);
                _db.AddInParameter(_cmd, "@iteminfo_xml", DbType.Xml, iteminfo_xml);
                _db.AddInParameter(_cmd, "@multi_order", DbType.Boolean, multi_order);
                // Only category_id goes through cNull.GetNull; is_complete is an int rather than a
                // bool and is passed through unchanged.
                _db.AddInParameter(_cmd, "@category_id", DbType.Int32, cNull.GetNull(category_id));
                _db.AddInParameter(_cmd, "@is_complete", DbType.Int32, is_complete);

                return Convert.ToInt32(_db.ExecuteScalar(_cmd));
            }
        }

        // Reads the current school's parameters for one vendor and integration type, narrowed by a
        // single parameter id and by the hidden flag.
        public IDataReader VendorParametersGet(int pVendorId, cEnum.IntgIntegrationType pIntType, cEnum.IntgParam paramId, bool hiddenInd)
        {
            const string STOREPROC = "dbo.intg_vendor_params_school_get";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, pVendorId);
                // The integration type enum is passed as the parameter value directly, while
                // paramId below is first converted with Convert.ToInt32; both parameters are
                // declared Int32.
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, pIntType);
                // Converting first means cNull.GetNull receives an int, so the enum is handled by
                // the same rule as any other integer id.
                _db.AddInParameter(dbCommand, "@param_id", DbType.Int32, cNull.GetNull(Convert.ToInt32(paramId)));
                // hiddenInd is always sent as a definite true or false, never mapped to null.
                _db.AddInParameter(dbCommand, "@hidden_ind", DbType.Boolean, hiddenInd);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Writes the full vendor configuration for the current school in one call: enabled flag,
        // parameter, resource, role, authentication and object-data XML, plus the modifying user
        // and a force-refresh flag.
        public void IntgVendorSettingsSave(Int32 ModifiedBy, Int32 VendorID, cEnum.IntgIntegrationType IntegrationType,
                                                   Boolean Enabled, String paramXML, String resourceXML,
                                                   String rolesXML, String authXML, String objectDataXml, bool forceRefresh)
        {
            const string STOREPROC = "dbo.intg_vendor_settings_save";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, VendorID);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, IntegrationType);
                _db.AddInParameter(dbCommand, "@enabled_ind", DbType.Boolean, Enabled);
                // paramXML is the one XML argument sent without cNull.GetNull; the resource, role,
                // authentication and object-data XML below go through the helper and are therefore
                // the optional parts.
                _db.AddInParameter(dbCommand, "@param_xml", DbType.Xml, paramXML);
                _db.AddInParameter(dbCommand, "@resource_xml", DbType.Xml, cNull.GetNull(resourceXML));
                _db.AddInParameter(dbCommand, "@roles_xml", DbType.Xml, cNull.GetNull(rolesXML));
                _db.AddInParameter(dbCommand, "@authentication_xml", DbType.Xml, cNull.GetNull(authXML));
                _db.AddInParameter(dbCommand, "@object_data_xml", DbType.Xml, cNull.GetNull(objectDataXml));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, ModifiedBy);
                // forceRefresh is always sent as a definite boolean; what it refreshes is decided
                // inside the procedure.
                _db.AddInParameter(dbCommand, "@force_refresh", DbType.Boolean, forceRefresh);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Save the settings page values.
        /// </summary>
        public void IntgVendorSettingsUpdate(Int32 ModifiedBy, Int32 VendorID, cEnum.IntgIntegrationType IntegrationType,
                                             String paramXML)
        {
            // Unlike IntgVendorSettingsSave, this sends only the parameter XML and the modifying
            // user, leaving the enabled state, resources, roles, authentication and object data
            // out of the call.
            const string STOREPROC = "dbo.intg_vendor_settings_update";

            using (DbCommand dbCommand = _db.GetStoredProcCommand(STOREPROC))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@vendor_id", DbType.Int32, VendorID);
                _db.AddInParameter(dbCommand, "@integration_type_id", DbType.Int32, IntegrationType);
                // param_xml is sent raw, as in the full save, so the caller must always supply it.
                _db.AddInParameter(dbCommand, "@param_xml", DbType.Xml, paramXML);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, ModifiedBy);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
    }
}
