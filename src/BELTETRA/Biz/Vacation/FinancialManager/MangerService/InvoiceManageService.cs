/*
 * Lists order invoice detail lines with their billing state and saves invoice numbers. Billing
 * state is kept in VtFakturierung rows keyed by detail code.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.FinancialManager.MangerService
{
    /// <summary>
    /// 财务开票：订单的开票明细与开出的发票号
    /// </summary>
    public class InvoiceManageService
    {
        /// <summary>
        /// 开票明细，按订单号（包含）与是否已开票（空或 -1 全部）分页
        /// </summary>
        public PagedList<InvoiceQModel> QueryInvoice(InvoiceQModel qModel, string xmlPath)
        {
            // Because of the left join, details with no VtFakturierung row read as not billed (0)
            // with a null InvoiceCode. An IsOpenBill of null or -1 leaves the billed filter off.
            var sql = "select d.Id, d.OrdersCode as OrderCode, o.ProduceName, o.TotalAccounts, d.DetaiCode, d.DetailTitle, d.DetailItem, d.Amount,"
                + " ifnull(f.Isopenbill, 0) as IsOpenBill, f.InvoiceCode from VtInvoiceDetail d join VtOrders o on o.OrdersCode = d.OrdersCode"
                + " left join VtFakturierung f on f.DetailCode = d.DetaiCode"
                + " where (@OrderCode is null or d.OrdersCode like concat('%', @OrderCode, '%')) and (@IsOpenBill is null or @IsOpenBill = -1 or ifnull(f.Isopenbill, 0) = @IsOpenBill)";
            // A missing PagedSetting is replaced by a default one, which stays on qModel.
            qModel.PagedSetting = qModel.PagedSetting ?? new PagedSetting();
            return DBTools.QueryPaged<InvoiceQModel>(sql, new { qModel.OrderCode, qModel.IsOpenBill }, "d.Id desc", qModel.PagedSetting.PagedIndex, qModel.PagedSetting.PagedSize);
        }

        /// <summary>
        /// 保存开票：明细的发票号与是否已开票，返回改动的行数
        /// </summary>
        public int UpdateFakturierung(InvoiceQModel qModel)
        {
            var model = qModel.Fakturierungmodel;
            using (var db = DBTools.Open())
            {
                // The update runs first, and a null InvoiceCode is stored as an empty string.
                var count = db.Execute("update VtFakturierung set InvoiceCode = ifnull(@InvoiceCode, ''), Isopenbill = @Isopenbill where DetailCode = @DetailCode", model);
                // No changed row means there is no VtFakturierung row for this detail yet, so one
                // is inserted. The return is then the insert's row count.
                if (count == 0)
                    count = db.Execute("insert into VtFakturierung (InvoiceCode, DetailCode, Isopenbill) values (ifnull(@InvoiceCode, ''), @DetailCode, @Isopenbill)", model);
                return count;
            }
        }
    }
}
