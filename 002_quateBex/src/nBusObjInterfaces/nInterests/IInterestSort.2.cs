
namespace quateBex.nBusObjInterfaces.nInterests
{
    public interface IInterestSort : IBaseObj
    {
        /// <summary>
        /// Gets or Sets Category Id
        /// </summary>
        int? CategoryId { get; set; }
    }
}
