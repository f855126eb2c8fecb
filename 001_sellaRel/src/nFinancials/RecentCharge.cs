/*
 * Lists and searches charges. RecentChargesList hands the work to a RecentChargeDefinition view.
 * DeleteGroupChargeSearch first turns a date search choice into a concrete from/to range with
 * GetSearchDateRange, then queries the school's financial provider by billing item header,
 * modifier and dates. BillingItemType is read from the database but has no DataMember, so it is
 * left out when the object is serialised through its data contract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using sellaRel.nTools;
using sellaRel.nFilterableView;
using sellaRel.nFilterableView.nRecentCharges;

namespace sellaRel.nFinancials
{
  [DataContract]
  public class RecentCharge
  {
    [DataMember, DALColumn("id")]
    public int Id { get; set; }
    [DataMember, DALColumn("user_id")]
    public int UserId { get; set; }
    private string _user_name;
    [DataMember, DALColumn("user_name")]
    public string UserName
    {
      get
      {
        return _user_name;
      }

      set
      {
        _user_name = StringUtility.ScrubText(value);
      }
    }
    private string _user_name_sort;
    [DataMember, DALColumn("user_name_sort")]
    public string UserNameSort
    {
      get
      {
        return _user_name_sort;
      }

      set
      {
        _user_name_sort = StringUtility.ScrubText(value);
      }
    }
    [DataMember, DALColumn("date")]
    public DateTime Date { get; set; }
    [DataMember, DALColumn("amount")]
    public decimal Amount { get; set; }
    [DALColumn("billing_item_type_code")]
    public cEnum.BillingItemType BillingItemType { get; set; }
    private string _fee;
    [DataMember, DALColumn("fee")]
    public string Fee
    {
      get
      {
        return _fee;
      }

      set
      {
        _fee = StringUtility.ScrubText(value);
      }
    }
    private string _responsibility;
    [DataMember, DALColumn("responsibility")]
    public string Responsibility
    {
      get
      {
        return _responsibility;
      }

      set
      {
        _responsibility = StringUtility.ScrubText(value);
      }
    }
    private string _responsibility_sort;
    [DataMember, DALColumn("responsibility_sort")]
    public string ResponsibilitySort
    {
      get
      {
        return _responsibility_sort;
      }

      set
      {
        _responsibility_sort = StringUtility.ScrubText(value);
      }
    }
    [DataMember, DALColumn("status_code")]
    public cEnum.ChargeStatus Status { get; set; }
    [DataMember, DALColumn("post_status_code")]
    public cEnum.TransactionPostStatus PostStatus { get; set; }
    [DataMember, DALColumn("post_date")]
    public DateTime PostDate { get; set; }
    [DataMember, DALColumn("due_date")]
    public DateTime DueDate { get; set; }
    [DataMember, DALColumn("amount_remaining")]
    public decimal AmountRemaining { get; set; }
    [DataMember, DALColumn("insert_date")]
    public DateTime InsertDate { get; set; }
    private string _grade_description;
    [DataMember, DALColumn("grade_description")]
    public string GradeDescription
    {
      get
      {
        return _grade_description;
      }

      set
      {
        _grade_description = StringUtility.ScrubText(value);
      }
    }
    [DataMember, DALColumn("grade_level_sort")]
    public int GradeLevelSort { get; set; }
    [DataMember, DALColumn("grade_id")]
    public int GradeId { get; set; }
    private string _last_modify_user;
    [DataMember, DALColumn("last_modify_user")]
    public string LastModifiedUser
    {
      get
      {
        return _last_modify_user;
      }

      set
      {
        _last_modify_user = StringUtility.ScrubText(value);
      }
    }
    private string _last_modify_user_sort;
    [DataMember, DALColumn("last_modify_user_sort")]
    public string LastModifiedUserSort
    {
      get
      {
        return _last_modify_user_sort;
      }

      set
      {
        _last_modify_user_sort = StringUtility.ScrubText(value);
      }
    }
    private string _applications;
    [DataMember, DALColumn("applications")]
    public string Applications
    {
      get
      {
        return _applications;
      }

      set
      {
        _applications = StringUtility.ScrubText(value);
      }
    }

    /// <summary>
    /// Only forwards to the view definition, which builds the ViewResult for RecentCharge rows.
    /// </summary>
    public static ViewResult RecentChargesList(int schoolId, int loggedInUserId, RecentChargeDefinition viewDefinition)
    {
      return viewDefinition.GetListResult<RecentCharge>(schoolId, loggedInUserId);
    }

    /// <summary>
    /// All is 0 and the rest count up from 1, TODAY 1 through RANGE 5. These numbers are sent to
    /// the provider, so reordering the members changes what the provider receives.
    /// </summary>
    public enum ChargeDateSearchTypes
    {
      All = 0,
      TODAY,
      YESTERDAY,
      THISWEEK,
      THISMONTH,
      RANGE
    };

    /// <summary>
    /// For TODAY, YESTERDAY, THISWEEK and THISMONTH the caller's fromDate and toDate are
    /// overwritten from today; All and RANGE keep them as given. The date type id is null for All
    /// and the enum number otherwise.
    /// </summary>
    public static List<RecentCharge> DeleteGroupChargeSearch(
      int schoolId,
      int? billingItemHeaderId, 
      int? modifiedBy, 
      ChargeDateSearchTypes dateType, 
      DateTime? fromDate, 
      DateTime? toDate)
    {
        GetSearchDateRange(dateType, ref fromDate, ref toDate, DateTime.Today);

        int? dateTypeId = null;
        if (dateType != ChargeDateSearchTypes.All)
            dateTypeId = (int)dateType;

        IDbDataProviderForFinancials db = DbProviderFactory.GetDbProvider(schoolId);
        return cCBO.FillList<RecentCharge>(db.DeleteGroupChargeSearch(billingItemHeaderId, modifiedBy, dateTypeId, fromDate, toDate));
    }

    /// <summary>
    /// Works from baseDate rather than the clock, so any day can be used; DeleteGroupChargeSearch
    /// passes DateTime.Today. All and RANGE have no case, so both ref arguments stay untouched,
    /// including when null.
    /// </summary>
    public static void GetSearchDateRange(ChargeDateSearchTypes dateType, ref DateTime? fromDate, ref DateTime? toDate, DateTime baseDate)
    {
      switch (dateType)
      {
        case ChargeDateSearchTypes.THISMONTH:
          {
            int year = baseDate.Year;
            int month = baseDate.Month;

            // Covers the whole month: a February base in a leap year gives the 1st to the 29th.
            // Any time of day in baseDate is dropped.
            fromDate = new DateTime(year, month, 1);
            toDate = new DateTime(year, month, DateTime.DaysInMonth(year, month));

            break;
          }
        case ChargeDateSearchTypes.THISWEEK:
          {
            // Steps back one day at a time to the Sunday on or before baseDate, at most six steps.
            // A Wednesday base gives the previous Sunday through the coming Saturday, and a Sunday
            // base gives itself through Saturday. The time of day in baseDate is kept.
            fromDate = baseDate;
            while (fromDate.Value.DayOfWeek != DayOfWeek.Sunday)
            {
              fromDate = fromDate.Value.AddDays(-1);
            }

            toDate = fromDate.Value.AddDays(6);

            break;
          }
        case ChargeDateSearchTypes.TODAY:
          {
            // Both ends are baseDate itself, so any time of day it carries appears in both.
            fromDate = baseDate;
            toDate = fromDate;

            break;
          }
        case ChargeDateSearchTypes.YESTERDAY:
          {
            // One day before baseDate, again with both ends equal.
            fromDate = baseDate.AddDays(-1);
            toDate = fromDate;

            break;
          }
      }
    }

  }
}
