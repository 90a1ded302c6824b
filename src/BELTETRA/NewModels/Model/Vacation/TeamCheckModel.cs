/*
 * One accounting record per team, keyed by CheckCode. TeamCheckRemarksModel rows share that code
 * to log its reviews.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 单团核算：每团一份
    /// </summary>
    public class TeamCheckModel
    {
        public string CheckCode { get; set; }
        public string TeamNum { get; set; }
        public Guid CreatedBy { get; set; }
        public string CreatedByName { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
