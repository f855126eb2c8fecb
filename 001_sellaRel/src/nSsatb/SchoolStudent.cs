/*
 * Represents one student folio recorded against an API log entry, and includes a static loader.
 * The loader reads those folios from the school's database and maps each reader row to a
 * SchoolStudent with cCBO.FillList. Only LogId and RequestDate name their source columns
 * explicitly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nSsatb;
using quateBex.nDalInterfaces;

namespace sellaRel.nSsatb
{
	[DataContract]
	public class SchoolStudent : BaseObj, ISchoolStudent
	{
		[DataMember]
		[DALColumn("ssatb_api_log_id")]
		public int LogId { get; set; }
		[DataMember]
		[DALColumn("request_date")]
		public DateTime RequestDate { get; set; }
		[DataMember]
		public DateTime CreateDate { get; set; }
		[DataMember]
		public DateTime CompletionDate { get; set; }
		[DataMember]
		public DateTime LastUpdateDate { get; set; }
		[DataMember]
		public bool HasCompletedApplication { get; set; }
		[DataMember]
		public String FolioId { get; set; }
		[DataMember]
		public String LastName { get; set; }
		[DataMember]
		public String FirstName { get; set; }
		[DataMember]
		public String MiddleName { get; set; }
		[DataMember]
		public String CurrentGrade { get; set; }
		[DataMember]
		public String GradeApplyingFor { get; set; }
		[DataMember]
		public bool HasSSATScores { get; set; }

		/// <summary>
		/// The school's provider must implement IDbDataProviderForSsatb; otherwise the cast throws
		/// InvalidCastException before any query runs.
		/// </summary>
		public static List<SchoolStudent> ApiLogFoliosGet(int schoolId, int logId)
		{
			IDataReader reader = ((IDbDataProviderForSsatb)DbProviderFactory.GetDbProvider(schoolId))
					.SsatbLogFoliosGet(logId);
			List<SchoolStudent> returnValue = cCBO.FillList<SchoolStudent>(reader);
			return returnValue;
		}
	}

}
