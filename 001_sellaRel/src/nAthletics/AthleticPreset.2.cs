/*
 * Lists practice presets by passing the user id and preset id to the provider and mapping each row
 * through cCBO.FillList. Unlike the opponent loaders, this logs no action.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using sellaRel.nAthletics;
using quateBex;

namespace sellaRel.nAthletics
{
    public class AthleticPreset : BaseObj
    {

        [DataMember]
        [DALColumn("inc_practice")]
        public int incPractice { get; set; }

        public static List<AthleticPreset> AthleticPresetsGet(int schoolId, int loggedInUserId, int presetId)
        {
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).AthleticPresetsGet(loggedInUserId, presetId);
            cList<AthleticPreset> list = cCBO.FillList<AthleticPreset>(dr);
            return list;
        }

    }
}
