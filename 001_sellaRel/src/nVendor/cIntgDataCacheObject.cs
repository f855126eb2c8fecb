/*
 * A plain row holder for integration cache data. It pairs an internal integer ID with an external
 * string ID and an XML payload, each filled from the column named in its DALColumn attribute.
 */
using System;
using quateBex;

namespace sellaRel.nVendor
{
    public class cIntgDataCacheObject
    {
        private Int32 _internalId;
        private String _externalId;
        private String _objectDataXml;

        [DALColumn("internal_id")]
        public Int32 InternalId
        {
            get { return _internalId; }
            set { _internalId = value; }
        }

        [DALColumn("external_id")]
        public String ExternalId
        {
            get { return _externalId; }
            set { _externalId = value; }
        }

        [DALColumn("object_data_xml")]
        public String ObjectDataXml
        {
            get { return _objectDataXml; }
            set { _objectDataXml = value; }
        }
    }
}
