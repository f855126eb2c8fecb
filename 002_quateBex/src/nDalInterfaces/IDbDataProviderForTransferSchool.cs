/*
 * Lists, reads, saves and deletes transfer schools and lists their types. Save, delete and status
 * save all take the whole ITransferSchool plus the acting user, and only the plain save returns an
 * int.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nSchoolInfo;

namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// TransferSchool data calls
	/// </summary>
	public interface IDbDataProviderForTransferSchool
	{
		IDataReader TransferSchoolList();
		IDataReader TransferSchoolGet(int transferSchoolId);
		int TransferSchoolSave(int loggedInUser, ITransferSchool transferSchool);
		void TransferSchoolDelete(int loggedInUser, ITransferSchool transferSchool);
		IDataReader TransferSchoolTypeList();
        void TransferSchoolStatusSave(int loggedInUser, ITransferSchool transferSchool);
	}
}
