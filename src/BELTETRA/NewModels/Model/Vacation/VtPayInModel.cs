/*
 * Represents one pay-in slip that groups payments, with its type, state, total and creation
 * details. PayDate is nullable, so a slip can exist before a payment date is set.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 收款单（缴款单）：PayInType 1 同业收款单 2 直客款 3 直客单 4 同业款；
    /// PayInState（ContributionsStatus）3 未提交 0 待确认单据 2 待确认收款 1 已确认收款
    /// </summary>
    public class VtPayInModel
    {
        public int Id { get; set; }
        public string PayInCode { get; set; }
        public int PayInType { get; set; }
        public int PayInState { get; set; }
        /// <summary>
        /// Total is non-nullable. Per-item amounts sit in VtOrdersPayInModel rows that share the
        /// same PayInCode.
        /// </summary>
        public decimal Total { get; set; }
        public string CreateName { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime? PayDate { get; set; }
        /// <summary>状态名称（不存储）</summary>
        public string PayInStateName { get; set; }
        /// <summary>渠道（SingleChannel，由收款单种类而来，不存储）</summary>
        public int ChannelType { get; set; }
        /// <summary>渠道文字（不存储）</summary>
        public string ChannelTypeName { get; set; }
    }
}
