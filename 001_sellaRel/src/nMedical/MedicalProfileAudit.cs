/*
 * Represents one row of a student's medical profile change history, mapped from database columns
 * by the DALColumn attributes, and loads such rows for one student and date range. The changed-by
 * and description texts pass through StringUtility.ScrubText whenever they are set, so mapped
 * values are stored already scrubbed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using sellaRel.nTools;

namespace sellaRel.nMedical
{
    [DataContract]
    public class MedicalProfileAudit
    {
        private String _changedBy;
        private String _description;

        [DALColumn("primary_key")]
        public Int32 PrimaryKey { get; set; }

        [DALColumn("change_date")]
        public DateTime ChangeDate { get; set; }

        [DALColumn("info_type")]
        public cEnum.MedicalProfileAuditRecordType RecordType { get; set; }

        [DALColumn("change_type")]
        public cEnum.MedicalProfileAuditChangeType ChangeType { get; set; }

        [DALColumn("changed_by")]
        public String ChangedBy
        {
            get { return _changedBy; }
            set { _changedBy = sellaRel.nTools.StringUtility.ScrubText(value); }
        }

        [DALColumn("description")]
        public String Description
        {
            get { return _description; }
            set { _description = sellaRel.nTools.StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// Passes the user, student and both dates straight to the school's provider and maps every
        /// returned row; the range is not checked here.
        /// </summary>
        public static List<MedicalProfileAudit> MedicalProfileAuditList(Int32 schoolId, Int32 loggedInUserId, Int32 studentId, DateTime startDate, DateTime endDate)
        {
            return cCBO.FillList<MedicalProfileAudit>(((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).MedicalProfileAuditList(loggedInUserId, studentId, startDate, endDate));
        }
    }
}
