/*
 * Holds an order search for one customer or salesperson. It carries the customer, a page of
 * orders, the paging settings and filters on login, order code, order state, pay state and
 * organization.
 */
using System;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 客户或销售的订单：查询条件（订单编号、订单状态、付款状态、机构）与订单页
    /// </summary>
    public class DistributorsOrdersQModel
    {
        public DistributorsOrdersQModel()
        {
            Distributors = new CrmDistributorsModel();
            OrdersList = new PagedList<VtOrdersModel>();
            PagedSetting = new PagedSetting();
        }

        public CrmDistributorsModel Distributors { get; set; }
        public PagedList<VtOrdersModel> OrdersList { get; set; }
        public PagedSetting PagedSetting { get; set; }
        /// <summary>
        /// When these are not set, the Guid fields hold Guid.Empty and the state ints hold 0, and
        /// those defaults are what a reader of the filters gets.
        /// </summary>
        public Guid LoginId { get; set; }
        public string OrdersCode { get; set; }
        public int OrderState { get; set; }
        public int PayState { get; set; }
        public Guid OrganId { get; set; }
    }
}
