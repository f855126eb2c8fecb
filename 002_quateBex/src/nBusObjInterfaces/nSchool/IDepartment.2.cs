/*
 * Declares a department on IBaseObj with an id, descriptive text, academic, inactive and publish
 * flags, an optional sort order, a schedule weight, and its levels held both as a typed list and
 * as an XML string.
 */
using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nSchool 
{
    public interface IDepartment:IBaseObj
    {
        int DepartmentId { get; set; }
        string ShortDescription { get; set; }
        bool AcademicInd { get; set; }
        string Greeting { get; set; }
        int? SortOrder { get; set; }
        bool Inactive { get; set; }
        bool PublishInd { get; set; }
        List<LevelsListItem> Levels { get; set; }
        string LevelListXml { get; set; }
        int ScheduleWeight { get; set; }
    }
}
