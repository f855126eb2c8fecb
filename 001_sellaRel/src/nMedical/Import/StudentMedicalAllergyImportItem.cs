/*
 * Holds one imported allergy row as text and turns it into a stored StudentMedicalAllergy. Each
 * setter passes its value through StringUtility.ScrubText, and nothing is parsed until Save. Save
 * first calls PopulateDataObject, which looks up the allergy code, parses and orders the dates,
 * copies the text fields into the Decrypted properties, and builds the security and medication
 * lists. Create is called only after every check passes, and an overlap error from Create is
 * turned into an already-exists error. SampleRecords builds an example row from the provider's
 * current security role names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedical.Import;
using sellaRel.nTools;
using clEnum;
using System.Runtime.Serialization;

namespace sellaRel.nMedical.Import
{
    [DataContract]
    public class StudentMedicalAllergyImportItem : MedicalImportItem
    {
        #region Properties

        private string _medicalAllergy;
        private string _start;
        private string _end;
        private string _notes;

        private string _reaction;

        private string _minorTreatment;

        private string _majorTreatment;

        private string _parentAllowedRoles;

        private string _nurseAllowedRoles;

        private string _medications;

        /// <summary>
        /// Created on first access and then reused, so PopulateDataObject and Save work on the same
        /// StudentMedicalAllergy instance for this row, including across repeated Save calls.
        /// </summary>
        public override IBaseObj DataObject
        {
            get
            {
                if (this._dataObject == null)
                    this._dataObject = new StudentMedicalAllergy();
                return this._dataObject;
            }
        }

        public override cEnum.MedicalImportType ImportTypeCode
        {
            get { return cEnum.MedicalImportType.Allergy; }
        }

        [DataMember]
        [DALColumn("allergy")]
        [MedicalImportRequiredField]
        public string MedicalAllergy
        {
            get
            {
                return this._medicalAllergy;
            }
            set
            {
                this._medicalAllergy = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("start_date")]
        [MedicalImportRequiredField]
        public string Start
        {
            get
            {
                return this._start;
            }
            set
            {
                this._start = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("end_date")]
        public string End
        {
            get
            {
                return this._end;
            }
            set
            {
                this._end = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("notes")]
        public string Notes
        {
            get
            {
                return this._notes;
            }
            set
            {
                this._notes = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("signs_of_reaction")]
        public string Reaction
        {
            get
            {
                return this._reaction;
            }
            set
            {
                this._reaction = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("minor_reaction_steps")]
        public string MinorTreatment
        {
            get
            {
                return this._minorTreatment;
            }
            set
            {
                this._minorTreatment = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("major_reaction_steps")]
        public string MajorTreatment
        {
            get
            {
                return this._majorTreatment;
            }
            set
            {
                this._majorTreatment = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("parent_allowed_roles")]
        public string ParentAllowedRoles
        {
            get
            {
                return this._parentAllowedRoles;
            }
            set
            {
                this._parentAllowedRoles = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("nurse_allowed_roles")]
        public string NurseAllowedRoles
        {
            get
            {
                return this._nurseAllowedRoles;
            }
            set
            {
                this._nurseAllowedRoles = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("medications")]
        public string Medications
        {
            get
            {
                return this._medications;
            }
            set
            {
                this._medications = StringUtility.ScrubText(value);
            }
        }

        #endregion

        /// <summary>
        /// Rebuilt on every read from DataProvider, so it needs a provider and at least one medical
        /// security role, because Last() throws on an empty sequence. Nurse roles get every role
        /// name joined with semicolons and parent roles get only the last one, so roles A and B
        /// give "A;B" and "B".
        /// </summary>
        public override List<IMedicalImportItem> SampleRecords
        {
            get
            {
                IEnumerable<string> securityRoleNames = DataProvider.GetMedicalSecurityRoleList().Select(r => r.RoleName);
                return new List<IMedicalImportItem>()
               {
                   new StudentMedicalAllergyImportItem()
                   {
                       StudentId=1569066,
                       MedicalAllergy="Peanuts",
                       Start="2000-08-01",
                       Notes="Has a severe reaction to peanuts so he needs to be careful.  His mother has provided an epi pen to the nurse if there is any contact.  Peanuts should not be allowed in his classroom.",
                       Reaction="Skin reactions, such as hives, redness or swelling",
                       MinorTreatment="Use antihistamines",
                       MajorTreatment="Use epipen/send to emergency room",
                       NurseAllowedRoles = String.Join(";", securityRoleNames),
                       ParentAllowedRoles = String.Join(";", securityRoleNames.Last()),
                       Medications="Antihistamines;Epipen"
                   }
               };
            }
        }

        /// <summary>
        /// Fills the data object in a fixed order and throws at the first bad field, which leaves
        /// the later fields unset. StudentId must have a value, because .Value throws on null.
        /// createTableEntries is passed to the code-table lookup, and when that lookup returns no
        /// id the row fails with a required-field error for Allergy.
        /// </summary>
        private void PopulateDataObject(bool createTableEntries)
        {
            var obj = (StudentMedicalAllergy)this.DataObject;
            obj.school_id = this.SchoolId;
            obj.StudentId = this.StudentId.Value;

            int? allergyId = GetCodeTableField(this.DataProvider, cEnum.MedicalCodeTable.Allergy, this.MedicalAllergy, createTableEntries, "Allergy");
            if (allergyId.HasValue)
                obj.MedicalAllergyId = allergyId.Value;
            else
                throw GetRequiredFieldException("Allergy");

            DateTime? start = GetDateTime(Start, "Start date");
            if (start.HasValue)
                obj.Start = start.Value;
            else
                throw GetRequiredFieldException("Start date");

            // End is optional. The check uses a strict greater-than, so a start and end on the
            // same day pass, while a start of 2000-08-01 with an end of 2000-07-31 throws.
            obj.End = GetDateTime(End, "End date");
            if (obj.End.HasValue && obj.Start > obj.End.Value)
                throw new InvalidOperationException("End date cannot be before start date");

            obj.NotesDecrypted = this.Notes;
            obj.ReactionDecrypted = this.Reaction;
            obj.MinorTreatmentDecrypted = this.MinorTreatment;
            obj.MajorTreatmentDecrypted = this.MajorTreatment;
            // The parent and nurse role strings go into a single call, and its result becomes the
            // record's one Security value.
            obj.Security = GetSecurityRoleList(this.DataProvider, this.ParentAllowedRoles, this.NurseAllowedRoles);
            // The raw Medications text, such as the sample's "Antihistamines;Epipen", is handed to
            // GetCurrentMedications together with this student's id.
            obj.Medications = GetCurrentMedications(this.DataProvider, this.StudentId.Value, this.Medications);
        }

        /// <summary>
        /// All validation happens inside PopulateDataObject before Create, so a bad row throws
        /// before Create is ever called.
        /// </summary>
        public override void Save(int loggedInUserId, bool createTableEntries)
        {
            PopulateDataObject(createTableEntries);
            ((BaseObj)this.DataObject).NotLoadedFromDb();
            try
            {
                this.DataObject.Create(loggedInUserId);
            }
            catch (Exception ex)
            {
                // Only an exception whose message contains the allergy date-overlap marker,
                // matched case-insensitively, becomes an already-exists error for Allergy. Any
                // other failure is rethrown with a bare throw, which keeps its original stack
                // trace.
                if (ex.Message.IndexOf("ERR_STUDENTMEDICALALLERGY_DATESOVERLAP", StringComparison.OrdinalIgnoreCase)>-1)
                    throw GetAlreadyExistsException("Allergy");
                else
                    throw;
            }
        }
    }
}
