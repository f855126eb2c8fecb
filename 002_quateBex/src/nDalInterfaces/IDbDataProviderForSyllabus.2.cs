/*
 * Reads syllabi for a section with a date filter, saves one as IAcademicContent with group XML and
 * returns an int, and deletes one by ID.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nContent;
namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForSyllabus Interface
    /// 
    /// Programmer Notes : Data Access Layer - Interface to be used with the Provider Layer to wrap functionality of the BPProvider which uses the
    /// Enterprise Library 
    /// </summary>
    public interface IDbDataProviderForSyllabus
    {
        IDataReader SyllabusForSectionGet(int sectionID, int dateFilter);

        int SyllabusSave(IAcademicContent content, string groupXML);
        /// <summary>
        /// The delete takes the section and the modifying user along with the ID.
        /// </summary>
        void SyllabusDelete(int id, int lastModifyUserId, int sectionId);
    }
}
