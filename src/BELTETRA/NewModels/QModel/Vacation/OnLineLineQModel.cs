/*
 * Holds one line product's single-page data: its code, its HotInformationModel and its travel
 * days; only the travel list is created by the constructor, and it starts empty.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 线路单页：产品与逐日行程
    /// </summary>
    public class OnLineLineQModel
    {
        public OnLineLineQModel()
        {
            TravelModels = new List<HotTravelModel>();
        }

        public string HotInformationCode { get; set; }
        public HotInformationModel HotInformationModel { get; set; }
        public List<HotTravelModel> TravelModels { get; set; }
    }
}
