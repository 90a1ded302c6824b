using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.Biz
{
    /// <summary>
    /// 订单出行人
    /// </summary>
    public class VTTravellerService
    {
        public PagedList<VtOrdersTravellerModel> GetTravellerListByOrderCode(string code, int pagedIndex, int pagedSize)
        {
            return DBTools.QueryPaged<VtOrdersTravellerModel>("select * from VtOrdersTraveller where OrdersCode = @code", new { code }, "TravellerId", pagedIndex, pagedSize);
        }
    }
}
