/*
 * Reads and writes SubOrdersDetail rows (additional products) and reports the order detail lines
 * that point at them. Each row is keyed by a code from DBTools.GetSeqNo and keeps a copy of its
 * department name. Every method opens its own connection through DBTools.Open and disposes it when
 * the query returns, so calls share no state. Searches treat a null filter as "no filter", and the
 * department and order code filters also skip an empty string. Insert and update both re-read
 * DepartmentName from Department by the given code, so the stored name follows the code, not any
 * name the caller sends.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 附加产品
    /// </summary>
    public class SubOrdersService
    {
        /// <summary>
        /// 营销活动可选的订单类型：有效的附加产品及其负责部门
        /// </summary>
        public List<SubOrdersDetailModel> GetMarketingActivitiesOrderDetails()
        {
            // Only rows with IsValid = 1 are returned, sorted by name; the selected column names
            // fill SubOrdersDetailModel by matching names.
            using (var db = DBTools.Open())
                return db.Query<SubOrdersDetailModel>("select SubOrdersName, XmlKey, Deparmentcode, DepartmentName from SubOrdersDetail where IsValid = 1 order by SubOrdersName").ToList();
        }

        /// <summary>
        /// Shared column list for the SubOrdersQModel reads; callers append their own where clause,
        /// which starts with a space.
        /// </summary>
        private const string DetailSelect = "select SubOrdersDetailCode, SubOrdersName, XmlKey, Deparmentcode, DepartmentName, TramState, IsValid from SubOrdersDetail";

        /// <summary>
        /// 附加产品类别：字典 AdditionalProductType
        /// </summary>
        public List<SubOrdersTypeModel> GetAllSubOrdersTypeList()
        {
            // Every dictionary Key in the group must be an integer string, because int.Parse
            // throws FormatException otherwise, so one bad entry fails the whole list.
            return Dictionary.DictionaryBind("AdditionalProductType").Select(d => new SubOrdersTypeModel { SubOrdersTypeCode = int.Parse(d.Key), SubOrdersTypeName = d.Value }).ToList();
        }

        public List<DepartmentModel> GetAllDepartmentList()
        {
            using (var db = DBTools.Open())
                return db.Query<DepartmentModel>("select DepartmentCode, DepartmentName from Department order by DepartmentCode").ToList();
        }

        public SubOrdersQModel GetAllModelByCode(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<SubOrdersQModel>(DetailSelect + " where SubOrdersDetailCode = @code", new { code }) ?? new SubOrdersQModel();
        }

        public List<SubOrdersQModel> GetAllList()
        {
            // Passes a new search model, so the result is what GetAllListSearch returns for
            // filters left at their default values.
            return GetAllListSearch(new SubOrdersQModel());
        }

        /// <summary>
        /// 按名称（包含）、类别、部门与是否有效查询附加产品
        /// </summary>
        public List<SubOrdersQModel> GetAllListSearch(SubOrdersQModel model)
        {
            using (var db = DBTools.Open())
                return db.Query<SubOrdersQModel>(DetailSelect + " where (@SubOrdersName is null or SubOrdersName like concat('%', @SubOrdersName, '%'))"
                    + " and (@XmlKey is null or XmlKey = @XmlKey) and (@Deparmentcode is null or @Deparmentcode = '' or Deparmentcode = @Deparmentcode)"
                    + " and (@IsValid is null or IsValid = @IsValid) order by SubOrdersDetailCode desc",
                    new { model.SubOrdersName, model.XmlKey, model.Deparmentcode, model.IsValid }).ToList();
        }

        /// <summary>
        /// 新增附加产品，部门名称随部门编号取自部门表；编号取自序列
        /// </summary>
        public void AddSubOrdersDetail_Relevance(SubOrdersQModel model)
        {
            // The code is drawn before the insert and written into the model, so the caller can
            // read the new code afterwards; a failed insert still uses up that sequence value.
            model.SubOrdersDetailCode = DBTools.GetSeqNo("FJ");
            using (var db = DBTools.Open())
                db.Execute("insert into SubOrdersDetail (SubOrdersDetailCode, SubOrdersName, XmlKey, Deparmentcode, DepartmentName, TramState, IsValid)"
                    + " values (@SubOrdersDetailCode, @SubOrdersName, @XmlKey, @Deparmentcode, (select DepartmentName from Department where DepartmentCode = @Deparmentcode), ifnull(@TramState, 0), ifnull(@IsValid, 1))", model);
        }

        public void UpdateSubOrdersDetail_Relevance(SubOrdersQModel model)
        {
            using (var db = DBTools.Open())
                db.Execute("update SubOrdersDetail set SubOrdersName = @SubOrdersName, XmlKey = @XmlKey, Deparmentcode = @Deparmentcode,"
                    + " DepartmentName = (select DepartmentName from Department where DepartmentCode = @Deparmentcode), TramState = ifnull(@TramState, 0), IsValid = ifnull(@IsValid, IsValid)"
                    + " where SubOrdersDetailCode = @SubOrdersDetailCode", model);
        }

        /// <summary>
        /// 名称已有附加产品时为 "true"，否则 "false"
        /// </summary>
        public string CheckOrdersDetailName(string name)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from SubOrdersDetail where SubOrdersName = @name", new { name }) > 0 ? "true" : "false";
        }

        public int UpdatIsValid(string code, int isValid)
        {
            using (var db = DBTools.Open())
                return db.Execute("update SubOrdersDetail set IsValid = @isValid where SubOrdersDetailCode = @code", new { code, isValid });
        }

        /// <summary>
        /// 附加产品统计：订单上每条附加产品明细（明细的 ProductCode 为附加产品编号）一行，按附加产品名称、类别、部门与订单号查询
        /// </summary>
        public PagedList<SubOrdersQModel> GetSubOrderCount(SubOrdersQModel model)
        {
            // The inner joins keep only detail lines whose ProductCode matches an additional
            // product and whose order exists; CustormerName falls back to LinkManName when
            // DistributorsName is null.
            var sql = "select o.OrdersCode as OrderCode, o.TeamNum, o.CreateByName as Name, s.DepartmentName, s.SubOrdersName, d.Amount as TotalAccounts, o.LeaveDate, o.CreateDate,"
                + " o.OrderSource, ifnull(o.DistributorsName, o.LinkManName) as CustormerName, o.ProduceName as ProductName, d.DetailId"
                + " from VtOrdersDetail d join SubOrdersDetail s on s.SubOrdersDetailCode = d.ProductCode join VtOrders o on o.OrdersCode = d.OrdersCode"
                + " where d.IsAvlid = 1 and (@SubOrdersName is null or s.SubOrdersName like concat('%', @SubOrdersName, '%'))"
                + " and (@XmlKey is null or s.XmlKey = @XmlKey) and (@Deparmentcode is null or @Deparmentcode = '' or s.Deparmentcode = @Deparmentcode)"
                + " and (@OrderCode is null or @OrderCode = '' or o.OrdersCode = @OrderCode)";
            // model.PagedSetting must be set, or reading it throws NullReferenceException;
            // ordering by DetailId desc puts the newest detail lines first.
            return DBTools.QueryPaged<SubOrdersQModel>(sql, new { model.SubOrdersName, model.XmlKey, model.Deparmentcode, model.OrderCode },
                "DetailId desc", model.PagedSetting.PagedIndex, model.PagedSetting.PagedSize);
        }
    }
}
