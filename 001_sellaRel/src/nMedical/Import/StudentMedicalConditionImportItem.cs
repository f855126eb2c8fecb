/*
 * Turns one imported text row about a student's medical condition into a StudentMedicalCondition
 * and creates it. Every property setter scrubs its incoming string. Save calls PopulateDataObject,
 * which resolves the condition, parses and orders the dates, and maps notes, roles and medications
 * before Create runs. DataObject is built on first read and kept in a field, so populate and
 * create act on the same instance. An overlap error from Create becomes an already-exists error,
 * and other failures pass through.
 */
namespace sellaRel.nMedical.Import
{
    using quateBex;

    using clEnum;

    using quateBex.nBusObjInterfaces;

    using quateBex.nBusObjInterfaces.nMedical;
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Collections.Generic;

    using quateBex.nBusObjInterfaces.nMedical.Import;

    using nTools;

    [DataContract]
    public class StudentMedicalConditionImportItem : MedicalImportItem
    {
        private string _medicalCondition;
        private string _start;
        private string _end;
        private string _notes;
        private string _parentAllowedRoles;
        private string _nurseAllowedRoles;
        private string _medications;

        public override IBaseObj DataObject
        {
            get
            {
                // The first read builds the object and every later read returns that same
                // instance, so the values PopulateDataObject sets are the ones Create saves.
                return _dataObject ?? (_dataObject = new StudentMedicalCondition());
            }
        }
        public override cEnum.MedicalImportType ImportTypeCode
        {
            get { return cEnum.MedicalImportType.Condition; }
        }

        [DataMember, MedicalImportRequiredField, DALColumn("condition")]
        public string MedicalCondition { get { return _medicalCondition; } set { _medicalCondition = StringUtility.ScrubText(value); } }

        [DataMember, MedicalImportRequiredField, DALColumn("start_date")]
        public string Start { get { return _start; } set { _start = StringUtility.ScrubText(value); } }

        [DataMember, DALColumn("end_date")]
        public string End { get { return _end; } set { _end = StringUtility.ScrubText(value); } }

        [DataMember, DALColumn("notes")]
        public string Notes { get { return _notes; } set { _notes = StringUtility.ScrubText(value); } }

        [DataMember, DALColumn("parent_allowed_roles")]
        public string ParentAllowedRoles { get { return _parentAllowedRoles; } set { _parentAllowedRoles = StringUtility.ScrubText(value); } }

        [DataMember, DALColumn("nurse_allowed_roles")]
        public string NurseAllowedRoles { get { return _nurseAllowedRoles; } set { _nurseAllowedRoles = StringUtility.ScrubText(value); } }

        [DataMember, DALColumn("medications")]
        public string Medications { get { return _medications; } set { _medications = StringUtility.ScrubText(value); } }

        public override List<IMedicalImportItem> SampleRecords
        {
            get
            {
                // roles is a deferred query, so each string.Join and the Last call enumerate it
                // again.
                var roles = DataProvider.GetMedicalSecurityRoleList().Select(r => r.RoleName);

                return new List<IMedicalImportItem>
                {
                    new StudentMedicalConditionImportItem
                    {
                        // With roles A, B and C, nurse roles become "A;B;C" and parent roles just
                        // "C". An empty role list makes Last throw.
                        StudentId = 1569066,
                        MedicalCondition = "Asthma",
                        Start = "2005-09-01",
                        Notes = "Just a slight case of asthma that doesn't typically appear.  He does have an inhaler if he needs it but most of the time he is fine.",
                        NurseAllowedRoles = string.Join(";", roles),
                        ParentAllowedRoles = string.Join(";", roles.Last()),
                        Medications = "Inhaler;Nebulizer"
                    }
                };
            }
        }

        private void PopulateDataObject(bool createTableEntries)
        {
            var dataObject = (StudentMedicalCondition) DataObject;
            // school id
            dataObject.school_id = SchoolId;
            // student id
            dataObject.StudentId = StudentId.Value;
            // condition
            var conditionId = GetCodeTableField(DataProvider, cEnum.MedicalCodeTable.StudentMedicalConditionList, MedicalCondition, createTableEntries, "Condition");
            // Without a code table id the row stops with a required-field error, so no record is
            // created without a condition.
            if (conditionId.HasValue)
            {
                dataObject.MedicalConditionId = conditionId.Value;
            }
            else
            {
                throw GetRequiredFieldException("Condition");
            }
            // startdate
            var startDate = GetDateTime(Start, "Start date");
            // A missing or unparsable start date is rejected the same way, because the record
            // needs a start.
            if (startDate.HasValue)
            {
                dataObject.Start = startDate.Value;
            }
            else
            {
                throw GetRequiredFieldException("Start date");
            }
            // enddate
            dataObject.End = GetDateTime(End, "End date");
            // End is optional, and a null end skips the order check.
            if (dataObject.End != null)
            {
                // Equal dates pass. A start of 2005-09-01 with an end of 2005-08-31 throws.
                if (dataObject.Start > dataObject.End.Value)
                {
                    throw new InvalidOperationException("End date cannot be before start date");
                }
            }
            dataObject.NotesDecrypted = Notes;
            dataObject.Security = GetSecurityRoleList(DataProvider, ParentAllowedRoles, NurseAllowedRoles);
            dataObject.Medications = GetCurrentMedications(DataProvider, StudentId.Value, Medications);
        }

        public override void Save(int loggedInUserId, bool createTableEntries)
        {
            // All mapping and validation runs before Create, so a bad row throws before anything
            // is written.
            PopulateDataObject(createTableEntries);
            ((BaseObj)DataObject).NotLoadedFromDb();
            try
            {
                DataObject.Create(loggedInUserId);
            }
            catch (Exception ex)
            {
                // An overlap is recognised only by this marker appearing anywhere in the message,
                // with case ignored.
                if (ex.Message.IndexOf("ERR_STUDENTMEDICALCONDITION_DATESOVERLAP", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw GetAlreadyExistsException("Condition");
                }
                // Other failures are rethrown with their original stack.
                throw;
            }
        }
    }
}
