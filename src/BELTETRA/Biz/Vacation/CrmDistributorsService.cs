using System.Collections.Generic;
using System.Linq;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 客户资料
    /// </summary>
    public class CrmDistributorsService
    {
        /// <summary>
        /// 修改客户资料；没有新附件时保留原附件
        /// </summary>
        public void Update(CrmDistributorsModel model)
        {
            new DistributorsManagerService().Update(model);
        }

        /// <summary>
        /// 按客户编号改是否有效
        /// </summary>
        public int ChangeAvlid(CrmDistributorsModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update CrmDistributors set IsAvlid = @IsAvlid where DistributorsCode = @DistributorsCode", new { model.IsAvlid, model.DistributorsCode });
        }

        /// <summary>
        /// 来电弹屏：按客户编号、手机、电话、机构名称（包含）、添加人员工 Id 找第一个客户；条件全空或找不到时为 null
        /// </summary>
        public CrmDistributorsModel GetModeInfo(string distributorsCode, string mobile, string tel, string organName, string employeeId)
        {
            distributorsCode = Empty(distributorsCode); mobile = Empty(mobile); tel = Empty(tel); organName = Empty(organName); employeeId = Empty(employeeId);
            if (distributorsCode == null && mobile == null && tel == null && organName == null && employeeId == null) return null;
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CrmDistributorsModel>(
                    "select d.*, o.OrganName, e.Name EmployeeName from CrmDistributors d left join Organ o on o.OrganId = d.OrganId left join Employee e on e.LoginId = d.CreateBy" +
                    " where (@distributorsCode is null or d.DistributorsCode = @distributorsCode) and (@mobile is null or d.Phone = @mobile) and (@tel is null or d.Phone = @tel)" +
                    " and (@organName is null or o.OrganName like concat('%', @organName, '%') or d.Name like concat('%', @organName, '%')) and (@employeeId is null or e.EmployeeId = @employeeId)" +
                    " order by d.DistributorsId", new { distributorsCode, mobile, tel, organName, employeeId });
        }

        /// <summary>
        /// 名称包含 OrganName 的机构
        /// </summary>
        public IList<OrganModel> GetOrganByOrganName(OrganModel model)
        {
            using (var db = DBTools.Open())
                return db.Query<OrganModel>("select * from Organ where OrganName like concat('%', @OrganName, '%') order by OrganNum", new { OrganName = model.OrganName ?? "" }).ToList();
        }

        /// <summary>
        /// 姓名或工号包含 key 的员工
        /// </summary>
        public IList<EmployeeModel> GetEmployeeBy(string key)
        {
            using (var db = DBTools.Open())
                return db.Query<EmployeeModel>("select EmployeeId, LoginId, Code, Name from Employee where Name like concat('%', @key, '%') or Code like concat('%', @key, '%') order by Code", new { key = key ?? "" }).ToList();
        }

        private static string Empty(string value)
        {
            return value.IsNullOrEmpty() ? null : value.Trim();
        }

        /// <summary>
        /// 订单所属客户的付款方式
        /// </summary>
        public int? GetPayType(string orderCode)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int?>("select d.PayType from VtOrders o join CrmDistributors d on d.DistributorsCode = o.DistributorCode where o.OrdersCode = @orderCode", new { orderCode });
        }
    }
}
