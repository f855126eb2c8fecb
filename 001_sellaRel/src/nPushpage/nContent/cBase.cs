/*
 * Common abstract base shared by every pushpage content item class.
 */
namespace sellaRel.nPushpage.nContent
{
	using System.Runtime.Serialization;
	using quateBex;

	[DataContract()]
	public abstract class cBase : BaseObj
	{
	}

}
