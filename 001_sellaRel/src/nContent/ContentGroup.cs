/*
 * One publishing target for a content item: which group it goes to, its context label and value,
 * whether it is selected or primary, its sort position and its publish window.
 * ListItem.BuildGroupsXML reads GroupId, ContextLabelId, ContextValue, Selected, PrimaryInd, Sort,
 * PublishDate and ExpireDate and writes them as attributes. The other members are not written
 * there.
 */
using System;
using quateBex;
using System.Runtime.Serialization;

namespace sellaRel.nContent
{
    /// <summary>
    /// Uses an empty contract namespace, and none of the members carries a DALColumn mapping.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ContentGroup : BaseObj
    {
        #region Properties
        private int _announcementId;
        [DataMember]
        public int AnnouncementId
        {
            get { return _announcementId; }
            set { _announcementId = value; }
        }

        private int _announcementIndexId;
        [DataMember]
        public int AnnouncementIndexId
        {
            get { return _announcementIndexId; }
            set { _announcementIndexId = value; }
        }

        private int _type;
        [DataMember]
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private int _groupId;
        [DataMember]
        public int GroupId
        {
            get { return _groupId; }
            set { _groupId = value; }
        }

        /// <summary>
        /// 0 means GroupId is sent as given; any other value makes BuildGroupsXML replace GroupId
        /// with the group looked up for that label.
        /// </summary>
        private int _contextLabelId;
        [DataMember]
        public int ContextLabelId
        {
            get { return _contextLabelId; }
            set { _contextLabelId = value; }
        }

        private int _contextValue;
        [DataMember]
        public int ContextValue
        {
            get { return _contextValue; }
            set { _contextValue = value; }
        }

        private Boolean _selected;
        [DataMember]
        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        private Boolean _primaryInd;
        [DataMember]
        public bool PrimaryInd
        {
            get { return _primaryInd; }
            set { _primaryInd = value; }
        }

        private Int32 _sort;
        [DataMember]
        public int Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }

        /// <summary>
        /// Left at default(DateTime), which is DateTime.MinValue, the date counts as unset and
        /// Date1 is left out; the same holds for ExpireDate and Date2.
        /// </summary>
        private DateTime _publishDate;
        [DataMember]
        public DateTime PublishDate
        {
            get { return _publishDate; }
            set { _publishDate = value; }
        }

        private DateTime _expireDate;
        [DataMember]
        public DateTime ExpireDate
        {
            get { return _expireDate; }
            set { _expireDate = value; }
        }

        /// <summary>
        /// The time parts are kept apart from the dates and are not included in the groups XML.
        /// </summary>
        private TimeSpan _publishTime;
        [DataMember]
        public TimeSpan PublishTime
        {
            get { return _publishTime; }
            set { _publishTime = value; }
        }

        private TimeSpan _expireTime;
        [DataMember]
        public TimeSpan ExpireTime
        {
            get { return _expireTime; }
            set { _expireTime = value; }
        }

        private int _contentItemId;
        [DataMember]
        public int ContentItemId
        {
            get { return _contentItemId; }
            set { _contentItemId = value; }
        }
        #endregion
    }
}
