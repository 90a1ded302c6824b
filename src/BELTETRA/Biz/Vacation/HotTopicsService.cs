/*
 * Pages, adds, reads and edits hot topics in HotTopics. Each new topic gets a code built from the
 * HotTopicsSeq sequence.
 */
using System;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 热门主题
    /// </summary>
    public class HotTopicsService
    {
        /// <summary>
        /// 按名称（包含）、有效性（3 全部）分页查询
        /// </summary>
        public PagedList<HotTopicsModel> GetHotTopicsList(HotTopicsModel model, int pagedIndex, int pagedSize)
        {
            // A null model lists every topic: IsAvlid 3 turns off the validity filter and a null
            // TopicName turns off the name filter.
            model = model ?? new HotTopicsModel { IsAvlid = 3 };
            // Newest topics come first, and TopicCode breaks ties.
            return DBTools.QueryPaged<HotTopicsModel>(
                "select * from HotTopics where (@TopicName is null or TopicName like concat('%', @TopicName, '%')) and (@IsAvlid = 3 or IsAvlid = @IsAvlid)",
                new { model.TopicName, model.IsAvlid }, "CreateDate desc, TopicCode desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 添加主题，返回新的主题编号
        /// </summary>
        public string AddHotTopics(HotTopicsModel model)
        {
            model.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
            {
                // Sequence value 15 gives ZT000015, and this code is what the method returns.
                model.TopicCode = "ZT" + db.ExecuteScalar<long>("select nextval(HotTopicsSeq)").ToString("000000");
                db.Execute("insert into HotTopics (TopicCode, TopicName, Description, IsAvlid, CreateBy, CreateDate) values (@TopicCode, @TopicName, @Description, @IsAvlid, @CreateBy, @CreateDate)", model);
            }
            return model.TopicCode;
        }

        public int UpdateHotTopics(HotTopicsModel model)
        {
            // CreateBy and CreateDate keep their values from the insert. Returns the number of
            // rows changed.
            using (var db = DBTools.Open())
                return db.Execute("update HotTopics set TopicName = @TopicName, Description = @Description, IsAvlid = @IsAvlid where TopicCode = @TopicCode", model);
        }

        public HotTopicsModel GetModelByCode(HotTopicsModel model)
        {
            // Returns null when the code is unknown.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotTopicsModel>("select * from HotTopics where TopicCode = @TopicCode", model);
        }

        public int UpdateAvlidByCode(HotTopicsModel model)
        {
            // Changes only the validity, leaving the name and description as they are.
            using (var db = DBTools.Open())
                return db.Execute("update HotTopics set IsAvlid = @IsAvlid where TopicCode = @TopicCode", model);
        }
    }
}
