/*
 * Declares the data-access contract for the school store and its card payments. Most writes take
 * XML strings built by the caller together with the id of the user making the change. Most reads
 * return IDataReader, though a few return DataSet or List<DataSet>. A shopping session is keyed by
 * a cart GUID passed as a string: cart add, view, update and remove all use it, and StoreOrderSave
 * takes the same GUID with the order and item XML. Card processing records failures and
 * transactions through log objects, recurring payments are handled by id, and gateway callbacks
 * update the transaction log with the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using quateBex.nBusObjInterfaces.nCCProcessing;
using clEnum;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Interface to marry the store objects to their database access forms
    /// </summary>
    public interface IDbDataProviderForFormsCommerce
    {
        #region Store Categores
        /// <summary>
        /// Retrieves a list of school store categories that are visible to students/users in the catalog
        /// </summary>
        /// <returns>An IDataReader of the store categories</returns>
        IDataReader StoreCategoryList(bool showPublic);

        /// <summary>
        /// Parameterless overload of the StoreCategoryList(bool showPublic) version above. Which
        /// categories it returns is not fixed by the signature, so pick the overload deliberately.
        /// </summary>
        IDataReader StoreCategoryList();

        /// <summary>
        /// Save the store categories to the database
        /// </summary>
        /// <param name="xml">string containing the data values that define the store categories's values</param>
        /// <param name="last_modify_user_id">The user_id of the user that is performing the save function</param>
        /// <returns>Success status of the data storing function: '0' if successful</returns>
        void StoreCategoriesSave(string xml, int last_modify_user_id);

        /// <summary>
        /// Given the category's id number, delete the store category from the database
        /// </summary>
        /// <param name="category_id">The category_id of the store category to be deleted</param>
        /// <param name="last_modify_user_id">The user_id of the user that is performing the delete function</param>
        /// <returns>Success status of the delete function: '0' if successful</returns>
        void StoreCategoryDelete(Int32 category_id, int last_modify_user_id);

        #endregion

        #region Logo Management
        /// <summary>
        /// Retrieves a list of Logo Categories associated with the selected store category
        /// </summary>
        /// <param name="categoryId">Store Category ID</param>
        /// <returns>Data reader containing list of Logo Categories</returns>
        IDataReader StoreLogoCategoriesGet(int categoryId);

        /// <summary>
        /// Retrieves a list of logo items associated with the selected store category
        /// </summary>
        /// <param name="productId">Product (logo) ID</param>
        /// <returns>Data reader containing the list of logos</returns>
        IDataReader StoreLogoProductGet(int productId);

        /// <summary>
        /// Retrieves the list of actual logos (that have been uploaded/entered) associated with a logo category
        /// </summary>
        /// <param name="productId">Logo Category ID</param>
        /// <returns>Data reader containing the list of uploaded logos</returns>        
        IDataReader StoreLogoProductView(int productId);

        /// <summary>
        /// Update or insert the logo category properties into the database
        /// </summary>
        /// <param name="logo_catId">Logo category ID corresponding to the selected logo category</param>
        /// <param name="logo_catSort">The sort order of the logo category</param>
        /// <param name="catDesc">User friendly category description</param>
        /// <param name="last_modify_user_id">User ID of the last user that modified the logo category</param>
        /// <param name="active">Flag inidcating if <see cref="StoreLogoCategory"/> is active or not</param>
        /// <returns>Returns 0 if successful, 1 for error with stored procedure, routine trapped error</returns>
        IDataReader StoreLogoCategoryItemSave(int logo_catId, int logo_catSort, string catDesc, int last_modify_user_id, bool active, string logoXml);

        /// <summary>
        /// Delete a logo category (call only if no logos associated with the category
        /// </summary>
        /// <param name="categoryId">Logo category ID</param>
        /// <returns>Returns 0 if successful, 1 for error with stored procedure, routine trapped error</returns>
        IDataReader StoreLogoCategoryItemDelete(int categoryId, int last_modify_user_id);

        /// <summary>
        /// Delete a logo (and set the time stamp values)
        /// </summary>
        /// <param name="logoId">Logo item ID</param>
        /// <returns>Returns 0 if successful, 1 for error with stored procedure, routine trapped error</returns>
        IDataReader StoreLogoItemDelete(int logoId, int last_modify_user_id);
        #endregion

        #region Store Status
        /// <summary>
        /// Retrieves the status descriptions for the store
        /// </summary>
        /// <returns>An IDataReader of the status descriptions</returns>
        IDataReader StoreStatusGet();

        /// <summary>
        /// Create or modify existing store status category
        /// </summary>
        /// <param name="status_xml">XML string that describes the status category properties</param>
        /// <param name="last_modify_user_id">User ID for the last user to modify the status category</param>
        void StoreStatusSave(string status_xml, int last_modify_user_id);

        /// <summary>
        /// Deletes a category - if no orders have status associated with it; if orders are found - set time stamp 
        /// for the item to display only in the selects for this screen, but any refences to the store_status 
        /// category in orders will display the correct category value (by not acting on the foreign key reference 
        /// in the TBL_ACADEMIC_STORE_STATUS )
        /// </summary>
        /// <param name="status_id"></param>
        void StoreStatusDelete(Int32 status_id, int last_modify_user_id);
        #endregion

        #region Reservation Period
        /// <summary>
        /// Retrieves a list of reservation periods that applies to the selected school year
        /// </summary>
        /// <param name="schoolYearLabel">The label corresponding to the current school year</param>
        /// <returns>Data reader containing the list of reservations</returns>
        IDataReader StoreReservationPeriodsView(string schoolYearLabel);

        /// <summary>
        /// Retrieves a specific reservation period listing
        /// </summary>
        /// <param name="reservation_id">Reservation ID</param>
        /// <returns>Data reader containing the</returns>
        IDataReader StoreReservationPeriodGet(int reservation_id);

        /// <summary>
        /// Retrieves the reservation durations from a reservation period
        /// </summary>
        /// <param name="reservation_id">Reservation ID</param>
        /// <param name="school_year_label">School year label</param>
        /// <returns>Data reader containing the reservation period durations</returns>
        IDataReader StoreReservationPeriodDurationsGet(int reservation_id, string school_year_label);

        /// <summary>
        /// Create or update the properties of the reservation period
        /// </summary>
        /// <param name="reservation_id">Reservation ID</param>
        /// <param name="short_description">Short description of the reservation period</param>
        /// <param name="begin">The beginning of the reservation period</param>
        /// <param name="end">The end of the reservation period</param>
        /// <param name="fee_type">Fee type for the reservation period (one time, periodicity, etc.)</param>
        /// <param name="fee">The amount of the fee associated with the reservation period</param>
        /// <param name="school_year_label">A string label of the school year associated with the reservation period</param>
        /// <param name="duration_xml">An xml document that defines the durations associated with the the reservation period</param>
        /// <param name="last_modify_user_id">User ID of the last user to modify the reservation period record</param>
        void StoreReservationPeriodSave(Int32 reservation_id, String short_description, DateTime begin, DateTime end,
                                        Int16 fee_type, Decimal fee, String school_year_label, String duration_xml,
                                        Int32 last_modify_user_id);

        /// <summary>
        /// Sets the column time_stamp to the system date/time
        /// </summary>
        /// <param name="reservation_id"></param>
        void StoreReservationPeriodDelete(Int32 reservation_id, int last_modify_user_id);
        #endregion

        #region Catalog Management
        /// <summary>
        /// Retrieves the items in the store catalog; store administrators and dormitory staff have access to this function
        /// </summary>
        /// <param name="category_id">The id of the category from the search selections</param>
        /// <returns>The store catalog items belonging to the store category id</returns>
        IDataReader StoreCatalogViewManager(Int32 category_id, String user_xml);

        /// <summary>
        /// Retrieves the items in the store catalog (public or private view)
        /// </summary>
        /// <param name="category_id">The id of the category from the search selections</param>
        /// <param name="isPublic">If true, the public catalog is being viewed, if false a private catalog</param>
        /// <returns>The store catalog items belonging to the store category id</returns>
        IDataReader StoreCatalogView(Int32 category_id, Boolean isPublic);

        /// <summary>
        /// Retrieves the catalog items visible to the user based on the settings for the group assocations in the product catalog
        /// </summary>
        /// <param name="category_id"></param>
        /// <param name="isPublic"></param>
        /// <returns></returns>
        IDataReader StoreCatalogUserView(Int32 category_id, Boolean isPublic);

        /// <summary>
        /// Retreives a individual product catalog details
        /// </summary>
        /// <param name="product_id">The store item's associated key reference</param>
        /// <returns>An IDataReader containing information about the product</returns>
        IDataReader StoreCatalogItemView(Int32 product_id);
        
        /// <summary>
        /// Create a new store item or update an existing store item
        /// </summary>
        /// <param name="product_id">The id of the store item to create or update</param>
        /// <param name="dateAdded">The day the store item was added to the catalog</param>
        /// <param name="name">The name of the product</param>
        /// <param name="publish">The publish settings for the product item, how and when to show in the catalog</param>
        /// <param name="featured_item">Indicates whether the item should be placed in the 'Featured' section in the store frontend</param>
        /// <param name="tax_ind">Indicates whether the item should be taxed when added to the cart</param>
        /// <param name="category_id">The category the product belongs to</param>
        /// <param name="gender">The gender designation for the product</param>
        /// <param name="inventory_count">The inventory count of items</param>
        /// <param name="sort">The sort order of the item in the product catalog</param>
        /// <param name="price">The price of the product</param>
        /// <param name="cost">The cost to the school for the product</param>
        /// <param name="saleItem">A flag to indicate whether a product is a sale item, where the products price will be adjusted</param>
        /// <param name="salePrice">The price to charge if the item is on sale</param>
        /// <param name="short_desc">A short description of the product</param>
        /// <param name="long_desc">A longer description of the product</param>
        /// <param name="logo_xml">The XML source that contains the logo selections associated with the item</param>
        /// <param name="last_modify_user_id">The user ID of the user performing the update function</param>
        /// <returns>A boolean value that indicates the success or failure of the function</returns>
        Int32 StoreCatalogItemSave(Int32 product_Id, DateTime dateAdded, String name, cEnum.StoreProductPublishOption publish,
                                Boolean featured_item, Boolean tax_ind, Int32 category_id, Int16 gender, Int32 inventory_count,
                                Int32 sort, Decimal price, Decimal cost, Boolean saleItem, String sale_label, Decimal salePrice,
                                String short_desc, String long_desc, String logo_xml, int last_modify_user_id, 
                                cEnum.StoreProductShippingOption shipping, string feeNumber, string isbn, string publisher, string vendor, string author, string edition, string copyright, string group_assoc_xml );

        /// <summary>
        /// Delete the image associated with a product
        /// </summary>
        /// <param name="product_id">Product ID uniquely identifying a product</param>
        /// <param name="last_modify_user_id">The ID of the user performing the update routine</param>
        /// <param name="thumbXml"></param>
        /// <param name="fullXml"></param>
        void StoreCatalogItemImageDelete(int product_id, int last_modify_user_id, string thumbXml, string fullXml);

        /// <summary>
        /// Save the image associated with a product
        /// </summary>
        /// <param name="product_id">Product ID uniquely identifying a product</param>
        /// <param name="last_modify_user_id">The ID of the user performing the update routine</param>
        /// <param name="thumbXml"></param>
        /// <param name="fullXml"></param>
        /// <returns>XML containing a string of the thumb and full filenames</returns>
        List<DataSet> StoreCatalogItemImageSave(int product_id, int last_modify_user_id, string thumbXml, string fullXml);

        /// <summary>
        /// Retreives the list of sizes associated with the product
        /// </summary>
        /// <param name="product_id">Product ID uniquely identifying a product</param>
        /// <returns>IDataReader containing the start point property values for successive attribute queries</returns>
        IDataReader StoreCatalogItemSizeView(Int32 product_id);

        /// <summary>
        /// Save the id of the attributes associated with the product
        /// </summary>
        /// <param name="product_id">Product ID uniquely identifying a product</param>
        /// <param name="size_xml">XML containing the new size attributes</param>
        /// <param name="last_modify_user_id">The ID of the user performing the update routine</param>
        void StoreCatalogItemSizeSave(Int32 product_id, string size_xml, int last_modify_user_id);

        /// <summary>
        /// Remove the size associated with a product
        /// </summary>
        /// <param name="product_id"></param>
        /// <param name="size_id"></param>
        /// <param name="last_modify_user_id"></param>
        void StoreCatalogItemSizeDelete(int product_id, Int32 size_id, int last_modify_user_id);

        /// <summary>
        /// Retreives the list of colors associated with the product
        /// </summary>
        /// <param name="product_id">Product ID uniquely identifying a product</param>
        /// <returns>IDataReader containing the start point property values for the successive queries</returns>
        IDataReader StoreCatalogItemColorView(Int32 product_id);
        
        /// <summary>
        /// Save the id of the attributes associated with the product
        /// </summary>
        /// <param name="product_id">Product ID uniquely identifying a product</param>
        /// <param name="color_xml">XML containing the new color attributes</param>
        /// <param name="last_modify_user_id">The ID of the user performing the update routine</param>
        void StoreCatalogItemColorSave(Int32 product_id, string color_xml, int last_modify_user_id);

        /// <summary>
        /// Remove the color associated with a product
        /// </summary>
        /// <param name="product_id"></param>
        /// <param name="color_id"></param>
        /// <param name="last_modify_user_id"></param>
        void StoreCatalogItemColorDelete(int product_id, Int32 color_id, int last_modify_user_id);

        /// <summary>
        /// Delete a catalog item
        /// </summary>
        /// <param name="product_id">Product's ID uniquely identifying a product</param>
        void StoreCatalogItemDelete(Int32 product_id);
        #endregion

        #region Group Association
        /// <summary>
        /// Retrieves a list of departments related to the courses/academic sections in the catalog (academic ind = 1)
        /// </summary>
        /// <param name="offering_type">1 find departments containing non-academic offerings (clubs, sports). 2 find departments 
        /// containing academic offerings (courses/sections), 0 find all departments whether they contain offerings or not
        /// </param>
        /// <param name="academic_ind">Is the offering access a daily academic type</param>
        /// <returns>A data reader containing a list of departments</returns>
        IDataReader StoreProductAssocDepartmentGet(Int32 offering_type, Int32 academic_ind, Int32 level_num);

        /// <summary>
        /// Retrieves a list of Group associations made for the product
        /// </summary>
        /// <param name="product_id">ID uniquely identifying a product</param>
        /// <param name="offering_type">Offering type to determine which groups to load into the combos</param>
        /// <param name="level_num">The organization level to retrieve a list of grades</param>
        /// <param name="department_id">ID uniquely identifying a department selected from the combo</param>
        /// <param name="grade_id">ID uniquely identifying a grade selected from the combo</param>
        /// <param name="offering_id">ID uniquely identifying a course/section selected from the combo</param>
        /// <returns></returns>
        IDataReader StoreProductGroupGet(Int32 product_id, Int32 offering_type, Int32 level_num, Int32 department_id, Int32 grade_id, Int32 offering_id);

        /// <summary>
        /// Save the group associations of the product
        /// </summary>
        /// <param name="product_id">ID uniquely identifying a product</param>
        /// <param name="offering_id">ID uniquely identifying a course/section, club or sport</param>
        /// <param name="group_xml">API xml document containing group for association with potential group members</param>
        /// <param name="member_xml">API xml document containing list of user_ids for users to include in the group</param>
        /// <param name="last_modify_user_id">User ID of last user to modify the record</param>
        void StoreProductGroupSave(Int32 product_id, Int32 offering_id, String group_xml, String member_xml, int last_modify_user_id);

        /// <summary>
        /// Displays the group information in the association area of the product catalog
        /// </summary>
        /// <param name="product_id">ID uniquely identifying a product</param>
        /// <returns>Returns the course/section data reader and the group xml data reader necessary for displaying the groups</returns>
        DataSet StoreProductGroupView(Int32 product_id);

        /// <summary>
        /// Deletes the group from the list of groups
        /// </summary>
        /// <param name="product_id">ID uniquely identifying a product</param>
        /// <param name="group_id">ID uniquely identifying a group</param>
        /// <param name="faculty_user_id">ID uniquely identifying a faculty member act on the group</param>
        /// <param name="last_modify_user_id">User ID of last user to modify the record</param>
        void StoreProductGroupDelete(Int32 product_id, Int32 group_id, Int32 faculty_user_id, int last_modify_user_id);
        #endregion

        #region Cart Management
        /// <summary>
        /// Placeholder for clearing cart or adding new store items to an existing cart based on the cart's GUID
        /// </summary>
        /// <param name="cart_guid">A string representing the cart's GUID</param>
        /// <param name="cart_xml">XML containing the information for the cart item</param>
        void StoreCartAdd(String cart_guid, String cart_xml);

        /// <summary>
        /// Retrieves the store information associated with the cart's GUID
        /// </summary>
        /// <param name="cart_guid">A string representing the cart's GUID</param>
        /// <returns>A data reader containing the items in the cart</returns>
        IDataReader StoreCartView(String cart_guid);

        /// <summary>
        /// Removes a single item from the cart items stored in the db by cart's guid and cart id for the item
        /// </summary>
        /// <param name="cart_guid">A string representing the cart's GUID</param>
        /// <param name="cart_id">ID uniquely identifying an item stored in the corresponding cart based on the cart's GUID</param>
        void StoreCartRemove(String cart_guid, int cart_id);

        /// <summary>
        /// Updates the item in the database for the cart item
        /// </summary>
        /// <param name="cart_guid">A string representing the cart's GUID</param>
        /// <param name="cart_xml">XML containing the new information for the cart item</param>
        void StoreCartUpdate(String cart_guid, String cart_xml);
        #endregion

        #region Orders
        /// <summary>
        /// Placeholder for the sequence for an order to be coded into the system
        /// </summary>
        /// <param name="cart_guid">A string representing the cart's GUID</param>
        /// <param name="orderinfo_xml">XML containing the billing address and credit card information for the order</param>
        /// <param name="iteminfo_xml">XML containing the items contained in the order</param>
        /// <param name="multi_order"></param>
        /// <param name="category_id"></param>
        Int32 StoreOrderSave(String cart_guid, String orderinfo_xml, String iteminfo_xml, Boolean multi_order, Int32 category_id, Int32 is_complete);

        /// <summary>
        /// Retrieves order item information for the selected order
        /// </summary>
        /// <param name="orderNumber">Order Number</param>
        /// <param name="is_failure">True or false if the corresponding/selected order num had a successful or failed transaction</param>
        /// <returns>Order items for the selected order</returns>
        IDataReader StoreOrderItemsView(Int32 application_id, Int32 order_number, Boolean is_failure, Boolean is_submitted);
 
        /// <summary>
        /// Retrieves the role virtual start point containing a list of roles to populate the client combo box for viewing orders
        /// </summary>
        /// <returns>Xml containing a list of roles used in role combo box</returns>
        IDataReader StoreOrderRoleGet();

        /// <summary>
        /// This function retrieves a list of orders submitted into the system with specific properties (status, failure, date intervals
        /// </summary>
        /// <param name="application_id"></param>
        /// <param name="status_id"></param>
        /// <param name="show_failed"></param>
        /// <param name="reservation_id"></param>
        /// <param name="order_type"></param>
        /// <param name="from_date">from date</param>
        /// <param name="to_date">to date</param>
        /// <returns>Returns a list of orders to the client application</returns>
        IDataReader StoreOrderView(Int32 application_id, Int32 status_id, Boolean show_failed, Int32 reservation_id, Int16 order_type, 
                                        DateTime from_date, DateTime to_date);

        /// <summary>
        /// Retrieves the order information selected from the order list table in the selected ClientApplication (virtually 0) - see transact sql and function title
        /// </summary>
        /// <param name="orderNumber">Order Number</param>
        /// <param name="is_failure">True or false if the corresponding/selected order num had a successful or failed transaction</param>
        /// <returns>Order information for the selected order</returns>
        IDataReader StoreOrderInfoView(Int32 applicationId, Int32 orderNumber, Boolean isFailure, Int32 viewerId);

        /// <summary>
        /// Retrieves the user's (person's) address data used in the payment for this store cart, the user data will be used in the
        /// creation of the order record, when the coding is changed to include multiple recipients referenced in the cart item and
        /// billing details will be deprecated.
        /// </summary>
        /// <param name="user_id">User's ID uniquely identifying a user</param>
        /// <param name="user_on_behalf">If a parent is making a purchase well a store administrator is making a purchase for a user,
        /// the user's ID would be substituted in the orders information</param>
        /// <returns>Contains the user's address data, in prep for populating the orders submission type</returns>
        DataSet StoreOrderUserInfoView(Int32 userId, Int32 userOnBehalf);

        /// <summary>
        /// Updates the items in the order based on the action selected from the processing drop down list
        /// </summary>
        /// <param name="orderNumber">Order Number</param>
        /// <param name="status">Order Status</param>
        /// <param name="cardnum"> Card Number</param>
        /// <param name="orderupdate_xml">The xml string containing the last four digits of the card number and the
        /// updated text for the billing address
        /// </param>
        /// <param name="iteminfo_xml">info in the order the changes the status to a processed status (completed or partial refund)</param>
        void StoreOrderUpdate(Int32 order_num, Int32 status_id, String cardnum, String orderinfo_xml, int modified_user, String iteminfo_xml);

        /// <summary>
        /// Placeholder for deleting an order from the database
        /// </summary>
        /// <param name="order_num">Order Number</param>
        /// <param name="is_failure">True or false if the corresponding/selected order num had a successful or failed transaction</param>
        void StoreOrderDelete(Int32 application_id, Int32 order_num, Boolean is_failure);
        #endregion

        #region Charges and Credits

        /// <summary>
        /// Retreives the list of charges/credits for a user in a category
        /// </summary>
        /// <param name="user_id">User ID uniquely identifying a user</param>
        /// <param name="category_id">Category id</param>
        /// <param name="end_year">School year id</param>
        /// <returns>A data reader containing the user's charges in the selected category</returns>
        IDataReader StoreProductChargesCreditView(int userId, int categoryId, string schoolYearLabel);


        /// <summary>
        /// Retreives the list of student materials reserved for student's
        /// </summary>
        /// <param name="userId">User ID uniquely identifying a user</param>
        /// <param name="reservationId">Reservation id uniquely identifying a user</param>
        /// <returns>A data reader containing the student's materials</returns>        
        IDataReader StoreProductMaterialsView(Int32 userId, Int32 reservationId);
        #endregion

        #region Transfer Balance Administration
        /// <summary>
        /// Retrieves a list of roles associated with a particular category (of store items)
        /// </summary>
        /// <returns>List of roles that the user can view for the category</returns>
        IDataReader StoreTransferRoleGet();

        /// <summary>
        /// Retreives a list of members in a particular category with transferable balances
        /// </summary>
        /// <param name="roleId">Role ID that uniquely identifying the role</param>
        /// <param name="category_id">Category ID uniquely identifying a category</param>
        /// <param name="firstname">First name of the person doing the searching, wildcards are permissible supported by sqlspp_select_names</param>
        /// <param name="lastname">Last name of the person doing the searching, wildcards are permissible supported by sqlspp_select_names</param>
        /// <returns>List of users meeting the search criteria in a category and role with transferable balances</returns>
        IDataReader StoreTransferBalanceView(Int32 roleId, Int32 categoryId, String firstname, String lastname);

        /// <summary>
        /// Save the changes to the transferable attribute for users with balances
        /// </summary>
        /// <param name="xmlUser">XML document containing the user transferable values to be saved</param>
        /// <param name="lastModifyUserId">User ID of the last user to modify the record</param>
        void StoreTransferBalanceSave(String xmlUser, int lastModifyUserId, Int32 categoryId);
        #endregion

        #region Access
        /// <summary>
        /// Retrieves the list of users that the viewing user has access to buy for
        /// </summary>
        /// <param name="viewerId">User id of the person (viewer) logged into the system</param>
        /// <returns>A dataReader containing the list</returns>
        IDataReader StoreUserView(int viewerId);
        #endregion

        #region Store Settings
        /// <summary>
        /// Retrieves a list of store settings
        /// </summary>
        /// <returns>Returns the settings for the credit card processor, the payment gateway, and indicates
        /// whether a school has their own payment gateway
        /// </returns>
        IDataReader StoreSettingGet(int Store);
        #endregion


        #region Online Credit Card Payment Processing

        /// <summary>
        /// GatewayAccountGenericGet and the two-argument GatewayAccountGet take the same categoryId
        /// and pk. Only the names tell them apart, so calling the wrong one still compiles.
        /// </summary>
        IDataReader GatewayAccountGenericGet(int categoryId, int pk);

        IDataReader GatewayAccountGet(int categoryId, int pk);

        /// <summary>
        /// Overload of GatewayAccountGet that takes only categoryId, without pk.
        /// </summary>
        IDataReader GatewayAccountGet(int categoryId);

        #region Gateway
        /// <summary>
        /// Updates the gateways merchant accont identifier.
        /// </summary>
        /// <param name="schoolID">The school ID.</param>
        /// <param name="pId">The gateway id.</param>
        /// <param name="pMerchantAcccountIdentifier">The merchant acccount identifier.</param>
        /// <returns></returns>
        Int32 GatewayMerchantIdentifierUpdate(Int32 schoolID, Int32 pId, Guid pMerchantAcccountIdentifier);
        #endregion

        #region Storing of Data

        #region Failing payment
        /// <summary>
        /// Used to save off to the data base that a payment has failed
        /// </summary>
        /// <param name="failureLog">failure-log object</param>
        /// <returns>1 - successful save</returns>
        Int32 CreditCardFailureLogSave( IFailureLog failureLog );
        #endregion

        #region Successful payment
        /// <summary>
        /// Used to save output to transaction log
        /// </summary>
        /// <param name="transactionLog">transaction-log object</param>
        /// <returns>1 - successful save</returns>
        Int32 CreditCardTransactionLogSave(quateBex.nBusObjInterfaces.nCCProcessing.ITransactionLog transactionLog);
        #endregion

        #endregion

        #region Recurring payment functions
        /// <summary>
        /// Gets a list of recurring-payment objects that are stored in the database
        /// </summary>
        /// <returns>data-reader list of recurring-payment objects</returns>
        IDataReader RecurringPaymentGetList();

        /// <summary>
        /// Gets list of items that are attached to a specific recurring-payment, this calls the same procedure that the currnet
        /// Java client uses, I did not need to modify this function.
        /// </summary>
        /// <returns>Returns data-reader list of items</returns>
        IDataReader PendingRecurringPaymentGetList();

        /// <summary>
        /// Creates a logging entry for the payment service
        /// </summary>
        /// <param name="log">PaymentServiceLog object</param>
        /// <returns>number of rows affected by the insert</returns>
        Int32 SavePaymentServiceLog(IPaymentServiceLog log);

        /// <summary>
        /// Advances the next processing date for a recurring payment upon successful payment processing
        /// </summary>
        /// <param name="recurringPaymentId">ID of recurring payment being updated</param>
        /// <returns>Row count of affected records</returns>
        Int32 RecurringPaymentAdvanceNextDate(Int32 recurringPaymentId);

        /// <summary>
        /// Stops the recurring payment from processing. Sets the status to "suspend"
        /// </summary>
        /// <param name="recurringPaymentId">ID of recurring payment being cancelled</param>
        /// <param name="userId">User updating the record</param>
        /// <returns>Indicator of success</returns>
        Boolean RecurringPaymentStop(Int32 recurringPaymentId, Int32 userId);

        /// <summary>
        /// Update the Recurring Payment's Address
        /// </summary>
        /// <param name="recurringPaymentAddress">Address Update</param>
        /// <returns></returns>
        Int32 RecurringPaymentUpdateAddress(IRecurringPaymentAddress recurringPaymentAddress, Int32 userId);

        /// <summary>
        /// Update the Recurring Payment's Credit Card Information
        /// </summary>
        /// <param name="recurringPaymentCc">Credit Card</param>
        /// <returns></returns>
        Int32 RecurringPaymentUpdateCc(IRecurringPaymentCc recurringPaymentCc, Int32 userId);

        /// <summary>
        /// Gets a recurring payment object based on the input id or creates a new and returns it!
        /// </summary>
        /// <param name="recurringPaymentId">The object's id</param>
        /// <returns>Object of the recurring payment type</returns>
        IDataReader RecurringPaymentGetDetail(Int32 recurringPaymentId);
        #endregion

        #region Gateway Callback functions
        /// <summary>
        /// Used to retrieve a payment log based on gateway token
        /// </summary>
        /// <param name="token">string token provided by gateway</param>
        /// <param name="transid">payment id</param>
        /// <returns>Returns back the payment-sservice-log object</returns>
        IDataReader PaymentServiceLogGetDetailByToken(Guid? token, String transid, Int32 typeId);

        /// <summary>
        /// Used as a call back for MTransaction to update the transaction log with the returning values
        /// from the gateway (Stored Procedure).
        /// </summary>
        /// <param name="loggedInUser">Systems user id</param>
        /// <param name="tr">Response back from gateway request</param>
        /// <returns></returns>
        Int32 SecurePaymentoMTransactionResponseUpdate(Int32 loggedInUser, ISecurePaymentTransactionResponse tr);

        /// <summary>
        /// Used as a call back for BTokenize to update the transaction log with the returning values from the 
        /// gateway (Stored Procedure).
        /// </summary>
        /// <param name="loggedInUser">Systems user id</param>
        /// <param name="tr">Response back from gateway request</param>
        /// <returns></returns>
        Int32 SecurePaymentoBTransactionResponseUpdate(Int32 loggedInUser, ISecurePaymentTransactionResponse tr);
        #endregion

        #region Recurring Payments - Web Payment
        /// <summary>
        /// Used to save a recurring transaction
        /// </summary>
        /// <param name="rp">Recurring approved transaction</param>
        /// <returns>Identity value for inserted row id</returns>
        Int32 SaveRecurringPayment(IRecurringPayments rp);
        #endregion

        /// <summary>
        /// Reads one gift keyed by transPK; the caller must close the returned reader.
        /// </summary>
        IDataReader GetSingleGift(int transPK);

        /// <summary>
        /// Returns a plain string rather than a reader, keyed by settingsId. Its format is not
        /// fixed by the signature, and as a reference type it may come back null.
        /// </summary>
        string GetAllowedCardsForGateway(int settingsId);



        #endregion

        int StoreOrderSave(string cart_guid, string orderinfo_xml, string iteminfo_xml, bool multi_order, int category_id);
    }
}
