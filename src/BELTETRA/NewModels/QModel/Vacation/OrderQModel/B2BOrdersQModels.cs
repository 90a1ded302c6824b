/*
 * Extends the B2C order desk model with an in-group order list and a PagedSetting, which also
 * satisfies BaseQModel. All inherited lists come from the B2CQueryOrder constructor, which runs
 * before this one.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation.OrderQModel
{
    /// <summary>
    /// B2B 与门店订单台的各订单列表（出团确认书列表与分页另加）
    /// </summary>
    public class B2BOrdersQModels : B2CQueryOrder, BELTETRA.QModel.BaseQModel
    {
        public B2BOrdersQModels()
        {
            InGroupOrderList = new PagedList<VtOrdersModel>();
            PagedSetting = new PagedSetting();
        }

        public PagedList<VtOrdersModel> InGroupOrderList { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
