/*
 * Describes files for the school's file manager and turns a public directory listing into a list
 * of these records. FileSystemWrapperForOldCode builds the storage FileSystem from the school and
 * user ids and asks it for one directory's public listing. It then maps each entry's name, size
 * and last-modified time into a cFile.
 */
namespace sellaRel.nFileManager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using quateBex;
    using quateBex.nDalInterfaces;
    using System.Data;
    using System.Runtime.Serialization;
    using clUtilities.Storage;

    [DataContract]
    public class cFile : BaseObj
    {
        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        public int FolderID { get; set; }

        [DataMember]
        public int FileID { get; set; }

        [DataMember]
        public string FileType { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int? Width { get; set; }

        [DataMember]
        public int? Height { get; set; }

        [DataMember]
        public long FileSize { get; set; }

        [DataMember]
        public DateTime CreateDate { get; set; }

        public static List<cFile> UserFilesGet(int SchoolID, int UserID)
        {
            List<cFile> results = new List<cFile>();

            return results;
        }

        public static List<cFile> FileSystemWrapperForOldCode(int schoolId, int userId, string directoryPath)
        {
            FileSystem fileSystem = new FileSystem(schoolId, userId);

            var publicFileList = fileSystem.ListPublicDirectory(directoryPath, null);

            var results = new List<cFile>();

            // An empty listing returns an empty list, never null.
            if (publicFileList.Count == 0)
            {
                return results;
            }

            // FileID is the 1-based position in the listing, so the third file gets 3, and ids
            // shift if the listing order changes. Width and Height are the same fixed value for
            // every file. FolderID, UserID, FileType and Description keep their defaults.
            results.AddRange(publicFileList.Items.Select((file, index) => new cFile()
            {
                FileSize = file.Size,
                FileName = file.Name,
                FileID =  index + 1, //these are entirely fake...the file system doesn't deal this way
                Width = 1000,
                Height = 1000,
                CreateDate = file.LastModified
            }));
            
            return results;
        }

    }
}
