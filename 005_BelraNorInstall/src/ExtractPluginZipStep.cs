/*
 * Unpacks the zip file embedded in this executable into a folder named PLUGIN_FOLDER_NAME under
 * the install directory found earlier. The resource is first copied to a temporary file because
 * ZipFile opens archives by path. Each file entry is then extracted, replacing any existing file,
 * and the temporary file is deleted.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

namespace BelraNor.Install
{
    /// <summary>
    /// Copies the plugin to the install folder.
    /// </summary>
    class ExtractPluginZipStep : InstallStep
    {
        #region InstallStep Essentials
        public override string Description
        {
            get { return "Extracting plugin directory."; }
        }
        public override Func<InstallStepParameters, string> RunStep
        {
            get
            {
                return new Func<InstallStepParameters, string>((InstallStepParameters p) =>
                {
                    RaiseProgressChanged(Description, 0);
                    Assembly thisAssembly = Assembly.GetExecutingAssembly();
                    // The resource name is built from the default namespace, Properties and the
                    // file name, so renaming PLUGIN_FOLDER_NAME changes which resource is read.
                    Stream rs = thisAssembly.GetManifestResourceStream($"BelraNor.Install.Properties.{InstallHelper.PLUGIN_FOLDER_NAME}.zip");
                    string tempZipPath = Path.GetTempFileName();
                    // GetTempFileName creates an empty file, so appending writes the archive from
                    // its start.
                    using (rs)
                    using (Stream fileStream = new FileStream(tempZipPath, FileMode.Append, FileAccess.Write))
                    {
                        rs.CopyTo(fileStream);
                    }
                    RaiseProgressChanged(Description, 50);
                    string unzipLocation = Path.Combine(p.PluginInstallDirectory, InstallHelper.PLUGIN_FOLDER_NAME);
                    try
                    {
                    using (ZipArchive archive = ZipFile.OpenRead(tempZipPath))
                    {
                        // Entries ending in / are directory entries. Folders are created from each
                        // file's own path instead.
                        foreach (ZipArchiveEntry entry in archive.Entries.Where(entry => !entry.FullName.EndsWith("/")))
                        {
                            string entryPath = Path.Combine(unzipLocation, entry.FullName);
                            string entryDirectory = Path.GetDirectoryName(entryPath);
                            if (!Directory.Exists(entryDirectory))
                            {
                                Directory.CreateDirectory(entryDirectory);
                            }
                            // Passing true overwrites files left by an earlier install.
                            entry.ExtractToFile(entryPath, true);
                        }
                    }
                    }
                    finally
                    {
                        File.Delete(tempZipPath);
                    }
                    RaiseProgressChanged(Description, 100);
                    return "";
                });
            }
        }
        #endregion
    }
}
