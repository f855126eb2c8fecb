/*
 * Holds one checklist's steps, each with its items, in display order, and turns that order into an
 * XML packet of sort numbers for saving. Assigning ChecklistSteps rebuilds the packet at once, so
 * SortXml reflects the list as it was when assigned. AdmChecklistSortGet loads the steps through
 * that setter, and UpdateObject hands the whole object to the data layer. The candidate apply
 * options ride along in the same object.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Web.Script.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;

namespace sellaRel.nAdmissionsChecklist
{
    /// <summary>
    /// Business Object used to sort checklist items and display candidate apply options
    /// </summary>
    [KnownType(typeof(AdmChecklistStep))]
    [KnownType(typeof(AdmChecklistCandidateApply))]
    [DataContract]
    public class AdmChecklistStepSort : BaseObj, IAdmChecklistStepSort
    {
        /// <summary>
        /// List of steps
        /// </summary>
        private List<AdmChecklistStep> _steps;

        /// <summary>
        /// String built from a series of sorts
        /// </summary>
        private string _sortXml;

        /// <summary>
        /// Default constructor
        /// </summary>
        public AdmChecklistStepSort()
        {
            // Created up front because the property has an interface type. With
            // ObjectCreationHandling.Reuse, Json.NET fills this existing instance instead of
            // trying to create one.
            CandidateApplyOptions = new AdmChecklistCandidateApply();
        }

        /// <summary>
        /// List of Checklist Steps
        /// </summary>
        [DataMember]
        public List<AdmChecklistStep> ChecklistSteps
        {
            get
            {
                return _steps;
            }
            set
            {
                _steps = value;
                // SortXml is built only here. Reordering or editing the list in place after
                // assignment leaves it stale, so assign the finished list.
                _sortXml = GenerateSortXml();
            }
        }

        /// <summary>
        /// Can sort items and the list of grade levels and school years it applies to for candidates
        /// </summary>
        [DALSubInfo(typeof(AdmChecklistCandidateApply))]
        [JsonProperty (ObjectCreationHandling = ObjectCreationHandling.Reuse)]
        [DataMember]
        public IAdmChecklistCandidateApply CandidateApplyOptions { get; set; }

        /// <summary>
        /// Id of the Checklist
        /// </summary>
        [DataMember]
        public int? ChecklistId
        {
            get
            {
                int? v = null;
                // Taken from the first step, so all steps are expected to belong to one checklist;
                // with no steps it is null.
                if (ChecklistSteps != null && ChecklistSteps.Count > 0)
                    v = ChecklistSteps[0].ChecklistId;
                return v;
            }
        }

        /// <summary>
        /// Xml string built from a series of sorts
        /// </summary>
        [JsonIgnore]
        public string SortXml
        {
            get { return _sortXml; }
        }

        /// <summary>
        /// Retrieves a list of checklist steps, with nested list of checklist items for a given checklist
        /// The list is used to update sort order on a grid
        /// </summary>
        public static AdmChecklistStepSort AdmChecklistSortGet(int schoolId, int loggedInUserId, int checklistId)
        {
            // The object initializer runs the ChecklistSteps setter, so the returned object
            // already has its SortXml.
            AdmChecklistStepSort se = new AdmChecklistStepSort()
            {
                ChecklistSteps = AdmChecklistStep.AdmChecklistDetailsGet(schoolId, loggedInUserId, checklistId)
            };

            return se;
        }

        /// <summary>
        /// Updates the sort order of the Checklist steps
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            // With no steps nothing is saved.
            if (ChecklistSteps != null && ChecklistSteps.Count > 0)
            {
                int thisSchoolId = this.school_id.Value;
                IDbDataProviderForAdmChecklist provider = DbProviderFactory.GetDbProvider(thisSchoolId);
                // Hands over the whole object rather than a packet string, so SortXml must already
                // match the steps at this point.
                provider.AdmChecklistStepItemSortSave(this);
            }
            return ChecklistId.GetValueOrDefault();
        }

        /// <summary>
        /// Constructs the xml used to update the sort order of checklist steps and nested items.
        /// </summary>
        private string GenerateSortXml()
        {
            int stepsort = 0;

            StringBuilder xmlsb = new StringBuilder();
            XmlWriterSettings xset = new XmlWriterSettings();

            xset.CheckCharacters = true;
            xset.CloseOutput = true;
            xset.OmitXmlDeclaration = true;

            using (XmlWriter writer = XmlWriter.Create(xmlsb, xset))
            {
                writer.WriteStartDocument ();
                writer.WriteStartElement("steps");

                foreach (AdmChecklistStep step in ChecklistSteps ?? new List<AdmChecklistStep>())
                {
                    // Sort numbers follow list position in steps of 10, not any stored order:
                    // three steps get 10, 20 and 30.
                    stepsort += 10;
                    writer.WriteStartElement("step");
                    // Every step and item needs an id here; .Value on a null id throws
                    // InvalidOperationException.
                    writer.WriteAttributeString("id", step.ChecklistStepId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture ));
                    writer.WriteAttributeString("sort", stepsort.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // A step with no items gets no items element at all.
                    if (step.AdmChecklistItem != null && step.AdmChecklistItem.Count > 0)
                    {
                        // Item numbering restarts for each step, so the first item of every step
                        // is 10.
                        int itemsort = 0;
                        writer.WriteStartElement("items");
                        foreach (AdmChecklistItem step_item in step.AdmChecklistItem)
                        {
                            itemsort += 10;
                            writer.WriteStartElement("item");
                            writer.WriteAttributeString("id", step_item.ChecklistItemId.Value.ToString (System.Globalization.CultureInfo.InvariantCulture));
                            writer.WriteAttributeString("sort", itemsort.ToString(System.Globalization.CultureInfo.InvariantCulture ));
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            return xmlsb.ToString();
        }
    }
}   
