/*
 * Copies a file only when all of its preconditions hold, and otherwise does nothing.
 */
namespace sellaRel.nTools
{
    using System.IO;
    using System.Web;
    using sellaRel;

    /// <summary>Represents the sellaRel.nTools.FileSystem.</summary>
    public class FileSystem : IFileSystem
    {
        #region methods

        /// <summary>Copies the source file to the destination </summary>
        /// <param name="source"> The source. </param>
        /// <param name="destination"> The destination. </param>
        public void CopyFile(string source, string destination)
        {
            // A blank path, a destination that is not an existing directory, or a missing source
            // file each ends the call silently, with no copy and no exception. Callers cannot tell
            // a skipped copy from one that ran.
            if (!string.IsNullOrWhiteSpace(source))
            {
                if (!string.IsNullOrWhiteSpace(destination))
                {
                    if (Directory.Exists(destination))
                    {
                        if (File.Exists(source))
                        {
                            File.Copy(source, Path.Combine(destination, Path.GetFileName(source)));
                        }
                    }
                }
            }
        }

        #endregion
    }
}
