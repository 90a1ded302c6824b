using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class CallCenterQModel
    {
        public CallCenterQModel()
        {
            AgentLsit = new List<CallCenterModel>();
        }

        public CallCenterModel CallCenterModel { get; set; }
        public List<CallCenterModel> AgentLsit { get; set; }
    }
}
