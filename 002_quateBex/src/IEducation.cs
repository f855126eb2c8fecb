/*
 * Contract for one education entry of a user: school, degree, graduation year, major, field and
 * sort order. It is declared in the quateBex namespace but extends IBaseObj.
 */
namespace quateBex
{
    public interface IEducation : nBusObjInterfaces.IBaseObj
    {
        int? id { get; set; }
        string school { get; set; }
        string degree { get; set; }
        string grad_year { get; set; }
        string major { get; set; }
        string field { get; set; }
        int? user_id { get; set; }
        int? sort_order { get; set; }
    }
}
