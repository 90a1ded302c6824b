/*
 * A join row linking one product (InformationCode) to one topic (TopicsCode, matching
 * HotTopicsModel.TopicCode), with who created it.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品与主题的关联
    /// </summary>
    public class HotInformationTopicsModel
    {
        public int Id { get; set; }
        public string TopicsCode { get; set; }
        public string InformationCode { get; set; }
        public Guid Creadeby { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
