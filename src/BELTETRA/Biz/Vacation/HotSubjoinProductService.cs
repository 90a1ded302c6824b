/*
 * Lists add-on products from SubOrdersDetail, renaming the columns to the model's SubjoinProduct
 * fields and filtering by type and validity.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 附加产品：/SubOrders 维护的附加产品（SubOrdersDetail），类别取自字典 AdditionalProductType
    /// </summary>
    public class HotSubjoinProductService
    {
        /// <summary>AdditionalProductType 中 保险 的键</summary>
        public const int Insurance = 2;

        /// <summary>
        /// 附加产品；onlyOnSale 为 1 时只取有效的，productType（AdditionalProductType 的键）为 -1 时不限类别
        /// </summary>
        public List<HotSubjoinProductModel> GetHotSubjoinProductModels(int onlyOnSale, int productType)
        {
            // Any onlyOnSale other than 1, such as 0, also returns invalid items. The type is
            // compared with XmlKey, and results are ordered by code.
            using (var db = DBTools.Open())
                return db.Query<HotSubjoinProductModel>("select SubOrdersDetailCode as SubjoinProductCode, SubOrdersName as SubjoinProductName from SubOrdersDetail where (@productType = -1 or XmlKey = @productType) and (@onlyOnSale <> 1 or IsValid = 1) order by SubOrdersDetailCode",
                    new { onlyOnSale, productType }).ToList();
        }
    }
}
