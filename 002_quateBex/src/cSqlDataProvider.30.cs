/*
 * Runs every read and write for mobile site settings, old and new mobile menus, mobile styles,
 * group and integration access, and course offerings through an Enterprise Library
 * stored-procedure command. Each method builds one command from _db, adds named input parameters
 * (most start with the provider's SchoolId), and executes it once. The methods share no state
 * beyond _db and SchoolId, so they need no particular call order. Reads return either an
 * IDataReader, which keeps its connection open until the caller disposes it, or a fully loaded
 * DataSet. Writes return nothing, a scalar, or an id read from the first row. Overloads that take
 * the nOld interfaces call the mb_ procedures, and those that take the nMobile interfaces call the
 * mobile_ ones.
 */
using System;
using System.Data;
using System.Data.Common;

using Microsoft.Practices.EnterpriseLibrary.Data;

using quateBex.nDalInterfaces;
using quateBex.nProvider;
using clEnum;
using quateBex.nBusObjInterfaces.nMobile.nOld;

namespace quateBex
{
	/// <summary>
	/// Summary description for cSqlDataProvider.
	/// </summary>
	public partial class cSqlDataProvider : cSqlDataProviderBase,
		IDbDataProvider,
		IDbDataProviderForAthletics,
		IDbDataProviderForAuthorization,
		IDbDataProviderForCalendar,
		IDbDataProviderForAddress,
		IDbDataProviderForEducation,
		IDbDataProviderForEmergencyContact,
		IDbDataProviderForMedia,
		IDbDataProviderForOccupation,
		IDbDataProviderForPhone,
		IDbDataProviderForRelationship,
		IDbDataProviderForRole,
		IDbDataProviderForSchoolInfo,
		IDbDataProviderForSecurity,
		IDbDataProviderForUser,
		IDbDataProviderForVendor,
		IDbDataProviderForCM,
		IDbDataProviderForCMPhoto,
		IDbDataProviderForAudio,
		IDbDataProviderForVideo,
		IDbDataProviderForPoll,
		IDbDataProviderForTrivia,
		IDbDataProviderForListManager,
		IDbDataProviderForPushpage,
		IDbDataProviderForStyle,
		IDbDataProviderForUserFiles,
		IDbDataProviderForGroups,
		IDbDataProviderForNotification,
		IDbDataProviderForSearch,
		IDbDataProviderForAssignment,
		IDbDataProviderForPortal,
		IDbDataProviderForPerformanceHistory,
		IDbDataProviderForMessagePodium,
		IDbDataProviderForMessage,
		IDbDataProviderForText,
		IDbDataProviderForNews,
		IDbDataProviderForEvents,
		IDbDataProviderForMobile,
		IDbDataProviderForSchedule,
		IDbDataProviderForAnnouncement,
		IDbDataProviderForFormsCommerce,
		IDbDataProviderForDirectory,
		IDbDataProviderForAttendance,
		IDbDataProviderForLink,
		IDbDataProviderForDownload,
		IDbDataProviderForImpersonate,
		IDbDataProviderForWhConsole,
		IDbDataProviderForP3Engine,
		IDbDataProviderForGradeBook,
		IDbDataProviderForReport,
		IDbDataProviderForDV,
		IDbDataProviderForAssignmentType,
		IDbDataProviderForGrading,
		IDbDataProviderForDataDirect,
		IDbDataProviderForSyllabus,
		IDbDataProviderForGradingRubric,
		IDbDataProviderForExpectations,
		IDbDataProviderForNewsComment,
		IDbDataProviderForTopic,
		IDbDataProviderForBroadcast,
		IDbDataProviderForOfficialNote,
		IDbDataProviderForWidget,
		IDbDataProviderForPageEngine,
		IDbDataProviderForDiscussion,
		IDbDataProviderForAdmissions,
		IDbDataProviderForRssReader,
		IDbDataProviderForGuidedTour,
		IDbDataProviderForOnlineSignup,
		IDbDataProviderForOnlineApplication,
		IDbDataProviderForList,
		IDbDataProviderForFaq,
		IDbDataProviderForOffer,
		IDbDataProviderForContent,
		IDbDataProviderForFormContentType,
		IDbDataProviderForAffinity,
		IDbDataProviderForAnnualFund,
		IDbDataProviderForBusinessIndex,
		IDbDataProviderForSchool,
		IDbDataProviderForResourceBoard,
		IDbDataProviderForEmergencyBulletin,
		IDbDataProviderForPlayingField,
		IDbDataProviderForMonitorTeam,
		IDbDataProviderForEnrollment,
		IDbDataProviderForIntermediateLM,
		IDbDataProviderForLearningProfile,
		IDbDataProviderForAssessment,
		IDbDataProviderForEnrollmentContract,
		IDbDataProviderForAward,
		IDbDataProviderForAdmissionsTest,
		IDbDataProviderForScheduleMaker,
		IDbDataProviderForDuplicateUsers,
		IDbDataProviderForLogging,
		IDbDataProviderForBulletinBoard,
		IDbDataProviderForAppTester,
		IDbDataProviderForAdmChecklist,
		IDbDataProviderForInquiry,
		IDbDataProviderForPeopleFinder,
		IDbDataProviderForAssignmentCenter,
		IDbDataProviderForGroupPageAccess,
		IDbDataProviderForScoreboardSettings,
		IDbDataProviderForTestScores,
		IDbDataProviderForInterests,
		IDbDataProviderForProspectChecklist,
		IDbDataProviderPreferenceSetting,
		IDbDataProviderForAdmProcessFile,
		IDbDataProviderForEEConnect,
		IDbDataProviderForAdmNeedsChecklist,
		IDbDataProviderForVenue,
		IDbDataProviderForSchoolForm,
		IDbDataProviderForMedical,
		IDbDataProviderForTransferSchool,
		IDbDataProviderForGoogleApi,
		IDbDataProviderForPersonnelTypes,
		IDbDataProviderForRegister,
		IDbDataProviderForDorm,
		IDbDataProviderForFinancials,
		IDbDataProviderForPaymentServices,
		IDbDataProviderForCustomFields,
        IDbDataProviderForLti,
        IDbDataProviderForConduct,
        IDbDataProviderForFilterableViews,
		IDbDataProviderForAdvisory,
        IDbDataProviderForConnectRE,
		IDbDataProviderForBackgroundJobs,
        IDbDataProviderForAdmProfileSettings,
		IDbDataProviderForSmartTuition,
        IDbDataProviderForSsatb
	{

        #region MobileSettings

        // Writes the site-level mobile properties to mb_properties_save. It takes the nMobile
        // iSettings. The same-named overload below takes the nOld iSettings and writes style
        // colors to a different procedure, so the argument's interface type alone decides which
        // procedure runs.
        public void MobileSettingsSave(nBusObjInterfaces.nMobile.iSettings settings)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_properties_save"))
			{
				// The school comes from the provider's SchoolId and never from the settings
				// object.
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
	            // The free-text fields go through cNull.GetNull, while MainHomepage, the indicator
	            // flags and the user id are sent exactly as the settings object holds them.
	            _db.AddInParameter(dbCommand, "@header_text", DbType.String, cNull.GetNull(settings.HeaderText));
	            _db.AddInParameter(dbCommand, "@city", DbType.String, cNull.GetNull(settings.City));
				_db.AddInParameter( dbCommand, "@footer_text", DbType.String, cNull.GetNull( settings.FooterText ) );
				_db.AddInParameter( dbCommand, "@subdomain_name", DbType.String, cNull.GetNull( settings.SubdomainName ) );
	            _db.AddInParameter(dbCommand, "@redirect_ind", DbType.Boolean, settings.RedirectInd);
	            _db.AddInParameter(dbCommand, "@main_homepage", DbType.String, settings.MainHomepage);
	            _db.AddInParameter(dbCommand, "@new_mobile_ind", DbType.Int32, settings.NewMobileInd);
	            _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, settings.last_modify_user_id);
	            _db.AddInParameter(dbCommand, "@display_signin", DbType.Boolean, settings.DisplaySignIn);

	            // The procedure's result is discarded; the using block disposes the command
	            // whether the call returns or throws.
	            _db.ExecuteNonQuery(dbCommand);
			}
        }


        // Overload for the nOld iSettings, brought into scope by the nOld using directive. It
        // saves the header, channel, text and navbar colors plus three gradient filenames to
        // mb_style_save for the provider's school.
        public void MobileSettingsSave(iSettings settings)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_style_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                // The color values are passed raw, unlike the three gradient filenames below,
                // which pass through cNull.GetNull first.
                _db.AddInParameter(dbCommand, "@headerbgcolor", DbType.String, settings.HeaderBgColor);
                _db.AddInParameter(dbCommand, "@headercolor", DbType.String, settings.HeaderColor);
                _db.AddInParameter(dbCommand, "@headlinkcolor", DbType.String, settings.HeadlinkColor);
                _db.AddInParameter(dbCommand, "@channelbgcolor", DbType.String, settings.ChannelBgColor);
                _db.AddInParameter(dbCommand, "@channelcolor", DbType.String, settings.ChannelColor);
                _db.AddInParameter(dbCommand, "@textcolor", DbType.String, settings.TextColor);
                _db.AddInParameter(dbCommand, "@navbarheaderbg", DbType.String, settings.NavbarHeaderBg);
                _db.AddInParameter(dbCommand, "@navbargotocolor", DbType.String, settings.NavbarGotoColor);
                _db.AddInParameter(dbCommand, "@navbarcolor", DbType.String, settings.NavbarColor);
                _db.AddInParameter(dbCommand, "@header_gradient_filename", DbType.String, cNull.GetNull(settings.HeaderGradient));
                _db.AddInParameter(dbCommand, "@channel_gradient_filename", DbType.String, cNull.GetNull(settings.ChannelGradient));
                _db.AddInParameter(dbCommand, "@navbar_gradient_filename", DbType.String, cNull.GetNull(settings.NavbarGradient));
                // Records which user made the change; it is taken from the settings object, not
                // from the provider.
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, settings.last_modify_user_id);

                _db.ExecuteNonQuery(dbCommand);
            }

        }
        #endregion


        #region Mobile Menu/ConfigChooser

        // Returns an open reader over mb_menu_view for the provider's school. The reader holds the
        // connection, so the caller must close or dispose it when finished reading.
        public IDataReader MobileMenuOldGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Sends no parameters at all, not even SchoolId, so every caller gets the same call; the
        // caller owns the returned reader.
        public IDataReader MobileMenuTypeGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_type_view"))
            {
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Narrows the old menu content to one MenuTypeId within the provider's school.
        public IDataReader MobileMenuContentGet(int MenuTypeId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_content_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@menu_type_id", DbType.Int32, MenuTypeId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Reads one old menu row, keyed by the provider's SchoolId together with MenuId.
        public IDataReader MobileMenuItemGet(int MenuId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_item_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@menu_id", DbType.Int32, MenuId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        // Saves an nOld menu item. The school id comes from MenuItem.school_id instead of the
        // provider's SchoolId, so the caller must set it on the item. No field is passed through
        // cNull here, so every value is sent exactly as the item holds it.
        public void MobileMenuItemSave(iMenuItem MenuItem)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_item_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, MenuItem.school_id);
                _db.AddInParameter(dbCommand, "@menu_id", DbType.Int32, MenuItem.MenuId);
                _db.AddInParameter(dbCommand, "@menu_type_id", DbType.Int32, MenuItem.MenuTypeId);
                _db.AddInParameter(dbCommand, "@description", DbType.String, MenuItem.MenuDescription);
                _db.AddInParameter(dbCommand, "@sortorder", DbType.Int32, MenuItem.Sortorder);
                _db.AddInParameter(dbCommand, "@content_context", DbType.Int32, MenuItem.ContentPk);
                _db.AddInParameter(dbCommand, "@text_description", DbType.String, MenuItem.TextDescription);
                _db.AddInParameter(dbCommand, "@dir_options", DbType.String, MenuItem.DirOptions);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        // Asks mb_menu_sortorder_validate about a proposed sort position for MenuId in the
        // provider's school.
        public bool MobileMenuSortCheck(int MenuId, int SortOrder)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_sortorder_validate"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@menu_id", DbType.Int32, MenuId);
                _db.AddInParameter(dbCommand, "@sortorder", DbType.Int32, SortOrder);

                // ExecuteScalar yields the first column of the first row and Convert.ToBoolean
                // maps it. A value of 1 gives true and 0 gives false. No rows gives null, which
                // converts to false, while a DBNull value throws InvalidCastException. What true
                // means is decided by the procedure.
                return Convert.ToBoolean(_db.ExecuteScalar(dbCommand));
            }
        }

        // Deletes the old menu row identified by the item's own school_id and MenuId; no other
        // field of the item is sent.
        public void MobileMenuItemDelete(iMenuItem MenuItem)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mb_menu_item_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, MenuItem.school_id);
                _db.AddInParameter(dbCommand, "@menu_id", DbType.Int32, MenuItem.MenuId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }

        #endregion



        #region MobileMenu

        // Loads the new-style menu into a DataSet. The DataSet is fully read before it returns, so
        // no connection stays open for the caller, and it holds one table per result set the
        // procedure returns.
        public DataSet MobileMenuGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_menu_item_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Reads the list of mobile page types with no parameters; the caller owns the returned
        // reader.
        public IDataReader MobilePageTypeGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_page_types"))
            {
                return _db.ExecuteReader(dbCommand);
            }
        }

        // Returns an open reader over the master-page menu for the provider's school.
        public IDataReader MobileMenuMasterPageGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_menu_mp_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }

        }

        // Reads the roles attached to one master-page task, keyed by TaskId within the provider's
        // school.
        public IDataReader MobileMenuMasterPageRolesGet(int TaskId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_master_page_roles_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@task_id", DbType.Int32, TaskId);

                return _db.ExecuteReader(dbCommand);
            }

        }

        // Saves an nMobile menu item through mobile_menu_item_save and returns whatever rows the
        // procedure selects, as a DataSet. As in the old overload, the school id comes from the
        // item.
        public DataSet MobileMenuItemSave(nBusObjInterfaces.nMobile.iMenuItem MenuItem)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_menu_item_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, MenuItem.school_id);
                _db.AddInParameter(dbCommand, "@mvc_task_id", DbType.Int32, MenuItem.MvcTaskId);
                _db.AddInParameter(dbCommand, "@page_type_id", DbType.Int32, MenuItem.PageTypeId);
                // TaskId, label, sort order, icon filename, URL and HTML pass through
                // cNull.GetNull, while SecurityRoles is sent unchanged.
                _db.AddInParameter(dbCommand, "@task_id", DbType.Int32 , cNull.GetNull(MenuItem.TaskId));
                _db.AddInParameter(dbCommand, "@label_description", DbType.String, cNull.GetNull(MenuItem.MenuLabel));
                _db.AddInParameter(dbCommand, "@sort_order", DbType.Int32, cNull.GetNull(MenuItem.SortOrder));
                // The icon filename is bound to @photo_xml and SecurityRoles to @role_xml, so each
                // is sent in whatever text form the item stores.
                _db.AddInParameter(dbCommand, "@photo_xml", DbType.String, cNull.GetNull(MenuItem.IconFilename));
                _db.AddInParameter(dbCommand, "@role_xml", DbType.String, MenuItem.SecurityRoles);
                _db.AddInParameter(dbCommand, "@url", DbType.String, cNull.GetNull(MenuItem.UrlDescription));
                _db.AddInParameter(dbCommand, "@html_text", DbType.String, cNull.GetNull(MenuItem.HtmlDescription));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.String, MenuItem.last_modify_user_id);
				// Sends the item's UrlNewWindow flag as a Boolean.
				_db.AddInParameter(dbCommand, "@new_window", DbType.Boolean, MenuItem.UrlNewWindow );

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Deletes an nMobile menu item by its school_id and MvcTaskId and records the modifying
        // user.
        public string MobileMenuItemDelete(nBusObjInterfaces.nMobile.iMenuItem MenuItem)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_menu_item_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, MenuItem.school_id);
                _db.AddInParameter(dbCommand, "@mvc_task_id", DbType.Int32, MenuItem.MvcTaskId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, MenuItem.last_modify_user_id);

                // The scalar result (first column of the first row) is turned into a string by
                // cNull.CheckNull before it is returned.
                return cNull.CheckNull(_db.ExecuteScalar(dbCommand));
            }
        }

        // Returns an open reader over the HTML pages available to the provider's school.
        public IDataReader MobileMenuHtmlPages()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_html_pages_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        #endregion


        // Loads the mobile style for the provider's school as a fully read DataSet.
        public DataSet MobileStyleGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_2011_style_get"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteDataSet(dbCommand);
            }
        }

        // Saves the mobile style in one call: style XML, style filename, logo, navigation type and
        // favicon.
        public void MobileStyleSave(string fileTimeStamp, string logo, string styleXml, int navigationType, string favicon)
        {
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_2011_style_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				// The style is bound as DbType.Xml, so styleXml must be well-formed XML for the
				// call to succeed.
				_db.AddInParameter(dbCommand, "@style_xml", DbType.Xml, styleXml);
				// The fileTimeStamp argument is what gets stored as @style_filename.
				_db.AddInParameter(dbCommand, "@style_filename", DbType.String, fileTimeStamp);
				// Logo and favicon pass through cNull.GetNull, while styleXml, fileTimeStamp and
				// navigationType are sent unchanged.
				_db.AddInParameter(dbCommand, "@mobile_logo", DbType.String, cNull.GetNull(logo));
				_db.AddInParameter(dbCommand, "@mobile_navigation", DbType.Int32, navigationType);
				_db.AddInParameter(dbCommand, "@favicon_image_name", DbType.String, cNull.GetNull(favicon));

				_db.ExecuteNonQuery(dbCommand);
			}
        }

        // Returns an open reader from mobile_school_parameters for the provider's school; the
        // caller must dispose it.
        public IDataReader MobileLogsGet()
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.mobile_school_parameters"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);

                return _db.ExecuteReader(dbCommand);
            }
        }

        #region GroupAccess

        // Reads group access for one object, identified by the association enum and pk, as seen by
        // loggedInUser. The association enum value is sent as an Int32.
        public IDataReader GroupAccessGet(int loggedInUser, cEnum.AssociationEnum associationId, int pk, string schoolYearLabel)
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_access_view"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32,SchoolId ); 
				_db.AddInParameter(dbCommand,"@user_id",DbType.Int32,loggedInUser);
				_db.AddInParameter(dbCommand,"@association_id", DbType.Int32, associationId );
				_db.AddInParameter(dbCommand,"@pk", DbType.Int32, pk );
				// @school_year_label is added only when cNull.CheckNull of the label has a nonzero
				// length. Otherwise the parameter is left off the call entirely rather than sent
				// as null or empty. The three integration methods below use the same rule.
				if(cNull.CheckNull(schoolYearLabel).Length > 0)
				{
					_db.AddInParameter(dbCommand,"@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel) );
				}

				return _db.ExecuteReader(dbCommand);
			}
		}

		// Loads the content access for group agId, as seen by loggedInUser, into a fully read
		// DataSet.
		public DataSet GroupContentAccessGet (int loggedInUser, int agId )
		{
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_content_access_view"))
            {
				_db.AddInParameter(dbCommand,"@school_id",DbType.Int32,SchoolId);
				_db.AddInParameter(dbCommand,"@user_id",DbType.Int32,loggedInUser);
				_db.AddInParameter(dbCommand,"@ag_id",DbType.Int32,agId);

				return _db.ExecuteDataSet(dbCommand);
            }
		}

		// Unlike most methods here, the school is supplied by the caller as agSchoolId, so it need
		// not match the provider's SchoolId.
		public DataSet GroupContentLayoutGet( int agSchoolId, int agId )
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand( "dbo.pd_group_layout_view" ))
			{
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, agSchoolId );
				_db.AddInParameter(dbCommand, "@ag_id", DbType.Int32, agId );

				return _db.ExecuteDataSet( dbCommand );
			}
		}

		// Checks one user's group access to a single section under association AssocId. The user
		// id passes through cNull.GetNull, and the caller owns the returned reader.
		public IDataReader GroupAccessCheckSingle( int loggedInUserId, int AssocId, int SectionId )
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_user_group_access_check"))
			{
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
				_db.AddInParameter( dbCommand, "@user_id", DbType.Int32, cNull.GetNull(loggedInUserId) );
				_db.AddInParameter( dbCommand, "@association_id", DbType.Int32, AssocId );
				_db.AddInParameter( dbCommand, "@section_id", DbType.Int32, SectionId );

				return _db.ExecuteReader( dbCommand );
			}
		}

        #endregion

        #region IntegrationGroupAccess

        // Same lookup as GroupAccessGet but without a user id, reading the integration access for
        // the object keyed by association and pk.
        public IDataReader GroupIntegrationAccessGet( cEnum.AssociationEnum associationId, int pk, string schoolYearLabel )
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_access_integration_get"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32,SchoolId ); 
				_db.AddInParameter(dbCommand, "@association_id", DbType.Int32, associationId );
				_db.AddInParameter(dbCommand, "@pk", DbType.Int32, pk );
				if(cNull.CheckNull(schoolYearLabel).Length > 0)
				{
					_db.AddInParameter(dbCommand, "@school_year_label", DbType.String, cNull.GetNull(schoolYearLabel) );
				}

				return _db.ExecuteReader(dbCommand);
			}
		}

		// Lists offerings of one offering type for the provider's school. Each nullable filter,
		// plus title and code, passes through cNull.GetNull, so a caller can leave any of them
		// unset; the offering type enum is sent as an Int32.
		public IDataReader OfferingsGet( cEnum.OfferingTypeEnum offeringType, int? levelFilter, int? gradeFilter, int? recordType, int? status, string title, string code )
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_school_offering_view"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				_db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
				_db.AddInParameter(dbCommand, "@lvl_filter", DbType.Int32, cNull.GetNull(levelFilter));
				_db.AddInParameter(dbCommand, "@gd_filter", DbType.Int32, cNull.GetNull(gradeFilter));
				_db.AddInParameter(dbCommand, "@rec_type", DbType.Int32, cNull.GetNull(recordType));
				_db.AddInParameter(dbCommand, "@status", DbType.Int32, cNull.GetNull(status));
				_db.AddInParameter(dbCommand, "@title", DbType.String, cNull.GetNull(title));
				_db.AddInParameter(dbCommand, "@code", DbType.String, cNull.GetNull(code));
				return _db.ExecuteReader(dbCommand);
			}
		}

		// Saves integration access for the object keyed by association and pk, applying the
		// optional-label rule above.
		public void GroupIntegrationAccessSave( 
			cEnum.AssociationEnum associationId, int pk, string schoolYearLabel, string xml, int lastModifyUserId )
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_access_integration_save"))
			{
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
				_db.AddInParameter( dbCommand, "@association_id", DbType.Int32, associationId );
				_db.AddInParameter( dbCommand, "@pk", DbType.Int32, pk );
				if( cNull.CheckNull( schoolYearLabel ).Length > 0 )
				{
					_db.AddInParameter( dbCommand, "@school_year_label", DbType.String, cNull.GetNull( schoolYearLabel ) );
				}
				// The access data is bound as DbType.Xml, so it must be well-formed XML.
				_db.AddInParameter( dbCommand, "@intg_xml", DbType.Xml, xml );
				_db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId );
				_db.ExecuteNonQuery( dbCommand );
			}
		}

		// Saves an offering through pd_offering_save and returns the id the procedure reports.
		public int OfferingSave(
			cEnum.OfferingTypeEnum offeringType, 
			string courseCode, 
			string courseTitle, 
			string courseDescription, 
			int courseLength,
			int levelNum,
			bool published,
			bool inactive,
			short permissions,
			int loggedInUser,
			string departmentGradeXml,
			string photoXml )
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_offering_save"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
				// @offering_id and @department_id are always sent as DBNull.Value, whatever the
				// caller passes; no argument can set them.
				_db.AddInParameter(dbCommand, "@offering_id", DbType.Int32, DBNull.Value);
				_db.AddInParameter(dbCommand, "@level_num", DbType.Int32, levelNum);
				_db.AddInParameter(dbCommand, "@course_title", DbType.String, courseTitle);
				_db.AddInParameter(dbCommand, "@course_code", DbType.String, courseCode);
				_db.AddInParameter(dbCommand, "@course_description", DbType.String, courseDescription);
				_db.AddInParameter(dbCommand, "@course_length", DbType.Int32, courseLength);
				_db.AddInParameter(dbCommand, "@offering_type", DbType.Int32, offeringType);
				_db.AddInParameter(dbCommand, "@inactive", DbType.Boolean, inactive);
				_db.AddInParameter(dbCommand, "@publish_ind", DbType.Boolean, published);
				_db.AddInParameter(dbCommand, "@permission_level", DbType.Int16, permissions);
				_db.AddInParameter(dbCommand, "@department_id", DbType.Int32, DBNull.Value);
				// The department/grade XML and the photo XML are sent as plain strings, not as
				// DbType.Xml.
				_db.AddInParameter(dbCommand, "@dg_xml", DbType.String, departmentGradeXml);
				_db.AddInParameter(dbCommand, "@thumb_xml", DbType.String, photoXml);
				_db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
				// -1 is returned when the procedure yields no row.
				int returnId = -1;
				// The reader is disposed by its own using block before the id is returned, which
				// releases its connection.
				using(IDataReader dr = _db.ExecuteReader(dbCommand))
				{
					if(dr.Read())
					{
						// Only the first row is read, and its return_id column goes through
						// ToString and int.Parse. For example, a value of 57 becomes "57" and then
						// 57. A DBNull value becomes an empty string, and int.Parse then throws
						// FormatException.
						returnId = int.Parse(dr["return_id"].ToString());
					}
				}
				return returnId;
			}
		}

		// Resets the integration access for the object keyed by association and pk, using the same
		// optional-label rule, and records the modifying user.
		public void GroupIntegrationAccessReset( 
			cEnum.AssociationEnum associationId, int pk, string schoolYearLabel, int lastModifyUserId )
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_access_integration_reset"))
			{
				_db.AddInParameter( dbCommand, "@school_id", DbType.Int32, SchoolId );
				_db.AddInParameter( dbCommand, "@association_id", DbType.Int32, associationId );
				_db.AddInParameter( dbCommand, "@pk", DbType.Int32, pk );
				if( cNull.CheckNull( schoolYearLabel ).Length > 0 )
				{
					_db.AddInParameter( dbCommand, "@school_year_label", DbType.String, cNull.GetNull( schoolYearLabel ) );
				}
				_db.AddInParameter( dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId );
				_db.ExecuteNonQuery( dbCommand );
			}
		}


		// Lists the sections with integration access for one association. Here the association is
		// a plain int, and the label is always added as it stands, with no CheckNull length test
		// and no cNull.GetNull.
		public IDataReader GroupIntegrationAccessSectionGet( int associationId, string schoolYearLabel )
		{
			using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.pd_group_access_integration_sections_get"))
			{
				_db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId );
				_db.AddInParameter(dbCommand, "@association_id", DbType.Int32, associationId ); 
				_db.AddInParameter( dbCommand, "@school_year_label", DbType.String, schoolYearLabel );

				return _db.ExecuteReader( dbCommand );
			}
		}


		#endregion

	}
}
