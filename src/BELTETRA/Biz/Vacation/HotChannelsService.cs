/*
 * Maintains a product's sale channels in HotChannels: listing, adding, updating and deleting them,
 * checking for a duplicate channel type, and listing a channel's daily HotQuota rows. Before each
 * add or update, the display name is looked up by channel type in the ChannelsType section of
 * Dictionary.xml. The stored name therefore always follows the type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Hosting;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 产品渠道
    /// </summary>
    public class HotChannelsService
    {
        public IList<HotChannelsModel> SearchProductChannels(HotChannelsModel model)
        {
            using (var db = DBTools.Open())
                return db.Query<HotChannelsModel>("select * from HotChannels where InformationNum = @InformationNum order by ChannelsType", model).ToList();
        }

        /// <summary>
        /// 产品是否已有该类型的渠道（不算 ChannelsCode 本身）
        /// </summary>
        public bool CheckChannelsTypeIsExists(HotChannelsModel model)
        {
            // A null ChannelsCode checks every channel of the product, as when adding one. A given
            // code leaves that channel out, so an edit that keeps its own type is not reported as
            // a clash.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from HotChannels where InformationNum = @InformationNum and ChannelsType = @ChannelsType and (@ChannelsCode is null or ChannelsCode <> @ChannelsCode)", model) > 0;
        }

        public void AddChannels(HotChannelsModel model)
        {
            model.ChannelsName = ChannelsName(model.ChannelsType);
            using (var db = DBTools.Open())
            {
                // The format pads to at least six digits, so sequence value 42 gives QD000042.
                model.ChannelsCode = "QD" + db.ExecuteScalar<long>("select nextval(HotChannelsSeq)").ToString("000000");
                db.Execute("insert into HotChannels (ChannelsCode, InformationNum, ChannelsType, ChannelsName, RewardMoney) values (@ChannelsCode, @InformationNum, @ChannelsType, @ChannelsName, @RewardMoney)", model);
            }
        }

        public int UpdateChannels(HotChannelsModel model)
        {
            model.ChannelsName = ChannelsName(model.ChannelsType);
            using (var db = DBTools.Open())
                return db.Execute("update HotChannels set ChannelsType = @ChannelsType, ChannelsName = @ChannelsName, RewardMoney = @RewardMoney where ChannelsCode = @ChannelsCode", model);
        }

        public IList<HotQuotaModel> SearchQuotaByChannel(HotChannelsModel model)
        {
            using (var db = DBTools.Open())
                return db.Query<HotQuotaModel>("select * from HotQuota where ChannelsCode = @ChannelsCode order by Dates", model).ToList();
        }

        public int DeleteChannel(HotChannelsModel model)
        {
            // Only the HotChannels row is removed here; this method does not touch HotQuota rows.
            using (var db = DBTools.Open())
                return db.Execute("delete from HotChannels where ChannelsCode = @ChannelsCode", model);
        }

        private static string ChannelsName(int channelsType)
        {
            // The XML file is read on every call. A type that is missing from the dictionary gives
            // a null name.
            var item = new XMLTools(HostingEnvironment.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionary("ChannelsType", channelsType.ToString());
            return item == null ? null : item.Value;
        }
    }
}
