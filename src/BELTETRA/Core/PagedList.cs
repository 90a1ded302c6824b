/*
 * A List<T> holding one page of rows, together with the page number, page size and total row count
 * that produced it.
 */
using System.Collections.Generic;

namespace BELTETRA.Core
{
    /// <summary>
    /// 一页数据及其分页信息
    /// </summary>
    public class PagedList<T> : List<T>
    {
        public PagedList()
        {
        }

        public PagedList(IEnumerable<T> items, int pagedIndex, int pagedSize, int totalCount)
            : base(items)
        {
            PagedIndex = pagedIndex;
            PagedSize = pagedSize;
            TotalCount = totalCount;
        }

        public int PagedIndex { get; set; }
        public int PagedSize { get; set; }
        public int TotalCount { get; set; }

        public int PageCount
        {
            // Rounds up: 23 rows at size 10 give 3 pages. A size of 0 or less gives 0 instead of
            // dividing by zero.
            get { return PagedSize <= 0 ? 0 : (TotalCount + PagedSize - 1) / PagedSize; }
        }
    }
}
