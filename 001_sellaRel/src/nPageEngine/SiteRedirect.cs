/*
 * Holds one URL redirect: the old URL it matches, a target given as a site, a page task or a URL,
 * an active flag, and names of the target for display. Static methods list redirects by search
 * text and apply a bulk active change to a set of ids through the per-school provider. Create and
 * update both go to SiteRedirectSave, turning a duplicate-key database error on the old URL into a
 * business exception with its own code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nPageEngine;
using quateBex.nDalInterfaces;

namespace sellaRel.nPageEngine
{
    [DataContract]
    public class SiteRedirect : BaseObj, ISiteRedirect
    {   
        #region Field Variables
        /// <summary>
        /// Matched as a substring of the SqlException message, so the translation depends on the
        /// wording of the database error.
        /// </summary>
        protected const string ErrorDuplicateFromUrl = "Cannot insert duplicate";
        #endregion

        #region Properties
        /// <summary>
        /// Only Id calls MakeDirty; the other properties are plain auto-properties.
        /// </summary>
        [DataMember]
        [DALColumn("redirect_id")]
        public int? Id
        {
            set
            {
                MakeDirty();
                _internal_id = value;
            }
            get { return _internal_id; }
        }

        [DataMember]
        [DALColumn("old_url")]
        public string FromUrl { get; set; }

        [DataMember]
        [DALColumn("redirect_to_site_id")]        
        public int? ToSiteId { get; set; }

        [DataMember]
        [DALColumn("redirect_to_task_id")]        
        public int? ToPageTaskId { get; set; }

        [DataMember]
        [DALColumn("redirect_to_url")]        
        public string ToUrl { get; set; }

        [DataMember]
        [DALColumn("active_ind")]        
        public bool Active { get; set; }

        [DataMember]
        [DALColumn("site_name")]        
        public string ToSiteName { get; set; }

        [DataMember]
        [DALColumn("page_name")]        
        public string ToPageName { get; set; }

        [DataMember]
        [DALColumn("page_url")]        
        public string ToPageUrl { get; set; }
        #endregion

        #region Methods
        public static List<SiteRedirect> SiteRedirectListGet(int schoolId, int loggedInUserId, string searchString)
        {
            return cCBO.FillList<SiteRedirect>(DbProviderFactory.GetDbProvider(schoolId).SiteRedirectListGet(searchString));
        }

        public static bool SiteRedirectBulkActions(int schoolId, int loggedInUserId, int active, string ids)
        {
            return DbProviderFactory.GetDbProvider(schoolId).SiteRedirectBulkActions(active, ids);
        }
        
        /// <summary>
        /// The duplicate case carries the SQL error number as a string; any other SqlException is
        /// rethrown with throw; so its original stack trace is kept.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            int i;
            try { i = DbProviderFactory.GetDbProvider(school_id.Value).SiteRedirectSave(loggedInUserId, this); }
            catch (System.Data.SqlClient.SqlException ex)
            {
                if (ex.Message.Contains(ErrorDuplicateFromUrl))
                    throw new cBLException("Duplicate From Url", ExceptionCode.DuplicateFromUrl, "DuplicateFromUrl", ex.Number.ToString());
                throw;
            }
            return i;
        }
        
        /// <summary>
        /// Same save call and error translation as CreateObject.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            int i;
            try { i = DbProviderFactory.GetDbProvider(school_id.Value).SiteRedirectSave(loggedInUserId, this); }
            catch (System.Data.SqlClient.SqlException ex)
            {
                if (ex.Message.Contains(ErrorDuplicateFromUrl))
                    throw new cBLException("Duplicate From Url", ExceptionCode.DuplicateFromUrl, "DuplicateFromUrl", ex.Number.ToString());
                throw;
            }
            return i;
        }
        
        /// <summary>
        /// Only a null Id is rejected before the delete reaches the provider.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            if (Id == null)
            {
                throw new cBLException("ID must be not null and greater than zero.", ExceptionCode.EntityMustHavePositiveId);
            }

            return DbProviderFactory.GetDbProvider(school_id.Value).SiteRedirectDelete(loggedInUserId, this);
        }
        #endregion

    }
}
