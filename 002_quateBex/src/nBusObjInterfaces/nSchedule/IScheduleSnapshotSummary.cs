/*
 * A snapshot list row with creator and creation date; unlike IScheduleSnapshot, Id is not nullable
 * and IBaseObj is not inherited.
 */
using System;

namespace quateBex.nBusObjInterfaces.nSchedule {
	public interface IScheduleSnapshotSummary {
		int Id { get; set; }
		string Name { get; set; }
		string Description { get; set; }
		string CreatedBy { get; set; }
		DateTime DateCreated { get; set; }
	}
}
