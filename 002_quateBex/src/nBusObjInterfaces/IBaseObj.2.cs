using System;
using System.Collections.Generic;
namespace quateBex.nBusObjInterfaces
{
  public interface IBaseObj
  {
    Nullable<int> school_id { get; set; }
    string insert_by { get; set; }
    Nullable<DateTime> insert_date { get; set; }
    string modified_by { get; set; }
    Nullable<DateTime> modified_date { get; set; }
    Nullable<int> last_modify_user_id { get; set; }
    Nullable<int> master_user_id { get; set; }
    /// <summary>
    /// Used to clear the value on update
    /// </summary>
    List<string> FieldsToNull { get; set; }
    [DBNotExposed, WebApiNotExposed]
    Nullable<int> internal_id { get; set; }
    [DBNotExposed, WebApiNotExposed]
    string vendor_external_id { get; set; }

    void LoadReferencedProperties(int loggedInUserId, eReferences.eFlags references);

    int Create(int loggedInUserId);
    void Update(int loggedInUserId, string[] propertiesToUpdate);
    void MakeDirty();
    bool IsDirty();
    void ResetDirty();

    int Delete(int loggedInUserId);

    // For browse screens, prepares/encodes value to reduce risk of XSS
    string RepoBrowserDisplay();
    // will not encoded due to use by attributes string methods
    string RepoBrowserTooltip();
  }
}
