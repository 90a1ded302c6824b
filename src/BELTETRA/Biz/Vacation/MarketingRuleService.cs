/*
 * Manages discount rules in HotInformationMarketing, each attached to one quota by QuotaCode.
 * Rules can be listed, added, edited, enabled or disabled and deleted one quota at a time. A rule
 * can also be applied to every quota of a channel within a date range, after
 * CheckIsValidQuotaMarketingRule shows which types that range already holds. Reads share
 * RuleSelect, so each rule carries its quota's date. Each method uses its own short-lived
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 营销规则：库存上的优惠规则
    /// </summary>
    public class MarketingRuleService
    {
        /// <summary>
        /// The left join keeps rules whose quota row is gone, with Dates null. The trailing space
        /// lets callers append their where clause directly.
        /// </summary>
        private const string RuleSelect = "select m.*, q.Dates from HotInformationMarketing m left join HotQuota q on q.QuotaCode = m.QuotaCode ";

        /// <summary>
        /// 一道库存的规则
        /// </summary>
        public List<HotInformationMarketingModel> SearchQuotaMarketingRules(HotInformationMarketingQModel qmodel)
        {
            using (var db = DBTools.Open())
                return db.Query<HotInformationMarketingModel>(RuleSelect + "where m.QuotaCode = @QuotaCode order by m.Id", new { qmodel.QuotaCode }).ToList();
        }

        /// <summary>
        /// 批量添加一道库存的规则；未选类型的行不添加
        /// </summary>
        public void AddBatchMarketingRule(HotInformationMarketingQModel qmodel)
        {
            // Null rows and rows with RuleType 0 or less are skipped. Each kept row takes the
            // quota code from qmodel, overriding its own, starts valid, and is inserted one by one
            // on the same connection.
            using (var db = DBTools.Open())
                foreach (var model in qmodel.Models.Where(m => m != null && m.RuleType > 0))
                {
                    model.QuotaCode = qmodel.QuotaCode;
                    model.IsValid = 1;
                    model.CreateDate = DateTime.Now;
                    db.Execute("insert into HotInformationMarketing (QuotaCode, RuleType, RuleNum, Discount, IsValid, CreateDate) values (@QuotaCode, @RuleType, @RuleNum, @Discount, @IsValid, @CreateDate)", model);
                }
        }

        public int DeleteMarketingRule(HotInformationMarketingModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("delete from HotInformationMarketing where Id = @Id", new { model.Id });
        }

        public int SetMarketingRuleValid(HotInformationMarketingModel model)
        {
            // IsValid is written as given, so the same call both enables and disables a rule.
            using (var db = DBTools.Open())
                return db.Execute("update HotInformationMarketing set IsValid = @IsValid where Id = @Id", new { model.Id, model.IsValid });
        }

        public int UpdateMarketingRuleInfo(HotInformationMarketingModel model)
        {
            // Only type, number and discount change; QuotaCode, IsValid and CreateDate stay as
            // they are.
            using (var db = DBTools.Open())
                return db.Execute("update HotInformationMarketing set RuleType = @RuleType, RuleNum = @RuleNum, Discount = @Discount where Id = @Id", model);
        }

        public HotInformationMarketingModel SearchMarketingRuleById(HotInformationMarketingModel model)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotInformationMarketingModel>(RuleSelect + "where m.Id = @Id", new { model.Id });
        }

        /// <summary>
        /// 渠道下全部库存的规则，按库存日期
        /// </summary>
        public List<HotInformationMarketingModel> SearchChannelMarketingRule(HotInformationMarketingQModel qmodel)
        {
            // The condition on q drops rules whose quota is gone, despite the left join.
            using (var db = DBTools.Open())
                return db.Query<HotInformationMarketingModel>(RuleSelect + "where q.ChannelsCode = @ChannelsCode order by q.Dates, m.RuleType, m.Id", new { qmodel.ChannelsCode }).ToList();
        }

        /// <summary>
        /// 渠道中库存日期在起止日期之间的库存已有的有效规则类型，以逗号分隔；没有时为空
        /// </summary>
        public string CheckIsValidQuotaMarketingRule(HotInformationMarketingQModel qmodel)
        {
            // Distinct, sorted types are joined with commas: rules of types 2, 1 and 2 give "1,2",
            // and no rules give an empty string. Only valid rules count, and between includes both
            // end dates.
            using (var db = DBTools.Open())
                return string.Join(",", db.Query<int>("select distinct m.RuleType from HotInformationMarketing m join HotQuota q on q.QuotaCode = m.QuotaCode where q.ChannelsCode = @ChannelsCode and q.Dates between @StartDate and @EndDate and m.IsValid = 1 order by m.RuleType",
                    new { qmodel.ChannelsCode, qmodel.StartDate, qmodel.EndDate }));
        }

        /// <summary>
        /// 给渠道中库存日期在起止日期之间的每道库存添加一条规则
        /// </summary>
        public int SaveSetQuotaMarketingRule(HotInformationMarketingQModel qmodel)
        {
            // Adds one valid rule for each quota of the channel whose date lies in the range, both
            // ends included, stamped with the database's now(). The return value is the number of
            // quotas covered; for example, a range spanning 7 quota dates returns 7.
            using (var db = DBTools.Open())
                return db.Execute("insert into HotInformationMarketing (QuotaCode, RuleType, RuleNum, Discount, IsValid, CreateDate) select QuotaCode, @RuleType, @RuleNum, @Discount, 1, now() from HotQuota where ChannelsCode = @ChannelsCode and Dates between @StartDate and @EndDate",
                    new { qmodel.ChannelsCode, qmodel.StartDate, qmodel.EndDate, qmodel.RuleType, qmodel.RuleNum, qmodel.Discount });
        }

        public HotChannelsModel GetChannelByCode(HotChannelsModel model)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotChannelsModel>("select * from HotChannels where ChannelsCode = @ChannelsCode", new { model.ChannelsCode });
        }

        public HotInformationModel GetProductBaseInfoByCode(HotInformationModel model)
        {
            // Unlike the method of the same name in ProductManagementService, this returns the
            // stored row itself, or null when the code is unknown.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotInformationModel>("select * from HotInformation where InformationCode = @InformationCode", new { model.InformationCode });
        }
    }
}
