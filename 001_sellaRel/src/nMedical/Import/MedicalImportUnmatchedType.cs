using quateBex;
using quateBex.nBusObjInterfaces.nMedical.Import;
using clEnum;

namespace sellaRel.nMedical.Import
{
  /// <summary>
  /// Medical import unmatched type class.
  /// </summary>
  public class MedicalImportUnmatchedType : IMedicalImportUnmatchedType
  {
    #region Properties

    /// <summary>
    /// Gets or sets the import type code.
    /// </summary>
    [DALColumn("import_type_code")]
    public cEnum.MedicalImportType ImportTypeCode { get; set; }

    /// <summary>
    /// Gets or sets the unmatched count.
    /// </summary>
    [DALColumn("unmatched_count")]
    public int UnmatchedCount { get; set; }
    #endregion
  }
}
