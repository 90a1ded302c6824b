using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.GroupManager.MangerService
{
    /// <summary>
    /// 请款单
    /// </summary>
    public class TeamTicketManagerService
    {
        public VtResourceBalanceModel SerachResourceBalanceModel(string teamCode, string dictPath, string drawCode)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtResourceBalanceModel>("select * from VtResourceBalance where (@teamCode is null or TeamNum = @teamCode) and ResourceDrawCode = @drawCode", new { teamCode, drawCode });
        }

        /// <summary>
        /// 资源及其币种名称
        /// </summary>
        public HotResourcesModel ResourceBalanceModel(string resourceCode, string dictPath)
        {
            var model = new TeamCheckManagerService().GetHotResourcesByCode(resourceCode) ?? new HotResourcesModel();
            model.CurrencyName = new XMLTools(dictPath).GetDictionary("ResourcesCurrencyType", model.CurrencyType.ToString());
            return model;
        }
    }
}
