/*
 * Reads syllabi for a section with a date filter or one by id, saves one from an IAcademicContent
 * and a group string, and deletes by id, user and section.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
	/// <summary>
	/// Interface class for data provider
	/// </summary>
	public interface IDbDataProviderForSyllabus
	{
		IDataReader SyllabusForSectionGet(int sectionID, int dateFilter);
		int SyllabusSave(IAcademicContent content, string groupXML);
		void SyllabusDelete(int id, int lastModifyUserId, int sectionId);
		IDataReader SyllabusGet(int sectionID, int id);
	}
}
