/*
 * Lists the tags that appear, each only once, in the comma-separated TopicsTags of at least one
 * product with State 5, ordered by MotifId.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 个性化标签
    /// </summary>
    public class HotInformationMotifService
    {
        /// <summary>
        /// 在线产品带有的标签
        /// </summary>
        public List<HotInformationMotifModel> GetMotifModelsIsProducts()
        {
            // find_in_set matches whole list items, so a tag is not found inside a longer tag.
            using (var db = DBTools.Open())
                return db.Query<HotInformationMotifModel>("select m.* from HotInformationMotif m where exists (select 1 from HotInformation i where i.State = 5 and find_in_set(m.TagName, i.TopicsTags)) order by m.MotifId").ToList();
        }
    }
}
