/*
 * Loads the payment plan choices attached to an enrollment contract form, adds each one's full
 * plan header and plan, and saves edited choices back as one XML document. Both public loaders
 * read rows through the school's enrollment-contract data provider and then hand them to
 * PaymentPlanDetailGet. That method fetches headers and plans in bulk and matches them to the rows
 * by id. PaymentPlanSelectSave sends the list through FormPlanXml, which reads each row's
 * PaymentPlan, so every row needs that set, as the loaders ensure.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nEnrollmentContract;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nEnrollmentContract
{
  /// <summary>
  /// The KnownType entries let the DataContract serializer handle the concrete classes behind the
  /// IPaymentPlanHeader and IPaymentPlan properties.
  /// </summary>
  [KnownType(typeof(sellaRel.nFinancials.PaymentPlan))]
  [KnownType(typeof(sellaRel.nFinancials.PaymentPlanHeader))]
  [DataContract]
  public class ContractFormPaymentPlan : BaseObj, IContractFormPaymentPlan
	{
    #region Class Properties

    [DALColumn("oa_application_form_id")]
    [DataMember]
    public int ApplicationFormId { get; set; }
    [DataMember]
    [DALColumn("payment_plan_header_id")]
    public int? PaymentPlanHeaderId { get; set; }
    [DALColumn("acct_payment_plan_id")]
    [DataMember]
    public int? PaymentPlanId { get; set; }
    [DALColumn("school_year_id")]
    [DataMember]
    public int SchoolYearId { get; set; }
    [DALColumn("expire_date")]
    [DataMember]
    public DateTime? ExpireDate { get; set; }
    [DALColumn("selected_ind")]
    [DataMember]
    public bool Selected { get; set; }
    [DataMember]
    [DALColumn("shared_ind")]
    public bool Shared { get; set; }
    [DataMember]
    [DALColumn("used_ind")]
    public bool Used { get; set; }
    /// <summary>
    /// TypeNameHandling.Objects makes Json.NET write the concrete type name, so this
    /// interface-typed value can be rebuilt when it is deserialized.
    /// </summary>
    [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
    [DataMember]
    public IPaymentPlanHeader PaymentPlanHeader { get; set; }
    [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
    [DataMember]
    public IPaymentPlan PaymentPlan { get; set; }

    #endregion

    #region Constructors

    #endregion

    #region Class Methods

    /// <summary>
    /// Differs from PaymentPlanSelectGet only in which provider query fills the rows; both then go
    /// through the same detail step.
    /// </summary>
    public static List<ContractFormPaymentPlan> PaymentPlanListGet(int schoolId, int loggedInUserId, int formId)
    {
      cList<ContractFormPaymentPlan> formPlans = cCBO.FillList<ContractFormPaymentPlan>(((IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId)).ContractFormPaymentPlanList(formId));

      return PaymentPlanDetailGet(schoolId, loggedInUserId, formPlans);
    }

    public static List<ContractFormPaymentPlan> PaymentPlanSelectGet(int schoolId, int loggedInUserId, int formId)
    {
      cList<ContractFormPaymentPlan> formPlans = cCBO.FillList<ContractFormPaymentPlan>(((IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId)).ContractFormPaymentPlanSelect(formId));

      return PaymentPlanDetailGet(schoolId, loggedInUserId, formPlans);
    }

    private static List<ContractFormPaymentPlan> PaymentPlanDetailGet(int schoolId, int loggedInUserId, List<ContractFormPaymentPlan> formPlans)
    {
      // An empty list is returned as it is, with no header or plan lookups.
      if (formPlans.Count > 0)
      {
        List<sellaRel.nFinancials.PaymentPlanHeader> headers = sellaRel.nFinancials.PaymentPlanHeader.PaymentPlanHeaderDetailList(schoolId); // Get a list of all available payment plan headers

        // Get a list of all available payment plans
        List<sellaRel.nFinancials.PaymentPlan> plans = sellaRel.nFinancials.PaymentPlan.PaymentPlanList(schoolId, formPlans[0].SchoolYearId, loggedInUserId);

        foreach (ContractFormPaymentPlan formPlan in formPlans)
        {
          // List.Find returns null when no id matches, including when the row's id is null, so
          // PaymentPlanHeader can stay null.
          formPlan.PaymentPlanHeader = headers.Find(h => h.Id == formPlan.PaymentPlanHeaderId);
          formPlan.PaymentPlan = plans.Find(p => p.Id == formPlan.PaymentPlanId);

          if (formPlan.PaymentPlan == null)
          {
            // The placeholder plan keeps PaymentPlan non-null for FormPlanXml; it carries the
            // row's header id, or 0 when the row has none.
            formPlan.PaymentPlan = new sellaRel.nFinancials.PaymentPlan() 
            {
              PaymentPlanHeaderId = formPlan.PaymentPlanHeaderId.GetValueOrDefault()
            };
          }
          else
          {
            // Only return the used indicator if the payment plan hasn't changed (i.e. if it's not in use on the form).
            // If the payment plan has been changed, we want the used indicator to return false, so the entire plan record
            // gets deleted and resaved.
            formPlan.Used = formPlan.Used && formPlan.PaymentPlan.InUse; 
          }
        }
      }

      return formPlans;
    }

    public static void PaymentPlanSelectSave(int schoolId, int loggedInUserId, int formId, List<ContractFormPaymentPlan> formPlans)
    {
      // Nothing is sent for a null or empty list, so this call does nothing for an empty
      // selection.
      if (formPlans != null && formPlans.Count > 0)
      {
        ((IDbDataProviderForEnrollmentContract)DbProviderFactory.GetDbProvider(schoolId)).ContractFormPaymentPlanSave(loggedInUserId, formId, FormPlanXml(formPlans));
      }
    }

    #endregion

    #region Helper Methods

    private static string FormPlanXml(List<ContractFormPaymentPlan> plans)
    {
      string xml = null;

      XElement rootNode = new XElement("plans"); // Root node

      if (plans != null)
      {
        foreach (ContractFormPaymentPlan formPlan in plans)
        {
          XElement formPlanNode = new XElement("formPlan");

          // SetAttributeValue adds no attribute when the value is null, so a missing header id,
          // plan id or expire date is left out rather than written empty.
          formPlanNode.SetAttributeValue("headerId", formPlan.PaymentPlanHeaderId);
          formPlanNode.SetAttributeValue("planId", formPlan.PaymentPlanId);
          formPlanNode.SetAttributeValue("expireDate", formPlan.ExpireDate);
          formPlanNode.SetAttributeValue("select", formPlan.Selected);
          formPlanNode.SetAttributeValue("shared", formPlan.Shared);
          formPlanNode.SetAttributeValue("used", formPlan.Used);

          XElement planNode = new XElement("plan");
          planNode.SetAttributeValue("nbrPayments", formPlan.PaymentPlan.NumberOfPayments);
          // The insurance code is written as its integer value, not its name.
          planNode.SetAttributeValue("trp", (int) formPlan.PaymentPlan.TuitionInsuranceCode);

          formPlanNode.Add(planNode);

          rootNode.Add(formPlanNode);
        }

        // xml stays null only when plans is null; an empty list still yields an empty plans
        // element.
        xml = rootNode.ToString();
      }

      return xml;
    }

    #endregion
  }
}
