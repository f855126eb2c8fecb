/*
 * Declares award and award-type reads and writes. Saves and deletes take the logged-in user and
 * the business object and return an int, and AwardTypeList filters by offering type and letter.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nAward;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAward
    {
        IDataReader AwardTypeList(int offeringType, string letter);
        int AwardSave(int loggedInUser, IAward award);
        int AwardDelete(int loggedInUser, IAward award);

        IDataReader AwardTypeList_All();
        IDataReader AwardOfferingTypeList(int loggedInUser);
        IDataReader AwardTypeGet(int loggedInUser);
        int AwardTypeSave(int loggedInUser, IAwardType awardType);
        int AwardTypeDelete(int loggedInUser, IAwardType awardType);
    }
}
