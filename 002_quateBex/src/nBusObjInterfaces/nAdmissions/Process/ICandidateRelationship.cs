/*
 * Describes one relationship found while processing a candidate's form. It holds the related
 * person's names and grad year, the matched user id and name, a row number, selection and change
 * markers, and an IContactInfo. It does not extend IBaseObj.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions.Process {
	public interface ICandidateRelationship {
		int RelInd { get; set; }
		int? RelId { get; set; }//subject of relationship (for parent/guardian, child/dependent; who to transfer to if merging student)
    string Relationship { get; set; }
		int? Ordinal { get; set; }
		string Firstname { get; set; }
		string Lastname { get; set; }
		string Nickname { get; set; }
    string GradYear { get; set; }
		int? RelUserId { get; set; }
		string RelUserName { get; set; }
		int? RowNumber { get; set; }
    int? Selected { get; set; }
    int Changed { get; set; }
    string Attribute { get; set; }
    IContactInfo ContactInfo { get; set; }
   
  }
}
