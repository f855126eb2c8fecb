/*
 * Moves, copies and deletes a school's files on the local file system. Uploads wait in the temp
 * folder (setting pdTempPhysicalPath); kept files live under the images root (setting
 * ftpimagesPhysicalPath) in <school id>\<section>. Names given with backslashes work on any
 * platform. A file that is not there is skipped, never an error.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;

namespace clFileUtils.nLocal
{
    public class cFile
    {
        /// <summary>Temp folder, ending with a separator so a file name can be appended.</summary>
        public string _strTempPath;

        /// <summary>Images root of all schools, ending with a separator.</summary>
        public string _strFtpImagesPath;

        private readonly int _schoolId;

        public cFile(int schoolId, int userId)
        {
            _schoolId = schoolId;
            _strTempPath = FolderSetting("pdTempPhysicalPath");
            _strFtpImagesPath = FolderSetting("ftpimagesPhysicalPath");
        }

        public string TempPath
        {
            get { return _strTempPath; }
        }

        public string FtpImagesPath
        {
            get { return _strFtpImagesPath; }
        }

        /// <summary>The extension without its dot, e.g. "jpg" for c:\temp\a.jpg.</summary>
        public string GetExtension(string fileName)
        {
            return Path.GetExtension(LocalPath(fileName)).TrimStart('.');
        }

        /// <summary>A name not yet used in the temp folder, keeping the extension of sourceFile.</summary>
        public string GenerateTempFileName(string sourceFile)
        {
            return Guid.NewGuid().ToString("N") + Path.GetExtension(LocalPath(sourceFile));
        }

        /// <summary>Copies a school file from folder into the temp folder under the same name.</summary>
        public void MoveToTemp(string fileName, string folder)
        {
            string source = Path.Combine(SchoolFolder(folder), LocalPath(fileName));
            if (!File.Exists(source))
                return;
            Directory.CreateDirectory(_strTempPath);
            File.Copy(source, Path.Combine(_strTempPath, LocalPath(fileName)), true);
        }

        /// <summary>
        /// Moves tempFileName out of the temp folder into the school's section folder (and its
        /// sub folders) as fileName, replacing a file of that name.
        /// </summary>
        public void MoveToFtpImages(string tempFileName, string fileName, string section, string[] subFolders = null)
        {
            if (string.IsNullOrEmpty(tempFileName) || string.IsNullOrEmpty(fileName))
                return;
            string source = Path.Combine(_strTempPath, LocalPath(tempFileName));
            if (!File.Exists(source))
                return;

            string folder = SchoolFolder(section);
            if (subFolders != null)
            {
                foreach (string sub in subFolders)
                    folder = Path.Combine(folder, LocalPath(sub));
            }
            Directory.CreateDirectory(folder);

            string target = Path.Combine(folder, LocalPath(fileName));
            if (File.Exists(target))
                File.Delete(target);
            File.Move(source, target);
        }

        public void DeleteFile(string section, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return;
            Delete(Path.Combine(SchoolFolder(section), LocalPath(fileName)));
        }

        /// <summary>
        /// Deletes a stored image of the section together with the sized copies kept beside it
        /// (the large_, thumb_ and zoom_ files of the same name).
        /// </summary>
        public void DeleteExistingImage(string fileName, string section)
        {
            if (string.IsNullOrEmpty(fileName))
                return;
            string name = Path.GetFileName(LocalPath(fileName));
            foreach (string prefix in new[] { "large_", "thumb_", "zoom_" })
            {
                if (name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    name = name.Substring(prefix.Length);
            }
            string folder = SchoolFolder(section);
            Delete(Path.Combine(folder, name));
            foreach (string prefix in new[] { "large_", "thumb_", "zoom_" })
                Delete(Path.Combine(folder, prefix + name));
        }

        public void DeleteFromTemp(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return;
            Delete(Path.Combine(_strTempPath, LocalPath(fileName)));
        }

        /// <summary>
        /// Writes a copy of the temp image sourceName that fits maxWidth x maxHeight into the temp
        /// folder and returns its name: prefix (thumb_ by default) then a new unique name.
        /// </summary>
        public string SaveImageToTemp(string sourceName, int maxWidth, int maxHeight, string prefix)
        {
            string newName = (prefix ?? "thumb_") + GenerateTempFileName(sourceName);
            cImage.ResizeTo(Path.Combine(_strTempPath, LocalPath(sourceName)), Path.Combine(_strTempPath, newName), maxWidth, maxHeight);
            return newName;
        }

        public int GetImageWidth(string physicalPath)
        {
            using (Image image = Image.FromFile(LocalPath(physicalPath)))
                return image.Width;
        }

        public int GetImageHeight(string physicalPath)
        {
            using (Image image = Image.FromFile(LocalPath(physicalPath)))
                return image.Height;
        }

        /// <summary>The size of photo fitted into maxWidth x maxHeight; -1 leaves a side unbounded.</summary>
        public Size ScalePhotoDimensions(Image photo, int maxWidth, int maxHeight)
        {
            return cImage.FitSize(photo.Width, photo.Height, maxWidth, maxHeight);
        }

        /// <summary>
        /// Copies a school file to the remote file store, kept as a folder of this machine named by
        /// the setting remoteStoragePhysicalPath (<school id>\<folder>\<destination>). Without
        /// that setting the local copy is the only one and nothing is done.
        /// </summary>
        public void MoveToAmazon(string filePath, string destination, string folder)
        {
            string root = FolderSetting("remoteStoragePhysicalPath");
            if (string.IsNullOrEmpty(root) || !File.Exists(LocalPath(filePath)))
                return;
            string target = Path.Combine(root, _schoolId.ToString(), LocalPath(folder ?? string.Empty));
            Directory.CreateDirectory(target);
            File.Copy(LocalPath(filePath), Path.Combine(target, LocalPath(destination)), true);
        }

        private string SchoolFolder(string section)
        {
            return Path.Combine(_strFtpImagesPath, _schoolId.ToString(), LocalPath(section ?? string.Empty));
        }

        private static void Delete(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
        }

        internal static string FolderSetting(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            value = LocalPath(value);
            return value.EndsWith(Path.DirectorySeparatorChar.ToString()) ? value : value + Path.DirectorySeparatorChar;
        }

        /// <summary>Turns the backslashes of a stored path into this platform's separator.</summary>
        internal static string LocalPath(string path)
        {
            return path == null ? null : path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }
    }
}
