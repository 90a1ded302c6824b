/*
 * Reads, creates and updates the single total-quota row that each product has in HotTolQuota.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 产品总库存
    /// </summary>
    public class HotTolQuotaService
    {
        /// <summary>
        /// 产品的总库存；还没有时为只带产品编号的新记录
        /// </summary>
        public HotTolQuotaModel GetTolQuotaByInformationNum(HotTolQuotaModel model)
        {
            // Falling back to an unsaved model means callers always get an object; that object has
            // no TolQuotaCode until AddTolQuota runs.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotTolQuotaModel>("select * from HotTolQuota where InformationNum = @InformationNum", model)
                    ?? new HotTolQuotaModel { InformationNum = model.InformationNum };
        }

        public void AddTolQuota(HotTolQuotaModel model)
        {
            using (var db = DBTools.Open())
            {
                // Sequence value 7 gives ZKC000007, and the code is written back onto the model.
                model.TolQuotaCode = "ZKC" + db.ExecuteScalar<long>("select nextval(HotTolQuotaSeq)").ToString("000000");
                db.Execute("insert into HotTolQuota (TolQuotaCode, InformationNum, TolQuotaNum) values (@TolQuotaCode, @InformationNum, @TolQuotaNum)", model);
            }
        }

        public int UpdateTolQuota(HotTolQuotaModel model)
        {
            // Either identifier selects the row, so a model holding only the code or only the Id
            // can be updated. Returns the number of rows changed.
            using (var db = DBTools.Open())
                return db.Execute("update HotTolQuota set TolQuotaNum = @TolQuotaNum where TolQuotaCode = @TolQuotaCode or TolQuotaId = @TolQuotaId", model);
        }
    }
}
