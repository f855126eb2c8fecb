/*
 * Shared helpers of the medical records. GenerateEncryptionSalt gives the 32-byte initialisation
 * vector that the Rijndael-256 encryption of a protected medical text uses: it is derived from the
 * school, the student and the field's label, so each field of each student is encrypted apart and
 * the same three values always give the same salt back for decryption.
 */
using System.Security.Cryptography;
using System.Text;

namespace sellaRel.nMedical
{
    public static class MedicalCommon
    {
        public static byte[] GenerateEncryptionSalt(int? schoolId, int? studentId, string fieldName)
        {
            string seed = string.Format("{0}|{1}|{2}", schoolId, studentId, fieldName);
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(seed));
            }
        }
    }
}
