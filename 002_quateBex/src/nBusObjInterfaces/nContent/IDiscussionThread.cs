/*
 * Describes one discussion message: its id, author id and type, its parent message id, its context
 * label and value, the text, approval, publish and email flags, and a section id.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface IDiscussionThread : IBaseObj
	{
		int MessageId { get; set; }


		int UserId { get; set; }


		int MessageType { get; set; }


		int ParentMessageId { get; set; }


		int ContextLabelId { get; set; }


		int ContextValue { get; set; }


		string Message { get; set; }


		bool ApprovalInd { get; set; }


		bool PublishInd { get; set; }


		bool EmailInd { get; set; }


		int SectionId { get; set; }
	}
}
