/*
 * Wraps the store's stored procedures in one method per procedure, all reading the shared _db
 * object and SchoolId and keeping no state of their own. Each method builds a command for a named
 * procedure, adds @school_id first, then adds its own parameters. It then runs the command one of
 * four ways: ExecuteNonQuery for saves and deletes, ExecuteScalar for saves that return a number,
 * ExecuteReader for lists the caller streams, and ExecuteDataSet where several result sets or
 * output flags must be read together. The methods never call each other, so the caller decides the
 * order of a product save and its later size, colour, image or group saves. Defining CODE_ANALYSIS
 * keeps the SuppressMessage attribute below in the build, because that attribute is conditional on
 * this symbol.
 */
#define CODE_ANALYSIS

#region Using Directives
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using Microsoft.Practices.EnterpriseLibrary.Data;

using clEnum;
#endregion

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        #region Shop
        /// <summary>
        /// Delete reservation period by reservation_id.
        /// </summary>
        public void StoreReservationPeriodDelete(int reservation_id, int last_modify_user_id)
        {
            // The using block disposes only the command; the Enterprise Library Database opens and
            // closes the connection itself for ExecuteNonQuery, so nothing stays open after the
            // call returns.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_reservation_period_delete"))
            {
                // The school id comes from SchoolId and not from a parameter, so a caller cannot
                // aim a delete at another school's reservation by passing a different school.
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@reservation_id", DbType.Int32, reservation_id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.ExecuteNonQuery(_cmd);
            }
        }


        /// <summary>
        /// Store View
        /// </summary>
        public IDataReader StoreCatalogViewManager(int category_id, string user_xml)
        {
            // Runs the same procedure as StoreCatalogView but sends @user_xml instead of @public,
            // so the procedure uses whatever default it declares for the flag that is left out.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@category_id", DbType.Int32, category_id);
                // user_xml is passed through cNull.GetNull, unlike the plain category_id beside
                // it.
                _db.AddInParameter(_cmd, "@user_xml", DbType.String, cNull.GetNull(user_xml));

                // The returned reader still holds the connection after the command is disposed, so
                // the caller owns it and must close or dispose it to release that connection.
                return _db.ExecuteReader(_cmd);
            }
        }

        public IDataReader StoreCatalogView(int category_id, bool isPublic)
        {
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@category_id", DbType.Int32, category_id);
                _db.AddInParameter(_cmd, "@public", DbType.Boolean, isPublic);

                return _db.ExecuteReader(_cmd);
            }
        }

        public IDataReader StoreCatalogUserView(int category_id, bool isPublic)
        {
            // Calls the user-facing catalog procedure with @featured_to_top always true, so
            // callers cannot turn that ordering off through this method.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_user_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@category_id", DbType.Int32, category_id);
                _db.AddInParameter(_cmd, "@public", DbType.Boolean, isPublic);
                _db.AddInParameter(_cmd, "@featured_to_top", DbType.Boolean, true);

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Store Item View
        /// </summary>
        public IDataReader StoreCatalogItemView(int product_id)
        {
            // Returns a reader over one product's rows for the current school; the caller must
            // close it to free the connection.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Store Item Save
        /// </summary>
        public int StoreCatalogItemSave(int product_Id, DateTime dateAdded, string name, cEnum.StoreProductPublishOption publish, bool featured_item, bool tax_ind, int category_id, short gender, int inventory_count, int sort, decimal price, decimal cost, bool saleItem, string sale_label, decimal salePrice, string short_desc, string long_desc, string logo_xml, int last_modify_user_id, cEnum.StoreProductShippingOption shipping, string feeNumber, string isbn, string publisher, string vendor, string author, string edition, string copyright, string group_assoc_xml)
        {
            // Sends every product field in one call, and the single int returned is the first
            // column of the first row the procedure yields.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_Id);
                _db.AddInParameter(_cmd, "@date_added", DbType.DateTime, dateAdded);
                _db.AddInParameter(_cmd, "@name", DbType.String, name);
                // The publish enum is sent as Int16, so its underlying values must stay within
                // -32768 to 32767.
                _db.AddInParameter(_cmd, "@publish", DbType.Int16, publish);
                _db.AddInParameter(_cmd, "@featured_item", DbType.Boolean, featured_item);
                _db.AddInParameter(_cmd, "@tax_ind", DbType.Boolean, tax_ind);
                _db.AddInParameter(_cmd, "@category_id", DbType.Int32, category_id);
                _db.AddInParameter(_cmd, "@gender", DbType.Int16, gender);
                // From here the numeric and text fields that may be absent are wrapped in
                // cNull.GetNull, while identity fields such as name, category_id and gender are
                // sent as given.
                _db.AddInParameter(_cmd, "@inventory_count", DbType.Int32, cNull.GetNull(inventory_count));
                _db.AddInParameter(_cmd, "@sort_order", DbType.Int32, cNull.GetNull(sort));
                // DbType.Currency maps to the SQL money type, so price, cost and salePrice are
                // carried at that type's four decimal places.
                _db.AddInParameter(_cmd, "@price", DbType.Currency, cNull.GetNull(price));
                _db.AddInParameter(_cmd, "@cost", DbType.Currency, cNull.GetNull(cost));
                _db.AddInParameter(_cmd, "@sale_item", DbType.Boolean, saleItem);
                _db.AddInParameter(_cmd, "@sale_label", DbType.String, cNull.GetNull(sale_label));
                _db.AddInParameter(_cmd, "@sale_price", DbType.Currency, cNull.GetNull(salePrice));
                _db.AddInParameter(_cmd, "@short_desc", DbType.String, cNull.GetNull(short_desc));
                _db.AddInParameter(_cmd, "@long_desc", DbType.String, cNull.GetNull(long_desc));
                // logo_xml and group_assoc_xml go as DbType.Xml, so any non-null string must be
                // well-formed XML or the server rejects the call.
                _db.AddInParameter(_cmd, "@logo_xml", DbType.Xml, cNull.GetNull(logo_xml));
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                // The shipping enum is sent as Int16 like publish and has the same range limit.
                _db.AddInParameter(_cmd, "@shipping", DbType.Int16, shipping);
                _db.AddInParameter(_cmd, "@fee_number", DbType.String, cNull.GetNull(feeNumber));
                _db.AddInParameter(_cmd, "@isbn", DbType.String, cNull.GetNull(isbn));
                _db.AddInParameter(_cmd, "@publisher", DbType.String, cNull.GetNull(publisher));
                _db.AddInParameter(_cmd, "@vendor", DbType.String, cNull.GetNull(vendor));
                _db.AddInParameter(_cmd, "@author", DbType.String, cNull.GetNull(author));
                _db.AddInParameter(_cmd, "@edition", DbType.String, cNull.GetNull(edition));
                _db.AddInParameter(_cmd, "@copyright", DbType.String, cNull.GetNull(copyright));
                _db.AddInParameter(_cmd, "@group_assoc_xml", DbType.Xml, cNull.GetNull(group_assoc_xml));
                // When the procedure returns no rows, ExecuteScalar yields null and
                // Convert.ToInt32 turns it into 0; a DBNull value in that cell would throw
                // InvalidCastException instead.
                return Convert.ToInt32(_db.ExecuteScalar(_cmd));
            }
        }

        /// <summary>
        /// Store Item Image Delete
        /// </summary>
        public void StoreCatalogItemImageDelete(int product_id, int last_modify_user_id, string thumbXml, string fullXml)
        {
            // Runs the same image save procedure as StoreCatalogItemImageSave with the same
            // parameters. It discards any result sets, and the @has_thumb and @has_full outputs
            // are declared but never read.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_image_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);
                _db.AddInParameter(_cmd, "@thumb_photo_xml", DbType.Xml, cNull.GetNull(thumbXml));
                _db.AddInParameter(_cmd, "@full_photo_xml", DbType.Xml, cNull.GetNull(fullXml));
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                // Both output flags must be declared because the procedure's signature includes
                // them, even though this method does not read them.
                _db.AddOutParameter(_cmd, "@has_thumb", DbType.Boolean, 10);
                _db.AddOutParameter(_cmd, "@has_full", DbType.Boolean, 10);

                _db.ExecuteNonQuery(_cmd);
            }
        }

        /// <summary>
        /// Store Item Image Save
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public List<DataSet> StoreCatalogItemImageSave(int product_id, int last_modify_user_id, string thumbXml, string fullXml)
        {
            // The thumbnail and full-size images go in as two XML values. The procedure reports
            // through @has_thumb and @has_full which of them it returned as result sets, and this
            // method splits those sets into separate DataSets for the caller.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_image_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);
                _db.AddInParameter(_cmd, "@thumb_photo_xml", DbType.Xml, cNull.GetNull(thumbXml));
                _db.AddInParameter(_cmd, "@full_photo_xml", DbType.Xml, cNull.GetNull(fullXml));
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.AddOutParameter(_cmd, "@has_thumb", DbType.Boolean, 10);
                _db.AddOutParameter(_cmd, "@has_full", DbType.Boolean, 10);

                // ExecuteDataSet reads every result set to the end, which is what makes the output
                // parameters readable on the next lines.
                DataSet _data = _db.ExecuteDataSet(_cmd);
                // These DataSets are created here and handed to the caller, who then owns them;
                // that transfer of ownership is why the CA2000 warning is suppressed.
                DataSet _thm = new DataSet();
                DataSet _full = new DataSet();
                // The direct casts require the procedure to set both flags; a DBNull in either
                // output would throw InvalidCastException.
                bool _has_thumb = (Boolean)_db.GetParameterValue(_cmd, "@has_thumb");
                bool _has_full = (Boolean)_db.GetParameterValue(_cmd, "@has_full");

                // Index 0 carries the thumbnail set and index 1 the full-size set, and either may
                // hold no tables when its flag is false.
                List<DataSet> _list = new List<DataSet>();
                _list.Add(_thm);
                _list.Add(_full);

                if (_has_thumb)
                {
                    // Copy is needed because a DataTable can belong to only one DataSet; adding
                    // _data.Tables[0] itself would throw ArgumentException.
                    _thm.Tables.Add(_data.Tables[0].Copy());
                }

                // The full image's table position depends on whether a thumbnail came first. With
                // both flags true the thumbnail is Tables[0] and the full image Tables[1]; with
                // only has_full true the full image is Tables[0] and the thumbnail DataSet stays
                // empty.
                if (_has_full)
                {
                    if (_has_thumb)
                    {
                        _full.Tables.Add(_data.Tables[1].Copy());
                    }
                    else
                    {
                        _full.Tables.Add(_data.Tables[0].Copy());
                    }
                }

                return _list;
            }
        }

        /// <summary>
        /// Store Item Size View
        /// </summary>
        public IDataReader StoreCatalogItemSizeView(int product_id)
        {
            // Returns a reader over the product's size rows; the caller must close it to release
            // the connection.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_size_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Store Item Size Save
        /// </summary>
        public void StoreCatalogItemSizeSave(int product_id, string size_xml, int last_modify_user_id)
        {
            // Writes the product's sizes from one XML document, and a bad document fails the whole
            // call.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_size_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);
                // size_xml is sent as given, not through cNull.GetNull, so a null string reaches
                // the provider directly as the Xml value.
                _db.AddInParameter(_cmd, "@size_xml", DbType.Xml, size_xml);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.ExecuteNonQuery(_cmd);
            }
        }

        /// <summary>
        /// Store Item Size Delete
        /// </summary>
        public void StoreCatalogItemSizeDelete(int product_id, int size_id, int last_modify_user_id)
        {
            // Removes one size, matched by both product_id and size_id within the current school,
            // and records who made the change.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_size_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);
                _db.AddInParameter(_cmd, "@size_id", DbType.Int32, size_id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.ExecuteNonQuery(_cmd);
            }
        }

        /// <summary>
        /// Store Item Color View
        /// </summary>
        public IDataReader StoreCatalogItemColorView(int product_id)
        {
            // Returns a reader over the product's colour rows, in the same shape of call as the
            // size view.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_color_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Store Item Color Save
        /// </summary>
        public void StoreCatalogItemColorSave(int product_id, string color_xml, int last_modify_user_id)
        {
            // Colours are saved from one XML document in the same way as sizes.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_color_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);
                // color_xml is sent without cNull.GetNull, matching the size save rather than the
                // group and image saves.
                _db.AddInParameter(_cmd, "@color_xml", DbType.Xml, color_xml);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.ExecuteNonQuery(_cmd);
            }
        }

        /// <summary>
        /// Store Item Color Delete
        /// </summary>
        public void StoreCatalogItemColorDelete(int product_id, int color_id, int last_modify_user_id)
        {
            // Removes one colour matched by product_id and color_id; unlike most deletes here it
            // also records last_modify_user_id.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_color_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);
                _db.AddInParameter(_cmd, "@color_id", DbType.Int32, color_id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.ExecuteNonQuery(_cmd);
            }
        }

        /// <summary>
        /// Store Item Delete
        /// </summary>
        public void StoreCatalogItemDelete(int product_id)
        {
            // Deletes the product with only the school and product ids, so no modifying user is
            // recorded by this call.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);
                _db.ExecuteNonQuery(_cmd);
            }
        }

        /// <summary>
        /// Store Product Assoc Department Get
        /// </summary>
        public IDataReader StoreProductAssocDepartmentGet(int offering_type, int academic_ind, int level_num)
        {
            // Uses a department procedure from outside the store set to list departments that
            // products can be linked to.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.pd_departments"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@offering_type", DbType.Int32, offering_type);
                _db.AddInParameter(_cmd, "@academic_ind", DbType.Int32, academic_ind);
                // Only level_num is wrapped in cNull.GetNull; offering_type and academic_ind are
                // always sent as the given ints.
                _db.AddInParameter(_cmd, "@level_num", DbType.Int32, cNull.GetNull(level_num));

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Store Product Group Get
        /// </summary>
        public IDataReader StoreProductGroupGet(int product_id, int offering_type, int level_num, int department_id, int grade_id, int offering_id)
        {
            // Looks up the groups a product can be linked to. offering_type and level_num are sent
            // as given, while the department, grade and offering filters pass through
            // cNull.GetNull.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_group_get"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);
                _db.AddInParameter(_cmd, "@offering_type", DbType.Int32, offering_type);
                _db.AddInParameter(_cmd, "@level_num", DbType.Int32, level_num);
                _db.AddInParameter(_cmd, "@department_id", DbType.Int32, cNull.GetNull(department_id));
                _db.AddInParameter(_cmd, "@grade_id", DbType.Int32, cNull.GetNull(grade_id));
                _db.AddInParameter(_cmd, "@offering_id", DbType.Int32, cNull.GetNull(offering_id));

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Store Product Group Save
        /// </summary>
        public void StoreProductGroupSave(int product_id, int offering_id, string group_xml, string member_xml, int last_modify_user_id)
        {
            // Saves a product's group links from two XML documents, one for groups and one for
            // members, in a single procedure call.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_group_save"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);
                // offering_id and both XML values go through cNull.GetNull, so a save may omit any
                // of them.
                _db.AddInParameter(_cmd, "@offering_id", DbType.Int32, cNull.GetNull(offering_id));
                _db.AddInParameter(_cmd, "@group_xml", DbType.Xml, cNull.GetNull(group_xml));
                _db.AddInParameter(_cmd, "@member_xml", DbType.Xml, cNull.GetNull(member_xml));
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                _db.ExecuteNonQuery(_cmd);
            }
        }

        /// <summary>
        /// Store Product Group View
        /// </summary>
        public DataSet StoreProductGroupView(int product_id)
        {
            // Returns a filled DataSet instead of a reader, so the connection is closed before the
            // method returns and every result set the procedure emits is kept as its own table.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_group_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);

                return _db.ExecuteDataSet(_cmd);
            }
        }

        /// <summary>
        /// Store Product Group Delete
        /// </summary>
        public void StoreProductGroupDelete(int product_id, int group_id, int faculty_user_id, int last_modify_user_id)
        {
            // Removing a group link takes both group_id and faculty_user_id along with the
            // product, so the procedure can match the link on all of them.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_group_delete"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@product_id", DbType.Int32, product_id);
                _db.AddInParameter(_cmd, "@group_id", DbType.Int32, group_id);
                _db.AddInParameter(_cmd, "@faculty_user_id", DbType.Int32, faculty_user_id);
                _db.AddInParameter(_cmd, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                _db.ExecuteNonQuery(_cmd);
            }
        }

        /// <summary>
        /// Store Cart Add
        /// </summary>
        public void StoreCartAdd(string cart_guid, string cart_xml)
        {
            // Adds items to the cart named by cart_guid; the GUID is sent as a plain string, so
            // callers must pass it in the same text form every time for later cart calls to match.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_cart_add"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@cart_guid", DbType.String, cart_guid);
                _db.AddInParameter(_cmd, "@cart_xml", DbType.String, cart_xml);

                _db.ExecuteNonQuery(_cmd);
            }
        }

        /// <summary>
        /// Store Cart View
        /// </summary>
        public IDataReader StoreCartView(string cart_guid)
        {
            // cart_guid is wrapped in cNull.GetNull here, unlike the add, remove and update calls,
            // which send it as given.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_cart_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@cart_guid", DbType.String, cNull.GetNull(cart_guid));

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Store Cart Remove
        /// </summary>
        public void StoreCartRemove(string cart_guid, int cart_id)
        {
            // Removes one cart line, identified by both the cart's GUID and the line's cart_id.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_cart_remove"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@cart_guid", DbType.String, cart_guid);
                _db.AddInParameter(_cmd, "@cart_id", DbType.Int32, cart_id);

                _db.ExecuteNonQuery(_cmd);
            }
        }

        /// <summary>
        /// Store Cart Update
        /// </summary>
        public void StoreCartUpdate(string cart_guid, string cart_xml)
        {
            // Replaces cart contents from cart_xml sent as DbType.Xml, so the string must be
            // well-formed XML.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_cart_update"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@cart_guid", DbType.String, cart_guid);
                _db.AddInParameter(_cmd, "@cart_xml", DbType.Xml, cart_xml);

                _db.ExecuteNonQuery(_cmd);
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

        /// <summary>
        /// Store Order User Info View
        /// </summary>
        public DataSet StoreOrderUserInfoView(int userId, int userOnBehalf)
        {
            // Both the buyer and the user acting on their behalf are sent, and all result sets
            // come back as tables of a disconnected DataSet.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_order_user_info_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@user_id", DbType.Int32, userId);
                _db.AddInParameter(_cmd, "@user_id_on_behalf", DbType.Int32, userOnBehalf);

                return _db.ExecuteDataSet(_cmd);
            }
        }

        /// <summary>
        /// Store Order Items View
        /// </summary>
        public IDataReader StoreOrderItemsView(int application_id, int order_number, bool is_failure, bool is_submitted)
        {
            // Selects order items by application and order number, with the failure and submitted
            // flags passed straight to the procedure; the caller must close the returned reader.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_order_items_view"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(_cmd, "@application_id", DbType.Int32, application_id);
                _db.AddInParameter(_cmd, "@order_number", DbType.Int32, order_number);
                _db.AddInParameter(_cmd, "@is_failure", DbType.Boolean, is_failure);
                _db.AddInParameter(_cmd, "@is_submitted", DbType.Boolean, is_submitted);

                return _db.ExecuteReader(_cmd);
            }
        }

        /// <summary>
        /// Store Order Role Get
        /// </summary>
        public IDataReader StoreOrderRoleGet()
        {
            // Takes no input beyond the school, so it returns the same rows for every caller of
            // the same school.
            using (DbCommand _cmd = _db.GetStoredProcCommand("dbo.fc_store_order_role_get"))
            {
                _db.AddInParameter(_cmd, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(_cmd);
            }
        }
        #endregion
    }
}
