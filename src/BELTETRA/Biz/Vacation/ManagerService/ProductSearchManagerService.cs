/*
 * Serves the booking side. It finds products that are online (State 5) and sold through a given
 * channel type, fills a price calendar from their quotas, and looks up a member's orders and
 * passengers, large-customer distributors and their employees for order entry. Product queries
 * alias HotChannels as c and embed MinPriceSql, so each row carries the lowest adult price that is
 * still bookable, or null. Every method opens and closes its own connection. Search results get
 * display names from the dictionary at dictPath after paging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Comm;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.ManagerService
{
    /// <summary>
    /// 预订：在线产品的搜索、详情、价格日历与库存，下单时的查询
    /// </summary>
    public class ProductSearchManagerService
    {
        /// <summary>产品渠道今后有余位的最低成人价</summary>
        private const string MinPriceSql = "(select min(q.AdultSellPrice) from HotQuota q where q.ChannelsCode = c.ChannelsCode and q.Dates >= curdate() and q.IsLock = 0 and q.BasicQuota > q.UsedQuota)";

        /// <summary>
        /// 在线产品（该渠道类型下销售的）的详情，没有时为空
        /// </summary>
        public HotInformationModel GetHotInformationByCode(OrderBookingQModel model)
        {
            // The join keeps only products that have a channel of the requested type. If a product
            // has several such channels, the join yields several rows and QueryFirstOrDefault
            // takes the first, whose MinPrice covers that channel alone. Returns null when nothing
            // matches.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotInformationModel>("select i.*, " + MinPriceSql + " MinPrice from HotInformation i join HotChannels c on c.InformationNum = i.InformationCode and c.ChannelsType = @ChannelsType where i.InformationCode = @line_id and i.State = 5",
                    new { model.line_id, model.ChannelsType });
        }

        public HotInformationModel GetHotInformationModelByCode(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotInformationModel>("select * from HotInformation where InformationCode = @code", new { code });
        }

        /// <summary>
        /// 会员的订单，新的在前
        /// </summary>
        public List<VtOrdersModel> GetMemberOrderByMemberId(VtOrdersModel model)
        {
            using (var db = DBTools.Open())
                return db.Query<VtOrdersModel>("select * from VtOrders where MemberId = @MemberId order by OrdersId desc", new { model.MemberId }).ToList();
        }

        /// <summary>
        /// 推荐产品：该渠道类型下同一线路类型的在线产品，行程天数相近的在前
        /// </summary>
        public List<HotInformationModel> GetHotSubjoinProductList(int count, int channelsType, int productType, int travelDays)
        {
            // Closest trip length comes first, then most viewed. With travelDays 5, five-day
            // products come before four- and six-day ones, which tie and are then ordered by
            // Attention. limit @count caps the list, and a product sold on several channels of the
            // type can appear more than once.
            using (var db = DBTools.Open())
                return db.Query<HotInformationModel>("select i.*, " + MinPriceSql + " MinPrice from HotInformation i join HotChannels c on c.InformationNum = i.InformationCode and c.ChannelsType = @channelsType where i.State = 5 and i.ProductType = @productType order by abs(i.TravelDays - @travelDays), i.Attention desc limit @count",
                    new { count, channelsType, productType, travelDays }).ToList();
        }

        /// <summary>
        /// 在日历格中填入产品该渠道未锁定库存的价格与余位
        /// </summary>
        public List<NewDateCollection> GetPriceByDate(List<NewDateCollection> list, int channelsType, string productCode)
        {
            using (var db = DBTools.Open())
            {
                foreach (var month in list)
                {
                    // Months with no days are skipped, since First and Last would throw on an
                    // empty list.
                    if (month.list == null || month.list.Count == 0) continue;
                    // One query per month covers the span from the first to the last entry, so the
                    // days must be in date order. Keying by date needs at most one unlocked quota
                    // per date for this product and channel type; a second one makes ToDictionary
                    // throw.
                    var quotas = db.Query<HotQuotaModel>("select q.* from HotQuota q join HotChannels c on c.ChannelsCode = q.ChannelsCode where q.InformationNum = @productCode and c.ChannelsType = @channelsType and q.IsLock = 0 and q.Dates between @start and @end",
                        new { productCode, channelsType, start = month.list.First().Date, end = month.list.Last().Date }).ToDictionary(q => q.Dates.Date);
                    foreach (var day in month.list)
                    {
                        HotQuotaModel quota;
                        // Days without a quota keep their existing values. Comparing Date parts
                        // ignores any time of day on either side.
                        if (!quotas.TryGetValue(day.Date.Date, out quota)) continue;
                        day.AdultSellPrice = quota.AdultSellPrice;
                        day.ChildSellPrice = quota.ChildSellPrice;
                        // Remaining places are basic minus used quota; for example, 20 basic and
                        // 17 used gives 3.
                        day.Remain = quota.BasicQuota - quota.UsedQuota;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 产品该渠道某一天的库存，没有时为空
        /// </summary>
        public HotQuotaModel GetOneTour(string date, string productCode, int channelsType)
        {
            DateTime day;
            // An unparseable date returns null without querying the database, and any parsed time
            // of day is dropped before the comparison.
            if (!DateTime.TryParse(date, out day)) return null;
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotQuotaModel>("select q.* from HotQuota q join HotChannels c on c.ChannelsCode = q.ChannelsCode where q.InformationNum = @productCode and c.ChannelsType = @channelsType and q.Dates = @day",
                    new { productCode, channelsType, day = day.Date });
        }

        /// <summary>
        /// 搜索该渠道类型下的在线产品
        /// </summary>
        /// <param name="sort">0 最新 1 价格从低到高 2 价格从高到低 3 人气</param>
        /// <param name="what">0 全部 1 热门 2 特价</param>
        public PagedList<HotInformationModel> GetInfoByCondition(HotInformationModel search, int pagedIndex, int pagedSize, string sort, string what, int channelsType, string dictPath)
        {
            // Empty strings and zeros switch off their filters. find_in_set matches only a whole
            // item of the comma-separated TopicsTags, so tag "b" matches "a,b,c" but not "ab,c". A
            // what of "1" or "2" appends the hot or special flag; any other value adds nothing.
            var sql = "select i.*, " + MinPriceSql + " MinPrice from HotInformation i join HotChannels c on c.InformationNum = i.InformationCode and c.ChannelsType = @channelsType where i.State = 5"
                + " and (@Departcity = '' or i.Departcity = @Departcity) and (@Type = 0 or i.Type = @Type) and (@ProductType = 0 or i.ProductType = @ProductType)"
                + " and (@TopicsTags = '' or find_in_set(@TopicsTags, i.TopicsTags)) and (@Name = '' or i.InformationName like @Name)"
                + (what == "1" ? " and i.IsHot = 1" : what == "2" ? " and i.IsSpecials = 1" : "");
            // Sort "1" puts products without a bookable price last, because the is-null test sorts
            // false before true, and lists the cheapest first. Sort "2" lists the most expensive
            // first; MySQL already puts nulls last in descending order. Sort "3" is most viewed,
            // and anything else is newest by id. Ties fall back to InformationId desc.
            var orderBy = sort == "1" ? "MinPrice is null, MinPrice, InformationId desc" : sort == "2" ? "MinPrice desc, InformationId desc" : sort == "3" ? "Attention desc, InformationId desc" : "InformationId desc";
            // The name is wrapped in % for a contains match, and a blank name becomes an empty
            // string so that its clause is skipped.
            var list = DBTools.QueryPaged<HotInformationModel>(sql, new
            {
                channelsType,
                Departcity = search.Departcity.ToTrim(),
                search.Type,
                search.ProductType,
                TopicsTags = search.TopicsTags.ToTrim(),
                Name = search.InformationName.IsNullOrEmpty() ? "" : "%" + search.InformationName.Trim() + "%"
            }, orderBy, pagedIndex, pagedSize);
            var dictionary = new XMLTools(dictPath);
            foreach (var item in list)
            {
                item.DepartcityValue = dictionary.GetDictionary("Departcity", item.Departcity);
                item.TypeValue = dictionary.GetDictionary("ProductType", item.Type.ToString());
                // The line class name is looked up from ProductType, while the "ProductType"
                // dictionary is keyed by Type.
                item.LineClassValue = dictionary.GetDictionary("LineClass", item.ProductType.ToString());
            }
            return list;
        }

        /// <summary>
        /// 会员的常用出行人
        /// </summary>
        public List<PassengerModel> GetMemberPassengers(PassengerModel model)
        {
            // Column aliases map table columns onto the model's property names (PassengerId to Id,
            // PinYin to PinYinName, CardNum to IDCard), because Dapper matches by name.
            using (var db = DBTools.Open())
                return db.Query<PassengerModel>("select PassengerId Id, AccountId, Name, PinYin PinYinName, Sex, Birthday, CardNum IDCard, HuZhaoCard, CertifyType, CertifyNo, Mobile, Tel, Email, Address from Mem_Passenger where AccountId = @AccountId order by PassengerId", new { model.AccountId }).ToList();
        }

        /// <summary>
        /// 按编号或名称查找大客户
        /// </summary>
        public List<CrmDistributorsModel> GetParentDistributorByInfo(string info)
        {
            // Matches the text anywhere in the code or the name. Blank input gives the pattern %%,
            // which returns every distributor with Channel 2 and a non-null code or name. The left
            // join keeps distributors without an organ, with OrganName null.
            using (var db = DBTools.Open())
                return db.Query<CrmDistributorsModel>("select d.*, o.OrganName from CrmDistributors d left join Organ o on o.OrganId = d.OrganId where d.Channel = 2 and (d.DistributorsCode like @info or d.Name like @info) order by d.DistributorsCode",
                    new { info = "%" + info.ToTrim() + "%" }).ToList();
        }

        /// <summary>
        /// 大客户机构（guid）下按姓名或工号查找下单人
        /// </summary>
        public List<EmployeeModel> GetEmployees(string info, string guid)
        {
            // Employees are limited to the organ given by guid. Blank info matches every employee
            // there with a non-null name or code.
            using (var db = DBTools.Open())
                return db.Query<EmployeeModel>("select EmployeeId, Code, Name from Employee where OrganId = @guid and (Name like @info or Code like @info) order by Code",
                    new { guid = guid.ToTrim(), info = "%" + info.ToTrim() + "%" }).ToList();
        }
    }
}
