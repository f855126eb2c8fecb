
namespace quateBex.nBusObjInterfaces.nInterests
{
    public interface IInterest : IBaseObj
    {
        /// <summary>
        /// Get or Sets Interest Id
        /// </summary>
        int? InterestId { get; set; }

        /// <summary>
        /// Get or Sets Category Id
        /// </summary>
        int CategoryId { get; set; }

        /// <summary>
        /// Get or Sets interest name
        /// </summary>
        string InterestName { get; set; }

        /// <summary>
        /// Get or Sets sort order
        /// </summary>
        int? SortOrder { get; set; }

        /// <summary>
        /// Get or Sets Inactive
        /// </summary>
        bool Inactive { get; set; }

        /// <summary>
        /// Get or Sets AdmInd
        /// </summary>
        bool AdmInd { get; set; }

    }
}
