/*
 * Holds one area node in either the foreign or the domestic tree, linked upward by ParentCode. For
 * a type 14 destination, ParentName is its province and RegionName is that province's region.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 地区：国外区域、国家、目的地，国内区域、省份、目的地
    /// </summary>
    public class CommAreaModel
    {
        public string Code { get; set; }
        public string AreaName { get; set; }
        /// <summary>0 国外区域，10 国家，13 国外目的地，11 国内区域，12 省份，14 国内目的地</summary>
        public int Type { get; set; }
        public string ParentCode { get; set; }
        public string DistrictCode { get; set; }
        public string PinYin { get; set; }
        /// <summary>上级（国家或省份）名称（不存储）</summary>
        public string ParentName { get; set; }
        /// <summary>上级的上级（区域）名称（不存储）</summary>
        public string RegionName { get; set; }
    }
}
