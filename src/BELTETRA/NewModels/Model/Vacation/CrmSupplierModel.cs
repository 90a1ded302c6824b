/*
 * Holds one supplier's Chinese and English names, type, phones, fax, address, responsible person,
 * validity and creator. IsAvlid has four stored values, and 4 is used only as the "all" query
 * filter. SelIsAvlid keeps the chosen filter apart from the record's own value, and
 * SupplierTypeValue carries the dictionary entry for SupplierType.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 供应商
    /// </summary>
    public class CrmSupplierModel
    {
        public string SupplierCode { get; set; }
        public string SupplierName { get; set; }
        /// <summary>供应商类型（字典 SupplierType）</summary>
        public int SupplierType { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Address { get; set; }
        /// <summary>0 有效，1 无效，2 新增未签合同，3 无有效合同；查询时 4 表示全部</summary>
        public int IsAvlid { get; set; }
        /// <summary>列表查询时选中的有效性条件（不存储）</summary>
        public int SelIsAvlid { get; set; }
        public Guid CreateBy { get; set; }
        public DateTime CreateDate { get; set; }

        public string SupplierEName { get; set; }
        /// <summary>负责人</summary>
        public string ChargerName { get; set; }
        public string MobilePhone { get; set; }
        public BELTETRA.Core.Tools.SysDictionary SupplierTypeValue { get; set; }
    }
}
