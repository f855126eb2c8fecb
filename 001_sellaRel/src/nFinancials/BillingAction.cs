/*
 * Models a dated billing follow-up item with its assigned users, and routes all loading, saving
 * and deleting through the school's financials data provider. The static list and get methods read
 * rows for a given school. The create, update and delete overrides first call NotLoadedFromDb and
 * then hand the whole object to the provider, so school_id must already be set. Title and
 * Description are scrubbed as they are assigned, and UsersXml turns the assigned users into an XML
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nDalInterfaces;

namespace sellaRel.nFinancials {
  [DataContract]
  public class BillingAction : BaseObj, IBillingAction {

    private string _title;
    private string _description;

    [DALColumn("id")]
    [DataMember]
    public int? Id { get; set; }
    [DataMember]
    public clEnum.cEnum.BillingActionCategory BillingActionCategoryId { get; set; }
    [DALColumn("billing_action_category_description")]
    [DataMember]
    public string Category { get; set; }
    [DataMember]
    public int BillingActionTypeId { get; set; }
    [DALColumn("billing_action_type_description")]
    [DataMember]
    public string Type { get; set; }
    [DALColumn("date")]
    [DataMember]
    public DateTime Date { get; set; }
    [DALColumn("title")]
    [DataMember]
    public string Title {
      get {
        return _title;
      }
      set {
        // The stored value is the ScrubText result, so reading Title back can differ from what was
        // assigned; Description below works the same way.
        _title = nTools.StringUtility.ScrubText(value);
      }
    }
    [DALColumn("description")]
    [DataMember]
    public string Description {
      get {
        return _description;
      }
      set {
        _description = nTools.StringUtility.ScrubText(value);
      }
    }
    [DALColumn("completed")]
    [DataMember]
    public bool Completed { get; set; }
    [DALColumn("completed_date")]
    [DataMember]
    public DateTime? CompletedDate { get; set; }
    [DataMember]
    [DALColumn("overdue")]
    public bool Overdue { get; set; }
    [DataMember]
    public List<User> Users { get; set; }

    /// <summary>
    /// Only users with a positive Id are passed to ToXml, under the root name users with one id
    /// attribute each; a null Users list gives an empty string rather than an empty users element.
    /// </summary>
    public string UsersXml {
      get {
        return Users != null ? Users.Where(r => r.Id > 0).ToXml("users", (writer, item) => {
          writer.WriteAttributeString("id", item.Id.ToString());
        }) : "";
      }
    }

    public static List<BillingAction> BillingActionList(int schoolId, int userId, int loggedInUserId) {
      return ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingActionList(loggedInUserId, userId).FillList<BillingAction>();
    }

    /// <summary>
    /// The provider gets ret to fill with the action's own columns, and the rows it returns become
    /// the assigned users. If ret.Id is still null or not positive after the call, the comparison
    /// is false and null is returned instead of a partly filled object.
    /// </summary>
    public static BillingAction BillingActionGet(int schoolId, int actionId, int loggedInUserId) {
      BillingAction ret = new BillingAction() { school_id = schoolId };
      ret.Users = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingActionGet(loggedInUserId, actionId, ret).FillList<User>();
      return ret.Id > 0 ? ret : null;
    }

    protected override int CreateObject(int loggedInUserId) {
      NotLoadedFromDb();
      // school_id.Value throws if no school was set. The save call's result becomes the new Id,
      // which is also what this method returns.
      Id = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(school_id.Value)).BillingActionSave(loggedInUserId, this);
      return Id.Value;
    }

    /// <summary>
    /// Uses the same save call as CreateObject, but the returned value is ignored and 0 is
    /// returned.
    /// </summary>
    protected override int UpdateObject(int loggedInUserId) {
      NotLoadedFromDb();
      ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(school_id.Value)).BillingActionSave(loggedInUserId, this);
      return 0;
    }

    protected override int DeleteObject(int loggedInUserId) {
      NotLoadedFromDb();
      ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(school_id.Value)).BillingActionDelete(loggedInUserId, this);
      return 0;
    }
  }

  [DataContract]
  public class User {
    [DataMember]
    [DALColumn("id")]
    public int Id { get; set; }
    [DataMember]
    [DALColumn("firstname")]
    public string FirstName { get; set; }
    [DataMember]
    [DALColumn("lastname")]
    public string LastName { get; set; }
  }
}
