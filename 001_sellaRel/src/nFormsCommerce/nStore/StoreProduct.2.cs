/*
 * Holds one store catalog row and forwards catalog, image, size, color and department calls to a
 * per-school data provider. Each static method resolves the provider with
 * DbProviderFactory.GetDbProvider(schoolId), casts it to IDbDataProviderForFormsCommerce and calls
 * the matching provider method; where rows come back, FillList turns the returned IDataReader into
 * a typed list. Most operations come in pairs: the overload that takes loggedInUserId first
 * records the call through cLogger.LogBLAction as a Read or Write, then makes the same provider
 * call. Read-only properties build display text from the mapped values, and the nested comparer
 * and static helpers reorder product lists.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

#endregion

namespace sellaRel.nFormsCommerce.nStore
{
    /// <summary>
    /// Derives from BaseObj, which supplies the FillList used by every reader-returning method
    /// below. Each mapped property carries one or more DALColumn names that tie it to result
    /// columns.
    /// </summary>
    public class StoreProduct : BaseObj
    {
        /// <summary>
        /// Each backing field below serves exactly one property, and the class reaches these fields
        /// only through those properties.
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
        /// <summary>
        /// _publish and _shipping hold cEnum values, and StoreCatalogItemSave passes them to the
        /// provider as enums, not as numbers.
        /// </summary>
        private cEnum.StoreProductPublishOption _publish;
        private short _gender;
        private string _isbn;
        private bool _featuredItem;
        private decimal _cost;
        private int _inventoryCount;
        private bool _taxInd;
        private cEnum.StoreProductShippingOption _shipping;
        private string _feeNumber;
        private string _publisher;
        private string _vendor;
        private string _author;
        private string _edition;
        private string _copyright;
        /// <summary>
        /// Stays DateTime.MinValue until assigned, and that is the value a save sends if the caller
        /// never sets DateProductAdded.
        /// </summary>
        private DateTime _dateProdAdded;
        /// <summary>
        /// These size and color fields back the properties that the size and color views fill;
        /// StoreCatalogItemSave sends none of them.
        /// </summary>
        private int _sizeColorSort;
        private int _sizeId;
        private string _size;
        private int _colorId;
        private string _color;
        /// <summary>
        /// Backs CanDeleteProduct, which maps the can_delete column, so the property name does not
        /// match the field name.
        /// </summary>
        private bool _canDelete;

        #region Properties
        /// <summary>
        /// ProductId is the first argument of StoreCatalogItemSave, and SortProduct uses it as the
        /// last tie-breaker.
        /// </summary>
        [DALColumn("product_id")][WebApiNotExposed]
        public int ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }
        /// <summary>
        /// CategoryId is sent on save, while CategoryName below is read-side only.
        /// </summary>
        [DALColumn("category_id")][WebApiNotExposed]
        public int CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }
        /// <summary>
        /// SortAscCat and SortDescCat compare this value; the save call does not include it.
        /// </summary>
        [DALColumn("category_name")][WebApiNotExposed]
        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }
        /// <summary>
        /// Three DALColumn names are listed, so this property is associated with product_name,
        /// item_name and name alike. SortAscItemName and SortDescItemName compare it.
        /// </summary>
        [DALColumn("product_name")]
        [DALColumn("item_name")][WebApiNotExposed]
        [DALColumn("name")]
        public string ItemName
        {
            get { return _itemName; }
            set { _itemName = value; }
        }
        /// <summary>
        /// PhotoInd and the zoom and thumbnail fields below are not passed by StoreCatalogItemSave.
        /// Image changes go through StoreCatalogItemImageSave and StoreCatalogItemImageDelete
        /// instead.
        /// </summary>
        [DALColumn("photo_ind")][WebApiNotExposed]
        public bool PhotoInd
        {
            get { return _photoInd; }
            set { _photoInd = value; }
        }
        [DALColumn("img_zoom")][WebApiNotExposed]
        public string ZoomImage
        {
            get { return _imgZoom; }
            set { _imgZoom = value; }
        }
        [DALColumn("zoom_height")][WebApiNotExposed]
        public int ZoomHeight
        {
            get { return _zoomHeight; }
            set { _zoomHeight = value; }
        }
        [DALColumn("zoom_width")][WebApiNotExposed]
        public int ZoomWidth
        {
            get { return _zoomWidth; }
            set { _zoomWidth = value; }
        }
        [DALColumn("img_thumb")][WebApiNotExposed]
        public string ThumbImage
        {
            get { return _imgThumb; }
            set { _imgThumb = value; }
        }
        [DALColumn("thumb_height")][WebApiNotExposed]
        public int ThumbHeight
        {
            get { return _thumbHeight; }
            set { _thumbHeight = value; }
        }
        [DALColumn("thumb_width")][WebApiNotExposed]
        public int ThumbWidth
        {
            get { return _thumbWidth; }
            set { _thumbWidth = value; }
        }
        /// <summary>
        /// ShortDesc and Description are both sent on save. Description also opens the AddlInfo
        /// text.
        /// </summary>
        [DALColumn("short_descrip")][WebApiNotExposed]
        public string ShortDesc
        {
            get { return _shortDesc; }
            set { _shortDesc = value; }
        }
        [WebApiNotExposed]
        [DALColumn("description")]
        public string Description
        {
            get { return _desc; }
            set { _desc = value; }
        }
        [WebApiNotExposed]
        [DALColumn("price")]
        public decimal Price
        {
            get { return _price; }
            set { _price = value; }
        }

        /// <summary>
        /// Formats Price with the "C" currency specifier of the current culture. For example, 12.5
        /// under an en-US culture gives "$12.50". The result depends on the thread culture, not on
        /// the stored data.
        /// </summary>
        public string PriceDisplay
        {
            get { return String.Format("{0:C}", Price); }
        }
        [WebApiNotExposed]
        [DALColumn("sale_item")]
        public bool SaleItem
        {
            get { return _saleItem; }
            set { _saleItem = value; }
        }
        [WebApiNotExposed]
        [DALColumn("sale_price")]
        public decimal SalePrice
        {
            get { return _salePrice; }
            set { _salePrice = value; }
        }

        /// <summary>
        /// Returns an empty string whenever SaleItem is false, even if SalePrice holds a non-zero
        /// amount. With SaleItem true and SalePrice 9.99 under en-US, it gives "$9.99".
        /// </summary>
        public string SalePriceDisplay
        {
            get { return SaleItem ? String.Format("{0:C}", SalePrice) : string.Empty; }
        }
        [DALColumn("sale_label")][WebApiNotExposed]
        public string SaleLabel
        {
            get { return _saleLabel; }
            set { _saleLabel = value; }
        }
        /// <summary>
        /// Listed under both sort and listorder. SortProduct uses it as its primary key, whatever
        /// field that comparer is given.
        /// </summary>
        [DALColumn("sort")]
        [DALColumn("listorder")][WebApiNotExposed]
        public int Sort
        {
            get { return _sort; }
            set { _sort = value; }
        }
        [DALColumn("publish")][WebApiNotExposed]
        public cEnum.StoreProductPublishOption Publish
        {
            get { return _publish; }
            set { _publish = value; }
        }
        /// <summary>
        /// Gender is a short and is passed to the provider on save without conversion.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("gender")]
        public short Gender
        {
            get { return _gender; }
            set { _gender = value; }
        }
        [WebApiNotExposed]
        [DALColumn("isbn")]
        public string ISBN
        {
            get { return _isbn; }
            set { _isbn = value; }
        }
        [DALColumn("featured_item")][WebApiNotExposed]
        public bool FeaturedItem
        {
            get { return _featuredItem; }
            set { _featuredItem = value; }
        }
        [DALColumn("cost")][WebApiNotExposed]
        public decimal Cost
        {
            get { return _cost; }
            set { _cost = value; }
        }
        /// <summary>
        /// InventoryCount is an int, but SortProduct converts it to decimal when it is the chosen
        /// field.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("inventory_count")]
        public int InventoryCount
        {
            get { return _inventoryCount; }
            set { _inventoryCount = value; }
        }
        [WebApiNotExposed]
        [DALColumn("tax_ind")]
        public bool TaxInd
        {
            get { return _taxInd; }
            set { _taxInd = value; }
        }
        [WebApiNotExposed]
        [DALColumn("shipping")]
        public cEnum.StoreProductShippingOption Shipping
        {
            get { return _shipping; }
            set { _shipping = value; }
        }
        [DALColumn("fee_number")][WebApiNotExposed]
        public string FeeNumber
        {
            get { return _feeNumber; }
            set { _feeNumber = value; }
        }
        [WebApiNotExposed]
        [DALColumn("publisher")]
        public string Publisher
        {
            get { return _publisher; }
            set { _publisher = value; }
        }
        [DALColumn("vendor")][WebApiNotExposed]
        public string Vendor
        {
            get { return _vendor; }
            set { _vendor = value; }
        }
        [DALColumn("author")][WebApiNotExposed]
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }
        [DALColumn("edition")][WebApiNotExposed]
        public string Edition
        {
            get { return _edition; }
            set { _edition = value; }
        }
        [DALColumn("copyright")][WebApiNotExposed]
        public string Copyright
        {
            get { return _copyright; }
            set { _copyright = value; }
        }
        /// <summary>
        /// Maps can_delete from result rows. The save call does not send it.
        /// </summary>
        [DALColumn("can_delete")][WebApiNotExposed]
        public bool CanDeleteProduct
        {
            get { return _canDelete; }
            set { _canDelete = value; }
        }
        /// <summary>
        /// Filled from either date_entered or date_product_added. It is the second argument of the
        /// save call.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("date_entered")]
        [DALColumn("date_product_added")]
        public DateTime DateProductAdded
        {
            get { return _dateProdAdded; }
            set { _dateProdAdded = value; }
        }
        /// <summary>
        /// Maps sort_order. This is separate from Sort, which maps sort and listorder.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("sort_order")]
        public int SizeColorSort
        {
            get { return _sizeColorSort; }
            set { _sizeColorSort = value; }
        }
        [WebApiNotExposed]
        [DALColumn("size_id")]
        public int SizeId
        {
            get { return _sizeId; }
            set { _sizeId = value; }
        }
        [WebApiNotExposed]
        [DALColumn("size")]
        public string Size
        {
            get { return _size; }
            set { _size = value; }
        }
        [DALColumn("color_id")][WebApiNotExposed]
        public int ColorId
        {
            get { return _colorId; }
            set { _colorId = value; }
        }
        [WebApiNotExposed]
        [DALColumn("color")]
        public string Color
        {
            get { return _color; }
            set { _color = value; }
        }
        /// <summary>
        /// Subtotal, Tax, Total, Balance, GroupName and Required are read from result rows only.
        /// Subtotal, Tax, Total and Balance are among the numeric fields that SortProduct can
        /// compare.
        /// </summary>
        [WebApiNotExposed]
        [DALColumn("subtotal")]
        public decimal Subtotal { get; set; }
        [DALColumn("tax")][WebApiNotExposed]
        public decimal Tax { get; set; }
        [WebApiNotExposed]
        [DALColumn("total")]
        public decimal Total { get; set; }
        [DALColumn("balance")][WebApiNotExposed]
        public decimal Balance { get; set; }
        [WebApiNotExposed]
        [DALColumn("group_name")]
        public string GroupName { get; set; }
        [WebApiNotExposed]
        [DALColumn("required")]
        public bool Required { get; set; }

        /// <summary>
        /// Builds an HTML fragment from whichever descriptive fields are non-empty, in a fixed
        /// order, ending each with &lt;br&gt;. Null and empty values are skipped. If all of them
        /// are empty, the result is an empty string.
        /// </summary>
        public string AddlInfo
        {
            get
            {
                var ret = string.Empty;

                // Description goes in without a label. Every later field gets a "Name: " prefix
                // before its value.
                if (!string.IsNullOrEmpty(Description))
                {
                    ret += string.Format("{0}<br>", Description);
                }
                if (!String.IsNullOrEmpty(ISBN))
                {
                    ret += string.Format("ISBN: {0}<br>", ISBN);
                }
                if (!String.IsNullOrEmpty(Publisher))
                {
                    ret += string.Format("Publisher: {0}<br>", Publisher);
                }
                if (!String.IsNullOrEmpty(Vendor))
                {
                    ret += string.Format("Vendor: {0}<br>", Vendor);
                }
                if (!String.IsNullOrEmpty(Author))
                {
                    ret += string.Format("Author: {0}<br>", Author);
                }
                if (!String.IsNullOrEmpty(Edition))
                {
                    ret += string.Format("Edition: {0}<br>", Edition);
                }
                if (!String.IsNullOrEmpty(Copyright))
                {
                    ret += string.Format("Copyright: {0}<br>", Copyright);
                }
                // Example: Description "Blue tee", Edition "2nd", others empty, gives "Blue
                // tee<br>Edition: 2nd<br>".
                return ret;
            }
        }
        #endregion

        #region StoreProduct DataLayer Methods

        /// <summary>
        /// Has no logging overload. It passes category_id and ispublic to the provider's user-view
        /// query and maps every returned row.
        /// </summary>
        public static List<StoreProduct> StoreCatalogUserView(int schoolId, int category_id, bool ispublic)
        {
            IDataReader dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogUserView(category_id, ispublic);
            List<StoreProduct> items = FillList<StoreProduct>(dr);
            return items;
        }

        /// <summary>
        /// isManager picks the provider call. The manager query receives user_xml and ignores
        /// ispublic, while the regular query receives ispublic and ignores user_xml.
        /// </summary>
        public static List<StoreProduct> StoreCatalogView(int schoolId, int category_id, bool ispublic, string user_xml, bool isManager)
        {
            IDataReader dr;
            if (isManager)
            {
                dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogViewManager(category_id, user_xml);
            }
            else
            {
                dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogView(category_id, ispublic);
            }
            List<StoreProduct> items = FillList<StoreProduct>(dr);
            return items;
        }

        /// <summary>
        /// Same branching as the overload above. The action is logged before the provider call, so
        /// a call that later throws is still recorded as a Read.
        /// </summary>
        public static List<StoreProduct> StoreCatalogView(int schoolId, int category_id, bool ispublic, string user_xml, bool isManager, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogView", cEnum.ActionType.Read);            
            IDataReader dr;
            if (isManager)
            {
                dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogViewManager(category_id, user_xml);
            }
            else
            {
                dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogView(category_id, ispublic);
            }
            List<StoreProduct> items = FillList<StoreProduct>(dr);
            return items;
        }


        /// <summary>
        /// Takes a single product_id but returns a list. Callers get however many rows the provider
        /// yields, which may be none.
        /// </summary>
        public static List<StoreProduct> StoreCatalogItemView(int schoolId, int product_id)
        {
            IDataReader dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemView(product_id);
            List<StoreProduct> items = FillList<StoreProduct>(dr);
            return items;
        }

        public static List<StoreProduct> StoreCatalogItemView(int schoolId, int product_id, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemView", cEnum.ActionType.Read);
            IDataReader dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemView(product_id);
            List<StoreProduct> items = FillList<StoreProduct>(dr);
            return items;
        }

        /// <summary>
        /// Sends the product's fields to the provider in the exact positional order its
        /// StoreCatalogItemSave signature expects. logo_xml and last_modify_user_id sit between
        /// Description and Shipping, and group_assoc_xml comes last, so reordering any argument
        /// changes what is saved. Whatever the provider returns goes through Convert.ToInt32, which
        /// throws if that value cannot be converted.
        /// </summary>
        public static int StoreCatalogItemSave(int schoolId, string logo_xml, string group_assoc_xml, StoreProduct cat, int last_modify_user_id)
        {
            return
                Convert.ToInt32(
                    ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemSave(cat.ProductId,
                                                                                      cat.DateProductAdded,
                                                                                      cat.ItemName,
                                                                                      cat.Publish,
                                                                                      cat.FeaturedItem,
                                                                                      cat.TaxInd,
                                                                                      cat.CategoryId,
                                                                                      cat.Gender,
                                                                                      cat.InventoryCount,
                                                                                      cat.Sort,
                                                                                      cat.Price,
                                                                                      cat.Cost,
                                                                                      cat.SaleItem,
                                                                                      cat.SaleLabel,
                                                                                      cat.SalePrice,
                                                                                      cat.ShortDesc,
                                                                                      cat.Description,
                                                                                      logo_xml,
                                                                                      last_modify_user_id,
                                                                                      cat.Shipping,
                                                                                      cat.FeeNumber,
                                                                                      cat.ISBN,
                                                                                      cat.Publisher,
                                                                                      cat.Vendor,
                                                                                      cat.Author,
                                                                                      cat.Edition,
                                                                                      cat.Copyright, group_assoc_xml));
        }
        /// <summary>
        /// loggedInUserId only feeds the log entry. The user recorded by the provider is
        /// last_modify_user_id, and the two may differ.
        /// </summary>
        public static int StoreCatalogItemSave(int schoolId, string logo_xml, string group_assoc_xml, StoreProduct cat, int last_modify_user_id, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemSave", cEnum.ActionType.Write);
            return
                Convert.ToInt32(
                    ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemSave(cat.ProductId,
                                                                                      cat.DateProductAdded,
                                                                                      cat.ItemName,
                                                                                      cat.Publish,
                                                                                      cat.FeaturedItem,
                                                                                      cat.TaxInd,
                                                                                      cat.CategoryId,
                                                                                      cat.Gender,
                                                                                      cat.InventoryCount,
                                                                                      cat.Sort,
                                                                                      cat.Price,
                                                                                      cat.Cost,
                                                                                      cat.SaleItem,
                                                                                      cat.SaleLabel,
                                                                                      cat.SalePrice,
                                                                                      cat.ShortDesc,
                                                                                      cat.Description,
                                                                                      logo_xml,
                                                                                      last_modify_user_id,
                                                                                      cat.Shipping,
                                                                                      cat.FeeNumber,
                                                                                      cat.ISBN,
                                                                                      cat.Publisher,
                                                                                      cat.Vendor,
                                                                                      cat.Author,
                                                                                      cat.Edition,
                                                                                      cat.Copyright, group_assoc_xml));
        }

        /// <summary>
        /// Passes thumbXml and fullXml to the provider unchanged. Nothing is returned, so failures
        /// surface only as exceptions from the provider.
        /// </summary>
        public static void StoreCatalogItemImageDelete(int schoolId, int product_id, int last_modify_user_id, string thumbXml, string fullXml)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemImageDelete(product_id, last_modify_user_id, thumbXml, fullXml);
        }

        public static void StoreCatalogItemImageDelete(int schoolId, int product_id, int last_modify_user_id, string thumbXml, string fullXml, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemImageDelete", cEnum.ActionType.Write);
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemImageDelete(product_id, last_modify_user_id, thumbXml, fullXml);
        }

        /// <summary>
        /// Returns the provider's list of DataSets as is, with no FillList mapping, unlike the view
        /// methods.
        /// </summary>
        public static List<DataSet> StoreCatalogItemImageSave(int schoolId, int product_id, int last_modify_user_id, string thumbXml, string fullXml)
        {
            var ret = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemImageSave(product_id, last_modify_user_id, thumbXml, fullXml);
            return ret;
        }
        public static List<DataSet> StoreCatalogItemImageSave(int schoolId, int product_id, int last_modify_user_id, string thumbXml, string fullXml, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemImageSave", cEnum.ActionType.Write);
            var ret = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemImageSave(product_id, last_modify_user_id, thumbXml, fullXml);
            return ret;
        }

        /// <summary>
        /// Size rows are read into StoreProduct objects. Their size-related properties carry the
        /// DALColumn names for such rows.
        /// </summary>
        public static List<StoreProduct> StoreCatalogItemSizeView(int schoolId, int product_id)
        {
            IDataReader dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemSizeView(product_id);
            List<StoreProduct> items = FillList<StoreProduct>(dr);
            return items;
        }

        public static List<StoreProduct> StoreCatalogItemSizeView(int schoolId, int product_id, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemSizeView", cEnum.ActionType.Read);
            IDataReader dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemSizeView(product_id);
            List<StoreProduct> items = FillList<StoreProduct>(dr);
            return items;
        }

        /// <summary>
        /// All sizes for the product travel in one size_xml string. The string is forwarded without
        /// checks.
        /// </summary>
        public static void StoreCatalogItemSizeSave(int schoolId, int product_id, string size_xml, int last_modify_user_id)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemSizeSave(product_id, size_xml, last_modify_user_id);
        }
        public static void StoreCatalogItemSizeSave(int schoolId, int product_id, string size_xml, int last_modify_user_id, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemSizeSave", cEnum.ActionType.Write);
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemSizeSave(product_id, size_xml, last_modify_user_id);
        }

        /// <summary>
        /// Removes one size, identified by product_id and size_id, and passes last_modify_user_id
        /// along.
        /// </summary>
        public static void StoreCatalogItemSizeDelete(int schoolId, int product_id, int size_id, int last_modify_user_id)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemSizeDelete(product_id, size_id, last_modify_user_id);
        }

        public static void StoreCatalogItemSizeDelete(int schoolId, int product_id, int size_id, int last_modify_user_id, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemSizeDelete", cEnum.ActionType.Write);
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemSizeDelete(product_id, size_id, last_modify_user_id);
        }

        /// <summary>
        /// Color rows reuse the StoreProduct type in the same way the size view does.
        /// </summary>
        public static List<StoreProduct> StoreCatalogItemColorView(int schoolId, int product_id)
        {
            IDataReader dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemColorView(product_id);
            List<StoreProduct> items = FillList<StoreProduct>(dr);
            return items;
        }
        public static List<StoreProduct> StoreCatalogItemColorView(int schoolId, int product_id, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemColorView", cEnum.ActionType.Read);
            IDataReader dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemColorView(product_id);
            List<StoreProduct> items = FillList<StoreProduct>(dr);
            return items;
        }

        /// <summary>
        /// color_xml is forwarded unchanged, matching the size save.
        /// </summary>
        public static void StoreCatalogItemColorSave(int schoolId, int product_id, string color_xml, int last_modify_user_id)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemColorSave(product_id, color_xml, last_modify_user_id);
        }
        public static void StoreCatalogItemColorSave(int schoolId, int product_id, string color_xml, int last_modify_user_id, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemColorSave", cEnum.ActionType.Write);
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemColorSave(product_id, color_xml, last_modify_user_id);
        }

        /// <summary>
        /// Removes one color by product_id and color_id.
        /// </summary>
        public static void StoreCatalogItemColorDelete(int schoolId, int product_id, int color_id, int last_modify_user_id)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemColorDelete(product_id, color_id, last_modify_user_id);
        }
        public static void StoreCatalogItemColorDelete(int schoolId, int product_id, int color_id, int last_modify_user_id, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemColorDelete", cEnum.ActionType.Write);
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemColorDelete(product_id, color_id, last_modify_user_id);
        }

        /// <summary>
        /// Unlike the other write calls, the delete sends no last_modify_user_id, only the product
        /// id.
        /// </summary>
        public static void StoreCatalogItemDelete(int schoolId, int product_id)
        {
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemDelete(product_id);
        }
        public static void StoreCatalogItemDelete(int schoolId, int product_id, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreCatalogItemDelete", cEnum.ActionType.Write);
            ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreCatalogItemDelete(product_id);
        }

        //get departments/sports and association with level/season to link store items with
        public static List<StoreProductDeptSport> StoreProductAssocDepartmentGet(int schoolId, int offering_type, int academic_ind, int level_num)
        {
            // After mapping, each row's sport_description is changed in place by appending a
            // bracketed qualifier.
            IDataReader dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreProductAssocDepartmentGet(offering_type, academic_ind, level_num);
            List<StoreProductDeptSport> items = FillList<StoreProductDeptSport>(dr);
            foreach (StoreProductDeptSport prod in items)
            {
                // offering_type 9 selects the season description, and every other value selects
                // the level description. For example, "Soccer" with level "Varsity" becomes
                // "Soccer (Varsity)". Because string concatenation treats null as empty, a null
                // qualifier yields "Soccer ()".
                if (offering_type == 9)
                {
                    prod.sport_description += " (" + prod.season_description + ")";
                }
                else
                {
                    prod.sport_description += " (" + prod.level_description + ")";
                }
            }
            return items;
        }
        //get departments/sports and association with level/season to link store items with
        public static List<StoreProductDeptSport> StoreProductAssocDepartmentGet(int schoolId, int offering_type, int academic_ind, int level_num, int loggedInUserId)
        {
            // Logs as a Read, then performs the same lookup and the same description suffixing as
            // the overload above.
            cLogger.LogBLAction(schoolId, loggedInUserId, "StoreProductAssocDepartmentGet", cEnum.ActionType.Read);
            IDataReader dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreProductAssocDepartmentGet(offering_type, academic_ind, level_num);
            List<StoreProductDeptSport> items = FillList<StoreProductDeptSport>(dr);
            foreach (StoreProductDeptSport prod in items)
            {
                if (offering_type == 9)
                {
                    prod.sport_description += " (" + prod.season_description + ")";
                }
                else
                {
                    prod.sport_description += " (" + prod.level_description + ")";
                }
            }
            return items;
        }


        /// <summary>
        /// Has no logging overload. userId, categoryId and schoolYearLabel go straight to the
        /// provider.
        /// </summary>
        public static List<StoreProduct> StoreProductChargesCreditView(int schoolId, int userId, int categoryId, string schoolYearLabel)
        {
            IDataReader dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreProductChargesCreditView(userId, categoryId, schoolYearLabel);
            List<StoreProduct> items = FillList<StoreProduct>(dr);
            return items;
        }

        /// <summary>
        /// Has no logging overload. Rows for the given user and reservation map into StoreProduct.
        /// </summary>
        public static List<StoreProduct> StoreProductMaterialsView(int schoolId, int userId, int reservationId)
        {
            IDataReader dr = ((IDbDataProviderForFormsCommerce)DbProviderFactory.GetDbProvider(schoolId)).StoreProductMaterialsView(userId, reservationId);
            List<StoreProduct> items = FillList<StoreProduct>(dr);
            return items;
        }


        #endregion

        #region Product Sorting

        /// <summary>
        /// Comparer that orders by Sort first and uses the named field only to break ties. The
        /// field name must match a public StoreProduct property exactly, since it is looked up by
        /// reflection.
        /// </summary>
        public class SortProduct : IComparer<StoreProduct>
        {
            public enum SortType { asc, desc };
            private readonly String _field;
            private readonly SortType _sortType;

            public SortProduct(String field, SortType sort)
            {
                _field = field;
                _sortType = sort;
            }

            /// <summary>
            /// A difference in Sort is returned unchanged, so SortType.desc never flips the primary
            /// order. For example, Sort 1 against 2 gives -1 for both asc and desc. When Sort is
            /// equal, the field comparison and then ProductId decide the order, and only that
            /// result is negated for desc. With equal Sort, Price 10 against 8 gives 1 for asc and
            /// -1 for desc.
            /// </summary>
            public int Compare(StoreProduct x, StoreProduct y)
            {
                var r = x.Sort.CompareTo(y.Sort);

                if (r == 0)
                {
                    // The case labels choose how the property value is compared: numeric names as
                    // decimals, DateProductAdded as a DateTime, and anything else as text.
                    switch (_field)
                    {
                        case "Price":
                        case "Tax":
                        case "Total":
                        case "Subtotal":
                        case "Cost":
                        case "SalePrice":
                        case "Balance":
                        case "InventoryCount":
                            // Converting to decimal lets int InventoryCount and the decimal money
                            // fields share one numeric comparison.
                            var xValue = Convert.ToDecimal(x.GetType().GetProperty(_field).GetValue(x,null));
                            var yValue = Convert.ToDecimal(y.GetType().GetProperty(_field).GetValue(y,null));
                            r = xValue.CompareTo(yValue);
                            break;
                        case "DateProductAdded":
                            // The direct cast needs the property to really be a DateTime, which
                            // DateProductAdded is.
                            var xDate = (DateTime)x.GetType().GetProperty(_field).GetValue(x, null);
                            var yDate = (DateTime)y.GetType().GetProperty(_field).GetValue(y, null);
                            r = xDate.CompareTo(yDate);
                            break;
                        default:
                            // Convert.ToString turns a null property value into an empty string,
                            // so null text sorts like "". The comparison is culture-sensitive
                            // string ordering.
                            var xString = Convert.ToString(x.GetType().GetProperty(_field).GetValue(x, null));
                            var yString = Convert.ToString(y.GetType().GetProperty(_field).GetValue(y, null));
                            r = xString.CompareTo(yString);
                            break;
                    }

                    // Falling back to ProductId makes two distinct products compare as equal only
                    // if they share the same ProductId.
                    if (r == 0)
                    {
                        r = x.ProductId.CompareTo(y.ProductId);
                    }

                    // Negation covers both the field result and the ProductId fallback, but never
                    // the Sort result above.
                    if (_sortType == SortType.desc)
                        r *= -1;
                }

                return r;
            }
        }
        #endregion

        #region Item Sorting

        /// <summary>
        /// List.Sort is not stable, so products with equal ItemName may end up in any relative
        /// order. A null ItemName on the left-hand item throws, while a null on the right sorts
        /// first.
        /// </summary>
        public static void SortAscItemName(ref List<StoreProduct> lCat)
        {
            lCat.Sort(delegate(StoreProduct a, StoreProduct b)
            {
                return a.ItemName.CompareTo(b.ItemName);
            });
        }

        /// <summary>
        /// Negates the ascending result to reverse it. The same null and stability rules as the
        /// ascending version apply.
        /// </summary>
        public static void SortDescItemName(ref List<StoreProduct> lCat)
        {
            lCat.Sort(delegate(StoreProduct a, StoreProduct b)
            {
                return a.ItemName.CompareTo(b.ItemName) * -1;
            });
        }
        #endregion

        #region Cat Sorting

        /// <summary>
        /// Orders by CategoryName with culture-sensitive string comparison. A null CategoryName on
        /// the left-hand item throws, and equal names keep no guaranteed order.
        /// </summary>
        public static void SortAscCat(ref List<StoreProduct> lCat)
        {
            lCat.Sort(delegate(StoreProduct a, StoreProduct b)
            {
                return a.CategoryName.CompareTo(b.CategoryName);
            });
        }

        /// <summary>
        /// Reverses SortAscCat by negating each comparison. Its null and stability rules are the
        /// same.
        /// </summary>
        public static void SortDescCat(ref List<StoreProduct> lCat)
        {
            lCat.Sort(delegate(StoreProduct a, StoreProduct b)
            {
                return a.CategoryName.CompareTo(b.CategoryName) * -1;
            });
        }

        #endregion
    }
}
