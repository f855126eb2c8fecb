/*
 * Holds the steps of one checklist in their display order and turns that order into an XML
 * document that is passed to the provider for saving. Each time ChecklistSteps is assigned,
 * SortXml is rebuilt, so the XML shows the list as it was at that moment. Changes made to the list
 * in place after that are not reflected until the list is assigned again. ChecklistId is not
 * stored; it is read from the first step in the list.
 */
using sellaRel.Operations;
using System.Collections.Generic;
using System.Text;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using Newtonsoft.Json;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;
using System.Xml;
using System.Runtime.Serialization;
namespace sellaRel.nAdmissionsChecklist
{
    [KnownType(typeof(AdmChecklistStep))]
    [KnownType(typeof(AdmChecklistCandidateApply))]
    public class AdmChecklistStepSort : BaseObj, IAdmChecklistStepSort
    {
        private List<AdmChecklistStep> _steps;
        [DataMember]
        public List<AdmChecklistStep> ChecklistSteps
        {
            get
            {
                return _steps;
            }
            // The sort XML is rebuilt here on assignment, so code that reorders the list must
            // assign it again before saving.
            set 
            {
                _steps = value; 
                _sortXml = GenerateSortXml();
            }
        }
        
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(AdmChecklistCandidateApply))]
        [DataMember]
        public IAdmChecklistCandidateApply CandidateApplyOptions { get; set; }

        /// <summary>
        /// Stays null until ChecklistSteps is first assigned; the constructor does not assign it.
        /// </summary>
        private string _sortXml = null;
        public AdmChecklistStepSort()
        {
            CandidateApplyOptions = new AdmChecklistCandidateApply();
        }

        /// <summary>
        /// Taken from the first step only, and null when there are no steps.
        /// </summary>
        public int? ChecklistId
        {
            get
            {
                int? retVal;
                retVal = null;
                if (ChecklistSteps != null && ChecklistSteps.Count > 0)
                    retVal = ChecklistSteps[0].ChecklistId;
                return retVal;
            }
        }

        [JsonIgnore]
        public string SortXml
        {
            get { return _sortXml; }
        }

        /// <summary>
        /// Assigns the loaded steps through the property setter so SortXml gets built.
        /// </summary>
        public static AdmChecklistStepSort AdmChecklistSortGet(int schoolId, int loggedInUserId, int checklistId)
        {
            AdmChecklistStepSort checklistSortObj = new AdmChecklistStepSort();
            List<AdmChecklistStep> checklistSteps = AdmChecklistStep.AdmChecklistDetailsGet(schoolId, loggedInUserId, checklistId);
            checklistSortObj.ChecklistSteps = checklistSteps;
            return checklistSortObj;
        }

        /// <summary>
        /// With no steps, nothing is logged or saved, and the result is 0 because ChecklistId is
        /// null.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (this.ChecklistSteps != null && this.ChecklistSteps.Count > 0)
            {
                cLogger.LogBLAction((int)school_id, loggedInUserId, "AdmChecklistStepSort.UpdateObject", cEnum.ActionType.Modify);
                ((IDbDataProviderForAdmChecklist)DbProviderFactory.GetDbProvider((int)school_id)).AdmChecklistStepItemSortSave(this);
            }

            return ChecklistId.GetValueOrDefault();
        }

        /// <summary>
        /// Sort values are 10, 20, 30 and so on, by position in the list, and item numbering starts
        /// again at 10 in each step. For example, steps S1 (items A and B) and S2 give S1 sort 10
        /// with A at 10 and B at 20, then S2 sort 20.
        /// </summary>
        private string GenerateSortXml() 
        {
            int stepSort = 0;
            int index;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // With the declaration left out, no XML declaration header is written even though
            // WriteStartDocument is called; CheckCharacters makes the writer throw on characters
            // that XML does not allow.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            XmlWriter w = XmlWriter.Create(sb, settings);

            w.WriteStartDocument();
            w.WriteStartElement("steps");
            // A null list produces an empty steps element.
            foreach (AdmChecklistStep step in this.ChecklistSteps ?? new List<AdmChecklistStep>())
            {
                stepSort += 10;
                w.WriteStartElement("step");

                // Value throws when a step id is null, so every step and item must already have an
                // id.
                w.WriteAttributeString("id", step.ChecklistStepId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                w.WriteAttributeString("sort", stepSort.ToString(System.Globalization.CultureInfo.InvariantCulture));
       
                //items
                if (step.AdmChecklistItem != null && step.AdmChecklistItem.Count > 0)
                {
                    index = 0;
                    w.WriteStartElement("items");
                    foreach (var item in step.AdmChecklistItem)
                    {
                        index += 10;
                        w.WriteStartElement("item");

                        w.WriteAttributeString("id", item.ChecklistItemId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        w.WriteAttributeString("sort", index.ToString(System.Globalization.CultureInfo.InvariantCulture));

                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
            w.WriteEndDocument();
            // Closing the writer flushes its buffered output into the StringBuilder before it is
            // read.
            w.Close();

            return sb.ToString();
        }
    }
}
