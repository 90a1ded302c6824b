/*
 * Marks query models that carry a PagedSetting, such as B2BOrdersQModels, so code can handle their
 * paging through one interface.
 */
using BELTETRA.Core;

namespace BELTETRA.QModel
{
    /// <summary>
    /// 分页的查询模型
    /// </summary>
    public interface BaseQModel
    {
        PagedSetting PagedSetting { get; set; }
    }
}
