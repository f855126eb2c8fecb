/*
 * Describes a topic: its id, short and long descriptions, a layout id, and thumbnail data made of
 * a file name, a new stamp, an extension and a HasThumb flag.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface ITopic : IBaseObj
	{
		int TopicId { get; set; }

		string ShortDescription { get; set; }

		string LongDescription { get; set; }

		string ThumbFilename { get; set; }

		int LayoutId { get; set; }

		string NewThumbStamp { get; set; }

		string NewThumbExt { get; set; }

		bool HasThumb { get; set; }
	}
}
