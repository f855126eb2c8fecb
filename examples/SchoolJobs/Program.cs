/*
 * Does the host's part for the business objects (App.config: the school database, here the SQL
 * Server stand-in) and runs two jobs with the text given on the command line: a medical allergy
 * and an emergency bulletin are each created, read back in their list, deleted, and listed again.
 * Usage: SchoolJobs.exe <allergy description> <bulletin title>
 */
using System;
using System.Linq;
using sellaRel.nEmergencyBulletin;
using sellaRel.nMedical;

namespace SchoolJobs
{
    internal static class Program
    {
        private const int SchoolId = 12;
        private const int UserId = 7001;

        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: SchoolJobs.exe <allergy description> <bulletin title>");
                return 2;
            }

            var allergy = new MedicalAllergy { school_id = SchoolId, Active = true, Description = args[0] };
            allergy.NotLoadedFromDb();
            Console.WriteLine("allergy created: id " + allergy.Create(UserId));
            foreach (var a in MedicalAllergy.MedicalAllergyList(SchoolId))
                Console.WriteLine("  listed: " + a.Id + " " + a.Description);
            allergy.Delete(UserId);
            Console.WriteLine("after delete: " + MedicalAllergy.MedicalAllergyList(SchoolId).Count + " allergies");

            var bulletin = new EmergencyBulletin
            {
                school_id = SchoolId, Title = args[1], Message = args[1],
                BeginDateTime = DateTime.Today, EndDateTime = DateTime.Today.AddDays(1)
            };
            bulletin.NotLoadedFromDb();
            bulletin.Create(UserId);
            var listed = EmergencyBulletin.EmergencyBulletinGet(SchoolId, UserId);
            foreach (var b in listed)
                Console.WriteLine("bulletin listed: " + b.BroadcastId + " " + b.Title);
            listed.Single(b => b.Title == args[1]).Delete(UserId);
            Console.WriteLine("after delete: " + EmergencyBulletin.EmergencyBulletinGet(SchoolId, UserId).Count + " bulletins");
            return 0;
        }
    }
}
