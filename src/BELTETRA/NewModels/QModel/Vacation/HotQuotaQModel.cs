using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotQuotaQModel
    {
        public HotQuotaQModel()
        {
            ChannelsModels = new List<HotChannelsModel>();
            QuotaMonths = new List<string>();
            QuotaModels = new List<HotQuotaModel>();
        }

        public string InformationCode { get; set; }
        public string ResourcesCode { get; set; }
        public string ChannelsCode { get; set; }
        /// <summary>月份 yyyy-MM</summary>
        public string Month { get; set; }
        public List<HotChannelsModel> ChannelsModels { get; set; }
        public List<string> QuotaMonths { get; set; }
        public List<HotQuotaModel> QuotaModels { get; set; }
        public HotInformationModel ProductModel { get; set; }
    }
}
