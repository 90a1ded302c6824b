/*
 * Pages any sequence in memory. The sequence is materialised once, so TotalCount is its full
 * length. The page number is raised to at least 1 before Skip and Take cut the page.
 */
using System.Collections.Generic;
using System.Linq;

namespace BELTETRA.Core
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// 取一页（页码从 1 开始）
        /// </summary>
        public static PagedList<T> ToPagedList<T>(this IEnumerable<T> items, int pagedIndex, int pagedSize)
        {
            var list = items.ToList();
            if (pagedIndex < 1) pagedIndex = 1;
            return new PagedList<T>(list.Skip((pagedIndex - 1) * pagedSize).Take(pagedSize), pagedIndex, pagedSize, list.Count);
        }
    }
}
