/*
 * Contract for what one user type may reach on a group page from a start date: list only, bulletin
 * board, topics, roster, assignments and schedule.
 */
using System;

namespace quateBex.nBusObjInterfaces.nGroups
{
  public interface IGroupPageAccess : IBaseObj
  {
	int AppAssociationGroupId { get; set; }
	int UserTypeId { get; set; }
	string UserType { get; set; }
	bool ListOnly { get; set; }
	bool BulletinBoardAccess { get; set; }
	bool TopicAccess { get; set; }
	bool RosterAccess { get; set; }
	bool AssignmentAccess { get; set; }
	bool ScheduleAccess { get; set; }
	DateTime StartDate { get; set; }
  }
}
