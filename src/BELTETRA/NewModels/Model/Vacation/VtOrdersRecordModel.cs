/*
 * Logs one action on an order: a type code, free text, the operator's Guid and name, the time, and
 * the operator's IP address.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单处理记录
    /// </summary>
    public class VtOrdersRecordModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public int OperateType { get; set; }
        public string OperateContent { get; set; }
        public Guid OperateId { get; set; }
        public string OperateName { get; set; }
        public DateTime OperateDate { get; set; }

        public string OperateIp { get; set; }
    }
}
