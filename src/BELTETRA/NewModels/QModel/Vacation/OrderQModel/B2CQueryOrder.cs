using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation.OrderQModel
{
    /// <summary>
    /// 订单台的各订单列表：待处理、我处理的、已完成与查询结果（Action 为台的控制器名）
    /// </summary>
    public class B2CQueryOrder
    {
        public B2CQueryOrder()
        {
            OrderList = new PagedList<VtOrdersModel>();
            DisposalOrderList = new PagedList<VtOrdersModel>();
            CompleteOrderList = new PagedList<VtOrdersModel>();
            QueryOrderList = new PagedList<VtOrdersModel>();
            OrderModel = new VtOrdersModel();
        }

        public string Action { get; set; }
        public PagedList<VtOrdersModel> OrderList { get; set; }
        public PagedList<VtOrdersModel> DisposalOrderList { get; set; }
        public PagedList<VtOrdersModel> CompleteOrderList { get; set; }
        public PagedList<VtOrdersModel> QueryOrderList { get; set; }
        public VtOrdersModel OrderModel { get; set; }
    

        public PagedList<VtOrdersModel> OutGroupOrderList { get; set; } = new PagedList<VtOrdersModel>();
        public PagedList<VtOrdersModel> SettlementOrderList { get; set; } = new PagedList<VtOrdersModel>();
    }
}
