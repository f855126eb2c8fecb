/*
 * Loads interest categories with their interests from a school's data provider, and saves category
 * edits and interest sort orders. The read methods get a DataSet whose first table holds
 * categories and whose second holds interests, fill objects from each table with cCBO, and attach
 * interests to categories by CategoryId. The create, update and delete overrides log the action,
 * stamp last_modify_user_id, then hand the category to the provider. InterestSort turns an ordered
 * list of categories, each with ordered interests, into one XML document of ids and sort positions
 * and saves it in a single provider call.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using quateBex;
using clEnum;
using System.Xml;
using System.Globalization;
using Newtonsoft.Json;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nInterests;
using sellaRel.nIntermediateLM;

namespace sellaRel
{
    namespace nInterests
    {
        /// <summary>
        /// Holds general information for interest categories.
        /// </summary>
        [KnownType(typeof(Interest))]
        public class InterestCategory : BaseObj, IInterestCategory
        {
            public InterestCategory()
            {
                // Starts empty so InterestCategoryListGet can AddRange into it directly; the
                // public setter can still replace it with null.
                this.InterestDetail = new List<Interest>();
            }

            #region properties

            int? _categoryId;
            /// <summary>
            /// Gets and sets the categoryId
            /// </summary>
            [DataMember]
            [DALColumn("category_id")]
            public int? CategoryId
            {
                get { return _categoryId; }
                set { _categoryId = value; }
            }

            string _categoryName;
            /// <summary>
            /// Gets and sets the category name
            /// </summary>
            [DALColumn("category")]
            [DataMember]
            public string CategoryName
            {
                get { return _categoryName; }
                set { _categoryName = value; }
            }

            int? _sortOrder;
            /// <summary>
            /// Gets and sets the sort order.
            /// </summary>
            [DALColumn("sort_order")]
            [DataMember]
            public int? SortOrder
            {
                get { return _sortOrder; }
                set { _sortOrder = value; }
            }

            /// <summary>
            /// Unlike CategoryId, CategoryName and SortOrder, Inactive and Locked carry no
            /// DALColumn attribute.
            /// </summary>
            bool _inactive;
            [DataMember]
            public bool Inactive
            {
                get { return _inactive; }
                set { _inactive = value; }
            }

            bool _locked;
            [DataMember]
            public bool Locked
            {
                get { return _locked; }
                set { _locked = value; }
            }

            List<Interest> _interestDetail;
            [DataMember]
            public List<Interest> InterestDetail
            {
                get { return _interestDetail; }
                set { _interestDetail = value; }
            }

            #endregion

            /// <summary>
            /// Retreives the lists of the interests and their categories.
            /// </summary>
            /// <param name="schoolId">School id</param>
            /// <param name="loggedInUserId">The logged in user.</param>       
            /// <returns>A list of the categories, which will contain information for each interest</returns>
            public static List<InterestCategory> InterestCategoryListGet(int schoolId, int loggedInUserId)
            {
                IDbDataProviderForInterests obj;
                DataSet ds;
                cList<Interest> interestList;
                cList<InterestCategory> categoryList;
                List<Interest> interestsForCategory;

                // The provider is chosen per school; the explicit cast throws InvalidCastException
                // if that provider does not implement IDbDataProviderForInterests.
                obj = (IDbDataProviderForInterests)DbProviderFactory.GetDbProvider(schoolId);
                // A null id requests every category; Tables[0] and Tables[1] are then read without
                // checking Tables.Count, unlike InterestCategoryGet.
                ds = obj.InterestCategoryGet(null);

                categoryList = cCBO.FillList<InterestCategory>(ds.Tables[0].CreateDataReader());
                interestList = cCBO.FillList<Interest>(ds.Tables[1].CreateDataReader());

                foreach (InterestCategory ic in categoryList)
                {
                    // Matches on Nullable<int> equality, so interests whose CategoryId matches no
                    // category are dropped, and a null category id collects interests with a null
                    // id. Example: categories 1 and 2, interests with CategoryId 1, 1, 3 give
                    // category 1 two interests, category 2 none, and the third is dropped; order
                    // follows Tables[1].
                    interestsForCategory = interestList.Where(i => i.CategoryId == ic.CategoryId).ToList();
                    ic.InterestDetail.AddRange(interestsForCategory);
                }                

                return categoryList;
            }
            public static InterestCategory InterestCategoryGet(int schoolId, int loggedInUserId, int categoryId)
            {
                IDbDataProviderForInterests obj;
                DataSet ds;
                InterestCategory category;
                
                obj = (IDbDataProviderForInterests)DbProviderFactory.GetDbProvider(schoolId);
                ds = obj.InterestCategoryGet(categoryId);

                // The null check below covers the case where FillType yields no category.
                category = cCBO.FillType<InterestCategory>(ds.Tables[0].CreateDataReader());

                // With no category or no second table, InterestDetail stays the empty list from
                // the constructor.
                if (category != null && ds.Tables.Count > 1)
                {
                    // Replaces the list rather than appending to it.
                    category.InterestDetail = cCBO.FillList<Interest>(ds.Tables[1].CreateDataReader());
                }

                return category;
            }

            /// <summary>
            /// school_id.Value throws InvalidOperationException if school_id is null; the id
            /// returned by InterestCategorySave is stored back so the caller receives the new key.
            /// </summary>
            protected override int CreateObject(int loggedInUserId)
            {
                cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "InterestCategory.CreateObject", cEnum.ActionType.ScreenAction);
                this.last_modify_user_id = loggedInUserId;
                this.CategoryId = ((IDbDataProviderForInterests)DbProviderFactory.GetDbProvider(this.school_id.Value)).InterestCategorySave(this);
                
                return this.CategoryId.Value;
            }

            /// <summary>
            /// The value returned by InterestCategorySave is ignored here and the existing
            /// CategoryId is returned, so CategoryId must already be set or .Value throws.
            /// </summary>
            protected override int UpdateObject(int loggedInUserId)
            {
                cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "InterestCategory.UpdateObject", cEnum.ActionType.ScreenAction);
                this.last_modify_user_id = loggedInUserId;

                ((IDbDataProviderForInterests)DbProviderFactory.GetDbProvider(this.school_id.Value)).InterestCategorySave(this);                
                
                return this.CategoryId.Value;
            }

            protected override int DeleteObject(int loggedInUserId)
            {
                cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "InterestCategory.DeleteObject", cEnum.ActionType.ScreenAction);
                this.last_modify_user_id = loggedInUserId;

                ((IDbDataProviderForInterests)DbProviderFactory.GetDbProvider(this.school_id.Value)).InterestCategoryDelete(this);                

                // Returns 0 for every delete rather than an id.
                return 0;
            }
        }
    /// <summary>
    /// Holds general infromation for interests.
    /// </summary>
    public class InterestSort : BaseObj, IInterestSort
    {
        #region properties

        int? _categoryId;
        [DataMember()]
        public int? CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        /// <summary>
        /// Private yet marked DataMember and JsonProperty, so serializers can fill it while outside
        /// code cannot; GenerateSortXml reads it from inside the class.
        /// </summary>
        List<Interest> _interestDetail;
        [DataMember]
        [DALSubInfo(typeof(Interest))]
        [JsonProperty]
        private List<Interest> InterestDetail
        {
            get { return _interestDetail; }
            set { _interestDetail = value; }
        }

        #endregion


        public static void ListUpdate(int schoolId, int loggedInUserId, List<InterestSort> interestSort)
        {
            // An empty list logs and saves nothing; a null list throws NullReferenceException.
            if (interestSort.Count > 0)
            {
                cLogger.LogBLAction(schoolId, loggedInUserId, "InterestSort.Update", cEnum.ActionType.ScreenAction);

                ((IDbDataProviderForInterests)DbProviderFactory.GetDbProvider(schoolId))
                    .InterestSortSave(GenerateSortXml(interestSort), loggedInUserId);
            }
        }
        /// <summary>
        /// Sort values come from list position, not from SortOrder, in steps of 10. Example: two
        /// categories, the first holding interests 7 then 9, yield category sorts 10 and 20, with
        /// interest 7 sorted 10 and 9 sorted 20 inside the first category's interests element.
        /// </summary>
        private static string GenerateSortXml(List<InterestSort> interests)
        {
            // Counts across all categories, while intDetailSort restarts for each category.
            int intCategorySort = 0;
            int intDetailSort;
            StringBuilder xmlSort = new StringBuilder();

            XmlWriterSettings XMLSettings = new XmlWriterSettings();
            XMLSettings.CheckCharacters = true;
            XMLSettings.CloseOutput = true;
            // With this setting WriteStartDocument adds no XML declaration, so the string starts
            // at the categories element.
            XMLSettings.OmitXmlDeclaration = true;
            XmlWriter xWriter = XmlWriter.Create(xmlSort, XMLSettings);

            xWriter.WriteStartDocument();
            xWriter.WriteStartElement("categories");

            foreach (InterestSort item in interests)
            {
                intCategorySort += 10;
                xWriter.WriteStartElement("category");
                // CategoryId.Value throws if an entry has no id; the invariant culture keeps the
                // number in plain digits.
                xWriter.WriteAttributeString("id", item.CategoryId.Value.ToString(CultureInfo.InvariantCulture));
                xWriter.WriteAttributeString("sort", intCategorySort.ToString(CultureInfo.InvariantCulture));

                // A category without interests still gets a category element with its sort, just
                // no interests child.
                if (item.InterestDetail != null && item.InterestDetail.Count > 0)
                {
                    intDetailSort = 0;

                    //Go through each category and populate the interest sort order.
                    xWriter.WriteStartElement("interests");
                    foreach (Interest i in item.InterestDetail)
                    {
                        intDetailSort += 10;
                        xWriter.WriteStartElement("interest");
                        xWriter.WriteAttributeString("id", i.InterestId.Value.ToString(CultureInfo.InvariantCulture));
                        xWriter.WriteAttributeString("sort", intDetailSort.ToString(CultureInfo.InvariantCulture));
                        xWriter.WriteEndElement();
                    }
                    xWriter.WriteEndElement();
                }
                xWriter.WriteEndElement();
            }

            xWriter.WriteEndElement();
            xWriter.WriteEndDocument();
            // Close flushes buffered output into xmlSort; calling ToString before it could return
            // incomplete XML.
            xWriter.Close();

            return xmlSort.ToString();
        }
    }
    }
}
