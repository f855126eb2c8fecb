using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;
using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IAttachmentFile
  {
    string Attachment { get; set; }
    string AttachmentTemp { get; set; }
    string AttachmentRemove { get; set; }
    string Path { get; set; }
    /// <summary>
    /// Read only download access for UI actions
    /// </summary>
    string DownloadHref { get; }
    /// <summary>
    /// Read only Open access for UI actions
    /// </summary>
    string OpenHref { get; }
    List<string> FieldsToNull { get; set; }
    bool ManageAttachment(int schoolId, int loggedInUserId, string targetPath, bool useStandardDimensions = false);
    bool ManageAttachment(int schoolId, int loggedInUserId, string targetPath, bool processExistingFile, bool useStandardDimensions = false);
  }
}
