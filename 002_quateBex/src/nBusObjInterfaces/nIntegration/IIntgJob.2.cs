/*
 * Declares a get/set contract, inheriting IBaseObj, for a job record with vendor id and name, job
 * type, school id and run and success dates.
 */
using System;

namespace quateBex.nBusObjInterfaces.nIntegration
{
    public interface IIntgJob : IBaseObj
    {
        System.Int32 Id { get; set; }
        System.Int32 VendorId { get; set; }
        System.String VendorName { get; set; }
        System.DateTime RunDate { get; set; }
        System.DateTime SuccessDate { get; set; }
        System.Int32 JobTypeId { get; set; }
        System.Int32 SchoolId { get; set; }
    }
}
