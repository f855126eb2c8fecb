using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nIntermediateLM
{
    public interface IField : IBaseObj
    {
        /// <summary>
        /// Get or Sets Field Id
        /// </summary>
        int? Id { get; set; }

        /// <summary>
        /// Get or Sets Block Id
        /// </summary>
        int BlockId { get; set; }

        /// <summary>
        /// Get or Sets Dictionary Id
        /// </summary>
        int DictionaryId { get; set; }

        /// <summary>
        /// Get or Sets Operator
        /// </summary>
        string Operator { get; set; }

        /// <summary>
        /// Get or Sets field value
        /// </summary>
        string Value { get; set; }
    }
}
