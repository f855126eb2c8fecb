/*
 * Contract for an integration job run for a vendor and a school, with a job type, a run date and a
 * success date.
 */
using System;

namespace quateBex.nBusObjInterfaces.nIntegration
{
  public interface IIntgJob : IBaseObj
  {
	int Id { get; set; }
	int VendorId { get; set; }
	string VendorName { get; set; }
	DateTime RunDate { get; set; }
	DateTime SuccessDate { get; set; }
	int JobTypeId { get; set; }
	int SchoolId { get; set; }
  }
}
