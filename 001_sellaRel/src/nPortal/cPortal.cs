/*
 * Represents a portal with a name, sort order and layout, owned by a user id or by the school when
 * that id is 0, and manages which channels sit on it. The factory methods build unsaved instances,
 * while PortalGet and PortalsGet load saved ones and stamp them with the school id. The BaseObj
 * overrides and every channel method reach the provider through school_id.Value and key on TaskID.
 * So school_id must be set first, and TaskID must identify a saved portal for updates and channel
 * changes. Channel positions are sent as one XML string built in ChannelLocationSave.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

using System.Runtime.Serialization;

namespace sellaRel.nPortal
{
    using sellaRel.nBlExceptions;
    using quateBex;
    using quateBex.nDalInterfaces;
    using quateBex.nBusObjInterfaces.nPortal;
    using Newtonsoft.Json;

    [DataContract]
    public class cPortal : BaseObj, IPortal
    {
        /// <summary>
        /// The backing fields let the Name, SortOrder and LayoutID setters call MakeDirty; TaskID
        /// and TaskUserID are auto-properties and do not.
        /// </summary>
        private string _Name;
        private Int32 _SortOrder;
        private Int32? _LayoutID;

        #region Properties
        ///<summary>task_id</summary>
        [DataMember]
        [DALColumn("task_id")]
        public Int32 TaskID { get; set; }

        ///<summary>user_id</summary>
        [DataMember]
        [DALColumn("user_id")]
        public Int32 TaskUserID { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                // MakeDirty runs on every assignment, even when the new value equals the old one.
                MakeDirty();
                _Name = value;
            }
        }

        [DataMember]
        [DALColumn("sort_order")]
        public Int32 SortOrder
        {
            get
            {
                return _SortOrder;
            }
            set
            {
                MakeDirty();
                _SortOrder = value;
            }
        }

        [DataMember]
        [DALColumn("layout_id")]
        public Int32? LayoutID
        {
            get
            {
                return _LayoutID;
            }
            set
            {
                MakeDirty();
                _LayoutID = value;
            }
        }
        #endregion

        /*Method is used when a new school portal record should be created.
         * This should be used AFTER the web form has been populated.*/
        public static cPortal CreateEmptySchoolPortal()
        {
            // school_id is not set here, so it must be assigned before saving, because the save
            // overrides read school_id.Value.
            cPortal lBo = new cPortal();

            //Mark the new portal as does not exist in database (is new).
            lBo.NotLoadedFromDb();

            //Set userid = 0 for school level portals (not created for a specific user).
            lBo.TaskUserID = 0;

            return lBo;
        }

        /*Method is used when a new user portal is created.*/
        public static cPortal CreateEmptyUserPortal(Int32 userId)
        {
            // A user id of 0 marks a school level portal, so a user portal must carry a nonzero
            // user id.
            if (userId == 0)
            {
                throw new Exception("Invalid UserId.  Cannot create Portal.");
            }

            cPortal lBo = new cPortal();

            //Mark the new portal as does not exist in database (is new).
            lBo.NotLoadedFromDb();

            //Set userid for user level portals.
            lBo.TaskUserID = userId;

            return lBo;
        }

        #region BL static methods
        public static cPortal PortalGet(Int32 SchoolID, Int32 PortalID)
        {
            cPortal portal = null;

            portal = cCBO.FillType<cPortal>(DbProviderFactory.GetDbProvider(SchoolID).PortalGet(PortalID));

            //Overcome the issue wherein the user/portal isn't known to which school it belongs.
            if (portal != null)
            {
                // Stamping school_id lets later saves and channel calls reach the same provider
                // through school_id.Value; a portal that is not found is returned as null.
                portal.school_id = SchoolID;
            }

            return portal;
        }

        public static List<cPortal> PortalsGet(Int32 SchoolID, Int32 PortalUserID)
        {
            List<cPortal> portals = null;

            portals = cCBO.FillList<cPortal>(DbProviderFactory.GetDbProvider(SchoolID).PortalsGet(PortalUserID));

            //Overcome the issue wherein the user/portal isn't known to which school it belongs.
            if (portals != null)
            {
                foreach (cPortal lPortal in portals)
                {
                    // Each loaded portal gets the school id for the same reason as in PortalGet.
                    lPortal.school_id = SchoolID;
                }
            }

            return portals;
        }
        #endregion

        #region Override BaseObject methods
        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            // The value PortalSave returns is converted to int and becomes TaskID, so the new
            // portal's id is known once creation finishes.
            TaskID = Convert.ToInt32(DbProviderFactory.GetDbProvider(school_id.Value).PortalSave(this));

            return TaskID;
        }
        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            // A zero TaskID means the portal was never saved, so the update is refused.
            if (TaskID == 0)
            {
                throw new cBLException("Invalid Task ID.", ExceptionCode.InvalidRequest);
            }

            DbProviderFactory.GetDbProvider(school_id.Value).PortalSave(this);

            return TaskID;
        }
        protected override Int32 DeleteObject(Int32 loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).PortalDelete(this, loggedInUserId);

            // Returns 0 whatever the provider did.
            return 0;
        }
        #endregion

        public void ChannelAdd(Int32 ControlID, Int32 IndexRef, Int32 IndexRefSort, Int32 loggedInUserId)
        {
            cPortalChannel lChannel = new cPortalChannel();

            // TaskControlID 0 marks a new link; the control id and the two index values say where
            // it goes.
            lChannel.TaskControlID = 0;
            lChannel.ControlID = ControlID;
            lChannel.IndexRef = IndexRef;
            lChannel.IndexRefSort = IndexRefSort;

            DbProviderFactory.GetDbProvider(school_id.Value).PortalChannelAdd(TaskID, lChannel, loggedInUserId);
        }
        public void ChannelRemove(Int32 TaskControlID, Int32 loggedInUserId)
        {
            cPortalChannel lChannel = new cPortalChannel();

            // Only TaskControlID is filled, because removal needs just the link id together with
            // this portal's TaskID.
            lChannel.TaskControlID = TaskControlID;

            DbProviderFactory.GetDbProvider(school_id.Value).PortalChannelRemove(TaskID, lChannel, loggedInUserId);
        }

        #region Portal Channel Location Methods
        public void ChannelLocationSave(List<cPortalChannel> PortalChannels, Int32 loggedInUserId)
        {
            // Null or empty input is rejected, so a save always sends at least one channel.
            if (PortalChannels == null || PortalChannels.Count == 0)
            {
                throw new cBLException("Invalid PortalChannels Parameter.", ExceptionCode.InvalidRequest);
            }

            // Every entry is checked before any XML is built, so a single zero TaskControlID fails
            // the whole call and nothing is sent.
            foreach (cPortalChannel channel in PortalChannels)
            {
                if (channel.TaskControlID == 0)
                {
                    throw new cBLException("Invalid TaskControlID.  Must be greater than 0.", ExceptionCode.InvalidRequest);
                }
            }

            XmlWriterSettings lSettings = new XmlWriterSettings();
            lSettings.CheckCharacters = true;
            lSettings.CloseOutput = true;
            // No XML declaration is written, so the string starts directly at the task element.
            lSettings.OmitXmlDeclaration = true;

            StringBuilder sb = new StringBuilder(String.Empty);

            using (XmlWriter lXmlWriter = XmlWriter.Create(sb, lSettings))
            {
                // Example: one channel with TaskControlID 7, IndexRef 2 and IndexRefSort 1
                // produces <task><channel task_control_id="7" index_ref="2" index_ref_sort="1"
                // /></task>.
                lXmlWriter.WriteStartElement("task");

                foreach (cPortalChannel channel in PortalChannels)
                {
                    lXmlWriter.WriteStartElement("channel");
                    lXmlWriter.WriteAttributeString("task_control_id", channel.TaskControlID.ToString());
                    lXmlWriter.WriteAttributeString("index_ref", channel.IndexRef.ToString());
                    lXmlWriter.WriteAttributeString("index_ref_sort", channel.IndexRefSort.ToString());
                    lXmlWriter.WriteEndElement();
                }

                lXmlWriter.WriteEndElement();
                // Close flushes the writer into sb before the using block ends; disposing it would
                // do the same.
                lXmlWriter.Close();
            }

            // After validation the builder always holds the task element, so this check passes
            // whenever it is reached.
            if (sb.Length > 0)
            {
                DbProviderFactory.GetDbProvider(school_id.Value).PortalChannelLocationSave(TaskID, sb.ToString(), loggedInUserId);
            }
        }
        #endregion
    }
}
