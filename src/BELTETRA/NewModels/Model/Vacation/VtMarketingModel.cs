/*
 * Describes one marketing campaign, identified by MarketCode, with its type, departure city, open
 * flag and date window. The coded fields MarketType, OutCity and IsOpen each pair with a ...Value
 * string that holds the display text.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 营销活动
    /// </summary>
    public class VtMarketingModel
    {
        /// <summary>
        /// Id is a long here, unlike the int keys used by most order models in this namespace.
        /// </summary>
        public long Id { get; set; }
        public string MarketCode { get; set; }
        public string MarketName { get; set; }
        /// <summary>活动类型（字典 MarketType）</summary>
        public int MarketType { get; set; }
        /// <summary>出港城市（字典 Departcity）</summary>
        public string OutCity { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>是否开启（字典 IsOpen）</summary>
        public int IsOpen { get; set; }
        /// <summary>订单类型：附加产品的 XmlKey</summary>
        public string OrderDetailType { get; set; }
        /// <summary>活动说明（可含标记）</summary>
        public string Content { get; set; }
        public DateTime CreateDate { get; set; }
        public string MarketTypeValue { get; set; }
        public string OutCityValue { get; set; }
        public string IsOpenValue { get; set; }
    }
}
