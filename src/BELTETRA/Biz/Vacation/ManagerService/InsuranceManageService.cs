/*
 * Reads tour groups and their travellers' insurance, saves that insurance per traveller, and
 * confirms pay-in slips. Groups are filtered by team number and by a TramState switch against
 * today's date. Travellers are reached through their orders' TeamNum. Each traveller's
 * VtTravellerInsurance row is deleted or written with an insert that updates on a duplicate key.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.ManagerService
{
    /// <summary>
    /// 保险：已成团（未出发）、已出团的团，团里游客的保险与保单号
    /// </summary>
    public class InsuranceManageService
    {
        /// <summary>
        /// 团（团号可选）：已成团为未出发的团，已出团为已出发的团。保存后转回查询时分页条件不在地址里，取第一页
        /// </summary>
        public PagedList<TeamGroupModel> QueryInsurance(InsuranceQModel qModel, string dictPath)
        {
            // Without paging settings the PagedSetting defaults apply; an empty team number
            // becomes null, so the team filter is skipped.
            var paged = qModel.PagedSetting ?? new PagedSetting();
            var tramNum = string.IsNullOrEmpty(qModel.TramNum) ? null : qModel.TramNum;
            // TramState 1 keeps groups leaving today or later, 2 keeps groups already left, and
            // any other value keeps all. PeopleCount counts travellers over every order with that
            // team number.
            return DBTools.QueryPaged<TeamGroupModel>("select g.*, (select count(*) from VtOrdersTraveller t join VtOrders o on o.OrdersCode = t.OrdersCode where o.TeamNum = g.TramNum) as PeopleCount from TeamGroup g where (@tramNum is null or g.TramNum = @tramNum) and (@TramState <> 1 or g.LeaveDate >= curdate()) and (@TramState <> 2 or g.LeaveDate < curdate())",
                new { tramNum, qModel.TramState }, "LeaveDate, TramNum", paged.PagedIndex, paged.PagedSize);
        }

        /// <summary>
        /// 团的游客与其保险（可按保险筛选，"-1" 或空为全部）
        /// </summary>
        public List<VtTravellerInsuranceModel> QueryTravellerInsurances(string teamNum, string dictPath, string subjoinProductCode, int tramState)
        {
            // Empty or '-1' means no filter; with a filter, uninsured travellers drop out because
            // their joined code is null.
            var code = string.IsNullOrEmpty(subjoinProductCode) || subjoinProductCode == "-1" ? null : subjoinProductCode;
            using (var db = DBTools.Open())
                return db.Query<VtTravellerInsuranceModel>("select t.TravellerId, t.OrdersCode, t.Name, t.CertifyNo, i.SubjoinProductCode, i.InsuranceNo, s.SubOrdersName as SubjoinProductName from VtOrdersTraveller t join VtOrders o on o.OrdersCode = t.OrdersCode left join VtTravellerInsurance i on i.TravellerId = t.TravellerId left join SubOrdersDetail s on s.SubOrdersDetailCode = i.SubjoinProductCode where o.TeamNum = @teamNum and (@code is null or i.SubjoinProductCode = @code) order by t.TravellerId",
                    new { teamNum, code }).ToList();
        }

        /// <summary>
        /// 保存游客的保险与保单号，返回保存的行数
        /// </summary>
        public int UpdateTravellerInsurance(InsuranceQModel qModel)
        {
            // Rows are written one by one on one connection, with no transaction.
            int count = 0;
            using (var db = DBTools.Open())
                foreach (var m in qModel.TravellerInsuranceList)
                {
                    // An empty code or '-1' removes the insurance. Otherwise OrdersCode is copied
                    // from VtOrdersTraveller, and a TravellerId not found there inserts nothing.
                    // An updated duplicate can report 2 affected rows in MySQL, so count is not a
                    // traveller count.
                    if (string.IsNullOrEmpty(m.SubjoinProductCode) || m.SubjoinProductCode == "-1")
                        count += db.Execute("delete from VtTravellerInsurance where TravellerId = @TravellerId", m);
                    else
                        count += db.Execute("insert into VtTravellerInsurance (TravellerId, OrdersCode, SubjoinProductCode, InsuranceNo) select TravellerId, OrdersCode, @SubjoinProductCode, @InsuranceNo from VtOrdersTraveller where TravellerId = @TravellerId on duplicate key update SubjoinProductCode = @SubjoinProductCode, InsuranceNo = @InsuranceNo", m);
                }
            return count;
        }

        /// <summary>
        /// 有效的保险类附加产品
        /// </summary>
        public IList<HotSubjoinProductModel> GetSubproductList()
        {
            // Delegates to HotSubjoinProductService with 1 and its Insurance constant.
            return new HotSubjoinProductService().GetHotSubjoinProductModels(1, HotSubjoinProductService.Insurance);
        }

        /// <summary>
        /// 缴款单确认到账：状态为已确认收款，其收款到账
        /// </summary>
        public int UpdateDaoZhangStatus(VtPayInModel model)
        {
            using (var db = DBTools.Open())
            {
                // Receipts are flagged first, through the pay-in's lines whose State is not 3,
                // then the pay-in itself. The two updates share no transaction, and only the
                // second count is returned.
                db.Execute("update VtProceedsRefund set IsReceive = 1 where ProceedsRefundCode in (select ProceedsRefundCode from VtOrdersPayIn where PayInCode = @PayInCode and State <> 3)", model);
                return db.Execute("update VtPayIn set PayInState = 1 where PayInCode = @PayInCode", model);
            }
        }
    }
}
