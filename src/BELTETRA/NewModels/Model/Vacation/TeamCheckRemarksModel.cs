using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 单团核算的备注
    /// </summary>
    public class TeamCheckRemarksModel
    {
        public string CheckCode { get; set; }
        public string Remarks { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
