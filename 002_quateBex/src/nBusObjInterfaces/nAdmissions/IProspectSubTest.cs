/*
 * Holds a prospect's results for one sub-test, keyed by user and the ISubTest it belongs to, with
 * an optional attachment.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectSubTest : IBaseObj
	{
		int UserId { get; set; }
		float? Score { get; set; }
		float? Percentile { get; set; }
		float? Scale { get; set; }
		float? Stanie { get; set; }
		string Comment { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		ISubTest SubTest { get; set; }
	}
}
