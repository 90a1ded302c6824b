using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation.GroupQModel
{
    /// <summary>
    /// 请款单打印
    /// </summary>
    public class TeamTicketQModel
    {
        public VtResourceBalanceModel ResourceBalance { get; set; }
    }
}
