/*
 * Runs the school store's stored procedures for catalog categories and items, logos, sizes,
 * colors, product photos, statuses, balance transfers and reservation periods, and the class
 * declaration below lists the provider interfaces cSqlDataProvider implements. Each method builds
 * one command through _db, binds @school_id from the shared SchoolId member first and then its own
 * arguments, and runs it once. Results come back as an open IDataReader the caller must dispose,
 * as a scalar converted to int, as copied DataSets, or not at all. Optional text, XML and money
 * values mostly pass through cNull.GetNull before binding, while several XML and id arguments are
 * bound exactly as given.
 */
using clEnum;

using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider : IDbDataProvider, IDbDataProviderForAthletics, IDbDataProviderForAuthorization,
                                IDbDataProviderForCalendar, IDbDataProviderForAddress, IDbDataProviderForEducation,
                                IDbDataProviderForEmergencyContact, IDbDataProviderForMedia, IDbDataProviderForOccupation,
                                IDbDataProviderForPhone, IDbDataProviderForRelationship, IDbDataProviderForRole,
                                IDbDataProviderForSchoolInfo, IDbDataProviderForSecurity, IDbDataProviderForUser,
                                IDbDataProviderForVendor, IDbDataProviderForCM, IDbDataProviderForCMPhoto,
                                IDbDataProviderForAudio, IDbDataProviderForVideo,
                                IDbDataProviderForPoll, IDbDataProviderForTrivia, IDbDataProviderForListManager,
                                IDbDataProviderForPushpage, IDbDataProviderForStyle, IDbDataProviderForUserFiles,
                                IDbDataProviderForGroups, IDbDataProviderForNotification, IDbDataProviderForSearch,
                                IDbDataProviderForAssignment, IDbDataProviderForPortal, IDbDataProviderForPerformanceHistory,
                                IDbDataProviderForMessagePodium, IDbDataProviderForMessage, IDbDataProviderForText, IDbDataProviderForNews,
                                IDbDataProviderForEvents, IDbDataProviderForMobile, IDbDataProviderForSchedule, IDbDataProviderForAnnouncement,
                                IDbDataProviderForFormsCommerce, IDbDataProviderForDirectory, IDbDataProviderForAttendance, IDbDataProviderForLink,
                                IDbDataProviderForDownload, IDbDataProviderForImpersonate, IDbDataProviderForWhConsole, IDbDataProviderForP3Engine,
                                IDbDataProviderForGradeBook, IDbDataProviderForReport, IDbDataProviderForDV, IDbDataProviderForAssignmentType,
                                IDbDataProviderForGrading, IDbDataProviderForDataDirect, IDbDataProviderForSyllabus, IDbDataProviderForGradingRubric,
                                IDbDataProviderForExpectations, IDbDataProviderForNewsComment, IDbDataProviderForTopic, IDbDataProviderForBroadcast,
                                IDbDataProviderForOfficialNote, IDbDataProviderForWidget, IDbDataProviderForPageEngine, IDbDataProviderForDiscussion,
                                IDbDataProviderForAdmissions, IDbDataProviderForRssReader, IDbDataProviderForGuidedTour, IDbDataProviderForOnlineSignup,
                                IDbDataProviderForOnlineApplication, IDbDataProviderForList, IDbDataProviderForFaq, IDbDataProviderForOffer,
                                IDbDataProviderForContent, IDbDataProviderForFormContentType, IDbDataProviderForAffinity, IDbDataProviderForAnnualFund,
                                IDbDataProviderForBusinessIndex, IDbDataProviderForSchool, IDbDataProviderForResourceBoard, IDbDataProviderForEmergencyBulletin,
                                IDbDataProviderForPlayingField, IDbDataProviderForMonitorTeam, IDbDataProviderForEnrollment, IDbDataProviderForIntermediateLM,
                                IDbDataProviderForLearningProfile, IDbDataProviderForAssessnent, IDbDataProviderForEnrollmentContract, IDbDataProviderForAward,
                                IDbDataProviderForAdmissionsTest, IDbDataProviderForScheduleMaker, IDbDataProviderForDuplicateUsers, IDbDataProviderForLogging,
                                IDbDataProviderForBulletinBoard, IDbDataProviderForAppTester, IDbDataProviderForAdmChecklist, IDbDataProviderForInquiry,
                                IDbDataProviderForPeopleFinder, IDbDataProviderForAssignmentCenter, IDbDataProviderForGroupPageAccess,
                                IDbDataProviderForScoreboardSettings, IDbDataProviderForTestScores, IDbDataProviderForInterests, IDbDataProviderForProspectChecklist,
                                IDbDataProviderPreferenceSetting, IDbDataProviderForAdmProcessFile, IDbDataProviderForEEConnect, IDbDataProviderForAdmNeedsChecklist,
                                IDbDataProviderForVenue, IDbDataProviderForSchoolForm, IDbDataProviderForMedical, IDbDataProviderForTransferSchool
    {
        /// <summary>
        /// Deletes category and items for a given id
        /// </summary>
        /// <param name="category_id">database id for category</param>
        /// <param name="last_modify_user_id">database id of editor</param>
        public void StoreCategoryDelete(int category_id, int last_modify_user_id)
        {
            // ExecuteNonQuery's row count is discarded, so this method does not report whether the
            // category existed; a failure reaches the caller only as an exception from the
            // provider.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_category_item_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, category_id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Retrieves information about a logo category
        /// </summary>
        /// <param name="categoryId">database id for category</param>
        /// <returns>data reader</returns>
        public IDataReader StoreLogoCategoriesGet(int categoryId)
        {
            // The argument is bound as @logo_category_id, and the reader is returned still open.
            // Disposing the command at the end of the using block does not close it, so the caller
            // must dispose it to release its connection.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_logo_category_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@logo_category_id", DbType.Int32, categoryId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader StoreLogoProductGet(int productId)
        {
            // Uses the catalog-item logo procedure, while StoreLogoProductView calls a different
            // logo procedure with the same two parameters; here the caller receives the reader
            // positioned at the procedure's first result set.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_logo_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@product_id", DbType.Int32, productId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader StoreLogoProductView(int productId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_logo_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@product_id", DbType.Int32, productId);

                // ExecuteDataSet reads every result set into memory before returning, so no
                // connection is held once the method ends.
                DataSet ds = _db.ExecuteDataSet(dbCommand);

                // Tables[1] requires the procedure to yield at least two result sets; with fewer,
                // the indexer throws IndexOutOfRangeException. CreateDataReader gives a
                // DataTableReader over the in-memory table, so unlike the other readers here it
                // holds no connection, and the first table is dropped.
                return ds.Tables[1].CreateDataReader();
            }
        }

        public IDataReader StoreLogoCategoryItemSave(int logo_catId, int logo_catSort, string catDesc,
                                                    int last_modify_user_id, bool active, string logoXml)
        {
            // The category fields go as scalar parameters and its logo entries as one XML document
            // in @logo_xml, which is bound as given without cNull.GetNull. The procedure's output
            // rows, if any, come back through an open reader the caller must dispose.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_logo_category_item_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@logo_category_id", DbType.Int32, logo_catId);
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, logo_catSort);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, catDesc);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.AddInParameter(dbCommand, "@active", DbType.Boolean, active);
                _db.AddInParameter(dbCommand, "@logo_xml", DbType.Xml, logoXml);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader StoreLogoCategoryItemDelete(int categoryId, int last_modify_user_id)
        {
            // Like the save, this returns the procedure's rows as an open reader rather than a
            // count, so the caller must dispose it even when it ignores the rows.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_logo_category_item_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@logo_category_id", DbType.Int32, categoryId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader StoreLogoItemDelete(int logoId, int last_modify_user_id)
        {
            // Targets a single logo through @logo_id, whereas StoreLogoCategoryItemDelete targets
            // a whole logo category through @logo_category_id.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_logo_item_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@logo_id", DbType.Int32, logoId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader StoreTransferRoleGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_transfer_role_get"))
            {
                // No filter beyond the school is bound, so the rows depend only on SchoolId and
                // the procedure.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets the balance view.
        /// </summary>
        /// <param name="roleId">The role id.</param>
        /// <param name="categoryId">The category id.</param>
        /// <param name="firstname">The firstname.</param>
        /// <param name="lastname">The lastname.</param>
        public IDataReader StoreTransferBalanceView(int roleId, int categoryId, string firstname, string lastname)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_transfer_balance_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // All four filters pass through cNull.GetNull, so that helper decides what each
                // one sends. The two ids are plain ints, so a caller cannot pass null for them
                // directly.
                _db.AddInParameter(dbCommand, "@role_id", DbType.Int32, cNull.GetNull(roleId));
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, cNull.GetNull(categoryId));
                _db.AddInParameter(dbCommand, "@firstname", DbType.String, cNull.GetNull(firstname));
                _db.AddInParameter(dbCommand, "@lastname", DbType.String, cNull.GetNull(lastname));

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Store transfer balance save
        /// </summary>
        /// <param name="xmlUsers">user xml text</param>
        /// <param name="last_modify_user_id">modifier</param>
        /// <param name="categoryId">category id</param>
        public void StoreTransferBalanceSave(string xmlUsers, int last_modify_user_id, int categoryId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_transfer_balance_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The user list travels as one string typed DbType.String, not DbType.Xml as most
                // XML arguments in this class are, so the provider sends it as text rather than as
                // an xml-typed value.
                _db.AddInParameter(dbCommand, "@user_xml", DbType.String, xmlUsers);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, categoryId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Store user view for a given user
        /// </summary>
        /// <param name="viewerId">database id for user</param>
        /// <returns>data reader</returns>
        public IDataReader StoreUserView(int viewerId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vStore"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The viewer id is bound next to the school, so the rows can differ per viewer
                // only through what the procedure does with @viewer_id; the reader stays open for
                // the caller to dispose.
                _db.AddInParameter(dbCommand, "@viewer_id", DbType.Int32, viewerId);

                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// Gets the store status view
        /// </summary>
        public IDataReader StoreStatusGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_status_view"))
            {
                // Only @school_id is bound, so the result depends on nothing but SchoolId and the
                // procedure.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Saves a status
        /// </summary>
        /// <param name="status_xml">xml document</param>
        /// <param name="last_modify_user_id">modifier</param>
        public void StoreStatusSave(string status_xml, int last_modify_user_id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_status_item_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // All statuses travel in one XML document instead of one call per status.
                // status_xml is bound as given, so a null string is passed to AddInParameter
                // unchanged.
                _db.AddInParameter(dbCommand, "@status_xml", DbType.Xml, status_xml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Deletes a status
        /// </summary>
        /// <param name="status_id">database id for status</param>
        /// <param name="last_modify_user_id">modifier</param>
        public void StoreStatusDelete(int status_id, int last_modify_user_id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_status_item_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Only the id and editor are bound besides the school, and the row count is
                // dropped, so a nonexistent id is not reported by this method.
                _db.AddInParameter(dbCommand, "@status_id", DbType.Int32, status_id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Gets the reservation periods
        /// </summary>
        /// <param name="schoolYearLabel">optional sy label</param>
        /// <returns>list of reservation periods</returns>
        public IDataReader StoreReservationPeriodsView(string schoolYearLabel)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_reservation_period_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The label passes through cNull.GetNull here, while
                // StoreReservationPeriodDurationsGet binds its label without it.
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel));
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets a reservation period item
        /// </summary>
        /// <param name="reservation_id">id of perivod to get</param>
        /// <returns>data reader</returns>
        public IDataReader StoreReservationPeriodGet(int reservation_id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_reservation_period_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // Reads one period by @reservation_id within SchoolId, and the caller disposes the
                // returned reader.
                _db.AddInParameter(dbCommand, "@reservation_id", DbType.Int32, reservation_id);
                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Gets the durations for a reservation
        /// </summary>
        /// <param name="reservation_id">id of pariod</param>
        /// <param name="school_year_label">optional sy label</param>
        /// <returns>data reader</returns>
        public IDataReader StoreReservationPeriodDurationsGet(int reservation_id, string school_year_label)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_reservation_period_duration"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@reservation_id", DbType.Int32, reservation_id);
                // Unlike StoreReservationPeriodsView, the label skips cNull.GetNull, so a null or
                // empty label is passed to AddInParameter exactly as the caller gave it.
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, school_year_label);

                return _db.ExecuteReader(dbCommand);
            }
        }

        /// <summary>
        /// Saves a reservation period
        /// </summary>
        /// <param name="reservation_id">perdiod id (0 for new)</param>
        /// <param name="short_description">short description</param>
        /// <param name="begin">begin date</param>
        /// <param name="end">end date</param>
        /// <param name="fee_type">0=free,1=paid</param>
        /// <param name="fee">cost of reservation</param>
        /// <param name="school_year_label">sy lab</param>
        /// <param name="duration_xml">xml of reservation durations</param>
        /// <param name="last_modify_user_id">modifier</param>
        public void StoreReservationPeriodSave(int reservation_id, string short_description, DateTime begin,
            DateTime end, short fee_type, decimal fee, string school_year_label, string duration_xml, int last_modify_user_id)
        {
            // The period and its durations are written in a single call, with the durations sent
            // together as one XML document in @duration_xml, so the procedure receives both at
            // once.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_reservation_period_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@reservation_id", DbType.Int32, reservation_id);
                _db.AddInParameter(dbCommand, "@short_description", DbType.String, short_description);
                _db.AddInParameter(dbCommand, "@reservation_begin_date", DbType.DateTime, begin);
                _db.AddInParameter(dbCommand, "@reservation_end_date", DbType.DateTime, end);
                // fee_type arrives as a short and is bound as Int16. fee is the only value in this
                // method routed through cNull.GetNull, and it is typed Currency.
                _db.AddInParameter(dbCommand, "@fee_type", DbType.Int16, fee_type);
                _db.AddInParameter(dbCommand, "@fee", DbType.Currency, cNull.GetNull(fee));
                _db.AddInParameter(dbCommand, "@school_year_label", DbType.String, school_year_label);
                _db.AddInParameter(dbCommand, "@duration_xml", DbType.Xml, duration_xml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        /// <summary>
        /// Deletes a reservation period
        /// </summary>
        /// <param name="reservation_id">reservation perdiod</param>
        /// <param name="last_modify_user_id">modifier</param>
        public void StoreReservationPeriodDelete(int reservation_id, int last_modify_user_id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_reservation_period_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@reservation_id", DbType.Int32, reservation_id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                // The count from ExecuteNonQuery is discarded, so the caller learns of a failure
                // only through an exception.
                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public IDataReader StoreCatalogViewManager(int category_id, string user_xml)
        {
            // Shares dbo.fc_store_catalog_view with StoreCatalogView but binds @user_xml and
            // leaves @public unbound, while StoreCatalogView does the reverse. The procedure
            // therefore runs with its own handling for whichever parameter a call does not send.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, category_id);
                // user_xml is typed DbType.String and passes through cNull.GetNull, unlike the XML
                // arguments typed DbType.Xml elsewhere in this class.
                _db.AddInParameter(dbCommand, "@user_xml", DbType.String, cNull.GetNull(user_xml));

                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader StoreCatalogView(int category_id, bool isPublic)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, category_id);
                // isPublic is always bound, true or false, so this call never leaves @public to
                // the procedure's own value.
                _db.AddInParameter(dbCommand, "@public", DbType.Boolean, isPublic);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader StoreCatalogUserView(int category_id, bool isPublic)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_user_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, category_id);
                _db.AddInParameter(dbCommand, "@public", DbType.Boolean, isPublic);
                // @featured_to_top is fixed at true, so callers of this method cannot switch that
                // option off; apart from it the parameters match StoreCatalogView's, sent to the
                // user view procedure.
                _db.AddInParameter(dbCommand, "@featured_to_top", DbType.Boolean, true);
                return _db.ExecuteReader(dbCommand);
            }
        }

        public IDataReader StoreCatalogItemView(int product_id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_item"))
            {
                // Reads one catalog item by product id within SchoolId; the reader stays open
                // until the caller disposes it.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@product_id", DbType.Int32, product_id);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public int StoreCatalogItemSave(int product_Id, DateTime dateAdded, string name, cEnum.StoreProductPublishOption publish, bool featured_item,
                        bool tax_ind, int category_id, short gender, int inventory_count, int sort, decimal price, decimal cost,
                        bool saleItem, string sale_label, decimal salePrice, string short_desc, string long_desc, string logo_xml,
                        int last_modify_user_id, cEnum.StoreProductShippingOption shipping, string feeNumber, string isbn, string publisher,
                        string vendor, string author, string edition, string copyright, string group_assoc_xml)
        {
            // The whole product row is written in one call, and the method returns the first
            // column of the first row the procedure yields, converted to int.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@product_id", DbType.Int32, product_Id);
                _db.AddInParameter(dbCommand, "@date_added", DbType.DateTime, dateAdded);
                _db.AddInParameter(dbCommand, "@name", DbType.String, name);
                // publish is an enum bound with DbType.Int16, as shipping is further down, so the
                // procedure receives the enum's numeric value rather than its name.
                _db.AddInParameter(dbCommand, "@publish", DbType.Int16, publish);
                _db.AddInParameter(dbCommand, "@featured_item", DbType.Boolean, featured_item);
                _db.AddInParameter(dbCommand, "@tax_ind", DbType.Boolean, tax_ind);
                _db.AddInParameter(dbCommand, "@category_id", DbType.Int32, category_id);
                _db.AddInParameter(dbCommand, "@gender", DbType.Int16, gender);
                // From here the numeric and money values pass through cNull.GetNull, while
                // product_Id, category_id and gender above are bound as given.
                _db.AddInParameter(dbCommand, "@inventory_count", DbType.Int32, cNull.GetNull(inventory_count));
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, cNull.GetNull(sort));
                _db.AddInParameter(dbCommand, "@price", DbType.Currency, cNull.GetNull(price));
                _db.AddInParameter(dbCommand, "@cost", DbType.Currency, cNull.GetNull(cost));
                _db.AddInParameter(dbCommand, "@sale_item", DbType.Boolean, saleItem);
                _db.AddInParameter(dbCommand, "@sale_label", DbType.String, cNull.GetNull(sale_label));
                _db.AddInParameter(dbCommand, "@sale_price", DbType.Currency, cNull.GetNull(salePrice));
                _db.AddInParameter(dbCommand, "@short_desc", DbType.String, cNull.GetNull(short_desc));
                _db.AddInParameter(dbCommand, "@long_desc", DbType.String, cNull.GetNull(long_desc));
                _db.AddInParameter(dbCommand, "@logo_xml", DbType.Xml, cNull.GetNull(logo_xml));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.AddInParameter(dbCommand, "@shipping", DbType.Int16, shipping);
                _db.AddInParameter(dbCommand, "@fee_number", DbType.String, cNull.GetNull(feeNumber));
                _db.AddInParameter(dbCommand, "@isbn", DbType.String, cNull.GetNull(isbn));
                _db.AddInParameter(dbCommand, "@publisher", DbType.String, cNull.GetNull(publisher));
                _db.AddInParameter(dbCommand, "@vendor", DbType.String, cNull.GetNull(vendor));
                _db.AddInParameter(dbCommand, "@author", DbType.String, cNull.GetNull(author));
                _db.AddInParameter(dbCommand, "@edition", DbType.String, cNull.GetNull(edition));
                _db.AddInParameter(dbCommand, "@copyright", DbType.String, cNull.GetNull(copyright));
                _db.AddInParameter(dbCommand, "@group_assoc_xml", DbType.Xml, cNull.GetNull(group_assoc_xml));

                // Convert.ToInt32 turns a null scalar, meaning no row came back, into 0 and throws
                // InvalidCastException on DBNull, so a 0 result can mean the procedure returned
                // nothing.
                return Convert.ToInt32(_db.ExecuteScalar(dbCommand));
            }
        }

        public void StoreCatalogItemImageDelete(int product_id, int last_modify_user_id, string thumbXml, string fullXml)
        {
            // Runs the same image save procedure with the same parameters as
            // StoreCatalogItemImageSave, but through ExecuteNonQuery, so the result sets and the
            // @has_thumb and @has_full output values are never read.
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_image_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@product_id", DbType.Int32, product_id);
                _db.AddInParameter(dbCommand, "@thumb_photo_xml", DbType.Xml, cNull.GetNull(thumbXml));
                _db.AddInParameter(dbCommand, "@full_photo_xml", DbType.Xml, cNull.GetNull(fullXml));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.AddOutParameter(dbCommand, "@has_thumb", DbType.Boolean, 10);
                _db.AddOutParameter(dbCommand, "@has_full", DbType.Boolean, 10);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public List<DataSet> StoreCatalogItemImageSave(int product_id, int last_modify_user_id, string thumbXml, string fullXml)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_image_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@product_id", DbType.Int32, product_id);
                _db.AddInParameter(dbCommand, "@thumb_photo_xml", DbType.Xml, cNull.GetNull(thumbXml));
                _db.AddInParameter(dbCommand, "@full_photo_xml", DbType.Xml, cNull.GetNull(fullXml));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);
                _db.AddOutParameter(dbCommand, "@has_thumb", DbType.Boolean, 10);
                _db.AddOutParameter(dbCommand, "@has_full", DbType.Boolean, 10);

                // ExecuteDataSet consumes every result set before it returns, and output parameter
                // values are only readable after that, so the flag reads must come after this
                // call.
                DataSet dsInfo = _db.ExecuteDataSet(dbCommand);
                DataSet dsThumb = new DataSet();
                DataSet dsFull = new DataSet();
                // Both casts need the procedure to set the outputs; if either is left as DBNull,
                // the (bool) cast throws InvalidCastException.
                bool thumb = (bool)_db.GetParameterValue(dbCommand, "@has_thumb");
                bool full = (bool)_db.GetParameterValue(dbCommand, "@has_full");
                // The list always holds exactly two DataSets in a fixed order, thumbnails at index
                // 0 and full photos at index 1, and either one may contain no table.
                List<DataSet> dslist = new List<DataSet>();
                dslist.Add(dsThumb);
                dslist.Add(dsFull);

                // A table is present for each photo kind only when its flag is set, and the tables
                // arrive thumb first, so the index of the full-photo table depends on the thumb
                // flag.
                if (thumb == true)
                {
                    // Copy is needed because a DataTable can belong to only one DataSet; adding
                    // the original, which dsInfo still owns, would throw ArgumentException.
                    dsThumb.Tables.Add(dsInfo.Tables[0].Copy());
                }

                if (full == true)
                {
                    // Worked cases: with thumb and full both true, tables 0 and 1 are taken. With
                    // thumb false and full true, table 0 goes to dsFull and dsThumb stays empty.
                    // With thumb true and full false, dsFull stays empty.
                    if (thumb == true)
                    {
                        dsFull.Tables.Add(dsInfo.Tables[1].Copy());
                    }
                    else
                    {
                        dsFull.Tables.Add(dsInfo.Tables[0].Copy());
                    }
                }

                return dslist;
            }
        }

        public IDataReader StoreCatalogItemSizeView(int product_id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_size_view"))
            {
                // Lists the sizes of one product within SchoolId, and the caller disposes the
                // reader.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@product_id", DbType.Int32, product_id);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void StoreCatalogItemSizeSave(int product_id, string size_xml, int last_modify_user_id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_size_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@product_id", DbType.Int32, product_id);
                // All sizes for the product go in one XML document, bound as given, so they are
                // sent together rather than one call per size.
                _db.AddInParameter(dbCommand, "@size_xml", DbType.Xml, size_xml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public void StoreCatalogItemSizeDelete(int product_id, int size_id, int last_modify_user_id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_size_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@product_id", DbType.Int32, product_id);
                // One size is identified by both product_id and size_id within SchoolId, and the
                // row count is discarded.
                _db.AddInParameter(dbCommand, "@size_id", DbType.Int32, size_id);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        public IDataReader StoreCatalogItemColorView(int product_id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_color_view"))
            {
                // Mirrors StoreCatalogItemSizeView for colors, with the same two parameters and an
                // open reader for the caller to dispose.
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@product_id", DbType.Int32, product_id);

                return _db.ExecuteReader(dbCommand);
            }
        }

        public void StoreCatalogItemColorSave(int product_id, string color_xml, int last_modify_user_id)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.fc_store_catalog_item_color_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@product_id", DbType.Int32, product_id);
                // Every color for the product travels in one XML document bound as given, as
                // StoreCatalogItemSizeSave does for sizes, and nothing is returned.
                _db.AddInParameter(dbCommand, "@color_xml", DbType.Xml, color_xml);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, last_modify_user_id);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
    }
}
