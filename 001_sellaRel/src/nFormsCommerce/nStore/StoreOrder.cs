using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nFormsCommerce.nStore
{
    [DataContract]
    public class StoreOrder : BaseObj
    {
        [DataMember]
        [DALColumn("process_status")]
        [WebApiNotExposed]
        public string ProcessStatus { get; set; }
        [DALColumn("status_id")]
        [WebApiNotExposed]
        [DataMember]
        public int StatusId { get; set; }
        [DataMember]
        [DALColumn("order_status")]
        [WebApiNotExposed]
        public string OrderStatus { get; set; }
        [DataMember]
        [DALColumn("order_number")]
        [WebApiNotExposed]
        public int OrderNumber { get; set; }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("order_name")]
        public string OrderName { get; set; }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("order_date")]
        public DateTime OrderDate { get; set; }
        [DALColumn("email")]
        [DataMember]
        [WebApiNotExposed]
        public string Email { get; set; }
        [DALColumn("phone")]
        [DataMember]
        [WebApiNotExposed]
        public string Phone { get; set; }
        [DataMember]
        [DALColumn("cardname")]
        [WebApiNotExposed]
        public string Cardname { get; set; }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("b_line1")]
        public string BillingAddressLine1 { get; set; }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("b_line2")]
        public string BillingAddressLine2 { get; set; }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("b_city")]
        public string BillingAddressCity { get; set; }
        [DALColumn("b_zip")]
        [WebApiNotExposed]
        [DataMember]
        public string BillingAddressZip { get; set; }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("b_country")]
        public string BillingAddressCountry { get; set; }
        [DataMember]
        [DALColumn("b_state")]
        [WebApiNotExposed]
        public string BillingAddressState { get; set; }
        [DALColumn("s_name")]
        [DataMember]
        [WebApiNotExposed]
        public string ShippingName { get; set; }
        [WebApiNotExposed]
        [DALColumn("s_line1")]
        [DataMember]
        public string ShippingAddressLine1 { get; set; }
        [DataMember]
        [DALColumn("s_line2")]
        [WebApiNotExposed]
        public string ShippingAddressLine2 { get; set; }
        [DALColumn("s_city")]
        [WebApiNotExposed]
        [DataMember]
        public string ShippingAddressCity { get; set; }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("s_zip")]
        public string ShippingAddressZip { get; set; }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("s_country")]
        public string ShippingAddressCountry { get; set; }
        [DataMember]
        [DALColumn("s_state")]
        [WebApiNotExposed]
        public string ShippingAddressState { get; set; }
        [DALColumn("notes")]
        [DataMember]
        [WebApiNotExposed]
        public string Notes { get; set; }
        [DALColumn("cardtype")]
        [WebApiNotExposed]
        [DataMember]
        public string CardType { get; set; }
        [DataMember]
        [DALColumn("cardnumber")]
        [WebApiNotExposed]
        public string CardNumber { get; set; }
        [DataMember]
        [WebApiNotExposed]
        [DALColumn("paymentmethod")]
        public string PaymentMethod { get; set; }
        [WebApiNotExposed]
        [DALColumn("student_account")]
        [DataMember]
        public string StudentAccount { get; set; }

        [IgnoreDataMember]
        [WebApiNotExposed]
        public string CardNumberEncrypted
        {
            get
            {
                return sellaRel.nTools.cEncryption.DecryptTripleDES(this.CardNumber);
            }
        }
        [DataMember]
        public bool CardNumberIsEncrypted { get { return CardNumberEncrypted.Length > 0; } }

        /// <summary>
        /// Get credit card verification number.
        /// </summary>
        [DataMember]
        [DALColumn("ccv")]
        [WebApiNotExposed]
        public string Ccv { get; set; }
        /// <summary>
        /// Get expiration date.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("exp_date")]
        [DataMember]
        public string ExpDate { get; set; }
        [DataMember]
        [DALColumn("user_on_behalf")]
        [WebApiNotExposed]
        public string UserOnBehalf { get; set; }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("trans_id")]
        public string TransId { get; set; }
        [WebApiNotExposed]
        [DALColumn("trans_result")]
        [DataMember]
        public string TransResult { get; set; }
        [DALColumn("can_edit")]
        [WebApiNotExposed]
        [DataMember]
        public bool CanEdit { get; set; }

        /// <summary>
        /// Returns a collection of StoreOrder object based on filter values passed in.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="application_id">application id</param>
        /// <param name="status_id">order status</param>
        /// <param name="show_failed">list all failed orders.  Overrides status filter.</param>
        /// <param name="reservation_id">course section id</param>
        /// <param name="order_type">type of order: storecat(0), course(1), event(2)</param>
        /// <param name="from_date">filter from date</param>
        /// <param name="to_date">filter to date</param>
        public static List<StoreOrder> StoreOrderView(int schoolId, int application_id, int status_id, bool show_failed, int reservation_id, Int16 order_type, DateTime from_date, DateTime to_date)
        {
            var dr = DbProviderFactory.GetDbProvider(schoolId).StoreOrderView(application_id, status_id, show_failed, reservation_id, order_type, from_date, to_date);
            var item = FillList<StoreOrder>(dr);
            return item;
        }

        /// <summary>
        /// Returns a collection of StoreOrder object based on filter values passed in.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="application_id">application id</param>
        /// <param name="status_id">order status</param>
        /// <param name="show_failed">list all failed orders.  Overrides status filter.</param>
        /// <param name="reservation_id">course section id</param>
        /// <param name="order_type">type of order: storecat(0), course(1), event(2)</param>
        /// <param name="loggedInUserId">logged in user id</param>
        /// <param name="from_date">filter from date</param>
        /// <param name="to_date">filter to date</param>
        public static List<StoreOrder> StoreOrderView(int schoolId, int application_id, int status_id, bool show_failed, int reservation_id, Int16 order_type, DateTime from_date, DateTime to_date, int loggedInUserId)
        {
            var dr = DbProviderFactory.GetDbProvider(schoolId).StoreOrderView(application_id, status_id, show_failed, reservation_id, order_type, from_date, to_date);
            var item = FillList<StoreOrder>(dr);
            return item;
        }

        /// <summary>
        /// Gets the general information about the parent and student.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="applicationId">application id</param>
        /// <param name="orderNumber">order number</param>
        /// <param name="isFailure">failed or successful order</param>
        /// <param name="viewerId">viewer user id</param>
        public static StoreOrder StoreOrderInfoView(int schoolId, int applicationId, int orderNumber, bool isFailure, int viewerId)
        {
            var dr = DbProviderFactory.GetDbProvider(schoolId).StoreOrderInfoView(applicationId, orderNumber, isFailure, viewerId);
            var item = FillType<StoreOrder>(dr);
            return item;
        }

        /// <summary>
        /// Gets the general information about the parent and student.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="userId">current active user id</param>
        /// <param name="userOnBeHalf">parent id: puser</param>
        public static DataSet StoreOrderUserInfoView(int schoolId, int userId, int userOnBeHalf)
        {
            var dr = DbProviderFactory.GetDbProvider(schoolId).StoreOrderUserInfoView(userId, userOnBeHalf);
            return dr;
        }

        /// <summary>
        /// Updates the status of the order and the credit card number.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="order_num">order number</param>
        /// <param name="status_id">order status</param>
        /// <param name="cardnum">credit card number associated to the order.  If the student does not wish to
        /// keep the cc associated with their account in the future, value should be empty.</param>
        /// <param name="orderinfo_xml">order information from parent</param>
        /// <param name="modified_user">id of logged in user; 0 for parent</param>
        /// <param name="iteminfo_xml">xml of items ordered</param>
        public static void StoreOrderUpdate(int schoolId, int order_num, int status_id, string cardnum, string orderinfo_xml, int modified_user, string iteminfo_xml)
        {
            DbProviderFactory.GetDbProvider(schoolId).StoreOrderUpdate(order_num, status_id, cardnum, orderinfo_xml, modified_user, iteminfo_xml);
        }

        /// <summary>
        /// Delete specified order.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="application_id">application id</param>
        /// <param name="order_num">order num to delete</param>
        /// <param name="is_failure">indicates whether order is in failure table.</param>
        public static void StoreOrderDelete(int schoolId, int application_id, int order_num, bool is_failure)
        {
            DbProviderFactory.GetDbProvider(schoolId).StoreOrderDelete(application_id, order_num, is_failure);
        }

        /// <summary>
        /// Sort list by order date in ascending or descending order.
        /// </summary>
        /// <param name="lOrder">list of orders</param>
        /// <param name="dir">direction of sort</param>
        public static void SortDate(ref List<StoreOrder> lOrder, char dir)
        {
            lOrder.Sort(
                delegate(StoreOrder a, StoreOrder b)
                {
                    return (dir.Equals('a')) ? a.OrderDate.CompareTo(b.OrderDate) : a.OrderDate.CompareTo(b.OrderDate) * -1;
                }
            );
        }

        /// <summary>
        /// Sort list by order number in ascending or descending order.
        /// </summary>
        /// <param name="lOrder">list of orders</param>
        /// <param name="dir">direction of sort</param>
        public static void SorOrderNum(ref List<StoreOrder> lOrder, char dir)
        {
            lOrder.Sort(
                delegate(StoreOrder a, StoreOrder b)
                {
                    return (dir.Equals('a')) ? a.OrderNumber.CompareTo(b.OrderNumber) : a.OrderNumber.CompareTo(b.OrderNumber) * -1;
                }
            );
        }

        /// <summary>
        /// Sort list by order name in ascending or descending order.
        /// </summary>
        /// <param name="lOrder">list of orders</param>
        /// <param name="dir">direction of sort</param>
        public static void SortOrderName(ref List<StoreOrder> lOrder, char dir)
        {
            lOrder.Sort(
                delegate(StoreOrder a, StoreOrder b)
                {
                    return (dir.Equals('a')) ? a.OrderName.CompareTo(b.OrderName) : a.OrderName.CompareTo(b.OrderName) * -1;
                }
            );
        }

        /// <summary>
        /// Sort list by email of user in ascending or descending order.
        /// </summary>
        /// <param name="lOrder">list of orders</param>
        /// <param name="dir">direction of sort</param>
        public static void SortEmail(ref List<StoreOrder> lOrder, char dir)
        {
            lOrder.Sort(
                delegate(StoreOrder a, StoreOrder b)
                {
                    return (dir.Equals('a')) ? a.Email.CompareTo(b.Email) : a.Email.CompareTo(b.Email) * -1;
                }
            );
        }

        /// <summary>
        /// Sort list by order status type in ascending or descending order.
        /// </summary>
        /// <param name="lOrder">list of orders</param>
        /// <param name="dir">direction of sort</param>
        public static void SortOrderStatus(ref List<StoreOrder> lOrder, char dir)
        {
            lOrder.Sort(
                delegate(StoreOrder a, StoreOrder b)
                {
                    return (dir.Equals('a')) ? a.OrderStatus.CompareTo(b.OrderStatus) : a.OrderStatus.CompareTo(b.OrderStatus) * -1;
                }
            );
        }

        /// <summary>
        /// Sort list by credit card processing status type in ascending or descending order.
        /// </summary>
        /// <param name="lOrder">list of orders</param>
        /// <param name="dir">direction of sort</param>
        public static void SortCCStatus(ref List<StoreOrder> lOrder, char dir)
        {
            lOrder.Sort(
                delegate(StoreOrder a, StoreOrder b)
                {
                    return (dir.Equals('a')) ? a.ProcessStatus.CompareTo(b.ProcessStatus) : a.ProcessStatus.CompareTo(b.ProcessStatus) * -1;
                }
            );
        }
    }
}
