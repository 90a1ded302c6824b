/*
 * Holds one internal note on an order. It links to the order by OrdersCode and records the
 * operator's Guid, display name and the time of the note.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单内部备注
    /// </summary>
    public class VtInteriorRemarkModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public string OperateContent { get; set; }
        public Guid OperateMan { get; set; }
        public string OperateManName { get; set; }
        public DateTime OperateDate { get; set; }
    }
}
