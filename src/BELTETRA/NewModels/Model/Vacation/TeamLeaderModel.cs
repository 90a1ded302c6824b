/*
 * A leader assigned to one team, with the name split into Xing and Ming and with papers details.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团队领队（TeamLeader）：LeaderNum 为领队资源（HotLeader）的编号
    /// </summary>
    public class TeamLeaderModel
    {
        public int Id { get; set; }
        public string TeamLeaderCode { get; set; }
        public string TeamNum { get; set; }
        public string LeaderNum { get; set; }
        public string LeaderName { get; set; }
        public string Xing { get; set; }
        public string Ming { get; set; }
        /// <summary>0 男 1 女</summary>
        public int Sex { get; set; }
        /// <summary>
        /// Birthday, IssueDate and Validity are nullable, so missing dates stay null instead of
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? Birthday { get; set; }
        public string Birthplace { get; set; }
        /// <summary>证件类型（字典 CardType）</summary>
        public int LeaderPapersType { get; set; }
        /// <summary>
        /// PapersNum is read together with LeaderPapersType, whose name LeaderPapersTypeValue
        /// carries.
        /// </summary>
        public string PapersNum { get; set; }
        public string IssueAt { get; set; }
        public DateTime? IssueDate { get; set; }
        public string Phone { get; set; }
        public BELTETRA.Core.Tools.SysDictionary LeaderPapersTypeValue { get; set; }
        /// <summary>证件有效期</summary>
        public DateTime? Validity { get; set; }
        /// <summary>姓名拼音：姓 名（不存储）</summary>
        public string TravellerSpell { get; set; }
    }
}
