/*
 * Contract for a financial aid decision lookup entry. Its DecisionTypeId is a
 * cEnum.FinancialAidDecision value, and it also holds a name, a description and a sort order.
 */
using clEnum;
using System.Data.SqlClient;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IFinAidDecisionType : IBaseObj
    {

        int? Id { get; set; }
        string Description { get; set; }
        cEnum.FinancialAidDecision DecisionTypeId { get; set; }
        string DecisionTypeName { get; set; }
        int? SortOrder { get; set; }

    }

}
