using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 附加产品：门票、酒店、交通、其他类产品
    /// </summary>
    public class HotSubjoinProductService
    {
        /// <summary>
        /// 附加产品；onlyOnSale 为 1 时只取已上线的（State 5），productType 为 -1 时不限类型
        /// </summary>
        public List<HotInformationModel> GetHotSubjoinProductModels(int onlyOnSale, int productType)
        {
            using (var db = DBTools.Open())
                return db.Query<HotInformationModel>("select * from HotInformation where ProductType >= 4 and (@productType = -1 or ProductType = @productType) and (@onlyOnSale <> 1 or State = 5) order by InformationCode",
                    new { onlyOnSale, productType }).ToList();
        }
    }
}
