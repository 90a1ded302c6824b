/*
 * Holds one order's handling page: the order, its product, travellers, internal remarks, handling
 * records, invoice and delivery, plus the viewer's role and whether the form adds or edits. The
 * constructor creates empty remark, traveller and record lists, and an initializer creates the
 * PagedSetting. All other references stay null until set.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation.OrderQModel
{
    /// <summary>
    /// 订单处理页：订单、产品、出行人、备注、处理记录、开票与配送
    /// </summary>
    public class OrderManageQModel
    {
        public OrderManageQModel()
        {
            InteriorRemarkList = new List<VtInteriorRemarkModel>();
            TravellerList = new PagedList<VtOrdersTravellerModel>();
            OrdersRecordList = new List<VtOrdersRecordModel>();
        }

        public VtOrdersModel OrderModel { get; set; }
        public HotInformationModel ProductModel { get; set; }
        public List<VtInteriorRemarkModel> InteriorRemarkList { get; set; }
        public PagedList<VtOrdersTravellerModel> TravellerList { get; set; }
        public List<VtOrdersRecordModel> OrdersRecordList { get; set; }
        public VtInvoiceModel InvoiceModel { get; set; }
        public VtDeliveryModel DeliveryModel { get; set; }

        /// <summary>
        /// Left null. B2COrderQModels derives from this class, so creating one here would make
        /// every new instance build another without end.
        /// </summary>
        public B2COrderQModels B2CModel { get; set; }
        public string MyRole { get; set; }
        /// <summary>0 新增 其他为修改</summary>
        public int State { get; set; }
        public PagedSetting PagedSetting { get; set; } = new PagedSetting();
    }
}
