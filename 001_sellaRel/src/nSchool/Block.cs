/*
 * Holds a schedule block with its level, offering type, block type and sort position. It lists,
 * creates, updates, deletes and reorders blocks through the school's database provider. A new
 * order travels on the Sort list, which SortXml renders as XML. Creation stores the provider's
 * returned id on BlockId, while update and delete return 0. Every instance call needs school_id to
 * hold a value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nSchool;
using sellaRel.nTools;
using clEnum;

namespace sellaRel.nSchool
{
    [DataContract]
    public class Block : BaseObj, IBlock
    {
        [DALColumn("offering_type"), DataMember]
        public cEnum.OfferingTypeEnum OfferingType { get; set; }

        [DALColumn("offering_type_description"), DataMember]
        public string OfferingTypeDescription { get; set; }

        [DALColumn("block_id"), DataMember]
        public int BlockId
        {
            get;
            set;
        }

        private string _block_name;
        [DALColumn("short_description"), DataMember]
        public string BlockName
        {
            get { return _block_name; }
            // Scrubbed on set through StringUtility.ScrubText, unlike BlockDescription, which is
            // stored as given.
            set { _block_name = StringUtility.ScrubText(value); }
        }

        [DALColumn("block_description"), DataMember]
        public string BlockDescription { get; set; }
        
        [DALColumn("sort_order"), DataMember]
        public int SortOrder
        {
            get;
            set;
        }

        [DALColumn("inactive"), DataMember]
        public Boolean Inactive
        {
            get;
            set;
        }
        
        [DALColumn("level_num"), DataMember]
        public int LevelNum
        {
            get;
            set;
        }

        [DataMember,DALColumn("level_description")]
        public string LevelDescription
        {
            get;
            set;
        }

        [DataMember, DALColumn("can_delete")]
        public Boolean CanDelete
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a block with no type id reads as null.
        /// </summary>
        [DataMember, DALColumn("block_type_id")]
        public cEnum.BlockType? BlockTypeId
        {
            get;
            set;
        }


        [DataMember, DALColumn("block_type_description")]
        public string BlockTypeDescription
        {
            get;
            set;
        }


        /// <summary>
        /// Text read from the sort column; it is separate from the Sort list below and plays no
        /// part in SortXml.
        /// </summary>
        [DataMember, DALColumn("sort")]
        public string SortList
        {
            get;
            set;
        }

        [DataMember(Name = "Sort")]
        public List<SortListItem> Sort
        {
            get;
            set;
        }

        /// <summary>
        /// Has no DataMember, so it is computed on each read and not serialized. It gives an empty
        /// string when Sort is null. Otherwise ToXml gets the name "setting" and a callback that
        /// writes two attributes per item, e.g. an item with BlockId 7 and SortOrder 2 gives pk="7"
        /// and sort_order="2".
        /// </summary>
        public string SortXml
        {
            get 
            {
                if (Sort != null)
                {
                    return Sort.ToXml("setting", (writer,item) =>
                                                    {
                                                        writer.WriteAttributeString("pk", item.BlockId.ToString());
                                                        writer.WriteAttributeString("sort_order", item.SortOrder.ToString());
                                                    });
                }
                return "";
            }
        }
        #region static methods

        public static List<Block> BlockList(int schoolId, int loggedInUserId, int levelNum)
        {
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).BlockList(levelNum);
            return cCBO.FillList<Block>(rdr);
        }

        #endregion
        #region Create/Update/Delete Objects
        /// <summary>
        /// Does not reset BlockId before saving, so the provider receives the current value; the
        /// returned id is then stored on BlockId and returned.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.BlockId = DbProviderFactory.GetDbProvider(this.school_id.Value).BlockSave(loggedInUserId, this);
            return this.BlockId;
        }
    
        protected override int UpdateObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(this.school_id.Value).BlockSave(loggedInUserId, this);
            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(this.school_id.Value).BlockDelete(loggedInUserId, this);
            return 0;
        }


        /// <summary>
        /// Takes the school id apart from the block and passes the whole block, including its Sort
        /// list, to BlockSaveSort.
        /// </summary>
        public static void BlockSaveSort(int schoolId, int loggedInUserId, Block block)
        {
            DbProviderFactory.GetDbProvider(schoolId).BlockSaveSort(loggedInUserId, block);
        }
        #endregion

        /// <summary>
        /// This takes levelNum before offeringType, while BlockListScheduleSet takes offeringType
        /// first; swapped arguments still compile because both are ints.
        /// </summary>
        public static List<Block> BlockListActive(int schoolId, int loggedInUserId, int levelNum, int offeringType)
        {
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).BlockListActive(levelNum, offeringType);
            return cCBO.FillList<Block>(rdr);
        }

        /// <summary>
        /// Passes offering type, level, duration id and school year label to the provider in that
        /// order and turns the returned rows into blocks through cCBO.FillList.
        /// </summary>
        public static List<Block> BlockListScheduleSet(int schoolId, int loggedInUserId, int offeringType, int levelNum, int durationId, string schoolYearLabel)
        {
            IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).BlockListScheduleSet(offeringType, levelNum, durationId, schoolYearLabel);
            return cCBO.FillList<Block>(rdr);
        }
    }
}
