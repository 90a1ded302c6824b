using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 附加产品
    /// </summary>
    public class SubOrdersService
    {
        /// <summary>
        /// 营销活动可选的订单类型：有效的附加产品及其负责部门
        /// </summary>
        public List<SubOrdersDetailModel> GetMarketingActivitiesOrderDetails()
        {
            using (var db = DBTools.Open())
                return db.Query<SubOrdersDetailModel>("select SubOrdersName, XmlKey, Deparmentcode, DepartmentName from SubOrdersDetail where IsValid = 1 order by SubOrdersName").ToList();
        }
    }
}
