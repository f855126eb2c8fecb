
namespace quateBex.nBusObjInterfaces.nIntermediateLM
{
    public interface IBlock : IBaseObj
    {
        /// <summary>
        /// Get or Set criteria Category Id
        /// </summary>
        int CategoryId { get; set; }

        /// <summary>
        /// Get or Sets criteria category Name
        /// </summary>
        string CategoryName { get; set; }

        /// <summary>
        /// Get or Sets criteria Id
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Get or Sets criteria name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Get or Sets criteria block type Id
        /// </summary>
        int BlockTypeId { get; set; }

        /// <summary>
        /// Get or Sets Criteria Field Name
        /// </summary>
        string SPName { get; set; }

        /// <summary>
        /// Get or Sets Selected
        /// </summary>
        bool Selected { get; set; }

    }
}
