/*
 * One value of a custom lookup table. UserDefinedTableValueList reads a table's value rows from
 * the school's custom fields provider. UserDefinedTable.BuildValueXml later writes these objects
 * out as XML attributes when a table is saved or cleaned up. ValueName and ValueAbbreviation are
 * scrubbed on set.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nCustomFields;
using clEnum;
using NLog;
using quateBex;
using sellaRel.nTools;

namespace sellaRel.nCustomFields
{
  [DataContract]
  public class UserDefinedTableValue : BaseObj,IUserDefinedTableValue
  {      
    [DataMember,DALColumn("udf_table_id")]
    public int TableId { get; set; }
    [DataMember,DALColumn("udf_table_value_id")]
    public int TableValueId { get; set; }
    private string _valueName;
    [DataMember, DALColumn("value_name")]
    public string ValueName
    {
      get
      {
        return _valueName;
      }

      set
      {
        _valueName = StringUtility.ScrubText(value);
      }
    }
    private string _valueAbbreviation;
    [DataMember, DALColumn("value_abbreviation")]
    public string ValueAbbreviation
    {
      get
      {
        return _valueAbbreviation;
      }

      set
      {
        _valueAbbreviation = StringUtility.ScrubText(value);
      }
    }
    [DataMember,DALColumn("in_use")]
    public bool InUse { get; set; }
    /// <summary>
    /// Read from the status column; BuildValueXml writes it back as status 1 or 0.
    /// </summary>
    [DataMember,DALColumn("status")]
    public bool Active { get; set; }
    [DataMember,DALColumn("sort_order")]
    public int Sort { get; set; }
    /// <summary>
    /// Nullable; when null, BuildValueXml leaves out the base_table_value_id attribute entirely.
    /// </summary>
    [DataMember,DALColumn("base_udf_table_value_id")]
    public int? BaseTableValueId { get; set; }
    [DataMember,DALColumn("base_value_ind")]
    public bool BaseValue { get; set; }

    public static List<UserDefinedTableValue> UserDefinedTableValueList(int schoolId, int loggedInUserId, int tableId)
    {
        IDbDataProviderForCustomFields db = DbProviderFactory.GetDbProvider(schoolId);
        return cCBO.FillList<UserDefinedTableValue>(db.UserDefinedTableValueList(tableId));
    }
  }
}
