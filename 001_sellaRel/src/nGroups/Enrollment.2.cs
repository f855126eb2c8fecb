/*
 * Reads, adds and drops class enrollments through the groups data provider for a school. Reading
 * turns the provider's reader into Enrollment objects that hold a user id and a name. Adding
 * builds one XML list in which students and sections are both D elements, told apart by their rs
 * attribute, and sends it in a single EnrollmentAdd call. Dropping forwards its arguments to
 * EnrollmentDrop.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;
using quateBex;
using clEnum.cEnum;

namespace sellaRel.nGroups
{

    [DataContract(Namespace="")]
    public class Enrollment : BaseObj
    {
        [DataMember]
        [DALColumn("id")]
        public int UserId
        {
            // UserId is stored in the inherited internal_id; when that is null the getter returns
            // 0.
            get { return internal_id ?? 0; }
            set { internal_id = value; }
        }


        [DataMember]
        [DALColumn("name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _name;

        #region Base Override Functions

        /// <summary>
        /// Both overrides only call the base implementation, so their behaviour matches BaseObj.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            return base.CreateObject(loggedInUserId);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            return base.DeleteObject(loggedInUserId);
        }

        #endregion

        #region Public Static Functions

        public static List<Enrollment> GetEnrollments(int schoolId, int loggedInUserId, int sectionId)
        {
            IDbDataProviderForGroups dbProvider = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader reader = dbProvider.EnrollmentGet(loggedInUserId, sectionId);
            return cCBO.FillList<Enrollment>(reader);
        }

        public static void CreateEnrollments(int schoolId, IEnumerable<int> studentUserIds, int durationId, OfferingTypeEnum offeringType, IEnumerable<SectionBase> sections, DateTime enrollDate, int loggedInUserId)
        {
            IDbDataProviderForGroups dbProvider = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);

            // Example: students 5 and 6 with one section of Id 9 give a List element holding D
            // pk="5" rs="1", D pk="6" rs="1" and D pk="9" rs="2", indented across lines by
            // ToString. Empty inputs give just <List />.
            string enrollXml = GenerateEnrollmentXml(studentUserIds, sections).ToString();
            // The offering type enum is sent as its integer value.
            dbProvider.EnrollmentAdd(durationId, Convert.ToInt32(offeringType), enrollXml, enrollDate, loggedInUserId);
        }

        public static void DropEnrollments(int schoolId, int studentId, int durationId, int sectionId, int offeringId, DateTime dropDate, bool changedSections, bool scheduleError, string comment, int loggedInUserId)
        {
            IDbDataProviderForGroups dbProvider = (IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId);
            // The provider takes offeringId before sectionId, the reverse of this method's
            // parameter order.
            dbProvider.EnrollmentDrop(studentId, durationId, offeringId, sectionId, dropDate, changedSections, scheduleError, comment, loggedInUserId);
        }

        #endregion Public Static Functions

        private static XElement GenerateEnrollmentXml(IEnumerable<int> studentUserIds, IEnumerable<SectionBase> sections)
        {
            XElement xml = new XElement("List");
            // Students are added before sections, so every rs="1" element comes before every
            // rs="2" element. Select runs lazily, as XElement.Add enumerates it.
            xml.Add(studentUserIds.Select(StudentEnrollmentElement));
            xml.Add(sections.Select(SectionEnrollmentElement));

            return xml;
        }

        /// <summary>
        /// Generates the specific student portion of the enrollment XML
        /// </summary>
        private static XElement StudentEnrollmentElement(int studentId)
        {
            XElement node = new XElement("D");
            node.SetAttributeValue("pk", studentId);
            node.SetAttributeValue("rs", "1");
            return node;
        }

        /// <summary>
        /// Generates the section portion of the enrollment XML
        /// </summary>
        private static XElement SectionEnrollmentElement(SectionBase section)
        {
            XElement node = new XElement("D");
            node.SetAttributeValue("pk", section.Id);
            node.SetAttributeValue("rs", "2");
            return node;
        }
    }
}
