/*
 * Loads and saves a school's opt-out page settings. These settings control whether an
 * unsubscribe-all option shows, its wording and the wording for unsubscribing from selected
 * groups. OptOutSettingsGet turns the provider's row into one object, and OptOutSettingsUpdate
 * sends this object back together with the acting user.
 */
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;
using System.Data;


namespace sellaRel.nPushpage
{
  [DataContract]
  public class cOptOutSettings : BaseObj, quateBex.nBusObjInterfaces.nPushpage.IOptOutSetting
  {
    private bool _ShowUnsubscribeAll;
    [DataMember, DALColumn("pu_show_unsubscribe_all")]
    public bool ShowUnsubscribeAll
    {
      get { return _ShowUnsubscribeAll; }
      set { _ShowUnsubscribeAll = value; }
    }
    private string _UnsubscribeAllText;
    [DataMember, DALColumn("pu_unsubscribe_all_text")]
    public string UnsubscribeAllText
    {
      get { return _UnsubscribeAllText; }
      set { _UnsubscribeAllText = value; }
    }
    private string _UnsubscribeSelected;
    [DataMember, DALColumn("pu_unsubscribe_selected")]
    public string UnsubscribeSelected
    {
      get { return _UnsubscribeSelected; }
      set { _UnsubscribeSelected = value; }
    }



    /// <summary>
    /// Builds a single settings object from the reader the school's Pushpage provider returns.
    /// </summary>
    public static cOptOutSettings OptOutSettingsGet(int schoolId, int loggedInUserId)
    {
      var dr = ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolId)).OptOutSettingsGet();
      return cCBO.FillType<cOptOutSettings>(dr);
    }
    /// <summary>
    /// The whole object goes to the provider, so all three settings are saved together.
    /// </summary>
    public void OptOutSettingsUpdate(int schoolID, int loggedInuserID)
    {
      ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).OptOutSettingsUpdate(loggedInuserID, this);
    }

      // Members that only cOptOutSettings.2.cs had (that copy stays out of the build).
        public cOptOutSettings()
        {

        }
  }
}
