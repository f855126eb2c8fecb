/*
 * Holds a single call, which saves a bulletin board's layout from the business object along with
 * the id of the user making the change.
 */
#region Namespace/USING directives
using System;
using clEnum.nEnum;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nGroups;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForBulletinBoard {

        #region BulletinBoard
        void BulletinBoardLayoutSave(IBulletinBoard bulletinBoard, Int32 lastModifyUserId);
        #endregion
    }
}
