/*
 * Holds one store cart or order line, with its columns named through DALColumn attributes, and
 * moves cart XML between callers and the per-school commerce data provider. Add and update first
 * run ValidateCartQty over the cart XML, which needs every ITEM quantity to be a positive whole
 * number; a failing check throws before the provider is called. View and order reads fill
 * instances from provider readers through cCBO.FillList. StoreCartView also stamps each row with
 * the school id, which the image URL properties need. GetXML writes one line in the same CART/ITEM
 * shape that the validator reads. Each public operation has a second overload that takes
 * loggedInUserId and logs the action through cLogger before the provider call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using clEnum = clEnum.cEnum;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nFormsCommerce.nStore
{
    /// <summary>
    /// A row type that serves as a cart line, an order item or a role row, depending on which
    /// static reader method fills it; those methods set the properties from columns.
    /// </summary>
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
        private clEnum.StoreProductShippingOption _productShipping;
        /// <summary>
        /// Backs StoreCartShipping, a short code that is read from the shipping column and written
        /// back to the cart XML as the shp attribute.
        /// </summary>
        private short _storecatShipping;
        private bool _taxItem;
        private int _roleId;
        private int _parentRoleId;
        private string _roleDesc;
        private string _category;
        private bool _orderedInd;

        [WebApiNotExposed]
        [DataMember, DALColumn("store_cart_id")]
        public int StoreCartId
        {
            get { return _storeCartId; }
            set { _storeCartId = value; }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("product_id"), XmlAttribute("id")]
        public int ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("size")]
        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("color")]
        public string Color
        {
            get { return _color; }
            set { _color = value; }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("logo")]
        public string Logo
        {
            get { return _logo; }
            set { _logo = value; }
        }
        
        /// <summary>
        /// Two column names are listed, product_quantity and quantity, so both name the same value;
        /// XML serialization uses qty, the attribute name that ValidateCartQty reads.
        /// </summary>
        [WebApiNotExposed]
        [DataMember, DALColumn("product_quantity"), DALColumn("quantity"), XmlAttribute("qty")]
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
        [DataMember, DALColumn("img_zoom")]
        public string ImgZoom
        {
            get { return _imgZoom; }
            set { _imgZoom = value; }
        }
        
        [WebApiNotExposed]
        [DataMember]
        public string ImgZoomUrl
        {
            // Builds a site-relative path from school_id and the stored file name, e.g. school 12
            // and "cap.jpg" give "/ftpimages/12/store/cap.jpg"; a null or empty name gives an
            // empty string rather than a bare folder path. Only StoreCartView sets school_id on
            // the rows it returns.
            get 
            {
                if (!string.IsNullOrEmpty(ImgZoom))
                {
                    return string.Format("/ftpimages/{0}/store/{1}", school_id, ImgZoom);
                }
                else
                    return string.Empty; 
            }
        }
        
        [WebApiNotExposed]
        [DataMember,DALColumn("img_thumb")]
        public string ImgThumb
        {
            get { return _imgThumb; }
            set { _imgThumb = value; }
        }
        
        [WebApiNotExposed]
        [DataMember]
        public string ImgThumbUrl
        {
            // Same path rule as ImgZoomUrl, applied to the thumbnail file name.
            get
            {
                if (!string.IsNullOrEmpty(ImgThumb))
                {
                    return string.Format("/ftpimages/{0}/store/{1}", school_id, ImgThumb);
                }
                else
                    return string.Empty;
            }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("product_name")]
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("product_desc"), DALColumn("description")]
        public string ProductDesc
        {
            get { return _productDesc; }
            set { _productDesc = value; }
        }

        [WebApiNotExposed]
        [DataMember,DALColumn("short_description")]
        public string ShortDescription { get; set; }        
        
        [WebApiNotExposed]
        [DataMember, DALColumn("price_each"), DALColumn("price")]
        public decimal PriceEach
        {
            get { return _priceEach; }
            set { _priceEach = value; }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("sale_item")]
        public bool SaleItem
        {
            get { return _saleItem; }
            set { _saleItem = value; }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("sale_label")]
        public string SaleLabel
        {
            get { return _saleLabel; }
            set { _saleLabel = value; }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("sale_price")]
        public decimal SalePrice
        {
            get { return _salePrice; }
            set { _salePrice = value; }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("reg_price")]
        public decimal RegPrice
        {
            get { return _regPrice; }
            set { _regPrice = value; }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("reg_price_disp")]
        public decimal RegPriceDisp
        {
            get { return _regPriceDisp; }
            set { _regPriceDisp = value; }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("product_shipping")]
        public clEnum.StoreProductShippingOption ProductShipping
        {
            get { return _productShipping; }
            set { _productShipping = value; }
        }
        
        [WebApiNotExposed]
        [DataMember]
        public string ProductShippingLabel
        {
            // Turns the shipping option into display text; any value other than PickupOnly or
            // ShipOnly yields an empty string, so callers can test for empty to hide the label.
            get
            {
                switch (ProductShipping)
                {
                    case clEnum.StoreProductShippingOption.PickupOnly:
                        return "Pickup Only";
                    case clEnum.StoreProductShippingOption.ShipOnly:
                        return "Ship Only";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Read from the shipping column and serialized under the name ship, while GetXML writes
        /// the same value under shp.
        /// </summary>
        [WebApiNotExposed]
        [DataMember, DALColumn("shipping"), XmlAttribute("ship")]
        public short StoreCartShipping
        {
            get { return _storecatShipping; }
            set { _storecatShipping = value; }
        }
        
        [WebApiNotExposed]
        [DataMember, DALColumn("tax_item")]
        public bool TaxItem
        {
            get { return _taxItem; }
            set { _taxItem = value; }
        }

        [WebApiNotExposed]
        [DALColumn("date_entered")]
        public DateTime DateEntered { get; set; }

        [WebApiNotExposed]
        [DataMember,DALColumn("isbn")]
        public bool Isbn { get; set; }

        [WebApiNotExposed]
        [DataMember, DALColumn("tax")]
        public int Tax { get; set; }

        [WebApiNotExposed]
        [DataMember, DALColumn("total")]
        public decimal Total { get; set; }

        [WebApiNotExposed]
        [DataMember, DALColumn("sort_order")]
        public int SortOrder { get; set; }

        [WebApiNotExposed]
        [DALColumn("role_id")]
        public int RoleId
        {
            get { return _roleId; }
            set { _roleId = value; }
        }

        [WebApiNotExposed]
        [DALColumn("parent_role_id")]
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

        [WebApiNotExposed]
        [DataMember, DALColumn("category")]
        public string CategoryName
        {
            get { return _category; }
            set { _category = value; }
        }        

        [WebApiNotExposed]
        [DataMember, DALColumn("required")]
        public bool Required { get; set; }

        [WebApiNotExposed]
        [DataMember, DALColumn("ordered_ind")]
        public bool ItemOrdered
        {
            get { return _orderedInd; }
            set { _orderedInd = value; }
        }

        //LIST METHODS

        public static void StoreCartAdd(int schoolId, string cart_guid, string cart_xml)
        {
            if (ValidateCartQty(cart_xml))
            {
                IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)(DbProviderFactory.GetDbProvider(schoolId));
                provider.StoreCartAdd(cart_guid, cart_xml);
            }
            else
            {
                throw new Exception("Qty value must be greater than zero.");
            }
        }         
        
        public static void StoreCartAdd(int schoolId, string cart_guid, string cart_xml, int loggedInUserId)
        {
            if (ValidateCartQty(cart_xml))
            {
                // Logging comes after validation, so a rejected cart produces no log entry.
                cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCartAdd", clEnum.ActionType.Update);
                IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)(DbProviderFactory.GetDbProvider(schoolId));
                provider.StoreCartAdd(cart_guid, cart_xml);
            }
            else
            {
                throw new Exception("Qty value must be greater than zero.");
            }
        }        

        /// <summary>
        /// Reads the cart lines for the given cart id and fills them from the reader by column
        /// name.
        /// </summary>
        public static List<StoreCart> StoreCartView(int schoolId, string cart_guid)
        {
            IDataReader reader = (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForFormsCommerce).StoreCartView(cart_guid);
            List<StoreCart> cart = cCBO.FillList<StoreCart>(reader);

            // The null check covers a fill result of null; an empty list simply skips the loop.
            if (cart != null)
            {
                foreach (StoreCart c in cart)
                {
                    // Stamping school_id here is what lets ImgZoomUrl and ImgThumbUrl build paths
                    // for these rows.
                    c.school_id = schoolId;
                }
            }
            
            return cart;
        }
        
        public static List<StoreCart> StoreCartView(int schoolId, string cart_guid, int loggedInUserId)
        {
            // Here the view is logged before the read, so it is recorded even if the read then
            // fails.
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCartView", clEnum.ActionType.View);
            IDataReader reader = (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForFormsCommerce).StoreCartView(cart_guid);
            List<StoreCart> cart = cCBO.FillList<StoreCart>(reader);

            if (cart != null)
            {
                foreach (StoreCart c in cart)
                {
                    c.school_id = schoolId;
                }
            }
            
            return cart;
        }

        /// <summary>
        /// Passes the cart id and line id straight to the provider with no validation; this
        /// overload does not log.
        /// </summary>
        public static void StoreCartRemove(int schoolId, string cart_guid, int cart_id)
        {
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)(DbProviderFactory.GetDbProvider(schoolId));
            provider.StoreCartRemove(cart_guid, cart_id);
        }
        
        public static void StoreCartRemove(int schoolId, string cart_guid, int cart_id, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCartRemove", clEnum.ActionType.Update);
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)(DbProviderFactory.GetDbProvider(schoolId));
            provider.StoreCartRemove(cart_guid, cart_id);
        }

        /// <summary>
        /// Same quantity rule as StoreCartAdd: any ITEM with a quantity that is not a positive
        /// integer throws before the provider update.
        /// </summary>
        public static void StoreCartUpdate(int schoolId, string cart_guid, string cart_xml)
        {
            if (ValidateCartQty(cart_xml))
            {
                IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)(DbProviderFactory.GetDbProvider(schoolId));
                provider.StoreCartUpdate(cart_guid, cart_xml);
            }
            else
            {
                throw new Exception("Qty value must be greater than zero.");
            }
        }

        public static void StoreCartUpdate(int schoolId, string cart_guid, string cart_xml, int loggedInUserId)
        {
            if (ValidateCartQty(cart_xml))
            {
                cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCartUpdate", clEnum.ActionType.Update);
                IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)(DbProviderFactory.GetDbProvider(schoolId));
                provider.StoreCartUpdate(cart_guid, cart_xml);
            }
            else
            {
                throw new Exception("Qty value must be greater than zero.");
            }
        }

        /// <summary>
        /// Passes the order and item XML through unvalidated and returns the provider's integer
        /// result unchanged.
        /// </summary>
        public static int StoreOrderSave(int schoolId, string cart_guid, string orderinfo_xml, string iteminfo_xml, bool multi_order, int category_id)
        {
            int RetStgPK = (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForFormsCommerce).StoreOrderSave(cart_guid, orderinfo_xml, iteminfo_xml, multi_order, category_id);
            return RetStgPK;
        }
        
        /// <summary>
        /// Here loggedInUserId comes before category_id; both are ints, so swapping them still
        /// compiles but logs the wrong user and saves the wrong category.
        /// </summary>
        public static int StoreOrderSave(int schoolId, string cart_guid, string orderinfo_xml, string iteminfo_xml, bool multi_order, int loggedInUserId, int category_id)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreOrderSave", clEnum.ActionType.Update);
            int RetStgPK = (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForFormsCommerce).StoreOrderSave(cart_guid, orderinfo_xml, iteminfo_xml, multi_order, category_id);
            return RetStgPK;
        }

        /// <summary>
        /// Rows come back without school_id set, so their image URL properties use whatever value
        /// school_id already holds.
        /// </summary>
        public static List<StoreCart> StoreOrderItemsView(int schoolId, int application_id, int order_number, bool is_failure, bool is_submitted)
        {
            IDataReader reader = (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForFormsCommerce).StoreOrderItemsView(application_id, order_number, is_failure, is_submitted);
            List<StoreCart> storeItems = cCBO.FillList<StoreCart>(reader);
            return storeItems;
        }
        
        public static List<StoreCart> StoreOrderItemsView(int schoolId, int application_id, int order_number, bool is_failure, bool is_submitted, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreOrderItemsView", clEnum.ActionType.View);
            IDataReader reader = (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForFormsCommerce).StoreOrderItemsView(application_id, order_number, is_failure, is_submitted);
            List<StoreCart> storeItems = cCBO.FillList<StoreCart>(reader);
            return storeItems;
        }

        /// <summary>
        /// Reuses StoreCart as the row type for the role list; this method has no logging overload
        /// and does not set school_id.
        /// </summary>
        public static List<StoreCart> StoreOrderRoleGet(int schoolId)
        {
            IDataReader reader = (DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForFormsCommerce).StoreOrderRoleGet();
            return cCBO.FillList<StoreCart>(reader);
        }

        /// <summary>
        /// Returns a new list of lines flagged as ordered; the input is not changed and must not be
        /// null.
        /// </summary>
        public static List<StoreCart> GetItemsOrdered(List<StoreCart> cart)
        {
            return cart.FindAll(i => i.ItemOrdered == true);
        }

        /// <summary>
        /// The counterpart of GetItemsOrdered; together the two split a cart by ItemOrdered with no
        /// line in both.
        /// </summary>
        public static List<StoreCart> GetItemsUnOrdered(List<StoreCart> cart)
        {
            return cart.FindAll(i => i.ItemOrdered == false);
        }

         /// <summary>
         /// Writes this line as a one-item cart, e.g. cart 5, product 12, qty 2, size "M", no color
         /// or logo, shipping 1 gives &lt;CART&gt;&lt;ITEM cartID="5" prodID="12" qty="2" size="M"
         /// shp="1" /&gt;&lt;/CART&gt;, the shape that the add and update methods accept.
         /// </summary>
         public string GetXML()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            // With CheckCharacters on, a size, color or logo containing characters not allowed in
            // XML makes the writer throw instead of producing bad XML.
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            // Because the declaration is omitted, WriteStartDocument adds no <?xml ...?> prefix,
            // so the result starts directly at <CART>.
            settings.OmitXmlDeclaration = true;
            XmlWriter writer = XmlWriter.Create(sb, settings);

            writer.WriteStartDocument();
            writer.WriteStartElement(@"CART");
            writer.WriteStartElement(@"ITEM");
            
            writer.WriteAttributeString(@"cartID", StoreCartId.ToString());
            writer.WriteAttributeString(@"prodID", ProductId.ToString());
            // qty is always written, so a line with quantity 0 or less yields XML that
            // ValidateCartQty rejects if it is sent back to add or update.
            writer.WriteAttributeString(@"qty", Quantity.ToString());

            // Optional attributes are left out entirely when null or empty, rather than written as
            // empty strings.
            if (!String.IsNullOrEmpty(Size))
            {
                writer.WriteAttributeString(@"size", Size.ToString());
            }
            if (!String.IsNullOrEmpty(Color))
            {
                writer.WriteAttributeString(@"color", Color.ToString());
            }
            if (!String.IsNullOrEmpty(Logo))
            {
                writer.WriteAttributeString(@"logo", Logo.ToString());
            }

            // shp is written even when the code is 0.
            writer.WriteAttributeString(@"shp", StoreCartShipping.ToString());

            writer.WriteEndElement(); //Close <Item>
            writer.WriteEndElement(); //Close <Cart>
            writer.WriteEndDocument();
            // Closing flushes the writer's buffered output into the StringBuilder; reading sb
            // before this could return partial XML.
            writer.Close();

            return (sb.ToString());
        }     

        /// <summary>
        /// Returns true only if every ITEM element, at any depth and matched by exact uppercase
        /// name, has a qty that parses as an int above zero. An XML with no ITEM elements passes,
        /// because the loop never runs.
        /// </summary>
        private static bool ValidateCartQty(string cart_xml)
        {
            XmlDocument doc = new XmlDocument();
            // With a null resolver, LoadXml does not fetch external resources such as DTDs or
            // external entities while parsing caller-supplied XML.
            doc.XmlResolver = null;
            doc.LoadXml(cart_xml);
            XmlNodeList items = doc.GetElementsByTagName("ITEM");
            foreach (XmlNode item in items)
            {
                // An ITEM with no qty attribute makes GetNamedItem return null, so reading Value
                // throws here rather than returning false.
                var qty = item.Attributes.GetNamedItem("qty").Value;
                int n = 0;
                // For example, "3" passes, while "0", "-1", "2.5" and "abc" each fail and stop the
                // check at the first bad item.
                if (!int.TryParse(qty, out n) || n <= 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
