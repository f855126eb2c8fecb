/*
 * Describes a sport in a season, with optional sort order, publish and inactive flags, and levels
 * held both as a typed list and as XML.
 */
using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nSchool {
	public interface ISport : IBaseObj {
		int SportId { get; set; }
		string SportName { get; set; }

		string Greeting { get; set; }

		int? SortOrder { get; set; }

		bool Inactive { get; set; }

		bool PublishInd { get; set; }

		int SeasonId	{ get; set; }
		List<LevelsListItemSport> Levels { get; set; }
		string LevelListXml { get; set; }
	}
}
