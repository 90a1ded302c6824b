/*
 * Provides supplier (CrmSupplier) lookups, paged search, name suggestions and writes, each on its
 * own connection. Search filters are written as sentinel checks in SQL, so callers pass null, 0 or
 * 4 to turn them off. New suppliers get a GYS-prefixed code from a database sequence. Validity is
 * changed only through UpdateAvlid and is never touched by UpdateSupplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 供应商
    /// </summary>
    public class CrmSupplierService
    {
        /// <summary>
        /// 按名称（包含）、类型（0 全部）、有效性（4 全部）分页查询
        /// </summary>
        public PagedList<CrmSupplierModel> QuerySupplierList(CrmSupplierModel model, int pagedIndex, int pagedSize)
        {
            // With no model, the type filter is off through the default 0 and validity through 4.
            // A supplied model must set IsAvlid to 4 itself to see every validity.
            model = model ?? new CrmSupplierModel { IsAvlid = 4 };
            return DBTools.QueryPaged<CrmSupplierModel>(
                "select * from CrmSupplier where (@SupplierName is null or SupplierName like concat('%', @SupplierName, '%')) and (@SupplierType = 0 or SupplierType = @SupplierType) and (@IsAvlid = 4 or IsAvlid = @IsAvlid)",
                new { model.SupplierName, model.SupplierType, model.IsAvlid }, "CreateDate desc, SupplierCode desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 供应商名称联想：名称包含 name 的前 10 个供应商名称
        /// </summary>
        public List<string> QuerySupplierList(string name)
        {
            // A null name becomes an empty string, which matches every supplier. At most 10 names
            // come back, sorted.
            using (var db = DBTools.Open())
                return db.Query<string>("select SupplierName from CrmSupplier where SupplierName like concat('%', @name, '%') order by SupplierName limit 10", new { name = name ?? "" }).ToList();
        }

        /// <summary>
        /// 编号或名称包含 key 的前 10 个供应商（供选择）
        /// </summary>
        public List<CrmSupplierModel> QuerySupplierDiv(string key)
        {
            // Matches the key as a substring of either the code or the name, with null treated as
            // empty.
            using (var db = DBTools.Open())
                return db.Query<CrmSupplierModel>("select * from CrmSupplier where SupplierCode like concat('%', @key, '%') or SupplierName like concat('%', @key, '%') order by SupplierName limit 10", new { key = key ?? "" }).ToList();
        }

        /// <summary>
        /// 按编号取供应商名称
        /// </summary>
        public string QuerySupplierName(string value)
        {
            // Null when no supplier has this code.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<string>("select SupplierName from CrmSupplier where SupplierCode = @value", new { value });
        }

        public CrmSupplierModel GetModelByCode(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CrmSupplierModel>("select * from CrmSupplier where SupplierCode = @code", new { code });
        }

        /// <summary>
        /// Only an exact name match counts.
        /// </summary>
        public bool IsSupplierNameExists(string name)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from CrmSupplier where SupplierName = @name", new { name }) > 0;
        }

        /// <summary>
        /// 添加供应商，返回新的供应商编号
        /// </summary>
        public string AddSupplier(CrmSupplierModel model)
        {
            // CreateDate is set here so the model returned to the caller matches the stored row.
            model.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
            {
                // The code is GYS plus the sequence value padded to six digits, so 7 gives
                // GYS000007.
                model.SupplierCode = "GYS" + db.ExecuteScalar<long>("select nextval(CrmSupplierSeq)").ToString("000000");
                db.Execute("insert into CrmSupplier (SupplierCode, SupplierName, SupplierType, Phone, Fax, Address, IsAvlid, CreateBy, CreateDate) values (@SupplierCode, @SupplierName, @SupplierType, @Phone, @Fax, @Address, @IsAvlid, @CreateBy, @CreateDate)", model);
            }
            return model.SupplierCode;
        }

        public int UpdateSupplier(CrmSupplierModel model)
        {
            // IsAvlid, CreateBy and CreateDate are left unchanged.
            using (var db = DBTools.Open())
                return db.Execute("update CrmSupplier set SupplierName = @SupplierName, SupplierType = @SupplierType, Phone = @Phone, Fax = @Fax, Address = @Address where SupplierCode = @SupplierCode", model);
        }

        /// <summary>
        /// 设置有效性
        /// </summary>
        public int UpdateAvlid(string code, int isAvlid)
        {
            // Returns the affected row count, which is 0 for an unknown code.
            using (var db = DBTools.Open())
                return db.Execute("update CrmSupplier set IsAvlid = @isAvlid where SupplierCode = @code", new { code, isAvlid });
        }
    }
}
