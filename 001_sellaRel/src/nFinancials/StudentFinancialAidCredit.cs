/*
 * Lists the credits recorded against one financial aid request, each with its id, amount and date,
 * as rows filled by cCBO.FillList from the provider.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nFilterableView;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum;
using sellaRel.nFinancials;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class StudentFinancialAidCredit
    {
        [DataMember, DALColumn("id")]
        public int? Id { get; set; }

        [DataMember, DALColumn("amount")]
        public decimal Amount { get; set; }

        [DataMember, DALColumn("date")]
        public DateTime Date { get; set; }

        /// <summary>
        /// The aid request id comes first here, ahead of schoolId, unlike most lookups in this
        /// namespace; swapping the two would query the wrong school or request.
        /// </summary>
        public static List<StudentFinancialAidCredit> StudentFinancialAidCreditList(int financialAidRequestId, int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<StudentFinancialAidCredit>(DbProviderFactory.GetDbProvider(schoolId).StudentFinancialAidCreditList(loggedInUserId, financialAidRequestId));
        }
    }
}
