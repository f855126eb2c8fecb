/*
 * Holds a city, state and country as three plain strings.
 */
namespace sellaRel.nPayment
{
    public class ZiptasticData
    {
        public string city { get; set; }

        public string state { get; set; }

        public string country { get; set; }
    }
}
