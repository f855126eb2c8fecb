
namespace quateBex.nBusObjInterfaces.nInterests
{
    public interface IInterestCategory : IBaseObj
    {
        /// <summary>
        /// Gets or Sets Category Id
        /// </summary>
        int? CategoryId { get; set; }

        /// <summary>
        /// Gets or Sets Category Name
        /// </summary>
        string CategoryName { get; set; }

        /// <summary>
        /// Gets or Sets Sort Order
        /// </summary>
        int? SortOrder { get; set; }

        /// <summary>
        /// Gets or Sets Inactive
        /// </summary>
        bool Inactive { get; set; }
    }
}
