/*
 * Holds one cached integration record: an internal id, the matching external id, and the object's
 * data as an XML string, each read by DALColumn name.
 */
using quateBex;
using System.Web;
using clEnum.cEnum;

namespace sellaRel.nVendor
{
    public class cIntgDataCacheObject
    {
        private int _internalId;
        private string _externalId;
        private string _objectDataXml;

        [DALColumn("internal_id")]
        public int InternalId { get { return _internalId; } set { _internalId = value; } }
        [DALColumn("external_id")]
        public string ExternalId { get { return _externalId; } set { _externalId = value; } }
        [DALColumn("object_data_xml")]
        public string ObjectDataXml { get { return _objectDataXml; } set { _objectDataXml = value; } }
    }
}
