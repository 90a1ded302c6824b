/*
 * Holds one member, keyed by MemCode and tied to a customer record through DistributorsCode. Each
 * coded field (LevelCode, CheckState, State, IsValid, MemSource) stores a dictionary key and has a
 * matching Name property for its display text. LevelCode is a string key, while the others are
 * nullable ints, so an unset code is null rather than 0. StateColor travels alongside StateName.
 */
using System;

namespace BELTETRA.NewModels.Model.CrmMember
{
    /// <summary>
    /// 会员
    /// </summary>
    public class CrmMemberModel
    {
        /// <summary>会员编号</summary>
        public string MemCode { get; set; }
        /// <summary>会员的客户档案编号（CrmDistributors.DistributorsCode）</summary>
        public string DistributorsCode { get; set; }
        public string Name { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        /// <summary>会员等级（字典 CrmLevelCode）</summary>
        public string LevelCode { get; set; }
        public string LevelCodeName { get; set; }
        /// <summary>审核状态（字典 AuditState）</summary>
        public int? CheckState { get; set; }
        public string CheckStateName { get; set; }
        /// <summary>会员状态（字典 CrmMemberState）</summary>
        public int? State { get; set; }
        public string StateName { get; set; }
        public string StateColor { get; set; }
        /// <summary>是否有效（字典 IsValid）</summary>
        public int? IsValid { get; set; }
        public string IsValidName { get; set; }
        /// <summary>会员来源（字典 CrmMemSource）</summary>
        public int? MemSource { get; set; }
        public string MemSourceName { get; set; }
        public DateTime? RegisterDate { get; set; }
    }
}
