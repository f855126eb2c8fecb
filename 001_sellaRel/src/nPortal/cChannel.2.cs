/*
 * Holds one channel row that a portal can show, and loads the channels available to a given portal
 * and portal user through the school's data provider. SortChannels orders such a list in place by
 * Category alone, using the private ChannelComparer.
 */
using System;
using System.Collections.Generic;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nPortal;
using quateBex.nDalInterfaces;
using quateBex.nDalInterfaces.nPortal;

using sellaRel.nBlExceptions;

using clEnum;
using clEnum.nParameters;

using System.Web;

using System.Collections;
using System.Xml.Serialization;

namespace sellaRel.nPortal
{
    public class cChannel : BaseObj
    {
        #region Common Class Properties
        /// <summary>
        /// The role fields hold the text returned by the query as is; nothing here parses them.
        /// </summary>
        string _Application, _Category, _Title, _Description, _ChannelRoles, _PortalRoles;
        int _ApplicationID = 0, _CategoryID = 0, _ContentID = 0, _ControlID = 0;
        bool _AvailableToSchool = false, _AvailableToPortal = false;
        #endregion Common Class Properties

        #region Class Properties
        [DALColumn("application")]
        public string Application
        {
            get { return _Application; }
            set { _Application = value; }
        }

        [DALColumn("application_id")]
        public int ApplicationID
        {
            get { return _ApplicationID; }
            set { _ApplicationID = value; }
        }

        [DALColumn("category")]
        public string Category
        {
            get { return _Category; }
            set { _Category = value; }
        }

        [DALColumn("category_id")]
        public int CategoryID
        {
            get { return _CategoryID; }
            set { _CategoryID = value; }
        }


        [DALColumn("content_id")]
        public int ContentID
        {
            get { return _ContentID; }
            set { _ContentID = value; }
        }

        [DALColumn("channel")]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; }
        }

        [DALColumn("channel_description")]
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        [DALColumn("control_id")]
        public int ControlID
        {
            get { return _ControlID; }
            set { _ControlID = value; }
        }

        [DALColumn("channel_roles")]
        public string ChannelRoles
        {
            get { return _ChannelRoles; }
            set { _ChannelRoles = value; }
        }

        [DALColumn("portal_roles")]
        public string PortalRoles
        {
            get { return _PortalRoles; }
            set { _PortalRoles = value; }
        }

        [DALColumn("available_to_school")]
        public bool AvailableToSchool
        {
            get { return _AvailableToSchool; }
            set { _AvailableToSchool = value; }
        }

        [DALColumn("available_to_portal")]
        public bool AvailableToPortal
        {
            get { return _AvailableToPortal; }
            set { _AvailableToPortal = value; }
        }

        #endregion Class Properties

        #region Custom Code
        /// <summary>
        /// Gets a list of Channel objects available to a Portal
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="portalId"></param>
        /// <returns></returns>
        public static List<cChannel> PortalAvailableChannelsGet(int SchoolID, int PortalID, int PortalUserID)
        {
            // SchoolID only selects the provider; PortalID and PortalUserID go to the query.
            return cCBO.FillList<cChannel>(DbProviderFactory.GetDbProvider(SchoolID).PortalAvailableChannelsGet(PortalID, PortalUserID));
        }


        public static void SortChannels(List<cChannel> Channels)
        {
            // Sorts the caller's list in place. List.Sort is not stable, so channels within one
            // category may change their relative order. A null list throws.
            Channels.Sort(new ChannelComparer());
        }
        #endregion Custom Code

        #region Comparer Class

        /// <summary>
        /// Orders by Category only: nulls first, then by string comparison. Equal categories
        /// compare as 0.
        /// </summary>
        class ChannelComparer : IComparer<cChannel>
        {
            public int Compare(cChannel x, cChannel y)
            {
                if (x == null && y == null)
                    return 0;

                if (x == null)
                    return -1;

                if (y == null)
                    return 1;

                // A null Category on x throws here. A null Category on y compares as greater, so
                // for example x "News" against y null returns 1.
                if (x.Category.CompareTo(y.Category) < 0)
                    return -1;

                if (x.Category == y.Category)
                    return 0;

                return 1;
            }


        }

        #endregion Comparer Class
    }
}
