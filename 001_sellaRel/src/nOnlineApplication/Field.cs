/*
 * Describes one field of an online application form: its identity, block placement, parent, data
 * and UI types, settings and an optional list of lookup results. Because the class is a data
 * contract, only members marked DataMember are serialized. SPName is loaded from data but left out
 * of serialization. GetLookUpXml turns LookUpList into an XML string of dd rows, each carrying a
 * result's id and its selected flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using sellaRel.nDataDirect;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class Field
    {
        #region Properties

        [DataMember()]
        [DALColumn("oa_field_id")]
        public int? Id { get; set; }

        [DataMember()]
        [DALColumn("field_name")]
        public string Name { get; set; }

        /// <summary>
        /// BlockGroup, BlockId and Parent are omitted from JSON when null, so clients must treat a
        /// missing value as "none".
        /// </summary>
        [DataMember()]
        [DALColumn("field_block_group")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public byte? BlockGroup { get; set; }

        [DataMember()]
        [DALColumn("oa_block_id")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? BlockId { get; set; }

        [DataMember()]
        [DALColumn("field_parent_id")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Parent { get; set; }

        [DataMember()]
        [DALColumn("datatype")]
        public string DataType { get; set; }

        [DataMember()]
        [DALColumn("oa_datatype_id")]
        public int? DataTypeId { get; set; }

        [DataMember()]
        [DALColumn("datalen")]
        public int? DataLength { get; set; }

        [DataMember()]
        [DALColumn("htmltype")]
        public string UIType { get; set; }

        [DataMember()]
        [DALColumn("oa_htmltype_id")]
        public int? UITypeId { get; set; }

        [DataMember()]
        [DALColumn("setting_1")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Setting1 { get; set; }

        [DataMember()]
        [DALColumn("setting_2")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Setting2 { get; set; }

        [DALColumn("sp_name")]
        public string SPName { get; set; }

        [DataMember()]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<DataDirectResult> LookUpList { get; set; }
        #endregion

        #region Load list

        /// <summary>
        /// Returns null when LookUpList is null, but a string holding an empty rows element when
        /// the list is empty. For example, two results produce a rows element with two dd children
        /// in list order.
        /// </summary>
        public virtual string GetLookUpXml()
        {
            XElement xml = new XElement("rows");
            XElement x;

            string lookUpXml = null;
            
            if (LookUpList != null)
            {
                foreach (DataDirectResult res in LookUpList)
                {
                    x = new XElement("dd");
                    // Each result is read through its indexer by the keys dd_id and dd_selected;
                    // SetAttributeValue with a null value writes no attribute, so a missing value
                    // leaves that attribute off the dd element.
                    x.SetAttributeValue("dd_id", res["dd_id"]);
                    x.SetAttributeValue("dd_selected", res["dd_selected"]);

                    xml.Add(x);
                }

                lookUpXml = xml.ToString();
            }

            return lookUpXml;
        }
        #endregion
    }
}
