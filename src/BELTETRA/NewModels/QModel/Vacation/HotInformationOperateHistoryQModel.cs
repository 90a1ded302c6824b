/*
 * Holds a product code, an int type and that product's operation history list, which the
 * constructor creates empty.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotInformationOperateHistoryQModel
    {
        public HotInformationOperateHistoryQModel()
        {
            OperateHistoryModels = new List<HotInformationOperateHistoryModel>();
        }

        public string InformationCode { get; set; }
        /// <summary>
        /// This defaults to 0 when not set.
        /// </summary>
        public int Type { get; set; }
        public List<HotInformationOperateHistoryModel> OperateHistoryModels { get; set; }
    }
}
