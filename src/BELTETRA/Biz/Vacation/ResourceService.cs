using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 资源
    /// </summary>
    public class ResourceService
    {
        private const string ResourceColumns = "select r.*, s.SupplierName from HotResources r left join CrmSupplier s on s.SupplierCode = r.Supplier";

        /// <summary>
        /// 使用某资源的库存（产品、渠道、日期）
        /// </summary>
        private const string QuotaOfResource = "select q.* from HotQuota q join HotQuotaResources qr on qr.QuotaCode = q.QuotaCode join HotResources r on r.ResourcesCode = qr.ResourcesCode where r.ResourcesCode = @ResourcesCode";

        /// <summary>
        /// 某供应商的资源
        /// </summary>
        public PagedList<HotResourcesModel> SearchSupplierRelationResources(string supplierCode, int pagedIndex, int pagedSize, string dictPath)
        {
            return DBTools.QueryPaged<HotResourcesModel>(
                "select * from HotResources where Supplier = @supplierCode",
                new { supplierCode }, "ResourcesCode", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 按名称（包含）、供应商、类型（0 全部）、是否固定（0 全部）分页查询
        /// </summary>
        public PagedList<HotResourcesModel> QueryResources(ResourceQModel qModel, string dictPath)
        {
            var model = qModel.HotResources ?? new HotResourcesModel();
            return DBTools.QueryPaged<HotResourcesModel>(
                ResourceColumns + " where (@ResourcesName is null or r.ResourcesName like concat('%', @ResourcesName, '%')) and (@Supplier is null or r.Supplier = @Supplier) and (@ResourcesType = 0 or r.ResourcesType = @ResourcesType) and (@IsFixed = 0 or r.IsFixed = @IsFixed)",
                new { ResourcesName = Blank(model.ResourcesName), Supplier = Blank(model.Supplier), model.ResourcesType, model.IsFixed },
                "r.CreateDate desc, r.ResourcesId desc", qModel.PagedSetting.PagedIndex, qModel.PagedSetting.PagedSize);
        }

        public HotResourcesModel GetHotResourcesByCode(HotResourcesModel model, string dictPath)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotResourcesModel>(ResourceColumns + " where r.ResourcesCode = @ResourcesCode", new { model.ResourcesCode });
        }

        /// <summary>
        /// 添加资源（启用），返回新的资源编号
        /// </summary>
        public string AddResources(HotResourcesModel model)
        {
            model.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
            {
                model.ResourcesCode = "ZY" + db.ExecuteScalar<long>("select nextval(HotResourcesSeq)").ToString("000000");
                db.Execute("insert into HotResources (ResourcesCode, ResourcesName, Supplier, ResourcesType, IsFixed, CurrencyType, Exchange_rate, ReservePrice, ChildrenPrice, OldManPrice, Deposit, CreateBy, CreateDate) values (@ResourcesCode, @ResourcesName, @Supplier, @ResourcesType, @IsFixed, @CurrencyType, @Exchange_rate, @ReservePrice, @ChildrenPrice, @OldManPrice, @Deposit, @CreateBy, @CreateDate)", model);
            }
            return model.ResourcesCode;
        }

        public int UpdateResource(HotResourcesModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update HotResources set ResourcesName = @ResourcesName, Supplier = @Supplier, ResourcesType = @ResourcesType, IsFixed = @IsFixed, CurrencyType = @CurrencyType, Exchange_rate = @Exchange_rate, ReservePrice = @ReservePrice, ChildrenPrice = @ChildrenPrice, OldManPrice = @OldManPrice, Deposit = @Deposit where ResourcesCode = @ResourcesCode", model);
        }

        public int DeleteResoure(int id)
        {
            using (var db = DBTools.Open())
                return db.Execute("delete from HotResources where ResourcesId = @id", new { id });
        }

        /// <summary>
        /// 启用（2）或禁用（3）
        /// </summary>
        public int ModifyResourceValid(int id, int isValid)
        {
            using (var db = DBTools.Open())
                return db.Execute("update HotResources set IsValid = @isValid where ResourcesId = @id", new { id, isValid });
        }

        /// <summary>
        /// 是否已有同名资源
        /// </summary>
        public bool CheckResourcesNameIsExists(string name)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from HotResources where ResourcesName = @name", new { name }) > 0;
        }

        /// <summary>
        /// 名称包含 name 的前 10 个供应商
        /// </summary>
        public List<CrmSupplierModel> GetDistributorList(string name)
        {
            using (var db = DBTools.Open())
                return db.Query<CrmSupplierModel>("select * from CrmSupplier where SupplierName like concat('%', @name, '%') order by SupplierName limit 10", new { name }).ToList();
        }

        /// <summary>
        /// 库存使用了此资源的产品
        /// </summary>
        public PagedList<HotInformationModel> SearchRelationProduct(HotInformationQModel qmodel, int pagedIndex, int pagedSize, string dictPath)
        {
            return DBTools.QueryPaged<HotInformationModel>(
                "select i.* from HotInformation i where i.InformationCode in (select t.InformationNum from (" + QuotaOfResource + ") t)",
                new { qmodel.ResourcesCode }, "i.InformationCode", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 产品中有库存使用此资源的渠道
        /// </summary>
        public List<HotChannelsModel> SearchProductRelationResourcesChannel(HotQuotaQModel qmodel)
        {
            using (var db = DBTools.Open())
                return db.Query<HotChannelsModel>(
                    "select c.* from HotChannels c where c.InformationNum = @InformationCode and c.ChannelsCode in (select t.ChannelsCode from (" + QuotaOfResource + " and q.InformationNum = @InformationCode) t) order by c.ChannelsCode",
                    new { qmodel.InformationCode, qmodel.ResourcesCode }).ToList();
        }

        /// <summary>
        /// 产品（某渠道）使用此资源的库存所在月份 yyyy-MM
        /// </summary>
        public List<string> GetProductRelationResourceQuotaMonths(HotQuotaQModel qmodel)
        {
            using (var db = DBTools.Open())
                return db.Query<string>(
                    "select distinct date_format(t.Dates, '%Y-%m') from (" + QuotaOfResource + " and q.InformationNum = @InformationCode and (@ChannelsCode is null or q.ChannelsCode = @ChannelsCode)) t order by 1",
                    new { qmodel.InformationCode, qmodel.ResourcesCode, ChannelsCode = Blank(qmodel.ChannelsCode) }).ToList();
        }

        /// <summary>
        /// 产品（某渠道、某月）使用此资源的库存，按日期
        /// </summary>
        public List<HotQuotaModel> SearchProductRelationResourcesQuotaDetailByMonth(HotQuotaQModel qmodel)
        {
            using (var db = DBTools.Open())
                return db.Query<HotQuotaModel>(
                    QuotaOfResource + " and q.InformationNum = @InformationCode and (@ChannelsCode is null or q.ChannelsCode = @ChannelsCode) and (@Month is null or date_format(q.Dates, '%Y-%m') = @Month) order by q.Dates, q.ChannelsCode",
                    new { qmodel.InformationCode, qmodel.ResourcesCode, ChannelsCode = Blank(qmodel.ChannelsCode), Month = Blank(qmodel.Month) }).ToList();
        }

        public HotInformationModel GetProductBaseInfoByCode(HotInformationModel model)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotInformationModel>("select * from HotInformation where InformationCode = @InformationCode", new { model.InformationCode });
        }

        /// <summary>
        /// 团（产品编号_yyMMdd）；未成团时团号为空
        /// </summary>
        public TeamGroupModel GetTeamGroupByCode(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<TeamGroupModel>("select * from TeamGroup where GroupCode = @code", new { code }) ?? new TeamGroupModel { GroupCode = code };
        }

        /// <summary>
        /// 某库存使用的资源
        /// </summary>
        public List<HotResourcesModel> SearchResourceByQuota(ResourceQModel qmodel, string dictPath)
        {
            using (var db = DBTools.Open())
                return db.Query<HotResourcesModel>(
                    ResourceColumns + " join HotQuotaResources qr on qr.ResourcesCode = r.ResourcesCode where qr.QuotaCode = @QuotaCode order by r.ResourcesCode",
                    new { qmodel.QuotaCode }).ToList();
        }

        public List<HotInformationOperateHistoryModel> SearchOperateHistorys(HotInformationOperateHistoryQModel qmodel, string dictPath)
        {
            return new HotInformationOperateHistoryService().SearchOperateHistorys(qmodel, dictPath);
        }

        private static string Blank(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }
    

        public HotResourcesModel GetHotResourcesByCode(HotResourcesModel model)
        {
            return GetHotResourcesByCode(model, null);
        }

        /// <summary>
        /// 某一类型的启用资源（编号、名称）
        /// </summary>
        public List<SysDictionary> GetResourcesListAll(int type)
        {
            using (var db = DBTools.Open())
                return db.Query<SysDictionary>("select ResourcesCode as `Key`, ResourcesName as Value from HotResources where ResourcesType = @type and IsValid = 2 order by ResourcesName", new { type }).ToList();
        }
    }
}
