using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data;

using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nPageEngine
{
    public class Site : BaseObj, quateBex.nBusObjInterfaces.nPageEngine.ISite
    {

        #region Properties

        public int SchoolId { get; set; }

        [DALColumn("site_id")]
        [DataMember]
        public int SiteId { get; set; }

        [DALColumn("short_description")]
        [DataMember]
        [DALColumn("description")]
        public string Description { get; set; }


        /// <summary>
        /// Gets or sets the site custom CSS.
        /// </summary>
        /// <value>The site custom CSS.</value>
        [DataMember]
        [DALColumn("style_custom_css")]
        public string CustomCss { get; set; } 

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets the site.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="siteId">The site id.</param>
        public static Site SiteGet(int schoolId, int siteId)
        {
            
            Site site = new Site { SchoolId = schoolId ,
                SiteId = siteId, Description ="Nothing"};
            

            return site;
        }

        /// <summary>
        /// Gets the sites.
        /// </summary>
        /// <returns>list of site for the school</returns>
        public static List<Site> SitesGet(int schoolId)
        {
            return SitesGet(schoolId, false);
        }

        /// <summary>
        /// Gets the sites.
        /// </summary>
        /// <returns>list of site list for the emergency bulletin</returns>
        public static List<Site> SitesGet(int schoolId, bool emergencyBulletinSites)
        {            
            IDataReader reader = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SitesGet(emergencyBulletinSites);
            return cCBO.FillList<Site>(reader);
        }

        /// <summary>
        /// Gets the site custom CSS.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="siteId">The site id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        public static Site SiteCustomCssGet(int schoolId, int siteId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Site.SiteCustomCssGet", clEnum.cEnum.ActionType.Get);
            IDataReader reader = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteStyleCustomGet(siteId);
            return cCBO.FillType<Site>(reader);
        }

        /// <summary>
        /// Updates the site custom CSS.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="loggedInUserId">The logged in user id.</param>
        public int SiteStyleCustomSave(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Site.SiteCustomCssUpdate", clEnum.cEnum.ActionType.Update);
            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteStyleCustomSave(loggedInUserId, this);
        }

        #endregion Methods
    }
}
