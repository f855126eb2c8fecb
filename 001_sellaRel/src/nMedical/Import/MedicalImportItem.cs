/*
 * Base for one staged health item of a given import type, plus the helpers subclasses use to turn
 * raw text fields into typed values. Each subclass supplies its data object, type code and Save.
 * The processor assigns DataProvider and then calls Save, which can use these helpers to read
 * booleans, dates, code-table ids, role permissions and the student's current medications. Every
 * helper reports bad input by throwing InvalidOperationException with a short message built by the
 * Get...Exception methods, and the processor records that message on the item as ExceptionMessage.
 */
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nMedical.Import;
using clEnum;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

namespace sellaRel.nMedical.Import
{
    public abstract class MedicalImportItem : IMedicalImportItem
    {
        protected BaseObj _dataObject;

        public abstract IBaseObj DataObject { get; }
        public virtual int? Id { get; set; }
        public virtual int SchoolId { get; set; }

        [DALColumn("student_id")]
        [MedicalImportRequiredField]
        public virtual int? StudentId { get; set; }
        public abstract cEnum.MedicalImportType ImportTypeCode { get; }
        public abstract List<IMedicalImportItem> SampleRecords { get; }
        /// <summary>
        /// Not set when the item is deserialized; the processor assigns it just before calling
        /// Save.
        /// </summary>
        public virtual IMedicalImportDataProvider DataProvider { get; set; }
        public virtual bool IsException { get; set; }
        public virtual string ExceptionMessage { get; set; }

        /// <summary>
        /// Must throw to mark the item as failed; any exception message becomes the item's
        /// ExceptionMessage.
        /// </summary>
        public abstract void Save(int loggedInUserId, bool createTableEntries);

        #region static utility functions

        /// <summary>
        /// Matching ignores case, so "Y", "True" or "-1" give true; null, empty and any other text,
        /// such as "no" or "0", give false without an error.
        /// </summary>
        internal static bool GetBoolean(string value)
        {
            var retVal = false;
            if (!string.IsNullOrEmpty(value))
            {
                switch (value.ToLower())
                {
                    case "yes":
                    case "y":
                    case "true":
                    case "t":
                    case "1":
                    case "-1":
                        retVal = true;
                        break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// An empty or null value means no date and returns null; text that DateTime.TryParse
        /// rejects throws "&lt;fieldName&gt; not valid".
        /// </summary>
        internal static DateTime? GetDateTime(string value, string fieldName)
        {
            if (!string.IsNullOrEmpty(value))
            {
                var dt = default(DateTime);
                if (DateTime.TryParse(value, out dt) && dt >= SqlDateTime.MinValue.Value)
                {
                    return dt;
                }
                else
                {
                    throw GetNotValidException(fieldName);
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up the description in the code table ignoring case and returns its Id. An empty
        /// value returns null. An inactive match throws. A missing description is added through the
        /// provider when createTableEntries is true, and otherwise throws "&lt;fieldName&gt; not
        /// found".
        /// </summary>
        internal static int? GetCodeTableField(IMedicalImportDataProvider dataProvider, cEnum.MedicalCodeTable codeTableId, string value, bool createTableEntries, string fieldName)
        {
            int? retVal = null;
            if (!string.IsNullOrEmpty(value))
            {
                var codeTable = dataProvider.GetCodeTable(codeTableId);
                // SingleOrDefault throws if two entries share the same description, ignoring case.
                var codeTableEntry = codeTable.SingleOrDefault(c => string.Equals(c.Description, value, StringComparison.OrdinalIgnoreCase));
                if (codeTableEntry != null)
                {
                    if (codeTableEntry.Active)
                    {
                        retVal = codeTableEntry.Id;
                    }
                    else
                    {
                        throw new InvalidOperationException($"{fieldName} is not active");
                    }
                }
                else
                {
                    if (createTableEntries)
                    {
                        retVal = dataProvider.CreateTableEntry(codeTableId, value);
                    }
                    else
                    {
                        throw GetNotFoundException(fieldName);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds one entry for every role the provider returns, whether or not it is named. Each
        /// list is split on ';' and trimmed, and names are compared ignoring case. For example,
        /// "Nurse; Teacher" grants the family permission to the roles named Nurse and Teacher, and
        /// every other role gets false.
        /// </summary>
        internal static List<MedicalSecurityRole> GetSecurityRoleList(IMedicalImportDataProvider dataProvider,
            string parentAllowedRoles, string nurseAllowedRoles)
        {
            var parentAllowedRoleList = !string.IsNullOrEmpty(parentAllowedRoles)
                ? parentAllowedRoles.Split(';').Select(s => s.Trim())
                : new List<string>();
            var nurseAllowedRoleList = !string.IsNullOrEmpty(nurseAllowedRoles)
                ? nurseAllowedRoles.Split(';').Select(s => s.Trim())
                : new List<string>();
            var masterRoleList = new List<MedicalSecurityRole>();
            var roleList = dataProvider.GetMedicalSecurityRoleList();
            foreach (var role in roleList)
            {
                masterRoleList.Add(new MedicalSecurityRole
                {
                    RoleId = role.RoleId,
                    FamilyGrantsPermission =
                            parentAllowedRoleList.Contains(role.RoleName, StringComparer.OrdinalIgnoreCase),
                    NurseGrantsPermission =
                            nurseAllowedRoleList.Contains(role.RoleName, StringComparer.OrdinalIgnoreCase)
                });
            }
            return masterRoleList;
        }

        /// <summary>
        /// Resolves a ';'-separated list to the medications the student already has. Blank parts
        /// are dropped, the rest are trimmed, and duplicates are removed ignoring case, so
        /// "Aspirin; aspirin;;Ibuprofen" checks two names. It returns null rather than an empty
        /// list when there are no names.
        /// </summary>
        internal static List<StudentMedication> GetCurrentMedications(IMedicalImportDataProvider dataProvider,
            int studentId, string medications)
        {
            var medicationList = !string.IsNullOrEmpty(medications)
                ? medications.Split(';').Where(m => !string.IsNullOrWhiteSpace(m)).Select(m => m.Trim()).Distinct(StringComparer.OrdinalIgnoreCase).ToList()
                : new List<string>();
            if (medicationList.Count > 0)
            {
                var retVal = new List<StudentMedication>();
                foreach (var medication in medicationList)
                {
                    // Table entries are never created here. An unknown name throws inside
                    // GetCodeTableField, so .Value is only read when an Id was found.
                    var medicationId = GetCodeTableField(dataProvider, cEnum.MedicalCodeTable.Medication, medication, false, "Medication").Value;
                    var currentMedication = dataProvider.GetCurrentMedication(studentId, medicationId);
                    if (currentMedication != null)
                    {
                        retVal.Add((StudentMedication)currentMedication);
                    }
                    else
                    {
                        // The whole lookup fails if any one listed medication is not current for
                        // this student.
                        throw GetNotFoundException("Medication");
                    }
                }

                return retVal;
            }
            else
            {
                return null;
            }
        }

        protected static InvalidOperationException GetRequiredFieldException(string fieldName)
        {
            return new InvalidOperationException($"Required field missing: {fieldName}");
        }

        protected static InvalidOperationException GetNotFoundException(string fieldName)
        {
            return new InvalidOperationException($"{fieldName} not found");
        }

        protected static InvalidOperationException GetAlreadyExistsException(string objectType)
        {
            return new InvalidOperationException($"{objectType} already exists on student");
        }

        protected static InvalidOperationException GetNotValidException(string fieldName)
        {
            return new InvalidOperationException($"{fieldName} not valid");
        }

        #endregion
    }
}
