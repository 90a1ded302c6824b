/*
 * Reads the travellers of an order and the traveller list. The latter uses TeamOPManagerService's
 * shared select text and its Fill step.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Hosting;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz
{
    /// <summary>
    /// 订单出行人
    /// </summary>
    public class VTTravellerService
    {
        public PagedList<VtOrdersTravellerModel> GetTravellerListByOrderCode(string code, int pagedIndex, int pagedSize)
        {
            // Pages the travellers of one order, ordered by TravellerId.
            return DBTools.QueryPaged<VtOrdersTravellerModel>("select * from VtOrdersTraveller where OrdersCode = @code", new { code }, "TravellerId", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 全部出行人（选单户名单）
        /// </summary>
        public List<VtTravellerModel> GetList()
        {
            // TravellerSql uses the alias t, so the appended order clause refers to t.TravellerId.
            using (var db = DBTools.Open())
                return db.Query<VtTravellerModel>(TeamOPManagerService.TravellerSql + " order by t.TravellerId").ToList();
        }

        /// <summary>
        /// 一位出行人（带证件类型名与拼音姓、名，如出境名单），没有时姓名为空
        /// </summary>
        public VtTravellerModel QueryTraveller(string code)
        {
            using (var db = DBTools.Open())
            {
                // The code argument is matched against TravellerId.
                var t = db.QueryFirstOrDefault<VtTravellerModel>(TeamOPManagerService.TravellerSql + " where t.TravellerId = @code", new { code });
                // When no traveller matches, a placeholder with the code and an empty name is
                // returned instead of null. Otherwise the single row goes through Fill, using the
                // dictionary file mapped from the site root, and the first result is returned.
                return t == null ? new VtTravellerModel { TravellerCode = code, TravellerName = "" } : TeamOPManagerService.Fill(new List<VtTravellerModel> { t }, HostingEnvironment.MapPath("~/XMLDocument/Dictionary.xml"), 1)[0];
            }
        }
    }
}
