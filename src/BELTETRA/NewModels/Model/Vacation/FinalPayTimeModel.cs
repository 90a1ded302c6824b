/*
 * Keyed by product InformationCode and ChannelsType. PayTimeLimit is nullable, so a channel may
 * have none.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品某渠道的最晚付款期限（确认资源后若干工作日）
    /// </summary>
    public class FinalPayTimeModel
    {
        public string InformationCode { get; set; }
        public int ChannelsType { get; set; }
        public int? PayTimeLimit { get; set; }
    }
}
