/*
 * Describes one traveller on a team roster, keyed by TravellerCode and linked by OrdersCode and
 * TeamNum, with name parts, sex, birth data, document details and mobile number.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团队名单上的旅客：订单出行人（VtOrdersTraveller）按团读出；TravellerSex 0 男 1 女 3 虚拟
    /// </summary>
    public class VtTravellerModel
    {
        public string TravellerCode { get; set; }
        public string OrdersCode { get; set; }
        public string TeamNum { get; set; }
        public string TravellerName { get; set; }
        public string TravellerSpell { get; set; }
        public string Xing { get; set; }
        public string Ming { get; set; }
        /// <summary>
        /// These codes differ from VtOrdersTravellerModel.Sex, which uses 1 and 2, so copying
        /// between the two needs a mapping.
        /// </summary>
        public int TravellerSex { get; set; }
        /// <summary>
        /// Birthday, IssueDate and Validity are nullable, so missing dates stay null instead of
        /// defaulting to DateTime.MinValue.
        /// </summary>
        public DateTime? TravellerBirthday { get; set; }
        public string Birthplace { get; set; }
        public int CardType { get; set; }
        public string CardNum { get; set; }
        public string IssueAt { get; set; }
        public DateTime? IssueDate { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// Display labels for CardType and TravellerSex, kept apart from the int codes.
        /// </summary>
        public BELTETRA.Core.Tools.SysDictionary CardTypeName { get; set; }
        public BELTETRA.Core.Tools.SysDictionary SexName { get; set; }
        /// <summary>证件有效期</summary>
        public DateTime? Validity { get; set; }
        /// <summary>儿童标记：CHD 或空（不存储）</summary>
        public string IsChild { get; set; }
        /// <summary>收客单位：订单的客户（不存储）</summary>
        public string SupplierName { get; set; }
        /// <summary>1 领队 0 旅客（不存储）</summary>
        public int? IsLeader { get; set; }
    }
}
