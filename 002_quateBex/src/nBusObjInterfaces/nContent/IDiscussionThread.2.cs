using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IDiscussionThread : IBaseObj
    {
        int MessageId { get; set; }

        int UserId { get; set; }

        /// <summary>
        /// Gets/Sets Type of message [bulletin board = 0, event wall = 1]
        /// </summary>
        int MessageType { get; set; }

        int ParentMessageId { get; set; }

        int ContextLabelId { get; set; }

        int ContextValue { get; set; }

        string Message { get; set; }

        bool ApprovalInd { get; set; }

        bool PublishInd { get; set; }

        bool EmailInd { get; set; }

        /// <summary>
        /// Gets or Sets the section Id
        /// </summary>
        int SectionId { get; set; }
    }
}
