/*
 * Contract for an online payment form setup, with an ACH flag, a settings Id, confirmation text,
 * read-only labels and the staff to notify.
 */
namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IOnlinePaymentForm : IBaseObj
  {
	int? Id { get; set; }
	bool Ach { get; set; }
	int SettingsId { get; set; }
	string Confirmation { get; set; }

	//should be in format: XXXX|XXXX,XXXX|XXXX
	string LabelsXml { get; }

	//should be in format userid,userid
	string StaffNotificationXml { get; }
  }
}
