/*
 * Lists and shows vacation orders one row per order, joining each order's lowest-DetailId detail
 * line with fields from VtOrders. It also keeps internal remarks on orders. After the rows are
 * read, order state codes are turned into names through the OrderState section of the XML
 * dictionary at dictPath. Adding a remark stamps it with the logged-in employee and returns the
 * whole remark list, which is the same list GetOrderDetail attaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 热卖订单：订单的产品行与订单信息、内部备注
    /// </summary>
    public class HotOrderManagerService
    {
        /// <summary>
        /// The inner join and the min(DetailId) subquery keep only the first detail of each order,
        /// so an order with no detail rows never appears.
        /// </summary>
        private const string DetailSql = "select d.*, o.ProduceName, o.LinkManName, o.LeaveDate, o.OrderState from VtOrdersDetail d join VtOrders o on o.OrdersCode = d.OrdersCode"
            + " where d.DetailId = (select min(x.DetailId) from VtOrdersDetail x where x.OrdersCode = o.OrdersCode)";

        /// <summary>
        /// 每单一行（订单的第一条明细），新的在前
        /// </summary>
        public List<VtOrdersDetailModel> QueryHotOrders(HotOrderQModel qModel, string dictPath)
        {
            var sql = DetailSql;
            // Each filter is appended only when it is given. The text filters match anywhere in
            // the value. A state, pay state, pay type or operate state of 0 or less means any
            // value.
            if (!string.IsNullOrWhiteSpace(qModel.OrdersCode)) sql += " and o.OrdersCode like concat('%', @OrdersCode, '%')";
            if (!string.IsNullOrWhiteSpace(qModel.LinkManName)) sql += " and o.LinkManName like concat('%', @LinkManName, '%')";
            if (qModel.OrderState > 0) sql += " and o.OrderState = @OrderState";
            if (qModel.PayState > 0) sql += " and o.PayState = @PayState";
            if (qModel.PayType > 0) sql += " and o.PayType = @PayType";
            if (qModel.OperateState > 0) sql += " and o.OperateState = @OperateState";
            List<VtOrdersDetailModel> list;
            // OrdersId breaks ties between orders created at the same moment; the text parameters
            // are trimmed before matching.
            using (var db = DBTools.Open())
                list = db.Query<VtOrdersDetailModel>(sql + " order by o.CreateDate desc, o.OrdersId desc", new { OrdersCode = (qModel.OrdersCode ?? "").Trim(), LinkManName = (qModel.LinkManName ?? "").Trim(), qModel.OrderState, qModel.PayState, qModel.PayType, qModel.OperateState }).ToList();
            var xml = new XMLTools(dictPath);
            foreach (var item in list)
                item.OrderStateName = StateName(xml, item.OrderState);
            return list;
        }

        /// <summary>
        /// 订单详情与内部备注；没有此订单时为空
        /// </summary>
        public VtOrdersDetailModel GetOrderDetail(string code, string dictPath)
        {
            VtOrdersDetailModel model;
            using (var db = DBTools.Open())
                model = db.QueryFirstOrDefault<VtOrdersDetailModel>(DetailSql + " and o.OrdersCode = @code", new { code });
            // Returns before the dictionary or the remarks are touched when the order is not
            // found.
            if (model == null) return null;
            model.OrderStateName = StateName(new XMLTools(dictPath), model.OrderState);
            model.interRemarkList = GetInteriorRemarks(code);
            return model;
        }

        /// <summary>
        /// 以当前员工记内部备注，返回订单的全部内部备注
        /// </summary>
        public List<VtInteriorRemarkModel> AddInteriorRemarks(VtInteriorRemarkModel model)
        {
            // Blank content is not saved, but the current remark list is still returned.
            if (!string.IsNullOrWhiteSpace(model.OperateContent))
            {
                // A logged-in user must be present in GlobalContext to fill in the operator
                // fields.
                var user = GlobalContext.Current.UserInfo;
                model.OperateMan = user.EmployeeId;
                model.OperateManName = user.Name;
                model.OperateDate = DateTime.Now;
                using (var db = DBTools.Open())
                    db.Execute("insert into VtInteriorRemark (OrdersCode, OperateContent, OperateMan, OperateManName, OperateDate) values (@OrdersCode, @OperateContent, @OperateMan, @OperateManName, @OperateDate)", model);
            }
            return GetInteriorRemarks(model.OrdersCode);
        }

        private List<VtInteriorRemarkModel> GetInteriorRemarks(string code)
        {
            using (var db = DBTools.Open())
                return db.Query<VtInteriorRemarkModel>("select * from VtInteriorRemark where OrdersCode = @code order by Id desc", new { code }).ToList();
        }

        private static string StateName(XMLTools xml, int state)
        {
            var node = xml.GetDictionary("OrderState", state.ToString());
            // An unknown state gives an empty name rather than null.
            return node == null ? "" : node.Value;
        }
    }
}
