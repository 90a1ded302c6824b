using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 缴款单：PayInState 0 待确认单据 2 待确认收款 1 已确认收款（ContributionsStatus）
    /// </summary>
    public class VtPayInModel
    {
        public int Id { get; set; }
        public string PayInCode { get; set; }
        public decimal PayInSum { get; set; }
        public int PayInState { get; set; }
        /// <summary>渠道（SingleChannel）</summary>
        public int ChannelType { get; set; }
        public string CreateByName { get; set; }
        public DateTime CreateDate { get; set; }
        public string Remark { get; set; }
        /// <summary>状态文字（不存储）</summary>
        public string PayInStateName { get; set; }
        /// <summary>渠道文字（不存储）</summary>
        public string ChannelTypeName { get; set; }
    }
}
