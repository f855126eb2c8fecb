/*
 * The files of one folder of a school's storage, as FileSystem.ListPublicDirectory returns them.
 */
using System.Collections.Generic;

namespace clUtilities.Storage
{
    public class DirectoryListing
    {
        public DirectoryListing()
        {
            Items = new List<FileEntry>();
        }

        public List<FileEntry> Items { get; private set; }

        public int Count
        {
            get { return Items.Count; }
        }
    }
}
