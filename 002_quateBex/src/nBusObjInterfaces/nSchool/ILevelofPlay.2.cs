using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nSchool {
    public interface ILevelofPlay : IBaseObj {
        /// <summary>
        /// A list of LevelsListItem that instances are created from the Levels xml coming from user interface into business object.
        /// </summary>
        List<LevelsListItemLevofPlay> Levels { get; set; }
        /// <summary>
        /// A XML string representing a list of LevelsListItem that needs to be saved into Database. The XML is transfomed from business object.
        /// </summary>
        string LevelListXml { get; set; }
    }
}
