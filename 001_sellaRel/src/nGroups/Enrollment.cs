/*
 * Lists, adds and drops course enrollments through the groups data provider chosen by school id.
 * Adding packs every student id and section id into one XML document, built by the helper methods
 * at the end. That document is sent with the duration, offering type, date and user in a single
 * provider call. Listing and dropping pass their arguments straight through; the drop call hands
 * offeringId to the provider before sectionId, the reverse of its own parameter order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nBusObjInterfaces.nVenue;
using quateBex.nDalInterfaces;
using clEnum;
using clEnum.cEnum;
using System.Runtime.Serialization;

namespace sellaRel.nGroups
{
    [DataContract(Namespace = "")]
    public class Enrollment : BaseObj
    {
        #region Properties

        /// <summary>
        /// UserId is stored in the inherited internal_id, so a null internal_id reads as 0.
        /// </summary>
        [DALColumn("id")]
        [DataMember]
        public int UserId {

            get { return internal_id ?? 0; }
            set { internal_id = value; }

        }

        [DataMember]
        [DALColumn("name")]
        public string Name { get; set; }

        #endregion

        #region DB Functions

        /// <summary>
        /// Create and delete add nothing to the BaseObj behaviour.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {        
            return base.CreateObject(loggedInUserId);
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            return base.DeleteObject(loggedInUserId);
        }

        /// <summary>
        /// Get student listings
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="sectionId"></param>
        /// <returns>Enrollment List</returns>
        public static List<Enrollment> GetEnrollments(int schoolId, int loggedInUserId, int sectionId)
        {
            // Fills one Enrollment per row of the provider's enrollment reader for the section,
            // using the id and name columns.
            var reader = ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).EnrollmentGet(loggedInUserId, sectionId);
            var result = cCBO.FillList<Enrollment>(reader);
            return result;
        }

        /// <summary>
        /// Add Enrollments
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="studentUserIds">Students Ids</param>
        /// <param name="durationId"></param>
        /// <param name="offeringType">Type of offering</param>
        /// <param name="sections">section ids array</param>
        /// <param name="enrollDate">enrollment date</param>
        /// <param name="loggedInUserId"></param>
        /// <param name="sections">array of courses to enroll in</param>
        public static void CreateEnrollments(int schoolId, IEnumerable<int> studentUserIds, int durationId, cEnum.OfferingTypeEnum offeringType,
            IEnumerable<SectionBase> sections, DateTime enrollDate, int loggedInUserId)
        {
            // All students and sections go in one XML string, and the offering type enum is passed
            // to the provider as its integer value.
            var xmlDoc = GenerateEnrollmentXml(studentUserIds, sections).ToString();

            ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).EnrollmentAdd(durationId, Convert.ToInt32(offeringType), xmlDoc, enrollDate, loggedInUserId);
        }

        /// <summary>
        /// Drop student from course
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="studentId"></param>
        /// <param name="durationId"></param>
        /// <param name="sectionId"></param> 
        /// <parm name="dropDate"></param>
        /// <param name="loggedInUserId"></param>
        public static void DropEnrollments(int schoolId, int studentId, int durationId, int sectionId, int offeringId, DateTime dropDate, 
            bool changedSections, bool scheduleError, string comment, int loggedInUserId)
        {
            ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).EnrollmentDrop(studentId, durationId, offeringId, sectionId, dropDate, changedSections, scheduleError, comment, loggedInUserId);
        }

        #endregion
           
        #region Helper Functions

        /// <summary>
        /// Generate XML to send to procedure
        /// </summary>
        /// <param name="studentUserIds">List of student ids to enroll</param>
        /// <param name="sections">List of section ids to enroll student in</param>
        /// <returns>XElement to create DB Xml Data</returns>
        private static XElement GenerateEnrollmentXml(IEnumerable<int> studentUserIds, IEnumerable<SectionBase> sections)
        {
            // Students are added first and sections after them, all as D elements with the id in
            // pk; only rs tells them apart, 1 for a student and 2 for a section. Students 11 and
            // 12 with section 30 give a List holding D pk=11 rs=1, D pk=12 rs=1 and D pk=30 rs=2.
            // Empty inputs give a List with no children.
            XElement xElem = new XElement("List");
            xElem.Add(studentUserIds.Select(StudentEnrollmentElement));
            xElem.Add(sections.Select(SectionEnrollmentElement));
            return xElem;
        }

        /// <summary>
        /// One element per student id. Duplicate ids are not removed, so a repeated id appears
        /// twice in the XML.
        /// </summary>
        private static XElement StudentEnrollmentElement(int studentId)
        {
            XElement xElement = new XElement("D");
            xElement.SetAttributeValue("pk", studentId);
            xElement.SetAttributeValue("rs", "1");
            return xElement;
        }

        private static XElement SectionEnrollmentElement(SectionBase section)
        {
            XElement xElement = new XElement("D");
            xElement.SetAttributeValue("pk", section.Id);
            xElement.SetAttributeValue("rs", "2");
            return xElement;
        }

        #endregion
    }
}
