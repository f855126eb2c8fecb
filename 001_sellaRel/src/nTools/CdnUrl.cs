/*
 * Loads the content-delivery base addresses configured for a school from its database into CdnUrl
 * objects, one per row.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nTools;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace sellaRel.nTools
{
	[DataContract,Serializable]
    public class CdnUrl: BaseObj,ICdnUrl
    {
		[DataMember]
		[DALColumn("file_path_type_id")]
        public int FilePathTypeId { get; set; }
		[DataMember]
		[DALColumn("description")]
        public string Description { get; set; }
		[DataMember]
        public string Url
        {
            // Computed, not loaded, and scheme-relative: a base of x gives //x. A null or empty
            // base gives an empty string rather than a bare //.
            get 
            {
				if (!string.IsNullOrEmpty(BaseUrl))
				{ return "//" + BaseUrl; }
				return "";
            }
        }
		[DataMember]
		[DALColumn("url")]
        public string BaseUrl { get; set; }

        public static List<CdnUrl> CdnUrlGet (int schoolId)
        {
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).CdnUrlGet();
            List<CdnUrl> returnValue = cCBO.FillList<CdnUrl>(rdr);
            return returnValue;
        }


    }
}
