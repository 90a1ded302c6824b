/*
 * Queries and writes supplier contacts (CrmSupplierLinkMan). Every list query joins CrmSupplier
 * for the supplier name. The resulting page then goes through WithTypeNames, which reads the
 * dictionary file given to the constructor and fills each row's LinkManTypeValue. New contacts get
 * codes built from a database sequence with the prefix LXR.
 */
using System;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 供应商联系人；字典文件用于带出联系人类型名称
    /// </summary>
    public class CrmSupplierLinkManService
    {
        /// <summary>
        /// The left join keeps contacts whose supplier row is missing; their SupplierName is null.
        /// </summary>
        private const string Select = "select l.*, s.SupplierName from CrmSupplierLinkMan l left join CrmSupplier s on s.SupplierCode = l.SupplierCode";
        private readonly string _dictPath;

        public CrmSupplierLinkManService(string dictPath)
        {
            _dictPath = dictPath;
        }

        /// <summary>
        /// Reopens the dictionary file on every call and edits the page's rows in place. A type
        /// with no dictionary entry gets a null name.
        /// </summary>
        private PagedList<CrmSupplierLinkManModel> WithTypeNames(PagedList<CrmSupplierLinkManModel> list)
        {
            var xml = new XMLTools(_dictPath);
            foreach (var item in list)
            {
                var type = xml.GetDictionary("LinkManType", item.LinkManType.ToString());
                item.LinkManTypeValue = type == null ? null : type.Value;
            }
            return list;
        }

        /// <summary>
        /// 某供应商的联系人；编号为空时查全部
        /// </summary>
        public PagedList<CrmSupplierLinkManModel> GetLinkManBySupplierCode(string supplierCode, int pagedIndex, int pagedSize)
        {
            // Both null and empty supplierCode turn the filter off; the newest contacts come
            // first.
            return WithTypeNames(DBTools.QueryPaged<CrmSupplierLinkManModel>(
                Select + " where (@supplierCode is null or @supplierCode = '' or l.SupplierCode = @supplierCode)",
                new { supplierCode }, "l.CreateDate desc, l.SupplierLinkManCode desc", pagedIndex, pagedSize));
        }

        /// <summary>
        /// 按供应商编号、供应商名称（包含）、联系人姓名（包含）、类型（0 全部）查询
        /// </summary>
        public PagedList<CrmSupplierLinkManModel> QueryList(CrmSupplierLinkManModel model, int pagedIndex, int pagedSize)
        {
            // A null model becomes an empty one, so every filter is off: null strings and
            // LinkManType 0. A non-null empty SupplierCode, by contrast, matches only an empty
            // code.
            model = model ?? new CrmSupplierLinkManModel();
            return WithTypeNames(DBTools.QueryPaged<CrmSupplierLinkManModel>(
                Select + " where (@SupplierCode is null or l.SupplierCode = @SupplierCode) and (@SupplierName is null or s.SupplierName like concat('%', @SupplierName, '%')) and (@LinkManName is null or l.LinkManName like concat('%', @LinkManName, '%')) and (@LinkManType = 0 or l.LinkManType = @LinkManType)",
                new { model.SupplierCode, model.SupplierName, model.LinkManName, model.LinkManType }, "l.CreateDate desc, l.SupplierLinkManCode desc", pagedIndex, pagedSize));
        }

        public CrmSupplierLinkManModel GetModelByCode(string code)
        {
            // Returns null for an unknown code, and LinkManTypeValue is not filled here.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CrmSupplierLinkManModel>(Select + " where l.SupplierLinkManCode = @code", new { code });
        }

        public string AddCrmSupplierLinkMan(CrmSupplierLinkManModel model)
        {
            // CreateDate is set in code so the caller's model carries the stored value.
            model.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
            {
                // The code is LXR plus the next sequence value padded to six digits. For example,
                // 42 gives LXR000042, while values past 999999 simply grow longer.
                model.SupplierLinkManCode = "LXR" + db.ExecuteScalar<long>("select nextval(CrmSupplierLinkManSeq)").ToString("000000");
                db.Execute("insert into CrmSupplierLinkMan (SupplierLinkManCode, SupplierCode, LinkManName, LinkManType, Phone, Mobile, Email, IsAvlid, CreateBy, CreateDate) values (@SupplierLinkManCode, @SupplierCode, @LinkManName, @LinkManType, @Phone, @Mobile, @Email, @IsAvlid, @CreateBy, @CreateDate)", model);
            }
            return model.SupplierLinkManCode;
        }

        public int UpdateLinkMan(CrmSupplierLinkManModel model)
        {
            // SupplierCode, CreateBy and CreateDate are never changed by an update.
            using (var db = DBTools.Open())
                return db.Execute("update CrmSupplierLinkMan set LinkManName = @LinkManName, LinkManType = @LinkManType, Phone = @Phone, Mobile = @Mobile, Email = @Email, IsAvlid = @IsAvlid where SupplierLinkManCode = @SupplierLinkManCode", model);
        }
    }
}
