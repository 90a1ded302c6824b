/*
 * One action logged against a team. OpState takes numbers such as 17 from OperateTypeEnum or 11 to
 * 13 from TeamState.DocumentStatus.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团队操作记录
    /// </summary>
    public class TeamOperateRecordModel
    {
        public string TeamNum { get; set; }
        public int OpState { get; set; }
        public string OperatorContent { get; set; }
        public Guid OperatorId { get; set; }
        public DateTime OperateDate { get; set; }
        /// <summary>操作人姓名（不存储）</summary>
        public string OperatorName { get; set; }
    }
}
