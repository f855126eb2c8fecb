/*
 * Provides small helpers for building link text and stepping back one month, plus a saved list
 * view that holds a name, a type, filters and columns. FilterableViewList loads through the
 * school's filterable-view data provider, reading filters and then columns from two result sets,
 * and it saves or deletes itself through the same provider. FiltersXml and ColumnsXml flatten the
 * filter and column lists into XML attribute strings with invariant-culture formatting. Save turns
 * known unique-index failures from the database into business exceptions that carry message keys.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using sellaRel.nFilterableView.nFilter;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFilterableView;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nFilterableView
{
  public static class FilterableViewCommon
  {
    /// <summary>
    /// Splits on '|' and only then restores each escaped "&amp;#124;" to '|', so an escaped bar
    /// stays inside one item; numeric items are formatted with url and the rest with url2.
    /// </summary>
    public static string BuildLinks(string id_and_description, string url, string url2)
    {
      StringBuilder sb = new StringBuilder(100);

      if (!String.IsNullOrEmpty(id_and_description))
      {
        foreach (string idDesc in id_and_description.Split('|'))
        {
          string id_desc = idDesc.Replace("&#124;", "|");
          int userId = 0;
          var isNumeric = int.TryParse(id_desc, out userId);
          if (isNumeric)
          {
            // A comma goes only before a numeric item when text already exists; "5|7" gives
            // url(5), ", ", url(7), while non-numeric items are appended with no separator.
            if (sb.Length > 0)
              sb.Append(", ");
            sb.Append(String.Format(url, id_desc));
          }
          else
          {
            sb.Append(String.Format(url2, id_desc));
          }
        }
      }
      // Null or empty input returns an empty string.
      return sb.ToString();
    }

    /// <summary>
    /// Any January date gives 12; any other month gives the month minus one, so March gives 2.
    /// </summary>
    public static int GetLastMonth(DateTime myDate)
    {
      int last_month = myDate.Month;
      if (last_month == 1)
        last_month = 12;
      else
        last_month--;

      return last_month;
    }//end

    /// <summary>
    /// Pairs with GetLastMonth: the year drops by one only in January, so a January date maps to
    /// December of the previous year.
    /// </summary>
    public static int GetLastMonthYear(DateTime myDate)
    {
      int last_month = myDate.Month;
      int last_month_year = myDate.Year;
      if (last_month == 1)
        last_month_year--;

      return last_month_year;
    }//end

  }//end class

  [DataContract]
  public class FilterableViewList : BaseObj, IFilterableViewList
  {
    private string _name;

    #region Class Properties

    [DataMember]
    public int? Id { get; set; }

    [DALColumn("name")]
    [DataMember]
    public string Name
    {
      get
      {
        return _name;
      }

      set
      {
        // Every assigned name passes through ScrubText, so the getter returns the processed text
        // rather than the raw value.
        _name = StringUtility.ScrubText(value);
      }
    }

    [DALColumn("active")]
    [DataMember]
    public bool Active { get; set; }

    [DataMember]

    [DALColumn("list_type")]
    public cEnum.FilterableViewListType ListType { get; set; }

    /// <summary>
    /// Filters and Columns are public fields rather than properties, and FilterableViewListGet
    /// fills both.
    /// </summary>
    [DataMember]
    public List<Filter> Filters;

    public string FiltersXml
    {
      get
      {
        if (Filters != null)
        {
          // Each filter becomes one element under "filters"; Selected is written as 0 or 1, and
          // optional values appear only when non-null or non-empty, with dates in the format
          // ToSortableDateString gives.
          return Filters.ToXml("filters", (writer, item) =>
          {
            writer.WriteAttributeString("user_defined_id", item.UserDefinedId.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("selected", Convert.ToInt32(item.Selected).ToString(CultureInfo.InvariantCulture));

            if (item.SelectedOption != null)
              writer.WriteAttributeString("selected_option", item.SelectedOption.Value.ToString(CultureInfo.InvariantCulture));
            if (item.IntegerValue1 != null)
              writer.WriteAttributeString("integer_value1", item.IntegerValue1.Value.ToString(CultureInfo.InvariantCulture));
            if (item.IntegerValue2 != null)
              writer.WriteAttributeString("integer_value2", item.IntegerValue2.Value.ToString(CultureInfo.InvariantCulture));
            if (item.DateValue1 != null)
              writer.WriteAttributeString("date_value1", item.DateValue1.Value.ToSortableDateString());
            if (item.DateValue2 != null)
              writer.WriteAttributeString("date_value2", item.DateValue2.Value.ToSortableDateString());
            if (!String.IsNullOrEmpty(item.TextValue1))
              writer.WriteAttributeString("text_value1", item.TextValue1);
            if (!String.IsNullOrEmpty(item.TextValue2))
              writer.WriteAttributeString("text_value2", item.TextValue2);
            if (!String.IsNullOrEmpty(item.SelectedValuesList))
              writer.WriteAttributeString("selected_values_list", item.SelectedValuesList);
          });
        }
        // A null Filters list yields an empty string, not an empty filters element.
        return "";
      }
    }

    [DataMember]
    public List<ViewColumn> Columns;

    public string ColumnsXml
    {
      get
      {
        if (Columns != null)
        {
          // Property name, column order, width and the 0/1 selected flag are always written;
          // sort_order is left out when SortOrder is null.
          return Columns.ToXml("columns", (writer, item) =>
          {
            writer.WriteAttributeString("property_name", item.PropertyName);
            writer.WriteAttributeString("selected", Convert.ToInt32(item.Selected).ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("column_order", item.ColumnOrder.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("width", item.Width.ToString(CultureInfo.InvariantCulture));
            if (item.SortOrder != null)
              writer.WriteAttributeString("sort_order", item.SortOrder.Value.ToString(CultureInfo.InvariantCulture));
          });
        }
        return "";
      }
    }

    [DataMember]
    [DALColumn("modified_user")]
    public string ModifiedUser { get; set; }

    #endregion

    #region Constructors

    #endregion

    #region Class Methods

    public static List<FilterableViewList> FilterableViewListList(int schoolId, int loggedInUserId, int listType)
    {
      return cCBO.FillList<FilterableViewList>(((IDbDataProviderForFilterableViews)DbProviderFactory.GetDbProvider(schoolId)).FilterableViewListList(loggedInUserId, listType));
    }

    public static FilterableViewList FilterableViewListGet(int schoolId, int id, int loggedInUserId)
    {
      // school_id is set before the call and stays on the returned object, which Save and
      // DeleteObject later read through school_id.Value.
      var obj = new FilterableViewList { school_id = schoolId };
      using (IDataReader reader = ((IDbDataProviderForFilterableViews)DbProviderFactory.GetDbProvider(schoolId)).FilterableViewListGet(loggedInUserId, id, obj))
      {
        // Filters come from the reader's first result set and columns from its second, so
        // NextResult must run between the two fills.
        obj.Filters = cCBO.FillList<Filter>(reader, false);

        reader.NextResult();

        obj.Columns = cCBO.FillList<ViewColumn>(reader, false);
      }

      // Id is not read from the reader here; unless the provider call sets it on obj, it stays
      // null, null > 0 is false, and null is returned, as it is for an Id of zero or less.
      if (obj.Id > 0)
        return obj;

      return null;
    }

    #endregion

    protected override int CreateObject(int loggedInUserId)
    {
      NotLoadedFromDb();

      // The id returned by the provider's save becomes this object's Id.
      Id = Save(loggedInUserId);

      return Id.Value;
    }//end

    protected override int UpdateObject(int loggedInUserId)
    {
      NotLoadedFromDb();

      // The save result is discarded and the update always reports 0.
      Save(loggedInUserId);

      return 0;
    }//end

    private int Save(int loggedInUserId)
    {
      int result;
      try
      {
        // Needs school_id to be set; a null school_id makes .Value throw
        // InvalidOperationException.
        result = ((IDbDataProviderForFilterableViews)DbProviderFactory.GetDbProvider(school_id.Value)).FilterableViewListSave(loggedInUserId, this);
      }
      catch (Exception ex)
      {
          // Database errors are matched by the name of the violated unique index in the message
          // text, ignoring case, and each match becomes a data-validation exception with a message
          // key.
          if (ex.Message.IndexOf("UX_filterable_view_list_name_list_type", StringComparison.OrdinalIgnoreCase) > -1)
              throw new sellaRel.nBlExceptions.cBLException("ERR_FILTERABLE_VIEW_LIST_NAME_UNIQUE", sellaRel.nBlExceptions.ExceptionCode.DataValidationException);
          if (ex.Message.IndexOf("UX_filterable_view_filter_list_id_user_defined_id", StringComparison.OrdinalIgnoreCase) > -1)
              throw new sellaRel.nBlExceptions.cBLException("ERR_FILTERABLE_VIEW_LIST_FILTER_USER_DEFINED_ID_UNIQUE", sellaRel.nBlExceptions.ExceptionCode.DataValidationException);
          if (ex.Message.IndexOf("UX_filterable_view_column_list_id_property_name", StringComparison.OrdinalIgnoreCase) > -1)
              throw new sellaRel.nBlExceptions.cBLException("ERR_FILTERABLE_VIEW_LIST_FILTER_PROPERTY_NAME_UNIQUE", sellaRel.nBlExceptions.ExceptionCode.DataValidationException);

          // Any other failure is rethrown with its original stack trace.
          throw;
      }
      return result;
    }//end

    protected override int DeleteObject(int loggedInUserId)
    {
      NotLoadedFromDb();
      ((IDbDataProviderForFilterableViews)DbProviderFactory.GetDbProvider(school_id.Value)).FilterableViewListDelete(loggedInUserId, this);
      // A delete always reports 0.
      return 0;
    }//end

  }//end class
}//end namespace
