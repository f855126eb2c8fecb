/*
 * Declares a get/set contract, inheriting IBaseObj, for a broadcast with status, title, message,
 * URL, begin and end times and banner or lightbox display flags.
 */
using System;
using System.Collections.Generic;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nBusObjInterfaces.nEmergencyBulletin
{
    public interface IEmergencyBulletin : IBaseObj
    {  
        int BroadcastId { get; set; }
        
        string Status { get; set; }
        
        string Title { get; set; }

        string Message { get; set; }

        string Url { get; set; }
        
        DateTime BeginDateTime { get; set; }

        DateTime EndDateTime { get; set; }

        bool DisplayAsLightbox { get; set; }

        bool DisplayAsBanner { get; set; }

        /// <summary>
        /// Sites and roles each appear three ways, as a list string, a typed list and an XML
        /// string; nothing in this contract keeps them in step.
        /// </summary>
        string SiteList { get; set; }

        string RoleList { get; set; }

        List<SitesListItem> Sites { get; set; }

        List<RoleListItem> Roles { get; set; }

        string SitesListXml { get; set; }

        string RolesListXml { get; set; }
    }
}
