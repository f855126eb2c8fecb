/*
 * Holds one URL entry for a site (site id, description, sort order and primary flag), mapped to
 * database columns through DALColumn and exposed to serialization through DataContract and
 * DataMember. Each setter calls MakeDirty before storing the value, so any assignment marks the
 * object as modified for BaseObj, even when the new value equals the old one.
 */
using quateBex;
using System;
using System.Runtime.Serialization;

namespace sellaRel.nPageEngine
{
    /// <summary>
    /// site url
    /// </summary>
    [DataContract]
    public class SiteUrl : BaseObj
    {
        /// <summary>
        /// Backing field, changed only through SiteId so that every change passes through
        /// MakeDirty.
        /// </summary>
        private int _siteId;

        /// <summary>
        /// Site ID
        /// </summary>
        [DALColumn("site_id")]
        [DataMember]
        public int SiteId
        {
            get { return _siteId; }
            set
            {
                MakeDirty();
                _siteId = value;
            }
        }

        private string _urlDescription;

        /// <summary>
        /// Site Description
        /// </summary>
        [DALColumn("url_description")]
        [DataMember]
        public String UrlDescription
        {
            get { return _urlDescription; }
            set
            {
                MakeDirty();
                _urlDescription = value;
            }
        }

        private int _sortOrder;

        /// <summary>
        /// Sort Order
        /// </summary>
        [DALColumn("sort_order")]
        [DataMember]
        public Int32 SortOrder
        {
            get { return _sortOrder; }
            set
            {
                MakeDirty();
                _sortOrder = value;
            }
        }

        private bool _primaryInd;

        /// <summary>
        /// Primary Indicator
        /// </summary>
        [DALColumn("primary_ind")]
        [DataMember]
        public bool PrimaryInd
        {
            get { return _primaryInd; }
            set
            {
                MakeDirty();
                _primaryInd = value;
            }
        }
    }
}
