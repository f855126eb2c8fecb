/*
 * Holds one conduct report: the infraction, the students as XML, when and where it happened,
 * internal and external descriptions, points, consequences and access groups as XML, notes, draft
 * and status, and a send flag.
 */
using System;

namespace quateBex.nBusObjInterfaces.nConduct
{
    public interface IConductReport : IBaseObj
    {
        int InfractionId { get; set; }
        string StudentIdXml { get; set; }
        DateTime OccurredOnDate { get; set; }
        /// <summary>
        /// Nullable and kept apart from OccurredOnDate, so a report may have a date without a time.
        /// </summary>
        DateTime? OccurredOnTime { get; set; }
        string DescriptionExternal { get; set; }
        string DescriptionInternal { get; set; }
        string Location { get; set; }
        bool DraftInd { get; set; }
        int ReportedInfractionId { get; set; }
        string ExternalDescription { get; set; }
        int Points { get; set; }
        string ConsequenceListXml { get; set; }
        string Notes { get; set; }
        string AccessGroupXml { get; set; }
        int StatusInd { get; set; }
        bool Send { get; set; }
    }
}
