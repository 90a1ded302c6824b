/*
 * Records one claim of an order by an employee, with the employee's role, claim time and IP
 * location.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单领用记录：OrdersGetState 0 历史 1 正在领用，OperatState 为领用时的操作状态
    /// </summary>
    public class VtOrdersGetModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public Guid OrdersGetEmployee { get; set; }
        public string RoleId { get; set; }
        public DateTime CheckInDate { get; set; }
        public string IpLocation { get; set; }
        public int OrdersGetState { get; set; }
        /// <summary>
        /// Nullable, so a claim row can be stored without an operate state.
        /// </summary>
        public int? OperatState { get; set; }

        public string OrdersGetName { get; set; }
    }
}
