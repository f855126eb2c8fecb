/*
 * Photo item with its delete flag redeclared here, mapped to the "delete" column.
 */
using quateBex;

using sellaRel.nMedia;

namespace sellaRel.nAdmissions
{
    public class AdmissionPhotoItem : sellaRel.nMedia.PhotoItem
    {
        [DALColumn("delete")]
        public bool DeleteInd { get; set; }
    }
}
