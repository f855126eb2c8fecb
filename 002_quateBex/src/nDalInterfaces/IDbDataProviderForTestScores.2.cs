/*
 * Reads a user's test scores, saves one as an ITestScore with the acting user and returns an int,
 * and deletes one by ID with the acting user.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForTestScores Interface
    /// 
    /// Programmer Notes : Data Access Layer - Interface to be used with the Provider Layer to wrap functionality of the BPProvider which uses the
    /// Enterprise Library 
    /// </summary>
    public interface IDbDataProviderForTestScores
    {
        IDataReader TestScoresGet(int userID);
        int TestScoresSave(int loggedInUser, quateBex.nBusObjInterfaces.nTestScore.ITestScore test);
        void TestScoreDelete(int testScoreId, int loggedInUserId);
    }
}
