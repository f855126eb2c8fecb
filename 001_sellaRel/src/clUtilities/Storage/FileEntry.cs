/*
 * One file of a DirectoryListing: its name, size in bytes and last write time.
 */
using System;

namespace clUtilities.Storage
{
    public class FileEntry
    {
        public string Name { get; set; }
        public long Size { get; set; }
        public DateTime LastModified { get; set; }
    }
}
