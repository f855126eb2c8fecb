/*
 * Contract for a service that runs SAO retrieval for a school inside a background job and reports
 * success as a bool.
 */
using quateBex.nBusObjInterfaces.nBackgroundJob;
namespace quateBex.nBusObjInterfaces.nSsatb
{
    public interface ISchoolSaoService : IBaseObj
    {
        /// <summary>
        /// Process a request to acquire SAO data for a given School.  SAO data is both a list of folios (metadata), and a list of 
        /// student applications for those folios.
        /// </summary>
        /// <param name="job">The Job this Service is executing under.</param>
        /// <returns>True if succesful, otherwise False.</returns>
        bool ProcessSchool(IBackgroundJob job);
    }
}
