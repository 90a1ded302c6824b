using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 单团核算
    /// </summary>
    public class TeamCheckModel
    {
        public string CheckCode { get; set; }
        public string TeamNum { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
