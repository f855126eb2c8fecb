/*
 * Contract for a user's admissions test sitting: test date, overall score as double?, registration
 * date and place, reschedule and no-show flags, proctor user id or ProctorByOther text, the linked
 * checklist item, and the ITest lookup in Test.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectTest : IBaseObj
	{
		
		int UserId { get; set; }
		int? TestScoreId { get; set; }
		DateTime? TestDate { get; set; }
		double? OverallScore { get; set; }
		DateTime? RegisteredDate { get; set; }
		String RegisteredLocation { get; set; }
		bool? Rescheduled { get; set; }
		bool? NoShow { get; set; }
		int? ProctorBy { get; set; }
		String ProctorByOther { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		String Comment { get; set; }
		int? ChecklistItemId { get; set; }
		int? ChecklistItemStatus { get; set; }
		int? ProspectInstanceId { get; set; }
		DateTime? ChecklistStatusDate { get; set; }
		
		
		ITest Test { get; set; }

	}
}
