/*
 * Models one store catalogue row and moves such rows between callers and the data provider for a
 * given school. Every static data method follows the same path. It resolves the provider from the
 * school id, casts it to the forms-commerce interface and makes one provider call. It then either
 * returns nothing, passes the provider's result back, or turns the returned reader into a list
 * through cCBO.FillList. One class serves several row shapes, which is why it carries size, colour
 * and money-total properties beside the product fields. Sorting is offered by four in-place
 * helpers and by the nested SortProduct comparer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using sellaRel;
using NLog;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nFormsCommerce.nStore
{
    /// <summary>
    /// Serialized as a data contract, so only members marked DataMember travel; every public
    /// property here carries that mark, including the three computed read-only ones.
    /// WebApiNotExposed is on every stored property but not on PriceDisplay, SalePriceDisplay or
    /// AddlInfo.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class StoreProduct : BaseObj
    {
        #region Variable Declaration

        /// <summary>
        /// Backing fields for the explicit properties below. No constructor sets them, so a new
        /// instance holds zero, false, null, the enum's zero value and DateTime.MinValue until a
        /// property is assigned.
        /// </summary>
        private int _productId;
        private int _categoryId;
        private string _categoryName;
        private string _itemName;
        private bool _photoInd;
        private string _imgZoom;
        private int _zoomHeight;
        private int _zoomWidth;
        private string _imgThumb;
        private int _thumbHeight;
        private int _thumbWidth;
        private string _shortDesc;
        private string _desc;
        private decimal _price;
        private bool _saleItem;
        private decimal _salePrice;
        private string _saleLabel;
        private int _sort;
        private clEnum.cEnum.StoreProductPublishOption _publish;
        private Int16 _gender;
        private string _isbn;
        private bool _featuredItem;
        private decimal _cost;
        private int _inventoryCount;
        private bool _taxInd;
        private clEnum.cEnum.StoreProductShippingOption _shipping;
        private string _feeNumber;
        private string _publisher;
        private string _vendor;
        private string _author;
        private string _edition;
        private string _copyright;
        private DateTime _dateProdAdded;
        private int _sizeColorSort;
        private int _sizeId;
        private string _size;
        private int _colorId;
        private string _color;
        private bool _canDelete;

        #endregion
        #region Properties

        [WebApiNotExposed()]
        [DALColumn("product_id")]
        [System.Runtime.Serialization.DataMember]
        public int ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("category_id")]
        [System.Runtime.Serialization.DataMember]
        public int CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("category_name")]
        [System.Runtime.Serialization.DataMember]
        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }
        /// <summary>
        /// Three DALColumn attributes tie ItemName to a column called name, product_name or
        /// item_name, so result sets that label the product name differently all map to this one
        /// property.
        /// </summary>
        [WebApiNotExposed()]
        [DALColumn("name")]
        [DALColumn("product_name")]
        [DALColumn("item_name")]
        [System.Runtime.Serialization.DataMember]
        public string ItemName
        {
            get { return _itemName; }
            set { _itemName = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("photo_ind")]
        [System.Runtime.Serialization.DataMember]
        public bool PhotoInd
        {
            get { return _photoInd; }
            set { _photoInd = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("img_zoom")]
        [System.Runtime.Serialization.DataMember]
        public string ZoomImage
        {
            get { return _imgZoom; }
            set { _imgZoom = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("zoom_height")]
        [System.Runtime.Serialization.DataMember]
        public int ZoomHeight
        {
            get { return _zoomHeight; }
            set { _zoomHeight = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("zoom_width")]
        [System.Runtime.Serialization.DataMember]
        public int ZoomWidth
        {
            get { return _zoomWidth; }
            set { _zoomWidth = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("img_thumb")]
        [System.Runtime.Serialization.DataMember]
        public string ThumbImage
        {
            get { return _imgThumb; }
            set { _imgThumb = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("thumb_height")]
        [System.Runtime.Serialization.DataMember]
        public int ThumbHeight
        {
            get { return _thumbHeight; }
            set { _thumbHeight = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("thumb_width")]
        [System.Runtime.Serialization.DataMember]
        public int ThumbWidth
        {
            get { return _thumbWidth; }
            set { _thumbWidth = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("short_descrip")]
        [System.Runtime.Serialization.DataMember]
        public string ShortDesc
        {
            get { return _shortDesc; }
            set { _shortDesc = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("description")]
        [System.Runtime.Serialization.DataMember]
        public string Description
        {
            get { return _desc; }
            set { _desc = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("price")]
        [System.Runtime.Serialization.DataMember]
        public decimal Price
        {
            get { return _price; }
            set { _price = value; }
        }
        /// <summary>
        /// get a display ready formated price
        /// </summary>
        /// <value></value>
        /// <returns>the product price with a currency symbol</returns>
        [System.Runtime.Serialization.DataMember]
        public string PriceDisplay
        {
            // The C format uses the current thread culture's currency symbol and decimal places,
            // so a Price of 12.5 shows as $12.50 under en-US, and the same value renders
            // differently under another culture.
            get { return String.Format("{0:C}", Price); }
        }
        [WebApiNotExposed()]
        [DALColumn("sale_item")]
        [System.Runtime.Serialization.DataMember]
        public bool SaleItem
        {
            get { return _saleItem; }
            set { _saleItem = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("sale_price")]
        [System.Runtime.Serialization.DataMember]
        public decimal SalePrice
        {
            get { return _salePrice; }
            set { _salePrice = value; }
        }
        /// <summary>
        /// get a display ready formated sale price
        /// </summary>
        /// <value></value>
        /// <returns>the product sale price with a currency symbol</returns>
        [System.Runtime.Serialization.DataMember]
        public string SalePriceDisplay
        {
            // Empty unless SaleItem is true, so a SalePrice stored on an item not flagged for sale
            // never shows. With SaleItem true and SalePrice 9.99, it formats like PriceDisplay,
            // e.g. $9.99 under en-US.
            get { return SaleItem ? String.Format("{0:C}", SalePrice) : String.Empty; }
        }
        [WebApiNotExposed()]
        [DALColumn("sale_label")]
        [System.Runtime.Serialization.DataMember]
        public string SaleLabel
        {
            get { return _saleLabel; }
            set { _saleLabel = value; }
        }
        /// <summary>
        /// Filled from either a sort or a listorder column, and used as the primary key in
        /// SortProduct.Compare ahead of whatever field that comparer is given.
        /// </summary>
        [WebApiNotExposed()]
        [DALColumn("sort")]
        [DALColumn("listorder")]
        [System.Runtime.Serialization.DataMember]
        public int Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("publish")]
        [System.Runtime.Serialization.DataMember]
        public clEnum.cEnum.StoreProductPublishOption Publish
        {
            get { return _publish; }
            set { _publish = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("gender")]
        [System.Runtime.Serialization.DataMember]
        public Int16 Gender
        {
            get { return _gender; }
            set { _gender = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("isbn")]
        [System.Runtime.Serialization.DataMember]
        public string ISBN
        {
            get { return _isbn; }
            set { _isbn = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("featured_item")]
        [System.Runtime.Serialization.DataMember]
        public bool FeaturedItem
        {
            get { return _featuredItem; }
            set { _featuredItem = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("cost")]
        [System.Runtime.Serialization.DataMember]
        public decimal Cost
        {
            get { return _cost; }
            set { _cost = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("inventory_count")]
        [System.Runtime.Serialization.DataMember]
        public int InventoryCount
        {
            get { return _inventoryCount; }
            set { _inventoryCount = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("tax_ind")]
        [System.Runtime.Serialization.DataMember]
        public bool TaxInd
        {
            get { return _taxInd; }
            set { _taxInd = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("shipping")]
        [System.Runtime.Serialization.DataMember]
        public clEnum.cEnum.StoreProductShippingOption Shipping
        {
            get { return _shipping; }
            set { _shipping = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("fee_number")]
        [System.Runtime.Serialization.DataMember]
        public string FeeNumber
        {
            get { return _feeNumber; }
            set { _feeNumber = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("publisher")]
        [System.Runtime.Serialization.DataMember]
        public string Publisher
        {
            get { return _publisher; }
            set { _publisher = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("vendor")]
        [System.Runtime.Serialization.DataMember]
        public string Vendor
        {
            get { return _vendor; }
            set { _vendor = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("author")]
        [System.Runtime.Serialization.DataMember]
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("edition")]
        [System.Runtime.Serialization.DataMember]
        public string Edition
        {
            get { return _edition; }
            set { _edition = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("copyright")]
        [System.Runtime.Serialization.DataMember]
        public string Copyright
        {
            get { return _copyright; }
            set { _copyright = value; }
        }

        [WebApiNotExposed()]
        [DALColumn("can_delete")]
        [System.Runtime.Serialization.DataMember]
        public bool CanDeleteProduct
        {
            get { return _canDelete; }
            set { _canDelete = value; }
        }

        /// <summary>
        /// Ties to either date_entered or date_product_added, and StoreCatalogItemSave sends this
        /// value back with the other product fields.
        /// </summary>
        [WebApiNotExposed()]
        [DALColumn("date_entered")]
        [DALColumn("date_product_added")]
        [System.Runtime.Serialization.DataMember]
        public DateTime DateProductAdded
        {
            get { return _dateProdAdded; }
            set { _dateProdAdded = value; }
        }
        /// <summary>
        /// Maps sort_order and is separate from Sort; SortProduct never reads it.
        /// </summary>
        [WebApiNotExposed()]
        [DALColumn("sort_order")]
        [System.Runtime.Serialization.DataMember]
        public int SizeColorSort
        {
            get { return _sizeColorSort; }
            set { _sizeColorSort = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("size_id")]
        [System.Runtime.Serialization.DataMember]
        public int SizeId
        {
            get { return _sizeId; }
            set { _sizeId = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("size")]
        [System.Runtime.Serialization.DataMember]
        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("color_id")]
        [System.Runtime.Serialization.DataMember]
        public int ColorId
        {
            get { return _colorId; }
            set { _colorId = value; }
        }
        [WebApiNotExposed()]
        [DALColumn("color")]
        [System.Runtime.Serialization.DataMember]
        public string Color
        {
            get { return _color; }
            set { _color = value; }
        }

        /// <summary>
        /// Subtotal, Tax, Total and Balance are auto-properties with no backing field. SortProduct
        /// compares all four numerically.
        /// </summary>
        [DALColumn("subtotal")]
        [WebApiNotExposed()]
        [System.Runtime.Serialization.DataMemberAttribute] 
        public decimal Subtotal { get; set; }

        [WebApiNotExposed()]
        [DALColumn("tax")]
        [System.Runtime.Serialization.DataMemberAttribute] 
        public Decimal Tax { get; set; }

        [WebApiNotExposed()]
        [DALColumn("total")]
        [System.Runtime.Serialization.DataMemberAttribute] 
        public Decimal Total { get; set; }

        [WebApiNotExposed()]
        [DALColumn("balance")]
        [System.Runtime.Serialization.DataMemberAttribute] 
        public Decimal Balance { get; set; }

        [WebApiNotExposed()]
        [DALColumn("group_name")]
        [System.Runtime.Serialization.DataMemberAttribute] 
        public string GroupName { get; set; }

        [WebApiNotExposed()]
        [DALColumn("required")]
        [System.Runtime.Serialization.DataMemberAttribute] 
        public bool Required { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string AddlInfo { 
            get
            {
                string info = string.Empty;
                if (!String.IsNullOrEmpty(Description))
                {
                    info += String.Format("{0}<br>", Description);
                }
                if (!String.IsNullOrEmpty(ISBN))
                {
                    info += String.Format("ISBN: {0}<br>", ISBN);
                }
                if (!String.IsNullOrEmpty(Publisher))
                {
                    info += String.Format("Publisher: {0}<br>", Publisher);
                }
                if (!String.IsNullOrEmpty(Vendor))
                {
                    info += String.Format("Vendor: {0}<br>", Vendor);
                }
                if (!String.IsNullOrEmpty(Author))
                {
                    info += String.Format("Author: {0}<br>", Author);
                }
                if (!String.IsNullOrEmpty(Edition))
                {
                    info += String.Format("Edition: {0}<br>", Edition);
                }
                if (!String.IsNullOrEmpty(Copyright))
                {
                    info += String.Format("Copyright: {0}<br>", Copyright);
                }

                return info;
            }
        }

        #endregion
        #region Methods


        #region NEW API METHODS

        /// <summary>
        /// Returns the catalogue rows for one category through the user view, with ispublic
        /// forwarded unchanged. The cast to IDbDataProviderForFormsCommerce throws
        /// InvalidCastException if the school's provider does not implement that interface, and the
        /// same holds for every data method below.
        /// </summary>
        public static List<StoreProduct> StoreCatalogUserView(int schoolId, int category_id, bool ispublic)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = provider.StoreCatalogUserView(category_id, ispublic);

            // FillList turns the provider's reader into StoreProduct objects; the list is returned
            // without further changes.
            List<StoreProduct> li = cCBO.FillList<StoreProduct>(dr);
            return li;
        }

        /// <summary>
        /// isManager chooses between two provider calls with different inputs. Managers go through
        /// StoreCatalogViewManager with category_id and user_xml, and ispublic is not passed.
        /// Everyone else goes through StoreCatalogView with category_id and ispublic, and user_xml
        /// is not passed. Both readers feed the same FillList, so both result sets become
        /// StoreProduct lists.
        /// </summary>
        public static List<StoreProduct> StoreCatalogView(int schoolId, int category_id, bool ispublic, string user_xml, bool isManager)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr;
            if (isManager)
            {
                dr = provider.StoreCatalogViewManager(category_id, user_xml);
            }
            else
            {
                dr = provider.StoreCatalogView(category_id, ispublic);
            }

            List<StoreProduct> li = cCBO.FillList<StoreProduct>(dr);
            return li;
        }

        /// <summary>
        /// Takes the same branch on isManager and makes the same provider calls as the overload
        /// above.
        /// </summary>
        public static List<StoreProduct> StoreCatalogView(int schoolId, int category_id, bool ispublic, string user_xml, bool isManager, int loggedInUserId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr;
            if (isManager)
            {
                dr = provider.StoreCatalogViewManager(category_id, user_xml);
            }
            else
            {
                dr = provider.StoreCatalogView(category_id, ispublic);
            }

            List<StoreProduct> li = cCBO.FillList<StoreProduct>(dr);
            return li;
        }

        /// <summary>
        /// Loads the rows for one product id into a list, so callers take the item from the list
        /// rather than receiving a single object.
        /// </summary>
        public static List<StoreProduct> StoreCatalogItemView(int schoolId, int product_id)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = provider.StoreCatalogItemView(product_id);
            List<StoreProduct> li = cCBO.FillList<StoreProduct>(dr);
            return li;
        }

        /// <summary>
        /// Makes the same provider call with the same product_id as the overload above.
        /// </summary>
        public static List<StoreProduct> StoreCatalogItemView(int schoolId, int product_id, int loggedInUserId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = provider.StoreCatalogItemView(product_id);
            List<StoreProduct> li = cCBO.FillList<StoreProduct>(dr);
            return li;
        }

        /// <summary>
        /// Copies the product's stored fields into the provider's save call in the provider's
        /// positional order. logo_xml and last_modify_user_id sit between Description and Shipping,
        /// and group_assoc_xml comes last. Many neighbouring arguments share a type, so a swapped
        /// argument would still compile; the order must match the provider signature. Image, size,
        /// colour, CanDeleteProduct and money-total properties are not sent. The result goes
        /// through Convert.ToInt32, which throws on non-numeric or out-of-range values.
        /// </summary>
        public static int StoreCatalogItemSave(int schoolId, string logo_xml, string group_assoc_xml, StoreProduct cat, int last_modify_user_id)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            return Convert.ToInt32(provider.StoreCatalogItemSave(cat.ProductId, cat.DateProductAdded, cat.ItemName, cat.Publish, cat.FeaturedItem, cat.TaxInd, cat.CategoryId, cat.Gender, cat.InventoryCount, cat.Sort, cat.Price, cat.Cost, cat.SaleItem, cat.SaleLabel, cat.SalePrice, cat.ShortDesc, cat.Description, logo_xml, last_modify_user_id, cat.Shipping, cat.FeeNumber, cat.ISBN, cat.Publisher, cat.Vendor, cat.Author, cat.Edition, cat.Copyright, group_assoc_xml));
        }

        /// <summary>
        /// Uses the same field mapping, argument order and Convert.ToInt32 conversion as the
        /// overload above.
        /// </summary>
        public static int StoreCatalogItemSave(int schoolId, string logo_xml, string group_assoc_xml, StoreProduct cat, int last_modify_user_id, int loggedInUserId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            return Convert.ToInt32(provider.StoreCatalogItemSave(cat.ProductId, cat.DateProductAdded, cat.ItemName, cat.Publish, cat.FeaturedItem, cat.TaxInd, cat.CategoryId, cat.Gender, cat.InventoryCount, cat.Sort, cat.Price, cat.Cost, cat.SaleItem, cat.SaleLabel, cat.SalePrice, cat.ShortDesc, cat.Description, logo_xml, last_modify_user_id, cat.Shipping, cat.FeeNumber, cat.ISBN, cat.Publisher, cat.Vendor, cat.Author, cat.Edition, cat.Copyright, group_assoc_xml));
        }

        /// <summary>
        /// Hands the thumbnail and full-size XML straight to the provider for product_id, along
        /// with last_modify_user_id. Nothing is returned to say what was removed.
        /// </summary>
        public static void StoreCatalogItemImageDelete(int schoolId, int product_id, int last_modify_user_id, string thumbXml, string fullXml)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            provider.StoreCatalogItemImageDelete(product_id, last_modify_user_id, thumbXml, fullXml);

        }

        /// <summary>
        /// Makes the same provider call with the same arguments as the overload above.
        /// </summary>
        public static void StoreCatalogItemImageDelete(int schoolId, int product_id, int last_modify_user_id, string thumbXml, string fullXml, int loggedInUserId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            provider.StoreCatalogItemImageDelete(product_id, last_modify_user_id, thumbXml, fullXml);

        }

        /// <summary>
        /// Passes the image XML through unchanged and returns the provider's list of DataSets as it
        /// comes; this class does not inspect it or map it into StoreProduct.
        /// </summary>
        public static List<DataSet> StoreCatalogItemImageSave(int schoolId, int product_id,
            int last_modify_user_id, string thumbXml, string fullXml)
        {
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            List<DataSet> result = provider.StoreCatalogItemImageSave(product_id, last_modify_user_id, thumbXml, fullXml);
            return result;
        }

        /// <summary>
        /// Same pass-through as the overload above.
        /// </summary>
        public static List<DataSet> StoreCatalogItemImageSave(int schoolId, int product_id,
            int last_modify_user_id, string thumbXml, string fullXml, int loggedInUserId)
        {
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            List<DataSet> result = provider.StoreCatalogItemImageSave(product_id, last_modify_user_id, thumbXml, fullXml);
            return result;
        }

        /// <summary>
        /// Size rows are mapped into StoreProduct, the same type as catalogue rows, which is why
        /// the class carries SizeId, Size and SizeColorSort.
        /// </summary>
        public static List<StoreProduct> StoreCatalogItemSizeView(int schoolId, int product_id)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = provider.StoreCatalogItemSizeView(product_id);
            List<StoreProduct> li = cCBO.FillList<StoreProduct>(dr);
            return li;
        }

        /// <summary>
        /// Makes the same provider call as the overload above.
        /// </summary>
        public static List<StoreProduct> StoreCatalogItemSizeView(int schoolId, int product_id, int loggedInUserId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = provider.StoreCatalogItemSizeView(product_id);
            List<StoreProduct> li = cCBO.FillList<StoreProduct>(dr);
            return li;
        }

        /// <summary>
        /// Saves the sizes described by size_xml for product_id in one provider call; the XML is
        /// not checked or parsed here.
        /// </summary>
        public static void StoreCatalogItemSizeSave(int schoolId, int product_id, string size_xml, int last_modify_user_id)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            provider.StoreCatalogItemSizeSave(product_id, size_xml, last_modify_user_id);
        }

        /// <summary>
        /// Makes the same provider call with the same arguments as the overload above.
        /// </summary>
        public static void StoreCatalogItemSizeSave(int schoolId, int product_id, string size_xml, int last_modify_user_id, int loggedInUserId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            provider.StoreCatalogItemSizeSave(product_id, size_xml, last_modify_user_id);
        }       

        /// <summary>
        /// Removes one size, identified by product_id and size_id together, and records
        /// last_modify_user_id with the change.
        /// </summary>
        public static void StoreCatalogItemSizeDelete(int schoolId, int product_id, int size_id, int last_modify_user_id)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            provider.StoreCatalogItemSizeDelete(product_id, size_id, last_modify_user_id);
        }

        /// <summary>
        /// Makes the same provider call with the same arguments as the overload above.
        /// </summary>
        public static void StoreCatalogItemSizeDelete(int schoolId, int product_id, int size_id, int last_modify_user_id, int loggedInUserId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            provider.StoreCatalogItemSizeDelete(product_id, size_id, last_modify_user_id);
        }

        /// <summary>
        /// Colour rows are also mapped into StoreProduct, which is why the class carries ColorId
        /// and Color.
        /// </summary>
        public static List<StoreProduct> StoreCatalogItemColorView(int schoolId, int product_id)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = provider.StoreCatalogItemColorView(product_id);
            List<StoreProduct> li = cCBO.FillList<StoreProduct>(dr);
            return li;
        }

        /// <summary>
        /// Makes the same provider call as the overload above.
        /// </summary>
        public static List<StoreProduct> StoreCatalogItemColorView(int schoolId, int product_id, int loggedInUserId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = provider.StoreCatalogItemColorView(product_id);
            List<StoreProduct> li = cCBO.FillList<StoreProduct>(dr);
            return li;
        }

        /// <summary>
        /// Saves the colours described by color_xml for product_id in one provider call; the XML is
        /// passed through unchecked.
        /// </summary>
        public static void StoreCatalogItemColorSave(int schoolId, int product_id, string color_xml, int last_modify_user_id)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            provider.StoreCatalogItemColorSave(product_id, color_xml, last_modify_user_id);
        }

        /// <summary>
        /// Makes the same provider call with the same arguments as the overload above.
        /// </summary>
        public static void StoreCatalogItemColorSave(int schoolId, int product_id, string color_xml, int last_modify_user_id, int loggedInUserId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            provider.StoreCatalogItemColorSave(product_id, color_xml, last_modify_user_id);
        }       

        /// <summary>
        /// Removes one colour, identified by product_id and color_id together, and records
        /// last_modify_user_id.
        /// </summary>
        public static void StoreCatalogItemColorDelete(int schoolId, int product_id, int color_id, int last_modify_user_id)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            provider.StoreCatalogItemColorDelete(product_id, color_id, last_modify_user_id);
        }

        /// <summary>
        /// Makes the same provider call with the same arguments as the overload above.
        /// </summary>
        public static void StoreCatalogItemColorDelete(int schoolId, int product_id, int color_id, int last_modify_user_id, int loggedInUserId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            provider.StoreCatalogItemColorDelete(product_id, color_id, last_modify_user_id);
        }

        /// <summary>
        /// Deletes by product id alone and, unlike the size and colour deletes, passes no user id.
        /// CanDeleteProduct is not consulted here; the call goes straight to the provider.
        /// </summary>
        public static void StoreCatalogItemDelete(int schoolId, int product_id)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            provider.StoreCatalogItemDelete(product_id);
        }

        /// <summary>
        /// Makes the same provider call as the overload above.
        /// </summary>
        public static void StoreCatalogItemDelete(int schoolId, int product_id, int loggedInUserId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            provider.StoreCatalogItemDelete(product_id);
        }

        /// <summary>
        /// Loads department or sport links, then rewrites each sport_description in place with a
        /// bracketed suffix. When offering_type is 9, the suffix is the season description; for any
        /// other value, it is the level description. A row with sport_description "Soccer" and
        /// season_description "Fall" becomes "Soccer (Fall)" under 9. A null suffix gives "Soccer
        /// ()", because string concatenation treats null as empty.
        /// </summary>
        public static List<StoreProductDeptSport> StoreProductAssocDepartmentGet(int schoolId, int offering_type, int academic_ind, int level_num)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = provider.StoreProductAssocDepartmentGet(offering_type, academic_ind, level_num);

            List<StoreProductDeptSport> li = cCBO.FillList<StoreProductDeptSport>(dr);
            foreach (StoreProductDeptSport sp in li)
            {
                if (offering_type == 9) 
                {
                    sp.sport_description = sp.sport_description + " (" + sp.season_description + ")";
                }
                else
                {
                    sp.sport_description = sp.sport_description + " (" + sp.level_description + ")";
                }
            }

            return li;
        }

        /// <summary>
        /// Applies the same suffix rule as the overload above to a freshly filled list, so repeated
        /// calls never double the suffix on the same objects.
        /// </summary>
        public static List<StoreProductDeptSport> StoreProductAssocDepartmentGet(int schoolId, int offering_type, int academic_ind, int level_num, int loggedInUserId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = provider.StoreProductAssocDepartmentGet(offering_type, academic_ind, level_num);

            List<StoreProductDeptSport> li = cCBO.FillList<StoreProductDeptSport>(dr);
            foreach (StoreProductDeptSport sp in li)
            {
                if (offering_type == 9)
                {
                    sp.sport_description = sp.sport_description + " (" + sp.season_description + ")";
                }
                else
                {
                    sp.sport_description = sp.sport_description + " (" + sp.level_description + ")";
                }
            }

            return li;
        }

        /// <summary>
        /// Loads charge and credit rows for one user, category and school-year label into
        /// StoreProduct objects, whose Subtotal, Tax, Total and Balance properties can hold those
        /// amounts.
        /// </summary>
        public static List<StoreProduct> StoreProductChargesCreditView(int schoolId, int userId, int categoryId, string schoolYearLabel)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = provider.StoreProductChargesCreditView(userId, categoryId, schoolYearLabel);

            List<StoreProduct> li = cCBO.FillList<StoreProduct>(dr);
            return li;

        }

        /// <summary>
        /// Loads material rows for one user and reservation into StoreProduct objects through the
        /// same FillList path.
        /// </summary>
        public static List<StoreProduct> StoreProductMaterialsView(int schoolId, int userId, int reservationId)
        {
            // Get DB provider
            IDbDataProviderForFormsCommerce provider = (IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dr = provider.StoreProductMaterialsView(userId, reservationId);

            List<StoreProduct> li = cCBO.FillList<StoreProduct>(dr);
            return li;

        }
    #endregion
        #endregion
        #region Static Methods
        /// <summary>
        /// Sorts the list in place by ItemName with String.CompareTo, which uses the current
        /// culture. List.Sort is not stable, so items with equal names may swap relative order. A
        /// null ItemName makes the sort throw when that item is the left operand of a comparison.
        /// </summary>
        public static void SortAscItemName(ref List<StoreProduct> lCat)
        {
            lCat.Sort(delegate(StoreProduct a, StoreProduct b) { return (a.ItemName.CompareTo(b.ItemName)); });
        }
        /// <summary>
        /// Multiplying by -1 reverses the ascending result, so "Apple" before "Bread" becomes
        /// "Bread" before "Apple".
        /// </summary>
        public static void SortDescItemName(ref List<StoreProduct> lCat)
        {
            lCat.Sort(delegate(StoreProduct a, StoreProduct b) { return (a.ItemName.CompareTo(b.ItemName) * -1); });
        }
        /// <summary>
        /// The same in-place, culture-aware, unstable sort, keyed on CategoryName, with the same
        /// behaviour for a null left operand.
        /// </summary>
        public static void SortAscCat(ref List<StoreProduct> lCat)
        {
            lCat.Sort(delegate(StoreProduct a, StoreProduct b) { return (a.CategoryName.CompareTo(b.CategoryName)); });
        }
        /// <summary>
        /// The descending form of the category sort, reversed by the same multiply by -1.
        /// </summary>
        public static void SortDescCat(ref List<StoreProduct> lCat)
        {
            lCat.Sort(delegate(StoreProduct a, StoreProduct b) { return (a.CategoryName.CompareTo(b.CategoryName) * -1); });
        }
        #endregion
        #region Sorting Classes
        /// <summary>
        /// Comparer for List.Sort that always orders by Sort ascending first and uses the named
        /// field only to break ties, so the chosen direction never overrides the Sort order.
        /// </summary>
        public class SortProduct : IComparer<StoreProduct>
        {
            #region Enums
            public enum SortType { asc, desc };
            #endregion
            #region Construstor
            /// <summary>
            /// field must be the exact, case-sensitive name of a public StoreProduct property,
            /// because Compare looks it up by reflection. A name that matches nothing makes
            /// GetProperty return null, and the comparison then throws.
            /// </summary>
            public SortProduct(string field, SortType sort)
            {
                f = field;
                s = sort;
            }
            #endregion
            #region Fields
            private String f;
            private SortType s;
            #endregion
            #region Methods
            /// <summary>
            /// x.Sort 1 against y.Sort 2 gives -1 whatever the direction. With equal Sort, field
            /// "Price" and prices 5 and 8, the result is -1, and desc turns it into 1. Only when
            /// the field also ties does ProductId decide, and desc flips that too.
            /// </summary>
            public int Compare(StoreProduct x, StoreProduct y)
            {
                int retval = (x.Sort.CompareTo(y.Sort));

                if (retval == 0)
                {
                    switch (f)
                    {
                        // Price, Tax, Total, Subtotal, Cost, SalePrice, Balance and InventoryCount
                        // are converted and compared as decimals, so 9.50 sorts before 10.00.
                        case "Price":
                        case "Tax":
                        case "Total":
                        case "Subtotal":
                        case "Cost":
                        case "SalePrice":
                        case "Balance":
                        case "InventoryCount":
                            // GetProperty runs on every comparison, so sorting n items repeats the
                            // reflection lookup roughly n log n times.
                            decimal xval = Convert.ToDecimal(x.GetType().GetProperty(f).GetValue(x, null));
                            decimal yval = Convert.ToDecimal(y.GetType().GetProperty(f).GetValue(y, null));
                            retval = xval.CompareTo(yval);
                            break;

                        // DateProductAdded compares as DateTime, earliest first before any desc
                        // flip.
                        case "DateProductAdded":
                            DateTime xdate = (DateTime)(x.GetType().GetProperty(f).GetValue(x, null));
                            DateTime ydate = (DateTime)(y.GetType().GetProperty(f).GetValue(y, null));
                            retval = xdate.CompareTo(ydate);
                            break;

                        // Any other field is compared through Convert.ToString with culture-aware
                        // string comparison, so non-text values order as text. Booleans put
                        // "False" before "True", an enum such as Publish orders by member name,
                        // and a null value orders as an empty string.
                        default:
                            string xstring = Convert.ToString(x.GetType().GetProperty(f).GetValue(x, null));
                            string ystring = Convert.ToString(y.GetType().GetProperty(f).GetValue(y, null));
                            retval = xstring.CompareTo(ystring);
                            break;
                    }

                    // ProductId settles any remaining tie, so two rows with equal Sort and an
                    // equal field still get a fixed order.
                    if (retval == 0)
                        retval = (x.ProductId.CompareTo(y.ProductId));

                    // Applied only inside the tie branch, so desc flips the field and ProductId
                    // result but never the Sort comparison above.
                    if (s == SortType.desc) retval *= -1;
                }

                return retval;
            }
            #endregion
        }
        #endregion
    }
}
