/*
 * A channel through which one product is sold, keyed by ChannelsCode and tied to the product by
 * InformationNum. HotQuotaModel carries this channel's quota for one departure date and is filled
 * only when read.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品渠道
    /// </summary>
    public class HotChannelsModel
    {
        public int ChannelsId { get; set; }
        public string ChannelsCode { get; set; }
        /// <summary>产品编号</summary>
        public string InformationNum { get; set; }
        /// <summary>渠道类型（字典 ChannelsType）</summary>
        public int ChannelsType { get; set; }
        public string ChannelsName { get; set; }
        /// <summary>返佣奖励金额</summary>
        public decimal RewardMoney { get; set; }
        /// <summary>某出发日期的库存（不存储）</summary>
        public HotQuotaModel HotQuotaModel { get; set; }
    }
}
