/*
 * A hot topic keyed by TopicCode, which HotInformationTopicsModel.TopicsCode uses to link products
 * to it. An unset IsAvlid is 0 and reads as invalid.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 热门主题
    /// </summary>
    public class HotTopicsModel
    {
        public string TopicCode { get; set; }
        public string TopicName { get; set; }
        public string Description { get; set; }
        /// <summary>1 有效，0 无效；查询时 3 表示全部</summary>
        public int IsAvlid { get; set; }
        public Guid CreateBy { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
