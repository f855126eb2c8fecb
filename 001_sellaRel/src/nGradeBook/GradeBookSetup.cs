/*
 * Holds grade book setup rows for a class section, one per assignment type and marking period, and
 * moves them between callers and the grade book database provider. Reads go through
 * GradeBookSetupGet, whose result rows cCBO.FillList turns into objects. The instance save passes
 * the whole object to the provider. The static save takes a list of marking-period entries, each
 * carrying its own assignment types and target sections, flattens them into one XML string and
 * hands it to the provider with the section, setupBy and user ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using sellaRel.nGroups;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nGradeBook
{
    /// <summary>
    /// Each instance serves at two levels: as a marking-period entry in the save list, and as an
    /// assignment-type entry inside that entry's SetupAssignmentTypesList.
    /// </summary>
    [DataContract]
    public class GradeBookSetup : BaseObj, quateBex.nBusObjInterfaces.nGradeBook.iGradeBookSetup
    {
        [DALColumn("section_id")]
        [DataMember]
        public int SectionId { get; set; }

        [DataMember]
        [DALColumn("auto_save")]
        public bool AutoSave { get; set; }

        [DALColumn("default_current_assign")]
        [DataMember]
        public bool DefaultCurrentAssign { get; set; }

        [DALColumn("setup_by")]
        [DataMember]
        public byte SetupBy { get; set; }

        [DataMember]
        [DALColumn("marking_period_description")]
        public string MarkingPeriodDescription { get; set; }

        [DataMember]
        [DALColumn("assignment_type_id")]
        public int AssignmentTypeId { get; set; }

        [DALColumn("assignment_type")]
        [DataMember]
        public string AssignmentType { get; set; }

        [DataMember]
        [DALColumn("scale_id")]
        public int ScaleId { get; set; }

        [DALColumn("weight")]
        [DataMember]
        public decimal Weight { get; set; }

        [DataMember]
        [DALColumn("num_to_drop")]
        public int NumToDrop { get; set; }

        [DataMember]
        [DALColumn("default_max_points")]
        public decimal DefaultMaxPoints { get; set; }

        [DataMember]
        [DALColumn("begin_date")]
        public DateTime BeginDate { get; set; }

        [DALColumn("marking_period_id")]
        [DataMember]
        public int MarkingPeriodId { get; set; }

        [DataMember]
        [DALColumn("total_weight")]
        public decimal TotalWeight { get; set; }

        [DALColumn("calc_method")]
        [DataMember]
        public byte CalcMethod { get; set; }

        [DALColumn("has_grades")]
        [DataMember]
        public bool HasGrades { get; set; }

        /// <summary>
        /// Has no DALColumn. GradeBookSetupSave walks it for each marking-period entry and reads
        /// only AssignmentTypeId, ScaleId, Weight, NumToDrop and DefaultMaxPoints from its items.
        /// It must not be null there, since foreach over null throws NullReferenceException.
        /// </summary>
        [DataMember]
        public List<GradeBookSetup> SetupAssignmentTypesList { get; set; }

        /// <summary>
        /// Holds the sections the marking-period entry applies to. The save reads only each item's
        /// Id, and the list must not be null.
        /// </summary>
        [DataMember]
        public List<SectionBase> SetupSectionsList { get; set; }

        /// <summary>
        /// Passes this object to the provider chosen by the inherited school_id, so school_id must
        /// hold a value before the call.
        /// </summary>
        public void GradeBookMainSetupSave()
        {
            ((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(school_id.Value)).GradeBookMainSetupSave(this);
        }

        public static List<GradeBookSetup> GradeBookSetupGet(int schoolId, int sectionId, int setupBy)
        {
            // The provider returns the setup rows for the section and setupBy value, and
            // cCBO.FillList builds one GradeBookSetup per row.
            return cCBO.FillList<GradeBookSetup>(((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookSetupGet(sectionId, setupBy));
        }

        /// <summary>
        /// setupDetail must not be null. An empty list still saves, sending the document
        /// &lt;details /&gt;.
        /// </summary>
        public static void GradeBookSetupSave(int schoolId, int sectionId, int setupBy, List<GradeBookSetup> setupDetail, int masterUserId)
        {

            // With no XML declaration, the string starts at the root element. CheckCharacters
            // makes a character that XML does not allow throw instead of being written.
            var settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            var sb = new StringBuilder((string.Empty));
            using (XmlWriter xWriter = XmlWriter.Create(sb, settings))
            {

                xWriter.WriteStartElement("details");

                foreach (GradeBookSetup detail in setupDetail)
                {
                    // Worked example: MarkingPeriodId 3, CalcMethod 2, one type with id 7 and
                    // Weight 25, and section 12 give <detail mpid="3" calc="2"><types><type id="7"
                    // weight="25" /></types><sections><section id="12" /></sections></detail>.
                    xWriter.WriteStartElement("detail");
                    xWriter.WriteAttributeString("mpid", detail.MarkingPeriodId.ToString());
                    // calc is written only when nonzero, so CalcMethod 0 sends no calc attribute.
                    if (detail.CalcMethod > 0)
                    {
                        xWriter.WriteAttributeString("calc", detail.CalcMethod.ToString());
                    }
                    xWriter.WriteStartElement("types");
                    foreach (GradeBookSetup type in detail.SetupAssignmentTypesList)
                    {
                        xWriter.WriteStartElement("type");
                        xWriter.WriteAttributeString("id", type.AssignmentTypeId.ToString());
                        // Each optional value is written only when it is above zero. A zero or
                        // negative ScaleId, Weight, NumToDrop or DefaultMaxPoints leaves its
                        // attribute out.
                        if (type.ScaleId > 0)
                        {
                            xWriter.WriteAttributeString("scale", type.ScaleId.ToString());
                        }
                        if (type.Weight > 0)
                        {
                            xWriter.WriteAttributeString("weight", type.Weight.ToString());
                        }
                        if (type.NumToDrop > 0)
                        {
                            xWriter.WriteAttributeString("numdrop", type.NumToDrop.ToString());
                        }
                        if (type.DefaultMaxPoints > 0)
                        {
                            xWriter.WriteAttributeString("maxpoint", type.DefaultMaxPoints.ToString());
                        }

                        xWriter.WriteEndElement();
                    }

                    // Closes types; sections follow as a sibling inside the same detail element.
                    xWriter.WriteEndElement();

                    xWriter.WriteStartElement("sections");

                    foreach (SectionBase section in detail.SetupSectionsList)
                    {
                        xWriter.WriteStartElement("section");
                        xWriter.WriteAttributeString("id", section.Id.ToString());
                        xWriter.WriteEndElement();
                    }
                    xWriter.WriteEndElement();

                    xWriter.WriteEndElement();

                }
                xWriter.WriteEndElement();

                // Flushes all pending output into sb, so the string read after the block is
                // complete.
                xWriter.Close();
            }


            ((IDbDataProviderForGradeBook)DbProviderFactory.GetDbProvider(schoolId)).GradeBookSetupSave(sectionId, setupBy, sb.ToString(), masterUserId);

        }

    }
}
