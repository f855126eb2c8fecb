/*
 * Contract for a section's bulletin board, with layout Ids, layout XML, a level, a pending flag,
 * and flags requesting that it change, publish, cancel or reset.
 */
namespace quateBex.nBusObjInterfaces.nGroups
{
  public interface IBulletinBoard : IBaseObj
  {
	int LayoutId { get; set; }
	int SectionId { get; set; }
	int AssociationId { get; set; }
	string LayoutXml { get; set; }
	bool PendingInd { get; set; }
	bool ChangeLayout { get; set; }
	bool PublishBulletinBoard { get; set; }
	bool CancelPending { get; set; }
	int BulletinBoardLayoutId { get; set; }
	int LevelNum { get; set; }
	bool ResetToDefault { get; set; }
  }
}
