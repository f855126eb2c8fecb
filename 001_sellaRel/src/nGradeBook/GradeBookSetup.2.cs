/*
 * Holds grade book setup values for a section and moves them to and from the grade book data
 * provider chosen for a school. GradeBookSetupGet reads setup rows and hands the provider's result
 * to cCBO.FillList. Saving has two paths. GradeBookMainSetupSave passes this object itself as
 * iGradeBookSetup. GradeBookSetupSave flattens a list of marking period rows, each with its own
 * assignment type and section lists, into one XML string for a single provider call. The same
 * class serves both as the marking period row and as each assignment type entry inside it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Xml;
using System.IO;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nGrading;
using quateBex.nBusObjInterfaces.nGradeBook;
using sellaRel.nGroups;



namespace sellaRel.nGradeBook
{
    public class GradeBookSetup: BaseObj, quateBex.nBusObjInterfaces.nGradeBook.iGradeBookSetup
    {
        [DALColumn("section_id")]
        public int SectionId { get; set; }
        [DALColumn("auto_save")]
        public bool AutoSave { get; set; }
        [DALColumn("default_current_assign")]
        public bool DefaultCurrentAssign { get; set; }
        [DALColumn("setup_by")]
        public byte SetupBy { get; set; }
        [DALColumn("marking_period_description")]
        public string MarkingPeriodDescription { get; set; }
        [DALColumn("assignment_type_id")]
        public int AssignmentTypeId { get; set; }
        [DALColumn("assignment_type")]
        public string AssignmentType { get; set; }
        [DALColumn("scale_id")]
        public int ScaleId { get; set; }
        [DALColumn("weight")]
        public decimal Weight { get; set; }
        [DALColumn("num_to_drop")]
        public int NumToDrop { get; set; }
        [DALColumn("default_max_points")]
        public decimal DefaultMaxPoints { get; set; }
        [DALColumn("begin_date")]
        public DateTime BeginDate { get; set; }
        [DALColumn("marking_period_id")]
        public int MarkingPeriodId { get; set; }
        [DALColumn("total_weight")]
        public decimal TotalWeight { get; set; }
        [DALColumn("calc_method")]
        public byte CalcMethod { get; set; }
        [DALColumn("has_grades")]
        public bool HasGrades { get; set; }


        /// <summary>
        /// Assignment type entries for one marking period row. GradeBookSetupSave reads
        /// AssignmentTypeId, ScaleId, Weight, NumToDrop and DefaultMaxPoints from each entry and
        /// loops over this list without a null check, so it must be set, even if empty, on every
        /// row passed there.
        /// </summary>
        public List<GradeBookSetup> SetupAssignmentTypesList{ get; set; }
        /// <summary>
        /// Sections that a marking period row applies to. GradeBookSetupSave writes only each
        /// entry's Id and also needs this list to be non-null.
        /// </summary>
        public List<sellaRel.nGroups.SectionBase> SetupSectionsList { get; set; }

        /// <summary>
        /// Picks the provider from the school_id held by this object, not from a parameter, and
        /// then sends the whole object. The explicit interface cast throws InvalidCastException if
        /// that provider does not implement IDbDataProviderForGradeBook.
        /// </summary>
        public void GradeBookMainSetupSave()
        {
            ((IDbDataProviderForGradeBook)quateBex.DbProviderFactory.GetDbProvider(school_id.Value)).GradeBookMainSetupSave((iGradeBookSetup)this);
        }
        public static List<GradeBookSetup> GradeBookSetupGet(int schoolId, int sectionId, int setupBy)
        {
            return cCBO.FillList<GradeBookSetup>(((IDbDataProviderForGradeBook)quateBex.DbProviderFactory.GetDbProvider(schoolId)).GradeBookSetupGet(schoolId, sectionId, setupBy));
        }
        /// <summary>
        /// The whole XML is built before the one provider call, so nothing is sent if serialization
        /// throws; setupDetail must be non-null. Example: one row with MarkingPeriodId 3 and
        /// CalcMethod 0, one type with id 7, Weight 25 and ScaleId 0, and one section 12 gives
        /// &lt;details&gt;&lt;detail mpid="3"&gt;&lt;types&gt;&lt;type id="7" weight="25"
        /// /&gt;&lt;/types&gt;&lt;sections&gt;&lt;section id="12"
        /// /&gt;&lt;/sections&gt;&lt;/detail&gt;&lt;/details&gt;.
        /// </summary>
        public static void GradeBookSetupSave(int schoolId, int sectionId, int setupBy, List<GradeBookSetup> setupDetail, int masterUserId)
        {
            // CheckCharacters makes the writer throw ArgumentException on characters that XML does
            // not allow. OmitXmlDeclaration keeps the string down to the <details> element alone.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            System.Text.StringBuilder detailSb = new System.Text.StringBuilder(string.Empty);
            using (XmlWriter wtr = XmlWriter.Create(detailSb, settings))
            {
                wtr.WriteStartElement("details");
                // An empty setupDetail still yields <details />, so the provider always gets a
                // root element.
                foreach (var d in setupDetail)
                {
                    wtr.WriteStartElement("detail");
                    wtr.WriteAttributeString("mpid", d.MarkingPeriodId.ToString());
                    // Optional attributes are written only for values above zero, so a zero
                    // CalcMethod, ScaleId, Weight, NumToDrop or DefaultMaxPoints is sent as a
                    // missing attribute, not as 0.
                    if (d.CalcMethod > 0)
                    {
                        wtr.WriteAttributeString("calc", d.CalcMethod.ToString());
                    }

                    wtr.WriteStartElement("types");
                    foreach (var s in d.SetupAssignmentTypesList)
                    {
                        wtr.WriteStartElement("type");
                        wtr.WriteAttributeString("id", s.AssignmentTypeId.ToString());
                        if (s.ScaleId > 0)
                        {
                            wtr.WriteAttributeString("scale", s.ScaleId.ToString());
                        }
                        if (s.Weight > 0)
                        {
                            // Decimal values are formatted with the current culture, so 12.5
                            // becomes "12,5" under a culture that uses a comma as the decimal
                            // separator.
                            wtr.WriteAttributeString("weight", s.Weight.ToString());
                        }
                        if (s.NumToDrop > 0)
                        {
                            wtr.WriteAttributeString("numdrop", s.NumToDrop.ToString());
                        }
                        if (s.DefaultMaxPoints > 0)
                        {
                            wtr.WriteAttributeString("maxpoint", s.DefaultMaxPoints.ToString());
                        }
                        wtr.WriteEndElement();
                    }
                    wtr.WriteEndElement();


                    wtr.WriteStartElement("sections");
                    foreach (var sl in d.SetupSectionsList)
                    {
                        wtr.WriteStartElement("section");
                        wtr.WriteAttributeString("id", sl.Id.ToString());
                        wtr.WriteEndElement();
                    }
                    wtr.WriteEndElement();
                    wtr.WriteEndElement();
                }
                wtr.WriteEndElement();
                // Close flushes the writer into detailSb. The string is read only after the using
                // block, when all closing tags are in place.
                wtr.Close();
            }
            ((IDbDataProviderForGradeBook)quateBex.DbProviderFactory.GetDbProvider(schoolId)).GradeBookSetupSave(schoolId, sectionId, setupBy, detailSb.ToString(), masterUserId);
        }
    }

}
