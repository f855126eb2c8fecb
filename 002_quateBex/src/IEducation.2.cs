/*
 * Describes one education record of a user: school, degree, major, field and graduation year, with
 * its own id and sort order.
 */
using System;
using quateBex.nBusObjInterfaces;

namespace quateBex
{
  public interface IEducation : IBaseObj
  {
    Nullable<int> id { get; set; }
    string school { get; set; }
    string degree { get; set; }
    string grad_year { get; set; }
    string major { get; set; }
    string field { get; set; }
    Nullable<int> user_id { get; set; }
    Nullable<int> sort_order { get; set; }
  }
}
