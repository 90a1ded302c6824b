/*
 * Assembles the order management page's data and carries out its edits. Load gathers the order,
 * its newest invoice and its newest delivery through other services. InitData adds the product,
 * internal remarks, the first traveller page and the first record page. Every invoice and delivery
 * write ends by calling Load again, so the page receives a fresh OrderManageQModel rather than a
 * patched one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager.MangerService
{
    /// <summary>
    /// 订单管理页：订单、产品、游客、内部备注、往来记录、发票与配送
    /// </summary>
    public class B2BOrderManageService
    {
        /// <summary>
        /// Page size shared by the traveller list and the order record list.
        /// </summary>
        private const int PageSize = 10;

        /// <summary>
        /// 订单管理页的数据：订单、产品、备注、游客与往来记录的第一页
        /// </summary>
        public OrderManageQModel InitData(string code, string dictPath)
        {
            var model = Load(code);
            // The order model itself is the parameter object and supplies InformationCode. When
            // the order is not found, the product is left null and no product query runs.
            using (var db = DBTools.Open())
                model.ProductModel = model.OrderModel == null ? null : db.QueryFirstOrDefault<HotInformationModel>("select * from HotInformation where InformationCode = @InformationCode", model.OrderModel);
            // The remark service reads only OrdersCode from this model.
            model.InteriorRemarkList = new VTInteriorRemarkService().GetProductBaseInfoByCode(new VtInteriorRemarkModel { OrdersCode = code });
            model.TravellerList = GetTravellerListByPageIndex(code, 1);
            model.OrdersRecordList = RecordPage(code, 1);
            return model;
        }

        /// <summary>
        /// 订单、开票与配送
        /// </summary>
        private static OrderManageQModel Load(string code)
        {
            // Invoice and delivery never come back null from their services; with no row they are
            // empty models.
            return new OrderManageQModel
            {
                OrderModel = new VTOrdersService().GetOrdersByCode(code),
                InvoiceModel = new VtInvoiceService().GetModelByOrderCode(code),
                DeliveryModel = new VtDeliveryService().GetModelByOrderCode(code)
            };
        }

        /// <summary>
        /// 以当前员工记一条内部备注，返回订单的全部备注
        /// </summary>
        public List<VtInteriorRemarkModel> AddVtInteriorRemark(VtInteriorRemarkModel model)
        {
            var service = new VTInteriorRemarkService();
            // Operator id, name and time are stamped here, so any values the caller set are
            // overwritten.
            model.OperateMan = GlobalContext.Current.UserInfo.EmployeeId;
            model.OperateManName = GlobalContext.Current.UserInfo.Name;
            model.OperateDate = DateTime.Now;
            // Blank content is not saved, but the current remark list is still returned, so the
            // call doubles as a refresh.
            if (!string.IsNullOrWhiteSpace(model.OperateContent)) service.AddVTInteriorRemark(model);
            return service.GetProductBaseInfoByCode(model);
        }

        public PagedList<VtOrdersTravellerModel> GetTravellerListByPageIndex(string code, int pagedIndex)
        {
            return new VTTravellerService().GetTravellerListByOrderCode(code, pagedIndex, PageSize);
        }

        public OrderManageQModel AddInvoiceInfo(VtInvoiceModel model)
        {
            // Each call adds a new row; Load then shows only the newest invoice of the order.
            using (var db = DBTools.Open())
                db.Execute("insert into VtInvoice (OrdersCode, InvoiceTitle, InvoiceContent, InvoiceMoney) values (@OrdersCode, @InvoiceTitle, @InvoiceContent, @InvoiceMoney)", model);
            return Load(model.OrdersCode);
        }

        public OrderManageQModel UpdateInvoiceInfo(VtInvoiceModel model)
        {
            // Matching on both Id and OrdersCode means an Id from another order changes nothing;
            // the reload runs either way.
            using (var db = DBTools.Open())
                db.Execute("update VtInvoice set InvoiceTitle = @InvoiceTitle, InvoiceContent = @InvoiceContent, InvoiceMoney = @InvoiceMoney where Id = @Id and OrdersCode = @OrdersCode", model);
            return Load(model.OrdersCode);
        }

        /// <summary>
        /// 删除订单的开票要求
        /// </summary>
        public OrderManageQModel DeleteInvoiceInfo(string code)
        {
            // Removes every invoice row of the order, after which Load yields an empty invoice
            // model.
            using (var db = DBTools.Open())
                db.Execute("delete from VtInvoice where OrdersCode = @code", new { code });
            return Load(code);
        }

        public OrderManageQModel AddDeliveryInfo(VtDeliveryModel model)
        {
            // As with invoices, each call adds a row and the page shows the newest one.
            using (var db = DBTools.Open())
                db.Execute("insert into VtDelivery (OrdersCode, Consignee, Mobile, Address) values (@OrdersCode, @Consignee, @Mobile, @Address)", model);
            return Load(model.OrdersCode);
        }

        public OrderManageQModel UpdateDeliveryInfo(VtDeliveryModel model)
        {
            using (var db = DBTools.Open())
                db.Execute("update VtDelivery set Consignee = @Consignee, Mobile = @Mobile, Address = @Address where Id = @Id and OrdersCode = @OrdersCode", model);
            return Load(model.OrdersCode);
        }

        public OrderManageQModel DeleteDeliveryInfo(VtDeliveryModel model)
        {
            // Deletes only the given Id within the order. An older delivery row of the same order,
            // if any, then becomes the one Load shows.
            using (var db = DBTools.Open())
                db.Execute("delete from VtDelivery where Id = @Id and OrdersCode = @OrdersCode", model);
            return Load(model.OrdersCode);
        }

        /// <summary>
        /// 往来记录的一页（新的在前）
        /// </summary>
        public OrderManageQModel OrdersRecordPaging(string code, string dictPath, int pagedIndex)
        {
            // Only the order code and the record page are set; the rest of the model stays as its
            // constructor leaves it.
            var model = new OrderManageQModel { OrderModel = new VtOrdersModel { OrdersCode = code }, OrdersRecordList = RecordPage(code, pagedIndex) };
            // Echoes the requested page index back to the page.
            model.PagedSetting.PagedIndex = pagedIndex;
            return model;
        }

        private static PagedList<VtOrdersRecordModel> RecordPage(string code, int pagedIndex)
        {
            // Newest records first, filtered by order code only.
            return DBTools.QueryPaged<VtOrdersRecordModel>("select * from VtOrdersRecord where OrdersCode = @code", new { code }, "Id desc", pagedIndex, PageSize);
        }
    }
}
