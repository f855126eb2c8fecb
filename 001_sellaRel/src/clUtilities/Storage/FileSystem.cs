/*
 * A school's file storage on the local file system: the folder <images root>\<school id>, the
 * images root being the setting ftpimagesPhysicalPath. Paths are relative to that folder and may
 * use backslashes. Uploads are taken from the temp folder (setting pdTempPhysicalPath).
 */
using System.IO;
using System.Linq;
using clFileUtils.nLocal;

namespace clUtilities.Storage
{
    public class FileSystem
    {
        private readonly string _root;
        private readonly string _tempPath;

        public FileSystem(int schoolId, int userId)
        {
            _root = Path.Combine(cFile.FolderSetting("ftpimagesPhysicalPath"), schoolId.ToString());
            _tempPath = cFile.FolderSetting("pdTempPhysicalPath");
        }

        /// <summary>Deletes the file at relativePath; a missing file is skipped.</summary>
        public void Delete(string relativePath)
        {
            string path = FullPath(relativePath);
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>Moves the temp file tempName into folder as newName, replacing a file of that name.</summary>
        public void MoveFromTemp(string tempName, string newName, string folder)
        {
            MoveFile(Path.Combine(_tempPath, cFile.LocalPath(tempName)), FullPath(Path.Combine(cFile.LocalPath(folder), cFile.LocalPath(newName))));
        }

        /// <summary>Moves a file of the school's storage to another place in it.</summary>
        public void MovePrivate(string sourcePath, string targetPath)
        {
            MoveFile(FullPath(sourcePath), FullPath(targetPath));
        }

        /// <summary>
        /// The files directly in directoryPath, by name; searchPattern (null for all) filters them
        /// as Directory.GetFiles does. A missing folder lists as empty.
        /// </summary>
        public DirectoryListing ListPublicDirectory(string directoryPath, string searchPattern)
        {
            var listing = new DirectoryListing();
            var folder = new DirectoryInfo(FullPath(directoryPath ?? string.Empty));
            if (folder.Exists)
            {
                listing.Items.AddRange(folder.GetFiles(searchPattern ?? "*").OrderBy(f => f.Name)
                    .Select(f => new FileEntry { Name = f.Name, Size = f.Length, LastModified = f.LastWriteTime }));
            }
            return listing;
        }

        private string FullPath(string relativePath)
        {
            return Path.Combine(_root, cFile.LocalPath(relativePath).TrimStart(Path.DirectorySeparatorChar));
        }

        private static void MoveFile(string source, string target)
        {
            if (!File.Exists(source))
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            if (File.Exists(target))
                File.Delete(target);
            File.Move(source, target);
        }
    }
}
