/*
 * Lists, reads, saves and deletes transfer schools, lists their types and saves their status.
 * Every write takes the acting user's id plus the whole ITransferSchool object rather than a bare
 * id.
 */
using System;
using System.Data;

using quateBex.nBusObjInterfaces.nSchoolInfo;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForTransferSchool
    {
        // Transfer School 
        IDataReader TransferSchoolList();
        IDataReader TransferSchoolGet(int transferSchoolId);
        /// <summary>
        /// Save returns an int, but delete and status save return nothing. Callers that need a
        /// result back can only get it from save.
        /// </summary>
        int TransferSchoolSave(int loggedInUser, ITransferSchool transferSchool);
        void TransferSchoolDelete(int loggedInUser, ITransferSchool transferSchool);
        // Transfer School Type
        IDataReader TransferSchoolTypeList();
        // Transfer School status save
        void TransferSchoolStatusSave(int loggedInUser, ITransferSchool transferSchool);
    }
}
