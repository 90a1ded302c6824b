/*
 * Product-manager operations, built on a private TeamOPManagerService: lists products, lists and
 * shows groups, reads the price calendar and records whether a group forms. Group reads delegate
 * to TeamOPManagerService and then copy the product's departure city, type, line class and travel
 * days onto each group through FillProduct. That means one extra product query for every group
 * returned.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.GroupManager.MangerService
{
    /// <summary>
    /// 产品经理：产品、团、价格日历，成团与不成团、外拼
    /// </summary>
    public class TeamPMMangerService
    {
        private readonly TeamOPManagerService _team = new TeamOPManagerService();

        /// <summary>
        /// 产品（状态、编号、名称、线路类别可选），新的在前分页，带出发城市、类型、线路类别的名称
        /// </summary>
        public PagedList<HotInformationModel> GetProductinfo(HotInformationModel model, string dictPath, int pagedIndex, int pagedSize)
        {
            // A null model means no filters. State and ProductType use 0 for any, and empty code
            // or name become null so those filters are skipped. Newest products come first, by
            // InformationId.
            model = model ?? new HotInformationModel();
            var list = DBTools.QueryPaged<HotInformationModel>("select * from HotInformation where (@State = 0 or State = @State) and (@InformationCode is null or InformationCode = @InformationCode)"
                + " and (@InformationName is null or InformationName like concat('%', @InformationName, '%')) and (@ProductType = 0 or ProductType = @ProductType)",
                new { model.State, InformationCode = string.IsNullOrEmpty(model.InformationCode) ? null : model.InformationCode, InformationName = string.IsNullOrEmpty(model.InformationName) ? null : model.InformationName, model.ProductType },
                "InformationId desc", pagedIndex, pagedSize);
            var xml = new XMLTools(dictPath);
            foreach (var p in list)
            {
                p.DepartcityValue = xml.GetDictionary("Departcity", p.Departcity);
                p.TypeValue = xml.GetDictionary("ProductType", p.Type.ToString());
                p.LineClassValue = xml.GetDictionary("LineClass", p.ProductType.ToString());
            }
            return list;
        }

        /// <summary>
        /// 产品的团（或按条件查询的团），带产品的出发城市、类型、线路类别与行程天数
        /// </summary>
        public PagedList<TeamGroupModel> GetTeamList(TeamGroupModel model, string dictPath, int pagedIndex, int pagedSize)
        {
            var list = _team.GetTeamList(model, dictPath, pagedIndex, pagedSize);
            foreach (var t in list)
                FillProduct(t, dictPath);
            return list;
        }

        /// <summary>
        /// When the product is missing, GetProductInfo returns a placeholder, so the copied names
        /// come from lookups on its starting values and nothing here is null-checked.
        /// </summary>
        private void FillProduct(TeamGroupModel team, string dictPath)
        {
            var product = _team.GetProductInfo(team.ProductCode, dictPath);
            team.DepartcityValue = product.DepartcityValue;
            team.TypeValue = product.TypeValue;
            team.LineClassValue = product.LineClassValue;
            team.TravelDays = product.TravelDays;
        }

        /// <summary>
        /// 价格日历：产品 B2C 渠道的价格与余位
        /// </summary>
        public List<NewDateCollection> GetPriceByDate(List<NewDateCollection> list, string productCode)
        {
            return new ProductSearchManagerService().GetPriceByDate(list, 1, productCode);
        }

        /// <summary>
        /// 团（按团号），带是否成团与产品信息
        /// </summary>
        public TeamGroupModel GetTeamModel(TeamGroupModel model, string dictPath)
        {
            var team = _team.GetTeamModel(model, dictPath);
            // The base lookup fills only the route type name, so the forming-state name is added
            // here.
            team.TramStateValue = new XMLTools(dictPath).GetDictionary("TramState", team.TramState.ToString());
            FillProduct(team, dictPath);
            return team;
        }

        public PagedList<VtOrdersModel> GetTeamOrderListPro(TeamGroupModel model, string dictPath, int pagedIndex, int pagedSize)
        {
            return _team.GetTeamOrderList(model, dictPath, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 成团（1）或不成团（3）：记团的是否成团；不成团时锁定该出发日期的库存，不再销售。返回团
        /// </summary>
        public TeamGroupModel SaveTeamIsLock(TeamGroupModel model)
        {
            using (var db = DBTools.Open())
            {
                // The state is written first, for any value.
                db.Execute("update TeamGroup set TramState = @TramState where TramNum = @TramNum", new { model.TramState, model.TramNum });
                // Only state 3 locks quota. Every HotQuota row for the group's product on its
                // leave date gets IsLock = 1, and this method never clears it. The group is then
                // re-read, so the caller sees stored values.
                if (model.TramState == 3)
                    db.Execute("update HotQuota q join TeamGroup g on g.ProductCode = q.InformationNum and g.LeaveDate = q.Dates set q.IsLock = 1 where g.TramNum = @TramNum", new { model.TramNum });
            }
            return _team.GetTeamModelInfo(model.TramNum);
        }

        /// <summary>
        /// 外拼：记团为外拼（2）及外拼说明
        /// </summary>
        public int AddLoading(TeamGroupModel model)
        {
            // The state is always set to 2, and Remark is overwritten even when the new remark is
            // null.
            using (var db = DBTools.Open())
                return db.Execute("update TeamGroup set TramState = 2, Remark = @Remark where TramNum = @TramNum", new { model.Remark, model.TramNum });
        }

        public int AddTeamOperateRecord(TeamOperateRecordModel model)
        {
            return _team.AddTeamOperateRecord(model);
        }
    }
}
