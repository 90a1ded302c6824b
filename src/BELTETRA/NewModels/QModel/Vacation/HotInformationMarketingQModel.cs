using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotInformationMarketingQModel
    {
        public HotInformationMarketingQModel()
        {
            QuotaMarketingList = new List<HotInformationMarketingModel>();
        }

        public string QuotaCode { get; set; }
        public IList<HotInformationMarketingModel> QuotaMarketingList { get; set; }
    }
}
