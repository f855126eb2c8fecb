/*
 * Declares bulletin-board layout reads and saves. BulletinBoardCreateDefault returns an int, while
 * the other default-layout writes take the IBulletinBoard and return nothing.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nGroups;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForBulletinBoard
    {
        /// <summary>
        /// Only this save takes a lastModifyUserId; the default-layout writes take the board object
        /// alone.
        /// </summary>
        void BulletinBoardLayoutSave(IBulletinBoard bulletinBoard, int lastModifyUserId);

        IDataReader DefaultBulletinBoardsGet(int userId);

        IDataReader BulletinBoardLayoutGet(int bulletinBoardLayoutId);

        IDataReader BulletinBoardPossibleContentGet(int assocationId);

        void BulletinBoardDefaultLayoutSave(IBulletinBoard bulletinBoard);

        int BulletinBoardCreateDefault(IBulletinBoard bulletinBoard);

        void BulletinBoardRemoveDefault(IBulletinBoard bulletinBoard);
    }
}
