/*
 * Logs one API request under a job: start and optional end time, type, URL and body, a retry flag,
 * and the response.
 */
using System;

namespace quateBex.nBusObjInterfaces.nSsatb {
	public interface IApiLogEntry : IBaseObj {
		int? LogId { get; set; }
		int JobId { get; set; }
		DateTime RequestBegin { get; set; }
		DateTime? RequestEnd { get; set; }
		string RequestType { get; set; }
		string Url { get; set; }
		string RequestData { get; set; }
		bool Retry { get; set; }
		int? ResponseStatusCode { get; set; }
		string ResponseStatusDesc { get; set; }
		string ResponseData { get; set; }
	}
}
