/*
 * Declares the get/set contract, inheriting IBaseObj, for an event record: an id and optional
 * registration link, a DateTime start and end, location and signup contact text, descriptions,
 * recurrence fields and featured settings; it holds no logic, so implementers own any rule between
 * StartDate and EndDate.
 */
using System;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IEvent : IBaseObj
    {
        int EventId { get; set; }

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
        
        int RecurrenceId {get;set;}

        bool DetachRecurrence { get; set; }

        bool WebApi { get; set; }

        bool Featured { get; set; }

        /// <summary>
        /// Nullable, unlike StartDate and EndDate, so a feature date can be absent; nothing in this
        /// contract ties it to Featured.
        /// </summary>
        DateTime? FeatureDate { get; set; }

    }
}
