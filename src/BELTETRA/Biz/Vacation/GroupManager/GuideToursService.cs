/*
 * Reads, adds and updates the single guide-tours row kept per team, keyed by TeamCode. A get that
 * returns null is the cue to add instead of update.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.GroupManager
{
    /// <summary>
    /// 导游排团单（GuideTours）：每团一份行程 HTML
    /// </summary>
    public class GuideToursService
    {
        /// <summary>
        /// 团的排团单，没有时为 null
        /// </summary>
        public GuideToursModel GetGuideToursModel(GuideToursModel model)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<GuideToursModel>("select * from GuideTours where TeamCode = @TeamCode", new { model.TeamCode });
        }

        /// <summary>
        /// 新增排团单，返回 Id
        /// </summary>
        public int AddGuideTours(GuideToursModel model)
        {
            // The insert and select last_insert_id() run as one batch on the same connection, so
            // the scalar returned is the new row's Id.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("insert into GuideTours (TeamCode, GuideTours) values (@TeamCode, @GuideTours); select last_insert_id()", model);
        }

        /// <summary>
        /// Matches on TeamCode, not Id, and returns rows affected; a team with no row gets 0 and
        /// nothing is created.
        /// </summary>
        public int UpdateGuideTours(GuideToursModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update GuideTours set GuideTours = @GuideTours where TeamCode = @TeamCode", model);
        }
    }
}
