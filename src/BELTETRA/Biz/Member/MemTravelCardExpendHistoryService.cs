/*
 * Inserts one travel card ledger row with exactly the values the caller set, AccountBalance
 * included. It does not touch MemAccount; VacationMemberService.UpdateAccountTravelCard changes
 * the balance.
 */
using System;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.MemTravelCard;
using Dapper;

namespace BELTETRA.Biz.Member
{
    /// <summary>
    /// 旅游卡收支明细
    /// </summary>
    public class MemTravelCardExpendHistoryService
    {
        /// <summary>
        /// 记一条明细；余额由调用方算好，不改账户
        /// </summary>
        public int AddTravelCardExpendHistory(MemTravelCardExpendHistoryModel model)
        {
            // Returns the inserted row count; no generated id is read back.
            using (var db = DBTools.Open())
                return db.Execute("insert into MemTravelCardExpendHistory (AccountId, Mobile, ProductType, UsedCardPrice, AccountBalance, OrdersCode, Remark, ExpendDate, OperateBy, OperateDate)" +
                    " values (@AccountId, @Mobile, @ProductType, @UsedCardPrice, @AccountBalance, @OrdersCode, @Remark, @ExpendDate, @OperateBy, @OperateDate)", model);
        }
    }
}
