/*
 * Models one style rule of a school's pages and loads, copies and renders lists of such rules. The
 * loaders ask the database provider chosen by SchoolID for the rows of a template issue or a
 * theme, pass them through cCBO.FillList, and then give rules under parent category 4 a
 * per-category .ppContent selector. CloneCollection makes an independent working copy to edit.
 * MarkForDelete hides a rule, and GetFullCss turns the rules that remain into one CSS string.
 * CategoryWorkingIndex and MarkForDelete carry no DALColumn attribute and exist only in memory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using sellaRel;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nSite.nStyle
{
    /// <summary>
    /// One style setting: the selector text in CssClass and its declaration text in Value, together
    /// with the style, category and class ids it belongs to.
    /// </summary>
    public class cStyleClass
    {

        private int _StyleID;
        [DALColumn("style_id")]
        public int StyleID
        {
            get
            {
                return this._StyleID;
            }
            set
            {
                this._StyleID = value;
            }
        }

        private string _StyleDescription;
        [DALColumn("style_description")]
        public string StyleDescription
        {
            get
            {
                return this._StyleDescription;
            }
            set
            {
                this._StyleDescription = value;
            }
        }

        private int _CategoryWorkingIndex;
        public int CategoryWorkingIndex
        {
            get
            {
                return this._CategoryWorkingIndex;
            }
            set
            {
                this._CategoryWorkingIndex = value;
            }
        }

        private int _CategoryID;
        [DALColumn("style_cat_index_id")]
        public int CategoryID
        {
            get
            {
                return this._CategoryID;
            }
            set
            {
                this._CategoryID = value;
            }
        }

        private string _CategoryName;
        [DALColumn("style_category_description")]
        public string CategoryName
        {
            get
            {
                return this._CategoryName;
            }
            set
            {
                this._CategoryName = value;
            }
        }

        private int _ParentCategoryID;
        [DALColumn("parent_style_category_id")]
        public int ParentCategoryID
        {
            get
            {
                return this._ParentCategoryID;
            }
            set
            {
                this._ParentCategoryID = value;
            }
        }

        private string _ParentCategoryName;
        [DALColumn("parent_category_description")]
        public string ParentCategoryName
        {
            get
            {
                return this._ParentCategoryName;
            }
            set
            {
                this._ParentCategoryName = value;
            }
        }

        private int _ClassID;
        [DALColumn("style_class_id")]
        public int ClassID
        {
            get
            {
                return this._ClassID;
            }
            set
            {
                this._ClassID = value;
            }
        }

        /// <summary>
        /// Nullable, unlike the other ids, so a row without a class index can be held without
        /// inventing a number.
        /// </summary>
        private int? _ClassIndexID;
        [DALColumn("style_class_index_id")]
        public int? ClassIndexID
        {
            get
            {
                return this._ClassIndexID;
            }
            set
            {
                this._ClassIndexID = value;
            }
        }

        private string _ClassName;
        [DALColumn("class_description")]
        public string ClassName
        {
            get
            {
                return this._ClassName;
            }
            set
            {
                this._ClassName = value;
            }
        }

        private string _CssClass;
        [DALColumn("css_class")]
        public string CssClass
        {
            get
            {
                return this._CssClass;
            }
            set
            {
                this._CssClass = value;
            }
        }

        /// <summary>
        /// Declaration text that GetFullCss places between the braces, e.g. color:red.
        /// </summary>
        private string _Value;
        [DALColumn("school_value")]
        public string Value
        {
            get
            {
                return this._Value;
            }
            set
            {
                this._Value = value;
            }
        }

        /// <summary>
        /// The members take the default numbers Box 0, Text 1, Link 2 and Heading 3, so reordering
        /// them changes their numeric values.
        /// </summary>
        public enum ClassTypes
        {
            Box,
            Text,
            Link,
            Heading
        }

        private ClassTypes _ClassType;
        [DALColumn("class_type")]
        public ClassTypes ClassType
        {
            get
            {
                return this._ClassType;
            }
            set
            {
                this._ClassType = value;
            }
        }

        private bool _BaseCategory;
        [DALColumn("base_ind")]
        public bool BaseCategory
        {
            get
            {
                return this._BaseCategory;
            }
            set
            {
                this._BaseCategory = value;
            }
        }

        /// <summary>
        /// When true, GetFullCss leaves this rule out. Nothing in this class removes the rule from
        /// the list.
        /// </summary>
        private bool _MarkForDelete;
        public bool MarkForDelete
        {
            get
            {
                return this._MarkForDelete;
            }
            set
            {
                this._MarkForDelete = value;
            }
        }

        public static List<cStyleClass> PushpageStyleGet(int SchoolID, int TemplateIssueID)
        {
            // The provider returned for the school must implement IDbDataProviderForPushpage, or
            // this cast throws InvalidCastException. A null result from FillList is returned as
            // is, without the rewrite.
            List<cStyleClass> tmp = cCBO.FillList<cStyleClass>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageStyleGet(TemplateIssueID));
            if (tmp != null)
            {
                //indexed class names are added as is, but indexed ids are added as the dynamicName.IndexedItemId
                //ids and classnames arealways unique even with dynamic divs, thedifference becomes that the css for the ID must exsit prior to the initial render of the ID because an indexed item is added on postback.
                //Hence ppContent is a stylable class but it is not "stylable" with an index
                //in cpagestakeholder bal getssortedandindexedstyle we add the index to the ppContent in that scenario. Only at that point does the class become stylable.
                foreach (cStyleClass item in tmp)
                {
                    //add the index to the pushpage
                    if (item.ParentCategoryID == 4)
                    {
                        // Example: with CategoryID 12, the selector .ppContent .title becomes
                        // .ppContent12 .title. Every occurrence in the selector is replaced.
                        item.CssClass = item.CssClass.Replace(".ppContent", ".ppContent" + item.CategoryID.ToString());
                    }
                }
            }

            return tmp;

        }

        public static List<cStyleClass> PushpageThemeStyleGet(int SchoolID, int ThemeID)
        {
            // Same load and .ppContent rewrite as PushpageStyleGet, but the rows come from a theme
            // instead of a template issue.
            List<cStyleClass> tmp = cCBO.FillList<cStyleClass>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpageThemeStyleGet(ThemeID));
            if (tmp != null)
            {
                //indexed class names are added as is, but indexed ids are added as the dynamicName.IndexedItemId
                //ids and classnames arealways unique even with dynamic divs, thedifference becomes that the css for the ID must exsit prior to the initial render of the ID because an indexed item is added on postback.
                //Hence ppContent is a stylable class but it is not "stylable" with an index
                //in cpagestakeholder bal getssortedandindexedstyle we add the index to the ppContent in that scenario. Only at that point does the class become stylable.
                foreach (cStyleClass item in tmp)
                {
                    //add the index to the pushpage
                    if (item.ParentCategoryID == 4)
                    {
                        item.CssClass = item.CssClass.Replace(".ppContent", ".ppContent" + item.CategoryID.ToString());
                    }
                }
            }

            return tmp;

        }

        /// <summary>
        /// Copies every property into a new object, so edits to the copies leave the originals
        /// unchanged. Strings are shared, which does no harm because strings are immutable. A
        /// property added to the class must be copied here too, or clones lose it. A null
        /// collection throws.
        /// </summary>
        public static List<cStyleClass> CloneCollection(List<cStyleClass> OriginalCollection)
        {
            List<cStyleClass> rtnCollection = new List<cStyleClass>();
            foreach (cStyleClass item in OriginalCollection)
            {
                cStyleClass cloneObj = new cStyleClass();
                cloneObj.CategoryWorkingIndex = item.CategoryWorkingIndex;
                cloneObj.StyleID = item.StyleID;
                cloneObj.StyleDescription = item.StyleDescription;
                cloneObj.CategoryID = item.CategoryID;
                cloneObj.CategoryName = item.CategoryName;
                cloneObj.ParentCategoryID = item.ParentCategoryID;
                cloneObj.ParentCategoryName = item.ParentCategoryName;
                cloneObj.ClassID = item.ClassID;
                cloneObj.ClassIndexID = item.ClassIndexID;
                cloneObj.ClassName = item.ClassName;
                cloneObj.CssClass = item.CssClass;
                cloneObj.Value = item.Value;
                cloneObj.ClassType = item.ClassType;
                cloneObj.BaseCategory = item.BaseCategory;
                cloneObj.MarkForDelete = item.MarkForDelete;

                rtnCollection.Add(cloneObj);
            }
            return rtnCollection;
        }

        /// <summary>
        /// Writes each kept rule as selector {value} followed by a space, in list order. For
        /// example, .a with color:red plus a deleted .b gives .a {color:red} followed by a space. A
        /// null list gives an empty string.
        /// </summary>
        public static string GetFullCss(List<cStyleClass> StyleClassCollection)
        {
            StringBuilder tmp = new StringBuilder(String.Empty);
            if (StyleClassCollection != null)
            {
                foreach (cStyleClass item in StyleClassCollection)
                {
                    if (!item.MarkForDelete)
                    {
                        tmp.Append(item.CssClass + " {" + item.Value + "} ");
                    }
                }
            }
            return tmp.ToString();
        }

        public cStyleClass()
        {
        }
    }
}
