/*
 * Pairs a result pager with a DataView for binding filtered results.
 */
using System.Data;

namespace sellaRel.nVendor
{
    public class RepoFilterResults
    {
        public ResultPager Pager;
        public DataView BindableView;
    }
}
