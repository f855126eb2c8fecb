/*
 * Contract for a coach on a team: team id, coach id, coach type, head flag, appointment text and
 * bio; it does not extend IBaseObj.
 */
using System;
using quateBex.nBusObjInterfaces.nAthletics;

namespace quateBex.nBusObjInterfaces.nAthletics
{
	public interface IAthleticCoach
	{
		int TeamId { get; set; }
		
		int Id { get; set; }
		
		int CoachType { get; set; }
		
		bool Head { get; set; }
		
		String Appointed { get; set; }
		
		String Bio { get; set; }
	}
}
