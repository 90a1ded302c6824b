/*
 * Carries what the booking flow passes between the product page, price calendar, order check and
 * order submission: the product, the member or distributor, traveller counts, the packed contact,
 * visitor and price strings, the chosen payment options and the created order's code. The
 * constructor creates only the history orders, the recommended products and the date list.
 * HotInformation, MemberModel and DistributorsModel stay null until something sets them.
 */
using System.Collections.Generic;
using BELTETRA.Model.Member;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 预订：产品详情、价格日历、订单检查与下单
    /// </summary>
    public class OrderBookingQModel
    {
        /// <summary>
        /// The three lists start empty, so a page that fills none of them still gets empty lists,
        /// not null.
        /// </summary>
        public OrderBookingQModel()
        {
            OrderModels = new List<VtOrdersModel>();
            HotSubjoinProductModels = new List<HotInformationModel>();
            DateList = new List<NewDateCollection>();
        }

        /// <summary>产品编号</summary>
        public string line_id { get; set; }
        /// <summary>渠道类型：1 B2C 2 B2B</summary>
        public int ChannelsType { get; set; }
        public HotInformationModel HotInformation { get; set; }
        /// <summary>会员的历史订单</summary>
        public List<VtOrdersModel> OrderModels { get; set; }
        /// <summary>推荐产品</summary>
        public List<HotInformationModel> HotSubjoinProductModels { get; set; }
        /// <summary>
        /// Price-calendar dates, as NewDateCollection items.
        /// </summary>
        public List<NewDateCollection> DateList { get; set; }

        public MemberModel MemberModel { get; set; }
        public CrmDistributorsModel DistributorsModel { get; set; }
        public string DistributorCode { get; set; }
        public int MemberPoints { get; set; }
        public int MemberLevel { get; set; }
        public decimal TravelCardBalance { get; set; }

        /// <summary>成人数</summary>
        public int user_num { get; set; }
        /// <summary>
        /// Together with user_num, these count the other two traveller kinds that visitor_info's
        /// type field tells apart (2 child, 3 old).
        /// </summary>
        public int children_num { get; set; }
        public int old_num { get; set; }
        /// <summary>出发日期</summary>
        public string out_date { get; set; }
        /// <summary>
        /// These options are kept as the strings posted and are not parsed by this class.
        /// </summary>
        public string insurance { get; set; }
        public int PayType { get; set; }
        public int IsSum { get; set; }
        public string DistributionInfo { get; set; }
        public string InvoiceInfo { get; set; }
        public string InvoiceInformation { get; set; }
        public string IsInvoice { get; set; }
        public string Remark { get; set; }
        /// <summary>联系人：姓名,手机</summary>
        public string tourist_info { get; set; }
        /// <summary>出行人，分号分隔，每人：姓名,性别,证件类型,证件号码,手机,类型(1成人2儿童3老人),单房(1是)</summary>
        public string visitor_info { get; set; }
        /// <summary>价格：成人价|儿童价|单房差|总价</summary>
        public string PriceInfo { get; set; }
        /// <summary>大客户：名称,编号,结算方式</summary>
        public string BigCustomerInfo { get; set; }
        public string IsBpoints { get; set; }
        /// <summary>
        /// The points and travel-card amount to spend, kept apart from the available balances in
        /// MemberPoints and TravelCardBalance above.
        /// </summary>
        public int UseMemberPoints { get; set; }
        public decimal UseTravelCardBance { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TotalInsurancePrice { get; set; }
        public int FightRoom { get; set; }
        public int SingleRoomNum { get; set; }

        /// <summary>下单结果页：订单号与订单类型</summary>
        public string orderSuccessCode { get; set; }
        public int orderType { get; set; }
    }
}
