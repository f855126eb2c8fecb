/*
 * Loads, saves and deletes a section's grading rubrics through the data layer, using the academic
 * content base for the groups XML and attachments. Create and update make the same provider save
 * call and then update attachments under the gradingrubric key, in that order, so the attachment
 * step sees the id just assigned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using sellaRel.nBlExceptions;
using sellaRel.nCommon;
using clEnum.cEnum;
using System.Xml.XPath;

namespace sellaRel.nContent
{
    [DataContractAttribute]
    public class GradingRubric : AcademicContentBase
    {
        /// <summary>
        /// Reads through cSqlDataProvider.Instance rather than DbProviderFactory, and stamps
        /// school_id on each item because the save and delete overrides read school_id.Value.
        /// </summary>
        public static List<GradingRubric> GetGradingRubricForSection(Int32 schoolId, Int32 sectionID, Int32 dateFilter, Int32 loggedInUserID)
        {
            IDataReader reader = cSqlDataProvider.Instance(schoolId).GradingRubricForSectionGet(sectionID, dateFilter);

            var list = cCBO.FillList<GradingRubric>(reader);
            foreach (var item in list)
            {
                item.school_id = schoolId;
            }

            return list;
        }

        protected override int CreateObject(Int32 loggedInUserId)
        {
            Id = ((IDbDataProviderForGradingRubric)DbProviderFactory.GetDbProvider(school_id.Value)).GradingRubricSave(this, BuildGroupsXML()); 
            UpdateAttachment("gradingrubric");

            return Id;
        }

        protected override int UpdateObject(Int32 loggedInUserId)
        {
            Id = ((IDbDataProviderForGradingRubric)DbProviderFactory.GetDbProvider(school_id.Value)).GradingRubricSave(this, BuildGroupsXML());
            UpdateAttachment("gradingrubric");

            return Id;
        }

        /// <summary>
        /// Deletes by id, user and section; the id is returned unchanged.
        /// </summary>
        protected override int DeleteObject(Int32 loggedInUserId)
        {
            ((IDbDataProviderForGradingRubric)DbProviderFactory.GetDbProvider(school_id.Value)).GradingRubricDelete(this.Id, loggedInUserId, this.SectionId);

            return Id;
        }

        /// <summary>
        /// Fills one rubric for a section and id; school_id is not set on the result, so a caller
        /// must set it before saving or deleting.
        /// </summary>
        public static GradingRubric GetGradingRubric(Int32 schoolId, Int32 sectionID, Int32 id)
        {
            IDataReader reader = ((IDbDataProviderForGradingRubric)DbProviderFactory.GetDbProvider(schoolId)).GradingRubricGet(sectionID, id);
            
                GradingRubric gradingRubric = cCBO.FillType<GradingRubric>(reader);
                return gradingRubric;
            
        }

        // Members that only GradingRubric.2.cs had (that copy stays out of the build).
        private string _AttachmentUrl;
        public string AttachmentUrl
        {
            get
            {
                _AttachmentUrl = string.Empty;

                if (!string.IsNullOrEmpty(this.Attachment))
                {
                    _AttachmentUrl = "/ftpimages/" + this.school_id + "/gradingrubric/" + this.Attachment;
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
