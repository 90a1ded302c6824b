/*
 * Manages per-channel daily quotas in HotQuota and the resources attached to each quota through
 * HotQuotaResources. It also reads the related products, channels, teams and marketing rows.
 * Quotas are keyed by channel and day: CheckIsValidQuota counts the free days in a range, and
 * AddBatchQuota fills exactly those days. Each new quota gets a KC code from a database sequence
 * and the selected resources through AddResources. Bulk deletes and resource replacements run in
 * one transaction, and resource reads pass through Label to get type names from the caller's xml.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.ManagerService
{
    /// <summary>
    /// 库存：渠道下按出发日期的库存、库存的资源与营销规则
    /// </summary>
    public class HotQuotaManagerService
    {
        public HotInformationModel GetProductBaseInfoByCode(HotInformationModel model)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotInformationModel>("select * from HotInformation where InformationCode = @InformationCode", model);
        }

        public HotChannelsModel GetChannelByCode(HotChannelsModel model)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotChannelsModel>("select * from HotChannels where ChannelsCode = @ChannelsCode", model);
        }

        /// <summary>
        /// 渠道有库存的月份（yyyy-MM）
        /// </summary>
        public IList<string> GetChannelsQuotaMonths(HotQuotaQModel model)
        {
            // date_format yields yyyy-MM text, which sorts chronologically; distinct keeps one
            // entry per month.
            using (var db = DBTools.Open())
                return db.Query<string>("select distinct date_format(Dates, '%Y-%m') from HotQuota where ChannelsCode = @ChannelsCode order by 1", new { model.ChannelsCode }).ToList();
        }

        /// <summary>
        /// 渠道某月（不给月份时为全部）的库存
        /// </summary>
        public IList<HotQuotaModel> SearchQuotasByMonth(HotQuotaQModel model)
        {
            // A null Month returns all of the channel's quotas; otherwise Month must be in the
            // yyyy-MM form that GetChannelsQuotaMonths returns.
            using (var db = DBTools.Open())
                return db.Query<HotQuotaModel>("select * from HotQuota where ChannelsCode = @ChannelsCode and (@Month is null or date_format(Dates, '%Y-%m') = @Month) order by Dates", new { model.ChannelsCode, model.Month }).ToList();
        }

        /// <summary>
        /// 按编号（产品编号_yyMMdd）取团队；没有时为空的团队
        /// </summary>
        public TeamGroupModel GetTeamGroupByCode(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<TeamGroupModel>("select * from TeamGroup where GroupCode = @code", new { code }) ?? new TeamGroupModel();
        }

        public HotQuotaModel GetQuotaInfo(HotQuotaModel model)
        {
            // Either key may be supplied, so a model carrying only QuotaId or only QuotaCode
            // works.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotQuotaModel>("select * from HotQuota where QuotaId = @QuotaId or QuotaCode = @QuotaCode", model);
        }

        public int UpdateQuota(HotQuotaModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update HotQuota set BasicQuota = @BasicQuota, AdultSellPrice = @AdultSellPrice, ChildSellPrice = @ChildSellPrice, StorePrice = @StorePrice where QuotaId = @QuotaId", model);
        }

        /// <summary>
        /// 设置库存的锁定状态，返回该库存
        /// </summary>
        public HotQuotaModel UpdateQuotaIsLock(int id, int value)
        {
            using (var db = DBTools.Open())
            {
                // The update and the reread share one connection, so the returned row shows the
                // new IsLock value; the result is null when no quota has that id.
                db.Execute("update HotQuota set IsLock = @value where QuotaId = @id", new { id, value });
                return db.QueryFirstOrDefault<HotQuotaModel>("select * from HotQuota where QuotaId = @id", new { id });
            }
        }

        /// <summary>
        /// 日期范围内该渠道还没有库存的天数
        /// </summary>
        public int CheckIsValidQuota(HotQuotaQModel model)
        {
            // Missing or reversed dates give 0 free days.
            if (model.StartDate == null || model.EndDate == null || model.EndDate < model.StartDate)
                return 0;
            using (var db = DBTools.Open())
            {
                // Counts the channel's quotas in the range, with times stripped so both ends count
                // as whole days. Example: a 10-day range with 3 existing quotas returns 10 - 3 =
                // 7.
                var used = db.ExecuteScalar<int>("select count(*) from HotQuota where ChannelsCode = @ChannelsCode and Dates between @StartDate and @EndDate",
                    new { model.QuotaModel.ChannelsCode, StartDate = model.StartDate.Value.Date, EndDate = model.EndDate.Value.Date });
                return (model.EndDate.Value.Date - model.StartDate.Value.Date).Days + 1 - used;
            }
        }

        /// <summary>
        /// 为日期范围内该渠道还没有库存的每一天添加库存，并关联选中的资源
        /// </summary>
        public void AddBatchQuota(HotQuotaQModel model)
        {
            if (model.StartDate == null || model.EndDate == null)
                return;
            // One quota object is reused for every day, with only Dates and QuotaCode changed on
            // each pass. All new quotas therefore share the caller's BasicQuota, prices and
            // IsLock.
            var quota = model.QuotaModel;
            quota.InformationNum = model.InformationCode;
            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                for (var day = model.StartDate.Value.Date; day <= model.EndDate.Value.Date; day = day.AddDays(1))
                {
                    quota.Dates = day;
                    // Days that already hold a quota for this channel are skipped, matching what
                    // CheckIsValidQuota counts as used.
                    if (db.ExecuteScalar<int>("select count(*) from HotQuota where ChannelsCode = @ChannelsCode and Dates = @Dates", quota, tran) > 0)
                        continue;
                    // Each quota takes the next value of HotQuotaSeq, padded to eight digits: 123
                    // gives KC00000123.
                    quota.QuotaCode = "KC" + db.ExecuteScalar<long>("select nextval(HotQuotaSeq)", null, tran).ToString("00000000");
                    db.Execute("insert into HotQuota (QuotaCode, InformationNum, ChannelsCode, Dates, BasicQuota, AdultSellPrice, ChildSellPrice, StorePrice, IsLock) values (@QuotaCode, @InformationNum, @ChannelsCode, @Dates, @BasicQuota, @AdultSellPrice, @ChildSellPrice, @StorePrice, @IsLock)", quota, tran);
                    AddResources(db, tran, quota.QuotaCode, model.SelResources);
                }
                // A failing insert leaves the transaction uncommitted, so a range is added all or
                // nothing.
                tran.Commit();
            }
        }

        /// <summary>
        /// 删除选中的库存及其资源
        /// </summary>
        public void BatchDeleteQuota(HotQuotaQModel model)
        {
            // Returning early on a null or empty selection also keeps empty lists out of the in
            // clauses.
            if (model.SelQuotas == null || model.SelQuotas.Length == 0)
                return;
            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                // Links are deleted before their quotas, in one transaction. Dapper expands
                // @SelQuotas into one parameter per code.
                db.Execute("delete from HotQuotaResources where QuotaCode in @SelQuotas", new { model.SelQuotas }, tran);
                db.Execute("delete from HotQuota where QuotaCode in @SelQuotas", new { model.SelQuotas }, tran);
                tran.Commit();
            }
        }

        /// <summary>
        /// 渠道、产品、日期的库存编号，没有时为空
        /// </summary>
        public string SearchQuotaByChannelCode(HotQuotaModel model)
        {
            // Compares on the date part alone; no match gives an empty string, never null.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<string>("select QuotaCode from HotQuota where ChannelsCode = @ChannelsCode and InformationNum = @InformationNum and Dates = @Dates", new { model.ChannelsCode, model.InformationNum, Dates = model.Dates.Date }) ?? "";
        }

        /// <summary>
        /// 按名称、类型、有效性、是否固定查询资源
        /// </summary>
        public PagedList<HotResourcesModel> GetPagedResourceList(ResourceQModel model, string xml)
        {
            // A null HotResources drops the name and type filters. A ResourcesType of 0, or a null
            // IsValid or IsFixed, each disables its filter.
            var search = model.HotResources ?? new HotResourcesModel();
            return Label(DBTools.QueryPaged<HotResourcesModel>(
                "select * from HotResources where (@ResourcesName is null or ResourcesName like concat('%', @ResourcesName, '%')) and (@ResourcesType = 0 or ResourcesType = @ResourcesType) and (@IsValid is null or IsValid = @IsValid) and (@IsFixed is null or IsFixed = @IsFixed)",
                new { search.ResourcesName, search.ResourcesType, model.IsValid, model.IsFixed }, "ResourcesCode", model.PagedSetting.PagedIndex, model.PagedSetting.PagedSize), xml);
        }

        /// <summary>
        /// 新增库存时已选的资源
        /// </summary>
        public PagedList<HotResourcesModel> SearchAddQuotaResourceList(ResourceQModel model, string xml)
        {
            // With nothing selected, no query runs and an empty first page is returned.
            if (model.SelResources == null || model.SelResources.Length == 0)
                return new PagedList<HotResourcesModel>(new HotResourcesModel[0], 1, model.PagedSetting.PagedSize, 0);
            return Label(DBTools.QueryPaged<HotResourcesModel>("select * from HotResources where ResourcesCode in @SelResources",
                new { model.SelResources }, "ResourcesCode", model.PagedSetting.PagedIndex, model.PagedSetting.PagedSize), xml);
        }

        /// <summary>
        /// 库存已关联的资源（分页）
        /// </summary>
        public PagedList<HotResourcesModel> SearchQuotaResourceList(ResourceQModel model, string xml)
        {
            return Label(DBTools.QueryPaged<HotResourcesModel>(QuotaResourcesSql, new { model.QuotaCode }, "ResourcesCode", model.PagedSetting.PagedIndex, model.PagedSetting.PagedSize), xml);
        }

        /// <summary>
        /// 库存已关联的全部资源
        /// </summary>
        public IList<HotResourcesModel> SearchResourceByQuota(ResourceQModel model, string xml)
        {
            using (var db = DBTools.Open())
                return Label(db.Query<HotResourcesModel>(QuotaResourcesSql + " order by ResourcesCode", new { model.QuotaCode }).ToList(), xml);
        }

        public int DeleteQuotaResource(HotQuotaResourcesModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("delete from HotQuotaResources where QuotaCode = @QuotaCode and ResourcesCode = @ResourcesCode", model);
        }

        /// <summary>
        /// 为库存添加选中的资源
        /// </summary>
        public void SaveQuotaResources(HotQuotaQModel model)
        {
            // No transaction is used, so each resource link is inserted on its own.
            using (var db = DBTools.Open())
                AddResources(db, null, model.QuotaCode, model.SelResources);
        }

        /// <summary>
        /// 选中的资源中是否有固定资源（Type 大于 0 时须为该类型）
        /// </summary>
        public bool CheckQuotaResource(ResourceQModel model)
        {
            // Only resources with IsFixed = 1 count.
            if (model.SelResources == null || model.SelResources.Length == 0)
                return false;
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from HotResources where ResourcesCode in @SelResources and IsFixed = 1 and (@Type = 0 or ResourcesType = @Type)", new { model.SelResources, model.Type }) > 0;
        }

        /// <summary>
        /// 库存是否已有固定资源
        /// </summary>
        public bool CheckQuotaResourceById(HotQuotaModel model)
        {
            // Applies the same IsFixed = 1 test, but to resources already linked to the quota.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from HotQuotaResources q join HotResources r on r.ResourcesCode = q.ResourcesCode where q.QuotaCode = @QuotaCode and r.IsFixed = 1", new { model.QuotaCode }) > 0;
        }

        /// <summary>
        /// 选中库存的资源改为选中的资源
        /// </summary>
        public void BatchSaveQuotaResources(HotQuotaQModel model)
        {
            if (model.SelQuotas == null || model.SelQuotas.Length == 0)
                return;
            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                // Replaces rather than merges: each selected quota loses all its links and then
                // gets the selected resources. With none selected, the quotas end up with no
                // resources.
                db.Execute("delete from HotQuotaResources where QuotaCode in @SelQuotas", new { model.SelQuotas }, tran);
                foreach (var quotaCode in model.SelQuotas)
                    AddResources(db, tran, quotaCode, model.SelResources);
                tran.Commit();
            }
        }

        public List<HotInformationMarketingModel> SearchMarketingByQuota(HotInformationMarketingQModel model)
        {
            using (var db = DBTools.Open())
                return db.Query<HotInformationMarketingModel>("select * from HotInformationMarketing where QuotaCode = @QuotaCode order by Id", new { model.QuotaCode }).ToList();
        }

        private const string QuotaResourcesSql = "select r.* from HotResources r join HotQuotaResources q on q.ResourcesCode = r.ResourcesCode where q.QuotaCode = @QuotaCode";

        /// <summary>
        /// A null array adds nothing, blank codes are dropped, and repeats are inserted once.
        /// insert ignore turns a rejected row into a warning instead of aborting the caller's
        /// transaction. tran may be null, as in SaveQuotaResources.
        /// </summary>
        private static void AddResources(System.Data.IDbConnection db, System.Data.IDbTransaction tran, string quotaCode, string[] resources)
        {
            foreach (var code in (resources ?? new string[0]).Where(c => !string.IsNullOrEmpty(c)).Distinct())
                db.Execute("insert ignore into HotQuotaResources (QuotaCode, ResourcesCode) values (@quotaCode, @code)", new { quotaCode, code }, tran);
        }

        /// <summary>
        /// 填写资源类型名称
        /// </summary>
        private static T Label<T>(T list, string xml) where T : IEnumerable<HotResourcesModel>
        {
            // Reads the ResourcesType dictionary once and matches each Key against ResourcesType
            // as text, e.g. type 2 against key "2". An unmatched type leaves ResourcesTypeValue
            // null. The same list is returned, so a query can be wrapped directly.
            var types = new XMLTools(xml).GetDictionaryList("ResourcesType");
            foreach (var item in list)
            {
                var type = types.FirstOrDefault(t => t.Key == item.ResourcesType.ToString());
                item.ResourcesTypeValue = type == null ? null : type.Value;
            }
            return list;
        }
    }
}
