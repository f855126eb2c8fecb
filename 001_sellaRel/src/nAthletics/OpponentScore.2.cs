/*
 * Holds one opponent's name, section id, win/loss text and score as a serializable data contract
 * with no logic.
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
        public int Id { get; set; } // section id

        [DataMember]
        public string WinLoss { get; set; }
        [DataMember]
        public string Score { get; set; }
    }
}
