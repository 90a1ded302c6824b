using BELTETRA.Biz;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;

namespace BELTETRA.Biz.Vacation.OrderManager.MangerService
{
    /// <summary>
    /// B2B 订单处理页
    /// </summary>
    public class B2BOrderManageService
    {
        /// <summary>
        /// 订单处理页的数据：订单、出行人、备注与处理记录
        /// </summary>
        public OrderManageQModel InitData(string code, string dictPath)
        {
            return new OrderManageQModel
            {
                OrderModel = new VtMainOrder().GetOrder(code),
                TravellerList = new VTTravellerService().GetTravellerListByOrderCode(code, 1, 2000),
                OrdersRecordList = new VtOrdersRecordService().GetListByOrderCode(code)
            };
        }
    }
}
