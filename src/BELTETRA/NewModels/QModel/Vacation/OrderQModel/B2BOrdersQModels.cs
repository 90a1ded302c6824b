using BELTETRA.Core;
using BELTETRA.QModel;

namespace BELTETRA.NewModels.QModel.Vacation.OrderQModel
{
    /// <summary>
    /// 同业订单台的列表与查询条件
    /// </summary>
    public class B2BOrdersQModels : B2CQueryOrder
    {
        public B2BOrdersQModels()
        {
            PagedSetting = new PagedSetting();
        }

        public PagedSetting PagedSetting { get; set; }

        public static explicit operator BaseQModel(B2BOrdersQModels model)
        {
            return new BaseQModel { PagedSetting = model.PagedSetting };
        }
    }
}
