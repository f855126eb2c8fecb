/*
 * Loads, saves and deletes a section's expectations through the data layer, relying on the
 * academic content base for the groups XML and attachments. Create and update make the same
 * provider save call and only then update attachments under the expectations key, so the
 * attachment step sees the id just returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using sellaRel.nBlExceptions;
using sellaRel.nCommon;
using System.Xml.XPath;

namespace sellaRel.nContent
{
    [DataContractAttribute]
    public class Expectations : AcademicContentBase
    {
        /// <summary>
        /// Reads through cSqlDataProvider.Instance rather than DbProviderFactory. Stamps school_id
        /// on each item, because the save and delete overrides read school_id.Value, which throws
        /// when it is null.
        /// </summary>
        public static List<Expectations> GetExpectationsForSection(Int32 schoolId, Int32 sectionID, Int32 dateFilter, Int32 loggedInUserID)
        {
            IDataReader reader = cSqlDataProvider.Instance(schoolId).ExpectationsForSectionGet(sectionID, dateFilter);

            var list = cCBO.FillList<Expectations>(reader);

            foreach(var item in list)
            {
                item.school_id = schoolId;
            }

            return list;
        }

        protected override int CreateObject(Int32 loggedInUserId)
        {
            Id = ((IDbDataProviderForExpectations)DbProviderFactory.GetDbProvider(school_id.Value)).ExpectationsSave(this, BuildGroupsXML());
            UpdateAttachment("expectations");

            return Id;
        }

        protected override int UpdateObject(Int32 loggedInUserId)
        {
            Id = ((IDbDataProviderForExpectations)DbProviderFactory.GetDbProvider(school_id.Value)).ExpectationsSave(this, BuildGroupsXML());
            UpdateAttachment("expectations");
            return Id;
        }

        /// <summary>
        /// Deletes by id, user and section, then returns the id unchanged.
        /// </summary>
        protected override int DeleteObject(Int32 loggedInUserId)
        {
            ((IDbDataProviderForExpectations)DbProviderFactory.GetDbProvider(school_id.Value)).ExpectationsDelete(this.Id, loggedInUserId, this.SectionId);

            return this.Id;
        }

        /// <summary>
        /// Fills one item for a section and id; school_id is not set on the result, so a caller
        /// must set it before saving or deleting.
        /// </summary>
        public static Expectations GetExpectations(Int32 schoolId, Int32 sectionID, Int32 id)
        {
            IDataReader reader = ((IDbDataProviderForExpectations)DbProviderFactory.GetDbProvider(schoolId)).ExpectationsGet(sectionID, id);
            
                Expectations expectations = cCBO.FillType<Expectations>(reader);
                return expectations;
            
        }

        // Members that only Expectations.2.cs had (that copy stays out of the build).
        private string _AttachmentUrl;
        public string AttachmentUrl
        {
            get
            {
                _AttachmentUrl = string.Empty;

                if (!string.IsNullOrEmpty(this.Attachment))
                {
                    _AttachmentUrl = "/ftpimages/" + this.school_id + "/expectations/" + this.Attachment;
                }
                return _AttachmentUrl;
            }
            set
            {
                _AttachmentUrl = value;
            }
        }
    }
}
