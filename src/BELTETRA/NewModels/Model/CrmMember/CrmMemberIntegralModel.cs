/*
 * One points change for the member given by MemCode, with a remark and creation time. Integral
 * carries the sign.
 */
using System;

namespace BELTETRA.NewModels.Model.CrmMember
{
    /// <summary>
    /// 会员积分记录
    /// </summary>
    public class CrmMemberIntegralModel
    {
        public int Id { get; set; }
        public string MemCode { get; set; }
        /// <summary>积分（增为正，减为负）</summary>
        public int Integral { get; set; }
        public string Remark { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
