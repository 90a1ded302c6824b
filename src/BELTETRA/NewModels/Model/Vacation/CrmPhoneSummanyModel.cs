/*
 * Records a summary of one call: the customer number, name and caller type, the two phone numbers,
 * the start time and duration, the agent, and how the enquiry was classified, with the request
 * text. Every coded field is a string key paired with a property holding its display text.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 电话小结：Type 0 会员，1 分销商，2 匿名（字典 PhoneSummanyType）
    /// </summary>
    public class CrmPhoneSummanyModel
    {
        public string SummanyCode { get; set; }
        /// <summary>会员编号或分销商编号</summary>
        public string CustomerNum { get; set; }
        public string CustomerName { get; set; }
        public string Type { get; set; }
        public string TypeName { get; set; }
        /// <summary>客户类型（字典 CustomerType）</summary>
        public string CustomerType { get; set; }
        public string LordsCall { get; set; }
        public string CalledNumber { get; set; }
        /// <summary>0 外地号码，1 本地</summary>
        public string LongDistance { get; set; }
        /// <summary>
        /// StartTime is nullable. TalkTime is in seconds, so a call of 2 minutes 5 seconds stores
        /// 125.
        /// </summary>
        public DateTime? StartTime { get; set; }
        /// <summary>时长（秒）</summary>
        public int TalkTime { get; set; }
        public string StaffCode { get; set; }
        public string StaffName { get; set; }
        /// <summary>业务类型（字典 BusinessTypeCall）</summary>
        public string BusinessType { get; set; }
        /// <summary>
        /// The display text for BusinessType. Only this name has the str prefix.
        /// </summary>
        public string strBusinessTypeName { get; set; }
        /// <summary>产品类型（字典 ProductTypeCall）</summary>
        public string ProductType { get; set; }
        public string ProductTypeName { get; set; }
        /// <summary>
        /// The line and FreeWalker fields follow the same key and Name pattern as the business and
        /// product types.
        /// </summary>
        public string InternationLine { get; set; }
        public string InternationLineName { get; set; }
        public string InlandLine { get; set; }
        public string InlandLineName { get; set; }
        public string FreeWalker { get; set; }
        public string FreeWalkerName { get; set; }
        public string InforSource { get; set; }
        public string InforSourceName { get; set; }
        public string Request { get; set; }
    }
}
