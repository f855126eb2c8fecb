/*
 * Bundles one page of mapped results with its paging state. ResultList holds the items and a
 * ResultPager, and the pager carries page size, current page index and the count of available
 * pages. cCBO.FillPagedList fills both from one reader.
 */
#pragma warning disable 1591
namespace sellaRel {
    using System.Collections.Generic;

    public class ResultList<T> {
        private List<T> itemList = new List<T>();
        private ResultPager itemPager = new ResultPager();

        public T this[int index] {
            get { return itemList[index]; }
            set { itemList[index] = value; }
        }

        public List<T> Items { get { return this.itemList; } }
        public ResultPager Pager { get { return itemPager; } set { itemPager = value; } }
    }

    public class ResultPager {
        #region Properties
        protected int _currentPage;
        protected int _pageSize;
        protected int _availablePages;

        /// <summary>
        /// The defaults describe a single first page of up to 50 items.
        /// </summary>
        public ResultPager() {
            this._pageSize = 50;
            this._currentPage = 1;
            this._availablePages = 1;
        }

        public ResultPager(int pgSize, int curPg, int avPg) {
            this._pageSize = pgSize;
            this._currentPage = curPg;
            this._availablePages = avPg;
        }

        /// <summary>
        /// Only this setter caps the size. The three-argument constructor stores pgSize unchanged.
        /// </summary>
        public int PageSize {
            get { return this._pageSize; }
            set {
                if (value > 1000) { value = 1000; }	// limit to 1000 max.
                this._pageSize = value;
            }
        }

        public int AvailablePages {
            get { return this._availablePages; }
            set { this._availablePages = value; }
        }

        public int PageIndex {
            get { return this._currentPage; }
            set { this._currentPage = value; }
        }

        #endregion
    }

}
