/*
 * Lists, reads and answers member consultations stored in CrmMemberConsult. In the list query, a
 * null field turns its condition off.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.CrmMember;
using Dapper;

namespace BELTETRA.Biz.CrmMember
{
    /// <summary>
    /// 会员咨询
    /// </summary>
    public class CrmMemberConsultService
    {
        /// <summary>
        /// 按回复状态、线路类型及会员姓名、标题（包含）分页查询，新的在前
        /// </summary>
        public PagedList<CrmMemberConsultModel> GetByCondition(CrmMemberConsultModel model, int pagedIndex, int pagedSize)
        {
            // A null model becomes an empty one, so every filter is null and all consultations are
            // listed.
            model = model ?? new CrmMemberConsultModel();
            // An empty string is not null, so like '%%' still applies and keeps only rows where
            // that column is non-null. Id desc gives a fixed order between rows with the same
            // ConsultDate.
            return DBTools.QueryPaged<CrmMemberConsultModel>(
                "select * from CrmMemberConsult where (@State is null or State = @State) and (@LineType is null or LineType = @LineType)" +
                " and (@MemName is null or MemName like concat('%', @MemName, '%')) and (@Title is null or Title like concat('%', @Title, '%'))",
                new { model.State, model.LineType, model.MemName, model.Title }, "ConsultDate desc, Id desc", pagedIndex, pagedSize);
        }

        public CrmMemberConsultModel GetCrmMemberConsultById(int id)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CrmMemberConsultModel>("select * from CrmMemberConsult where Id = @id", new { id });
        }

        /// <summary>
        /// 保存回复（内容、附件、回复人、时间），咨询记为已回复；未上传附件时保留原附件
        /// </summary>
        public int UpdateCrmMemberReplayConsult(CrmMemberConsultModel model)
        {
            // coalesce keeps the stored attachment only when RepposterFilePath is null; an empty
            // string overwrites it. State is set to 1 on every reply, and the row is matched by
            // model.Id.
            using (var db = DBTools.Open())
                return db.Execute(
                    "update CrmMemberConsult set RepposterContent = @RepposterContent, RepposterFilePath = coalesce(@RepposterFilePath, RepposterFilePath)," +
                    " RepposterDate = @RepposterDate, RepposterId = @RepposterId, RepposterName = @RepposterName, State = 1 where Id = @Id",
                    model);
        }
    }
}
