namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单来源（VtOrders.OrderSource，字典 OrderSource）：预订由订单类型写入，会员订单按产品为 1 线路或 2 自由行，同业 3，门店 4，大客户 5
    /// </summary>
    public enum OrderSource
    {
        线路 = 1,
        自由行 = 2,
        同业 = 3,
        门店 = 4,
        大客户 = 5
    }
}
