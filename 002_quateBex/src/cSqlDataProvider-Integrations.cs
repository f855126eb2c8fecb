/*
 * Wraps the school store and vendor-integration stored procedures as methods of the partial
 * cSqlDataProvider, each building one command from _db, binding named parameters and running it
 * once. Most calls bind this.SchoolId first, so they act on the school the provider instance
 * carries; the match-status, object and action lookups send no school. Writes use ExecuteNonQuery,
 * StoreOrderSave uses ExecuteScalar, and reads return either a fully loaded DataSet or a live
 * IDataReader the caller must close. The integration methods share a key of vendor, integration
 * type and object type that links the unmatched, matched and cache procedures.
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
        /// Removes one color from a catalog item; the three ids and the modifying user are bound
        /// with no conversion, so a zero or negative id reaches the database unchanged.
        /// </summary>
        public void StoreCatalogItemColorDelete(int product_id, int color_id, int last_modify_user_id)
        {
            // GetStoredProcCommand marks the command as a stored procedure call, so the parameters
            // below are matched to the procedure by name and the order they are added in does not
            // matter; the using block disposes the command once the call completes.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_color_delete"))
            {
                // SchoolId comes from the provider instance rather than from the caller, so this
                // method always sends the instance's own school.
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);               
                _db.AddInParameter(cmd, "@product_id", DbType.Int32, product_id);               
                _db.AddInParameter(cmd, "@color_id", DbType.Int32, color_id);               
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);              
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Deletes a catalog item by product id alone; unlike the color and group deletes, no
        /// modifying user is passed.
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
        /// Reads departments for an offering type and academic_ind; level_num alone is routed
        /// through cNull.GetNull before binding, while the other two are bound as raw integers.
        /// </summary>
        public IDataReader StoreProductAssocDepartmentGet(int offering_type, int academic_ind, int level_num)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_departments"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, offering_type);
                _db.AddInParameter(cmd, "@academic_ind", DbType.Int32, academic_ind);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, cNull.GetNull(level_num));

                // The reader comes back open after the command is disposed; the caller must close
                // or dispose it to release the connection Enterprise Library opened for it.
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Fetches group rows for a product; department, grade and offering ids go through
        /// cNull.GetNull, whereas product_id, offering_type and level_num are bound directly,
        /// unlike StoreProductAssocDepartmentGet where level_num is wrapped.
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
        /// Saves a product's group definitions and memberships from two XML strings in one call, so
        /// both sets reach the procedure together; offering_id and both strings pass through
        /// cNull.GetNull.
        /// </summary>
        public void StoreProductGroupSave(int product_id, int offering_id, string group_xml, string member_xml, int last_modify_user_id)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_group_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@product_id", DbType.Int32, product_id);
                _db.AddInParameter(cmd, "@offering_id", DbType.Int32, cNull.GetNull(offering_id));
                // DbType.Xml sends the text as an XML-typed parameter, so a non-null string must
                // be well-formed XML or the call fails on the server.
                _db.AddInParameter(cmd, "@group_xml", DbType.Xml, cNull.GetNull(group_xml));
                _db.AddInParameter(cmd, "@member_xml", DbType.Xml, cNull.GetNull(member_xml));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns a DataSet, so every result set the procedure produces is read into memory and
        /// the connection is released before returning; the caller has nothing to close, unlike the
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
        /// Deletes one group from a product; faculty_user_id and last_modify_user_id are separate
        /// parameters, so the faculty user tied to the group and the user making the change are
        /// passed independently.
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
        /// Adds cart content under a cart_guid; cart_xml is bound as DbType.String here, whereas
        /// StoreCartUpdate binds the same kind of value as DbType.Xml, so this procedure receives
        /// it as plain text.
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
        /// Reads one cart by guid; only here is cart_guid wrapped in cNull.GetNull, while the add,
        /// remove and update calls bind it raw.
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
        /// Removes a single cart entry, identified by both the cart_guid and the numeric cart_id.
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
        /// Replaces the content of a cart; because cart_xml is XML-typed here, it must be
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
        /// Turns a cart into an order and returns the first column of the first row the procedure
        /// yields.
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
                // category_id passes through cNull.GetNull, unlike multi_order, which is sent as a
                // plain boolean.
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, cNull.GetNull(category_id));
              
                // Convert.ToInt32 turns the null that ExecuteScalar returns when the procedure
                // yields no rows into 0, while a DBNull in that column throws
                // InvalidCastException; a value of 42 returned as a decimal or as the string "42"
                // becomes 42.
                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// Loads user details for an order into a DataSet, passing the user and the user acted on
        /// behalf of as separate parameters.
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
         /// Reads the items of one order; application_id and order_number identify it, and the two
         /// flags are passed straight through as booleans.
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
        /// Reads order roles for the current school; it takes no other input.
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
        /// and both dates pass through cNull.GetNull, while application_id and status_id are always
        /// bound as given.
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
                // order_type uses the two-argument overload of cNull.GetNull with
                // System.DBNull.Value as its second argument, unlike the single-argument calls
                // around it.
                _db.AddInParameter(cmd, "@order_type", DbType.Int16, cNull.GetNull(order_type, System.DBNull.Value));
                _db.AddInParameter(cmd, "@from_date", DbType.DateTime, cNull.GetNull(from_date));
                _db.AddInParameter(cmd, "@to_date", DbType.DateTime, cNull.GetNull(to_date));
                                
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads header information for one order; viewerId is sent alongside the order keys.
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
        /// Updates an order's status and details; the signature lists cardnum before orderinfo_xml,
        /// but since stored procedure parameters bind by name, the AddInParameter calls below need
        /// not follow the signature's order.
        /// </summary>
        public void StoreOrderUpdate(
            int order_num,int status_id, string cardnum, string orderinfo_xml,int modified_user, string iteminfo_xml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_store_order_update"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@order_number", DbType.Int32, order_num);
                _db.AddInParameter(cmd, "@status_id", DbType.Int32, status_id);
                // Both XML strings and the card number go through cNull.GetNull, whereas the
                // status and the modifying user are bound directly.
                _db.AddInParameter(cmd, "@orderinfo_xml", DbType.Xml, cNull.GetNull(orderinfo_xml));
                _db.AddInParameter(cmd, "@cardnumber", DbType.String, cNull.GetNull(cardnum));
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, modified_user);
                _db.AddInParameter(cmd, "@iteminfo_xml", DbType.Xml, cNull.GetNull(iteminfo_xml));
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Reads store settings for one storeType of the current school.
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
        /// Deletes an order identified by application, order number and failure flag, the same
        /// three values that key StoreOrderItemsView and StoreOrderInfoView.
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
        /// Reads school parameters for a vendor; unlike the other integration methods, the vendor
        /// arrives as a plain int rather than an IntgVendor enum.
        /// </summary>
        public IDataReader VendorParametersGet(int pVendorId, clEnum.cEnum.IntgIntegrationType pIntType, clEnum.cEnum.IntgParam paramId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_vendor_params_school_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, pVendorId);
                // pIntType is bound as the enum value itself under DbType.Int32, while paramId on
                // the next line is first converted with Convert.ToInt32 and then routed through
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
        /// Reads match statuses for a vendor and integration type without sending SchoolId, so this
        /// call does not narrow the result by school.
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
        /// Reads the object kinds set up for a vendor and integration type, also without a school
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
        /// Reads the actions for one combination of vendor, integration type, object type and match
        /// status; objectType and matchStatus are converted to their integer values explicitly
        /// before binding.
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
        /// Reads the filter fields for a vendor, integration type and object type within the
        /// current school.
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
        /// Searches vendor-side records that have no match, using xmlSearch as an XML-typed search
        /// parameter bound without cNull.GetNull.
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
        /// Takes exactly the same arguments as IntgObjDataVendorUnmatched but runs the wh_unmatched
        /// procedure, so both searches can be driven by one set of values.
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
        /// Searches matched records through one of two procedures chosen by hasCacheData; both
        /// receive the same five parameters, so both must accept the same parameter list.
        /// </summary>
        public IDataReader IntgObjDataMatched(clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string xmlSearch, bool hasCacheData)
        {
            string storedProc = string.Empty;

            // Example: hasCacheData true runs dbo.intg_obj_data_matched and false runs
            // dbo.intg_obj_data_matched_no_cache; every path assigns storedProc before the command
            // is built.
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
        /// Writes records to the integration cache from insertXml, recording loggedInUser as the
        /// modifier; it runs through ExecuteReader, so any rows the procedure returns come back to
        /// the caller, who must close the reader.
        /// </summary>
        public IDataReader IntgDataCacheInsert(int loggedInUser, clEnum.cEnum.IntgVendor vendorId, clEnum.cEnum.IntgIntegrationType intgType, clEnum.cEnum.eType objectType, string insertXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.intg_data_cache_insert"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@vendor_id", DbType.Int32, vendorId);
                _db.AddInParameter(cmd, "@integration_type_id", DbType.Int32, intgType);
                _db.AddInParameter(cmd, "@object_id", DbType.Int32, Convert.ToInt32(objectType));
                // insertXml is bound as DbType.String rather than DbType.Xml, so it reaches the
                // procedure as text, not as an XML-typed value.
                _db.AddInParameter(cmd, "@insert_xml", DbType.String, insertXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Reads cached records for the external ids given as one XML string in externalIdsXml,
        /// which is bound as DbType.String.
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

    }
}
