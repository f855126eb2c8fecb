/*
 * Scopes which candidates a checklist is applied to, using a flag plus school-year and grade-level
 * filters. Each filter array is also offered as a read-only XML string. Because those strings have
 * no setter, callers change the scope through this interface only by assigning the arrays.
 */
namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
  public interface IAdmChecklistCandidateApply : IBaseObj
  {
    /// <summary>
    /// Flag to indicate all candidates from the school should be added to the checklist
    /// </summary>
    bool ApplyToCandidates { get; set; }
    /// <summary>
    /// Get/set the School Years to scope for new associations
    /// </summary>
    string[] SchoolYears { get; set; }
    /// <summary>
    /// Get/set the Grade Levels to scope for new associations
    /// </summary>
    int[] GradeLevels { get; set; }
    /// <summary>
    /// Get a string for the Xml representation of School Years to scope for new associations
    /// </summary>
    string YearsXML { get; }
    /// <summary>
    /// Get a string fpr the Xml representation of Grade Levels to scope for new associations
    /// </summary>
    string GradesXML { get; }
  }
}
