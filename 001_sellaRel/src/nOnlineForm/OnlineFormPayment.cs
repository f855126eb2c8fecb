/*
 * Turns the payment block of a submitted online form into one of three outcomes: a waiver, a saved
 * payment with no charge, or a card or e-check charge. SubmitPayment runs WaiverCheck first. It
 * then loads the form type and account settings and builds a CCPProcessingInfo from the block's
 * fields with GetProcessingInfo. From there it takes one of four paths: a zero-charge save, a BB
 * secure-payment redirect, an NMI secure-payment redirect, or a direct gateway charge. The string
 * it returns is "1", "0" or a processor page URI. SavePayment and WaiverCheck both store their
 * result as a "Payment" XML blob through FieldData.UpdateApplication.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Xml.Linq;
using quateBex;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using clEnum;
using sellaRel.nOnlineApplication;
using sellaRel.nPayment;
using sellaRel.nCCProcessing;
using sellaRel.nUserManagement;
using clCCProcessing.nUtils;
using sellaRel.nBlExceptions;

namespace sellaRel.nOnlineForm
{
    /// <summary>
    /// All members are static and there are no fields, so calls share state only through what they
    /// write via FieldData and the Payment log methods.
    /// </summary>
    public class OnlineFormPayment
    {
        /// <summary>
        /// This method submits payment information as part of an Online Form.
        /// </summary>
        public static string SubmitPayment(int schoolId, SectionItem paymentItem, string invokingUri, string clientIp)
        {
            // Each branch below overwrites this value; the two secure-payment branches fall back
            // to this same "0" if their helper returns null.
            string paymentResult = "0";

            // A matching waiver code has already saved a waived payment record by the time this
            // returns true, so no account lookup, form-type check or charge happens. A wrong code
            // throws inside WaiverCheck and stops the submission here.
            if (WaiverCheck(schoolId, paymentItem))
            {
                // On the waiver path only form type 1 queues the submit notification; any other
                // form type just returns "1".
                if (paymentItem.FormTypeId == 1 && paymentItem.FormTypeId != null)
                {
                    // last_modify_user_id.Value throws InvalidOperationException when the item has
                    // no modifying user.
                    ApplicationSection.QueueNotificationOnlineAppSubmit(schoolId, paymentItem.last_modify_user_id.Value, OnlineForm.GetApplicationId(paymentItem));
                }
                return "1";
            }

            // This check comes after the waiver path, so a waived form without a form type still
            // returns "1".
            if (paymentItem.FormTypeId == null)
            {
                throw new cBLException("Form Type is required.", ExceptionCode.MISC_ERROR);
            }

            // Get the Form from the Meta Table
            var formType = FormType.OnlineFormDetailGet(schoolId, paymentItem.ApplicationFormId.Value);

            // Get Account Info
            var accountInfo = Payment.CCPAccountInfoGet(schoolId, formType.AppCategoryId, paymentItem.ApplicationFormId.Value);

            // Get Processing Info
            var paymentInfo = GetProcessingInfo(schoolId, formType, paymentItem);

            // Let's go ahead and check for this situation.
            // if there is an app fee of 0, and no payment info, go ahead and save the payment, but do not process.
            if (formType.AppCategory == cEnum.AppCategoryEnum.ONLINEFORMCC && paymentInfo.ChargeAmount == 0)
            {
                // Only the ONLINEFORMCC category gets this shortcut. The payment block is stored
                // without contacting any processor, so a zero fee is recorded even when no card
                // data was entered. A zero amount in any other category continues to the routing
                // below.
                SavePayment(schoolId, paymentItem, paymentInfo, accountInfo);
                paymentResult = "1";
            }
            else
            {
                // The enabled and payment-type check applies only to positive amounts. Zero or
                // negative amounts go straight to routing, where the secure-payment helpers return
                // "1" and the gateway path skips the charge.
                if (paymentInfo.ChargeAmount > 0)
                {
                    // Refuses the charge when the account has processing switched off, or when
                    // PaymentType was never set because no card-type dropdown value matched a
                    // known type. The wording of the message depends on IsEFT.
                    if (!accountInfo.CCPEnabled || String.IsNullOrEmpty(paymentInfo.PaymentType))
                    {
                        var commonEx = paymentInfo.IsEFT
                            ? new cBLException("Your transaction cannot be processed at this time, please try again or contact the school for further information.", ExceptionCode.PAYMENT_TRANSPROCESSFAIL)
                            : new cBLException("Your credit card cannot be processed at this time, please try again or contact the school for further information.", ExceptionCode.PAYMENT_TRANSPROCESSFAIL);
                        throw commonEx;
                    }
                }

                // Order matters here: BB secure payment is tested first, NMI second and the
                // gateway last, so when both predicates are true the BB path wins.
                if (sellaRel.nPayment.Utility.UseBBSecurePayment(accountInfo, paymentInfo))
                {
                    paymentResult = SubmitBBSecurePayment(schoolId, invokingUri, clientIp, paymentItem, accountInfo,
                        paymentInfo);
                    // Normalising null to "0" means SubmitPayment always returns a non-null
                    // string.
                    if (paymentResult == null)
                    {
                        paymentResult = "0";
                    }
                }
                else if (sellaRel.nPayment.Utility.UseNMISecurePayment(accountInfo, paymentInfo))
                {
                    // For a positive amount the result is the hosted payment form URL that the
                    // client is sent to; otherwise it is "1".
                    paymentResult = SubmitNMISP(schoolId, invokingUri, clientIp, paymentItem, accountInfo, paymentInfo);
                    if (paymentResult == null)
                    {
                        paymentResult = "0";
                    }
                }
                else
                {
                    // The account and processing info are passed by ref because the gateway call
                    // chain takes them by ref. "1" is returned once SubmitGatewayPayment completes
                    // without throwing, and the charge outcome is recorded in the transaction log
                    // or failure log inside it.
                    SubmitGatewayPayment(schoolId, formType, clientIp, paymentItem, ref accountInfo, ref paymentInfo);
                    paymentResult = "1";
                }
            }
            return paymentResult;
        }


        /// <summary>
        /// Validates the collected card or e-check data and, when the amount is positive, charges
        /// it through Payment.ProcessCreditCard. On success it saves the payment and writes a
        /// transaction log; on failure it writes a failure log that includes regenerated payment
        /// XML. It then queues the submit notification for ONLINEAPPCC forms, whether a charge
        /// succeeded, failed or was skipped.
        /// </summary>
        private static void SubmitGatewayPayment(int schoolId, FormType formType, string clientIp, SectionItem paymentItem, ref CCPAccountInfo accountInfo, ref CCPProcessingInfo paymentInfo)
        {
            // Throws InvalidOperationException before anything is validated or charged when the
            // item has no modifying user.
            var loggedInUserId = paymentItem.last_modify_user_id.Value;


            // Ok, need to validate that the data we retrieved here really has a credit card/e-check
            Payment.ValidatePayment(paymentInfo);


            // Ok, let's check this baby.
            // basically if someone does not supply enough information, we don't want to try and process the result
            if (!cCCUtils.CheckPaymentInfo(paymentInfo))
            {
                // The refusal message comes from cCCUtils for the form's category, so card and
                // e-check forms can show different text.
                throw new cBLException(cCCUtils.GetNoPaymentInfoMessage(formType.AppCategory), ExceptionCode.PAYMENT_TRANSPROCESSFAIL);
            }

            bool bSuccess;
            string csRequest;

            // With an amount of 0 nothing is charged and nothing is saved here. For example, an
            // ONLINEAPPCC form with ChargeAmount 0 skips straight to the notification below.
            if (paymentInfo.ChargeAmount > 0)
            {
                // EFT on the BBPAY gateway is refused before any charge is attempted.
                if (paymentInfo.IsEFT && accountInfo.Gateway == cEnum.CCGatewayEnum.BBPAY)
                {
                    throw new cBLException("Currently selected payment gateway does not support EFT transactions.", ExceptionCode.PAYMENT_TRANSPROCESSFAIL);
                }

                // Finally, process the card for the account id provided - call the ProcessCreditCard method of the CCP object
                bSuccess = Payment.ProcessCreditCard(formType.AppCategoryId, ref accountInfo, ref paymentInfo, schoolId);

                // Ok, see if we are transitioning, and add this to the log if we are
                if (accountInfo.Gateway == cEnum.CCGatewayEnum.NORTHAMERICANBANCARD)
                {
                    // For the NORTHAMERICANBANCARD gateway a service log is written after the
                    // charge attempt, whether it succeeded or failed.
                    Payment.PaymentServiceLogSave(schoolId, loggedInUserId, ref accountInfo, paymentInfo);
                }

                if (bSuccess)
                {
                    // SavePayment copies accountInfo's CCPTransID and CCPTransResult into the
                    // stored XML, so it has to run after the charge call that receives accountInfo
                    // by ref.
                    SavePayment(schoolId, paymentItem, paymentInfo, accountInfo);
                    Payment.TransactionLogSave(formType.AppCategoryId, schoolId, loggedInUserId, accountInfo, paymentInfo, clientIp);
                }
                else
                {
                    // Ok, we need to log this also.
                    csRequest = GeneratePaymentInfoXml(schoolId, loggedInUserId, paymentInfo);
                    // The request text logged here is payment XML rebuilt through the int overload
                    // of GeneratePaymentInfoXml. paymentInfo.TransPK is passed as the last
                    // argument.
                    Payment.FailureLogSave(formType.AppCategoryId, schoolId, loggedInUserId, accountInfo, paymentInfo, clientIp, csRequest, null, null, null, null, null, paymentInfo.TransPK);
                }
            }

            // go ahead and queue the notification
            if (formType.AppCategory == cEnum.AppCategoryEnum.ONLINEAPPCC)
            {
                // Runs after both success and failure and also when no charge was made, so an
                // ONLINEAPPCC submission always queues its notification once this point is
                // reached.
                ApplicationSection.QueueNotificationOnlineAppSubmit(schoolId, loggedInUserId, OnlineForm.GetApplicationId(paymentItem));
            }
        }


        /// <summary>
        /// Creates a BbSecurePayment and asks it for a card-not-present process URI, which the
        /// caller returns for redirection. A non-positive amount returns "1" without contacting the
        /// processor. A failed call or an empty URI throws the generic card or transaction message.
        /// </summary>
        private static string SubmitBBSecurePayment(int schoolId, string invokingUri, string clientIp,
            SectionItem paymentItem, CCPAccountInfo accountInfo, CCPProcessingInfo paymentInfo)
        {
            string redirectUrl = null;

            if (paymentInfo.ChargeAmount > 0)
            {
                // The cast of last_modify_user_id to int throws when the item has no modifying
                // user.
                var bbSecurePayment = new global::sellaRel.nPayment.nBBSP.BbSecurePayment(
                    accountInfo, paymentInfo, clientIp, invokingUri, (int)paymentItem.last_modify_user_id, sellaRel.nPayment.Utility.GetApiRoot(schoolId, invokingUri));
                // ProcessCardReply is read only after CardNotPresent returns true.
                if (bbSecurePayment.CardNotPresent())
                {
                    redirectUrl = bbSecurePayment.ProcessCardReply.ProcessURI;
                }
                // One test covers both a failed CardNotPresent call, where redirectUrl stays null,
                // and a reply whose URI is empty.
                if (String.IsNullOrEmpty(redirectUrl))
                {
                    var commonEx =
                        paymentInfo.IsEFT
                            ? "Your transaction cannot be processed at this time, please try again or contact the school for further information."
                            : "Your credit card cannot be processed at this time, please try again or contact the school for further information.";
                    throw new cBLException(commonEx, ExceptionCode.PAYMENT_TRANSPROCESSFAIL);
                }
            }
            else
            {
                // "1" is the same token SubmitPayment uses for a completed submission with nothing
                // left to redirect to.
                redirectUrl = "1";
            }
            return redirectUrl;
        }


        /// <summary>
        /// Works like SubmitBBSecurePayment, but uses NmiSecurePayment: Step1 must succeed before
        /// GetPaymentFormUrl is asked for the form URL that is returned to the caller.
        /// </summary>
        private static string SubmitNMISP(int schoolId, string invokingUri, string clientIp, SectionItem paymentItem, CCPAccountInfo accountInfo, CCPProcessingInfo paymentInfo)
        {
            string redirectUrl = null;

            if (paymentInfo.ChargeAmount > 0)
            {
                var nmiSecurePayment = new global::sellaRel.nPayment.nNMISP.NmiSecurePayment(accountInfo, paymentInfo, clientIp, invokingUri, (int)paymentItem.last_modify_user_id, sellaRel.nPayment.Utility.GetApiRoot(schoolId, invokingUri));
                // GetPaymentFormUrl is called only after Step1 returns true.
                if (nmiSecurePayment.Step1())
                {
                    redirectUrl = nmiSecurePayment.GetPaymentFormUrl();
                }
                // Covers both a failed Step1 and an empty form URL; either one throws the generic
                // message.
                if (String.IsNullOrEmpty(redirectUrl))
                {
                    var commonEx =
                        paymentInfo.IsEFT
                            ? "Your transaction cannot be processed at this time, please try again or contact the school for further information."
                            : "Your credit card cannot be processed at this time, please try again or contact the school for further information.";
                    throw new cBLException(commonEx, ExceptionCode.PAYMENT_TRANSPROCESSFAIL);
                }
            }
            else
            {
                // Non-positive amounts never create an NmiSecurePayment.
                redirectUrl = "1";
            }
            return redirectUrl;
        }


        /// <summary>
        /// This method saves the form payment.
        /// </summary>
        public static void SavePayment(int schoolId, SectionItem paymentItem, CCPProcessingInfo payment, CCPAccountInfo account)
        {
            // Get proper data from the application
            int? prospectId = 0;
            // The ids start at 0, not null, so a form without a FIRSTNAME field saves zeros for
            // prospect, contract, applicant data and key.
            int? contractId = 0;
            int? applicantDataId = 0;
            int? keyId = 0;

            // The FIRSTNAME field's FieldData carries the applicant's ids; no other field is
            // consulted for them.
            var fieldElementItem = paymentItem.FindFieldByFieldId((int)cEnum.OnlineFormField.FIRSTNAME);
            if (fieldElementItem != null)
            {
                prospectId = fieldElementItem.FieldItem.FieldData.ApplicantProspectId;
                applicantDataId = fieldElementItem.FieldItem.FieldData.ApplicantDataId;
                contractId = fieldElementItem.FieldItem.FieldData.ContractId;
                keyId = fieldElementItem.FieldItem.FieldData.KeyId;
            }

            // Transaction id and result are appended only when processing is enabled.
            // payment.PaymentXML must parse as XML, otherwise XElement.Parse throws. For example,
            // a Payment root with three fbi children gains two more: TRANSACT_ID and
            // TRANSACT_RESULT.
            if (account.CCPEnabled)
            {
                var paymentXML = XElement.Parse(payment.PaymentXML);
                XElement fbi = new XElement("fbi");
                // Add the Transaction ID
                fbi.SetAttributeValue("id", (int)cEnum.OnlineFormField.TRANSACT_ID);
                fbi.SetAttributeValue("data", account.CCPTransID);
                paymentXML.Add(fbi);

                // Add the Transaction Result
                fbi = new XElement("fbi");
                fbi.SetAttributeValue("id", (int)cEnum.OnlineFormField.TRANSACT_RESULT);
                fbi.SetAttributeValue("data", account.CCPTransResult);
                paymentXML.Add(fbi);

                // The processing info's PaymentXML is replaced with the extended XML, which is
                // what the FieldData below stores.
                payment.PaymentXML = paymentXML.ToString();
            }

            // Save the Payment Results
            FieldData fd = new FieldData
            {
                school_id = schoolId,
                ApplicantProspectId = prospectId,
                ContractId = contractId,
                KeyId = keyId,
                ApplicationFormId = paymentItem.ApplicationFormId.Value,
                last_modify_user_id = paymentItem.last_modify_user_id,
                master_user_id = paymentItem.master_user_id,
                FieldElementItemId = 0,
                ApplicantDataId = applicantDataId,
                Data = payment.PaymentXML,
                XMLElement = "Payment"
            };

            // The record is marked dirty before UpdateApplication, the same order that WaiverCheck
            // uses.
            fd.MakeDirty();
            fd.UpdateApplication();
        }


        /// <summary>
        /// Generates Payment Information XML that is used to save the application.
        /// </summary>
        public static string GeneratePaymentInfoXml(SecurePayment payment)
        {
            // Builds payment XML from a secure-payment response instead of from form fields. The
            // billing name, address and card details come from the response, and the form ids come
            // from the payment block.
            var securePaymentResultInfo = payment.GetPaymentResponse();
            string cardType = securePaymentResultInfo.CardType;

            // Everything below assumes a payment block item was found; paymentItem is dereferenced
            // without a null check.
            SectionItem paymentItem = GetFormPaymentBlock(payment);

            // Get proper data from the application based on fields
            int? prospectId = 0;
            // As in SavePayment, the ids default to 0 when the block has no FIRSTNAME field.
            int? applicantDataId = 0;
            int? contractId = 0;

            var fieldElementItem = paymentItem.FindFieldByFieldId((int)cEnum.OnlineFormField.FIRSTNAME);
            if (fieldElementItem != null)
            {
                prospectId = fieldElementItem.FieldItem.FieldData.ApplicantProspectId;
                applicantDataId = fieldElementItem.FieldItem.FieldData.ApplicantDataId;
                contractId = fieldElementItem.FieldItem.FieldData.ContractId;
            }

            // The form type supplies the root element name, so the root tag varies by form.
            var formType = FormType.OnlineFormDetailGet(payment.SchoolId, (int)paymentItem.ApplicationFormId);

            // Now build Payment Xml
            XElement xml = new XElement(formType.PaymentXmlElement);

            xml.SetAttributeValue("application_form_id", cNull.CheckNull(paymentItem.ApplicationFormId).ToString(CultureInfo.InvariantCulture));

            // Because the default is 0, the attribute is written as "0" when no FIRSTNAME field
            // exists; it is left out only when the stored FieldData value is null.
            if (prospectId != null)
                xml.SetAttributeValue("prospect_instance_id", ((int)prospectId).ToString(CultureInfo.InvariantCulture));

            if (contractId != null)
                xml.SetAttributeValue("contract_id", ((int)contractId).ToString(CultureInfo.InvariantCulture));

            // Only need this if he payment is being made after submission
            xml.SetAttributeValue("application_id", cNull.CheckNull(payment.TransPK).ToString(CultureInfo.InvariantCulture));

            // The billing first and last names come from the processor response, not from the form
            // fields.
            xml.SetAttributeValue("firstname", cNull.CheckNull(securePaymentResultInfo.FirstName).ToString(CultureInfo.InvariantCulture));
            xml.SetAttributeValue("lastname", cNull.CheckNull(securePaymentResultInfo.LastName).ToString(CultureInfo.InvariantCulture));

            // When the response has no payment type, the card type is used instead, and this also
            // changes the response object itself.
            if (string.IsNullOrEmpty(securePaymentResultInfo.PaymentType))
                securePaymentResultInfo.PaymentType = cardType;

            xml.SetAttributeValue("payment_type", cNull.CheckNull(securePaymentResultInfo.PaymentType).ToString(CultureInfo.InvariantCulture));
            xml.SetAttributeValue("card_type", cNull.CheckNull(cardType));

            xml.SetAttributeValue("address", cNull.CheckNull(securePaymentResultInfo.BillingAddress));
            xml.SetAttributeValue("city", cNull.CheckNull(securePaymentResultInfo.BillingCity));
            xml.SetAttributeValue("state", cNull.CheckNull(securePaymentResultInfo.BillingState));
            xml.SetAttributeValue("zip", cNull.CheckNull(securePaymentResultInfo.BillingPostCode));
            xml.SetAttributeValue("country", cNull.CheckNull(securePaymentResultInfo.BillingCountry));

            // Only the last four card digits, trimmed, are stored as the account number.
            xml.SetAttributeValue("acctnum", cNull.CheckNull(securePaymentResultInfo.CreditCardLast4).Trim());
            // The ccv attribute is always written empty.
            xml.SetAttributeValue("ccv", string.Empty);
            xml.SetAttributeValue("exp", cNull.CheckNull(securePaymentResultInfo.CreditCardExpiry));

            return xml.ToString();
        }


        /// <summary>
        /// Wraps a CCPProcessingInfo in a SecurePayment and sets PsLoggedInUserId so that
        /// GetFormPaymentBlock can use that user id in its lookup.
        /// </summary>
        public static string GeneratePaymentInfoXml(int schoolId, int loggedInUserId, CCPProcessingInfo payment)
        {
            return GeneratePaymentInfoXml(new SecurePayment(schoolId, payment)
            {
                PsLoggedInUserId = loggedInUserId
            });
        }


        /// <summary>
        /// Looks up the form's payment block id from AppID and loads that block's item for the
        /// transaction. It returns null when the form has no payment block or when no item data
        /// exists.
        /// </summary>
        protected static SectionItem GetFormPaymentBlock(global::sellaRel.nPayment.SecurePayment payment)
        {
            SectionItem paymentItem = null;
            var paymentBlockId = OnlineForm.GetPaymentBlockId(payment.AppID);

            if (paymentBlockId != null)
            {
                // TransPK is the applicant data key passed down to SectionItemDataGet.
                paymentItem = GetPaymentItem(payment.SchoolId, (int)payment.PsLoggedInUserId,
                    (int)payment.TransPK, (int)paymentBlockId);
            }
            return paymentItem;
        }


        /// <summary>
        /// Returns the first item loaded for the block, or null when the loader returns null or an
        /// empty list. The logged-in user id is passed for both user arguments.
        /// </summary>
        protected static SectionItem GetPaymentItem(int schoolId, int loggedInUserId, int transPk, int blockId)
        {
            SectionItem paymentItem = null;

            // Where several items come back, only index 0 is used.
            var itemData = SectionItem.SectionItemDataGet(schoolId, loggedInUserId, loggedInUserId, transPk, blockId);

            if (itemData != null && itemData.Count > 0)
            {
                paymentItem = itemData[0];
            }

            return paymentItem;
        }

        /// <summary>
        /// Ok, we need to get a few things out of the form.
        /// 1. Waiver Code (type 200, which is a text input)
        /// 2. Waiver Field (type 201), which is a compare field to check the waiver for thr waiver code
        /// </summary>
        /// <returns></returns>
        protected static bool WaiverCheck(int schoolId, SectionItem paymentItem)
        {
            // ok, see if the form has a waiver code, if so, get it
            var application = ApplicationForm.ApplicationFormGet(schoolId, (int)paymentItem.last_modify_user_id, (int)paymentItem.ApplicationFormId);
            // A form without a waiver code returns false, so normal payment continues. A waiver
            // code with an empty WAIVERED field also returns false; only a non-empty value that
            // does not match throws.
            if (!String.IsNullOrEmpty(application.WaiverCode))
            {
                // ok, this application has a waiver code
                // Get the Waiver Field
                var waiverData = GetWaiverFromData(paymentItem);

                // ok, if that fielddata exists, let's check it.
                if (waiverData != null)
                {
                    // ok, from here we are good to check the waiver
                    if (application.WaiverCode.Trim() == waiverData.Data.ToString().Trim())
                    {
                        // ok, we have a match on the waiver code
                        // create the format data for the NMI, kind of a hack, with a FBI flavor
                        FieldData fieldData = new FieldData();

                        // The waived payment XML holds only the ISWAIVERED and WAIVERED fbi
                        // entries, with no card or amount data.
                        var xml = new XElement("Payment");

                        // Get Credit Card Info
                        foreach (var elementItem in paymentItem.FieldElementItems)
                        {
                            // Items with no field item or no field data are skipped.
                            if (elementItem.FieldItem != null && elementItem.FieldItem.FieldData != null
                                && (elementItem.FieldItem.FieldData.FieldId == (int)cEnum.OnlineFormField.ISWAIVERED ||
                                elementItem.FieldItem.FieldData.FieldId == (int)cEnum.OnlineFormField.WAIVERED))
                            {
                                var fbi = new XElement("fbi");
                                fbi.SetAttributeValue("id",
                                    elementItem.FieldItem.FieldData.FieldId.ToString(CultureInfo.InvariantCulture));
                                fbi.SetAttributeValue("data", elementItem.FieldItem.FieldData.Data);

                                xml.Add(fbi);
                            }
                        }

                        // The ids are copied from the waiver field's own FieldData, not from the
                        // FIRSTNAME field as SavePayment does, and FieldElementItemId is the
                        // waiver field's id rather than 0.
                        fieldData.school_id = schoolId;
                        fieldData.ApplicationFormId = waiverData.ApplicationFormId;
                        fieldData.KeyId = waiverData.KeyId;
                        fieldData.last_modify_user_id = paymentItem.last_modify_user_id;
                        fieldData.master_user_id = paymentItem.master_user_id;
                        fieldData.FieldElementItemId = waiverData.FieldElementItemId;
                        fieldData.ApplicantDataId = waiverData.ApplicantDataId;
                        fieldData.Data = xml.ToString(); // payment data which indicates it was waived
                        fieldData.XMLElement = "Payment";
                        fieldData.MakeDirty();
                        fieldData.UpdateApplication();

                        // Returning true here tells SubmitPayment the form needs no charge.
                        return true;
                    }
                    // A non-matching waiver code stops the whole submission with a payment failure
                    // code rather than falling back to charging.
                    throw new cBLException("Invalid Waiver Code.", ExceptionCode.PAYMENT_TRANSPROCESSFAIL);
                }
            }
            // No waiver applied: SubmitPayment goes on to the normal payment routing.
            return false;
        }


        /// <summary>
        /// This function parses the XElement that is passed in through the Save Form call
        /// to build the processing info that a CCProcessor object uses to actually process the charge.
        /// </summary>
        protected static CCPProcessingInfo GetProcessingInfo(int schoolId, FormType formType, SectionItem data)
        {
            // Every property that no field sets keeps its CCPProcessingInfo default, so a block
            // without an amount field leaves ChargeAmount at its default.
            var paymentInfo = new CCPProcessingInfo();

            // Ok, create the payment XML on the fly, to save the common cc blocks to the database
            var paymentXmlData = new XElement("Payment");

            // Get Credit Card Info
            foreach (var elementItem in data.FieldElementItems)
            {
                // Fields with null data are skipped entirely; they appear neither in the stored
                // XML nor in the processing info.
                if (elementItem.FieldItem != null &&
                    elementItem.FieldItem.FieldData != null &&
                    elementItem.FieldItem.FieldData.Data != null
                    )
                {
                    // Each field with data becomes one fbi element, and the element order follows
                    // FieldElementItems.
                    var fbi = new XElement("fbi");
                    fbi.SetAttributeValue("id", elementItem.FieldItem.FieldData.FieldId.ToString(CultureInfo.InvariantCulture));
                    // For CVV blocks (the CVV enum or block 313) an empty value is stored. Field
                    // ids 205 and 311 and account-number blocks (the ACCOUNTNUMBER enum or 312)
                    // are stored through cCCUtils.MaskCCNumber. All other fields are stored
                    // trimmed.
                    fbi.SetAttributeValue("data", elementItem.FieldBlockId == (int)cEnum.FieldBlock.CVV || elementItem.FieldBlockId == 313
                        ? string.Empty
                        : elementItem.FieldItem.FieldData.FieldId == 205 ||
                                                  elementItem.FieldItem.FieldData.FieldId == 311 ||
                                                  elementItem.FieldBlockId == (int)cEnum.FieldBlock.ACCOUNTNUMBER || elementItem.FieldBlockId == 312
                        ? cCCUtils.MaskCCNumber(
                            elementItem.FieldItem.FieldData.Data.ToString().Trim())
                        : elementItem.FieldItem.FieldData.Data.ToString().Trim());

                    paymentXmlData.Add(fbi);

                    // Each property below matches on either an enum block or a paired numeric
                    // block id. When several items match, the last one in the list wins.
                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.FIRSTNAME || elementItem.FieldBlockId == 300)
                        paymentInfo.FirstName = elementItem.FieldItem.FieldData.Data.ToString().Trim();

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.LASTNAME || elementItem.FieldBlockId == 301)
                        paymentInfo.LastName = elementItem.FieldItem.FieldData.Data.ToString().Trim();

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.ADDRESS || elementItem.FieldBlockId == 302)
                        paymentInfo.Address = elementItem.FieldItem.FieldData.Data.ToString().Trim();

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.CITY || elementItem.FieldBlockId == 305)
                        paymentInfo.City = elementItem.FieldItem.FieldData.Data.ToString().Trim();

                    // The state can come from the dropdown block or from the text block below.
                    // Empty values are skipped so they cannot blank out a state that is already
                    // set.
                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.STATEDROPDOWN || elementItem.FieldBlockId == 306)
                    {
                        if (elementItem.FieldItem.FieldData.Data != null && elementItem.FieldItem.FieldData.Data.ToString().Length > 0)
                        {
                            paymentInfo.State = elementItem.FieldItem.FieldData.Data.ToString().Trim();
                        }
                    }

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.STATE || elementItem.FieldBlockId == 320)
                    {
                        if (elementItem.FieldItem.FieldData.Data != null && elementItem.FieldItem.FieldData.Data.ToString().Length > 0)
                        {
                            paymentInfo.State = elementItem.FieldItem.FieldData.Data.ToString().Trim();
                        }
                    }

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.COUNTRY || elementItem.FieldBlockId == 308)
                    {
                        // ok, the form has a country drop down, we need to do lookup to get the country code
                        string dataValue = elementItem.FieldItem.FieldData.Data.ToString().Trim();
                        // An empty value or "United States" gives "US". Any other name is looked
                        // up by trimmed name in the school's country list; "Canada", for example,
                        // takes the country_code of the row whose country_name is "Canada". With
                        // no match, Country is left as it was.
                        if (dataValue != null && dataValue.Length > 0 && dataValue != "United States")
                        {
                            var countries = Address.CountryGet(schoolId);
                            foreach (var country in countries)
                            {
                                if (country.country_name.Trim() == dataValue.Trim())
                                {
                                    paymentInfo.Country = country.country_code;
                                    break;
                                }
                            }
                        }
                        else // only US
                        {
                            paymentInfo.Country = "US";
                        }
                    }

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.POSTAL || elementItem.FieldBlockId == 307)
                        paymentInfo.PostalCode = elementItem.FieldItem.FieldData.Data.ToString().Trim();

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.CCNUMBER || elementItem.FieldBlockId == 311)
                        paymentInfo.CardNumber = elementItem.FieldItem.FieldData.Data.ToString().Trim();

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.CVV || elementItem.FieldBlockId == 313)
                        paymentInfo.CardCCV = elementItem.FieldItem.FieldData.Data.ToString().Trim();

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.CCEXPDATE || elementItem.FieldBlockId == 314)
                        paymentInfo.CardExpiration = elementItem.FieldItem.FieldData.Data.ToString().Trim();

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.PAYMENTAMT || elementItem.FieldBlockId == 309)
                        paymentInfo.ChargeAmount = Convert.ToDouble(elementItem.FieldItem.FieldData.Data);

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.ACCOUNTNUMBER || elementItem.FieldBlockId == 312)
                        paymentInfo.BankAccountNum = elementItem.FieldItem.FieldData.Data.ToString().Trim();

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.ACHROUTINGNUM || elementItem.FieldBlockId == 315)
                        paymentInfo.BankRoutingNum = elementItem.FieldItem.FieldData.Data.ToString().Trim();

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.ACCOUNTTYPE || elementItem.FieldBlockId == 316)
                        paymentInfo.BankAccountType = elementItem.FieldItem.FieldData.Data.ToString().Trim();

                    if (elementItem.FieldBlockId == (int)cEnum.FieldBlock.ACCOUNTHTYPE || elementItem.FieldBlockId == 317)
                        paymentInfo.BankAccountHolderType = elementItem.FieldItem.FieldData.Data.ToString().Trim();

                    // Only the card-type dropdown block reaches the code below.
                    if (elementItem.FieldBlockId != (int)cEnum.FieldBlock.CCTYPEDROPDN && elementItem.FieldBlockId != 310)
                        continue;

                    // Each of the six known types sets both PaymentType and CardType. BBPAY
                    // differs, setting "bbspcreditcard" and "credit card". An unknown value leaves
                    // both unchanged, which makes SubmitPayment refuse a positive charge.
                    switch (Convert.ToInt32(elementItem.FieldItem.FieldData.Data))
                    {
                        case (int)cEnum.CCType.Visa:
                            paymentInfo.PaymentType = "visa";
                            paymentInfo.CardType = "visa";
                            break;
                        case (int)cEnum.CCType.MasterCard:
                            paymentInfo.PaymentType = "mastercard";
                            paymentInfo.CardType = "mastercard";
                            break;
                        case (int)cEnum.CCType.Discover:
                            paymentInfo.PaymentType = "discover";
                            paymentInfo.CardType = "discover";
                            break;
                        case (int)cEnum.CCType.Amex:
                            paymentInfo.PaymentType = "american express";
                            paymentInfo.CardType = "american express";
                            break;
                        case (int)cEnum.CCType.ACH:
                            paymentInfo.PaymentType = "eft";
                            paymentInfo.CardType = "eft";
                            break;
                        case (int)cEnum.CCType.BBPAY:
                            paymentInfo.PaymentType = "bbspcreditcard";
                            paymentInfo.CardType = "credit card";
                            break;
                    }

                    // The comparison ignores case because of ToLower, and a null PaymentType gives
                    // false.
                    paymentInfo.IsEFT = (paymentInfo.PaymentType != null && paymentInfo.PaymentType.ToLower() == "eft");

                    // TransPK comes from the dropdown field's ApplicantDataId, so a form without a
                    // card-type dropdown leaves it at its default.
                    paymentInfo.TransPK = Convert.ToInt32(elementItem.FieldItem.FieldData.ApplicantDataId);
                }
            }

            // Now pull the additional things we need from the DB
            paymentInfo.ChargeComment = formType.ChargeComment;
            // The transaction type and category come from the form type, not from anything the
            // applicant entered.
            paymentInfo.TransType = formType.TransType;
            paymentInfo.AppCategoryEnum = formType.AppCategory;

            // Form payments are always set up here as one-off charges.
            paymentInfo.IsRecurrence = false;
            // This XML is what SavePayment later extends and stores, with the CVV blanked and the
            // card or account numbers masked as above.
            paymentInfo.PaymentXML = paymentXmlData.ToString();

            return paymentInfo;
        }


        /// <summary>
        /// Returns the WAIVERED field's FieldData only when that field holds a value. Otherwise it
        /// returns null, which makes WaiverCheck return false and lets payment continue.
        /// </summary>
        protected static IFieldData GetWaiverFromData(SectionItem data)
        {
            IFieldData waiverData = null;

            var fieldElementItem = data.FindFieldByFieldId((int)cEnum.OnlineFormField.WAIVERED);
            if (fieldElementItem != null)
            {
                if (fieldElementItem.HasDataValue())
                {
                    waiverData = fieldElementItem.FieldItem.FieldData;
                }
            }
            return waiverData;
        }
    }
}
