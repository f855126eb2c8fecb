/*
 * Handles student medical attachment records and their files. GenerateXml serializes attachments
 * for saving, and ManageAttachmentFiles then moves new files out of temp storage into the medical
 * folder or deletes files marked for removal. GetAttachment and GetAttachmentFromTemp build a
 * path, confine it to its base folder through GetPathWithin, and return the file decrypted with a
 * key tied to school and student. GetFileFunctions supplies the file helper for the school and
 * user.
 */
using System;
using quateBex;
using quateBex.nBusObjInterfaces.nTools;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nMedical;
using clFileUtils.nLocal;
using sellaRel.nTools;

namespace sellaRel.nMedical
{
    [DataContract]
    public class MedicalAttachment : BaseObj, IMedicalAttachment
    {
        [DALColumn("id")]
        [DataMember]
        public int? Id { get; set; }

        [DALColumn("original_filename")]
        [DataMember]
        public string OriginalFileName { get; set; }

        [DALColumn("filename")]
        [DataMember]
        public string FileName { get; set; }

        public int StudentId { get; set; }

        [DataMember]
        public bool? MarkForDelete { get; set; }

        #region IMedicalAttachment Members

        /// <summary>
        /// A null sequence returns an empty string, a null Id omits the id attribute, and
        /// mark_for_delete appears only when the flag is true, so false and null look the same.
        /// </summary>
        public static string GenerateXml(IEnumerable<MedicalAttachment> attachments)
        {
            string xml = "";
            if (attachments != null)
            {
                xml = attachments.ToXml("attachments", (writer, item) =>
                    {
                        if (item.Id != null)
                            writer.WriteAttributeString("id", item.Id.ToString());

                        writer.WriteAttributeString("original_filename", item.OriginalFileName);
                        writer.WriteAttributeString("filename", item.FileName);

                        if (item.MarkForDelete != null)
                        {
                            if (item.MarkForDelete.Value)
                                writer.WriteAttributeString("mark_for_delete", "1");
                        }
                    });
            }

            return xml;
        }

        public static void ManageAttachmentFiles (List<MedicalAttachment> attachments, string folderName,
                                                    int schoolId, int loggedInUserId)
        {
            if (attachments != null &&
                attachments.Count > 0)
            {
                cFile fileFuncs = GetFileFunctions(schoolId, loggedInUserId);

                string destFolder = "medical/" + folderName;

                foreach (MedicalAttachment attachment in attachments)
                {
                    // A name carrying any directory part, e.g. "sub/a.pdf" whose file name is
                    // "a.pdf", is rejected, which stops the loop after the earlier attachments
                    // were already handled.
                    if (Path.GetFileName(attachment.FileName) != attachment.FileName)
                    {
                        throw new ArgumentException("Invalid attachment file name.");
                    }

                    // A positive Id marks a stored attachment, while a null or non-positive Id
                    // marks a new upload still in temp.
                    if (attachment.Id != null &&
                        attachment.Id> 0)
                    {
                        // if the attachment already exists in the system we don't have to move it to
                        // ftp_images ... unless the file is marked for delete.
                        if (attachment.MarkForDelete != null &&
                            attachment.MarkForDelete.Value)
                        {
                            fileFuncs.DeleteFile(destFolder, attachment.FileName);
                        }
                    }
                    else
                    {
                        if (attachment.MarkForDelete != null &&
                            attachment.MarkForDelete.Value)
                        {
                            // if the attachment is a new attachment AND is mark for delete,
                            // we only need to delete it from the tmp folder and take no
                            // further action
                            fileFuncs.DeleteFromTemp(attachment.FileName);
                        }
                        else
                        {
                            // move to the ftp folder
                            fileFuncs.MoveToFtpImages(attachment.FileName, attachment.FileName, "medical", new string[] { folderName });
                            fileFuncs.DeleteFromTemp(attachment.FileName);
                        }
                    }
                }
            }
        }

        public static Stream GetAttachment(int schoolId, string recordType, string fileName, int studentId, int loggedInUserId)
        {
            // For school 12, record type "allergy" and file "x.pdf", this resolves to
            // <FtpImagesPath>/12/medical/allergy/x.pdf.
            string basePath = Path.Combine(GetFileFunctions(schoolId, loggedInUserId).FtpImagesPath,
                                            schoolId.ToString(),
                                            "medical");
            string filePath = GetPathWithin(basePath, Path.Combine(recordType, fileName));

            return GetAttachmentFromPath(schoolId, filePath, studentId);
        }

        public static Stream GetAttachmentFromTemp(int schoolId, string fileName, int studentId, int loggedInUserId )
        {
            string filePath = GetPathWithin(GetFileFunctions(schoolId, loggedInUserId).TempPath, fileName);

            return GetAttachmentFromPath(schoolId, filePath, studentId);
        }

        static Stream GetAttachmentFromPath(int schoolId, string filePath, int studentId)
        {
            // The source file is closed when this method returns, and decryption uses both school
            // and student ids.
            using (var stream = new FileStream(filePath, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                IStreamEncryptor encryptor = new MedicalAttachmentFileEncryptor(schoolId, studentId);

                return encryptor.DecryptStream(stream);
            }
        }

        /// <summary>
        /// Resolves the combined path and throws if it lands outside the base folder, e.g. a
        /// relative "../other/x.pdf" resolves above the base and is refused.
        /// </summary>
        static string GetPathWithin(string basePath, string relativePath)
        {
            // An empty or null base falls back to the current directory.
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            // The trailing separator prevents a sibling such as ".../medical2" from passing the
            // prefix test for ".../medical".
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;

            string fullPath = Path.GetFullPath(Path.Combine(baseFull, relativePath));
            if (!fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Access to the attachment path is denied.");

            return fullPath;
        }

        static cFile GetFileFunctions(int schoolId, int loggedInUserId)
        {
            FileUtility fUtils = new FileUtility(schoolId, loggedInUserId, null);

            return fUtils.fileFuncs;
        }
        #endregion
    }
}
