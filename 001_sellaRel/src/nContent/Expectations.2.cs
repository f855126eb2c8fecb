/*
 * Loads expectation records for a section and saves or deletes them through a per-school data
 * provider, and builds a relative URL for the attached file. The list loader stamps each row with
 * the school id, which the URL getter and the save and delete overrides need. Create and update
 * make the same save call and then pass the folder name "expectations" to UpdateAttachment; the
 * URL getter uses the same name as its path segment.
 */
using System.Collections.Generic;
using System.Data;
using System.Xml.XPath;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nDGenCBOs;
using quateBex.nBusObjInterfaces.nContent;

namespace sellaRel.nContent
{
    public class Expectations : AcademicContentBase
    {
        private string _AttachmentUrl;

        public string AttachmentUrl
        {
            get
            {
                // The value is rebuilt on every read, so a value assigned through the setter is
                // replaced at the next get.
                _AttachmentUrl = string.Empty;

                if (!string.IsNullOrEmpty(this.Attachment))
                {
                    // For school_id 12 and Attachment "plan.pdf" this gives
                    // "/ftpimages/12/expectations/plan.pdf"; a null school_id concatenates as
                    // empty, giving "/ftpimages//expectations/plan.pdf".
                    _AttachmentUrl = "/ftpimages/" + this.school_id + "/expectations/" + this.Attachment;
                }
                return _AttachmentUrl;
            }
            set
            {
                _AttachmentUrl = value;
            }
        }


        public static List<Expectations> GetExpectationsForSection(int schoolId, int sectionID, int dateFilter, int loggedInUserID)
        {
            IDataReader reader = cSqlDataProvider.Instance(schoolId).ExpectationsForSectionGet(sectionID, dateFilter);

            List<Expectations> objects = cCBO.FillList<Expectations>(reader);
            foreach (Expectations expectation in objects)
            {
                // The school id is set after filling so that AttachmentUrl and the save and delete
                // overrides, which read school_id.Value, have it.
                expectation.school_id = schoolId;
            }

            return objects;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // school_id.Value throws InvalidOperationException when no school id is set; the id
            // returned by the save replaces this.Id.
            this.Id = DbProviderFactory.GetDbProvider(this.school_id.Value).ExpectationsSave(this, BuildGroupsXML());

            // Runs after the save, so the attachment step sees the Id that the save returned.
            UpdateAttachment("expectations");

            return this.Id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            this.Id = DbProviderFactory.GetDbProvider(this.school_id.Value).ExpectationsSave(this, BuildGroupsXML());

            UpdateAttachment("expectations");

            return this.Id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // The record is identified by Id together with SectionId, and the Id is returned
            // unchanged.
            DbProviderFactory.GetDbProvider(this.school_id.Value).ExpectationsDelete(this.Id, loggedInUserId, this.SectionId);

            return this.Id;
        }
    }
}
