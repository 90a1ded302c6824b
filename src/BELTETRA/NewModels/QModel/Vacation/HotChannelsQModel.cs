/*
 * Pairs a product number with its channel list, which starts as an empty List behind an IList
 * property.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotChannelsQModel
    {
        public HotChannelsQModel()
        {
            ChannelsModels = new List<HotChannelsModel>();
        }

        public string InformationNum { get; set; }
        public IList<HotChannelsModel> ChannelsModels { get; set; }
    }
}
