/*
 * Plain holder for one file's details, built from a user, folder and file id plus name, type,
 * description, size, dimensions and creation date. The class adds no mapping attributes, logging
 * or database calls of its own. The single static method builds a new list and returns it without
 * reading its arguments.
 */
using System;
using System.Collections.Generic;

namespace sellaRel.nFileManager
{
    public class cFile : BaseObj
    {
        private int _UserID;
        private int _FolderID;
        private int _FileID;
        private string _FileType;
        private string _FileName;
        private string _Description;
        /// <summary>
        /// Nullable, so a file with no width recorded holds null rather than 0; Height follows the
        /// same rule.
        /// </summary>
        private int? _Width;
        private int? _Height;
        /// <summary>
        /// A long rather than an int, so sizes above int.MaxValue bytes (about 2 GB) still fit.
        /// </summary>
        private long _FileSize;
        private DateTime _CreateDate;

        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        public int FolderID
        {
            get { return _FolderID; }
            set { _FolderID = value; }
        }

        public int FileID
        {
            get { return _FileID; }
            set { _FileID = value; }
        }

        public string FileType
        {
            get { return _FileType; }
            set { _FileType = value; }
        }

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public int? Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        public int? Height
        {
            get { return _Height; }
            set { _Height = value; }
        }

        public long FileSize
        {
            get { return _FileSize; }
            set { _FileSize = value; }
        }

        public DateTime CreateDate
        {
            get { return _CreateDate; }
            set { _CreateDate = value; }
        }


        //Place holder for the file manager.
        //Represents what is needed for the User Files interface.
        public static List<cFile> UserFilesGet(int SchoolID, int UserID)
        {
            // Built fresh on each call and returned with nothing added, so callers get a non-null
            // list they can iterate without a check.
            List<cFile> lst = new List<cFile>();

            return lst;
        }
    }
}
