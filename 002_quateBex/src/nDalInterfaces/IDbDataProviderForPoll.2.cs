using System.Data;


namespace quateBex.nDalInterfaces
{
	public interface IDbDataProviderForPoll
	{
        IDataReader PollCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);

		DataSet PollList(int loggedInUserId, int groupId, int withAnswers);

        int PollResponseSave(int loggedInUserId, int pollId, int answerNumber);
	}
	
}
