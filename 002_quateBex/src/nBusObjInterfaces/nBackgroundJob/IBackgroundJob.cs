/*
 * Describes a background job with a queue id, the last success, queue and run times, an enabled
 * flag and a log level. It also declares UpdatePerSchool, the only method in these interfaces.
 */
using System;

namespace quateBex.nBusObjInterfaces.nBackgroundJob
{
	public interface IBackgroundJob : IBaseObj {
		int JobId { get; set; }
    int? Id { get; set; }
		string MessageQueueId { get; set; }
		DateTime? LastSuccess { get; set; }
		DateTime? LastQueued { get; set; }
		DateTime? LastRun { get; set; }
		bool Enabled { get; set; }
		int LogLevel { get; set; }

		int UpdatePerSchool(int i);

	}
}
