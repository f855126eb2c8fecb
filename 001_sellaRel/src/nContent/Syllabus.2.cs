/*
 * Loads a section's syllabus records and saves or deletes one syllabus through the school's data
 * provider, updating its attachment after each save. The school_id picks the provider for every
 * database call and forms part of the attachment path.
 */
using System;
using System.Collections.Generic;
using sellaRel.nCommon;
using sellaRel.nBlExceptions;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using sellaRel.nDistrib;

namespace sellaRel.nContent
{
    public class Syllabus : AcademicContentBase
    {
        private string _AttachmentUrl;
        public string AttachmentUrl
        {
            get
            {
                // Rebuilt on every read, so a value given to the setter is replaced. For school 12
                // and attachment "a.pdf" this gives "/ftpimages/12/syllabus/a.pdf"; an empty
                // attachment gives an empty string.
                _AttachmentUrl = String.Empty;
                if (!String.IsNullOrEmpty(base.Attachment))
                {
                    _AttachmentUrl = @"/ftpimages/" + school_id + @"/syllabus/" + base.Attachment;
                }
                return _AttachmentUrl;
            }
            set { _AttachmentUrl = value; }
        }

        static public List<Syllabus> GetSyllabusForSection(int schoolId, int sectionID, int dateFilter, int loggedInUserID)
        {
            List<Syllabus> oResults = cCBO.FillList<Syllabus>(cSqlDataProvider.Instance(schoolId).SyllabusForSectionGet(sectionID, dateFilter));
            foreach (var item in oResults)
            {
                // The caller's school id is copied onto each row so AttachmentUrl and later saves
                // or deletes on that item use it.
                item.school_id = schoolId;
            }
            return oResults;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            // school_id.Value throws if no school is set. The saved id is stored before the
            // attachment is updated under "syllabus".
            Id = ((IDbDataProviderForSyllabus)DbProviderFactory.GetDbProvider(school_id.Value))
                .SyllabusSave(this, BuildGroupsXML());
            this.UpdateAttachment("syllabus");

            return Id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Same save call as CreateObject.
            Id = ((IDbDataProviderForSyllabus)DbProviderFactory.GetDbProvider(school_id.Value))
                .SyllabusSave(this, BuildGroupsXML());
            this.UpdateAttachment("syllabus");

            return Id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            ((IDbDataProviderForSyllabus)DbProviderFactory.GetDbProvider(school_id.Value))
                .SyllabusDelete(Id, loggedInUserId, SectionId);
            return Id;
        }
    }
}
