/*
 * Returns a member's points history by member code, newest first.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.CrmMember;
using Dapper;

namespace BELTETRA.Biz.CrmMember
{
    /// <summary>
    /// 会员积分
    /// </summary>
    public class CrmMemberIntegralService
    {
        /// <summary>
        /// 会员的积分记录，新的在前
        /// </summary>
        public List<CrmMemberIntegralModel> GetMemberIntegralByMemCode(string memCode)
        {
            // A null memCode compares as MemCode = null, which matches no row, so the list is
            // empty. Id desc orders records that share a CreateDate.
            using (var db = DBTools.Open())
                return db.Query<CrmMemberIntegralModel>("select * from CrmMemberIntegral where MemCode = @memCode order by CreateDate desc, Id desc", new { memCode }).ToList();
        }
    }
}
