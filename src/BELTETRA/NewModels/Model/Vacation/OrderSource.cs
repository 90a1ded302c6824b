namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单来源（VtOrders.OrderSource，字典 OrderSource）：预订按产品类型写入，自由行产品为 2，其余为 1
    /// </summary>
    public enum OrderSource
    {
        线路 = 1,
        自由行 = 2
    }
}
