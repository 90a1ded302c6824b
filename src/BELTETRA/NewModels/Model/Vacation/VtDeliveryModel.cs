/*
 * Who an order's items go to and where, tied to the order by OrdersCode.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单的配送信息
    /// </summary>
    public class VtDeliveryModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public string Consignee { get; set; }
        public string Mobile { get; set; }
        public string Address { get; set; }
    }
}
