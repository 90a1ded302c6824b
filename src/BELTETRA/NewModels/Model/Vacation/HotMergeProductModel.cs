/*
 * A bundle that groups several products under MergeProCode for one departure city. The members are
 * held only as comma-separated product codes, so splitting on commas yields one code per product.
 * An unset IsValid is 0 and reads as invalid.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 打包产品
    /// </summary>
    public class HotMergeProductModel
    {
        public long Id { get; set; }
        public string MergeProCode { get; set; }
        public string MergeProName { get; set; }
        /// <summary>出发城市（字典 Departcity）</summary>
        public string Departcity { get; set; }
        /// <summary>出发城市名称（不存储）</summary>
        public string DepartcityValue { get; set; }
        /// <summary>打包的产品编号，逗号分隔</summary>
        public string InformationCodes { get; set; }
        public string Description { get; set; }
        /// <summary>1 有效，0 无效；查询时 3 表示全部</summary>
        public int IsValid { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
