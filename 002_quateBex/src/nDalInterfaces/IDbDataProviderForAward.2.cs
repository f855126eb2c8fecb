/*
 * Lists the award data calls: a type list filtered by offering type and a letter, and a save and a
 * delete that each take the award object and return an Int32.
 */
#region Namespace/USING directives
using System;
using System.Data;
using clEnum.nEnum;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nAward;

#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForAward {

		#region AWARD
		IDataReader AwardTypeList(int offeringType, string letter);
        Int32 AwardSave(int loggedInUser, IAward award);
        Int32 AwardDelete(int loggedInUser, IAward award);


		#endregion
	}
}
