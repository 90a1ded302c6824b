/*
 * Ground-service notes for one team, joined by TeamNum, with the creator's id and the time of
 * creation.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团的地接信息：每团一条，备注与航班号
    /// </summary>
    public class TourServiceModel
    {
        public int Id { get; set; }
        public string TeamNum { get; set; }
        public string Remark { get; set; }
        /// <summary>航班号</summary>
        public string FilgthNumber { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
