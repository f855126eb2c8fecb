/*
 * Serializable holder for an opponent's name, id, win-loss mark and score, with no behaviour of
 * its own.
 */
using System.Runtime.Serialization;

namespace sellaRel.nAthletics
{
    [DataContract(Namespace = "")]
    public class OpponentScore
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string WinLoss { get; set; }

        [DataMember]
        public string Score { get; set; }
    }
}
