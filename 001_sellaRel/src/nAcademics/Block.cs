/*
 * Loads schedule blocks, each an id, a name and an inactive flag mapped from columns, through the
 * school's groups data provider.
 */
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nAcademics
{
    public class Block
    {
        [DALColumn(columnName: "block_id")]
        public int BlockId { get; set; }

        [DALColumn(columnName: "short_description")]
        public string BlockName { get; set; }

        [DALColumn(columnName: "inactive")]
        public bool Inactive { get; set; }

        #region Static methods
        /// <summary>
        /// The argument order changes on the way through: loggedInUserId goes third to
        /// ManageBlocksGet. The nullable block type and inactive filters pass through unchanged.
        /// </summary>
        public static List<Block> ManageBlockGet(int schoolId, int loggedInUserId, int levelNum, OfferingTypeEnum offeringType, int? blockTypeId, int? inactiveInd)
        {
            IDbDataProviderForGroups db = DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<Block>(db.ManageBlocksGet(levelNum, offeringType, loggedInUserId, blockTypeId, inactiveInd));
        }
        #endregion
    }
}
