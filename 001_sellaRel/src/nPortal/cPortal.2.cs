/*
 * Represents a portal stored as a task owned by a user, or by no user when TaskUserID is 0. Its
 * layout channels can be added, removed or moved. The factories build unsaved portals. PortalGet
 * and PortalsGet load stored ones and stamp school_id on them, because every later save, delete
 * and channel call uses school_id to pick the provider and to log. Create, update and delete go
 * through the BaseObj overrides. The channel methods pass this.TaskID as the portal id, so they
 * need a portal that has an id. ChannelLocationSave sends all channel positions to the provider in
 * a single XML string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nPortal;
using quateBex.nDalInterfaces;
using quateBex.nDalInterfaces.nPortal;

using sellaRel.nBlExceptions;
using sellaRel.nSearch;

using clEnum;
using clEnum.nParameters;

using System.Web;

using System.Xml;
using System.Xml.Serialization;

namespace sellaRel.nPortal
{
    public class cPortal : BaseObj, IPortal
    {
        #region Class Members
        /// <summary>
        /// TaskID is the portal's id, and TaskUserID is its owner, with 0 for no user.
        /// </summary>
        int _TaskID = 0, _TaskUserID = 0, _SortOrder = 0;
        string _Name;
        int? _LayoutID = null;
        #endregion Class Members

        #region Class Properties
        [DALColumn("task_id")]
        public int TaskID
        {
            get { return _TaskID; }
            set { _TaskID = value; }
        }

        [DALColumn("user_id")]
        public int TaskUserID
        {
            get { return _TaskUserID; }
            set { _TaskUserID = value; }
        }

        [DALColumn("short_description")]
        public string Name
        {
            get { return _Name; }
            set
            {
                // Marks the object dirty before storing, even when the new value equals the old
                // one; TaskID and TaskUserID setters do not mark it.
                MakeDirty();
                _Name = value;
            }
        }

        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return _SortOrder; }
            set
            {
                MakeDirty();
                _SortOrder = value;
            }
        }

        [DALColumn("layout_id")]
        public int? LayoutID
        {
            get { return _LayoutID; }
            set
            {
                MakeDirty();
                _LayoutID = value;
            }
        }
        #endregion Class Properties

        #region Custom Code
        /// <summary>
        /// Owner 0 is reserved for this factory, since CreateEmptyUserPortal rejects 0. Neither
        /// factory sets school_id.
        /// </summary>
        public static cPortal CreateEmptySchoolPortal()
        {
            cPortal portal = new cPortal();
            portal.NotLoadedFromDb();
            portal.TaskUserID = 0;

            return portal;
        }

        /// <summary>
        /// Creates an empty Portal with a specific User.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static cPortal CreateEmptyUserPortal(int userId)
        {
            // Only 0 is rejected; negative ids pass this check.
            if (userId == 0)
            {
                throw new Exception("Invalid UserId.  Cannot create Portal.");
            }
            cPortal portal = new cPortal();
            portal.NotLoadedFromDb();
            portal.TaskUserID = userId;

            return portal;
        }

        /// <summary>
        /// Gets a Portal from the database.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="portalId"></param>
        /// <returns></returns>
        public static cPortal PortalGet(int SchoolID, int PortalID)
        {
            cPortal portal = null;

            portal = cCBO.FillType<cPortal>(DbProviderFactory.GetDbProvider(SchoolID).PortalGet(PortalID));

            // The object is null when nothing matched, so school_id is set only on a loaded
            // portal.
            if (portal != null)
            {
                portal.school_id = SchoolID;
            }

            return portal;
        }

        /// <summary>
        /// PortalsGet
        /// </summary>
        /// <param name="SchoolID"></param>
        /// <param name="PortalUserID"></param>
        /// <returns></returns>
        public static List<cPortal> PortalsGet(int SchoolID, int PortalUserID)
        {
            List<cPortal> portalList = null;

            portalList = cCBO.FillList<cPortal>(DbProviderFactory.GetDbProvider(SchoolID).PortalsGet(PortalUserID));

            // Each loaded portal gets the school id so later saves reach the same provider.
            if (portalList != null)
            {
                foreach (cPortal portal in portalList)
                {
                    portal.school_id = SchoolID;
                }
            }
            return portalList;
        }

        /// <summary>
        /// Creates a new Portal object in the database.
        /// </summary>
        /// <param name="loggedInUserId">loggedInUserId</param>
        /// <returns>Current Object Id</returns>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "Portal.CreateObject", cEnum.ActionType.BLL_CreateObject);
            // PortalSave returns the new id, which is converted and stored as TaskID. UpdateObject
            // calls the same method but ignores its result.
            TaskID = Convert.ToInt32(DbProviderFactory.GetDbProvider((int)school_id).PortalSave(this));

            return this.TaskID;
        }

        /// <summary>
        /// Updates the current object to the database.
        /// </summary>
        /// <param name="loggedInUserId">loggedInUserId</param>
        /// <returns>Current Object Id</returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "Portal.UpdateObject", cEnum.ActionType.BLL_CreateObject);
            // An update needs a stored id. The log entry above is written even when this check
            // throws.
            if (TaskID == 0)
            {
                throw new cBLException("Invalid Task ID.", ExceptionCode.InvalidArgument);
            }

            DbProviderFactory.GetDbProvider((int)school_id).PortalSave(this);
            return this.TaskID;
        }//end UpdateObject()


        /// <summary>
        /// Deletes the portal object from the database.
        /// </summary>
        /// <returns>CurrentObjectId</returns>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "Portal.DeleteObject", cEnum.ActionType.BLL_CreateObject);
            DbProviderFactory.GetDbProvider((int)school_id).PortalDelete(this, loggedInUserId);
            // Always returns 0 after a delete, not the removed id.
            return 0;
        }

        #region Portal Channels
        /// <summary>
        /// Adds a channel to the portal layout.
        /// </summary>
        /// <param name="ControlID">Control Id of the channel to add.</param>
        /// <param name="IndexRef">Position Id of the channel to add.</param>
        /// <param name="IndexRefSort">Second order sort position id of the channel.</param>
        /// <param name="loggedInUserId">LoggedIn User Id</param>
        public void ChannelAdd(int ControlID, int IndexRef, int IndexRefSort, int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "Portal.ChannelAdd", cEnum.ActionType.BLL_CreateObject);
            // A new portal-channel link starts with TaskControlID 0; the provider gets this
            // portal's TaskID as the target.
            cPortalChannel PortalChannel = new cPortalChannel();
            PortalChannel.TaskControlID = 0;
            PortalChannel.ControlID = ControlID;
            PortalChannel.IndexRef = IndexRef;
            PortalChannel.IndexRefSort = IndexRefSort;
            DbProviderFactory.GetDbProvider((int)school_id).PortalChannelAdd(this.TaskID, PortalChannel, loggedInUserId);
        }
        /// <summary>
        /// Removes a channel from the portal layout.
        /// </summary>
        /// <param name="TaskControlID"></param>
        /// <param name="loggedInUserId"></param>
        public void ChannelRemove(int TaskControlID, int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "Portal.ChannelRemove", cEnum.ActionType.BLL_CreateObject);
            // Removal needs only the link id; the other position fields stay 0.
            cPortalChannel PortalChannel = new cPortalChannel();
            PortalChannel.TaskControlID = TaskControlID;
            DbProviderFactory.GetDbProvider((int)school_id).PortalChannelRemove(this.TaskID, PortalChannel, loggedInUserId);
        }
        /// <summary>
        /// Saves a set of channel positions.
        /// </summary>
        /// <param name="PortalChannels">List of PortalChannels to save.</param>
        /// <param name="loggedInUserId">LoggedIn User Id</param>
        /// Dev NOTE:  TaskControlID MUST be set on the objects.
        public void ChannelLocationSave(List<cPortalChannel> PortalChannels, int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "Portal.ChannelLocationSave", cEnum.ActionType.BLL_CreateObject);
            // Every entry is checked before any XML is built, so one entry with TaskControlID 0
            // stops the whole save. Negative ids are not checked.
            if (PortalChannels == null || PortalChannels.Count == 0)
            {
                throw new cBLException("Invalid PortalChannels Parameter.", ExceptionCode.InvalidArgument);
            }

            foreach (cPortalChannel PortalChannel in PortalChannels)
            {
                if (PortalChannel.TaskControlID == 0)
                {
                    throw new cBLException("Invalid TaskControlID.  Must be greater than 0.", ExceptionCode.InvalidArgument);
                }
            }

            // Omitting the declaration makes the string start directly at the task element.
            XmlWriterSettings xSet = new XmlWriterSettings();
            xSet.CheckCharacters = true;
            xSet.CloseOutput = true;
            xSet.OmitXmlDeclaration = true;

            StringBuilder strBuilder = new StringBuilder(String.Empty);

            XmlWriter xWrite = XmlWriter.Create(strBuilder, xSet);

            // Two channels produce, for example, <task><channel task_control_id="7" index_ref="1"
            // index_ref_sort="0" /><channel task_control_id="9" index_ref="2" index_ref_sort="1"
            // /></task>.
            xWrite.WriteStartElement("task");
            foreach (cPortalChannel PortalChannel in PortalChannels)
            {
                xWrite.WriteStartElement("channel");
                xWrite.WriteAttributeString("task_control_id", PortalChannel.TaskControlID.ToString());
                xWrite.WriteAttributeString("index_ref", PortalChannel.IndexRef.ToString());
                xWrite.WriteAttributeString("index_ref_sort", PortalChannel.IndexRefSort.ToString());
                xWrite.WriteEndElement();
            }
            xWrite.WriteEndElement();
            // Close flushes the writer into strBuilder; reading the builder before this could miss
            // buffered output.
            xWrite.Close();

            if (strBuilder.Length > 0)
            {
                DbProviderFactory.GetDbProvider((int)school_id).PortalChannelLocationSave(this.TaskID, strBuilder.ToString(), loggedInUserId);
            }
        }


        #endregion Portal Channels
        #endregion Custom Code
    }
}
