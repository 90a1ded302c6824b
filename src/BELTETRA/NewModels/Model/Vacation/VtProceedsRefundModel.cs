using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单的收款与退款记录：ProceedsType 1 收款 2 退款
    /// </summary>
    public class VtProceedsRefundModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public int ProceedsType { get; set; }
        public decimal Money { get; set; }
        public string Remark { get; set; }
        public string OperateName { get; set; }
        public DateTime OperateDate { get; set; }
    
        /// <summary>实收（退）金额</summary>
        public decimal? ReceiveRefundSum { get; set; }
        /// <summary>币种（CurrencyTypeEnum）</summary>
        public int CurrencyType { get; set; }
    }
}
