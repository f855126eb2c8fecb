/*
 * Reserves and releases numbered test databases through the school's data provider.
 */
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nAppTester
{
	/// <summary>
	/// AppTester workers
	/// </summary>
	public class AppTester
	{
		#region Methods
		/// <summary>
		/// 
		/// </summary>
		/// <param name="schoolId"></param>
		/// <returns></returns>
		public static int ReserveDataBase(int schoolId)
		{
			// Returns the number the provider reserved; pass that same number to ReleaseDataBase
			// with the same school id to free it.
			return ((IDbDataProviderForAppTester)(DbProviderFactory.GetDbProvider(schoolId))).ReserveTestDataBase();
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="DataBaseNumber"></param>
		public static void ReleaseDataBase(int schoolId, int DataBaseNumber)
		{
			((IDbDataProviderForAppTester)(DbProviderFactory.GetDbProvider(schoolId))).ReleaseTestDataBase(DataBaseNumber);
		}
		#endregion Methods
	}
}
