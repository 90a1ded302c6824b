/*
 * Holds a word library search: a word filter, a word category, one page of word entries, a total
 * count and the paging settings.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 词库查询
    /// </summary>
    public class CommTermWordQModel
    {
        public CommTermWordQModel()
        {
            PagedSetting = new PagedSetting();
            List = new PagedList<CommTermWordModel>();
        }

        /// <summary>词（包含）</summary>
        public string Word { get; set; }
        /// <summary>
        /// This has no default, so it is null until a caller sets it.
        /// </summary>
        public string WordCategory { get; set; }
        public PagedList<CommTermWordModel> List { get; set; }
        public int Total { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
