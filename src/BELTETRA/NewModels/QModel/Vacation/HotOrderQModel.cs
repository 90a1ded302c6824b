/*
 * Holds the order search filters and the order's detail lines.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 热卖订单查询：编号、联系人为包含，状态类 -1 为不限
    /// </summary>
    public class HotOrderQModel
    {
        /// <summary>
        /// Sets the four state filters to -1, the no-limit value, instead of leaving the int
        /// default 0. The detail list starts empty.
        /// </summary>
        public HotOrderQModel()
        {
            OrderState = -1;
            PayState = -1;
            PayType = -1;
            OperateState = -1;
            OrdersDetailModelList = new List<VtOrdersDetailModel>();
        }

        public string OrdersCode { get; set; }
        public string LinkManName { get; set; }
        public int OrderState { get; set; }
        public int PayState { get; set; }
        public int PayType { get; set; }
        public int OperateState { get; set; }
        public List<VtOrdersDetailModel> OrdersDetailModelList { get; set; }
    }
}
