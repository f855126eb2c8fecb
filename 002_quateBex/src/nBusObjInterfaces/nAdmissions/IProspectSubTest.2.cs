/*
 * Contract for a user's result on one sub-test, the ISubTest object, holding Score, Percentile,
 * Scale and Stanie as nullable floats with a comment and attachment.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nAdmissionsTest;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectSubTest : IBaseObj
	{
		
		int UserId { get; set; }
		float? Score { get; set; }
		float? Percentile { get; set; }
		float? Scale { get; set; }
		float? Stanie { get; set; }
		String Comment { get; set; }
		IAttachmentFile AttachmentFile { get; set; }
		ISubTest SubTest { get; set; }
	}
}
