/*
 * A bookable resource from a supplier, with its currency and base prices. The children, senior and
 * deposit prices are nullable, so null means none is set, while the adult ReservePrice always
 * holds a value. An unset IsValid is 0, which is neither enabled (2) nor disabled (3). For
 * TopTips, 500 in order tips with 200 already costed leaves 300.
 */
using System;
using BELTETRA.Core.Tools;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 资源
    /// </summary>
    public class HotResourcesModel
    {
        public int ResourcesId { get; set; }
        public string ResourcesCode { get; set; }
        public string ResourcesName { get; set; }
        /// <summary>供应商编号</summary>
        public string Supplier { get; set; }
        /// <summary>资源类型（字典 ResourcesType）</summary>
        public int ResourcesType { get; set; }
        /// <summary>资源类型名称（不存储）</summary>
        public string ResourcesTypeValue { get; set; }
        /// <summary>1 固定资源，2 非固定</summary>
        public int IsFixed { get; set; }
        /// <summary>2 启用，3 禁用</summary>
        public int IsValid { get; set; }
        /// <summary>供应商名称（查询时取自供应商）</summary>
        public string SupplierName { get; set; }
        /// <summary>币种：字典 ResourcesCurrencyType</summary>
        public int CurrencyType { get; set; }
        /// <summary>
        /// Exchange_rate goes with CurrencyType. This class does not convert any price itself.
        /// </summary>
        public decimal Exchange_rate { get; set; }
        /// <summary>成人底价</summary>
        public decimal ReservePrice { get; set; }
        public decimal? ChildrenPrice { get; set; }
        public decimal? OldManPrice { get; set; }
        public decimal? Deposit { get; set; }
        public Guid CreateBy { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>币种（不存储，取 CurrencyType）</summary>
        public int Currency { get; set; }
        /// <summary>币种名称（不存储）</summary>
        public SysDictionary CurrencyName { get; set; }
        /// <summary>团尚可支付的小费（订单小费减已记的小费成本，不存储）</summary>
        public decimal? TopTips { get; set; }
    }
}
