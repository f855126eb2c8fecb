/*
 * Defines an infraction type with description, short form, sort order, approval, inactive and
 * faculty access flags, optional points, and grade level, access group and consequence lists as
 * XML strings.
 */

namespace quateBex.nBusObjInterfaces.nConduct
{
    public interface IInfraction : IBaseObj
    {
        int InfractionId { get; set; }
        string Description { get; set; }
        int SortOrder { get; set; }
        bool ApprovalRequired { get; set; }
        bool Inactive { get; set; }
        int? Points { get; set; }
        string GradeLevelXml { get; set; }
        string AccessGroupXml { get; set; }
        string ConsequenceListXml { get; set; }
        string InfractionShort { get; set; }
        bool FacultyAccessInd { get; set; }
    }
}
