/*
 * Carries one link between a portal and a channel control, with its position values. cPortal fills
 * these for adds, removals and location saves. No property has a DALColumn mapping.
 */
using System;

using System.Runtime.Serialization;

namespace sellaRel.nPortal
{
    using sellaRel.nBlExceptions;
    using quateBex;
    using quateBex.nDalInterfaces;
    using quateBex.nBusObjInterfaces.nPortal;
    using Newtonsoft.Json;

    [DataContract]
    public class cPortalChannel : BaseObj, IPortalChannel
    {
        #region Properties
        [DataMember]
        public Int32 TaskControlID { get; set; }

        [DataMember]
        public Int32 ControlID { get; set; }

        [DataMember]
        public Int32 IndexRef { get; set; }

        [DataMember]
        public Int32 IndexRefSort { get; set; }

        #endregion
    }
}
