/*
 * Describes one saved list as read from the database: its id and name, topic, public and other
 * flags, user count, list type and whether the current user has access. Each property is filled
 * from the column named in its DALColumn attribute. It also carries saved-item fields, ItemAlias
 * and ItemID, and a child collection of cList objects, so nested entries reuse the same shape.
 */
#region USING ...

using System.Collections.Generic;
using quateBex;
using clEnum;
using System.Net.Mail;
using Eltelix.AppFx.BBPay.ServiceProxy;

using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;

using System.Runtime.Serialization;

#endregion

namespace sellaRel.nListManager
{
    [DataContract]
    public class cList : BaseObj
	{

        [DataMember]
        [DALColumn("saved_list_id")]
        public int ListID { get; set; }  // saved_list_id

        [DALColumn("saved_list_name")]
        [DataMember]
        public string ListName { get; set; }  // saved_list_name

        [DataMember]
        [DALColumn("list_topic_id")]
        public int TopicID { get; set; }  // list_topic_id

        [DataMember]
        [DALColumn("pp_ind")]
        public bool PPInd { get; set; }   // pp_ind

        [DALColumn("public_ind")]
        [DataMember]
        public bool PublicInd { get; set; }  // public_ind

        [DataMember]
        [DALColumn("inc_in_list")]
        public bool IncInList { get; set; }  // inc_in_list

        [DataMember]
        [DALColumn("user_count")]
        public int UserCount { get; set; }  // user_count

        [DALColumn("list_type")]
        [DataMember]
        public string ListType { get; set; }  // list_type

        [DataMember]
        [DALColumn("item_alias")]
        public string ItemAlias { get; set; }  // item_alias

        [DataMember]
        [DALColumn("saved_item_id")]
        public int ItemID { get; set; }  // saved_item_id

        [DataMember]
        public List<cList> ItemCollection { get; set; }

        [DataMember]
        [DALColumn("has_access")]
        public bool HasAccess { get; set; } // has_access

        [DataMember]
        [DALColumn("list_topic_name")]
        public string ListTopicName { get; set; } // list_topic_name

        /// <summary>
        /// ItemCollection starts as an empty list rather than null, so callers can add child
        /// entries or iterate without a null check.
        /// </summary>
        public cList()
        {
            ItemCollection = new List<cList>();

        }
	
	}  // end of class
}
