/*
 * Loads syllabi for a class section and saves or deletes one through the base class's create,
 * update and delete hooks, each of which opens the school's provider from school_id.Value. Create
 * and update make the same save call, passing the group assignments as XML, store the returned id
 * in Id and only then update the attachment.
 */
using System.Collections.Generic;
using quateBex;
using sellaRel.nBlExceptions;
using System;
using sellaRel.nCommon;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nContent;

namespace sellaRel.nContent
{
    [System.Runtime.Serialization.DataContractAttribute]
    public class Syllabus : AcademicContentBase
    {
        public static List<Syllabus> GetSyllabusForSection(int schoolId, int sectionID, int dateFilter, int loggedInUserID)
        {
            // Each loaded syllabus is given the school id, which the save and delete hooks read
            // through school_id.Value.
            var x = cCBO.FillList<Syllabus>((quateBex.cSqlDataProvider.Instance(schoolId).SyllabusForSectionGet(sectionID, dateFilter)));
            foreach (Syllabus s in x)
                s.school_id = schoolId;
            return x;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            Id = DbProviderFactory.GetDbProvider(school_id.Value).SyllabusSave(this, BuildGroupsXML());
            UpdateAttachment("syllabus");
            return Id;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            Id = DbProviderFactory.GetDbProvider(school_id.Value).SyllabusSave(this, BuildGroupsXML());
            UpdateAttachment("syllabus");
            return Id;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // Delete also passes the section id, and returns Id unchanged.
            DbProviderFactory.GetDbProvider(school_id.Value).SyllabusDelete(Id, loggedInUserId, SectionId);
            return Id;
        }

        public static Syllabus GetSyllabus(int schoolId, int sectionID, int id)
        {
            return cCBO.FillType<Syllabus>(DbProviderFactory.GetDbProvider(schoolId).SyllabusGet(sectionID, id));
        }

        // Members that only Syllabus.2.cs had (that copy stays out of the build).
        private string _AttachmentUrl;
        public string AttachmentUrl
        {
            get
            {
                _AttachmentUrl = String.Empty;
                if (!String.IsNullOrEmpty(base.Attachment))
                {
                    _AttachmentUrl = @"/ftpimages/" + school_id + @"/syllabus/" + base.Attachment;
                }
                return _AttachmentUrl;
            }
            set { _AttachmentUrl = value; }
        }
    }
}
