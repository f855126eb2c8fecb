/*
 * Turns schedule-maker input into XML strings and passes them to the schedule-maker data provider
 * for the given school. A section save sends one list of section assignments in a single call. A
 * job save first takes an optional snapshot of the published terms, then sends the request fields,
 * four XML lists and the name of the later snapshot in one call. The first snapshot is taken
 * before the job is saved. Each XML builder returns an empty string when its list is null or
 * empty, or when every entry has the same flag value that the builder checks. Nothing is kept
 * between calls.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using System.Xml;
using sellaRel.nSchedule;
using quateBex.nBusObjInterfaces;
using clEnum;
using System.Xml.Schema;

namespace sellaRel.nScheduleMaker
{
    #region "Data Contract class"
    /// <summary>
    /// One row type serves several lists: section assignments, schedule items, settings, grades and
    /// departments. Which properties are read depends on the list that the row is in.
    /// </summary>
    [DataContract]
    public class ScheduleMaker : BaseObj
    {
        [DataMember]
        public int SectionId { get; set; }

        /// <summary>
        /// Must not be null when the row is saved as a section, because its Length is read. An
        /// empty string leaves the identifier attribute out.
        /// </summary>
        [DataMember]
        public string SectionIdentifier { get; set; }

        [DataMember]
        public int FacultyUserId { get; set; }

        /// <summary>
        /// When null, the block_id attribute is left out instead of being written as zero. RoomId
        /// below works the same way.
        /// </summary>
        [DataMember]
        public int? BlockId { get; set; }

        [DataMember]
        public int? RoomId { get; set; }

        /// <summary>
        /// Written as the id attribute of both item and setting elements. Grades use DdId and
        /// departments use DepartmentId instead.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Written as "1" or "0" on each item element.
        /// </summary>
        [DataMember]
        public bool ClearUnlockedSettings { get; set; }

        /// <summary>
        /// Every item is written whatever this flag holds. The flag only decides whether the whole
        /// item list is sent: at least one item must be true.
        /// </summary>
        [DataMember]
        public bool ToSchedule { get; set; }

        /// <summary>
        /// Its meaning depends on the list. For grades and departments it selects which rows are
        /// written. For settings every row is written, and the list is dropped when all rows are
        /// true.
        /// </summary>
        [DataMember]
        public bool Value { get; set; }

        [DataMember]
        public int DdId { get; set; }

        [DataMember]
        public int DepartmentId { get; set; }


    //request
    [DataContract]
    public class ScheduleMakerJobRequest
    {
        [DataMember]
        public string SchoolYearlabel { get; set; }

        [DataMember]
        public int OfferingTypeId { get; set; }

        [DataMember]
        public int LevelNum { get; set; }

        [DataMember]
        public int DurationId { get; set; }

        /// <summary>
        /// Read by BuildScheduleFormatXml. SettingsList, GradesList and DepartmentsList feed the
        /// settings, grading and departments builders.
        /// </summary>
        [DataMember]
        public List<ScheduleMaker> ItemFormat { get; set; }

        [DataMember]
        public List<ScheduleMaker> SettingsList { get; set; }

        [DataMember]
        public List<ScheduleMaker> GradesList { get; set; }

        [DataMember]
        public List<ScheduleMaker> DepartmentsList { get; set; }

        /// <summary>
        /// Null or whitespace skips the snapshot that is taken before the job. SnapshotAfterName is
        /// passed to the provider unchanged.
        /// </summary>
        [DataMember]
        public string SnapshotBeforeName { get; set; }

        [DataMember]
        public string SnapshotAfterName { get; set; }
    }

    /// <summary>
    /// Has the same fields as the schedule job request, without the four lists and with two flags.
    /// The flags go straight to the provider.
    /// </summary>
    [DataContract]
    public class ScheduleMakerStudentJobRequest
    {
        [DataMember]
        public string SchoolYearlabel { get; set; }

        [DataMember]
        public int OfferingTypeId { get; set; }

        [DataMember]
        public int LevelNum { get; set; }

        [DataMember]
        public int DurationId { get; set; }

        [DataMember]
        public bool EnrollmentInd { get; set; }

        [DataMember]
        public bool IgnoreRoomCapacityInd { get; set; }

        [DataMember]
        public string SnapshotBeforeName { get; set; }

        [DataMember]
        public string SnapshotAfterName { get; set; }
    }
    #endregion

    #region "Interactive Methods"
    /// <summary>
    /// Builds a sections root with one section element per entry and sends it as a single string. A
    /// null list sends an empty string. An empty list sends the root element with no children.
    /// </summary>
    public static void ScheduleMakerSectionSave(int schoolId, int durationId, int offeringId, List<ScheduleMaker> sectionList, int masterUserId)
    {
        // With the XML declaration left out, the string starts at the root element.
        // CheckCharacters makes the writer throw on characters that XML does not allow.
        XmlWriterSettings xw = new XmlWriterSettings();
        xw.CheckCharacters = true;
        xw.CloseOutput = true;
        xw.OmitXmlDeclaration = true;

        StringBuilder xml = new StringBuilder(string.Empty);
        XmlWriter xmlWriter;
        if (sectionList != null)
        {
            // The writer must be closed before xml.ToString() is read, so that buffered output
            // reaches the StringBuilder. The using block also ensures this.
            using (xmlWriter = XmlWriter.Create(xml, xw))
            {
                xmlWriter.WriteStartElement("sections");
                foreach (ScheduleMaker sectionUpdate in sectionList)
                {
                    xmlWriter.WriteStartElement("section");
                    xmlWriter.WriteAttributeString("id", sectionUpdate.SectionId.ToString());
                    if (sectionUpdate.SectionIdentifier.Length > 0)
                    {
                        xmlWriter.WriteAttributeString("identifier", sectionUpdate.SectionIdentifier.ToString());
                    }
                    xmlWriter.WriteAttributeString("faculty_user_id", sectionUpdate.FacultyUserId.ToString());
                    if (sectionUpdate.BlockId != null)
                    {
                        xmlWriter.WriteAttributeString("block_id", sectionUpdate.BlockId.ToString());
                    }
                    if (sectionUpdate.RoomId != null)
                    {
                        xmlWriter.WriteAttributeString("room_id", sectionUpdate.RoomId.ToString());
                    }
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();

                xmlWriter.Close();
            }
        }

        IDbDataProviderForScheduleMaker scheduleMakerDbProvider = (IDbDataProviderForScheduleMaker)DbProviderFactory.GetDbProvider(schoolId);
        scheduleMakerDbProvider.ScheduleMakerSectionSave(durationId, offeringId, xml.ToString(), masterUserId);
    }
    #endregion

    #region "Job Methods"
    /// <summary>
    /// Arguments are evaluated left to right, so all four builders run after the snapshot and
    /// before the provider call. If the snapshot throws, nothing is saved.
    /// </summary>
    public static void ScheduleMakerJobSave(int schoolId, int masterUserId, ScheduleMakerJobRequest request)
    {
        //snapshot
        CreateSnapshot(request.SnapshotBeforeName, schoolId, request.SchoolYearlabel, request.LevelNum, masterUserId);

        //save modified settings
        IDbDataProviderForScheduleMaker scheduleMakerDbProvider = (IDbDataProviderForScheduleMaker)DbProviderFactory.GetDbProvider(schoolId);
        scheduleMakerDbProvider.ScheduleMakerJobSave(request.SchoolYearlabel,
        request.OfferingTypeId, request.LevelNum, request.DurationId, masterUserId,
        BuildScheduleFormatXml(request.ItemFormat), BuildSettingsXml(request.SettingsList),
        BuildGradingXml(request.GradesList), BuildDepartmentsXml(request.DepartmentsList), request.SnapshotAfterName);
    }

    /// <summary>
    /// Takes a single provider call that records a log entry for the user.
    /// </summary>
    public static void ScheduleMakerJobViewLogSave(int schoolId, int masterUserId)
    {
        IDbDataProviderForScheduleMaker scheduleMakerDbProvider = (IDbDataProviderForScheduleMaker)DbProviderFactory.GetDbProvider(schoolId);
        scheduleMakerDbProvider.ScheduleMakerJobViewLogSave(masterUserId);
    }

    /// <summary>
    /// Same order as the schedule job: optional snapshot first, then one provider call.
    /// </summary>
    public static void ScheduleMakerStudentJobSave(int schoolId, int masterUserId, ScheduleMakerStudentJobRequest request)
    {
        //snapshot
        CreateSnapshot(request.SnapshotBeforeName, schoolId, request.SchoolYearlabel, request.LevelNum, masterUserId);

        //save modified settings
        IDbDataProviderForScheduleMaker scheduleMakerDbProvider = (IDbDataProviderForScheduleMaker)DbProviderFactory.GetDbProvider(schoolId);
        scheduleMakerDbProvider.ScheduleMakerStudentJobSave(request.SchoolYearlabel,
        request.OfferingTypeId, request.LevelNum, request.DurationId, request.EnrollmentInd, request.IgnoreRoomCapacityInd, masterUserId, request.SnapshotAfterName);
    }
    #endregion

    #region "Helper Methods"
    /// <summary>
    /// Does nothing for a blank name. Otherwise it prepares the snapshot data for the year and
    /// level, keeps only the terms whose status is PUBLISH, and saves a new snapshot under the
    /// name. NotLoadedFromDb is called on the new object before Create.
    /// </summary>
    static private void CreateSnapshot(string name, int schoolId, string schoolYearlabel, int levelNum, int masterUserId)
    {
        if (!string.IsNullOrWhiteSpace(name))
        {
            var x = ScheduleSnapshot.ScheduleSnapshotPrep(schoolId, schoolYearlabel, levelNum, masterUserId);
            var ss = new ScheduleSnapshot
            {
                school_id = schoolId,
                Name = name,
                Terms = x.Terms.Where(r => r.Status == clEnum.cEnum.ScheduleDurationStatus.PUBLISH).ToList()
            };

            ss.NotLoadedFromDb();
            ss.Create(masterUserId);
        }
    }
    /// <summary>
    /// All items are written. The XML is returned only if at least one has ToSchedule true.
    /// Example: flags false, false, true give a count of 2, which differs from 3, so all three
    /// items are sent. Three false flags give 3 equal to 3, so "" is returned.
    /// </summary>
    static private string BuildScheduleFormatXml(List<ScheduleMaker> items)
    {
        XmlWriterSettings xw = new XmlWriterSettings();
        xw.CheckCharacters = true;
        xw.CloseOutput = true;
        xw.OmitXmlDeclaration = true;
        StringBuilder xml = new StringBuilder(string.Empty);
        XmlWriter xmlWriter;
        int itemIndCount = 0;
        if (items != null)
        {
            using (xmlWriter = XmlWriter.Create(xml, xw))
            {
                xmlWriter.WriteStartElement("items");
                foreach (ScheduleMaker setting in items)
                {
                    if (!setting.ToSchedule)
                    {
                        itemIndCount++;
                    }

                    xmlWriter.WriteStartElement("item");
                    xmlWriter.WriteAttributeString("id", setting.Id.ToString());
                    xmlWriter.WriteAttributeString("clear", setting.ClearUnlockedSettings ? "1" : "0");
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.Close();
            }
        }

        if (items != null && itemIndCount != items.Count)
        {
            return xml.ToString();
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Writes the id of every setting. Example: two settings, both with Value true, give a count of
    /// 2 equal to 2, so "" is returned. If one is false, both ids are sent.
    /// </summary>
    static private string BuildSettingsXml(List<ScheduleMaker> items)
    {
        XmlWriterSettings xw = new XmlWriterSettings();
        xw.CheckCharacters = true;
        xw.CloseOutput = true;
        xw.OmitXmlDeclaration = true;
        StringBuilder xml = new StringBuilder(string.Empty);
        XmlWriter xmlWriter;
        int itemIndCount = 0;
        if (items != null)
        {
            using (xmlWriter = XmlWriter.Create(xml, xw))
            {
                xmlWriter.WriteStartElement("settings");
                foreach (ScheduleMaker setting in items)
                {
                    if (setting.Value)
                    {
                        itemIndCount++;
                    }
                    xmlWriter.WriteStartElement("setting");
                    xmlWriter.WriteAttributeString("id", setting.Id.ToString());
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement();
                xmlWriter.Close();
            }
        }

        if (items != null && itemIndCount != items.Count)
        {
            return xml.ToString();
        }
        else
        {
            return "";
        }
    }
    /// <summary>
    /// Writes only grades whose Value is true, using DdId. Example: Values true, false, false count
    /// 2 unselected out of 3, so one grade element is sent. With none selected, "" is returned
    /// rather than an empty grades root.
    /// </summary>
    static private string BuildGradingXml(List<ScheduleMaker> items)
    {
        XmlWriterSettings xw = new XmlWriterSettings();
        xw.CheckCharacters = true;
        xw.CloseOutput = true;
        xw.OmitXmlDeclaration = true;
        StringBuilder xml = new StringBuilder(string.Empty);
        XmlWriter xmlWriter;
        int itemIndCount = 0;
        if (items != null)
        {
            using (xmlWriter = XmlWriter.Create(xml, xw))
            {
                xmlWriter.WriteStartElement("grades");
                foreach (ScheduleMaker setting in items)
                {
                    if (setting.Value)
                    {
                        xmlWriter.WriteStartElement("grade");
                        xmlWriter.WriteAttributeString("id", setting.DdId.ToString());
                        xmlWriter.WriteEndElement();
                    }
                    else
                    {
                        itemIndCount++;
                    }
                }
                xmlWriter.WriteEndElement();
                xmlWriter.Close();
            }
        }

        if (items != null && itemIndCount != items.Count)
        {
            return xml.ToString();
        }
        else
        {
            return "";
        }
    }
    /// <summary>
    /// Follows the same rule as the grading builder, with DepartmentId as the id. It returns ""
    /// when no department is selected or the list is null or empty.
    /// </summary>
    static private string BuildDepartmentsXml(List<ScheduleMaker> items)
    {
        XmlWriterSettings xw = new XmlWriterSettings();
        xw.CheckCharacters = true;
        xw.CloseOutput = true;
        xw.OmitXmlDeclaration = true;
        StringBuilder xml = new StringBuilder(string.Empty);
        XmlWriter xmlWriter;
        int itemIndCount = 0;
        if (items != null)
        {
            using (xmlWriter = XmlWriter.Create(xml, xw))
            {
                xmlWriter.WriteStartElement("departments");
                foreach (ScheduleMaker setting in items)
                {
                    if (setting.Value)
                    {
                        xmlWriter.WriteStartElement("department");
                        xmlWriter.WriteAttributeString("id", setting.DepartmentId.ToString());
                        xmlWriter.WriteEndElement();
                    }
                    else
                    {
                        itemIndCount++;
                    }
                }
                xmlWriter.WriteEndElement();
                xmlWriter.Close();
            }
        }

        if (items != null && itemIndCount != items.Count)
        {
            return xml.ToString();
        }
        else
        {
            return "";
        }
    }
    #endregion

        // Members that only ScheduleMaker.2.cs had (that copy stays out of the build).
        public static void ScheduleMakerJobSave(Int32 schoolId, String schoolYearlabel, Int32 offeringTypeId, Int32 levelNum,Int32 durationId, int masterUserId)
        {
            var dp = (IDbDataProviderForScheduleMaker)DbProviderFactory.GetDbProvider(schoolId);
            dp.ScheduleMakerJobSave(schoolYearlabel, offeringTypeId, levelNum, durationId, masterUserId);
        }
    }
}
