/*
 * Holds one saved-list row as a BaseObj, with each scalar property tagged by DALColumn with the
 * database column it maps to, and ItemCollection holding nested cList entries that carry no column
 * mapping.
 */
using System.Collections.Generic;

using quateBex;
using clEnum;
using quateBex.nBusObjInterfaces;

using sellaRel.nBlExceptions;
using sellaRel.nTools;

namespace sellaRel.nListManager
{
    /// <summary>
    /// None of BaseObj's CreateObject, UpdateObject or DeleteObject is overridden, so a Create or
    /// Delete that passes BaseObj's checks ends in an UNSUPPORTED_OPERATION exception. The setters
    /// here never call MakeDirty, so Update skips the write unless MakeDirty is called first.
    /// </summary>
    public class cList : BaseObj
    {
        private int _ListID;
        private string _ListName;
        private int _TopicID;
        private bool _PPInd;
        private bool _PublicInd;
        private bool _IncInList;
        private int _UserCount;
        private string _ListType;
        private string _ItemAlias;
        private int _ItemID;
        private bool _HasAccess;
        private string _ListTopicName;

        [DALColumn("saved_list_id")]
        public int ListID
        {
            get { return _ListID; }
            set { _ListID = value; }
        }

        [DALColumn("saved_list_name")]
        public string ListName
        {
            get { return _ListName; }
            set { _ListName = value; }
        }

        [DALColumn("list_topic_id")]
        public int TopicID
        {
            get { return _TopicID; }
            set { _TopicID = value; }
        }

        [DALColumn("pp_ind")]
        public bool PPInd
        {
            get { return _PPInd; }
            set { _PPInd = value; }
        }

        [DALColumn("public_ind")]
        public bool PublicInd
        {
            get { return _PublicInd; }
            set { _PublicInd = value; }
        }

        [DALColumn("inc_in_list")]
        public bool IncInList
        {
            get { return _IncInList; }
            set { _IncInList = value; }
        }

        [DALColumn("user_count")]
        public int UserCount
        {
            get { return _UserCount; }
            set { _UserCount = value; }
        }

        [DALColumn("list_type")]
        public string ListType
        {
            get { return _ListType; }
            set { _ListType = value; }
        }

        [DALColumn("item_alias")]
        public string ItemAlias
        {
            get { return _ItemAlias; }
            set { _ItemAlias = value; }
        }

        [DALColumn("saved_item_id")]
        public int ItemID
        {
            get { return _ItemID; }
            set { _ItemID = value; }
        }

        /// <summary>
        /// Starts as an empty list, so callers can add items without a null check; the setter
        /// accepts null and replaces the list reference outright.
        /// </summary>
        private List<cList> _ItemCollection = new List<cList>();
        public List<cList> ItemCollection
        {
            get { return _ItemCollection; }
            set { _ItemCollection = value; }
        }

        [DALColumn("has_access")]
        public bool HasAccess
        {
            get { return _HasAccess; }
            set { _HasAccess = value; }
        }

        [DALColumn("list_topic_name")]
        public string ListTopicName
        {
            get { return _ListTopicName; }
            set { _ListTopicName = value; }
        }

        /// <summary>
        /// Leaves BaseObj's _loadedFromDb at its default of true, so a new instance counts as
        /// already stored: Create throws, and Update is the path taken.
        /// </summary>
        public cList()
        {

        }
    }
}
