/*
 * Contract for a checklist, made up of an id and a name.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface ICheckList : IBaseObj
    {

        int CheckListId { get; set; }
        string Name { get; set; }
      
    }

}
