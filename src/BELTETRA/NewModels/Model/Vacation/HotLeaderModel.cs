/*
 * A tour leader record keyed by LeaderCode, which TeamLeaderModel.LeaderNum points at when this
 * leader is assigned to a team. Sex is a plain int, so nothing here rejects values other than 0
 * and 1.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 领队
    /// </summary>
    public class HotLeaderModel
    {
        public int Id { get; set; }
        public string LeaderCode { get; set; }
        public string Name { get; set; }
        /// <summary>0 男，1 女</summary>
        public int Sex { get; set; }
        /// <summary>工号</summary>
        public string JobNumber { get; set; }
        /// <summary>身份证号</summary>
        public string IdCard { get; set; }
        public string Phone { get; set; }
        /// <summary>字典 IsValid；查询时空为全部</summary>
        public int? IsValid { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
