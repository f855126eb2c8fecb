/*
 * Declares the data calls for student health records. They cover the lookup lists behind the forms
 * with their save and delete, and per-student notes, history, allergies, conditions, medications,
 * visits, immunization and clearance requirements, summaries, audits and contact cards. Most
 * per-student work follows a list, prep, save and delete pattern, and the logged-in user id comes
 * first in nearly every call. Medical imports are staged, read back, and then marked with
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex.nBusObjInterfaces.nMedical;
using quateBex.nBusObjInterfaces.nMedical.Import;
using clEnum.cEnum;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForMedical {
        /// <summary>
        /// Each lookup list takes no arguments and returns an open IDataReader that the caller must
        /// dispose; the matching Save and Delete calls below take one object of the same kind and
        /// return an int.
        /// </summary>
        IDataReader MedicalAllergyList();
        IDataReader MedicalConditionList();
        IDataReader MedicalImmunizationRequirementList();
        IDataReader MedicalHistoryCategoryList();
        IDataReader MedicalNoteTypeList();
        IDataReader MedicalVisitOutcomeList();
        IDataReader MedicalVisitReasonList();
        IDataReader MedicalVisitScreeningList();
        IDataReader MedicalVisitInjuryList();
        IDataReader MedicalMedicationList();
        IDataReader MedicalSecurityRoleList();
        IDataReader MedicalClearanceRequirementList();
        IDataReader MedicationLocationList();

        /// <summary>
        /// Save and Delete both take the whole object rather than only its id, so the
        /// implementation reads whatever fields it needs from that object.
        /// </summary>
        int MedicalAllergySave(int loggedInUserId, IMedicalAllergy allergy);
        int MedicalAllergyDelete(int loggedInUserId, IMedicalAllergy allergy);

        int MedicalConditionSave(int loggedInUserId, IMedicalCondition condition);
        int MedicalConditionDelete(int loggedInUserId, IMedicalCondition condition);

        int MedicalHistoryCategorySave(int loggedInUserId, IMedicalHistoryCategory historyCategory);
        int MedicalHistoryCategoryDelete(int loggedInUserId, IMedicalHistoryCategory historyCategory);

        int MedicalImmunizationRequirementSave(int loggedInUserId, IMedicalImmunizationRequirement immunizationRequirement);
        int MedicalImmunizationRequirementDelete(int loggedInUserId, IMedicalImmunizationRequirement immunizationRequirement);

        int MedicalNoteTypeSave(int loggedInUserId, IMedicalNoteType noteType);
        int MedicalNoteTypeDelete(int loggedInUserId, IMedicalNoteType noteType);

        int MedicalVisitOutcomeSave(int loggedInUserId, IMedicalVisitOutcome outcome);
        int MedicalVisitOutcomeDelete(int loggedInUserId, IMedicalVisitOutcome outcome);

        int MedicalVisitReasonSave(int loggedInUserId, IMedicalVisitReason reason);
        int MedicalVisitReasonDelete(int loggedInUserId, IMedicalVisitReason reason);

        int MedicalVisitInjurySave(int loggedInUserId, IMedicalVisitInjury injury);
        int MedicalVisitInjuryDelete(int loggedInUserId, IMedicalVisitInjury injury);

        int MedicalMedicationSave(int loggedInUserId, IMedicalMedication medication);
        int MedicalMedicationDelete(int loggedInUserId, IMedicalMedication medication);

        int MedicalClearanceRequirementSave(int loggedInUserId, IMedicalClearanceRequirement clearanceRequirement);
        int MedicalClearanceRequirementDelete(int loggedInUserId, IMedicalClearanceRequirement clearanceRequirement);

        IDataReader StudentMedicalNoteList(int loggedInUserId, int studentId);
        /// <summary>
        /// Returns void, so whatever it prepares can reach the caller only through the note object
        /// it is given or through stored data.
        /// </summary>
        void StudentMedicalNotePrep(int loggedInUserId, int noteId, IStudentMedicalNote note);
        int StudentMedicalNoteSave(int loggedInUserId, IStudentMedicalNote note);
        int StudentMedicalNoteDelete(int loggedInUserId, IStudentMedicalNote note);

        IDataReader StudentMedicalHistoryList(int loggedInUserId, int studentId);
        void StudentMedicalHistoryPrep(int loggedInUserId, int historyId, IStudentMedicalHistory history);
        int StudentMedicalHistorySave(int loggedInUserId, IStudentMedicalHistory history);
        int StudentMedicalHistoryDelete(int loggedInUserId, IStudentMedicalHistory history);

        IDataReader StudentMedicalAllergyList(int loggedInUserId, int studentId);
        /// <summary>
        /// Unlike the note and history prep calls, this one takes the allergy object and also
        /// returns a reader, so data may come back either way and the reader must be disposed.
        /// </summary>
        IDataReader StudentMedicalAllergyPrep(int loggedInUserId, int id, IStudentMedicalAllergy allergy);
        int StudentMedicalAllergySave(int loggedInUserId, IStudentMedicalAllergy allergy);
        int StudentMedicalAllergyDelete(int loggedInUserId, IStudentMedicalAllergy allergy);
        /// <summary>
        /// Attachment prep takes its own IMedicalAttachment object and returns void, as does the
        /// condition attachment prep below.
        /// </summary>
        void StudentMedicalAllergyAttachmentPrep(int loggedInUserId, int id, IMedicalAttachment attachment);

        IDataReader StudentMedicalConditionList(int loggedInUserId, int studentId);
        IDataReader StudentMedicalConditionPrep(int loggedInUser, int id, IStudentMedicalCondition condition);
        int StudentMedicalConditionSave(int loggedInUserId, IStudentMedicalCondition condition);
        int StudentMedicalConditionDelete(int loggedInUserId, IStudentMedicalCondition condition);
        void StudentMedicalConditionAttachmentPrep(int loggedInUserId, int id, IMedicalAttachment attachment);

        IDataReader StudentMedicationList(int loggedInUserId, int studentId);
        IDataReader StudentMedicationPrep(int loggedInUserId, int id, IStudentMedication medication);
        /// <summary>
        /// Takes both studentId and medicationId, while StudentMedicationPrep takes a single id.
        /// </summary>
        void StudentMedicationCurrentPrep(int loggedInUserId, int studentId, int medicationId, IStudentMedication medication);
        int StudentMedicationSave(int loggedInUserId, IStudentMedication medication);
        int StudentMedicationDelete(int loggedInUserId, IStudentMedication medication);

        IDataReader MedicalVisitList(int loggedInUserId, int studentId);
        IDataReader MedicalVisitListToday(int loggedInUserId);
        /// <summary>
        /// The out parameter returns a school year label alongside the reader; the language
        /// requires the implementation to assign it before returning normally.
        /// </summary>
        IDataReader MedicalVisitListFrequent(int loggedInUserId, out string schoolYearLabel);
        /// <summary>
        /// Takes both an id and an IMedicalVisit object and also returns a reader, so results can
        /// come back through either.
        /// </summary>
        IDataReader MedicalVisitGet(int loggedInUserId, int id, IMedicalVisit visit);
        int MedicalVisitAdd(int loggedInUserId, IMedicalVisit visit);
        int MedicalVisitNoteAdd(int loggedInUserId, IMedicalVisitNote visitNote);

        void StudentMedicalSummaryPrep(int loggedInUserId, int studentId, IStudentMedicalSummary summary);
        int StudentMedicalSummarySave(int loggedInUserId, IStudentMedicalSummary summary);

        IDataReader MedicalProfileUpdateList(int loggedInUserId);
        /// <summary>
        /// startDate and endDate are not nullable, so the audit range must always be given in full.
        /// </summary>
        IDataReader MedicalProfileAuditList(int loggedInUserId, int studentId, DateTime startDate, DateTime endDate);

        IDataReader StudentMedicalImmunizationRequirementList(int loggedInUserId, int studentId);
        void StudentMedicalImmunizationRequirementSave(int loggedInUserId, IStudentMedicalImmunizationRequirement requirement);
        /// <summary>
        /// The tracking Get returns a bool and the Toggle call takes the bool to set, so a caller
        /// can read the setting and write it back.
        /// </summary>
        bool StudentMedicalImmunizationRequirementTrackingGet(int loggedInUserId);
        void StudentMedicalImmunizationRequirementTrackingToggle(int loggedInUserId,
            bool enable);

        /// <summary>
        /// Staging takes the import items as XML and returns an int; the later import calls each
        /// take a medicalImportId and work on one import at a time.
        /// </summary>
        int MedicalImportStageData(int loggedInUserId,
            string importItemXml,
            bool createTableEntries);
        IDataReader MedicalImportGetData(int loggedInUserId, int medicalImportId, IMedicalImport import);
        /// <summary>
        /// Exception ids are passed as a List&lt;int&gt; rather than as XML like the staged items.
        /// </summary>
        void MedicalImportSaveExceptions(int loggedInUserId,
            int medicalImportId,
            List<int> exceptionIds);
        IDataReader MedicalImportGetExceptions(int loggedInUserId,
            int medicalImportId,
            MedicalImportType importTypeCode);

        IDataReader StudentMedicalClearanceRequirementList(int loggedInUserId, int studentId);
        void StudentMedicalClearanceRequirementSave(int loggedInUserId, IStudentMedicalClearanceRequirement requirement);

        IDataReader StudentMedicalContactCardGet(int loggedInUserId, int sectionId, IStudentMedicalContactCard allergy);
        IDataReader StudentMedicalContactCardParentGet(int loggedInUserId, int studentId);

        /// <summary>
        /// Medication locations follow the same Save and Delete shape as the lookup entries above,
        /// each returning an int.
        /// </summary>
        int MedicationLocationSave(int loggedInUserId, IMedicationLocation location);
        int MedicationLocationDelete(int loggedInUserId, IMedicationLocation location);

        IDataReader StudentMedicalNoteList(int studentId);

        void StudentMedicalNotePrep(int noteId, nBusObjInterfaces.nMedical.IStudentMedicalNote note);

        IDataReader StudentMedicalHistoryList(int studentId);

        void StudentMedicalHistoryPrep(int historyId, nBusObjInterfaces.nMedical.IStudentMedicalHistory history);

        IDataReader StudentMedicalAllergyList(int studentId);

        void StudentMedicalAllergyPrep(int id, nBusObjInterfaces.nMedical.IStudentMedicalAllergy allergy);

        IDataReader StudentMedicalConditionList(int studentId);

        void StudentMedicalConditionPrep(int id, nBusObjInterfaces.nMedical.IStudentMedicalCondition condition);

        IDataReader StudentMedicationList(int studentId);

        void StudentMedicationPrep(int id, nBusObjInterfaces.nMedical.IStudentMedication medication);

        IDataReader MedicalVisitList(int studentId);

        IDataReader MedicalVisitGet(int id, nBusObjInterfaces.nMedical.IMedicalVisit visit);
    }
}
