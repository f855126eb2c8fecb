/*
 * Represents one row of a school's block calendar and moves it between the database and callers.
 * BlockList and BlockListActive log a read, get the school's data provider and map the rows it
 * returns to Block objects through cCBO.FillList, matching columns by the DALColumn names. The
 * CreateObject, UpdateObject and DeleteObject overrides log a write and hand the whole object to
 * the provider. Reordering goes through BlockSaveSort, which first turns the Sort list into the
 * SortXml string and then passes the block on. SortXml is therefore only current after
 * GenerateSortXml has run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

using Newtonsoft.Json;

using sellaRel;

using quateBex;
using quateBex.nBusObjInterfaces.nSchool;
using quateBex.nDalInterfaces;


namespace sellaRel.nSchool
{
    /// <summary>
    /// Class Definition for Block
    /// DESCRIPTION:  
    /// Block is an element of the block calendar tables
    /// This object is filled using cCBO.FillList
    /// </summary>

    [DataContract]
    public class Block : BaseObj, IBlock
    {
        //
        // P r i v a t e   V a r i a b l e s
        //

        private int _offeringType;
        private string _offeringTypeDescription;
        private int _blockId;
        private string _blockDescription;
        private int _sortOrder;
        private bool _inactive;
        private int _levelNum;
        private bool _canDelete;
        private int? _blockTypeId;
        private string _blockTypeDescription;
        private string _sortList;
        /// <summary>
        /// Ordering entries read by GenerateSortXml. This list is separate from the SortList
        /// string, which maps to the sort column.
        /// </summary>
        private List<SortListItem> _sort;
        private string _blockName;
        private string _levelDescription;
        /// <summary>
        /// Holds the XML built by GenerateSortXml. After a run with a null Sort list it is the
        /// empty string.
        /// </summary>
        private string _sortXml;

        //
        // P u b l i c   A c c e s s o r s
        //
        [DataMember]
        [DALColumn("offering_type")]
        public int OfferingType
        {
            get { return _offeringType; }
            set { _offeringType = value; }
        }
        [DataMember]
        [DALColumn("offering_type_description")]
        public string OfferingTypeDescription
        {
            get { return _offeringTypeDescription; }
            set { _offeringTypeDescription = value; }
        }
        [DataMember]
        [DALColumn("block_id")]
        public int BlockId
        {
            get { return _blockId; }
            set { _blockId = value; }
        }
        [DataMember]
        [DALColumn("block_description")]
        public string BlockDescription
        {
            get { return _blockDescription; }
            set { _blockDescription = value; }
        }
        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }
        [DataMember]
        [DALColumn("inactive")]
        public bool Inactive
        {
            get { return _inactive; }
            set { _inactive = value; }
        }
        [DataMember]
        [DALColumn("level_num")]
        public int LevelNum
        {
            get { return _levelNum; }
            set { _levelNum = value; }
        }
        [DataMember]
        [DALColumn("can_delete")]
        public bool CanDelete
        {
            get { return _canDelete; }
            set { _canDelete = value; }
        }
        [DataMember]
        [DALColumn("block_type_id")]
        public int? BlockTypeId
        {
            get { return _blockTypeId; }
            set { _blockTypeId = value; }
        }
        [DataMember]
        [DALColumn("block_type_description")]
        public string BlockTypeDescription
        {
            get { return _blockTypeDescription; }
            set { _blockTypeDescription = value; }
        }
        [DataMember]
        [DALColumn("sort")]
        public string SortList
        {
            get { return _sortList; }
            set { _sortList = value; }
        }
        /// <summary>
        /// Unlike SortList, this list carries no DALColumn attribute, and its contract name is set
        /// explicitly to Sort.
        /// </summary>
        [DataMember(Name="Sort")]
        public List<SortListItem> Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }
        [DataMember]
        [DALColumn("short_description")]
        public string BlockName
        {
            get { return _blockName; }
            set { _blockName = value; }
        }
        [DataMember]
        [DALColumn("level_description")]
        public string LevelDescription
        {
            get { return _levelDescription; }
            set { _levelDescription = value; }
        }
        /// <summary>
        /// SortXml has no DataMember attribute, so data contract serialization of this
        /// [DataContract] class leaves it out. GenerateSortXml sets it before BlockSaveSort passes
        /// the block to the provider.
        /// </summary>
        public string SortXml
        {
            get { return _sortXml; }
            set { _sortXml = value; }
        }
        
        /// <summary>
        /// Builds a flat XML list from the Sort entries and stores it in SortXml, replacing any
        /// earlier value. With three entries the result is a setting element holding three item
        /// elements, each with pk and sort_order attributes. No XML declaration is written because
        /// OmitXmlDeclaration is set. When Sort is null no writer is created and SortXml becomes
        /// the empty string. An empty, non-null list gives a setting element with no item children.
        /// </summary>
        public void GenerateSortXml()
        {
            StringBuilder sortXmlBuilder = new StringBuilder();
            if (this.Sort != null)
            {
                XmlWriterSettings xmlSettings = new XmlWriterSettings();
                xmlSettings.CheckCharacters = true;
                xmlSettings.CloseOutput = true;
                xmlSettings.OmitXmlDeclaration = true;
                XmlWriter writer = XmlWriter.Create(sortXmlBuilder, xmlSettings);
                writer.WriteStartDocument();
                writer.WriteStartElement("setting");
                foreach (SortListItem listItem in this.Sort)
                {
                    writer.WriteStartElement("item");
                    // Each attribute value is the JSON text of the field. An integer 12 is written
                    // as 12, while a string value would keep its JSON quotes.
                    writer.WriteAttributeString(@"pk", JsonConvert.SerializeObject(listItem.BlockId));
                    writer.WriteAttributeString(@"sort_order", JsonConvert.SerializeObject(listItem.SortOrder));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                // Close flushes the writer into the StringBuilder, so the builder is read only
                // after this point.
                writer.Close();
            }
            this.SortXml = sortXmlBuilder.ToString();
        }
        //
        // S t a t i c   F u n c t i o n s
        //

        public static List<Block> BlockList(Int32 schoolId, Int32 loggedInUserId, int levelNum)
        {
            // create a new database logging record
            cLogger.LogBLAction(schoolId, loggedInUserId, "Block.BlockList", clEnum.cEnum.ActionType.Read);
            // get the database provider 
            IDbDataProviderForSchool dal = (IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(schoolId);

            // The provider returns rows for the given levelNum, and FillList maps them to Blocks
            // by DALColumn name.
            return cCBO.FillList<Block>(dal.BlockList(levelNum));
        }

        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            // The id is reset to 0 before the save. The provider's result is not assigned back, so
            // after creation BlockId stays 0 on this instance.
            this.BlockId = 0;
            // write a record to the log
            cLogger.LogBLAction((Int32)this.school_id, loggedInUserId, "BlockEdit.CreateObject", clEnum.cEnum.ActionType.Write);

            // get the provider for the database
            IDbDataProviderForSchool dal = (IDbDataProviderForSchool)DbProviderFactory.GetDbProvider((Int32)this.school_id);

            // save the record
            dal.BlockSave(loggedInUserId, this);

            // Returns 0 whatever the save did.
            return 0;  
        }
        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            // write a record to the log
            cLogger.LogBLAction((Int32)this.school_id, loggedInUserId, "BlockEdit.UpdateObject", clEnum.cEnum.ActionType.Write);

            // get the provider for the database
            IDbDataProviderForSchool dal = (IDbDataProviderForSchool)DbProviderFactory.GetDbProvider((Int32)this.school_id);

            // save the record
            dal.BlockSave(loggedInUserId, this);

            return 0;
        }

        protected override Int32 DeleteObject(Int32 loggedInUserId)
        {
            // write a record to the log
            cLogger.LogBLAction((Int32)this.school_id, loggedInUserId, "BlockEdit.DeleteObject", clEnum.cEnum.ActionType.Write);

            // get the provider for the database
            IDbDataProviderForSchool dal = (IDbDataProviderForSchool)DbProviderFactory.GetDbProvider((Int32)this.school_id);

            // delete the record
            dal.BlockDelete(loggedInUserId, this);
            return 0;
        }
        public static void BlockSaveSort(Int32 schoolId, Int32 loggedInUserId, Block block)
        {
            // The XML must be generated before the provider call, because the block is handed over
            // with whatever SortXml holds at that moment.
            block.GenerateSortXml();
            // get the provider for the database
            IDbDataProviderForSchool dal = (IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(schoolId);
            dal.BlockSaveSort(loggedInUserId, block);
        }

        public static List<Block> BlockListActive(Int32 schoolId, Int32 loggedInUserId, int levelNum, int offeringType)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "Block.BlockListActive", clEnum.cEnum.ActionType.Read);
            // get the database provider 
            IDbDataProviderForSchool dal = (IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(schoolId);

            // Same mapping as BlockList, but the provider call also takes offeringType.
            return cCBO.FillList<Block>(dal.BlockListActive(levelNum, offeringType));
        }
    }
}
