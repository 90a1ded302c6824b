using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotInformationQModel
    {
        public HotInformationQModel()
        {
            PagedSetting = new PagedSetting();
            InfoList = new PagedList<HotInformationModel>();
        }

        /// <summary>查询使用此资源的产品</summary>
        public string ResourcesCode { get; set; }
        public PagedList<HotInformationModel> InfoList { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
