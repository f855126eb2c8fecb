/*
 * Describes one file type (name, id and extension) mapped to columns by DALColumn, and loads the
 * school's list through its download data provider and cCBO.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nContent
{
    /// <summary>
    /// Unlike the other content classes, it neither derives from BaseObj nor carries DataContract
    /// attributes.
    /// </summary>
    public class FileType
    {
        #region Private Variables

        private string _fileType;
        private int _fileTypeId;
        private string _extension;

        #endregion

        #region Properties

        [DALColumn("filetype")]
        public string fileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

        [DALColumn("filetype_id")]
        public int fileTypeId
        {
            get { return _fileTypeId; }
            set { _fileTypeId = value; }
        }

        [DALColumn("extension")]
        public String Extension
        {
            get { return _extension; }
            set { _extension = value; }
        }
        
        #endregion

        #region "== PUBLIC STATIC METHODS =="

        /// <summary>
        /// Needs only the school id: no user id is passed and no action is logged before the read.
        /// </summary>
        public static List<FileType> FileTypesGet(int schoolId)
        {
            cList<FileType> list = cCBO.FillList<FileType>(((IDbDataProviderForDownload)DbProviderFactory.GetDbProvider(schoolId)).FileTypesGet());
            return list;
        }
        #endregion
    }
}
