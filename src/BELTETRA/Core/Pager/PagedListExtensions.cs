/*
 * Cuts one page from an in-memory IList without copying the list first; page numbers below 1
 * become 1, and TotalCount is the full list count.
 */
using System.Collections.Generic;
using System.Linq;

namespace BELTETRA.Core.Pager
{
    public static class PagedListExtensions
    {
        /// <summary>
        /// 取一页（页码从 1 开始）
        /// </summary>
        public static PagedList<T> ToPagedList<T>(this IList<T> list, int pagedIndex, int pagedSize)
        {
            if (pagedIndex < 1) pagedIndex = 1;
            return new PagedList<T>(list.Skip((pagedIndex - 1) * pagedSize).Take(pagedSize), pagedIndex, pagedSize, list.Count);
        }
    }
}
