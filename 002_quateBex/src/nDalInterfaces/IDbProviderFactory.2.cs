/*
 * Hands out an IDbDataProvider for a given school id, school name or database location, or for no
 * school at all.
 */
namespace quateBex.nDalInterfaces
{
	public interface IDbProviderFactory
	{
		// Creates a new data provider (DataProvider)
		IDbDataProvider GetInstanceForSchool(int schoolId);
		/// <summary>
		/// Selects by a database location string instead of by school.
		/// </summary>
		IDbDataProvider GetInstanceForDBLocation(string dbLoc);
		/// <summary>
		/// This overload shares its name with the int version. A string argument selects it and an
		/// int selects the other.
		/// </summary>
		IDbDataProvider GetInstanceForSchool(string schoolname);
		IDbDataProvider GetInstanceForNoSchool();
	}
}
