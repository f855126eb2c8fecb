using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using quateBex;
using System.Data;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;

namespace sellaRel.nFormsCommerce.nStore
{
    [DataContract]
    public class StoreCart : BaseObj
    {
        private int _storeCartId;
        private int _productId;
        private int _quantity;
        private string _size;
        private string _color;
        private string _logo;
        private DateTime _insertDate;
        private string _imgZoom;
        private string _imgThumb;
        private string _productName;
        private string _productDesc;
        private decimal _priceEach;
        private decimal _regPrice;
        private decimal _regPriceDisp;
        private bool _saleItem;
        private string _saleLabel;
        private decimal _salePrice;
        private clEnum.cEnum.StoreProductShippingOption _productShipping;
        private Int16 _storecatShipping;
        private bool _taxItem;
        private int _roleId;
        private int _parentRoleId;
        private string _roleDesc;
        private string _category;
        private bool _orderedInd;

        #region Properties
        [DataMember]
        [DALColumn("store_cart_id")]
        [WebApiNotExposed]
        public int StoreCartId
        {
            get { return _storeCartId; }
            set { _storeCartId = value; }
        }
        [XmlAttribute("id")]
        [DALColumn("product_id")]
        [DataMember]
        [WebApiNotExposed]
        public int ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }
        [DALColumn("size")]
        [WebApiNotExposed]
        [DataMember]
        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }
        [DataMember]
        [DALColumn("color")]
        [WebApiNotExposed]
        public string Color
        {
            get { return _color; }
            set { _color = value; }
        }
        [DataMember]
        [WebApiNotExposed]
        [DALColumn("logo")]
        public string Logo
        {
            get { return _logo; }
            set { _logo = value; }
        }
        [WebApiNotExposed]
        [DALColumn("product_quantity")]
        [DALColumn("quantity")]
        [XmlAttribute("qty")]
        [DataMember]
        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        [WebApiNotExposed]
        [DALColumn("insert_date")]
        public DateTime InsertDate
        {
            get { return _insertDate; }
            set { _insertDate = value; }
        }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("img_zoom")]
        public string ImgZoom
        {
            get { return _imgZoom; }
            set { _imgZoom = value; }
        }
        [WebApiNotExposed]
        [DataMember]
        public string ImgZoomUrl
        {
            get
            {
                return (!string.IsNullOrEmpty(ImgZoom)) ? string.Format("/ftpimages/{0}/store/{1}", school_id, ImgZoom) : string.Empty;
            }
        }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("img_thumb")]
        public string ImgThumb
        {
            get { return _imgThumb; }
            set { _imgThumb = value; }
        }
        [DataMember]
        [WebApiNotExposed]
        public string ImgThumbUrl
        {
            get
            {
                return (!string.IsNullOrEmpty(ImgThumb)) ? string.Format("/ftpimages/{0}/store/{1}", school_id, ImgThumb) : string.Empty;
            }
        }
        [WebApiNotExposed]
        [DALColumn("product_name")]
        [DataMember]
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }
        [DALColumn("product_desc")]
        [DALColumn("description")]
        [DataMember]
        [WebApiNotExposed]
        public string ProductDesc
        {
            get { return _productDesc; }
            set { _productDesc = value; }
        }
        [WebApiNotExposed]
        [DALColumn("short_description")]
        [DataMember]
        public string ShortDescription { get; set; }
        [DALColumn("price_each")]
        [DALColumn("price")]
        [WebApiNotExposed]
        [DataMember]
        public decimal PriceEach
        {
            get { return _priceEach; }
            set { _priceEach = value; }
        }
        [DALColumn("sale_item")]
        [WebApiNotExposed]
        [DataMember]
        public bool SaleItem
        {
            get { return _saleItem; }
            set { _saleItem = value; }
        }
        [DataMember]
        [DALColumn("sale_label")]
        [WebApiNotExposed]
        public string SaleLabel
        {
            get { return _saleLabel; }
            set { _saleLabel = value; }
        }
        [DALColumn("sale_price")]
        [WebApiNotExposed]
        [DataMember]
        public decimal SalePrice
        {
            get { return _salePrice; }
            set { _salePrice = value; }
        }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("reg_price")]
        public decimal RegPrice
        {
            get { return _regPrice; }
            set { _regPrice = value; }
        }
        [DataMember]
        [DALColumn("reg_price_disp")]
        [WebApiNotExposed]
        public decimal RegPriceDisp
        {
            get { return _regPriceDisp; }
            set { _regPriceDisp = value; }
        }
        [DataMember]
        [WebApiNotExposed]
        [DALColumn("product_shipping")]
        public clEnum.cEnum.StoreProductShippingOption ProductShipping
        {
            get { return _productShipping; }
            set { _productShipping = value; }
        }
        [DataMember]
        [WebApiNotExposed]
        public string ProductShippingLabel
        {
            get
            {
                switch (ProductShipping)
                {
                    case clEnum.cEnum.StoreProductShippingOption.Pickup:
                        return "Pickup Only";
                    case clEnum.cEnum.StoreProductShippingOption.Ship:
                        return "Ship Only";
                    default:
                        return string.Empty;
                }
            }
        }
        [DataMember]
        [WebApiNotExposed]
        [DALColumn("shipping")]
        [XmlAttribute("ship")]
        public Int16 StoreCartShipping
        {
            get { return _storecatShipping; }
            set { _storecatShipping = value; }
        }
        [WebApiNotExposed]
        [DALColumn("tax_item")]
        [DataMember]
        public bool TaxItem
        {
            get { return _taxItem; }
            set { _taxItem = value; }
        }
        [WebApiNotExposed]
        [DALColumn("date_entered")]
        public DateTime DateEntered { get; set; }
        [DALColumn("isbn")]
        [WebApiNotExposed]
        [DataMember]
        public bool Isbn { get; set; }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("tax")]
        public int Tax { get; set; }
        [WebApiNotExposed]
        [DataMember]
        [DALColumn("total")]
        public decimal Total { get; set; }
        [DALColumn("sort_order")]
        [DataMember]
        [WebApiNotExposed]
        public int SortOrder { get; set; }
        [DALColumn("role_id")]
        [WebApiNotExposed]
        public int RoleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }
        [DALColumn("parent_role_id")]
        [WebApiNotExposed]
        public int ParentRoleId
        {
            get { return _parentRoleId; }
            set { _parentRoleId = value; }
        }
        [WebApiNotExposed]
        [DALColumn("role_description")]
        public string RoleDescription
        {
            get { return _roleDesc; }
            set { _roleDesc = value; }
        }
        [DALColumn("category")]
        [WebApiNotExposed]
        [DataMember]
        public string CategoryName
        {
            get { return _category; }
            set { _category = value; }
        }
        [DataMember]
        [WebApiNotExposed]
        [DALColumn("required")]
        public bool Required { get; set; }
        [DALColumn("ordered_ind")]
        [WebApiNotExposed]
        [DataMember]
        public bool ItemOrdered
        {
            get { return _orderedInd; }
            set { _orderedInd = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Add items to the shopping cart.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="cart_guid">the cart guid defining a unique student.  If a guest hasn't logged in yet, guid is generated</param>
        /// <param name="cart_xml">xml of shopping cart items</param>
        public static void StoreCartAdd(int schoolId, string cart_guid, string cart_xml)
        {
            if (ValidateCartQty(cart_xml))
            {
                DbProviderFactory.GetDbProvider(schoolId).StoreCartAdd(cart_guid, cart_xml);
            }
            else
            {
                throw new Exception("Qty value must be greater than zero.");
            }
        }

        /// <summary>
        /// Add items to the shopping cart.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="cart_guid">the cart guid defining a unique student.  If a guest hasn't logged in yet, guid is generated</param>
        /// <param name="cart_xml">xml of shopping cart items</param>
        ///<param name="loggedInUserId">logged in user id</param>
        public static void StoreCartAdd(int schoolId, string cart_guid, string cart_xml, int loggedInUserId)
        {
            if (ValidateCartQty(cart_xml))
            {
                DbProviderFactory.GetDbProvider(schoolId).StoreCartAdd(cart_guid, cart_xml);
            }
            else
            {
                throw new Exception("Qty value must be greater than zero.");
            }
        }

        /// <summary>
        /// View contents of shopping cart
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="cart_guid">cart guid</param>
        /// <returns>StoreCart object</returns>
        public static List<StoreCart> StoreCartView(int schoolId, string cart_guid)
        {
            var dr = DbProviderFactory.GetDbProvider(schoolId).StoreCartView(cart_guid);
            var item = FillList<StoreCart>(dr);

            if (item != null)
            {
                foreach (var i in item)
                {
                    i.school_id = schoolId;
                }
            }
            return item;
        }

        /// <summary>
        /// View contents of shopping cart
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="cart_guid">cart guid</param>
        /// <param name="loggedInUserId">logged in user id</param>
        /// <returns>StoreCart object</returns>
        public static List<StoreCart> StoreCartView(int schoolId, string cart_guid, int loggedInUserId)
        {
            var dr = DbProviderFactory.GetDbProvider(schoolId).StoreCartView(cart_guid);
            var item = FillList<StoreCart>(dr);

            if (item != null)
            {
                foreach (var i in item)
                {
                    i.school_id = schoolId;
                }
            }
            return item;
        }

        /// <summary>
        /// Remove item from shopping cart.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="cart_guid">cart guid</param>
        public static void StoreCartRemove(int schoolId, string cart_guid, int cart_id)
        {
            DbProviderFactory.GetDbProvider(schoolId).StoreCartRemove(cart_guid, cart_id);
        }

        /// <summary>
        /// Remove item from shopping cart.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="cart_guid">cart guid</param>
        /// <param name="loggedInUserId">logged in user id</param>
        public static void StoreCartRemove(int schoolId, string cart_guid, int cart_id, int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(schoolId).StoreCartRemove(cart_guid, cart_id);
        }

        /// <summary>
        /// Modify shopping cart items.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="cart_guid">cart guid</param>
        /// <param name="cart_xml">the xml of the shopping cart items</param>
        public static void StoreCartUpdate(int schoolId, string cart_guid, string cart_xml)
        {
            if (ValidateCartQty(cart_xml))
            {
                DbProviderFactory.GetDbProvider(schoolId).StoreCartUpdate(cart_guid, cart_xml);
            }
            else
            {
                throw new Exception("Qty value must be greater than zero.");
            }
        }

        /// <summary>
        /// Modify shopping cart items.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="cart_guid">cart guid</param>
        /// <param name="cart_xml">the xml of the shopping cart items</param>
        /// <param name="loggedInUserId">logged in user id</param>
        public static void StoreCartUpdate(int schoolId, string cart_guid, string cart_xml, int loggedInUserId)
        {
            if (ValidateCartQty(cart_xml))
            {
                DbProviderFactory.GetDbProvider(schoolId).StoreCartUpdate(cart_guid, cart_xml);
            }
            else
            {
                throw new Exception("Qty value must be greater than zero.");
            }
        }

        /// <summary>
        /// Save order to database and return the order number.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="cart_guid">cart guid</param>
        /// <param name="orderinfo_xml">the xml of the order information</param>
        /// <param name="iteminfo_xml">the xml of the items ordered</param>
        /// <param name="multi_order">indicates whether this should be stored in an existing order or into a new one</param>
        /// <param name="category_id">category id of storecat</param>
        /// <returns>order id</returns>
        public static int StoreOrderSave(int schoolId, string cart_guid, string orderinfo_xml, string iteminfo_xml, bool multi_order, int category_id, int is_complete)
        {
            var order_num = DbProviderFactory.GetDbProvider(schoolId).StoreOrderSave(cart_guid, orderinfo_xml, iteminfo_xml, multi_order, category_id, is_complete);
            return order_num;
        }

        /// <summary>
        /// Save order to database and return the order number.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="cart_guid">cart guid</param>
        /// <param name="orderinfo_xml">the xml of the order information</param>
        /// <param name="iteminfo_xml">the xml of the items ordered</param>
        /// <param name="multi_order">indicates whether this should be stored in an existing order or into a new one</param>
        /// <param name="loggedInUserId">logged in user id</param>
        /// <param name="category_id">category id of storecat</param>
        /// <returns>order id</returns>
        public static int StoreOrderSave(int schoolId, string cart_guid, string orderinfo_xml, string iteminfo_xml, bool multi_order, int loggedInUserId, int category_id, int is_complete)
        {
            var order_num = DbProviderFactory.GetDbProvider(schoolId).StoreOrderSave(cart_guid, orderinfo_xml, iteminfo_xml, multi_order, category_id, is_complete);
            return order_num;
        }

        /// <summary>
        /// View ordered items for a given order
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="application_id">application id</param>
        /// <param name="order_number">order number of saved order</param>
        /// <returns>list of items in given order</returns>
        public static List<StoreCart> StoreOrderItemsView(int schoolId, int application_id, int order_number, bool is_failure, bool is_submitted)
        {
            var dr = DbProviderFactory.GetDbProvider(schoolId).StoreOrderItemsView(application_id, order_number, is_failure, is_submitted);
            var item = FillList<StoreCart>(dr);
            return item;
        }

        /// <summary>
        /// View ordered items for a given order
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <param name="application_id">application id</param>
        /// <param name="order_number">order number of saved order</param>
        /// <param name="loggedInUserId">logged in user id</param>
        /// <returns>list of items in given order</returns>
        public static List<StoreCart> StoreOrderItemsView(int schoolId, int application_id, int order_number, bool is_failure, bool is_submitted, int loggedInUserId)
        {
            var dr = DbProviderFactory.GetDbProvider(schoolId).StoreOrderItemsView(application_id, order_number, is_failure, is_submitted);
            var item = FillList<StoreCart>(dr);
            return item;
        }

        /// <summary>
        /// Get the roles used by store orders.
        /// </summary>
        /// <param name="schoolId">school id</param>
        /// <returns>list of store order roles</returns>
        public static List<StoreCart> StoreOrderRoleGet(int schoolId)
        {
            var dr = DbProviderFactory.GetDbProvider(schoolId).StoreOrderRoleGet();
            return FillList<StoreCart>(dr);
        }

        /// <summary>
        /// Returns a list of items that have been ordered.
        /// </summary>
        public static List<StoreCart> GetItemsOrdered(List<StoreCart> cart)
        {
            return cart.FindAll(i => i.ItemOrdered);
        }

        /// <summary>
        /// Returns a list of items that have not been ordered.
        /// </summary>
        public static List<StoreCart> GetItemsUnOrdered(List<StoreCart> cart)
        {
            return cart.FindAll(i => !i.ItemOrdered);
        }

        /// <summary>
        /// Returns the shopping cart item in xml.
        /// </summary>
        public string GetXML()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("CART");

                writer.WriteStartElement("ITEM");
                writer.WriteAttributeString("cartID", StoreCartId.ToString());
                writer.WriteAttributeString("prodID", ProductId.ToString());
                writer.WriteAttributeString("qty", Quantity.ToString());
                if (!string.IsNullOrEmpty(Size))
                {
                    writer.WriteAttributeString("size", Size.ToString());
                }
                if (!string.IsNullOrEmpty(Color))
                {
                    writer.WriteAttributeString("color", Color.ToString());
                }
                if (!string.IsNullOrEmpty(Logo))
                {
                    writer.WriteAttributeString("logo", Logo.ToString());
                }
                writer.WriteAttributeString("shp", StoreCartShipping.ToString());
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            return sb.ToString();
        }

        private static bool ValidateCartQty(string cart_xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(cart_xml);
            var item = doc.GetElementsByTagName("ITEM");
            foreach (XmlNode node in item)
            {
                var qty = node.Attributes.GetNamedItem("qty").Value;
                var num = 0;
                if (!int.TryParse(qty, out num) || num <= 0)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        // Members that only StoreCart.2.cs had (that copy stays out of the build).
        public static int StoreOrderSave(int schoolId, string cart_guid, string orderinfo_xml, string iteminfo_xml, bool multi_order, int category_id)
        {
            int RetStgPK = (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForFormsCommerce).StoreOrderSave(cart_guid, orderinfo_xml, iteminfo_xml, multi_order, category_id);
            return RetStgPK;
        }
    }
}
