/*
 * Holds one dated credit amount mapped from database columns. It loads every such credit for a
 * given enrollment deposit from the database provider that schoolId selects.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class EnrollmentDepositCredit
    {
        [DataMember] [DALColumn("id")] public int? Id { get; set; }
        [DataMember] [DALColumn("amount")] public decimal Amount { get; set; }
        [DataMember] [DALColumn("date")] public DateTime Date { get; set; }

        public static List<EnrollmentDepositCredit> EnrollmentDepositCreditList(int enrollmentDepositId, int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<EnrollmentDepositCredit>(DbProviderFactory.GetDbProvider(schoolId).EnrollmentDepositCreditList(loggedInUserId, enrollmentDepositId));
        }
    }
}
