/*
 * Returns an IDbDataProvider chosen by school id, school name, database location string, or for no
 * school.
 */
using quateBex;

namespace quateBex.nDalInterfaces
{
	public interface IDbProviderFactory
	{
        /// <summary>
        /// The two GetInstanceForSchool overloads differ only by parameter type, so passing an int
        /// or a string picks between them.
        /// </summary>
        IDbDataProvider GetInstanceForSchool(int schoolId);
        IDbDataProvider GetInstanceForDBLocation(string dbLoc);
        IDbDataProvider GetInstanceForSchool(string schoolname);
        IDbDataProvider GetInstanceForNoSchool();
	}
}
