/*
 * Describes a calendar event: its id, an optional registration, start and end times, location and
 * room, signup email, descriptions and title, recurrence data, and feature settings.
 */
using System;

namespace quateBex.nBusObjInterfaces.nContent
{

	public interface IEvent : IBaseObj
	{
		int EventId { get; set; }

		/// <summary>
		/// This id is nullable, so an event may have no registration.
		/// </summary>
		int? RegistrationId { get; set; }

		string RegistrationShortDescription { get; set; }

		DateTime StartDate { get; set; }

		DateTime EndDate { get; set; }

		string Location { get; set; }


		int BuildingRoomId { get; set; }


		string SignupEmail { get; set; }


		string EmailDisplayName { get; set; }


		string BriefDescription { get; set; }


		string Description { get; set; }


		string Title { get; set; }


		string Recurrence { get; set; }


		string RecurrencePattern { get; set; }


		/// <summary>
		/// RecurrenceId sits beside the Recurrence and RecurrencePattern strings, and
		/// DetachRecurrence is a separate flag.
		/// </summary>
		int RecurrenceId { get; set; }


		bool DetachRecurrence { get; set; }


		bool WebApi { get; set; }


		bool Featured { get; set; }


		/// <summary>
		/// FeatureDate is nullable and is set apart from Featured, so the interface does not
		/// require a date when Featured is true.
		/// </summary>
		DateTime? FeatureDate { get; set; }
	}
}
