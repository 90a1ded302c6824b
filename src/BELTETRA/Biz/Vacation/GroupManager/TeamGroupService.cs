/*
 * Puts bookings into teams, with one TeamGroup row for each product and departure day, and reads
 * those teams back. JoinTeam works on the caller's connection and transaction. It finds or creates
 * the team row for the group code and writes that team number onto the order in VtOrders. The
 * caller must commit. The paging and lookup methods open their own connections and only read
 * TeamGroup.
 */
using System;
using System.Data;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.GroupManager
{
    /// <summary>
    /// 团队：一个产品的一个出发日期（库存日期）一个团，GroupCode 为 产品编号_yyMMdd，团号取自序列 SeqNoTD
    /// </summary>
    public class TeamGroupService
    {
        /// <summary>
        /// 预订时把订单编入它的产品、出发日期的团（没有就先组团），返回团号
        /// </summary>
        public string JoinTeam(IDbConnection db, IDbTransaction tran, HotInformationModel product, DateTime leaveDate, string ordersCode)
        {
            // Only the yyMMdd part of the date goes into the key, so bookings at any time on the
            // same day share one team.
            var groupCode = product.InformationCode + "_" + leaveDate.ToString("yyMMdd");
            // When the row already exists, for update locks it until the caller's transaction
            // ends.
            var tramNum = db.QueryFirstOrDefault<string>("select TramNum from TeamGroup where GroupCode = @groupCode for update", new { groupCode }, tran);
            if (tramNum == null)
            {
                // D8 pads to eight digits, so sequence value 123 gives TD00000123.
                tramNum = "TD" + db.ExecuteScalar<long>("select nextval(SeqNoTD)", null, tran).ToString("D8");
                // A new team starts with TeamState 1. Its name is the month and day followed by
                // the product name, and LeaveDate is stored without its time.
                db.Execute("insert into TeamGroup (GroupCode, TramNum, TramName, ProductCode, ProductName, LeaveDate, RouteType, TeamState, CreateDate) values (@groupCode, @tramNum, @TramName, @InformationCode, @InformationName, @leaveDate, @ProductType, 1, now())",
                    new { groupCode, tramNum, TramName = leaveDate.ToString("MM月dd日") + product.InformationName, product.InformationCode, product.InformationName, leaveDate = leaveDate.Date, product.ProductType }, tran);
            }
            // This runs on both paths, so an order that joins an existing team is stamped the same
            // way as one that creates a team.
            db.Execute("update VtOrders set TeamNum = @tramNum where OrdersCode = @ordersCode", new { tramNum, ordersCode }, tran);
            return tramNum;
        }

        /// <summary>
        /// 团（团号、产品编号可选），出团日期先后分页
        /// </summary>
        public PagedList<TeamGroupModel> GetTeamGroupPage(TeamGroupModel model, int pagedIndex, int pagedSize)
        {
            // Only a null TramNum or ProductCode turns its filter off; an empty string is compared
            // as given.
            return DBTools.QueryPaged<TeamGroupModel>("select g.* from TeamGroup g where (@TramNum is null or g.TramNum = @TramNum) and (@ProductCode is null or g.ProductCode = @ProductCode)",
                new { model.TramNum, model.ProductCode }, "LeaveDate, TramNum", pagedIndex, pagedSize);
        }

        public TeamGroupModel GetTourInfoByTreamNum(string tramNum)
        {
            // Returns null when no team has that number.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<TeamGroupModel>("select * from TeamGroup where TramNum = @tramNum", new { tramNum });
        }
    }
}
