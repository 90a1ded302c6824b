/*
 * Keeps the claim records of orders in VtOrdersGet: who took an order, with which role and operate
 * state, and whether the claim is current. New claims are inserted. Releasing an order moves the
 * employee's current rows to another get state and can also record a new operate state, while
 * ClearOrderAllGet moves every row of an order to history. The reads answer who holds an order
 * now, what an employee holds and the last operate state, and VtOrdersService reads the same table
 * to build its desk lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.OrderManager
{
    /// <summary>
    /// 订单领用记录：OrdersGetState 1 为正在领用，0 为历史
    /// </summary>
    public class VtOrdersGetService
    {
        public int AddOrdersGet(VtOrdersGetModel model)
        {
            // Unlike AddVtOrdersGet, this writes no OrdersGetName and stores CheckInDate as given,
            // even when unset.
            using (var db = DBTools.Open())
                return db.Execute("insert into VtOrdersGet (OrdersCode, OrdersGetEmployee, RoleId, CheckInDate, IpLocation, OrdersGetState, OperatState) values (@OrdersCode, @OrdersGetEmployee, @RoleId, @CheckInDate, @IpLocation, @OrdersGetState, @OperatState)", model);
        }

        /// <summary>
        /// 订单的领用全部转为历史
        /// </summary>
        public int ClearOrderAllGet(string code)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtOrdersGet set OrdersGetState = @History where OrdersCode = @code", new { code, History = (int)OrderGetState.历史 });
        }

        /// <summary>
        /// 订单某领用状态的记录改为 state，领用状态改为 model.OrdersGetState
        /// </summary>
        public int UpdateOrdersGet(VtOrdersGetModel model, int state)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtOrdersGet set OperatState = @state, OrdersGetState = @OrdersGetState where OrdersCode = @OrdersCode and OperatState = @OperatState", new { state, model.OrdersGetState, model.OrdersCode, model.OperatState });
        }

        /// <summary>
        /// 员工某些操作状态、某些领用状态的记录
        /// </summary>
        public List<VtOrdersGetModel> GetEmployeeList(Guid employeeId, int[] operateStates, int[] getStates)
        {
            using (var db = DBTools.Open())
                return db.Query<VtOrdersGetModel>("select * from VtOrdersGet where OrdersGetEmployee = @employeeId and OperatState in @operateStates and OrdersGetState in @getStates order by Id", new { employeeId, operateStates, getStates }).ToList();
        }

        /// <summary>
        /// 订单某些领用状态的记录，先领的在前
        /// </summary>
        public List<VtOrdersGetModel> GetList(string code, int[] getStates)
        {
            // Rows come oldest first by Id; an empty array of states matches nothing.
            using (var db = DBTools.Open())
                return db.Query<VtOrdersGetModel>("select * from VtOrdersGet where OrdersCode = @code and OrdersGetState in @getStates order by Id", new { code, getStates }).ToList();
        }

        /// <summary>
        /// 员工是否正以此操作状态领用订单
        /// </summary>
        public bool IsStateExist(string code, int state, Guid employeeId)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from VtOrdersGet where OrdersCode = @code and OperatState = @state and OrdersGetEmployee = @employeeId and OrdersGetState = @Current", new { code, state, employeeId, Current = (int)OrderGetState.正常订单 }) > 0;
        }

        public int AddVtOrdersGet(VtOrdersGetModel model)
        {
            // An unset CheckInDate (DateTime.MinValue) becomes the current time.
            if (model.CheckInDate == DateTime.MinValue) model.CheckInDate = DateTime.Now;
            using (var db = DBTools.Open())
                return db.Execute("insert into VtOrdersGet (OrdersCode, OrdersGetEmployee, OrdersGetName, RoleId, CheckInDate, IpLocation, OrdersGetState, OperatState) values (@OrdersCode, @OrdersGetEmployee, @OrdersGetName, @RoleId, @CheckInDate, @IpLocation, @OrdersGetState, @OperatState)", model);
        }

        /// <summary>
        /// 员工放下订单：其正在领用的记录领用状态改为 getState；state 不为 0 时操作状态也改为 state
        /// </summary>
        public int UpdateOrdersGet(string code, Guid employeeId, int getState, int state)
        {
            using (var db = DBTools.Open())
                return db.Execute("update VtOrdersGet set OrdersGetState = @getState, OperatState = case when @state = 0 then OperatState else @state end where OrdersCode = @code and OrdersGetEmployee = @employeeId and OrdersGetState = 1", new { code, employeeId, getState, state });
        }

        /// <summary>
        /// 订单正在领用的记录（无则空记录）；RoleId 取为文字（char(36) 列否则读成 Guid）
        /// </summary>
        public VtOrdersGetModel GetModelByOrdersCode(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtOrdersGetModel>("select Id, OrdersCode, OrdersGetEmployee, concat(RoleId, '') as RoleId, CheckInDate, IpLocation, OrdersGetState, OperatState, OrdersGetName from VtOrdersGet where OrdersCode = @code and OrdersGetState = 1 order by Id desc limit 1", new { code }) ?? new VtOrdersGetModel { OrdersCode = code };
        }

        /// <summary>
        /// 订单最后一次领用时的操作状态
        /// </summary>
        public int GetLastState(string code)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int?>("select OperatState from VtOrdersGet where OrdersCode = @code order by Id desc limit 1", new { code }) ?? 0;
        }
    }
}
