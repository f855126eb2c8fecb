/*
 * Encrypts and decrypts a student's medical attachment files: AES with the attachments' key and an
 * initialisation vector taken from the student's salt (MedicalCommon.GenerateEncryptionSalt), so
 * a file can only be read back for the school and student it was written for. Each call reads its
 * input to the end and returns a new stream at position 0, which stays usable after the input is
 * closed.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using quateBex.nBusObjInterfaces.nTools;

namespace sellaRel.nMedical
{
    public class MedicalAttachmentFileEncryptor : IStreamEncryptor
    {
        internal static readonly byte[] KEY = Encoding.ASCII.GetBytes("ATTACH_KEY_PLACEHOLDER_000000000");

        private readonly byte[] _iv;

        public MedicalAttachmentFileEncryptor(int schoolId, int studentId)
        {
            _iv = new byte[16];
            Array.Copy(MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "MedicalAttachment.File"), _iv, _iv.Length);
        }

        public Stream EncryptStream(Stream stream)
        {
            using (Aes aes = Aes.Create())
            {
                return Transform(stream, aes.CreateEncryptor(KEY, _iv));
            }
        }

        public Stream DecryptStream(Stream stream)
        {
            using (Aes aes = Aes.Create())
            {
                return Transform(stream, aes.CreateDecryptor(KEY, _iv));
            }
        }

        private static Stream Transform(Stream input, ICryptoTransform transform)
        {
            var output = new MemoryStream();
            using (transform)
            using (var crypto = new CryptoStream(output, transform, CryptoStreamMode.Write))
            {
                input.CopyTo(crypto);
            }
            // ToArray still works on the MemoryStream that closing the crypto stream closed.
            return new MemoryStream(output.ToArray());
        }
    }
}
