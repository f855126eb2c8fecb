/*
 * Pairs a list of items with a ResultPager that holds page size, current page index and page
 * count; FillPagedList fills both from one reader.
 */
using System.Collections.Generic;

namespace sellaRel
{
    public class ResultList<T>
    {
        private List<T> itemList=new List<T>();
        private ResultPager itemPager=new ResultPager();

        /// <summary>
        /// Indexes straight into Items, so an out-of-range index throws as List&lt;T&gt; does.
        /// </summary>
        public T this[int index]
        {
            get { return itemList[index]; }
            set { itemList[index] = value; }
        }

        public List<T> Items
        {
            get { return itemList; }
        }

        public ResultPager Pager
        {
            get { return itemPager; }
            set { itemPager = value; }
        }
    }

    public class ResultPager
    {
        /// <summary>
        /// Defaults describe a single page of 50 items, starting at page 1.
        /// </summary>
        public ResultPager()
        {
            _pageSize = 50;
            _currentPage = 1;
            _availablePages = 1;
        }

        /// <summary>
        /// Writes the fields directly, so pgSize is not capped the way the PageSize setter caps it.
        /// </summary>
        public ResultPager(int pgSize, int curPg, int avPg)
        {
            _pageSize = pgSize;
            _currentPage = curPg;
            _availablePages = avPg;
        }

        protected int _pageSize;
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                // Example: 5000 is stored as 1000, while values up to 1000 are stored as given.
                if (value > 1000)
                {
                    value = 1000;
                }
                _pageSize = value;
            }
        }

        protected int _currentPage;
        public int PageIndex
        {
            get { return _currentPage; }
            set { _currentPage = value; }
        }

        protected int _availablePages;
        public int AvailablePages
        {
            get { return _availablePages; }
            set { _availablePages = value; }
        }

    }
}
