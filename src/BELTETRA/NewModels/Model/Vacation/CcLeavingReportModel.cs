/*
 * Records one agent's leaving report, keyed by LeavingCode, with the staff number and name.
 */
using System;
using BELTETRA.Core.Tools;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 坐席离席报备：LeavingSubject 为字典 LeavingReport 的键
    /// </summary>
    public class CcLeavingReportModel
    {
        public string LeavingCode { get; set; }
        public string StaffNo { get; set; }
        public string StaffName { get; set; }
        public string LeavingSubject { get; set; }
        /// <summary>
        /// The dictionary entry for LeavingSubject, for display. It is a separate property and is
        /// not set from the key here.
        /// </summary>
        public SysDictionary LeavingsubjectName { get; set; }
        public DateTime LeavingDate { get; set; }
        public DateTime? LeavingDateBeginTime { get; set; }
        public DateTime? LeavingDateEndTime { get; set; }
    }
}
