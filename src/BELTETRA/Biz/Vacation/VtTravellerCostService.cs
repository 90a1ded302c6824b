/*
 * Changes the traveller counts on one VtResourceCheck row and, in the same SQL update, recomputes
 * its payable and total from the resource prices in HotResources.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 按出行人数调整的成本
    /// </summary>
    public class VtTravellerCostService
    {
        /// <summary>
        /// 改一项成本的成人、老人、儿童人数，应付与结算总额按资源的底价重算
        /// </summary>
        public int UpdateTraveller(VtResourceCheckModel model)
        {
            // When the old-man or child price is null, ReservePrice is used instead: reserve 100,
            // child price null, 2 adults and 1 child gives 300. TotalPayable and TotalPrice
            // receive the same value.
            const string cost = "r.ReservePrice * @AdultManNum + coalesce(r.OldManPrice, r.ReservePrice) * @OldManNum + coalesce(r.ChildrenPrice, r.ReservePrice) * @ChildNum";
            using (var db = DBTools.Open())
                return db.Execute("update VtResourceCheck c join HotResources r on r.ResourcesCode = c.ResourcesCode"
                    + " set c.AdultManNum = @AdultManNum, c.OldManNum = @OldManNum, c.ChildNum = @ChildNum, c.TotalPayable = " + cost + ", c.TotalPrice = " + cost
                    + " where c.ResourceCheckCode = @ResourceCheckCode",
                    new { model.AdultManNum, model.OldManNum, model.ChildNum, model.ResourceCheckCode });
        }
    }
}
