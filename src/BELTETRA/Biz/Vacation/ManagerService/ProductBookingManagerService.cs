/*
 * Books a travel product from an order form. It parses travellers and prices, then locks the day's
 * quota row for the channel type. It builds price lines and writes the order, its lines and
 * travellers, then uses up quota and joins the order to a team, all in one transaction. The public
 * entry points differ only in order type, channel type and customer. Each bool form reports a
 * reason through result; each void form throws it. For member orders, points and travel card
 * balance are deducted inside the same transaction before the order row is written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BELTETRA.Biz.Vacation.GroupManager;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.ManagerService
{
    /// <summary>
    /// 下单：保存订单、订单明细、出行人，占用库存
    /// </summary>
    public class ProductBookingManagerService
    {
        /// <summary>
        /// 会员订单（B2C 价格）；result 为订单号，不能下单时为原因
        /// </summary>
        public bool AddMemberOrder(OrderBookingQModel model, string pinYinPath, out string result)
        {
            // A member order needs the calling member; its MemberId and CnName become the
            // customer, with no distributor code.
            if (model.MemberModel == null)
            {
                result = "没有来电会员";
                return false;
            }
            return AddOrder(model, 1, 1, model.MemberModel.MemberId, null, model.MemberModel.CnName, pinYinPath, out result);
        }

        /// <summary>
        /// 同业订单（B2B 价格）
        /// </summary>
        public bool AddCustomerOrder(OrderBookingQModel model, string pinYinPath, out string result)
        {
            return AddDistributorOrder(model, 2, 2, pinYinPath, out result);
        }

        /// <summary>
        /// 大客户订单（大客户商城按 B2C 价格）
        /// </summary>
        public bool AddBigCustomerOrder(OrderBookingQModel model, string pinYinPath, out string result)
        {
            return AddDistributorOrder(model, 3, 1, pinYinPath, out result);
        }

        /// <summary>
        /// 门店订单（B2B 价格）
        /// </summary>
        public bool AddShopOrder(OrderBookingQModel model, string pinYinPath, out string result)
        {
            return AddDistributorOrder(model, 4, 2, pinYinPath, out result);
        }

        /// <summary>
        /// Throwing form: the failure text becomes the exception message, and the order number of a
        /// success is not returned.
        /// </summary>
        public void AddMemberOrder(OrderBookingQModel model, string pinYinPath)
        {
            string result;
            if (!AddMemberOrder(model, pinYinPath, out result)) throw new InvalidOperationException(result);
        }

        public void AddCustomerOrder(OrderBookingQModel model, string pinYinPath)
        {
            string result;
            if (!AddCustomerOrder(model, pinYinPath, out result)) throw new InvalidOperationException(result);
        }

        public void AddBigCustomerOrder(OrderBookingQModel model, string pinYinPath)
        {
            string result;
            if (!AddBigCustomerOrder(model, pinYinPath, out result)) throw new InvalidOperationException(result);
        }

        public void AddShopOrder(OrderBookingQModel model, string pinYinPath)
        {
            string result;
            if (!AddShopOrder(model, pinYinPath, out result)) throw new InvalidOperationException(result);
        }

        /// <summary>
        /// Requires a distributor with a code and names the order by Name, or else OrganName. No
        /// member id is passed, so nothing is deducted from an account.
        /// </summary>
        private bool AddDistributorOrder(OrderBookingQModel model, int orderType, int channelsType, string pinYinPath, out string result)
        {
            var distributor = model.DistributorsModel;
            if (distributor == null || distributor.DistributorsCode.IsNullOrEmpty())
            {
                result = "没有来电客户";
                return false;
            }
            return AddOrder(model, orderType, channelsType, null, distributor.DistributorsCode, distributor.Name ?? distributor.OrganName, pinYinPath, out result);
        }

        /// <summary>
        /// 按价格日历计价：成人、老人按成人价，儿童按儿童价，单房差按页面报价（PriceInfo 第三项），再加保险（其明细的产品为所选的保险附加产品）
        /// </summary>
        private bool AddOrder(OrderBookingQModel model, int orderType, int channelsType, int? memberId, string distributorsCode, string customerName, string pinYinPath, out string result)
        {
            DateTime outDate;
            // persons is what the quota must cover and what is added to UsedQuota; the traveller
            // list is not checked against it.
            var persons = model.user_num + model.children_num + model.old_num;
            if (!DateTime.TryParse(model.out_date, out outDate) || persons <= 0)
            {
                result = "请填写出发日期和人数";
                return false;
            }
            var travellers = new List<VtOrdersTravellerModel>();
            var pinYin = new XMLTools(pinYinPath);
            // visitor_info is ';' separated travellers, each with at least seven ',' fields: name,
            // sex, certificate type, certificate number, mobile, person type and single room flag.
            // Blank entries are skipped and extra fields ignored. A short entry stops the booking
            // before the database is opened.
            foreach (var item in (model.visitor_info ?? "").Split(';'))
            {
                if (item.Trim() == "") continue;
                var f = item.Split(',');
                if (f.Length < 7)
                {
                    result = "出行人信息不完整：" + item;
                    return false;
                }
                // Only a flag of exactly 1 counts as a single room; any other value becomes 0.
                travellers.Add(new VtOrdersTravellerModel { Name = f[0].Trim(), PinYinName = pinYin.ConvertPinYin(f[0].Trim()), Sex = f[1].ToInt(), CertifyType = f[2].ToInt(), CertifyNo = f[3].Trim(), Mobile = f[4].Trim(), PersonType = f[5].ToInt(), IsSingleRoom = f[6].ToInt() == 1 ? 1 : 0 });
            }
            // Only the third '|' item of PriceInfo is read, as the single room price; if it is
            // missing or unparsable the price is 0, and the single room line is then left out.
            var prices = (model.PriceInfo ?? "").Split('|');
            decimal singleRoomPrice = 0;
            if (prices.Length > 2) decimal.TryParse(prices[2], out singleRoomPrice);
            // tourist_info is contact name, then mobile; without a comma the mobile is null.
            var contact = (model.tourist_info ?? "").Split(',');
            var user = GlobalContext.Current.UserInfo;

            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                // The product must have State 5. The quota row must match the product, date and
                // channel type and be unlocked. 'for update' holds it until commit, so two
                // bookings cannot both pass the seat check.
                var product = db.QueryFirstOrDefault<HotInformationModel>("select * from HotInformation where InformationCode = @line_id and State = 5", new { model.line_id }, tran);
                var quota = db.QueryFirstOrDefault<HotQuotaModel>("select q.* from HotQuota q join HotChannels c on c.ChannelsCode = q.ChannelsCode where q.InformationNum = @line_id and c.ChannelsType = @channelsType and q.Dates = @outDate and q.IsLock = 0 for update",
                    new { model.line_id, channelsType, outDate = outDate.Date }, tran);
                // Returning disposes the transaction uncommitted, which rolls it back; this holds
                // for every early return below.
                if (product == null || quota == null)
                {
                    result = "该产品当天没有可预订的库存";
                    return false;
                }
                // Free seats are BasicQuota minus UsedQuota; 10 and 8 leave 2, so booking 3 fails
                // with a message quoting 2.
                if (quota.BasicQuota - quota.UsedQuota < persons)
                {
                    result = "余位不足，当天还剩 " + (quota.BasicQuota - quota.UsedQuota) + " 位";
                    return false;
                }
                // Single rooms come from the traveller flags, not from a form count.
                var singleRooms = 0;
                foreach (var t in travellers) singleRooms += t.IsSingleRoom;
                var details = new List<VtOrdersDetailModel>();
                // Elders pay the adult sell price. The single room line needs both a count and a
                // price. Insurance is one line of quantity 1 with the total insurance price and
                // the chosen code.
                if (model.user_num > 0) details.Add(new VtOrdersDetailModel { PriceName = "成人", UnitPrice = quota.AdultSellPrice, Quantity = model.user_num });
                if (model.old_num > 0) details.Add(new VtOrdersDetailModel { PriceName = "老人", UnitPrice = quota.AdultSellPrice, Quantity = model.old_num });
                if (model.children_num > 0) details.Add(new VtOrdersDetailModel { PriceName = "儿童", UnitPrice = quota.ChildSellPrice, Quantity = model.children_num });
                if (singleRooms > 0 && singleRoomPrice > 0) details.Add(new VtOrdersDetailModel { PriceName = "单房差", UnitPrice = singleRoomPrice, Quantity = singleRooms });
                if (model.TotalInsurancePrice > 0 || !string.IsNullOrEmpty(model.insurance)) details.Add(new VtOrdersDetailModel { PriceName = "保险", UnitPrice = model.TotalInsurancePrice, Quantity = 1, ProductCode = model.insurance });
                decimal total = 0;
                // E.g. 2 adults at 1000, 1 child at 600 and 1 single room at 300 give a total of
                // 2900.
                foreach (var d in details)
                {
                    d.Amount = d.UnitPrice * d.Quantity;
                    total += d.Amount;
                }

                // The code is 'DD' plus the sequence value padded to eight digits, drawn inside
                // the transaction. For member orders, the product type chooses between 自由行 and 线路
                // as OrderSource. InvoiceInformation wins over InvoiceInfo.
                var order = new VtOrdersModel
                {
                    OrdersCode = "DD" + db.ExecuteScalar<long>("select nextval(VtOrdersSeq)", null, tran).ToString("00000000"),
                    OrderType = orderType,
                    MemberId = memberId,
                    DistributorCode = distributorsCode,
                    DistributorsName = customerName,
                    InformationCode = product.InformationCode,
                    ProduceName = product.InformationName,
                    ChannelsCode = quota.ChannelsCode,
                    LeaveDate = outDate.Date,
                    AdultNum = model.user_num,
                    ChildNum = model.children_num,
                    OldNum = model.old_num,
                    SingleRoomNum = singleRooms,
                    FightRoom = model.FightRoom,
                    TotalAccounts = total,
                    InsurancePrice = model.TotalInsurancePrice,
                    UsePoints = model.UseMemberPoints,
                    UseTravelCardBalance = model.UseTravelCardBance,
                    PayType = model.PayType,
                    IsSum = model.IsSum,
                    IsInvoice = model.IsInvoice,
                    InvoiceInfo = model.InvoiceInformation ?? model.InvoiceInfo,
                    DistributionInfo = model.DistributionInfo,
                    LinkManName = contact[0].Trim(),
                    LinkManMobile = contact.Length > 1 ? contact[1].Trim() : null,
                    Remark = model.Remark,
                    OrderState = 1,
                    OrderSource = orderType == 1 ? (product.ProductType == (int)ProductType.自由行 ? (int)OrderSource.自由行 : (int)OrderSource.线路) : orderType == 2 ? (int)OrderSource.同业 : orderType == 3 ? (int)OrderSource.大客户 : (int)OrderSource.门店,
                    ProductType = product.ProductType,
                    CreateByName = user == null ? null : user.Name,
                    CreateDate = DateTime.Now
                };
                // Only member orders deduct; a non-null result is a refusal, and returning rolls
                // back so nothing is written.
                result = memberId == null ? null : TakeFromAccount(db, tran, order, user);
                if (result != null) return false;
                // The order row is inserted before its lines and travellers, which carry its code.
                db.Execute("insert into VtOrders (OrdersCode, OrderType, MemberId, DistributorCode, DistributorsName, InformationCode, ProduceName, ChannelsCode, LeaveDate, AdultNum, ChildNum, OldNum, SingleRoomNum, FightRoom, TotalAccounts, InsurancePrice, UsePoints, UseTravelCardBalance, PayType, IsSum, IsInvoice, InvoiceInfo, DistributionInfo, LinkManName, LinkManMobile, Remark, OrderState, OrderSource, ProductType, CreateByName, CreateDate)"
                    + " values (@OrdersCode, @OrderType, @MemberId, @DistributorCode, @DistributorsName, @InformationCode, @ProduceName, @ChannelsCode, @LeaveDate, @AdultNum, @ChildNum, @OldNum, @SingleRoomNum, @FightRoom, @TotalAccounts, @InsurancePrice, @UsePoints, @UseTravelCardBalance, @PayType, @IsSum, @IsInvoice, @InvoiceInfo, @DistributionInfo, @LinkManName, @LinkManMobile, @Remark, @OrderState, @OrderSource, @ProductType, @CreateByName, @CreateDate)", order, tran);
                foreach (var d in details)
                {
                    d.OrdersCode = order.OrdersCode;
                    // Lines without a product code get the booked product's code, so insurance
                    // with no chosen code does too.
                    d.ProductCode = d.ProductCode ?? order.InformationCode;
                    db.Execute("insert into VtOrdersDetail (OrdersCode, PriceName, UnitPrice, Quantity, Amount, ProductCode) values (@OrdersCode, @PriceName, @UnitPrice, @Quantity, @Amount, @ProductCode)", d, tran);
                }
                foreach (var t in travellers)
                {
                    t.OrdersCode = order.OrdersCode;
                    db.Execute("insert into VtOrdersTraveller (OrdersCode, Name, PinYinName, Sex, CertifyType, CertifyNo, Mobile, PersonType, IsSingleRoom) values (@OrdersCode, @Name, @PinYinName, @Sex, @CertifyType, @CertifyNo, @Mobile, @PersonType, @IsSingleRoom)", t, tran);
                }
                // UsedQuota grows by persons on the row locked above.
                db.Execute("update HotQuota set UsedQuota = UsedQuota + @persons where QuotaId = @QuotaId", new { persons, quota.QuotaId }, tran);
                // Team joining uses the same connection and transaction, so it commits or rolls
                // back with the order.
                new TeamGroupService().JoinTeam(db, tran, product, order.LeaveDate, order.OrdersCode);
                tran.Commit();
                // Runs after commit with the new order code, outside the booking transaction.
                new BELTETRA.Biz.Vacation.GroupManager.MangerService.TeamCheckManagerService().GetOrderResourceList(order.OrdersCode, null);
                result = order.OrdersCode;
                return true;
            }
        }

        /// <summary>
        /// 订单所用积分与旅游卡从会员账户扣去，记入积分收支（订单抵扣）与旅游卡收支；不够时返回原因
        /// </summary>
        private static string TakeFromAccount(IDbConnection db, IDbTransaction tran, VtOrdersModel order, BELTETRA.Model.System.LoginModel user)
        {
            // Negative amounts are refused, and when both are zero the account is never read.
            if (order.UsePoints < 0 || order.UseTravelCardBalance < 0) return "积分和旅游卡金额不能为负";
            if (order.UsePoints == 0 && order.UseTravelCardBalance == 0) return null;
            // The account row is locked so the checks and the deduction cannot interleave with
            // another booking; it is reached from MemberId through CrmMember.
            var account = db.QueryFirstOrDefault<BELTETRA.Model.Member.AccountModel>("select a.* from CrmMember m join MemAccount a on a.AccountId = m.AccountId where m.MemberId = @MemberId for update", order, tran);
            if (account == null) return "会员没有账户";
            // Points are checked before the card balance, so only the first shortage is reported.
            if (account.Points < order.UsePoints) return "积分不足，账户还有 " + account.Points + " 积分";
            if (account.TravelCardBalance < order.UseTravelCardBalance) return "旅游卡余额不足，余额 " + account.TravelCardBalance.ToString("0.00");
            // Balance is the card balance after deduction, e.g. 500.00 minus 120 leaves 380.00.
            // ProductType is kept when it is 1 to 3, else it is 8.
            var row = new { account.AccountId, order.UsePoints, order.UseTravelCardBalance, order.OrdersCode, Balance = account.TravelCardBalance - order.UseTravelCardBalance,
                ProductType = order.ProductType >= 1 && order.ProductType <= 3 ? order.ProductType : 8, By = user == null ? null : user.Name, LoginId = user == null ? (Guid?)null : user.LoginId, Now = DateTime.Now };
            // Points also add to ConsumePoints. The card balance is set to the precomputed value,
            // which relies on the lock above.
            db.Execute("update MemAccount set Points = Points - @UsePoints, ConsumePoints = ConsumePoints + @UsePoints, TravelCardBalance = @Balance where AccountId = @AccountId", row, tran);
            if (order.UsePoints > 0)
                db.Execute("insert into HisMemberPointsEvent (AccountId, EventType, EventSource, Points, Amount, Remark, CreatedDate, CreatedBy) values (@AccountId, 2, '2', @UsePoints, @UsePoints, @OrdersCode, @Now, @By)", row, tran);
            // The history row stores the used amount as negative with the remaining balance, and
            // takes Mobile from the account's member row.
            if (order.UseTravelCardBalance > 0)
                db.Execute("insert into MemTravelCardExpendHistory (AccountId, Mobile, ProductType, UsedCardPrice, AccountBalance, OrdersCode, Remark, ExpendDate, OperateBy, OperateDate)"
                    + " select @AccountId, Mobile, @ProductType, -@UseTravelCardBalance, @Balance, @OrdersCode, '订单支付', @Now, @LoginId, @Now from CrmMember where AccountId = @AccountId", row, tran);
            return null;
        }
    }
}
