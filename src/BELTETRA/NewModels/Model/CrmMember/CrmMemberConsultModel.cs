/*
 * Holds one member consultation, linked to the member by MemCode. LineType and State are nullable
 * dictionary keys, and LineTypeName gives the line type's display text.
 */
using System;

namespace BELTETRA.NewModels.Model.CrmMember
{
    /// <summary>
    /// 会员咨询及回复
    /// </summary>
    public class CrmMemberConsultModel
    {
        public int Id { get; set; }
        public string MemCode { get; set; }
        public string MemName { get; set; }
        /// <summary>咨询线路类型（字典 CrmLineType）</summary>
        public int? LineType { get; set; }
        public string LineTypeName { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime? ConsultDate { get; set; }
        /// <summary>回复状态（字典 ConsultState）</summary>
        public int? State { get; set; }
        /// <summary>
        /// The Repposter fields hold the reply: its text, attached file path, date, and the
        /// replier's Guid and name. All are optional.
        /// </summary>
        public string RepposterContent { get; set; }
        public string RepposterFilePath { get; set; }
        public DateTime? RepposterDate { get; set; }
        public Guid? RepposterId { get; set; }
        public string RepposterName { get; set; }
    }
}
