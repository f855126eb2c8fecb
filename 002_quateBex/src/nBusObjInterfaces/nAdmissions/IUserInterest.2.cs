/*
 * Contract pairing an IInterest with a user's confirmation, ratings, advisor-contact flag and
 * separate school and candidate comments; it does not extend IBaseObj.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IUserInterest
	{
		  int? SortOrder { get; set; }
		  bool Confirmed { get; set; }
          int? CriticalRating { get; set; }
          int? AdeptRating { get; set; }
          bool? ContactAdvisorInd { get; set; }
          String CommentSchool { get; set; }
          String CommentCandidate { get; set; }

          IInterest Interest {get; set; }
	}
}
