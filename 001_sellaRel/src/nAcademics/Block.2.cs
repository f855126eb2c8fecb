/*
 * Represents a block by its id, its short description and an inactive flag. It also loads the list
 * of blocks for a school through a static query that logs a view action before running.
 */
using System;
using System.Collections.Generic;
using clEnum;
using quateBex;

namespace sellaRel.nAcademics
{
   /// <summary>
   /// Does not derive from BaseObj, unlike the other classes in this namespace.
   /// </summary>
   public class Block
    {
       #region members
        private int _blockId;
        private string _blockName;
        private bool _inactive;
        #endregion

        #region properties
      
        [DALColumn("block_id")]
        public int BlockId
        {
            get { return _blockId; }
            set { _blockId = value; }
        }
        [DALColumn("short_description")]
        public string BlockName
        {
            get { return _blockName; }
            set { _blockName = value; }
        }
        [DALColumn("inactive")]
        public bool Inactive
        {
            get { return _inactive; }
            set { _inactive = value; }
        }

        /// <summary>
        /// The view is logged before the query runs, so it is recorded even if the provider call
        /// throws. blockTypeId and inactiveInd go to ManageBlocksGet unchanged, null included, and
        /// cCBO.FillList turns the result into the returned list.
        /// </summary>
        public static List<Block> ManageBlockGet(int schoolId, int loggedInUserId, Int32 levelNum, cEnum.OfferingTypeEnum offeringType, Int32? blockTypeId, Int32? inactiveInd)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ManageBlockGet", cEnum.ActionType.View);
            return cCBO.FillList<Block>(DbProviderFactory.GetDbProvider(schoolId).ManageBlocksGet(levelNum, offeringType, loggedInUserId, blockTypeId, inactiveInd));
        }
        #endregion properties
    }
}
