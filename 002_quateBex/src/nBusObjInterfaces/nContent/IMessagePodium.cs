/*
 * Describes one posted message: its text and subject, approval, publish and email flags, context
 * and parent message, the author's id, name parts and graduation year, and photo data at
 * thumbnail, large and zoom sizes.
 */
namespace quateBex.nBusObjInterfaces.nContent
{
	public interface IMessagePodium : IBaseObj
	{
		int Id { get; set; }

		string Text { get; set; }

		bool ApprovalInd { get; set; }

		bool PublishInd { get; set; }

		bool EmailInd { get; set; }

		int ContextValue { get; set; }

		int UserId { get; set; }

		string Name { get; set; }

		string FirstName { get; set; }

		string Subject { get; set; }

		string LastName { get; set; }

		string MiddleName { get; set; }

		int GradYear { get; set; }

		int PhotoId { get; set; }

		string ThumbFilename { get; set; }


		int ThumbWidth { get; set; }


		int ThumbHeight { get; set; }


		int ParentMessageId { get; set; }
        

		string LargeFileName { get; set; }


		int LargeHeight { get; set; }


		int LargeWidth { get; set; }


		string ZoomFileName { get; set; }


		int ZoomHeight { get; set; }


		int ZoomWidth { get; set; }


        /// <summary>
        /// The context label here uses cEnum.ContextLabelEnum, while the other contracts hold it as
        /// an int.
        /// </summary>
        clEnum.cEnum.ContextLabelEnum ContextLabelId { get; set; }

        /// <summary>
        /// PhotoXml holds photo data as one XML string, next to the separate photo fields.
        /// </summary>
        string PhotoXml { get; set; }


		/// <summary>
		/// Type has only a getter, so callers cannot set it through this interface.
		/// </summary>
		int Type { get; }
	}
}
