/*
 * Contract for one medication assigned to a student: where it is kept, dosage text, per-day count
 * and frequency code, a flag for each weekday, a start and optional end date, encrypted notes,
 * linked allergy and condition ids, and security as read-only XML.
 */
using System;
using System.Collections.Generic;
using clEnum;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IStudentMedication : quateBex.nBusObjInterfaces.IBaseObj 
    {
        Nullable<int> Id { get; set; }
        int StudentId { get; set; }
        int MedicationId { get; set; }
        int MedicationLocationId { get; set; }
        string Dosage { get; set; }
        Nullable<int> DosageFrequencyPerDay { get; set; }
        cEnum.StudentMedicationDosageFrequencies DosageFrequencyCode { get; set; }
        bool DosageMonday { get; set; }
        bool DosageTuesday { get; set; }
		bool DosageWednesday { get; set; }
		bool DosageThursday { get; set; }
		bool DosageFriday { get; set; }
		bool DosageSaturday { get; set; }
		bool DosageSunday { get; set; }
        DateTime Start { get; set; }
        Nullable<DateTime> End { get; set; }
        string NotesEncrypted { get; set; }
        List<int> Allergies { get; set; }
        List<int> Conditions { get; set; }
        string SecurityListXml { get; }
    }


}
