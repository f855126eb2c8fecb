/*
 * Contract for an attachment. It holds the current, temporary and to-remove file names, the folder
 * and path, get-only download and open links, and auth token data. ManageAttachment takes a
 * school, user and target path and returns a bool.
 */
using System.Collections.Generic;
using clEnum;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IAttachmentFile
    {
        string Attachment { get; set; }
        string AttachmentTemp { get; set; }
        string AttachmentRemove { get; set; }
        string Folder { get; set; }
        string Path { get; set; }
        bool EncodeUrls { get; set; }
        string DownloadHref { get; }
        string OpenHref { get; }
        
        string AuthToken { get; set; }
        int? Authenticator { get; set; }
        List<string> FieldsToNull { get; set; }
        bool ManageAttachment(int schoolId, int loggedInUserId, string targetPath, bool useStandardDimensions = false);
        /// <summary>
        /// A call with a single bool binds to the overload above, because C# prefers the candidate
        /// that needs no omitted optional arguments. Pass two bools to reach this overload.
        /// </summary>
        bool ManageAttachment(int schoolId, int loggedInUserId, string targetPath, bool processExistingFile, bool useStandardDimensions = false);

    }

}
