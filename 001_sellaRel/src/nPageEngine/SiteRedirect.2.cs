using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nPageEngine;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nPageEngine {

    /// <summary>
    /// Site Redirect class
    /// </summary>
    public class SiteRedirect : BaseObj, ISiteRedirect {

        /// <summary>
        /// error when cannot insert a duplicate
        /// </summary>
        protected const string ErrorDuplicateFromUrl = "Cannot insert duplicate";

        /// <summary>
        /// From Url
        /// </summary>
        [DALColumn("old_url")]
        public string FromUrl { get; set; }

        /// <summary>
        /// To Site Id
        /// </summary>
        [DALColumn("redirect_to_site_id")]
        public Int32? ToSiteId { get; set; }

        /// <summary>
        /// To Page Task Id
        /// </summary>
        [DALColumn("redirect_to_task_id")]
        public Int32? ToPageTaskId { get; set; }

        /// <summary>
        /// To Url
        /// </summary>
        [DALColumn("redirect_to_url")]
        public string ToUrl { get; set; }

        /// <summary>
        /// Active
        /// </summary>
        [DALColumn("active_ind")]
        public bool Active { get; set; }

        /// <summary>
        /// To Site Name
        /// </summary>
        [DALColumn("site_name")]
        public string ToSiteName { get; set; }

        /// <summary>
        /// To Page Name
        /// </summary>
        [DALColumn("page_name")]
        public string ToPageName { get; set; }

        /// <summary>
        /// To Page Url
        /// </summary>
        [DALColumn("page_url")]
        public string ToPageUrl { get; set; }

        /// <summary>
        /// Site Redirect Id
        /// </summary>
        [DALColumn("redirect_id")]
        [System.Runtime.Serialization.DataMember]
        public Int32? Id
        {
            get { return _internal_id; }
            set
            {
                MakeDirty();
                _internal_id = value;
            }
        }
        
        /// <summary>
        /// fetch a collection of Site Redirects
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="loggedInUserId">logged in user id</param>
        /// <param name="searchString">search string</param>
        /// <returns></returns>
        public static List<SiteRedirect> SiteRedirectListGet(int schoolId, int loggedInUserId, string searchString) {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SiteRedirect.SiteRedirectListGet", ActionType.GENERIC);
            IDbDataProviderForPageEngine dbProvider = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<SiteRedirect>(dbProvider.SiteRedirectListGet(searchString));
        }


        /// <summary>
        /// bulk action modifying the Site Redirects
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="loggedInUserId">logged in user id</param>
        /// <param name="active">active</param>
        /// <param name="ids">ids to modify</param>
        /// <returns></returns>
        public static bool SiteRedirectBulkActions(int schoolId, int loggedInUserId, int active, string ids) {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SiteRedirect.SiteRedirectBulkActions", ActionType.EDIT);
            IDbDataProviderForPageEngine dbProvider = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId);
            return dbProvider.SiteRedirectBulkActions(active, ids);
        }
        

        /// <summary>
        /// callback method to create object
        /// </summary>
        /// <param name="loggedInUserId">logged in user id</param>
        /// <returns></returns>
        protected override int CreateObject(int loggedInUserId) {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteRedirect.CreateObject", ActionType.EDIT);
            int output;
            try
            {
                var dbProvider = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value);
                output = dbProvider.SiteRedirectSave(loggedInUserId, this);
            }
            catch (SqlException ex)
            {
                if (ex.Message.Contains(ErrorDuplicateFromUrl))
                {
                    throw new cBLException("Duplicate From Url", ExceptionCode.DATABASE_TASK_ERROR, "DuplicateFromUrl", ex.Number.ToString());
                }
                else
                {
                    throw;
                }
            }
            return output;
        }


        /// <summary>
        /// callback method to update object
        /// </summary>
        /// <param name="loggedInUserId">logged in user id</param>
        /// <returns></returns>
        protected override int UpdateObject(int loggedInUserId) {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteRedirect.UpdateObject", ActionType.EDIT);
            try
            {
                var dbProvider = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value);
                return dbProvider.SiteRedirectSave(loggedInUserId, this);
            }
            catch (SqlException ex)
            {
                if (ex.Message.Contains(ErrorDuplicateFromUrl))
                {
                    throw new cBLException("Duplicate From Url", ExceptionCode.DATABASE_TASK_ERROR, "DuplicateFromUrl", ex.Number.ToString());
                }
                else
                {
                    throw;
                }
            }
        }
        
        /// <summary>
        /// callback method to delete
        /// </summary>
        /// <param name="loggedInUserId">logged in user id</param>
        /// <returns></returns>
        protected override int DeleteObject(int loggedInUserId) {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SiteRedirect.DeleteObject", ActionType.EDIT);

            if (Id == null) {
                throw new cBLException("ID must be not null and greater than zero.", ExceptionCode.NULL_VALUE);
            }

            var dbProvider = (IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(school_id.Value);
            return dbProvider.SiteRedirectDelete(loggedInUserId, this);
        }
    }
}
