/*
 * Reads a user's test scores, saves one ITestScore returning an int, and deletes a score on behalf
 * of the logged-in user.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nTestScore;

namespace quateBex.nDalInterfaces
{
	public interface IDbDataProviderForTestScores
	{
		IDataReader TestScoresGet(int userID);
		int TestScoresSave(int loggedInUser, ITestScore test);
		void TestScoreDelete(int testScoreId, int loggedInUserId);
	}
}
