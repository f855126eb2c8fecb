/*
 * Reads and writes award types for one school. Every static method takes a school id and asks
 * DbProviderFactory for that school's provider. It casts the provider to IDbDataProviderForAward
 * and fills AwardType objects through cCBO.FillList, and the DALColumn attributes name the column
 * behind each property. Writes go through the protected overrides, which send the whole object to
 * AwardTypeSave or AwardTypeDelete on the provider chosen by the object's own school_id, so
 * school_id must have a value before any of them runs.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAward;
using quateBex.nDalInterfaces;
using sellaRel;
using System.Data.SqlClient;
using System.Web.Configuration;
using clEnum;
using sellaRel.nBlExceptions;
using sellaRel.nAuthorization;


namespace sellaRel.nAward
{
    [DataContract]
    public class AwardType : BaseObj, IAwardType
    {
        #region Public Members

        [DataMember]
        [DALColumn("ac_award_type_id")]
        public int AwardTypeId { get; set; }

        [DataMember(Name = "GroupTypeId")]
        [DALColumn("offering_type")]
        public int GroupTypeId { get; set; }

        private String _title;

        [DataMember(Name = "Title")]
        [DALColumn("short_description")]
        public String Title
        {
            get { return _title; }
            // Every assignment, including one made while filling from a reader, passes through
            // ScrubText, so the stored title is that method's output rather than the raw value.
            set { _title = sellaRel.nTools.StringUtility.ScrubText(value); }
        }

        private String _description;

        [DataMember(Name = "Description")]
        [DALColumn("long_description")]
        public String Description
        {
            get { return _description; }
            // As with Title, the description is kept only in scrubbed form.
            set { _description = sellaRel.nTools.StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("in_use")]
        public Boolean InUse { get; set; }

        #endregion

        #region Static Methods

        public static List<AwardType> AwardTypeList_All(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<AwardType>(((IDbDataProviderForAward)DbProviderFactory.GetDbProvider(schoolId))
                .AwardTypeList_All());
        }

        public static List<AwardType> AwardTypeList(int schoolId, int loggedInUserId, int offeringType, string letter)
        {
            return cCBO.FillList<AwardType>(((IDbDataProviderForAward)DbProviderFactory.GetDbProvider(schoolId))
                .AwardTypeList(offeringType, letter));
        }

        public static AwardType AwardTypeGet(int schoolId, int awardTypeId, int loggedInUserId)
        {
            AwardType awardType = null;

            // The using block disposes the reader once the list has been built.
            using (IDataReader reader = ((IDbDataProviderForAward)DbProviderFactory.GetDbProvider(schoolId)).AwardTypeGet(awardTypeId))
            {
                List<AwardType> awardTypes = cCBO.FillList<AwardType>(reader, false);
                // No row gives null and one row gives that award type; two or more rows make
                // Single throw InvalidOperationException rather than pick one.
                if (awardTypes != null && awardTypes.Count > 0)
                    awardType = awardTypes.Single();
            }

            return awardType;
        }

        #endregion

        #region BaseObj Members

        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            NotLoadedFromDb();
            // AwardTypeSave returns the id, which is stored back on the object so CreateObject can
            // return it; school_id.Value throws InvalidOperationException when no school is set.
            this.AwardTypeId = ((IDbDataProviderForAward)DbProviderFactory
                .GetDbProvider(this.school_id.Value))
                .AwardTypeSave(loggedInUserId, this);
            
            return this.AwardTypeId;
        }
        
        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            NotLoadedFromDb();
            ((IDbDataProviderForAward)DbProviderFactory.GetDbProvider(this.school_id.Value))
                .AwardTypeSave(loggedInUserId, this);
            // Unlike CreateObject, the update and delete paths always return 0, not the id.
            return 0;
        }

        protected override Int32 DeleteObject(Int32 loggedInUserId)
        {
            NotLoadedFromDb();
            ((IDbDataProviderForAward)DbProviderFactory.GetDbProvider(this.school_id.Value))
                .AwardTypeDelete(loggedInUserId, this);
            return 0;
        }
            
        #endregion

        // Members that only AwardType.2.cs had (that copy stays out of the build).
        [DataMember, DALColumn("offering_type")]
        public int OfferingType { get; set; }
        [DataMember, DALColumn("short_description")]
        public string ShortDescription { get; set; }
        [DataMember, DALColumn("long_description")]
        public string LongDescription { get; set; }
    }
}
