/*
 * Describes an emergency bulletin: its id, status, title, message and URL, begin and end times,
 * lightbox and banner display flags, and its target sites and roles held in three forms.
 */
using System;
using System.Collections.Generic;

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
		/// The sites and roles exist as plain strings, as typed lists, and as XML strings, and the
		/// interface keeps no rule tying these forms together.
		/// </summary>
		string SiteList { get; set; }
		string RoleList { get; set; }

		List<SitesListItem> Sites { get; set; }

		List<RoleListItem> Roles { get; set; }

		string SitesListXml { get; set; }

		string RolesListXml { get; set; }
	}
}
