/*
 * Reads one online gift transaction and flattens its fund split onto the gift. GetGift asks the
 * school's forms commerce provider for a reader by transaction key and passes it to GiftBuilder,
 * which expects two result sets: gift rows first, then fund rows. The fund rows are not kept as
 * objects. Their ids and amounts are appended as pipe-delimited text to the first gift's FundId
 * and FundAmounts, while Funds and FundPercent are left untouched here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nFormsCommerce.nGiving {
  [DataContract]
  public class Gift : BaseObj {

    [DataMember]
    [DALColumn("giving_group_id")]
    public int GivingGroupId { get; set; }

    /// <summary>
    /// FundId and FundAmounts have no column mapping; GiftBuilder fills them with delimited text,
    /// not single values.
    /// </summary>
    [DataMember]
    public string FundId { get; set; }
    /// <summary>
    /// Not set by GiftBuilder, which writes only FundId and FundAmounts.
    /// </summary>
    [DataMember]
    public string FundPercent { get; set; }
    [DataMember]
    public string FundAmounts { get; set; }
    [DataMember]
    [DALColumn("firstname")]
    public string FirsName { get; set; }
    [DataMember]
    [DALColumn("lastname")]
    public string LastName { get; set; }
    [DataMember]
    [DALColumn("maidenname")]
    public string MaidenName { get; set; }
    [DataMember]
    [DALColumn("address1")]
    public string AddressLineOne { get; set; }
    [DataMember]
    [DALColumn("address2")]
    public string AddressLineTwo { get; set; }
    [DataMember]
    [DALColumn("city")]
    public string City { get; set; }
    [DataMember]
    [DALColumn("state")]
    public string State { get; set; }
    [DataMember]
    [DALColumn("province")]
    public string Province { get; set; }
    [DataMember]
    [DALColumn("zip")]
    public string PostCode { get; set; }
    [DataMember]
    [DALColumn("country")]
    public string Country { get; set; }
    [DataMember]
    [DALColumn("email")]
    public string Email { get; set; }
    [DataMember]
    [DALColumn("classyear")]
    public string ClassYear { get; set; }
    [DataMember]
    [DALColumn("user_id")]
    public int UserId { get; set; }
    [DataMember]
    [DALColumn("non_user_id")]
    public int NonUserId { get; set; }
    [DataMember]
    [DALColumn("payment_type")]
    public string PaymentType { get; set; }
    [DataMember]
    [DALColumn("accountnumber")]
    public string AccountNumber { get; set; }
    [DataMember]
    [DALColumn("expiration")]
    public string Expiration { get; set; }
    [DataMember]
    [DALColumn("giftmatched")]
    public string GiftMatched { get; set; }
    [DataMember]
    [DALColumn("comments")]
    public string Comments { get; set; }
    [DataMember]
    [DALColumn("list_name")]
    public int ListName { get; set; }
    [DataMember]
    [DALColumn("creditcard")]
    public string CreditCard { get; set; }
    [DataMember]
    [DALColumn("handled_ind")]
    public int HandledInd { get; set; }
    [DataMember]
    [DALColumn("total_gift")]
    public double TotalGift { get; set; }
    [DataMember]
    [DALColumn("cardname")]
    public string CardName { get; set; }
    [DataMember]
    [DALColumn("phone_home")]
    public string HomePhone { get; set; }
    [DataMember]
    [DALColumn("phone_work")]
    public string WorkPhone { get; set; }
    [DataMember]
    [DALColumn("in_honor_of")]
    public string InHonorOf { get; set; }
    [DataMember]
    [DALColumn("in_will")]
    public int InWill { get; set; }
    [DataMember]
    [DALColumn("send_info")]
    public int SendInfo { get; set; }
    [DataMember]
    [DALColumn("affiliation")]
    public string Affiliation { get; set; }
    [DataMember]
    [DALColumn("gifttype")]
    public string GiftType { get; set; }
    [DataMember]
    [DALColumn("daytime_phone")]
    public string DayPhone { get; set; }
    [DataMember]
    [DALColumn("other_name")]
    public string OtherName { get; set; }
    [DataMember]
    [DALColumn("other_percentage")]
    public double OtherPercentage { get; set; }
    [DataMember]
    [DALColumn("send_reminder")]
    public int SendReminder { get; set; }
    [DataMember]
    [DALColumn("charge_date")]
    public string ChargeDate { get; set; }
    [DataMember]
    [DALColumn("stock_gift")]
    public int StockGift { get; set; }
    [DataMember]
    [DALColumn("recognition_name")]
    public string RecognitionName { get; set; }
    [DataMember]
    [DALColumn("user_defined_value1")]
    public string UserDefinedValue1 { get; set; }
    [DataMember]
    [DALColumn("user_defined_value2")]
    public string UserDefinedValue2 { get; set; }
    [DataMember]
    [DALColumn("user_defined_value3")]
    public string UserDefinedValue3 { get; set; }
    [DataMember]
    [DALColumn("user_defined_value4")]
    public string UserDefinedValue4 { get; set; }
    [DataMember]
    [DALColumn("user_defined_value5")]
    public string UserDefinedValue5 { get; set; }
    [DataMember]
    [DALColumn("ccv")]
    public string CCV { get; set; }
    [DataMember]
    [DALColumn("in_memory_of")]
    public string InMemoryOf { get; set; }
    [DataMember]
    [DALColumn("trans_id")]
    public string TransId { get; set; }
    [DataMember]
    [DALColumn("trans_result")]
    public string TransResult { get; set; }
    [DataMember]
    [DALColumn("frequency")]
    public string Frequency { get; set; }
    [DataMember]
    [DALColumn("gift_complete")]
    public int GiftComplete { get; set; }
    /// <summary>
    /// Never filled by GiftBuilder; the fund rows go into FundId and FundAmounts instead.
    /// </summary>
    [DataMember]
    public List<Fund> Funds { get; set; }

    /// <summary>
    /// The reader is disposed when the using block ends, so GiftBuilder must finish reading both
    /// result sets inside it; the list it built is returned after disposal.
    /// </summary>
    public static List<Gift> GetGift(int schoolId, int TransPK) {
      var ret = default(List<Gift>);
      using (var reader = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).GetSingleGift(TransPK)) {
        ret = GiftBuilder(reader);
      }
      return ret;
    }
    public static List<Gift> GiftBuilder(System.Data.IDataReader reader) {
      List<Gift> gifts = reader.FillList<Gift>(false);
      // NextResult is called only when at least one gift row came back, so an empty first result
      // set leaves the fund rows unread and an empty list is returned.
      if (gifts.Count > 0) {
        reader.NextResult();
        List<Fund> funds = reader.FillList<Fund>(false);
        // All funds are appended to the first gift, whatever their GivingId. Example: with FundId
        // null and funds (7, 25.0) and (9, 75.0), FundId becomes "|7|9|" and FundAmounts becomes
        // "|25|75|", since concatenating null yields an empty string; with no fund rows both stay
        // as they were.
        int index = 0;
        foreach (var fund in funds) {
          // The first pass adds a leading pipe so every id sits between two delimiters; any text
          // already in FundId is kept in front of that pipe.
          if (index == 0) {
            gifts.First().FundId = gifts.First().FundId + "|";
            gifts.First().FundAmounts = gifts.First().FundAmounts + "|";
          }
          gifts.First().FundId = gifts.First().FundId + fund.FundId + "|";
          gifts.First().FundAmounts = gifts.First().FundAmounts + fund.Amount + "|";
          index++;
        }
      }
      return gifts;
    }

  }

  /// <summary>
  /// One row of a gift's fund split, read from the second result set in GiftBuilder; Percentage is
  /// nullable so it can hold a missing value.
  /// </summary>
  [DataContract]
  public class Fund {
    [DALColumn("giving_id")]
    [DataMember]
    public int GivingId { get; set; }
    [DALColumn("fund_id")]
    [DataMember]
    public int FundId { get; set; }
    [DALColumn("amount")]
    [DataMember]
    public double Amount { get; set; }
    [DataMember]
    [DALColumn("percentage")]
    public double? Percentage { get; set; }
  }
}
