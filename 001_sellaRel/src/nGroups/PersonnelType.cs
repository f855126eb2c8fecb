/*
 * Stores staff role types per offering type, saving and deleting through the personnel-type data
 * provider chosen by the object's school id, and lists them for a set of offering types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nBusObjInterfaces.nVenue;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nGroups
{
    [DataContract]
    public class PersonnelType : BaseObj, IPersonnelTypes
    {
        [DALColumn("offering_type")]
        [DataMember]
        public int OfferingType { get; set; }

        [DataMember]
        public int Role { get; set; }

        [DataMember]
        [DALColumn("description")]
        public string PersonnelDescription { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DALColumn("in_use")]
        [DataMember]
        public bool InUse { get; set; }

        /// <summary>
        /// Create and update make the same PersonnelTypeSave call after stamping
        /// last_modify_user_id with the caller. Both return 0 rather than a new id, so a create
        /// hands no id back.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;
            ((IDbDataProviderForPersonnelTypes)DbProviderFactory.GetDbProvider(this.school_id.Value)).PersonnelTypeSave(this);
            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;
            ((IDbDataProviderForPersonnelTypes)DbProviderFactory.GetDbProvider(school_id.Value)).PersonnelTypeSave(this);
            return 0;
        }

        /// <summary>
        /// Delete passes the object as is, without stamping the modifying user.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            ((IDbDataProviderForPersonnelTypes)DbProviderFactory.GetDbProvider(school_id.Value)).PersonnelTypeDelete(this);
            return 0;
        }

        // get the personnel types for the given offering types
        public static List<PersonnelType> PersonnelTypesGet(int schoolId, string offeringTypes)
        {
            // offeringTypes goes to the provider unchanged, and the returned reader is filled
            // straight into the list.
            return cCBO.FillList<PersonnelType>(((IDbDataProviderForPersonnelTypes)DbProviderFactory.GetDbProvider(schoolId)).PersonnelTypesGet(offeringTypes));
        }
    }

}
