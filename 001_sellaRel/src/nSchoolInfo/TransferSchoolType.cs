/*
 * Lists the transfer school types available to a school as id and description pairs; it has no
 * save or delete path and does not derive from BaseObj.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using sellaRel.nTools;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nDalInterfaces;

namespace sellaRel.nSchoolInfo
{
    [DataContract]
    public class TransferSchoolType
    {
        [DALColumn("transfer_school_type_id"), DataMember]
        public int TransferSchoolTypeId
        {
            get; set;
        }

        [DataMember, DALColumn("transfer_school_type_description")]
        public string ShortDescription
        {
            get;
            set;
        }

        #region static methods

        /// <summary>
        /// The using block closes the reader once cCBO.FillList has built the list from the
        /// provider's rows for this school.
        /// </summary>
        public static List<TransferSchoolType> TransferSchoolTypeList(int schoolId, int loggedInUserId)
        {
            List<TransferSchoolType> list = null;

            using (IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).TransferSchoolTypeList())
            {
                list = cCBO.FillList<TransferSchoolType>(rdr, false);
            }

            return list;
        }

        #endregion
    }
}
