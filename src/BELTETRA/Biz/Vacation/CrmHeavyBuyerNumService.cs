/*
 * Inserts a card number for a source code, taking the creation time from the database clock.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 大客户卡号
    /// </summary>
    public class CrmHeavyBuyerNumService
    {
        public int AddHeavyBuyerNum(CrmHeavyBuyerNumModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("insert into CrmHeavyBuyerNum (SourceCode, CardNum, CreateDate) values (@SourceCode, @CardNum, now())", model);
        }
    }
}
