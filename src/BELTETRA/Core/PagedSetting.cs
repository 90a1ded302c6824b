/*
 * Holds paging input, with defaults of page 1 and 10 rows; PagedCount is not set here.
 */
namespace BELTETRA.Core
{
    /// <summary>
    /// 分页设置：页码从 1 开始
    /// </summary>
    public class PagedSetting
    {
        public PagedSetting()
        {
            PagedIndex = 1;
            PagedSize = 10;
        }

        public int PagedIndex { get; set; }
        public int PagedSize { get; set; }
        public int PagedCount { get; set; }
    }
}
