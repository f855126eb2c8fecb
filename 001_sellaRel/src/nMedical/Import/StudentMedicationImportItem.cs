/*
 * Holds one imported medication row as text and turns it into a stored StudentMedication. Setters
 * only pass values through StringUtility.ScrubText, and all parsing happens in PopulateDataObject
 * when Save runs. PopulateDataObject looks up the medication and location codes, reads the dosage
 * count, maps the frequency word to an enum, and turns the seven day columns into booleans. It
 * then requires at least one day for a specific-days schedule, parses and orders the dates, and
 * sets notes and security. Save calls Create only after all of that succeeds, and it reports a
 * date overlap as an already-exists error.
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
using System.Collections;
using System.Runtime.Serialization;

namespace sellaRel.nMedical.Import
{
    [DataContract]
    public class StudentMedicationImportItem : MedicalImportItem
    {
        #region Properties

        private string _medication;
        private string _medicationLocation;
        private string _dosage;
        /// <summary>
        /// An optional count kept as text. PopulateDataObject stores it only when int.TryParse
        /// succeeds, so a non-numeric value is skipped without an error.
        /// </summary>
        private string _dosageFrequencyPerDay;
        private string _dosageFrequency;
        /// <summary>
        /// The day fields stay raw text here. Each one is converted through GetBoolean, and the
        /// values are checked together only when the frequency is specific days.
        /// </summary>
        private string _dosageMonday;
        private string _dosageTuesday;
        private string _dosageWednesday;
        private string _dosageThursday;
        private string _dosageFriday;
        private string _dosageSaturday;
        private string _dosageSunday;
        private string _start;
        private string _end;
        private string _notes;
        private string _parentAllowedRoles;
        private string _nurseAllowedRoles;

        /// <summary>
        /// Created lazily once per item and then reused, so population and Create act on the same
        /// StudentMedication instance.
        /// </summary>
        public override IBaseObj DataObject
        {
            get
            {
                if (this._dataObject == null)
                    this._dataObject = new StudentMedication();
                return this._dataObject;
            }
        }

        public override cEnum.MedicalImportType ImportTypeCode
        {
            get { return cEnum.MedicalImportType.Medication; }
        }

        [DataMember]
        [DALColumn("medication")]
        [MedicalImportRequiredField]
        public string Medication
        {
            get
            {
                return this._medication;
            }
            set
            {
                this._medication = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("medication_location")]
        [MedicalImportRequiredField]
        public string MedicationLocation
        {
            get
            {
                return this._medicationLocation;
            }
            set
            {
                this._medicationLocation = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("dosage")]
        public string Dosage
        {
            get
            {
                return this._dosage;
            }
            set
            {
                this._dosage = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("dosage_frequency_per_day")]
        public string DosageFrequencyPerDay
        {
            get
            {
                return this._dosageFrequencyPerDay;
            }
            set
            {
                this._dosageFrequencyPerDay = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("dosage_frequency")]
        [MedicalImportRequiredField]
        public string DosageFrequency
        {
            get
            {
                return this._dosageFrequency;
            }
            set
            {
                this._dosageFrequency = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("dosage_monday")]
        public string DosageMonday
        {
            get
            {
                return this._dosageMonday;
            }
            set
            {
                this._dosageMonday = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("dosage_tuesday")]
        public string DosageTuesday
        {
            get
            {
                return this._dosageTuesday;
            }
            set
            {
                this._dosageTuesday = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("dosage_wednesday")]
        public string DosageWednesday
        {
            get
            {
                return this._dosageWednesday;
            }
            set
            {
                this._dosageWednesday = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("dosage_thursday")]
        public string DosageThursday
        {
            get
            {
                return this._dosageThursday;
            }
            set
            {
                this._dosageThursday = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("dosage_friday")]
        public string DosageFriday
        {
            get
            {
                return this._dosageFriday;
            }
            set
            {
                this._dosageFriday = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("dosage_saturday")]
        public string DosageSaturday
        {
            get
            {
                return this._dosageSaturday;
            }
            set
            {
                this._dosageSaturday = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [DALColumn("dosage_sunday")]
        public string DosageSunday
        {
            get
            {
                return this._dosageSunday;
            }
            set
            {
                this._dosageSunday = StringUtility.ScrubText(value);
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
        [DALColumn("comments")]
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
        
        #endregion

        /// <summary>
        /// Rebuilt from DataProvider on every read. First() and Last() throw if the security role
        /// list is empty. The three samples cover each accepted frequency word: "every day", "as
        /// needed", and "specific days" with Monday, Wednesday and Friday set to "Yes". They also
        /// show role strings built from the last role, from all roles joined by semicolons, and
        /// from the first role.
        /// </summary>
        public override List<IMedicalImportItem> SampleRecords
        {
            get
            {
                IEnumerable<string> securityRoleNames = DataProvider.GetMedicalSecurityRoleList().Select(r => r.RoleName);
                return new List<IMedicalImportItem>()
               {
                   new StudentMedicationImportItem()
                   {
                       StudentId=1569066,
                       Medication="Adderall",
                       MedicationLocation="In nurse's office",
                       Dosage="1 pill",
                       DosageFrequencyPerDay="1",
                       DosageFrequency="every day",
                       Start="2013-08-12",
                       End="2015-02-06",
                       Notes="If he doesn't come in to take his medication by noon, call his mother.",
                       NurseAllowedRoles = String.Join(";", securityRoleNames.Last())
                   },
                   new StudentMedicationImportItem()
                   {
                       StudentId=1569066,
                       Medication="Ibuprofen",
                       MedicationLocation="On person",
                       DosageFrequency="as needed",
                       Start="2013-08-12",
                       Notes="Tends to get a lot of headaches so this is in case he has a headache.  If this is requested multiple days in a row, the parents do need to be contacted to make sure there isn't a problem.",
                       ParentAllowedRoles = String.Join(";", securityRoleNames),
                       NurseAllowedRoles = String.Join(";", securityRoleNames)
                   },
                   new StudentMedicationImportItem()
                   {
                       StudentId=1574374,
                       Medication="Aspirin ",
                       MedicationLocation="On person",
                       Dosage="2 pills",
                       DosageFrequency="specific days",
                       DosageFriday="Yes",
                       DosageMonday="Yes",
                       DosageThursday="No",
                       DosageTuesday="No",
                       DosageWednesday="Yes",
                       DosageSaturday="No",
                       DosageSunday="No",
                       Start="2013-08-12",
                       ParentAllowedRoles = String.Join(";", securityRoleNames.First())
                   }
               };
            }
        }

        /// <summary>
        /// A public parameterless constructor lets SampleRecords use object initializers and lets
        /// callers build an empty item to fill field by field.
        /// </summary>
        public StudentMedicationImportItem() 
        {
        }

        /// <summary>
        /// Converts the frequency text to the enum, and it is internal static so it can be called
        /// without an item instance. A null or empty value throws a required-field error, and any
        /// unrecognized word throws a not-found error, both labelled "Dosage frequency".
        /// </summary>
        internal static cEnum.StudentMedicationDosageFrequencies GetDosageFrequencyCode(string dosageFrequency)
        {
            string label = "Dosage frequency";
            if (String.IsNullOrEmpty(dosageFrequency))
                throw GetRequiredFieldException(label);

            // Upper-casing with the invariant culture makes the match case-insensitive, so "Every
            // Day" and "every day" both match. A word without its space, such as "everyday", does
            // not match.
            switch (dosageFrequency.ToUpperInvariant())
            {
                case "EVERY DAY": return cEnum.StudentMedicationDosageFrequencies.EveryDay;
                case "AS NEEDED": return cEnum.StudentMedicationDosageFrequencies.AsNeeded;
                case "SPECIFIC DAYS": return cEnum.StudentMedicationDosageFrequencies.SpecificDays;
                default: throw GetNotFoundException(label);
            }
        }

        /// <summary>
        /// Works like the allergy version: fields are filled in order and the first failure throws,
        /// leaving the later fields untouched. StudentId.Value throws if no student id was set.
        /// Both code lookups share createTableEntries, and a null id from either one is reported as
        /// a required-field error under that field's label.
        /// </summary>
        private void PopulateDataObject(bool createTableEntries)
        {
            var obj = (StudentMedication)this.DataObject;
            obj.school_id = this.SchoolId;
            obj.StudentId = this.StudentId.Value;

            int? medicationId = GetCodeTableField(this.DataProvider, cEnum.MedicalCodeTable.Medication, this.Medication, createTableEntries, "Medication");
            if (medicationId.HasValue)
                obj.MedicationId = medicationId.Value;
            else
                throw GetRequiredFieldException("Medication");

            int? locationId = GetCodeTableField(this.DataProvider, cEnum.MedicalCodeTable.MedicationLocation, this.MedicationLocation, createTableEntries, "Medication Location");
            if (locationId.HasValue)
                obj.MedicationLocationId = locationId.Value;
            else
                throw GetRequiredFieldException("Medication Location");

            // Dosage is copied as free text without validation, so values like "1 pill" or "2
            // pills" are stored unchanged.
            obj.Dosage = this.Dosage;

            int intParser;
            if (int.TryParse(this.DosageFrequencyPerDay, out intParser))
                obj.DosageFrequencyPerDay = intParser;

            // An empty or unknown frequency throws here, before any day flag is read.
            obj.DosageFrequencyCode = GetDosageFrequencyCode(this.DosageFrequency);
            // All seven day flags are converted even for "every day" or "as needed" rows, so a
            // flag set on those rows is still stored.
            obj.DosageMonday = GetBoolean(this.DosageMonday);
            obj.DosageTuesday = GetBoolean(this.DosageTuesday);
            obj.DosageWednesday = GetBoolean(this.DosageWednesday);
            obj.DosageThursday = GetBoolean(this.DosageThursday);
            obj.DosageFriday = GetBoolean(this.DosageFriday);
            obj.DosageSaturday = GetBoolean(this.DosageSaturday);
            obj.DosageSunday = GetBoolean(this.DosageSunday);

            // This check applies only to specific-days schedules. If all seven flags come back
            // false, as when every day column is "No" or empty, the row is rejected. A row like
            // the third sample, with Monday, Wednesday and Friday set, passes.
            if (obj.DosageFrequencyCode == cEnum.StudentMedicationDosageFrequencies.SpecificDays
              && !obj.DosageMonday
              && !obj.DosageTuesday
              && !obj.DosageWednesday
              && !obj.DosageThursday
              && !obj.DosageFriday
              && !obj.DosageSaturday
              && !obj.DosageSunday)
                throw new InvalidOperationException("At least one day must be selected when dosage is Specific days");

            DateTime? start = GetDateTime(Start, "Start date");
            if (start.HasValue)
                obj.Start = start.Value;
            else
                throw GetRequiredFieldException("Start date");

            // End is optional, and the strict greater-than lets start and end fall on the same
            // day. The sample with 2013-08-12 to 2015-02-06 passes, while reversing those two
            // dates would throw.
            obj.End = GetDateTime(End, "End date");
            if (obj.End.HasValue && obj.Start > obj.End.Value)
                throw new InvalidOperationException("End date cannot be before start date");

            obj.NotesDecrypted = this.Notes;
            // The parent and nurse role texts are combined by one call into the record's Security
            // value. Either role text may be empty, as in the samples that set only one of them.
            obj.Security = GetSecurityRoleList(this.DataProvider, this.ParentAllowedRoles, this.NurseAllowedRoles);
        }

        /// <summary>
        /// PopulateDataObject runs first, so any validation error stops the import before Create is
        /// called on the data object.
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
                // Only an exception whose message contains the medication date-overlap marker,
                // matched case-insensitively, becomes an already-exists error for Medication.
                // Every other exception is rethrown with a bare throw, which keeps its original
                // stack trace.
                if (ex.Message.IndexOf("ERR_STUDENTMEDICATION_DATESOVERLAP", StringComparison.OrdinalIgnoreCase) > -1)
                    throw GetAlreadyExistsException("Medication");
                else
                    throw;
            }
        }
    }
}
