/*
 * Describes one poll question with its poll id, an answer number, and a submitted flag.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface IPollItem : IBaseObj
	{
		int PollId { get; set; }

		string Question { get; set; }

		int AnswerNumber { get; set; }

		bool Submitted { get; set; }

	}
}
