/*
 * Holds one channel's placement in a portal layout: the link id, the channel's control id and two
 * position values. These properties have no DALColumn tags. cPortal's channel methods set them in
 * code and read them back when building the layout XML.
 */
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

using System.Xml.Serialization;

namespace sellaRel.nPortal
{
    public class cPortalChannel : BaseObj, IPortalChannel
    {
        #region Class Properties
        /// <summary>
        /// All four values start at 0. ChannelLocationSave rejects a TaskControlID of 0, while
        /// ChannelAdd sends 0 for a new link.
        /// </summary>
        int _TaskControlID = 0, _ControlID = 0, _IndexRef = 0, _IndexRefSort = 0;

        public int TaskControlID
        {
            get { return _TaskControlID; }
            set { _TaskControlID = value; }
        }

        public int ControlID
        {
            get { return _ControlID; }
            set { _ControlID = value; }
        }

        public int IndexRef
        {
            get { return _IndexRef; }
            set { _IndexRef = value; }
        }

        public int IndexRefSort
        {
            get { return _IndexRefSort; }
            set { _IndexRefSort = value; }
        }

        #endregion Class Properties
    }
}
