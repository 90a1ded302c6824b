using BELTETRA.Core;

namespace BELTETRA.QModel
{
    /// <summary>
    /// 分页查询条件的基类
    /// </summary>
    public class BaseQModel
    {
        public BaseQModel()
        {
            PagedSetting = new PagedSetting();
        }

        public PagedSetting PagedSetting { get; set; }
    }
}
