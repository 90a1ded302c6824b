/*
 * Places one product in a recommend module for one departure city at a given position. Positions
 * sort descending, so items at 1, 2 and 3 show as 3, 2, 1. LocationIndexhelp keeps the old
 * position during a move, so both the old and the new position are known.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 推荐板块中的产品（按出发城市排序）
    /// </summary>
    public class HotProductRecommendModuleModel
    {
        public int Id { get; set; }
        public string RecommendModuleCode { get; set; }
        /// <summary>出发城市（字典 Departcity）</summary>
        public string Departcity { get; set; }
        public string ProductCode { get; set; }
        /// <summary>位置，从 1 起，大者在前</summary>
        public int LocationIndex { get; set; }
        /// <summary>移动前的位置（不存储）</summary>
        public int LocationIndexhelp { get; set; }
        /// <summary>产品名称（不存储）</summary>
        public string InformationName { get; set; }
        /// <summary>出发城市名称（不存储）</summary>
        public string DepartcityValue { get; set; }
    }
}
