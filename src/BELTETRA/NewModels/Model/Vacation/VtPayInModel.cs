using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 收款单：PayInType 1 同业收款单 2 直客款 3 直客单 4 同业款；PayInState（ContributionsStatus）
    /// </summary>
    public class VtPayInModel
    {
        public int Id { get; set; }
        public string PayInCode { get; set; }
        public int PayInType { get; set; }
        public int PayInState { get; set; }
        public decimal Total { get; set; }
        public string CreateName { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime? PayDate { get; set; }
        /// <summary>状态名称（不存储）</summary>
        public string PayInStateName { get; set; }
    }
}
