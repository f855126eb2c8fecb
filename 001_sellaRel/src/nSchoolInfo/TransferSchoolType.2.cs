using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using sellaRel;

using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nSchoolInfo
{
    /// <summary>
    /// Class Definition for TransferSchoolType
    /// DESCRIPTION:  
    /// Transfer school types for application school that the previous school has attended
    /// This object is filled using cCBO.FillList and cDAO.DataDBReader()
    /// </summary>

    [DataContract]
    public class TransferSchoolType
    {        
        //
        // P r i v a t e   V a r i a b l e s
        //

        private int _transferSchoolTypeId;

        private String _shortDescription;

        //
        // P u b l i c   A c c e s s o r s
        //

        [DataMember]
        [DALColumn("transfer_school_type_id")]
        public int TransferSchoolTypeId
        {
            get { return _transferSchoolTypeId; }
            set { _transferSchoolTypeId = value; }
        }
        [DataMember]
        [DALColumn("transfer_school_type_description")]
        public string ShortDescription
        {
            get { return _shortDescription; }
            set { _shortDescription = value; }
        }

        //
        // S t a t i c   F u n c t i o n s
        //

        public static List<TransferSchoolType> TransferSchoolTypeList(Int32 schoolId, Int32 loggedInUserId)
        {
            // create a new database logging record
            cLogger.LogBLAction(schoolId, loggedInUserId, "TransferSchoolType.TransferSchoolTypeList", clEnum.cEnum.ActionType.Read);

            List<TransferSchoolType> ret = null;

            // get the database provider 
            IDbDataProviderForTransferSchool dal = (IDbDataProviderForTransferSchool)DbProviderFactory.GetDbProvider(schoolId);

            using (IDataReader iDR = dal.TransferSchoolTypeList())
            {
                ret = cCBO.FillList<TransferSchoolType>(iDR, false);
            }
            return ret;
        }
    }
}
