/*
 * Pairs a product number with that product's picture list; the constructor creates the list empty
 * so it is not null.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotPictureQModel
    {
        public HotPictureQModel()
        {
            Models = new List<HotPictureModel>();
        }

        /// <summary>产品编号</summary>
        public string InofrmationNum { get; set; }
        public List<HotPictureModel> Models { get; set; }
    }
}
