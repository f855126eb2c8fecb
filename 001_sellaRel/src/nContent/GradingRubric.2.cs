/*
 * Loads grading rubric records for a section and saves or deletes them through a per-school data
 * provider, and builds a relative URL for the attached file. The list loader stamps each row with
 * the school id, which the URL getter and the save and delete overrides need. Create and update
 * make the same GradingRubricSave call with the BuildGroupsXML output. They then call
 * UpdateAttachment with the folder name "gradingrubric", which matches the path segment used by
 * the getter.
 */
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using sellaRel.nDGenCBOs;
using System.Data;
using System.Xml.XPath;

namespace sellaRel.nContent
{
    /// <summary>
    /// Business logic for Grading Rubric entity.
    /// </summary>
    public class GradingRubric : AcademicContentBase
    {
        private string _AttachmentUrl;

        public string AttachmentUrl
        {
            get
            {
                // The URL is recomputed on each get from Attachment and school_id, so anything
                // stored through the setter is overwritten before it can be returned.
                _AttachmentUrl = string.Empty;

                if (!string.IsNullOrEmpty(this.Attachment))
                {
                    // For school_id 5 and Attachment "rubric.docx" this returns
                    // "/ftpimages/5/gradingrubric/rubric.docx".
                    _AttachmentUrl = "/ftpimages/" + this.school_id + "/gradingrubric/" + this.Attachment;
                }
                return _AttachmentUrl;
            }
            set
            {
                _AttachmentUrl = value;
            }
        }

        public static List<GradingRubric> GetGradingRubricForSection(int schoolId, int sectionID, int dateFilter, int loggedInUserID)
        {
            IDataReader reader = cSqlDataProvider.Instance(schoolId).GradingRubricForSectionGet(sectionID, dateFilter);

            List<GradingRubric> objects = cCBO.FillList<GradingRubric>(reader);
            foreach (GradingRubric gradingRubric in objects)
            {
                // The school id is filled in here because the save, delete and URL code all build
                // their paths or providers from school_id.
                gradingRubric.school_id = schoolId;
            }

            return objects;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // Requires school_id to have a value, or .Value throws; the returned id becomes
            // this.Id.
            this.Id = DbProviderFactory.GetDbProvider(this.school_id.Value).GradingRubricSave(this, BuildGroupsXML());

            // Called after the save so that the attachment step runs with the stored Id.
            UpdateAttachment("gradingrubric");

            return this.Id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            this.Id = DbProviderFactory.GetDbProvider(this.school_id.Value).GradingRubricSave(this, BuildGroupsXML());

            UpdateAttachment("gradingrubric");

            return this.Id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // Deletes by Id, user and SectionId, and returns the Id as it was before the call.
            DbProviderFactory.GetDbProvider(this.school_id.Value).GradingRubricDelete(this.Id, loggedInUserId, this.SectionId);

            return this.Id;
        }

    }
}
