namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品渠道
    /// </summary>
    public class HotChannelsModel
    {
        public string ChannelsCode { get; set; }
        /// <summary>产品编号</summary>
        public string InformationNum { get; set; }
        public int ChannelsType { get; set; }
    }
}
