/*
 * Reads and adjusts a member's account by joining CrmMember to MemAccount through AccountId. Both
 * methods find the account by member id.
 */
using BELTETRA.Core;
using BELTETRA.Model.Member;
using Dapper;

namespace BELTETRA.Biz.Common
{
    /// <summary>
    /// 会员账户
    /// </summary>
    public class VacationMemberService
    {
        /// <summary>
        /// 会员的积分、等级与旅游卡余额；没有账户时均为 0
        /// </summary>
        public AccountModel GetMemberAccount(int memberId)
        {
            // The inner join returns nothing when the member or its account is missing. The ??
            // then gives a model with only MemberId set.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<AccountModel>("select m.MemberId, a.*, m.LevelId from CrmMember m join MemAccount a on a.AccountId = m.AccountId where m.MemberId = @memberId", new { memberId })
                    ?? new AccountModel { MemberId = memberId };
        }

        /// <summary>
        /// 会员旅游卡余额加上 money（负数为扣减）
        /// </summary>
        public int UpdateAccountTravelCard(int memberId, decimal money)
        {
            // The addition happens inside the update, so a balance of 100 with money -30 becomes
            // 70. The result is the affected row count, which is 0 when no account matches.
            using (var db = DBTools.Open())
                return db.Execute("update MemAccount a join CrmMember m on m.AccountId = a.AccountId set a.TravelCardBalance = a.TravelCardBalance + @money where m.MemberId = @memberId", new { memberId, money });
        }
    }
}
