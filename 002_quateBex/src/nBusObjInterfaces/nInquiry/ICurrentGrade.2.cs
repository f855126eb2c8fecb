
/*
 * Declares a get/set contract, inheriting IBaseObj, mapping a sending grade to an equivalent
 * grade; every member is a nullable int or a string.
 */
namespace quateBex.nBusObjInterfaces.nInquiry
{
    public interface ICurrentGrade : IBaseObj
    {
        int? SendingGradeId { set; get; }

        string SendingGradeLabel { set; get; }

        int? EquivGradeId { set; get; }

        string EquivGradeLabel { set; get; }

        int? SortOrder { set; get; }

    }
}
