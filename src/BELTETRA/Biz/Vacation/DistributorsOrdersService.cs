/*
 * Lists a customer's orders through Query, a shared builder also used by EmployeeService. Callers
 * supply the restricting where fragment and its parameters, and Query appends optional filters and
 * pages the result. It then decorates each order with its state text from the dictionary XML and a
 * summary detail.
 */
using System.Linq;
using System.Web;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 客户的订单
    /// </summary>
    public class DistributorsOrdersService
    {
        /// <summary>
        /// Never null: an unknown code yields a new model holding only that code.
        /// </summary>
        public CrmDistributorsModel GetDistributorsByCode(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CrmDistributorsModel>("select d.*, o.OrganName from CrmDistributors d left join Organ o on o.OrganId = d.OrganId where d.DistributorsCode = @code", new { code }) ?? new CrmDistributorsModel { DistributorsCode = code };
        }

        public PagedList<VtOrdersModel> GetOrdersByDistributorsCode(string code, int pagedIndex, DistributorsOrdersQModel model)
        {
            // The page size is fixed at 10 inside Query.
            return Query("o.DistributorCode = @code", new { code }, model, pagedIndex, false);
        }

        /// <summary>
        /// 全部符合条件的订单（导出用）
        /// </summary>
        public PagedList<VtOrdersModel> GetOrdersByDistributorsCode(string code, DistributorsOrdersQModel model)
        {
            // Page 1 with all set to true puts every matching order on one page.
            return Query("o.DistributorCode = @code", new { code }, model, 1, true);
        }

        /// <summary>
        /// 客户订单的查询：where 限定客户（别名 d）或订单（o），再按编号（包含）、订单状态、付款状态、客户机构筛选；all 为真时不分页
        /// </summary>
        internal static PagedList<VtOrdersModel> Query(string where, object param, DistributorsOrdersQModel model, int pagedIndex, bool all)
        {
            model = model ?? new DistributorsOrdersQModel();
            var args = new DynamicParameters(param);
            // The where fragment is inserted verbatim and may refer to alias o or d. The filters
            // below are appended only when set, and each adds its own parameter next to the
            // caller's.
            var sql = "select o.*, d.Name as DistributorName from VtOrders o join CrmDistributors d on d.DistributorsCode = o.DistributorCode where " + where;
            // The order code is trimmed and matched as a substring; a blank code leaves the filter
            // off.
            if (!string.IsNullOrWhiteSpace(model.OrdersCode)) { sql += " and o.OrdersCode like concat('%', @OrdersCode, '%')"; args.Add("OrdersCode", model.OrdersCode.Trim()); }
            // A state of 0, like Guid.Empty for OrganId, leaves that filter off.
            if (model.OrderState != 0) { sql += " and o.OrderState = @OrderState"; args.Add("OrderState", model.OrderState); }
            if (model.PayState != 0) { sql += " and o.PayState = @PayState"; args.Add("PayState", model.PayState); }
            if (model.OrganId != System.Guid.Empty) { sql += " and d.OrganId = @OrganId"; args.Add("OrganId", model.OrganId); }
            var list = DBTools.QueryPaged<VtOrdersModel>(sql, args, "o.CreateDate desc, o.OrdersId desc", pagedIndex, all ? int.MaxValue / 2 : 10);
            // Needs a current HTTP request to map the dictionary path, and the file is loaded once
            // per call.
            var tools = new XMLTools(HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
            foreach (var order in list)
            {
                // An unknown state gets an empty SysDictionary rather than null.
                order.OrderStateText = tools.GetDictionary("OrderState", order.OrderState.ToString()) ?? new SysDictionary();
                // Headcount adds adults, children and old people, so 2, 1 and 1 give 4.
                order.VtOrdersDetailModel = new VtOrdersDetailModel { OrdersCode = order.OrdersCode, ProductName = order.ProduceName, Headcount = order.AdultNum + order.ChildNum + order.OldNum };
            }
            return list;
        }
    }
}
