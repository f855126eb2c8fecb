/*
 * Contract for a profile setting type entry. It holds a description, sort order, an active flag, a
 * nullable lock flag and a setting type id.
 */
namespace quateBex.nBusObjInterfaces.nAdmProfileSettings
{
    public interface IAdmProfileSettingType : IBaseObj
    {
        int? ProfileSettingTypeId { get; set; }
        string ShortDescription { get; set; }
        int? SortOrder { get; set; }
        bool ActiveInd { get; set; }
        bool? LockInd { get; set; }
        int SettingTypeId { get; set; }            
    }

}
