/*
 * Reads, creates and edits a marketing activity's flash-sale rule in VtSeckill. New rules get an
 * "MS" code from a database sequence.
 */
using System;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.ActivitiesManager
{
    /// <summary>
    /// 秒杀规则
    /// </summary>
    public class VtSeckillService
    {
        /// <summary>
        /// 把营销活动的秒杀规则读入 model；没有规则时 model 不变
        /// </summary>
        public void GetSeckillByMarketCode(VtSeckillModel model)
        {
            VtSeckillModel found;
            // Only model.MarketCode is read from the argument. If several rows share the code,
            // QueryFirstOrDefault takes the first.
            using (var db = DBTools.Open())
                found = db.QueryFirstOrDefault<VtSeckillModel>("select * from VtSeckill where MarketCode = @MarketCode", new { model.MarketCode });
            if (found == null)
                return;
            // Fields are copied into the caller's object instead of replacing it, so its
            // MarketCode and any fields not listed here keep their values.
            model.Scode = found.Scode;
            model.PayType = found.PayType;
            model.Partaker = found.Partaker;
            model.BookPersonNum = found.BookPersonNum;
            model.CreateDate = found.CreateDate;
        }

        public string SaveSeckillRule(VtSeckillModel model)
        {
            // CreateDate comes from the application clock.
            model.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
            {
                // The value is padded to six digits, so 7 gives "MS000007". It is set before the
                // insert, so the insert and the return value use the same code.
                model.Scode = "MS" + db.ExecuteScalar<long>("select nextval(VtSeckillSeq)").ToString("000000");
                db.Execute("insert into VtSeckill (Scode, MarketCode, PayType, Partaker, BookPersonNum, CreateDate) values (@Scode, @MarketCode, @PayType, @Partaker, @BookPersonNum, @CreateDate)", model);
            }
            return model.Scode;
        }

        public int ModifySeckillRule(VtSeckillModel model)
        {
            // Rows are matched by Scode; MarketCode and CreateDate stay unchanged.
            using (var db = DBTools.Open())
                return db.Execute("update VtSeckill set PayType = @PayType, Partaker = @Partaker, BookPersonNum = @BookPersonNum where Scode = @Scode", model);
        }
    }
}
