/*
 * Saves a course offering status change through the groups data provider and maps the result to a
 * parent section id.
 */
using System.Linq;
using quateBex;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using clEnum.cEnum;

namespace sellaRel.nAcademics
{
    [DataContract]
    public class Offer
    {

        public class ParentSection
        {
            [DALColumn("parent_section_id")]
            public int? ParentSectionId { get; set; }
        }

        public static ParentSection UpdateCourseOfferingStatus(int schoolId, int offeringId, int durationId, UpdateOfferStatusAction actionInd, int lastModifyUserId)
        {
            // Only the first returned row is kept. The result is null when the provider returns no
            // rows.
            return cCBO.FillList<ParentSection>(((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).OfferSave(durationId, offeringId, actionInd, lastModifyUserId)).FirstOrDefault();
        }
    }
}
