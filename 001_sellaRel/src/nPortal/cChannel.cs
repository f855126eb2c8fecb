/*
 * Describes one channel that can be placed on a portal, with its application, category, role lists
 * and availability flags. It loads the channels available to a portal from the data provider
 * chosen by school id. SortChannels reorders a caller's list in place by Category through a
 * private comparer.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;

namespace sellaRel.nPortal
{
    using sellaRel.nBlExceptions;
    using quateBex;
    using quateBex.nDalInterfaces;
    using Newtonsoft.Json;

    [DataContract]
    public class cChannel : BaseObj
    {
        /// <summary>
        /// Orders channels by Category alone; null entries sort before every non-null one.
        /// </summary>
        private class ChannelComparer : IComparer<cChannel>
        {
            #region IComparer<cChannel> Members
            public int Compare(cChannel x, cChannel y)
            {
                if (x == null && y == null)
	            {
		            return 0;
	            }
	            else if (x == null)
	            {
		            return -1;
	            }
	            else if (y == null)
	            {
		            return 1;
	            }

                //If the first one is greater than the second, return 1
                if (x.Category.CompareTo(y.Category) < 0)
                {
                    return -1;
                }
                else if (x.Category == y.Category)
                {
                    // Channels that share a category compare equal, and List.Sort is not stable,
                    // so their relative order after sorting is not guaranteed.
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            #endregion
        }

        #region Properties

        [DataMember]
        [DALColumn("application")]
        public string Application { get; set; }

        [DataMember]
        [DALColumn("application_id")]
        public Int32 ApplicationID { get; set; }

        [DataMember]
        [DALColumn("category")]
        public string Category { get; set; }

        [DataMember]
        [DALColumn("category_id")]
        public Int32 CategoryID { get; set; }

        [DataMember]
        [DALColumn("content_id")]
        public Int32 ContentID { get; set; }

        [DataMember]
        [DALColumn("channel")]
        public string Title { get; set; }

        [DataMember]
        [DALColumn("channel_description")]
        public string Description { get; set; }
        /// <summary>Gets/Sets value for the ControlID field in the database. Allows nulls.</summary>
        [DataMember]
        [DALColumn("control_id")]
        public Int32 ControlID { get; set; }

        [DataMember]
        [DALColumn("channel_roles")]
        public string ChannelRoles { get; set; }

        [DataMember]
        [DALColumn("portal_roles")]
        public string PortalRoles { get; set; }

        [DataMember]
        [DALColumn("available_to_school")]
        public bool AvailableToSchool { get; set; }

        [DataMember]
        [DALColumn("available_to_portal")]
        public bool AvailableToPortal { get; set; }
        #endregion

        #region Methods
        #region BL static methods

        /// <summary>Get all of the channels that are available to a specific portal.</summary>
        public static List<cChannel> PortalAvailableChannelsGet(Int32 SchoolID, Int32 PortalID, Int32 PortalUserID)
        {
            // PortalID and PortalUserID go to the provider query; SchoolID only chooses the
            // provider.
            return cCBO.FillList<cChannel>(DbProviderFactory.GetDbProvider(SchoolID).PortalAvailableChannelsGet(PortalID, PortalUserID));
        }

        public static void SortChannels(List<cChannel> Channels)
        {
            // Sorts the list passed in, so the caller's own list is reordered.
            Channels.Sort(new ChannelComparer());
        }
        #endregion

        #endregion
    }
}
