/*
 * Maintains tour leaders in HotLeader: paged search, lookup by code, add, update, delete, validity
 * change and a uniqueness check on job number or ID card. Lookup and update find a leader by
 * LeaderCode, while delete and the validity change address rows by their numeric Id.
 */
using System;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 领队
    /// </summary>
    public class LeaderService
    {
        /// <summary>
        /// 按姓名、工号（包含）、有效性（空为全部）分页查询
        /// </summary>
        public PagedList<HotLeaderModel> QueryLeaders(LeaderQModel qModel, string dictPath)
        {
            // A missing HotLeader condition searches all leaders.
            var model = qModel.HotLeader ?? new HotLeaderModel();
            return DBTools.QueryPaged<HotLeaderModel>(
                "select * from HotLeader where (@Name is null or Name like concat('%', @Name, '%')) and (@JobNumber is null or JobNumber like concat('%', @JobNumber, '%')) and (@IsValid is null or IsValid = @IsValid)",
                new { Name = Blank(model.Name), JobNumber = Blank(model.JobNumber), model.IsValid },
                "CreateDate desc, Id desc", qModel.PagedSetting.PagedIndex, qModel.PagedSetting.PagedSize);
        }

        public HotLeaderModel GetHotLeaderByCode(HotLeaderModel model)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotLeaderModel>("select * from HotLeader where LeaderCode = @LeaderCode", new { model.LeaderCode });
        }

        /// <summary>
        /// 添加领队（未选有效性时为有效），返回新的领队编号
        /// </summary>
        public string AddLeader(HotLeaderModel model)
        {
            model.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
            {
                // Sequence value 8 gives LD000008.
                model.LeaderCode = "LD" + db.ExecuteScalar<long>("select nextval(HotLeaderSeq)").ToString("000000");
                // coalesce stores 1 when IsValid is null.
                db.Execute("insert into HotLeader (LeaderCode, Name, Sex, JobNumber, IdCard, Phone, IsValid, CreateDate) values (@LeaderCode, @Name, @Sex, @JobNumber, @IdCard, @Phone, coalesce(@IsValid, 1), @CreateDate)", model);
            }
            return model.LeaderCode;
        }

        public int UpdateLeader(HotLeaderModel model)
        {
            // A null IsValid keeps the stored value, so callers can leave validity unchanged.
            using (var db = DBTools.Open())
                return db.Execute("update HotLeader set Name = @Name, Sex = @Sex, JobNumber = @JobNumber, IdCard = @IdCard, Phone = @Phone, IsValid = coalesce(@IsValid, IsValid) where LeaderCode = @LeaderCode", model);
        }

        public int DeleteLeader(int id)
        {
            // Matches by numeric Id, not LeaderCode, and returns the number of rows deleted.
            using (var db = DBTools.Open())
                return db.Execute("delete from HotLeader where Id = @id", new { id });
        }

        public int ModifyLeaderValid(int id, int isValid)
        {
            using (var db = DBTools.Open())
                return db.Execute("update HotLeader set IsValid = @isValid where Id = @id", new { id, isValid });
        }

        /// <summary>
        /// 工号或身份证号是否已被某领队使用
        /// </summary>
        public bool CheckDataIsExists(string jobNumber, string idCard)
        {
            // A match on either value counts. In SQL a null argument equals nothing, so passing
            // only an ID card checks only ID cards.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from HotLeader where JobNumber = @jobNumber or IdCard = @idCard", new { jobNumber, idCard }) > 0;
        }

        private static string Blank(string value)
        {
            // Kept text is trimmed, so " 001 " becomes "001".
            return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }
    }
}
