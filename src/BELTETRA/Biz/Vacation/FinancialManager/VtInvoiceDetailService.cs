/*
 * Manages invoice lines for orders (VtInvoiceDetail), issued invoices (VtInvoice) and the link
 * rows that mark a line as billed (VtFakturierung). A line counts as billed when any link row for
 * its DetaiCode has Isopenbill 1, and DetailSelect, ISHasOpenBill and the search all apply this
 * same test. GetInvoiceQModel totals over DetailSelect. Issuing an invoice takes separate calls,
 * AddInvoice and then AddFakturierung per line, with no shared transaction.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.FinancialManager
{
    /// <summary>
    /// 订单已开发票
    /// </summary>
    public class VtInvoiceDetailService
    {
        /// <summary>
        /// Maps OrdersCode to OrderCode for InvoiceQModel and computes IsOpenBill as 1 or 0 from
        /// the link rows. For example, link flags 0 and 1 give 1, and no links give 0.
        /// </summary>
        private const string DetailSelect = "select d.Id, d.OrdersCode as OrderCode, d.DetaiCode, d.DetailTitle, d.DetailItem, d.Amount,"
            + " case when exists (select 1 from VtFakturierung f where f.DetailCode = d.DetaiCode and f.Isopenbill = 1) then 1 else 0 end as IsOpenBill from VtInvoiceDetail d";

        /// <summary>
        /// 订单的开票明细，带是否已开票
        /// </summary>
        public List<InvoiceQModel> GetInvoiceListByCode(string code)
        {
            using (var db = DBTools.Open())
                return db.Query<InvoiceQModel>(DetailSelect + " where d.OrdersCode = @code order by d.Id", new { code }).ToList();
        }

        /// <summary>
        /// Returns null when no line has that code.
        /// </summary>
        public VtInvoiceDetailModel GetInvoiceDetailByCode(string detaiCode)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtInvoiceDetailModel>("select * from VtInvoiceDetail where DetaiCode = @detaiCode", new { detaiCode });
        }

        public void AddDetailInvoice(List<VtInvoiceDetailModel> list)
        {
            // InvoiceMoney starts equal to Amount, and InvoiceDate is the server time. Each item
            // gets its own insert on a shared connection, so an exception leaves the earlier rows
            // written.
            using (var db = DBTools.Open())
                foreach (var item in list)
                    db.Execute("insert into VtInvoiceDetail (OrdersCode, DetaiCode, DetailTitle, DetailItem, Amount, InvoiceMoney, InvoiceDate) values (@OrdersCode, @DetaiCode, @DetailTitle, @DetailItem, @Amount, @Amount, now())", item);
        }

        public void UpdateInvoiceDetail(VtInvoiceDetailModel model)
        {
            // Changes only the title, item and amount; InvoiceMoney keeps the value set at
            // insertion.
            using (var db = DBTools.Open())
                db.Execute("update VtInvoiceDetail set DetailTitle = @DetailTitle, DetailItem = @DetailItem, Amount = @Amount where DetaiCode = @DetaiCode", model);
        }

        /// <summary>
        /// 删除开票明细（按明细编号）
        /// </summary>
        public void DeleteManyInvoice(List<VtInvoiceDetailModel> list)
        {
            // Returns before opening a connection when there is nothing to delete; a null list
            // throws.
            if (list.Count == 0) return;
            using (var db = DBTools.Open())
                db.Execute("delete from VtInvoiceDetail where DetaiCode in @codes", new { codes = list.Select(a => a.DetaiCode).ToList() });
        }

        public bool ISHasOpenBill(string detaiCode)
        {
            // Applies the same billed test as DetailSelect to a single line.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from VtFakturierung where DetailCode = @detaiCode and Isopenbill = 1", new { detaiCode }) > 0;
        }

        /// <summary>
        /// 开具发票
        /// </summary>
        public void AddInvoice(VtInvoiceModel model)
        {
            // A null OrdersCode is stored as an empty string.
            using (var db = DBTools.Open())
                db.Execute("insert into VtInvoice (OrdersCode, InvoiceCode, InvoiceDate, SumMoney, CreateBy) values (ifnull(@OrdersCode, ''), @InvoiceCode, @InvoiceDate, @SumMoney, @CreateBy)", model);
        }

        public void AddFakturierung(VtFakturierungModel model)
        {
            using (var db = DBTools.Open())
                db.Execute("insert into VtFakturierung (InvoiceCode, DetailCode, Isopenbill) values (@InvoiceCode, @DetailCode, @Isopenbill)", model);
        }

        /// <summary>
        /// 要开票的订单（要求开票或已有开票明细），按订单号、订单状态、付款状态、开票内容与是否已开票查询
        /// </summary>
        public PagedList<InvoiceQModel> GetPageSearch(InvoiceQModel model, int pagedIndex)
        {
            // An order qualifies if IsInvoice is not null, empty or '0', or if it already has
            // invoice lines. An empty order code, an empty detail item (or '-1') and state -1 all
            // mean no filter.
            var sql = "select o.OrdersCode as OrderCode, o.ProduceName, o.TotalAccounts, o.OrderState, o.PayState from VtOrders o"
                + " where (ifnull(o.IsInvoice, '') not in ('', '0') or exists (select 1 from VtInvoiceDetail d where d.OrdersCode = o.OrdersCode))"
                + " and (@OrderCode is null or @OrderCode = '' or o.OrdersCode like concat('%', @OrderCode, '%'))"
                + " and (@OrderState = -1 or o.OrderState = @OrderState) and (@PayState = -1 or o.PayState = @PayState)"
                + " and (@DetailItem is null or @DetailItem = '' or @DetailItem = '-1' or exists (select 1 from VtInvoiceDetail d where d.OrdersCode = o.OrdersCode and d.DetailItem like concat('%', @DetailItem, '%')))"
                + " and (@IsOpenBill is null or @IsOpenBill = -1 or exists (select 1 from VtInvoiceDetail d where d.OrdersCode = o.OrdersCode"
                + " and (select count(*) from VtFakturierung f where f.DetailCode = d.DetaiCode and f.Isopenbill = 1) > 0 = (@IsOpenBill = 1)))";
            // IsOpenBill compares "this line has a billed link" with "@IsOpenBill = 1". With 1, an
            // order matches when any line is billed; with 0, it matches when any line is unbilled,
            // so an order with both kinds matches either. Newest OrdersId first.
            return DBTools.QueryPaged<InvoiceQModel>(sql, new { model.OrderCode, model.OrderState, model.PayState, model.DetailItem, model.IsOpenBill }, "o.OrdersId desc", pagedIndex, model.PagedSetting.PagedSize);
        }

        /// <summary>
        /// 开票合计：Amount 为全部开票明细金额，SumMoney 为其中已开票的金额
        /// </summary>
        public InvoiceQModel GetInvoiceQModel()
        {
            // Covers every invoice line in the table, not one order, and ifnull gives 0 when there
            // are none. A billed line of 100 adds 100 to both Amount and SumMoney, while an
            // unbilled one adds only to Amount.
            using (var db = DBTools.Open())
                return db.QueryFirst<InvoiceQModel>("select ifnull(sum(b.Amount), 0) as Amount, ifnull(sum(case when b.IsOpenBill = 1 then b.Amount else 0 end), 0) as SumMoney from (" + DetailSelect + ") b");
        }
    }
}
