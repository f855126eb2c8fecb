/*
 * Describes one trivia item: its id, a shared flag, an integer Primary, the question, and a large
 * image file name.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface ITrivia : IBaseObj
	{
		int Id { get; set; }

		bool SharedInd { get; set; }

		int Primary { get; set; }

		string Question { get; set; }

		string LargeFilename { get; set; }
	}
}
