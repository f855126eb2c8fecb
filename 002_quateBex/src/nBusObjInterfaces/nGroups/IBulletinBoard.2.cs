/*
 * Declares a get/set contract, without IBaseObj, for a bulletin board layout tied to a section and
 * association, holding the layout as XML plus pending, change, publish and cancel flags.
 */
using System;

namespace quateBex.nBusObjInterfaces.nGroups
{
    public interface IBulletinBoard
    {
        int LayoutId { get; set; }
        
        int SectionId { get; set; }
        
        int AssociationId { get; set; }
        
        String LayoutXml { get; set; }
        
        bool PendingInd { get; set; }
        
        bool ChangeLayout { get; set; }
        
        bool PublishBulletinBoard { get; set; }
        
        bool CancelPending { get; set; }
    }

}
