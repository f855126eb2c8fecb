/*
 * Describes a page-engine site and reads or saves its custom stylesheet through the page engine
 * provider. SitesGet lists sites, passing an emergencyBulletinSites flag that defaults to false.
 * SiteCustomCssGet loads a Site with CustomCss filled, and SiteStyleCustomSave writes this object
 * back.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nPageEngine;
using quateBex.nDalInterfaces;

namespace sellaRel.nPageEngine
{
    [DataContract]
    public class Site : BaseObj, ISite
    {
        [DataMember]
        public int SchoolId { get; set; }

        [DataMember]
        [DALColumn("site_id")]
        public int SiteId { get; set; }

        /// <summary>
        /// Mapped to both description and short_description, so result sets that use either name
        /// can fill it.
        /// </summary>
        [DataMember]
        [DALColumn("description")]
        [DALColumn("short_description")]
        public string Description { get; set; }

        [DataMember]
        [DALColumn("style_custom_css")]
        public string CustomCss { get; set; }

        /// <summary>
        /// Builds the object in memory without a database call; Description is fixed text, not read
        /// from storage.
        /// </summary>
        public static Site SiteGet(int schoolId, int siteId)
        {
            return new Site { SchoolId = schoolId, SiteId = siteId, Description = "Nothing" };
        }

        public static List<Site> SitesGet(int schoolId)
        {
            return SitesGet(schoolId, false);
        }

        public static List<Site> SitesGet(int schoolId, bool emergencyBulletinSites)
        {
            var dr = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SitesGet(emergencyBulletinSites);

            return cCBO.FillList<Site>(dr);
        }

        public static Site SiteCustomCssGet(int schoolId, int siteId, int loggedInUserId)
        {
            var dr = ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteStyleCustomGet(siteId);

            return cCBO.FillType<Site>(dr);
        }

        /// <summary>
        /// Picks the provider by the schoolId argument, not by the SchoolId property, and passes
        /// the whole object to be saved.
        /// </summary>
        public int SiteStyleCustomSave(int schoolId, int loggedInUserId)
        {
            return ((IDbDataProviderForPageEngine)DbProviderFactory.GetDbProvider(schoolId)).SiteStyleCustomSave(loggedInUserId, this);
        }

    }
}
