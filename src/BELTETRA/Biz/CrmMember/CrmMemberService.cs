/*
 * Queries and updates CrmMember rows. Every write is keyed by MemCode and returns the affected row
 * count, which is 0 when the code is unknown.
 */
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.CrmMember;
using Dapper;

namespace BELTETRA.Biz.CrmMember
{
    /// <summary>
    /// 会员
    /// </summary>
    public class CrmMemberService
    {
        /// <summary>
        /// 按会员编号、姓名、手机（包含）及状态、来源、审核状态分页查询
        /// </summary>
        public PagedList<CrmMemberModel> GetByCondition(CrmMemberModel model, int pagedIndex, int pagedSize)
        {
            // A null model lists all members. Filled fields narrow the list: text fields match by
            // substring, the rest by equality.
            model = model ?? new CrmMemberModel();
            // The newest registrations come first, and MemCode orders members registered at the
            // same time.
            return DBTools.QueryPaged<CrmMemberModel>(
                "select * from CrmMember where (@MemCode is null or MemCode like concat('%', @MemCode, '%'))" +
                " and (@Name is null or Name like concat('%', @Name, '%')) and (@Mobile is null or Mobile like concat('%', @Mobile, '%'))" +
                " and (@State is null or State = @State) and (@MemSource is null or MemSource = @MemSource) and (@CheckState is null or CheckState = @CheckState)",
                new { model.MemCode, model.Name, model.Mobile, model.State, model.MemSource, model.CheckState }, "RegisterDate desc, MemCode", pagedIndex, pagedSize);
        }

        public CrmMemberModel GetCrmMemberByMemberCode(string memCode)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CrmMemberModel>("select * from CrmMember where MemCode = @memCode", new { memCode });
        }

        /// <summary>
        /// 审核：写入审核状态（字典 AuditState）
        /// </summary>
        public int AuditCrmMemberById(string memCode, int checkState)
        {
            // The value is written as given; nothing here checks it against the AuditState
            // dictionary.
            using (var db = DBTools.Open())
                return db.Execute("update CrmMember set CheckState = @checkState where MemCode = @memCode", new { memCode, checkState });
        }

        /// <summary>
        /// 停用或启用：写入是否有效（字典 IsValid）
        /// </summary>
        public int StopCrmMemberById(string memCode, int isValid)
        {
            // Only IsValid changes; State and CheckState are left as they are.
            using (var db = DBTools.Open())
                return db.Execute("update CrmMember set IsValid = @isValid where MemCode = @memCode", new { memCode, isValid });
        }

        /// <summary>
        /// 修改会员个人信息；password 为空时不改密码
        /// </summary>
        public int UpdateCrmMember(CrmMemberModel model, string password)
        {
            // A null or empty password becomes a null parameter, so coalesce keeps the stored
            // value; otherwise the result of Security.ToEncrypt replaces it. Columns not listed
            // here, such as State, CheckState and IsValid, are untouched.
            using (var db = DBTools.Open())
                return db.Execute(
                    "update CrmMember set Name = @Name, Mobile = @Mobile, Email = @Email, Address = @Address, LevelCode = @LevelCode," +
                    " Password = coalesce(@Password, Password) where MemCode = @MemCode",
                    new { model.Name, model.Mobile, model.Email, model.Address, model.LevelCode, model.MemCode, Password = password.IsNullOrEmpty() ? null : Security.ToEncrypt(password) });
        }
    }
}
