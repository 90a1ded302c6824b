/*
 * Extends the order handling page model with the order's detail lines, money entries, refund
 * request, files, invoices, resource checks and subjoined products. The base constructor first
 * creates its own lists. This one then adds empty money-entry, file, invoice and detail lists. The
 * single models, IQueryOrder, ResourceList and ResourcesModel stay null until set.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation.OrderQModel
{
    /// <summary>
    /// B2C 订单明细：订单处理页之外加产品明细、需求、收退款、退款申请、附件与已开发票
    /// </summary>
    public class B2COrderQModels : OrderManageQModel
    {
        public B2COrderQModels()
        {
            ProceedsRefundList = new List<VtProceedsRefundModel>();
            OrdersFileList = new List<VtOrdersFileModel>();
            InvoiceList = new List<InvoiceQModel>();
            OrderDetailList = new PagedList<VtOrdersDetailModel>();
        }

        public VtOrdersDetailModel OrdersDetailModel { get; set; }
        public List<VtProceedsRefundModel> ProceedsRefundList { get; set; }
        public VtRequestRefundModel RequestRefundModel { get; set; }
        public List<VtOrdersFileModel> OrdersFileList { get; set; }
        public List<InvoiceQModel> InvoiceList { get; set; }
        public PagedList<VtOrdersDetailModel> OrderDetailList { get; set; }
        /// <summary>订单的资源审核（结算）</summary>
        public List<VtOrdersModel> IQueryOrder { get; set; }
        public List<VtResourceCheckModel> ResourceList { get; set; }
        public HotResourcesModel ResourcesModel { get; set; }
        public VtResourceCheckModel ResourceCheckModel { get; set; }

        /// <summary>
        /// Created by its initializer, which runs before both constructors, so it is never null
        /// after construction.
        /// </summary>
        public List<HotSubjoinProductModel> SubjoinProductModelList { get; set; } = new List<HotSubjoinProductModel>();
    }
}
