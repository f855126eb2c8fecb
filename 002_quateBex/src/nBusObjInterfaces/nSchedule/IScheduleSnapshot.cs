/*
 * Describes a saved schedule snapshot; Id is nullable and TermsXml has only a getter.
 */
namespace quateBex.nBusObjInterfaces.nSchedule {
    public interface IScheduleSnapshot : IBaseObj {
        int? Id { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        string TermsXml { get; }
    }
}
