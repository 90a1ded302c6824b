namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单的资源核对：CheckState 0 待核对，1 已核对，2 订单取消
    /// </summary>
    public class VtResourceCheckModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public string ResourcesCode { get; set; }
        public int? ResourcesType { get; set; }
        public int CheckState { get; set; }
    }
}
