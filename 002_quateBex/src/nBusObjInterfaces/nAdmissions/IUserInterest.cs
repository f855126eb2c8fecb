/*
 * Links a user to one IInterest with ratings, school and candidate comments and a confirmation
 * flag. Unlike most records here, it does not extend IBaseObj.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IUserInterest
  {
    int? SortOrder { get; set; }
    bool Confirmed { get; set; }
    int? CriticalRating { get; set; }
    int? AdeptRating { get; set; }
    bool? ContactAdvisorInd { get; set; }
    string CommentSchool { get; set; }
    string CommentCandidate { get; set; }
    IInterest Interest { get; set; }
  }
  
}
