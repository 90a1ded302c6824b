/*
 * Review log rows for a team's accounting, joined to it by CheckCode and TeamNum.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 单团核算的审核记录：改到的状态、退回原因与备注
    /// </summary>
    public class TeamCheckRemarksModel
    {
        public string CheckCode { get; set; }
        public string TeamNum { get; set; }
        public int ApprovalStatus { get; set; }
        /// <summary>
        /// BackReasons is nullable, so a row need not carry a reason. Each Value property carries
        /// the dictionary name for its code.
        /// </summary>
        public int? BackReasons { get; set; }
        public string Remark { get; set; }
        public string CreatedByName { get; set; }
        public DateTime CreatedDate { get; set; }
        public BELTETRA.Core.Tools.SysDictionary ApprovalStatusValue { get; set; }
        public BELTETRA.Core.Tools.SysDictionary BackReasonsValue { get; set; }
    }
}
