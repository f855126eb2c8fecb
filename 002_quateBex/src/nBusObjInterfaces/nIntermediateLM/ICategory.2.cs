
namespace quateBex.nBusObjInterfaces.nIntermediateLM
{
    public interface ICategory : IBaseObj
    {
        /// <summary>
        /// Get or Sets criteria category Id
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Get or Sets criteria category Name
        /// </summary>
        string Name { get; set; }
    }
}
