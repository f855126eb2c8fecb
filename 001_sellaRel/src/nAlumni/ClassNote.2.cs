/*
 * Specializes MessagePodium for class notes. The constructor tags each instance with the
 * THREAD_CLASS_MGR context label, and SchoolClassId reads and writes the base ContextValue. The
 * static GetList and Detail log the business action, then delegate to the base generic helpers
 * typed as ClassNote.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using System.Xml.Serialization;
using sellaRel.nContent;
using quateBex;
using clEnum;

namespace sellaRel.nAlumni
{
	[DataContract(Namespace = "")]
	public class ClassNote : MessagePodium
	{
		#region Construction
		public ClassNote()
		{
			ContextLabelId = cEnum.ContextLabelEnum.THREAD_CLASS_MGR;
		}

		[WebApiNotExposed]
		public override string FtpImagesDirectory { get { return "classnote"; } }
		[WebApiNotExposed]
		public override int Type { get { return 2; } }
		#endregion

		#region Properties
		[DataMember]
		public int SchoolClassId {
			// The class id is stored in the shared ContextValue column, so it acts as the context
			// value for the THREAD_CLASS_MGR label.
			get { return ContextValue; }
			set { ContextValue = value; }
		}


		#endregion
		#region Methods
		#region Query/Search
		public static List<ClassNote> GetList(int schoolId, int loggedInUserId, int? classId, int? numRows, int? year)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "ClassNoteList");
			// Passes the same label the constructor sets, plus MessageTypes.ClassNote. The list is
			// filtered to class notes, optionally narrowed to one class, a row count and a year.
			return GetList<ClassNote>(schoolId, loggedInUserId, cEnum.ContextLabelEnum.THREAD_CLASS_MGR, classId, MessageTypes.ClassNote, numRows, year);
		}

		public static ClassNote Detail(int schoolId, int loggedInUserId, int messageId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "ClassNoteDetail");
			return Detail<ClassNote>(schoolId, loggedInUserId, messageId);
		}

		#endregion
		#endregion
	}
}
