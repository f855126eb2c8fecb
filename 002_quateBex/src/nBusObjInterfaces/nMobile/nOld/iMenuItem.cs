/*
 * An older mobile menu entry that shares the simple name iMenuItem with the nMobile interface, so
 * code that uses both must qualify one.
 */
namespace quateBex.nBusObjInterfaces.nMobile.nOld
{
    public interface iMenuItem : IBaseObj
    {
        int MenuId { get; set; }
        int MenuTypeId { get; set; }
        string MenuDescription { get; set; }
        /// <summary>
        /// Spelled Sortorder here and SortOrder in the newer interface.
        /// </summary>
        int Sortorder { get; set; }
        int ContentPk { get; set; }
        string TextDescription { get; set; }
        string DirOptions { get; set; }
    }
}
