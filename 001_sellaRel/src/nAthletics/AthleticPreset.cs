/*
 * Lists athletics presets by passing the signed-in user id and a preset id to the school's
 * athletics provider and mapping each returned row into an AthleticPreset.
 */
namespace sellaRel.nAthletics
{
    using System.Collections.Generic;
    using System.Data;
    using nBlExceptions;
    using quateBex;
    using quateBex.nBusObjInterfaces.nAthletics;
    using quateBex.nDalInterfaces;
    using nTools;
    using System.Runtime.Serialization;


    [System.Runtime.Serialization.DataContractAttribute()]
    public class AthleticPreset : sellaRel.BaseObj
    {
        [DataMember]
        [DALColumn("inc_practice")]
        public int incPractice { get; set; }



        public static List<AthleticPreset> AthleticPresetsGet(int schoolId, int loggedInUserId, int presetId)
        {
            IDataReader drEvents = ((IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId)).AthleticPresetsGet(loggedInUserId, presetId);

            // cCBO.FillList maps every row through the DALColumn attributes; the cList it builds
            // is returned as a List.
            cList<AthleticPreset> ret = cCBO.FillList<AthleticPreset>(drEvents);

            return ret;
        }

    }
}
