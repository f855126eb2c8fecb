/*
 * Runs one stored procedure per method through the shared _db database object, always sending the
 * instance's SchoolId as @school_id so that every read and write is limited to the current school.
 * Each method builds a DbCommand, copies caller values or interface properties into named
 * parameters, runs it, and returns one of four things: an open IDataReader, a filled DataSet, a
 * scalar or output value, or nothing. The methods share no state besides _db and SchoolId, and
 * none needs another to have run first. Optional values are left out of the command rather than
 * sent as null, so the procedure's own parameter defaults decide in those cases.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nBusObjInterfaces.nCommon;
using quateBex.nBusObjInterfaces.nCommon;
using quateBex.nBusObjInterfaces.nOfficialNote;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nBusObjInterfaces.nMessage;
using quateBex.nBusObjInterfaces.nMobile;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nBusObjInterfaces.nEmergencyBulletin;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nBusObjInterfaces.nCustomFields;
using quateBex.nBusObjInterfaces.nLti;
using quateBex.nBusObjInterfaces.nConnect; using System;
using quateBex.nBusObjInterfaces.nCommon;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        #region cm_list

        public System.Data.IDataReader ListCategoryDelete(int loggedInUserId, int categoryId)
        {
            // The using block disposes only the command. The reader returned below keeps its
            // connection open after the method returns, so the caller owns that reader and must
            // close or dispose it to free the connection. The same holds for every method in this
            // file that returns an IDataReader.
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_list_group_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, categoryId);
                // DBNull.Value is passed explicitly, so the parameter exists and carries NULL.
                // This differs from the optional parameters elsewhere in this file, which are left
                // out and so fall back to the procedure's defaults.
                _db.AddInParameter(cmd, "@list_xml", DbType.Xml, System.DBNull.Value);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, 24);

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Saves one list item together with its category memberships and its photos, both given as
        /// XML text. The item's Id is passed as is, so the procedure decides whether this is an
        /// insert or an update. Results come back only through the returned reader.
        /// </summary>
        public System.Data.IDataReader ListItemSave(int loggedInUserId, quateBex.nBusObjInterfaces.nContent.IList listItem, string groupXml, string photoXml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_list_new_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, listItem.Id);
                // The XML goes as a plain string, not DbType.Xml, so the server receives it as
                // text. groupXml is passed unchanged, while photoXml and the sort order below go
                // through cNull.GetNull first.
                _db.AddInParameter(cmd, "@select_groups_xml", DbType.String, groupXml);
                _db.AddInParameter(cmd, "@title", DbType.String, listItem.Title);
                _db.AddInParameter(cmd, "@short_description", DbType.String, listItem.ShortDescription);
                _db.AddInParameter(cmd, "@long_description", DbType.String, listItem.LongDescription);
                _db.AddInParameter(cmd, "@photos_xml", DbType.String, cNull.GetNull(photoXml));
                _db.AddInParameter(cmd, "@sort", DbType.Int32, cNull.GetNull(listItem.SortOrder));

                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                _db.AddOutParameter(cmd, "@return_id", DbType.Int32, 4);

                return _db.ExecuteReader(cmd);
            }
        }

        public void ListItemDelete(int loggedInUserId, int id, int groupId, int option)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.cm_list_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@id", DbType.Int32, id);
                _db.AddInParameter(cmd, "@group_id", DbType.Int32, groupId);
                _db.AddInParameter(cmd, "@option", DbType.Int32, option);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion cm_list

        #region pd_offering
        /// <summary>
        /// Saves course credit offers in a single call. Every credit travels inside creditXml, so a
        /// batch of offers costs one round trip, and masterUserId is recorded as the last modifying
        /// user.
        /// </summary>
        public void OfferCreditSave(string creditXml, int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_offering_offer_credit"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@credit_xml", DbType.String, creditXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion

        #region school logo

        /// <summary>
        /// Stores a logo image with its metadata and returns the first column of the first row the
        /// procedure selects, read with ExecuteScalar. Convert.ToInt32 turns a missing result
        /// (null, when no row comes back) into 0, while a database NULL in that cell raises
        /// InvalidCastException.
        /// </summary>
        public int SchoolLogoSave(quateBex.nBusObjInterfaces.nSchoolInfo.ISchoolLogo logo)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.school_logo_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@logo_id", DbType.Int32, logo.LogoId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, logo.ShortDescription);
                // The whole image is sent as one byte array in a binary parameter. Size, Height
                // and Width are taken from the logo object as given; they are not worked out from
                // these bytes here.
                _db.AddInParameter(cmd, "@logo", DbType.Binary, logo.Logo);
                _db.AddInParameter(cmd, "@type", DbType.String, logo.Type);
                _db.AddInParameter(cmd, "@size", DbType.Int32, logo.Size);
                _db.AddInParameter(cmd, "@filename", DbType.String, logo.FileName);
                _db.AddInParameter(cmd, "@height", DbType.Int32, logo.Height);
                _db.AddInParameter(cmd, "@width", DbType.Int32, logo.Width);
                // The two flags are sent independently, so one call can mark a logo as default
                // logo, default seal, both or neither.
                _db.AddInParameter(cmd, "@default_logo", DbType.Boolean, logo.DefaultLogo);
                _db.AddInParameter(cmd, "@default_seal", DbType.Boolean, logo.DefaultSeal);
                return Convert.ToInt32(_db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// Reads all logos of the current school; only the school id is sent, so no filter narrows
        /// the rows.
        /// </summary>
        public System.Data.IDataReader SchoolLogoListGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.school_logo_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Deletes one logo by its LogoId and returns every result set the procedure produces as a
        /// DataSet. Unlike the methods that return readers, ExecuteDataSet loads all rows into
        /// memory and releases the connection before the method returns.
        /// </summary>
        public System.Data.DataSet SchoolLogoDelete(quateBex.nBusObjInterfaces.nSchoolInfo.ISchoolLogo logo)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.school_logo_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@logo_id", DbType.Int32, logo.LogoId);

                return _db.ExecuteDataSet(cmd);
            }
        }

        #endregion school logo

        #region starting page

        /// <summary>
        /// Reads the starting page settings of the whole school. Only the school id is sent, so the
        /// rows are not limited to one user.
        /// </summary>
        public System.Data.IDataReader StartingPageListGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.starting_page_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Saves the starting page for one persona. PersonaId picks the row and StartingPageId the
        /// page, and AllowUserDefine is sent as an Int32 value rather than a Boolean.
        /// </summary>
        public void StartingPageSave(int loggedInUserId, quateBex.nBusObjInterfaces.nSchoolInfo.IStartingPage sp)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.starting_page_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, sp.PersonaId);
                _db.AddInParameter(cmd, "@starting_page_id", DbType.Int32, sp.StartingPageId);
                _db.AddInParameter(cmd, "@allow_user_define", DbType.Int32, sp.AllowUserDefine);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Lists persona options through app_persona_options, filtered by school and by the given
        /// user id. It pairs with StartingPageUserSave, which writes that same user's choice.
        /// </summary>
        public System.Data.IDataReader StartingPageUserListGet(int loggedInUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.app_persona_options"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Saves a personal starting page within one persona. The user id comes from the
        /// loggedInUserId argument, not from sp, so each call writes the choice of the user passed
        /// in that argument.
        /// </summary>
        public void StartingPageUserSave(int loggedInUserId, quateBex.nBusObjInterfaces.nSchoolInfo.IStartingPageUser sp)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.starting_page_user_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(cmd, "@persona_id", DbType.Int32, sp.PersonaId);
                _db.AddInParameter(cmd, "@starting_page_id", DbType.Int32, sp.StartingPageId);
                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion starting page

        #region archived content

        public System.Data.IDataReader ArchivedContentListGet(bool manage, int loggedInUserId, int contentId, string search, int? rowsPerPage, int? pageNumber)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.archived_content_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                // IsNullOrEmpty treats null and "" alike. A search made only of spaces is not
                // empty and is sent unchanged.
                if (!string.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(cmd, "@search", DbType.String, search);
                }
                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }
                // Which parameters are present varies from call to call. The stored procedure
                // binds them by name, so it does not matter that @manage and @user_id come after
                // the optional ones.
                _db.AddInParameter(cmd, "@manage", DbType.Boolean, manage);
                _db.AddInParameter(cmd, "@user_id", DbType.Int32, loggedInUserId);

                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Lists the choices for archiving within one content type, filtered only by school and
        /// content id.
        /// </summary>
        public System.Data.IDataReader ArchivedContentSelectListGet(int contentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.archived_content_select_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                return _db.ExecuteReader(cmd);
            }
        }

        public void ArchivedContentSaveSelected(int loggedInUserId, quateBex.nBusObjInterfaces.nSchoolInfo.IArchivedContent ac)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.archived_content_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, ac.ContentId);
                if (!string.IsNullOrEmpty(ac.Groups))
                {
                    _db.AddInParameter(cmd, "@group_list", DbType.String, ac.Groups);
                }
                if (!string.IsNullOrEmpty(ac.Cats))
                {
                    _db.AddInParameter(cmd, "@cat_list", DbType.String, ac.Cats);
                }
                _db.ExecuteNonQuery(cmd);
            }
        }

        public void ArchivedContentDelete(int loggedInUserId, int contentId, int associationId, int? contentPk)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.archived_content_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@association_id", DbType.Int32, associationId);
                if (contentPk.HasValue)
                {
                    _db.AddInParameter(cmd, "@content_pk", DbType.Int32, contentPk.Value);
                }
                _db.ExecuteNonQuery(cmd);
            }
        }
        #endregion archived content

        #region Navigation settings

        /// <summary>
        /// Reads the navigation settings of the current school, filtered only by the school id.
        /// </summary>
        public System.Data.IDataReader NavSettingsGet()
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.nav_settings_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Writes the school's navigation settings in one call. Every flag and default view is
        /// always sent, so a caller that changes one setting still supplies the values of all the
        /// others through ns.
        /// </summary>
        public void NavSettingsSave(int loggedInUserId, quateBex.nBusObjInterfaces.nSchoolInfo.INavSettings ns)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.nav_settings_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@show_featured_content", DbType.Int32, ns.ShowFeaturedContent);
                _db.AddInParameter(cmd, "@show_recent_activity", DbType.Int32, ns.ShowRecentActivity);
                _db.AddInParameter(cmd, "@show_scoreboard", DbType.Int32, ns.ShowScoreboard);
                _db.AddInParameter(cmd, "@show_archived_content", DbType.Int32, ns.ShowArchivedContent);
                _db.AddInParameter(cmd, "@photo_default_view", DbType.Int32, ns.PhotoDefaultView);
                _db.AddInParameter(cmd, "@video_default_view", DbType.Int32, ns.VideoDefaultView);
                _db.AddInParameter(cmd, "@audio_default_view", DbType.Int32, ns.AudioDefaultView);
                // ShowAttendance is written to the @oncampus_attendance_active parameter. The
                // property name and the parameter name differ, so renaming either side must keep
                // this pairing.
                _db.AddInParameter(cmd, "@oncampus_attendance_active", DbType.Int32, ns.ShowAttendance);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion Navigation settings

        #region Featured Content

        /// <summary>
        /// Pages through the featured items of one content type. It uses the same optional search
        /// and paging rule as ArchivedContentListGet, plus activeView, which is always sent. All
        /// result sets come back as a DataSet held in memory rather than as a reader.
        /// </summary>
        public System.Data.DataSet FeaturedContentListGet(int contentId, string search, int? rowsPerPage, int? pageNumber, int activeView)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_content_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                if (!string.IsNullOrEmpty(search))
                {
                    _db.AddInParameter(cmd, "@search", DbType.String, search);
                }
                if (rowsPerPage.HasValue)
                {
                    _db.AddInParameter(cmd, "@rows_per_page", DbType.Int32, rowsPerPage.Value);
                }
                if (pageNumber.HasValue)
                {
                    _db.AddInParameter(cmd, "@page_number", DbType.Int32, pageNumber.Value);
                }
                _db.AddInParameter(cmd, "@active_view", DbType.Int32, activeView);

                return _db.ExecuteDataSet(cmd);
            }
        }

        public System.Data.DataSet FeaturedContentSelectListGet(int contentId, int? nbrDays, DateTime? startDate, DateTime? endDate)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_content_select_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                if (nbrDays.HasValue)
                {
                    _db.AddInParameter(cmd, "@nbr_days", DbType.Int32, nbrDays.Value);
                }
                if (startDate.HasValue)
                {
                    // The dates go as DbType.DateTime values exactly as given. No time part is
                    // removed here, and there is no check that startDate comes before endDate.
                    _db.AddInParameter(cmd, "@start_date", DbType.DateTime, startDate.Value);
                }
                if (endDate.HasValue)
                {
                    _db.AddInParameter(cmd, "@end_date", DbType.DateTime, endDate.Value);
                }
                 return _db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// Saves the chosen featured items of one content type, carried in a single XML string.
        /// </summary>
        public void FeaturedContentSaveSelected(int loggedInUserId, int contentId, string xml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_content_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@xml", DbType.String, xml);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Removes one featured item, identified by its content type and its key within that type.
        /// Unlike in ArchivedContentDelete, the key here is always sent.
        /// </summary>
        public void FeaturedContentDelete(int loggedInUserId, int contentId, int contentPK)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_content_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@content_pk", DbType.Int32, contentPK);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Stores a new display order for the featured items of one content type. The order travels
        /// in xml, so a whole reorder costs one round trip.
        /// </summary>
        public void SaveFeaturedContentSortOrder(int contentId, string xml)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.featured_content_sort_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@content_id", DbType.Int32, contentId);
                _db.AddInParameter(cmd, "@xml", DbType.String, xml);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion Featured Content

        #region department

        /// <summary>
        /// Lists departments for a given level number and duration id through
        /// department_with_offered_course, returned as an open reader.
        /// </summary>
        public System.Data.IDataReader DepartmentWithOfferdCourse(int levelNum, int durationId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.department_with_offered_course"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@duration_id", DbType.Int32, durationId);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Loads one department through pd_department_prep and returns every result set it selects
        /// as a DataSet. The connection is released before the method returns.
        /// </summary>
        public DataSet DepartmentGet(int departmentId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_department_prep"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@department_id", DbType.Int32, departmentId);
                return _db.ExecuteDataSet(cmd);
            }
        }

        public int DepartmentSave(int loggedInUser, quateBex.nBusObjInterfaces.nSchool.IDepartment department)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.department_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                // Output values exist only once the command has run, which is why the read-back
                // comes after ExecuteNonQuery. Reading the parameter earlier would see only the
                // value that was sent in.
                _db.AddInOutParameter(cmd, "@department_id", DbType.Int32, department.DepartmentId);
                _db.AddInParameter(cmd, "@short_description", DbType.String, department.ShortDescription);
                _db.AddInParameter(cmd, "@academic_ind", DbType.Boolean, department.AcademicInd);
                _db.AddInParameter(cmd, "@greeting", DbType.String, department.Greeting);
                // @sort_order is left out when SortOrder has no value, so the procedure's own
                // default applies instead of NULL.
                if (department.SortOrder.HasValue)
                {
                    _db.AddInParameter(cmd, "@sort_order", DbType.Int32, department.SortOrder);
                }
                _db.AddInParameter(cmd, "@inactive", DbType.Boolean, department.Inactive);
                _db.AddInParameter(cmd, "@publish_ind", DbType.Boolean, department.PublishInd);
                // The level list travels as XML in a parameter named @level_num.
                // DepartmentWithOfferdCourse and DepartmentEmployeeSave use a parameter of the
                // same name for a single Int32 instead.
                _db.AddInParameter(cmd, "@level_num", DbType.Xml, department.LevelListXml);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // @offering_type is fixed at 1 for every save made through this method.
                _db.AddInParameter(cmd, "@offering_type", DbType.Int32, 1);
                _db.AddInParameter(cmd, "@schedule_weight", DbType.Int32, department.ScheduleWeight);

                _db.ExecuteNonQuery(cmd);
                return _db.GetParameterValueOrDefault<int>(cmd, "@department_id");
            }
        }

        /// <summary>
        /// Deletes a department using only the DepartmentId of the given object, and records
        /// loggedInUser as the last modifying user.
        /// </summary>
        public void DepartmentDelete(int loggedInUser, quateBex.nBusObjInterfaces.nSchool.IDepartment department)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.pd_department_delete"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@department_id", DbType.Int32, department.DepartmentId);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, loggedInUser);
                _db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Saves the staff of one department at one level in a single call. The chair is one user
        /// id, while the other employees travel together in employeeBlockList as one string.
        /// recType is forwarded unchanged, and masterUserId is recorded as the last modifying user.
        /// </summary>
        public void DepartmentEmployeeSave(int departmentId, int recType, int levelNum, int facultyUserIdChair, string employeeBlockList, int masterUserId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.department_employee_save"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@department_id", DbType.Int32, departmentId);
                _db.AddInParameter(cmd, "@rec_type", DbType.Int32, recType);
                _db.AddInParameter(cmd, "@level_num", DbType.Int32, levelNum);
                _db.AddInParameter(cmd, "@faculty_user_id_chair", DbType.Int32, facultyUserIdChair);
                _db.AddInParameter(cmd, "@employee_block_list", DbType.String, employeeBlockList);
                _db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, masterUserId);
                _db.ExecuteNonQuery(cmd);
            }
        }

        #endregion department

        #region fc_gateway

        /// <summary>
        /// Reads a gateway record for a category and key through the generic gateway procedure,
        /// returned as an open reader.
        /// </summary>
        public System.Data.IDataReader GatewayAccountGenericGet(int categoryId, int pk)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_gateway_generic_get"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// The two GatewayAccountGet overloads call different procedures. This one, with a pk,
        /// reads settings through fc_ccpe_settings_view, while the one-argument overload below
        /// lists gateway settings for a category. The compiler chooses by argument count, so
        /// dropping pk at a call site changes which procedure runs.
        /// </summary>
        public System.Data.IDataReader GatewayAccountGet(int categoryId, int pk)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.fc_ccpe_settings_view"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                _db.AddInParameter(cmd, "@pk", DbType.Int32, pk);
                return _db.ExecuteReader(cmd);
            }
        }

        /// <summary>
        /// Lists the gateway settings of one category through ddlb_gateway_settings, with no key
        /// filter.
        /// </summary>
        public System.Data.IDataReader GatewayAccountGet(int categoryId)
        {
            using (DbCommand cmd = _db.GetStoredProcCommand("dbo.ddlb_gateway_settings"))
            {
                _db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(cmd, "@category_id", DbType.Int32, categoryId);
                return _db.ExecuteReader(cmd);
            }
        }

        #endregion
    }
}
