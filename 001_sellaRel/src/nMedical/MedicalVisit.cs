/*
 * A student's visit to the school clinic. The visit lists decrypt its protected texts (notes,
 * assessment, intervention) with this key, like the other medical records that keep a key of their
 * own.
 */
using System.Text;

namespace sellaRel.nMedical
{
    public class MedicalVisit
    {
        internal static readonly byte[] KEY = Encoding.ASCII.GetBytes("VISIT_KEY_PLACEHOLDER_0000000000");
    }
}
