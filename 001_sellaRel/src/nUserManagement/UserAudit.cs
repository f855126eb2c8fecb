/*
 * Returns audited field changes for users in a role or base role over a date window: before and
 * after values, change date, and the handled and downloaded flags. UserAuditLogGet checks its
 * inputs, then passes every filter straight to the school's provider and maps each returned row
 * onto a UserAudit.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Data;

using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;

namespace sellaRel.nUserManagement
{
	/// <summary>
	/// 
	/// </summary>
    [DataContract(Namespace = "")]
    public class UserAudit
	{
        [DataMember()]
        public string HostId { get; set; }

		/// <summary>
		/// 
		/// </summary>
        [DataMember()]
        [DALColumn("whid")]
        public int UserId { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DataMember()]
		[DALColumn("primary_key")]
        public int PrimaryKey { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DataMember()]
		[DALColumn("field_name")]
        public string FieldName { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DataMember()]
		[DALColumn("source_before")]
        public string SourceBefore { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DataMember()]
		[DALColumn("source_after")]
        public string SourceAfter { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DataMember()]
		[DALColumn("change_date")]
        public DateTime ChangeDate { get; set; }

        /// <summary>
        /// 
        /// </summary>
		[DataMember()]
		[DALColumn("handled_ind")]
		public bool HandledInd { get; set; }

        /// <summary>
        /// 
        /// </summary>
		[DataMember()]
		[DALColumn("downloaded")]
        public bool DownloadedInd { get; set; }

		/// <summary>
		/// Returns a list of audited user changes.
		/// </summary>
        public static List<UserAudit> UserAuditLogGet(int schoolId, string roleId, string baseRoleId, DateTime startDate, DateTime endDate, bool downloadInd, bool handleInd, int report)
        {
            // Either role filter alone is enough. The request is rejected only when both are null
            // or empty.
            if (String.IsNullOrEmpty(roleId) && String.IsNullOrEmpty(baseRoleId))
                throw new cBLException("roleId or baseRoleId must be not null", ExceptionCode.Missing);
            if (startDate == default(DateTime))
                throw new cBLException("startDate must be included", ExceptionCode.Missing);
            if (endDate == default(DateTime))
                throw new cBLException("endDate must be included", ExceptionCode.Missing);
            // An equal start and end pass; only a start later than the end is refused.
            if (startDate > endDate)
                throw new cBLException("endDate must be after startDate", ExceptionCode.NotSet);
            // Days counts whole days, so a span of 365 days and 23 hours still passes, while 366
            // days throws.
            if ((endDate - startDate).Days > 365)
                throw new cBLException("startDate and endDate must be with 1 year.", ExceptionCode.NotSet);

            IDbDataProviderForUser provider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            // downloadInd, handleInd and report reach the provider with no checks here.
            IDataReader dr = provider.UserAuditLogGet(roleId, baseRoleId, startDate, endDate, downloadInd, handleInd, report);
            List<UserAudit> result = cCBO.FillList<UserAudit>(dr);
            return result;
        }
	}
}
