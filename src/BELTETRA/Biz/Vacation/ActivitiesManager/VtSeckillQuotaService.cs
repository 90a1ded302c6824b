/*
 * Manages flash-sale slots; each links one HotQuota stock row to a marketing activity with its own
 * price, count, time window and open flag. SeckillQuotaSelect joins slot, stock and product and
 * computes SeckillState from the database clock. It is wrapped in a derived table aliased t, so
 * the text appended after it can filter and sort on computed and joined columns by plain name.
 * List reads fill display labels through VtMarketingService.Label, and Blank turns empty text
 * filters into null so they switch off.
 */
using System;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.ActivitiesManager
{
    /// <summary>
    /// 秒杀名额
    /// </summary>
    public class VtSeckillQuotaService
    {
        /// <summary>秒杀名额及其产品、库存；SeckillState 1 未开始，2 进行中，3 已结束</summary>
        private const string SeckillQuotaSelect = "select * from (select s.*, q.InformationNum, q.Dates, q.AdultSellPrice, i.InformationName, i.Type, i.ProductType, " +
            "case when now() < s.StartTime then 1 when now() < s.EndTime then 2 else 3 end as SeckillState " +
            "from VtSeckillQuota s join HotQuota q on q.QuotaCode = s.QuotaCode left join HotInformation i on i.InformationCode = q.InformationNum) t ";

        /// <summary>
        /// 按活动、产品名称、产品类型、线路类别、是否开启与秒杀状态分页查询秒杀名额
        /// </summary>
        public PagedList<VtSeckillQuotaModel> SearchSeckillQuotaPagedList(ActivitiesQModel qModel, string xml)
        {
            // The inner join to HotQuota drops slots whose stock row is gone; the left join to
            // HotInformation keeps slots with null product fields. For SeckillState, with
            // StartTime 10:00 and EndTime 12:00, a time of 09:59 gives 1, 11:00 gives 2 and
            // exactly 12:00 gives 3. qModel.PagedSetting must be set.
            var list = DBTools.QueryPaged<VtSeckillQuotaModel>(SeckillQuotaSelect +
                "where (@MarketCode is null or MarketCode = @MarketCode) and (@InformationName is null or InformationName like concat('%', @InformationName, '%')) " +
                "and (@Type is null or Type = @Type) and (@ProductType is null or ProductType = @ProductType) and (@IsOpen is null or IsOpen = @IsOpen) and (@SeckillState is null or SeckillState = @SeckillState)",
                new { MarketCode = Blank(qModel.MarketCode), InformationName = Blank(qModel.InformationName), qModel.Type, qModel.ProductType, qModel.IsOpen, qModel.SeckillState },
                "StartTime desc, Id desc", qModel.PagedSetting.PagedIndex, qModel.PagedSetting.PagedSize);
            // Labels are filled after paging, for the rows of this page only.
            var dictionary = new XMLTools(xml);
            foreach (var model in list)
                FillValues(model, dictionary);
            return list;
        }

        /// <summary>
        /// 可加入活动的库存：今天及以后、尚未加入这个活动，按产品名称、产品类型、线路类别分页
        /// </summary>
        public PagedList<HotQuotaModel> SearchQuotaPagedList(ActivitiesQModel qModel, string xml)
        {
            // Offers stock dated today or later that this activity does not already use; a null
            // MarketCode becomes "". Unlike the slot select, the product join here is inner, so
            // stock without a product is not offered. Results are sorted by date, then product,
            // then stock code.
            return DBTools.QueryPaged<HotQuotaModel>(
                "select q.QuotaCode, q.InformationNum, q.ChannelsCode, q.Dates, q.AdultSellPrice, i.InformationName from HotQuota q join HotInformation i on i.InformationCode = q.InformationNum " +
                "where q.Dates >= curdate() and q.QuotaCode not in (select QuotaCode from VtSeckillQuota where MarketCode = @MarketCode) " +
                "and (@InformationName is null or i.InformationName like concat('%', @InformationName, '%')) and (@Type is null or i.Type = @Type) and (@ProductType is null or i.ProductType = @ProductType)",
                new { MarketCode = qModel.MarketCode ?? "", InformationName = Blank(qModel.InformationName), qModel.Type, qModel.ProductType },
                "Dates, InformationNum, QuotaCode", qModel.PagedSetting.PagedIndex, qModel.PagedSetting.PagedSize);
        }

        public VtSeckillQuotaModel GetSeckillQuotaById(long id)
        {
            // This uses the same derived select, so the returned slot carries its SeckillState.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtSeckillQuotaModel>(SeckillQuotaSelect + "where Id = @id", new { id });
        }

        /// <summary>
        /// 1：名额已关闭，可以修改；0：名额开启中（或不存在）
        /// </summary>
        public int IsCloseSeckillQuota(long id)
        {
            // Counts rows with this Id whose IsOpen is 0, so an open or missing slot gives 0.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from VtSeckillQuota where Id = @id and IsOpen = 0", new { id });
        }

        /// <summary>
        /// 选中的每道库存按同一设置加入活动
        /// </summary>
        public void AddBatchSeckillQuota(VtSeckillQuotaQModel model)
        {
            // Runs one insert per quota code on one connection. Each row gets the same activity,
            // price, count, window and open flag, and a CreateDate from the database clock.
            // Nothing checks for codes already in the activity, and there is no surrounding
            // transaction, so a failing insert leaves the earlier rows in place. An empty
            // QuotaCodes inserts nothing.
            using (var db = DBTools.Open())
                foreach (var quotaCode in model.QuotaCodes)
                    db.Execute("insert into VtSeckillQuota (MarketCode, QuotaCode, SeckillPrice, SeckillNum, StartTime, EndTime, IsOpen, CreateDate) values (@MarketCode, @QuotaCode, @SeckillPrice, @SeckillNum, @StartTime, @EndTime, @IsOpen, now())",
                        new { model.MarketCode, QuotaCode = quotaCode, model.SeckillPrice, model.SeckillNum, model.StartTime, model.EndTime, model.IsOpen });
        }

        public int ModifySeckillQuota(VtSeckillQuotaModel model)
        {
            // Rows are matched by Id; MarketCode and QuotaCode are never changed here.
            using (var db = DBTools.Open())
                return db.Execute("update VtSeckillQuota set SeckillPrice = @SeckillPrice, SeckillNum = @SeckillNum, StartTime = @StartTime, EndTime = @EndTime, IsOpen = @IsOpen where Id = @Id", model);
        }

        private static string Blank(string value)
        {
            // Both null and "" map to null, which the (@X is null or ...) conditions treat as no
            // filter.
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private static void FillValues(VtSeckillQuotaModel model, XMLTools dictionary)
        {
            // Type is labelled from the ProductType dictionary group; the codes are converted to
            // strings before the lookup.
            model.TypeValue = VtMarketingService.Label(dictionary, "ProductType", model.Type.ToString());
            model.IsOpenValue = VtMarketingService.Label(dictionary, "IsOpen", model.IsOpen.ToString());
            model.SeckillStateValue = VtMarketingService.Label(dictionary, "SeckillState", model.SeckillState.ToString());
        }
    }
}
