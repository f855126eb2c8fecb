/*
 * Contract for a relationship row in the admissions process namespace: a related person's names,
 * grad year, linked user and contact info, plus RowNumber, Selected and Changed. Selected and
 * Changed are ints, not bools, and the type does not extend IBaseObj.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions.Process
{
	public interface ICandidateRelationship
	{
		int RelInd { get; set; }
		
		int? RelId { get; set; }
		
		String Relationship { get; set; }
		
		int? Ordinal { get; set; }
		
		String Firstname { get; set; }
		
		String Lastname { get; set; }
		
		String Nickname { get; set; }
		
		String GradYear { get; set; }
		
		int? RelUserId { get; set; }
		
		String RelUserName { get; set; }
		
		int? RowNumber { get; set; }
		
		int? Selected { get; set; }
		
		int Changed { get; set; }
		
		String Attribute { get; set; }
		
        IContactInfo ContactInfo {get; set;}
	}
}
