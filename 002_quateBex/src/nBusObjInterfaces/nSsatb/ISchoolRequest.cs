/*
 * Tracks a job id with a nullable last request time.
 */
using System;

namespace quateBex.nBusObjInterfaces.nSsatb
{
    public interface ISchoolRequest : IBaseObj
    {
        int JobId { get; set; }
        DateTime? LastRequest { get; set; }
    }
}
