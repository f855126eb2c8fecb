/*
 * A currency a gateway can take, by its ISO 4217 code.
 */
using System;

namespace clSharedServices.nBBPS
{
    public class GatewayCurrency
    {
        public Guid ID { get; set; }
        public string ISO4217 { get; set; }
    }
}
