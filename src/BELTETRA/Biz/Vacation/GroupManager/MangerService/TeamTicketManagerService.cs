/*
 * Handles a group's ticket payment requests, stored as VtResourceBalance rows, plus traveller and
 * leader lists for reports, edits to a single traveller or leader, and the group's ground-service
 * record. Resource lookups go to TeamCheckManagerService, request inserts to
 * VTResourceBalanceService, and leader, group, traveller-fill and operation-record work to
 * TeamOPManagerService. Travellers and leaders share the VtTravellerModel shape, and IsLeader
 * decides which table a read or update uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.Biz.Vacation.FinancialManager;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.GroupManager.MangerService
{
    /// <summary>
    /// 请款单
    /// </summary>
    public class TeamTicketManagerService
    {
        public VtResourceBalanceModel SearchResourceBalanceModel(string teamCode, string dictPath, string drawCode)
        {
            // A null teamCode skips the team filter, so the request code alone decides the match.
            // The method returns null when nothing matches.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtResourceBalanceModel>("select * from VtResourceBalance where (@teamCode is null or TeamNum = @teamCode) and ResourceDrawCode = @drawCode", new { teamCode, drawCode });
        }

        /// <summary>
        /// 资源及其币种名称
        /// </summary>
        public HotResourcesModel ResourceBalanceModel(string resourceCode, string dictPath)
        {
            // A missing resource gives an empty model whose currency name is looked up from its
            // starting CurrencyType.
            var model = new TeamCheckManagerService().GetHotResourcesByCode(resourceCode) ?? new HotResourcesModel();
            model.CurrencyName = new XMLTools(dictPath).GetDictionary("ResourcesCurrencyType", model.CurrencyType.ToString());
            return model;
        }

        /// <summary>资源类型（字典 ResourcesType）：交通，机票请款的资源</summary>
        private const int Traffic = 2;

        /// <summary>
        /// 团的机票请款：单号取自序列，供应商与（未填时）汇率取自资源
        /// </summary>
        public void AddResourceBalance(VtResourceBalanceModel model)
        {
            // An unknown resource throws before a sequence number is taken.
            var resource = new TeamCheckManagerService().GetHotResourcesByCode(model.ResourceCode);
            if (resource == null) throw new ArgumentException("ResourceCode");
            model.ResourceDrawCode = DBTools.GetSeqNo("18");
            model.FinancingType = 1;
            model.FundType = 1;
            model.SupplierCode = resource.Supplier;
            model.SupplierName = resource.SupplierName;
            // A non-zero ExchangeRate from the caller is kept; only 0 takes the resource's rate.
            if (model.ExchangeRate == 0) model.ExchangeRate = resource.Exchange_rate;
            // A new request starts with DrawState 0, so GetPapTotalPrice counts it only in
            // TotalPrice, not in PayTotalPrice.
            model.DrawState = 0;
            model.isTicket = 1;
            model.BalanceDate = model.DrawDate = DateTime.Now;
            // GlobalContext.Current.UserInfo must be set here, unlike in AddTeamOperateRecord,
            // which checks for null.
            model.CreatedBy = GlobalContext.Current.UserInfo.EmployeeId;
            new VTResourceBalanceService().Insert(model);
        }

        /// <summary>
        /// 团的机票请款（交通资源的请款），带资源名与币种
        /// </summary>
        public List<VtResourceBalanceModel> SearchResourceBalance(string code, string dictPath)
        {
            var xml = new XMLTools(dictPath);
            // Each row is split at ResourcesCode into the request and its resource. Only requests
            // whose resource type is Traffic are returned.
            using (var db = DBTools.Open())
                return db.Query<VtResourceBalanceModel, HotResourcesModel, VtResourceBalanceModel>("select b.*, r.ResourcesCode, r.ResourcesName, r.CurrencyType from VtResourceBalance b join HotResources r on r.ResourcesCode = b.ResourceCode"
                    + " where b.TeamNum = @code and r.ResourcesType = @Traffic order by b.ResourceDrawCode", (b, r) =>
                    {
                        b.ResourceName = r.ResourcesName;
                        b.CurrencyValue = xml.GetDictionary("ResourcesCurrencyType", r.CurrencyType.ToString());
                        return b;
                    }, new { code, Traffic }, splitOn: "ResourcesCode").ToList();
        }

        /// <summary>
        /// 请款合计：TotalPrice 为全部请款、PayTotalPrice 为已付的，金额乘汇率折人民币
        /// </summary>
        public VtResourceCheckModel GetPapTotalPrice(List<VtResourceBalanceModel> list)
        {
            // Each request is converted, rounded to 2 decimals and then summed, so 120 at a rate
            // of 0.9 adds 108.00. A null DrawMoney counts as 0, and an empty list gives two zeros.
            return new VtResourceCheckModel
            {
                TotalPrice = list.Sum(b => Math.Round((b.DrawMoney ?? 0) * b.ExchangeRate, 2)),
                PayTotalPrice = list.Where(b => b.DrawState == 1).Sum(b => Math.Round((b.DrawMoney ?? 0) * b.ExchangeRate, 2))
            };
        }

        /// <summary>
        /// 团的领队，带姓名拼音（姓 名）
        /// </summary>
        public List<TeamLeaderModel> GetTeamLeaderList(string code, string dictPath)
        {
            var list = new TeamOPManagerService().GetTeamLeaderList(code, dictPath);
            foreach (var l in list)
                l.TravellerSpell = (l.Xing + " " + l.Ming).Trim();
            return list;
        }

        /// <summary>
        /// 出行人报表的领队（pinYinPath 为拼音表，字典在同一目录）
        /// </summary>
        public List<TeamLeaderModel> GetTeamLeaderListTravel(string code, string pinYinPath)
        {
            // The dictionary is taken as Dictionary.xml in pinYinPath's folder. GetTeamLeaderList
            // then finds PinYin.xml in that same folder.
            return GetTeamLeaderList(code, Path.Combine(Path.GetDirectoryName(pinYinPath), "Dictionary.xml"));
        }

        /// <summary>
        /// Adds columns to the shared select by inserting them before its from clause. Orders
        /// without a distributor show the literal 散客 as SupplierName, PersonType 2 gives "CHD", and
        /// every row has IsLeader 0.
        /// </summary>
        internal static readonly string TravellerSql = TeamOPManagerService.TravellerSql.Replace(" from ",
            ", t.Validity, case when o.DistributorCode is null then '散客' else o.DistributorsName end as SupplierName, case when t.PersonType = 2 then 'CHD' else '' end as IsChild, 0 as IsLeader from ");

        /// <summary>
        /// 团的旅客（未取消订单的出行人），带证件有效期；spell 为 1 时姓、名写拼音
        /// </summary>
        public List<VtTravellerModel> GetTraveller(string code, string dictPath, int spell)
        {
            List<VtTravellerModel> list;
            using (var db = DBTools.Open())
                list = db.Query<VtTravellerModel>(TravellerSql + " where o.TeamNum = @code and o.OrderState <> @Cancel order by o.OrdersId, t.TravellerId", new { code, Cancel = (int)OrderState.订单取消 }).ToList();
            return TeamOPManagerService.Fill(list, dictPath, spell);
        }

        /// <summary>
        /// 出行人报表的旅客：按收客单位（订单的客户，会员订单为散客）排，儿童标 CHD
        /// </summary>
        public List<VtTravellerModel> GetListsByTeamCode(string code, string pinYinPath, int isChina)
        {
            List<VtTravellerModel> list;
            // Sorting first on SupplierName keeps each customer's travellers together. isChina is
            // passed as spell, so 1 gives pinyin names.
            using (var db = DBTools.Open())
                list = db.Query<VtTravellerModel>(TravellerSql + " where o.TeamNum = @code and o.OrderState <> @Cancel order by SupplierName, o.OrdersId, t.TravellerId", new { code, Cancel = (int)OrderState.订单取消 }).ToList();
            return TeamOPManagerService.Fill(list, Path.Combine(Path.GetDirectoryName(pinYinPath), "Dictionary.xml"), isChina);
        }

        /// <summary>
        /// 团（按团号），没有时只带团号
        /// </summary>
        public TeamGroupModel GetTeamGroupModel(string code)
        {
            return new TeamOPManagerService().GetTeamModelInfo(code);
        }

        /// <summary>
        /// 一位旅客（isLeader 不为 1，code 为出行人编号）或领队（isLeader 为 1，code 为领队编号）
        /// </summary>
        public VtTravellerModel GetTraveller(string code, int? isLeader)
        {
            using (var db = DBTools.Open())
            {
                // A leader row is reshaped as a traveller. concat_ws skips null parts, and Sex is
                // returned as stored, without the −1 shift used for travellers. Both branches
                // return null when nothing matches.
                if (isLeader == 1)
                    return db.QueryFirstOrDefault<VtTravellerModel>("select TeamLeaderCode as TravellerCode, TeamNum, LeaderName as TravellerName, trim(concat_ws(' ', Xing, Ming)) as TravellerSpell, Sex as TravellerSex, Birthday as TravellerBirthday,"
                        + " Birthplace, LeaderPapersType as CardType, PapersNum as CardNum, IssueAt, IssueDate, Validity, Phone as Mobile, 1 as IsLeader from TeamLeader where TeamLeaderCode = @code", new { code });
                return db.QueryFirstOrDefault<VtTravellerModel>(TravellerSql + " where t.TravellerId = @code", new { code });
            }
        }

        /// <summary>
        /// 改旅客或领队（IsLeader 为 1）的姓名、拼音、性别与证件；领队的拼音按第一个空格分为姓、名
        /// </summary>
        public int UpdateTravel(VtTravellerModel model)
        {
            using (var db = DBTools.Open())
            {
                if (model.IsLeader == 1)
                {
                    // A leader's spelling is split at its first space, so "ZHANG SAN FENG" gives
                    // Xing "ZHANG" and Ming "SAN FENG". A spelling with no space goes wholly to
                    // Xing with an empty Ming, and a blank spelling stores null in both.
                    var spell = (model.TravellerSpell ?? "").Trim();
                    var space = spell.IndexOf(' ');
                    return db.Execute("update TeamLeader set LeaderName = @TravellerName, Xing = @Xing, Ming = @Ming, Sex = @TravellerSex, Birthday = @TravellerBirthday, Birthplace = @Birthplace,"
                        + " LeaderPapersType = @CardType, PapersNum = @CardNum, IssueAt = @IssueAt, IssueDate = @IssueDate, Validity = @Validity where TeamLeaderCode = @TravellerCode",
                        new
                        {
                            model.TravellerName, model.TravellerSex, model.TravellerBirthday, model.Birthplace, model.CardType, model.CardNum, model.IssueAt, model.IssueDate, model.Validity, model.TravellerCode,
                            Xing = spell == "" ? null : space < 0 ? spell : spell.Substring(0, space),
                            Ming = spell == "" ? null : space < 0 ? "" : spell.Substring(space + 1).Trim()
                        });
                }
                // Adding 1 to Sex undoes the −1 applied by TravellerSql. The spelling is stored
                // whole in PinYinName.
                return db.Execute("update VtOrdersTraveller set Name = @TravellerName, PinYinName = @TravellerSpell, Sex = @TravellerSex + 1, Birthday = @TravellerBirthday, Birthplace = @Birthplace,"
                    + " CertifyType = @CardType, CertifyNo = @CardNum, IssueAt = @IssueAt, IssueDate = @IssueDate, Validity = @Validity where TravellerId = @TravellerCode", model);
            }
        }

        public int AddTeamOperateRecord(TeamOperateRecordModel model)
        {
            return new TeamOPManagerService().AddTeamOperateRecord(model);
        }

        /// <summary>
        /// 团的地接信息，没有时为空
        /// </summary>
        public TourServiceModel GetTourByTeamNum(string code)
        {
            // Returns null when the group has no ground-service row.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<TourServiceModel>("select * from TourService where TeamNum = @code", new { code });
        }

        public int ModifyTour(TourServiceModel model)
        {
            // Rows are keyed on TeamNum, so every TourService row of the group is updated.
            using (var db = DBTools.Open())
                return db.Execute("update TourService set Remark = @Remark, FilgthNumber = @FilgthNumber where TeamNum = @TeamNum", model);
        }

        public int AddTour(TourServiceModel model)
        {
            // CreatedBy and CreatedDate are stored exactly as the caller sets them.
            using (var db = DBTools.Open())
                return db.Execute("insert into TourService (TeamNum, Remark, FilgthNumber, CreatedBy, CreatedDate) values (@TeamNum, @Remark, @FilgthNumber, @CreatedBy, @CreatedDate)", model);
        }
    }
}
