/*
 * Describes one URL of a site: its description, sort position and whether it is the primary one,
 * each mapped through DALColumn to a column of the matching name.
 */
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nPageEngine
{
    /// <summary>
    /// Has no methods of its own; every setter calls MakeDirty before storing the value, and all
    /// four properties are DataMembers.
    /// </summary>
    [DataContract]
    public class SiteUrl : BaseObj
    {
        #region Field Variables
        private int _siteId;
        private string _urlDescription;
        private int _sortOrder;
        private bool _primaryInd;
        #endregion

        #region properties
        [DataMember]
        [DALColumn("site_id")]
        public int SiteId
        {
            get { return _siteId; }
            set { MakeDirty(); _siteId = value; }
        }

        [DataMember]
        [DALColumn("url_description")]
        public string UrlDescription
        {
            get { return _urlDescription; }
            set { MakeDirty(); _urlDescription = value; }
        }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return _sortOrder; }
            set { MakeDirty(); _sortOrder = value; }
        }

        [DataMember]
        [DALColumn("primary_ind")]
        public bool PrimaryInd
        {
            get { return _primaryInd; }
            set { MakeDirty(); _primaryInd = value; }
        }
        #endregion
    }
}
