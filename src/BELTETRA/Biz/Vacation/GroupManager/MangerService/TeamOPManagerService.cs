/*
 * Reads and writes tour-group operation data with Dapper: groups with live order and head counts,
 * a group's orders, leaders and their visa cost lines, travellers, products with itineraries,
 * notices and operation records. Each method opens its own connection with DBTools.Open and
 * disposes it before returning, so no connection is shared between calls. Single-row lookups
 * return a model holding only the key when nothing matches, so callers get a placeholder instead
 * of null. Stored codes become display names through an XMLTools dictionary loaded from dictPath.
 * Chinese names become upper-case pinyin through a PinYin.xml file expected in the same folder as
 * that dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using Dapper;

namespace BELTETRA.Biz.Vacation.GroupManager.MangerService
{
    /// <summary>
    /// 团队操作
    /// </summary>
    public class TeamOPManagerService
    {
        /// <summary>
        /// 产品某渠道类型的最晚付款期限；未设置时 PayTimeLimit 为空
        /// </summary>
        public FinalPayTimeModel GetFinalPayTime(string productCode, string leaveDate, int channelsType)
        {
            // Only the product code and channel type filter the query; leaveDate takes no part.
            // The placeholder returned on no match leaves PayTimeLimit unset.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<FinalPayTimeModel>("select * from HotFinalPayTime where InformationCode = @productCode and ChannelsType = @channelsType", new { productCode, channelsType })
                    ?? new FinalPayTimeModel { InformationCode = productCode, ChannelsType = channelsType };
        }

        /// <summary>
        /// OrderCount and PeopleCount are correlated subqueries over the group's orders whose state
        /// is not 3. coalesce makes PeopleCount 0 instead of null for a group with no such orders.
        /// Callers append their own where clause, and TeamSearchSql wraps this whole text as a
        /// derived table.
        /// </summary>
        internal const string TeamSql = "select g.*, (select count(*) from VtOrders o where o.TeamNum = g.TramNum and o.OrderState <> 3) as OrderCount,"
            + " (select coalesce(sum(o.AdultNum + o.ChildNum + o.OldNum), 0) from VtOrders o where o.TeamNum = g.TramNum and o.OrderState <> 3) as PeopleCount from TeamGroup g";

        /// <summary>
        /// 团（按团号），带订单数、人数与线路类别；没有时只带团号
        /// </summary>
        public TeamGroupModel GetTeamModel(TeamGroupModel model, string dictPath)
        {
            TeamGroupModel team;
            // Only model.TramNum is used for the lookup; the other fields of the passed model are
            // ignored.
            using (var db = DBTools.Open())
                team = db.QueryFirstOrDefault<TeamGroupModel>(TeamSql + " where g.TramNum = @TramNum", new { model.TramNum }) ?? new TeamGroupModel { TramNum = model.TramNum };
            // This also runs for the placeholder, so RouteType is then looked up with whatever
            // value a new model starts with.
            team.RouteTypeValue = new XMLTools(dictPath).GetDictionary("LineClass", team.RouteType.ToString());
            return team;
        }

        /// <summary>
        /// 团（按团号），没有时只带团号
        /// </summary>
        public TeamGroupModel GetTeamModelInfo(string teamNum)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<TeamGroupModel>(TeamSql + " where g.TramNum = @teamNum", new { teamNum }) ?? new TeamGroupModel { TramNum = teamNum };
        }

        /// <summary>
        /// PeopleCount adds adult, child and old counts and casts the result to text, for example 2
        /// + 1 + 0 gives "3". In SQL, a null in any of the three makes the sum null.
        /// </summary>
        internal const string OrderSql = "select o.*, o.DistributorsName as DistributorName, cast(o.AdultNum + o.ChildNum + o.OldNum as char) as PeopleCount from VtOrders o";

        /// <summary>
        /// 团的订单（未取消的），按下单先后分页
        /// </summary>
        public PagedList<VtOrdersModel> GetTeamOrderList(TeamGroupModel model, string dictPath, int pagedIndex, int pagedSize)
        {
            // Cancelled orders are left out by comparing against the OrderState enum value, which
            // is passed as a parameter. Rows are paged in OrdersId order.
            var list = DBTools.QueryPaged<VtOrdersModel>(OrderSql + " where o.TeamNum = @TramNum and o.OrderState <> @Cancel", new { model.TramNum, Cancel = (int)OrderState.订单取消 }, "OrdersId", pagedIndex, pagedSize);
            var xml = new XMLTools(dictPath);
            foreach (var o in list)
                o.OperateStateName = xml.GetDictionary("OperateState", o.OperateState.ToString());
            return list;
        }

        /// <summary>
        /// 订单，带操作状态名
        /// </summary>
        public VtOrdersModel GetOrderModel(string code, string dictPath)
        {
            VtOrdersModel order;
            using (var db = DBTools.Open())
                order = db.QueryFirstOrDefault<VtOrdersModel>(OrderSql + " where o.OrdersCode = @code", new { code }) ?? new VtOrdersModel { OrdersCode = code };
            // The placeholder order also gets an operate-state name, looked up from its starting
            // OperateState.
            order.OperateStateName = new XMLTools(dictPath).GetDictionary("OperateState", order.OperateState.ToString());
            return order;
        }

        /// <summary>
        /// 团的领队；未填姓、名（拼音）时取姓名的拼音
        /// </summary>
        public List<TeamLeaderModel> GetTeamLeaderList(TeamGroupModel model, string dictPath)
        {
            return GetTeamLeaderList(model.TramNum, dictPath);
        }

        /// <summary>
        /// Leaders come back in Id order. Xing and Ming are derived only where they are blank, so
        /// values already stored are kept as they are.
        /// </summary>
        public List<TeamLeaderModel> GetTeamLeaderList(string teamCode, string dictPath)
        {
            List<TeamLeaderModel> list;
            using (var db = DBTools.Open())
                list = db.Query<TeamLeaderModel>("select * from TeamLeader where TeamNum = @teamCode order by Id", new { teamCode }).ToList();
            var xml = new XMLTools(dictPath);
            // The pinyin table is looked up beside the dictionary file, so dictPath must include a
            // directory part.
            var pinYin = new XMLTools(Path.Combine(Path.GetDirectoryName(dictPath), "PinYin.xml"));
            foreach (var l in list)
            {
                l.LeaderPapersTypeValue = xml.GetDictionary("CardType", l.LeaderPapersType.ToString());
                // When Xing is blank, LeaderName must be non-null with at least one character. The
                // first character becomes the surname, for example a three-character name gives
                // one character here.
                if (string.IsNullOrEmpty(l.Xing)) l.Xing = pinYin.ConvertPinYinTrim(l.LeaderName.Substring(0, 1)).ToUpper();
                // The rest of the name becomes the given name. A one-character name gives an empty
                // string, so Ming ends up empty.
                if (string.IsNullOrEmpty(l.Ming)) l.Ming = pinYin.ConvertPinYinTrim(l.LeaderName.Substring(1)).ToUpper();
            }
            return list;
        }

        public TeamLeaderModel GetTeamLeader(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<TeamLeaderModel>("select * from TeamLeader where TeamLeaderCode = @code", new { code }) ?? new TeamLeaderModel { TeamLeaderCode = code };
        }

        /// <summary>
        /// 领队的证件（护照）信息
        /// </summary>
        public TeamLeaderModel GetPassportModel(string code)
        {
            // Passport data lives on the leader row itself, so this returns the same row, or the
            // same placeholder, as GetTeamLeader.
            return GetTeamLeader(code);
        }

        /// <summary>
        /// 给团加一位领队；选了领队资源（LeaderNum）而未填姓名时取领队资源的姓名、性别、电话
        /// </summary>
        public int AddTeamLeaderInfo(TeamOperationQModel qModel)
        {
            var leader = qModel.TeamLeaderModel;
            // The team number may come from the leader or, as a fallback, from the group model.
            // Without either, ArgumentException is thrown before anything is written.
            if (string.IsNullOrEmpty(leader.TeamNum) && qModel.TeamGroupModel != null) leader.TeamNum = qModel.TeamGroupModel.TramNum;
            if (string.IsNullOrEmpty(leader.TeamNum)) throw new ArgumentException("TeamNum");
            using (var db = DBTools.Open())
            {
                // Name, sex and phone are copied from HotLeader only when the name is blank and a
                // LeaderNum is given. If no HotLeader row matches, the name stays blank and the
                // check below throws.
                if (string.IsNullOrEmpty(leader.LeaderName) && !string.IsNullOrEmpty(leader.LeaderNum))
                {
                    var hot = db.QueryFirstOrDefault<HotLeaderModel>("select * from HotLeader where LeaderCode = @LeaderNum", new { leader.LeaderNum });
                    if (hot != null)
                    {
                        leader.LeaderName = hot.Name;
                        leader.Sex = hot.Sex;
                        leader.Phone = hot.Phone;
                    }
                }
                if (string.IsNullOrEmpty(leader.LeaderName)) throw new ArgumentException("LeaderName");
                // The new code is written onto the caller's model before the insert, so the caller
                // can read it after the call. The method returns the affected row count, 1 on
                // success.
                leader.TeamLeaderCode = DBTools.GetSeqNo("TL");
                return db.Execute("insert into TeamLeader (TeamLeaderCode, TeamNum, LeaderNum, LeaderName, Xing, Ming, Sex, Birthday, Birthplace, LeaderPapersType, PapersNum, IssueAt, IssueDate, Phone)"
                    + " values (@TeamLeaderCode, @TeamNum, @LeaderNum, @LeaderName, @Xing, @Ming, @Sex, @Birthday, @Birthplace, @LeaderPapersType, @PapersNum, @IssueAt, @IssueDate, @Phone)", leader);
            }
        }

        /// <summary>
        /// Rows are matched on TeamLeaderCode and TeamNum and LeaderNum are left untouched. The
        /// method returns 0 when no row has that code.
        /// </summary>
        public int UpdateTeamLeader(TeamOperationQModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update TeamLeader set LeaderName = @LeaderName, Xing = @Xing, Ming = @Ming, Sex = @Sex, Birthday = @Birthday, Birthplace = @Birthplace, LeaderPapersType = @LeaderPapersType,"
                    + " PapersNum = @PapersNum, IssueAt = @IssueAt, IssueDate = @IssueDate, Phone = @Phone where TeamLeaderCode = @TeamLeaderCode", model.TeamLeaderModel);
        }

        public int DeleteTeamLeader(string code)
        {
            using (var db = DBTools.Open())
            {
                // Cost lines tied to the leader are removed before the leader row. The returned
                // count covers only the TeamLeader delete.
                db.Execute("delete from VtResourceCheck where TeamLeaderCode = @code", new { code });
                return db.Execute("delete from TeamLeader where TeamLeaderCode = @code", new { code });
            }
        }

        /// <summary>
        /// 有效的领队资源（IsValid 为空时不限），分页
        /// </summary>
        public PagedList<HotLeaderModel> GetLeaderList(HotLeaderModel model, string dictPath, int pagedIndex, int pagedSize)
        {
            // A null parameter turns its filter off. An empty Name is turned into null so the like
            // filter is skipped.
            return DBTools.QueryPaged<HotLeaderModel>("select * from HotLeader where (@IsValid is null or IsValid = @IsValid) and (@Name is null or Name like concat('%', @Name, '%'))",
                new { model.IsValid, Name = string.IsNullOrEmpty(model.Name) ? null : model.Name }, "Id", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 领队的签证资源（团成本里记在领队名下的）
        /// </summary>
        public List<VtResourceCheckModel> VtResourceCheckVisa(string teamCode, string leaderCode)
        {
            // A row must match both the team and the leader. Rows come back in Id order.
            using (var db = DBTools.Open())
                return db.Query<VtResourceCheckModel>("select * from VtResourceCheck where TeamNum = @teamCode and TeamLeaderCode = @leaderCode order by Id", new { teamCode, leaderCode }).ToList();
        }

        /// <summary>
        /// 给领队加一项签证资源：资源名、供应商、币种与汇率、单价取自资源（HotResources），一人
        /// </summary>
        public int AddVtResourceLeaderVisa(TeamOperationQModel qModel)
        {
            using (var db = DBTools.Open())
            {
                // The resource is resolved first, and an unknown code throws before any row is
                // written. qModel.TeamGroupModel and qModel.TeamLeaderModel must be non-null.
                var resource = new TeamCheckManagerService().GetHotResourcesByCode(qModel.VtResourceCheck.ResourcesCode);
                if (resource == null) throw new ArgumentException("ResourcesCode");
                // The line has an empty OrdersCode and is tied to the group, not an order. It
                // counts one adult, and both totals equal the resource's ReservePrice.
                var check = new VtResourceCheckModel
                {
                    ResourceCheckCode = DBTools.GetSeqNo("17"),
                    OrdersCode = "",
                    TeamNum = qModel.TeamGroupModel.TramNum,
                    ResourcesCode = resource.ResourcesCode,
                    ResourcesName = resource.ResourcesName,
                    ResourcesType = resource.ResourcesType,
                    SupplierCode = resource.Supplier,
                    SupplierName = resource.SupplierName,
                    Currency = resource.CurrencyType,
                    ExchangeRate = resource.Exchange_rate,
                    IsFixed = resource.IsFixed,
                    AdultManNum = 1,
                    TotalPayable = resource.ReservePrice,
                    TotalPrice = resource.ReservePrice,
                    CreateDate = DateTime.Now
                };
                db.Execute(BELTETRA.Biz.Vacation.FinancialManager.VTResourceCheckService.InsertSql, check);
                // TeamLeaderCode is set by a second statement keyed on the new ResourceCheckCode.
                // The method returns that update's row count.
                return db.Execute("update VtResourceCheck set TeamLeaderCode = @leaderCode where ResourceCheckCode = @ResourceCheckCode", new { leaderCode = qModel.TeamLeaderModel.TeamLeaderCode, check.ResourceCheckCode });
            }
        }

        public int DeleteVtResourceLeaderVisa(VtResourceCheckModel model, string leaderCode)
        {
            // Both codes must match, so a cost line that belongs to another leader is not deleted.
            using (var db = DBTools.Open())
                return db.Execute("delete from VtResourceCheck where ResourceCheckCode = @ResourceCheckCode and TeamLeaderCode = @leaderCode", new { model.ResourceCheckCode, leaderCode });
        }

        /// <summary>
        /// Maps traveller columns onto VtTravellerModel names. TravellerId is cast to text, and
        /// stored Sex is shifted down by one (stored 1 reads as 0); UpdateTravel adds the one back.
        /// TeamTicketManagerService extends this text by replacing " from ", so that text must
        /// appear only at the real from clause.
        /// </summary>
        internal const string TravellerSql = "select cast(t.TravellerId as char) as TravellerCode, t.OrdersCode, o.TeamNum, t.Name as TravellerName, t.PinYinName as TravellerSpell, t.Sex - 1 as TravellerSex,"
            + " t.Birthday as TravellerBirthday, t.Birthplace, t.CertifyType as CardType, t.CertifyNo as CardNum, t.IssueAt, t.IssueDate, t.Mobile"
            + " from VtOrdersTraveller t join VtOrders o on o.OrdersCode = t.OrdersCode";

        /// <summary>
        /// 团的旅客（未取消订单的出行人）；spell 为 1 时姓、名写拼音（出境名单），否则写汉字
        /// </summary>
        public List<VtTravellerModel> GetTraveller(string teamCode, string dictPath, int spell)
        {
            List<VtTravellerModel> list;
            using (var db = DBTools.Open())
                list = db.Query<VtTravellerModel>(TravellerSql + " where o.TeamNum = @teamCode and o.OrderState <> @Cancel order by o.OrdersId, t.TravellerId", new { teamCode, Cancel = (int)OrderState.订单取消 }).ToList();
            return Fill(list, dictPath, spell);
        }

        /// <summary>
        /// 按姓名找出行人（选单户名单）
        /// </summary>
        public List<VtTravellerModel> GetTravellerByName(string name, string dictPath)
        {
            List<VtTravellerModel> list;
            using (var db = DBTools.Open())
                list = db.Query<VtTravellerModel>(TravellerSql + " where t.Name like concat('%', @name, '%') order by t.TravellerId", new { name }).ToList();
            return Fill(list, dictPath, 1);
        }

        /// <summary>
        /// Fills the list in place and returns the same list; TeamTicketManagerService also calls
        /// it. Card type and sex names come from the dictionary. The name's first character becomes
        /// Xing and the rest becomes Ming.
        /// </summary>
        internal static List<VtTravellerModel> Fill(List<VtTravellerModel> list, string dictPath, int spell)
        {
            var xml = new XMLTools(dictPath);
            var pinYin = new XMLTools(Path.Combine(Path.GetDirectoryName(dictPath), "PinYin.xml"));
            foreach (var t in list)
            {
                t.CardTypeName = xml.GetDictionary("CardType", t.CardType.ToString());
                t.SexName = xml.GetDictionary("Sex", t.TravellerSex.ToString());
                // A null or empty name gives two empty strings, and a one-character name gives an
                // empty Ming, so the substrings never go out of range.
                var name = t.TravellerName ?? "";
                t.Xing = name.Length > 0 ? name.Substring(0, 1) : "";
                t.Ming = name.Length > 1 ? name.Substring(1) : "";
                // Any other spell value keeps the Chinese characters. With 1, each part is
                // converted to pinyin and upper-cased separately.
                if (spell == 1)
                {
                    t.Xing = pinYin.ConvertPinYinTrim(t.Xing).ToUpper();
                    t.Ming = pinYin.ConvertPinYinTrim(t.Ming).ToUpper();
                }
            }
            return list;
        }

        /// <summary>
        /// 产品，带出发城市、主题、类型、线路类别的名称
        /// </summary>
        public HotInformationModel GetProductInfo(string code, string dictPath)
        {
            // A missing product still gets lookups, made on the placeholder's starting values.
            var product = GetProductName(code);
            var xml = new XMLTools(dictPath);
            product.DepartcityValue = xml.GetDictionary("Departcity", product.Departcity);
            product.TopicsTagsValue = xml.GetDictionary("TopicsTags", product.TopicsTags);
            product.TypeValue = xml.GetDictionary("ProductType", product.Type.ToString());
            product.LineClassValue = xml.GetDictionary("LineClass", product.ProductType.ToString());
            return product;
        }

        public HotInformationModel GetProductName(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotInformationModel>("select * from HotInformation where InformationCode = @code", new { code }) ?? new HotInformationModel { InformationCode = code };
        }

        /// <summary>
        /// 产品的逐日行程
        /// </summary>
        public IList<HotTravelModel> SearchTravels(string productCode, string dictPath)
        {
            // Content is also returned as TravelContent, and the days come back in order. dictPath
            // does not affect the result.
            using (var db = DBTools.Open())
                return db.Query<HotTravelModel>("select *, Content as TravelContent from HotTravel where InformationNum = @productCode order by Days", new { productCode }).ToList();
        }

        /// <summary>
        /// 线路单页的数据：产品与逐日行程
        /// </summary>
        public OnLineLineQModel GetHotInformationByCode(OnLineLineQModel qModel)
        {
            return new OnLineLineQModel
            {
                HotInformationCode = qModel.HotInformationCode,
                HotInformationModel = GetProductName(qModel.HotInformationCode),
                TravelModels = SearchTravels(qModel.HotInformationCode, null).ToList()
            };
        }

        /// <summary>
        /// 记一份成团通知书（FilePath 存图片服务器上的相对路径）
        /// </summary>
        public int AddTeamInGroupNotice(TeamInGroupNoticeModel model)
        {
            // Only a URL under the picture-server root is shortened; any other value is stored as
            // given.
            model.FilePath = Relative(model.FilePath);
            using (var db = DBTools.Open())
            {
                // Only a null TeamNum is filled in from the order; an empty string is kept. If the
                // order is not found, TeamNum stays null.
                if (model.TeamNum == null) model.TeamNum = db.QueryFirstOrDefault<string>("select TeamNum from VtOrders where OrdersCode = @OrdersCode", new { model.OrdersCode });
                return db.Execute("insert into TeamInGroupNotice (OrdersCode, TeamNum, FilePath, FileName) values (@OrdersCode, @TeamNum, @FilePath, @FileName)", model);
            }
        }

        /// <summary>
        /// 记一份出团通知书及余款账单（FilePath 存图片服务器上的相对路径）
        /// </summary>
        public int AddTeamOutGroupNotice(TeamOutGroupNoticeModel model)
        {
            model.FilePath = Relative(model.FilePath);
            model.BalanceFilePath = Relative(model.BalanceFilePath);
            using (var db = DBTools.Open())
                return db.Execute("insert into TeamOutGroupNotice (OrdersCode, FilePath, FileName, BalanceFilePath, BalanceFileName) values (@OrdersCode, @FilePath, @FileName, @BalanceFilePath, @BalanceFileName)", model);
        }

        /// <summary>
        /// Strips the configured root from the front of url. For example, with root "R/", "R/a.jpg"
        /// becomes "a.jpg". A null url, a null root or a URL outside the root comes back unchanged.
        /// </summary>
        private static string Relative(string url)
        {
            var root = Configs.vacationPictureUrl;
            return url != null && root != null && url.StartsWith(root) ? url.Substring(root.Length) : url;
        }

        /// <summary>
        /// 记一条团队操作记录（操作人为当前员工）
        /// </summary>
        public int AddTeamOperateRecord(TeamOperateRecordModel model)
        {
            var user = GlobalContext.Current.UserInfo;
            // With no user in the context, OperatorId keeps the caller's value. OperateDate is
            // always overwritten with the server time.
            if (user != null) model.OperatorId = user.EmployeeId;
            model.OperateDate = DateTime.Now;
            using (var db = DBTools.Open())
                return db.Execute("insert into TeamOperateRecord (TeamNum, OpState, OperatorContent, OperatorId, OperateDate) values (@TeamNum, @OpState, @OperatorContent, @OperatorId, @OperateDate)", model);
        }

        /// <summary>
        /// StopDate is LeaveDate plus max(TravelDays − 1, 0) days, so a 5-day trip leaving on day D
        /// returns on D+4, and 0 or 1 days gives D. The left join keeps groups without a product
        /// row; their TravelDays and StopDate are null, and they drop out whenever a product-based
        /// filter is set. A null parameter disables its filter, RouteType 0 means any, and
        /// OrdersNum is a lower bound on OrderCount.
        /// </summary>
        internal const string TeamSearchSql = "select t.*, i.TravelDays, date_add(t.LeaveDate, interval greatest(i.TravelDays - 1, 0) day) as StopDate from (" + TeamSql + ") t left join HotInformation i on i.InformationCode = t.ProductCode"
            + " where (@TramNum is null or t.TramNum like concat('%', @TramNum, '%')) and (@ProductCode is null or t.ProductCode = @ProductCode) and (@ProductName is null or t.ProductName like concat('%', @ProductName, '%'))"
            + " and (@RouteType = 0 or t.RouteType = @RouteType) and (@TramState is null or t.TramState = @TramState) and (@ProductType is null or i.ProductType = @ProductType) and (@OrdersNum is null or t.OrderCount >= @OrdersNum)"
            + " and (@StateDate is null or t.LeaveDate >= @StateDate) and (@EndDate is null or t.LeaveDate <= @EndDate)"
            + " and (@BackStateDate is null or date_add(t.LeaveDate, interval greatest(i.TravelDays - 1, 0) day) >= @BackStateDate) and (@BackEndDate is null or date_add(t.LeaveDate, interval greatest(i.TravelDays - 1, 0) day) <= @BackEndDate)"
            + " and (@PManageUserName is null or i.CreateByName = @PManageUserName)";

        /// <summary>
        /// 团查询：团号、产品、线路类别、是否成团、产品类型、订单数下限、出团与回团日期、产品经理（产品的创建人），出团日期先后分页
        /// </summary>
        public PagedList<TeamGroupModel> GetTeamList(TeamGroupModel model, string dictPath, int pagedIndex, int pagedSize)
        {
            // The list is ordered by leave date, then group number, for stable paging.
            var list = DBTools.QueryPaged<TeamGroupModel>(TeamSearchSql, TeamSearchArgs(model), "t.LeaveDate, t.TramNum", pagedIndex, pagedSize);
            var xml = new XMLTools(dictPath);
            foreach (var t in list)
            {
                t.RouteTypeValue = xml.GetDictionary("LineClass", t.RouteType.ToString());
                t.TramStateValue = xml.GetDictionary("TramState", t.TramState.ToString());
            }
            return list;
        }

        /// <summary>
        /// Empty strings become null and dates are reduced to their date part, so unset criteria
        /// hit the "is null" branches of TeamSearchSql. Both team queries use this one argument set
        /// so they filter identically.
        /// </summary>
        private static object TeamSearchArgs(TeamGroupModel m)
        {
            return new
            {
                TramNum = string.IsNullOrEmpty(m.TramNum) ? null : m.TramNum, ProductCode = string.IsNullOrEmpty(m.ProductCode) ? null : m.ProductCode,
                ProductName = string.IsNullOrEmpty(m.ProductName) ? null : m.ProductName, m.RouteType, m.TramState, m.ProductType, m.OrdersNum,
                StateDate = m.StateDate?.Date, EndDate = m.EndDate?.Date, BackStateDate = m.BackStateDate?.Date, BackEndDate = m.BackEndDate?.Date,
                PManageUserName = string.IsNullOrEmpty(m.PManageUserName) ? null : m.PManageUserName
            };
        }

        /// <summary>
        /// 团查询（配额查看）：团带出团日期各渠道的配额、浮动配额、已用与可用；不给页码时全部
        /// </summary>
        public PagedList<TeamGroupModel> GetTeamListNew(TeamGroupModel model, string dictPath, int? pagedIndex, int? pagedSize)
        {
            PagedList<TeamGroupModel> list;
            // Missing either paging value returns every matching row, wrapped as one PagedList
            // page.
            if (pagedIndex == null || pagedSize == null)
            {
                using (var db = DBTools.Open())
                {
                    var rows = db.Query<TeamGroupModel>(TeamSearchSql + " order by t.LeaveDate, t.TramNum", TeamSearchArgs(model)).ToList();
                    list = new PagedList<TeamGroupModel>(rows, 1, rows.Count, rows.Count);
                }
            }
            else
                list = GetTeamList(model, dictPath, pagedIndex.Value, pagedSize.Value);
            // Each group gets its own quota query on a second connection, matched by product and
            // leave date. The inner join drops channels that have no quota row for that date.
            using (var db = DBTools.Open())
                foreach (var t in list)
                    t.HotChannels = db.Query<HotChannelsModel, HotQuotaModel, HotChannelsModel>("select c.*, q.* from HotChannels c join HotQuota q on q.ChannelsCode = c.ChannelsCode where c.InformationNum = @ProductCode and q.Dates = @LeaveDate order by c.ChannelsType, c.ChannelsCode",
                        (c, q) => { q.AvailableQuota = q.BasicQuota + q.FloatingQuota - q.UsedQuota; c.HotQuotaModel = q; return c; }, new { t.ProductCode, t.LeaveDate }, splitOn: "QuotaId").ToList();
            return list;
        }

        /// <summary>
        /// 团的操作历史，新的在前，带操作人姓名
        /// </summary>
        public List<TeamOperateRecordModel> SearchTeamHistory(string code, string dictPath)
        {
            // Newest records come first, and ties on date go by Id. The left join keeps records
            // whose operator is not in Employee, with OperatorName null.
            using (var db = DBTools.Open())
                return db.Query<TeamOperateRecordModel>("select r.*, e.Name as OperatorName from TeamOperateRecord r left join Employee e on e.EmployeeId = r.OperatorId where r.TeamNum = @code order by r.OperateDate desc, r.Id desc", new { code }).ToList();
        }
    }
}
