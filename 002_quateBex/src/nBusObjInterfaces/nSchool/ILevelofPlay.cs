/*
 * Holds levels of play as a typed list and a settable XML string.
 */
using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nSchool {
	public interface ILevelofPlay : IBaseObj {
		List<LevelsListItemLevofPlay> Levels { get; set; }
		string LevelListXml { get; set; }
	}
}
