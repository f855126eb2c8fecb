/*
 * Holds the vote totals for one answer in a poll: the answer number, its color, its response
 * count, and the poll's total votes.
 */
namespace quateBex.nBusObjInterfaces.nContent
{
	public interface IPollItemAnswer
	{
		int PollId { get; set; }

		int AnswerNbr { get; set; }

		string AnswerColor { get; set; }

		int Responses { get; set; }

		int TotalVotes { get; set; }

	}
}
