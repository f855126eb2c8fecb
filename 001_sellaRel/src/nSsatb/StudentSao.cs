/*
 * Represents one student application saved against an API log entry and folio, and is written
 * through the school's provider. SchoolStudent is built on first read from this object's school,
 * log and folio values when nothing was assigned. It is serialized with its type name so that JSON
 * deserialization can rebuild the concrete class behind the interface.
 */
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nSsatb;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;

namespace sellaRel.nSsatb
{
	[KnownType(typeof(SchoolStudent)),DataContract]
	public class StudentSao : BaseObj, IStudentSao
	{
		[DataMember]
		[DALColumn("ssatb_sao_id")]
		public int? SaoId { get; set; }
		[DataMember]
		[DALColumn("ssatb_api_log_id")]
		public int LogId { get; set; }
		[DataMember]
		[DALColumn("student_folio_id")]
		public string FolioId { get; set; }
		[DataMember]
		[DALColumn("student_registration_id")]
		public string RegistrationId { get; set; }
		[DataMember]
		[DALColumn("app_data")]
		public string ApplicationData { get; set; }
		[DataMember]
		[DALColumn("oa_application_id")]
		public int? ApplicationDataId { get; set; }

		private ISchoolStudent _schoolStudent;

		[DataMember]
		[DALSubInfo(typeof(SchoolStudent))]
		[JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
		public ISchoolStudent SchoolStudent
		{
			get
			{
				// The values are copied once, at first read. Later changes to LogId, FolioId or
				// school_id do not reach an already built SchoolStudent.
				if (_schoolStudent == null)
				{
					_schoolStudent = new SchoolStudent
						{
							school_id = this.school_id,
							LogId = this.LogId,
							FolioId = this.FolioId
						};
				}
				return _schoolStudent;
			}
			set { _schoolStudent = value; }
		}

		protected override int CreateObject(int loggedInUserId)
		{
			// school_id must be set. The id returned by the save becomes SaoId and is also the
			// result.
			SaoId = ((IDbDataProviderForSsatb)DbProviderFactory.GetDbProvider(school_id.Value)).SsatbSaoLogSave(this);
			return SaoId.Value;
		}
	}
}
