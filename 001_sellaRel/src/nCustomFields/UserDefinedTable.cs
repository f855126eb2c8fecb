/*
 * A custom lookup table with its values, saved, deleted and cleaned up through the school's custom
 * fields provider. Create and update both run Save, which calls NotLoadedFromDb, rebuilds
 * ValuesXml from Values and passes the whole object to the provider. CleanUpTable follows the same
 * steps but builds XML holding only the ids. BuildValueXml must run before any provider call that
 * reads ValuesXml, because ValuesXml is not refreshed when Values changes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using sellaRel.nTools;
using NLog;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nCustomFields;
using quateBex;
using clEnum;
using sellaRel.nBlExceptions;
using quateBex.nDalInterfaces;

namespace sellaRel.nCustomFields
{
  [DataContract]
  public class UserDefinedTable : BaseObj, IUserDefinedTable
  {
    [DataMember, DALColumn("udf_table_id")]
    public int TableId { get; set; }
    [DataMember, DALColumn("table_name")]
    public string TableName { get; set; }
    [DataMember, DALColumn("use_abbreviation")]
    public bool UseAbbreviations { get; set; }
    [DataMember, DALColumn("in_use")]
    public bool InUse { get; set; }
    [DataMember, DALColumn("base_table_ind")]
    public bool BaseTable { get; set; }
    [DataMember, DALColumn("require_abbreviation")]
    public bool RequireAbbreviation { get; set; }
    [DataMember, DALColumn("last_modify_user")]
    public string ModifyUser { get; set; }

    /// <summary>
    /// Values and ValuesXml have no DataMember, so they are not part of the serialised contract;
    /// ValuesXml is derived from Values by BuildValueXml.
    /// </summary>
    public string ValuesXml { get; set; }

    public List<UserDefinedTableValue> Values { get; set; }



    public static List<UserDefinedTable> UserDefinedTableList(int schoolId, int loggedInUserId)
    {
        IDbDataProviderForCustomFields db = DbProviderFactory.GetDbProvider(schoolId);
        return cCBO.FillList<UserDefinedTable>(db.UserDefinedTableList());
    }

    protected override int CreateObject(int loggedInUserId)
    {
      return this.Save(loggedInUserId);
    }

    protected override int UpdateObject(int loggedInUserId)
    {
      return this.Save(loggedInUserId);
    }

    private int Save(int loggedInUserId)
    {
      int result;
      try
      {
        this.NotLoadedFromDb();
        this.BuildValueXml();

        // school_id comes from BaseObj and must be set; .Value on a null school_id throws
        // InvalidOperationException before the provider is reached.
        IDbDataProviderForCustomFields db = DbProviderFactory.GetDbProvider(school_id.Value);
        result = db.UserDefinedTableSave(this);
      }
      catch (Exception e)
      {
        // The named unique index is tested first, so a table name clash gets its own code. Any
        // other message containing duplicate key value is reported as a repeated value within the
        // table. Both tests ignore case, and any other exception is rethrown unchanged.
        if (e.Message.IndexOf("UIX_v_user_defined_field_tables", StringComparison.OrdinalIgnoreCase) > -1)
        {
          throw new cBLException("ERR_TABLE_NAME_UNIQUE", ExceptionCode.CheckDbOnErrorCode);
        }
        else if (e.Message.IndexOf("duplicate key value", StringComparison.OrdinalIgnoreCase) > -1)
        {
          throw new cBLException("ERR_TABLE_VALUE_UNIQUE", ExceptionCode.CheckDbOnErrorCode);
        }
        else
          throw;
      }

      return result;
    }


    /// <summary>
    /// Always returns 0; the provider receives the whole object.
    /// </summary>
    protected override int DeleteObject(int loggedInUserId)
    {
      this.NotLoadedFromDb();
        
      IDbDataProviderForCustomFields db = DbProviderFactory.GetDbProvider(school_id.Value);
      db.UserDefinedTableDelete(this);

      return 0;
    }

    /// <summary>
    /// Builds XML holding only the ids, so the provider gets each value's table_value_id together
    /// with replaceWithValue; returns 0.
    /// </summary>
    public int CleanUpTable(int loggedInUserId, int replaceWithValue)
    {
      this.NotLoadedFromDb();
      this.BuildValueXml(true);

      IDbDataProviderForCustomFields db = DbProviderFactory.GetDbProvider(school_id.Value);
      db.UserDefinedTableCleanup(this, replaceWithValue);

      return 0;
    }

    public void BuildValueXml(bool isCleanup = false)
    {
      if (Values != null)
      {
        // Each value becomes one value element under a values root. The full form writes the name,
        // the abbreviation, status as 1 or 0, the sort order and, when present, the base value id.
        // The cleanup form writes only table_value_id. A null Values list gives an empty string
        // rather than an empty values element.
        this.ValuesXml = Values.ToXml("values", "value", (XmlWriter writer, sellaRel.nCustomFields.UserDefinedTableValue item) =>
        {
          writer.WriteAttributeString("table_value_id", item.TableValueId.ToString());

          if (!isCleanup)
          {
            writer.WriteAttributeString("value_name", item.ValueName);
            writer.WriteAttributeString("value_abbreviation", item.ValueAbbreviation);
            writer.WriteAttributeString("status", item.Active ? "1" : "0");
            writer.WriteAttributeString("sort_order", item.Sort.ToString());

            if (item.BaseTableValueId != null)
            {
              writer.WriteAttributeString("base_table_value_id", item.BaseTableValueId.ToString());
            }
          }
        });
      }
      else
        this.ValuesXml = "";
    }

  }
}
