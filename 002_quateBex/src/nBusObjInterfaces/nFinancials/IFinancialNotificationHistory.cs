/*
 * Contract for one sent notification entry, with its send date, heading and description.
 */
using System;
using clEnum.cEnum;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IFinancialNotificationHistory : IBaseObj
  {
	DateTime SendDate { get; set; }
	string Heading { get; set; }
	string Description { get; set; }
  }
}
