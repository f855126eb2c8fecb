/*
 * Declares a get/set contract inheriting IBaseObj for a posted message together with its author's
 * name parts and grad year, and a photo given in three sizes, thumb, large and zoom, each with a
 * file name and pixel width and height.
 */
using System;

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
        /// Typed with ContextLabelEnum from clEnum rather than a plain int, so assignments must use
        /// that enum's values.
        /// </summary>
        clEnum.cEnum.ContextLabelEnum ContextLabelId { get; set; }

        string PhotoXml { get; set; }

        /// <summary>
        /// Gets the announcement type.
        /// Will always return 1 because the decendent user control always uses the Podium Panel.
        /// Needed for common code.
        /// <return>1</return>
        /// </summary>
        int Type { get; }

    }
}
