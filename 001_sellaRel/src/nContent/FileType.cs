/*
 * Describes a file type by name, id and extension, and loads every file type from a school's
 * download data provider in one call.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nContent
{
    [DataContract]
    public class FileType
    {
        #region DataObject
        [DataMember]
        [DALColumn("filetype")]
        public string fileType { get; set; }
        
        [DataMember]
        [DALColumn("filetype_id")]
        public int fileTypeId { get; set; }

        [DataMember]
        [DALColumn("extension")]
        public string Extension { get; set; }
        #endregion //DataObject

        /// <summary>
        /// Takes no filter or paging; the provider's whole reader goes straight into cCBO.FillList.
        /// </summary>
        public static List<FileType> FileTypesGet(int schoolId)
        { 
            quateBex.nDalInterfaces.IDbDataProviderForDownload dataProvider =
               (quateBex.nDalInterfaces.IDbDataProviderForDownload)DbProviderFactory.GetDbProvider(schoolId);

            IDataReader dr = dataProvider.FileTypesGet();

            return cCBO.FillList<FileType>(dr);
        }
    }

}
