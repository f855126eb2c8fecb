/*
 * Represents a store order as a flat record of status, contact, billing, shipping, payment and
 * transaction values, and offers static calls that load, update and delete orders through a
 * per-school data provider. Every data method first resolves an IDbDataProviderForFormsCommerce
 * from DbProviderFactory using the schoolId, then either maps the returned reader into StoreOrder
 * objects with cCBO or passes the call straight through. Lists returned by StoreOrderView can then
 * be reordered in place with the sort helpers, each of which takes a direction character.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;
using System.Data;
using System.Xml.Serialization;

namespace sellaRel.nFormsCommerce.nStore
{
    /// <summary>
    /// A single order row; each stored property carries a DALColumn attribute naming its database
    /// column, and most are also marked WebApiNotExposed.
    /// </summary>
    public class StoreOrder : BaseObj
    {

        #region _property

        /// <summary>
        /// Status fields: ProcessStatus is the key that SortCCStatus orders by, while OrderStatus
        /// and StatusId are kept separately.
        /// </summary>
        string _processStatus;
        [WebApiNotExposed]
        [DALColumn("process_status")]
        public string ProcessStatus
        {
            get { return _processStatus; }
            set { _processStatus = value; }
        }

        int _statusId;
        [WebApiNotExposed]
        [DALColumn("status_id")]
        public int StatusId
        {
            get { return _statusId; }
            set { _statusId = value; }
        }

        string _orderStatus;
        [WebApiNotExposed]
        [DALColumn("order_status")]
        public string OrderStatus
        {
            get { return _orderStatus; }
            set { _orderStatus = value; }
        }

        /// <summary>
        /// OrderNumber identifies the order within an application; StoreOrderInfoView,
        /// StoreOrderUpdate and StoreOrderDelete all take an order number of this kind.
        /// </summary>
        int _orderNumber;
        [WebApiNotExposed]
        [DALColumn("order_number")]
        public int OrderNumber
        {
            get { return _orderNumber; }
            set { _orderNumber = value; }
        }

        string _orderName;
        [WebApiNotExposed]
        [DALColumn("order_name")]
        public string OrderName
        {
            get { return _orderName; }
            set { _orderName = value; }
        }

        /// <summary>
        /// OrderDate is a non-nullable DateTime, so an order that has never been loaded or set
        /// holds DateTime.MinValue here.
        /// </summary>
        DateTime _orderDate;
        [WebApiNotExposed]
        [DALColumn("order_date")]
        public DateTime OrderDate
        {
            get { return _orderDate; }
            set { _orderDate = value; }
        }

        string _email;
        [WebApiNotExposed]
        [DALColumn("email")]
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        string _phone;
        [WebApiNotExposed]
        [DALColumn("phone")]
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }


        /// <summary>
        /// The billing block maps to the b_ columns and the shipping block further down maps to the
        /// matching s_ columns.
        /// </summary>
        string _cardname;
        [WebApiNotExposed]
        [DALColumn("cardname")]
        public string Cardname
        {
            get { return _cardname; }
            set { _cardname = value; }
        }

        string _billingAddressLine1;
        [WebApiNotExposed]
        [DALColumn("b_line1")]
        public string BillingAddressLine1
        {
            get { return _billingAddressLine1; }
            set { _billingAddressLine1 = value; }
        }

        string _billingAddressLine2;
        [WebApiNotExposed]
        [DALColumn("b_line2")]
        public string BillingAddressLine2
        {
            get { return _billingAddressLine2; }
            set { _billingAddressLine2 = value; }
        }

        string _billingAddressCity;
        [WebApiNotExposed]
        [DALColumn("b_city")]
        public string BillingAddressCity
        {
            get { return _billingAddressCity; }
            set { _billingAddressCity = value; }
        }


        string _billingAddressZip;
        [WebApiNotExposed]
        [DALColumn("b_zip")]
        public string BillingAddressZip
        {
            get { return _billingAddressZip; }
            set { _billingAddressZip = value; }
        }

        string _billingAddressCountry;
        [WebApiNotExposed]
        [DALColumn("b_country")]
        public string BillingAddressCountry
        {
            get { return _billingAddressCountry; }
            set { _billingAddressCountry = value; }
        }

        string _billingAddressState;
        [WebApiNotExposed]
        [DALColumn("b_state")]
        public string BillingAddressState
        {
            get { return _billingAddressState; }
            set { _billingAddressState = value; }
        }



        string _shippingName;
        [WebApiNotExposed]
        [DALColumn("s_name")]
        public string ShippingName
        {
            get { return _shippingName; }
            set { _shippingName = value; }
        }

        string _shippingAddressLine1;
        [WebApiNotExposed]
        [DALColumn("s_line1")]
        public string ShippingAddressLine1
        {
            get { return _shippingAddressLine1; }
            set { _shippingAddressLine1 = value; }
        }

        string _shippingAddressLine2;
        [WebApiNotExposed]
        [DALColumn("s_line2")]
        public string ShippingAddressLine2
        {
            get { return _shippingAddressLine2; }
            set { _shippingAddressLine2 = value; }
        }

        string _shippingAddressCity;
        [WebApiNotExposed]
        [DALColumn("s_city")]
        public string ShippingAddressCity
        {
            get { return _shippingAddressCity; }
            set { _shippingAddressCity = value; }
        }


        string _shippingAddressZip;
        [WebApiNotExposed]
        [DALColumn("s_zip")]
        public string ShippingAddressZip
        {
            get { return _shippingAddressZip; }
            set { _shippingAddressZip = value; }
        }

        string _shippingAddressCountry;
        [WebApiNotExposed]
        [DALColumn("s_country")]
        public string ShippingAddressCountry
        {
            get { return _shippingAddressCountry; }
            set { _shippingAddressCountry = value; }
        }

        string _shippingAddressState;
        [WebApiNotExposed]
        [DALColumn("s_state")]
        public string ShippingAddressState
        {
            get { return _shippingAddressState; }
            set { _shippingAddressState = value; }
        }

        string _notes;
        [WebApiNotExposed]
        [DALColumn("notes")]
        public string Notes
        {
            get { return _notes; }
            set { _notes = value; }
        }


        /// <summary>
        /// Payment fields are stored as plain strings exactly as read from or written to their
        /// columns; nothing in this class formats or validates them.
        /// </summary>
        string _cardType;
        [WebApiNotExposed]
        [DALColumn("cardtype")]
        public string CardType
        {
            get { return _cardType; }
            set { _cardType = value; }
        }

        string _cardNumber;
        [WebApiNotExposed]
        [DALColumn("cardnumber")]
        public string CardNumber
        {
            get { return _cardNumber; }
            set { _cardNumber = value; }
        }

        string _paymentMethod;
        [WebApiNotExposed]
        [DALColumn("paymentmethod")]
        public string PaymentMethod
        {
            get { return _paymentMethod; }
            set { _paymentMethod = value; }
        }

        /// <summary>
        /// Holds the value of the student_account column as a string.
        /// </summary>
        string _studentAccount;

        [WebApiNotExposed]
        [DALColumn("student_account")]
        public string StudentAccount
        {
            get { return _studentAccount; }
            set { _studentAccount = value; }
        }

        /// <summary>
        /// Computed property with no DALColumn attribute, so no column is mapped to it; it is
        /// recalculated from CardNumber on every read.
        /// </summary>
        [WebApiNotExposed]
        public string CardNumberEncrypted
        {
            // Returns the output of nTools.cEncryption.DecryptTripleDES applied to the current
            // CardNumber value.
            get { return nTools.cEncryption.DecryptTripleDES(CardNumber); }

        }

        /// <summary>
        /// Unlike the stored properties, this one carries no WebApiNotExposed attribute.
        /// </summary>
        public bool CardNumberIsEncrypted
        {
            // True when the DecryptTripleDES result for CardNumber has at least one character, and
            // false when it is empty.
            get { return CardNumberEncrypted.Length > 0; }
        }


        string _ccv;
        [WebApiNotExposed]
        [DALColumn("ccv")]
        public string Ccv
        {
            get { return _ccv; }
            set { _ccv = value; }
        }

        string _expDate;
        [WebApiNotExposed]
        [DALColumn("exp_date")]
        public string ExpDate
        {
            get { return _expDate; }
            set { _expDate = value; }
        }


        /// <summary>
        /// Stores the user_on_behalf column as a string, while StoreOrderUserInfoView receives the
        /// on-behalf user as an int.
        /// </summary>
        string _userOnBehalf;
        [WebApiNotExposed]
        [DALColumn("user_on_behalf")]
        public string UserOnBehalf
        {
            get { return _userOnBehalf; }
            set { _userOnBehalf = value; }
        }

        /// <summary>
        /// TransId and TransResult hold the values of the trans_id and trans_result columns.
        /// </summary>
        string _transId;
        [WebApiNotExposed]
        [DALColumn("trans_id")]
        public string TransId
        {
            get { return _transId; }
            set { _transId = value; }
        }

        string _transResult;
        [WebApiNotExposed]
        [DALColumn("trans_result")]
        public string TransResult
        {
            get { return _transResult; }
            set { _transResult = value; }
        }

        /// <summary>
        /// Boolean read from can_edit.
        /// </summary>
        bool _canEdit;
        [WebApiNotExposed]
        [DALColumn("can_edit")]
        public bool CanEdit
        {
            get { return _canEdit; }
            set { _canEdit = value; }
        }
        #endregion

        /*------------------------------------------------------------------------------------------------*/

        #region _make object


        public static List<StoreOrder> StoreOrderView(int schoolId, int application_id, int status_id, bool show_failed, int reservation_id, short order_type, DateTime from_date, DateTime to_date)
            {

            // The provider is chosen per school, so the same query runs against whichever store
            // the factory returns for this schoolId.
            IDbDataProviderForFormsCommerce DbProvider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            // All filters are forwarded unchanged, and the provider applies them to produce the
            // reader.
            IDataReader reader = (DbProvider.StoreOrderView(application_id, status_id, show_failed, reservation_id, order_type, from_date, to_date));
            // cCBO.FillList turns the reader into a list of StoreOrder objects, and the method
            // returns that list as it is.
            List<StoreOrder> pStore = cCBO.FillList<StoreOrder>(reader);
            return pStore;
        }

		/// <summary>
		/// This Function is an overload of the StoreOrderView Function. It exists so that we can add logging.
		/// </summary>
		public static List<StoreOrder> StoreOrderView(int schoolId, int application_id, int status_id, bool show_failed, int reservation_id, short order_type, DateTime from_date, DateTime to_date, int loggedInUserId) {
			// The log entry is written before the provider is contacted, so a load is recorded
			// even if the query that follows throws.
			quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "StoreOrderView", clEnum.cEnum.ActionType.Load);
			// From here on the steps are the same as in the overload without logging.
			IDbDataProviderForFormsCommerce DbProvider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
			IDataReader reader = (DbProvider.StoreOrderView(application_id, status_id, show_failed, reservation_id, order_type, from_date, to_date));
			List<StoreOrder> pStore = cCBO.FillList<StoreOrder>(reader);
			return pStore;
		}
        /*------------------------------------------------------------------------------------------------*/


        public static StoreOrder StoreOrderInfoView(int schoolId, int applicationId, int orderNumber,bool isFailure, int viewerId)
        {
            // Loads a single order identified by application, order number and failure flag, with
            // the viewer id passed on to the provider.
            IDbDataProviderForFormsCommerce DbProvider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            // cCBO.FillType maps the provider's result into one StoreOrder.
            return cCBO.FillType<StoreOrder>(DbProvider.StoreOrderInfoView(applicationId, orderNumber,isFailure, viewerId));
        }
        /*------------------------------------------------------------------------------------------------*/

        public static DataSet StoreOrderUserInfoView(int schoolId, int userId, int userOnBeHalf)
        {
            // Unlike the other loaders, this result is not mapped into StoreOrder objects.
            IDbDataProviderForFormsCommerce DbProvider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            // Returns the provider's DataSet untouched, so callers read its tables and columns
            // directly.
            return DbProvider.StoreOrderUserInfoView(userId,userOnBeHalf);
        }

        /*------------------------------------------------------------------------------------------------*/
        public static void StoreOrderUpdate(int schoolId, int order_num, int status_id, string cardnum, string orderinfo_xml, int modified_user, string iteminfo_xml)
        {
            // The order and item details travel as two XML strings that this method passes through
            // without parsing.
            IDbDataProviderForFormsCommerce DbProvider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            // The order's status, card number and modifying user are written in the same provider
            // call as the XML payloads.
            DbProvider.StoreOrderUpdate(order_num, status_id, cardnum, orderinfo_xml, modified_user, iteminfo_xml);
        }
        /*------------------------------------------------------------------------------------------------*/
        public static void StoreOrderDelete(int schoolId, int application_id, int order_num, bool is_failure)
        {
            // The is_failure flag is forwarded to the provider together with the application and
            // order number.
            IDbDataProviderForFormsCommerce DbProvider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            DbProvider.StoreOrderDelete(application_id, order_num, is_failure);
        }

        #endregion

        #region _Sort_


        /// <summary>
        /// Sorts the caller's list in place with List.Sort, which is not stable, so orders with
        /// equal dates may swap places.
        /// </summary>
        public static void SortDate(ref List<StoreOrder> lOrder, char dir)
        {
            lOrder.Sort(delegate(StoreOrder o1, StoreOrder o2)
            {
                // The character 'a' gives ascending order, and any other character gives
                // descending order by negating the comparison; for OrderDate values d1 earlier
                // than d2, 'a' puts d1 first and 'd' puts d2 first.
                if (dir.Equals('a')) { return o1.OrderDate.CompareTo(o2.OrderDate); } else { return (o1.OrderDate.CompareTo(o2.OrderDate) * -1); }
            });
        }

        /// <summary>
        /// Same pattern as SortDate, keyed on OrderNumber; for orders 7 and 3, 'a' yields 3,7 and
        /// any other character yields 7,3.
        /// </summary>
        public static void SorOrderNum(ref List<StoreOrder> lOrder, char dir)
        {
            lOrder.Sort(delegate(StoreOrder o1, StoreOrder o2)
            {
                if (dir.Equals('a')) { return o1.OrderNumber.CompareTo(o2.OrderNumber); } else { return (o1.OrderNumber.CompareTo(o2.OrderNumber) * -1); }
            });
        }

        /// <summary>
        /// Uses string.CompareTo, which is culture-sensitive, so the ordering of OrderName values
        /// follows the current culture.
        /// </summary>
        public static void SortOrderName(ref List<StoreOrder> lOrder, char dir)
        {
            lOrder.Sort(delegate(StoreOrder o1, StoreOrder o2)
            {
                if (dir.Equals('a')) { return o1.OrderName.CompareTo(o2.OrderName); } else { return (o1.OrderName.CompareTo(o2.OrderName) * -1); }
            });
        }

        /// <summary>
        /// Orders by Email with the same 'a'-or-anything-else direction rule.
        /// </summary>
        public static void SortEmail(ref List<StoreOrder> lOrder, char dir)
        {
            lOrder.Sort(delegate(StoreOrder o1, StoreOrder o2)
            {
                if (dir.Equals('a')) { return o1.Email.CompareTo(o2.Email); } else { return (o1.Email.CompareTo(o2.Email) * -1); }
            });
        }

        /// <summary>
        /// Orders by the OrderStatus text, not by the numeric StatusId.
        /// </summary>
        public static void SortOrderStatus(ref List<StoreOrder> lOrder, char dir)
        {
            lOrder.Sort(delegate(StoreOrder o1, StoreOrder o2)
            {
                if (dir.Equals('a')) { return o1.OrderStatus.CompareTo(o2.OrderStatus); } else { return (o1.OrderStatus.CompareTo(o2.OrderStatus) * -1); }
            });
        }

        /// <summary>
        /// Sorts on ProcessStatus.
        /// </summary>
        public static void SortCCStatus(ref List<StoreOrder> lOrder, char dir)
        {
            lOrder.Sort(delegate(StoreOrder o1, StoreOrder o2)
            {
                // Negating a string comparison reverses the order, so for ProcessStatus values "A"
                // and "B" a descending sort puts "B" first.
                if (dir.Equals('a')) { return o1.ProcessStatus.CompareTo(o2.ProcessStatus); } else { return (o1.ProcessStatus.CompareTo(o2.ProcessStatus) * -1); }
            });
        }
        #endregion
    }


}
