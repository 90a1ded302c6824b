/*
 * Records, searches and edits phone-call summaries in CrmPhoneSummany. The paged search and the
 * full export share one SQL text and one filter builder, so both return the same rows in the same
 * order. Both then replace each row's code fields with display names taken from an XML dictionary
 * file at dictPath. New summaries get a "DH" code from a database sequence, and the caller's model
 * receives that code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 电话小结
    /// </summary>
    public class PhoneSummanyService
    {
        /// <summary>
        /// Each filter is skipped when its parameter is null, so Condition must turn blank inputs
        /// into null; otherwise an empty string would match only rows whose column is empty. Name,
        /// number and staff fields match by substring, and the others match exactly.
        /// </summary>
        private const string SearchSql = "select * from CrmPhoneSummany where (@CustomerNum is null or CustomerNum = @CustomerNum)" +
            " and (@Type is null or Type = @Type) and (@CustomerName is null or CustomerName like concat('%', @CustomerName, '%'))" +
            " and (@LordsCall is null or LordsCall like concat('%', @LordsCall, '%')) and (@StaffName is null or StaffName like concat('%', @StaffName, '%'))" +
            " and (@BusinessType is null or BusinessType = @BusinessType)";

        /// <summary>
        /// 某一客户（会员编号或分销商编号）的电话小结，新的在前
        /// </summary>
        public PagedList<CrmPhoneSummanyModel> GetPhoneSummanyLsit(CrmPhoneSummanyModel model, int pagedIndex, int pagedSize, string dictPath)
        {
            // SummanyCode desc breaks ties between calls with the same StartTime, so page
            // boundaries stay stable.
            var list = DBTools.QueryPaged<CrmPhoneSummanyModel>(SearchSql, Condition(model), "StartTime desc, SummanyCode desc", pagedIndex, pagedSize);
            // Display names are filled only for the rows on the returned page.
            FillNames(list, dictPath);
            return list;
        }

        /// <summary>
        /// 按条件分页查询
        /// </summary>
        public PagedList<CrmPhoneSummanyModel> GetPagePhoneSummany(PhoneSummanyQModel qModel, string dictPath)
        {
            // qModel.PagedSetting must be non-null; qModel.PhoneSummany may be null and then
            // matches every row.
            return GetPhoneSummanyLsit(qModel.PhoneSummany, qModel.PagedSetting.PagedIndex, qModel.PagedSetting.PagedSize, dictPath);
        }

        /// <summary>
        /// 按条件查询全部（导出）
        /// </summary>
        public List<CrmPhoneSummanyModel> GetPhoneSummanyList(PhoneSummanyQModel qModel, string dictPath)
        {
            using (var db = DBTools.Open())
            {
                // Uses the same filter and order as the paged search but returns every matching
                // row, for export.
                var list = db.Query<CrmPhoneSummanyModel>(SearchSql + " order by StartTime desc, SummanyCode desc", Condition(qModel.PhoneSummany)).ToList();
                FillNames(list, dictPath);
                return list;
            }
        }

        public CrmPhoneSummanyModel GetPhoneSummanyBySummanyCode(string summanyCode)
        {
            // Returns null when no summary has this code.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CrmPhoneSummanyModel>("select * from CrmPhoneSummany where SummanyCode = @summanyCode", new { summanyCode });
        }

        /// <summary>
        /// 修改小结的业务内容
        /// </summary>
        public int ModifyPhoneSummanyByCode(CrmPhoneSummanyModel model)
        {
            // Only the business fields are rewritten; customer number, call data, staff and
            // StartTime keep their stored values. The return value is the number of rows changed,
            // 0 when the code is unknown.
            using (var db = DBTools.Open())
                return db.Execute("update CrmPhoneSummany set CustomerName = @CustomerName, CustomerType = @CustomerType, BusinessType = @BusinessType, ProductType = @ProductType," +
                    " InternationLine = @InternationLine, InlandLine = @InlandLine, FreeWalker = @FreeWalker, InforSource = @InforSource, Request = @Request where SummanyCode = @SummanyCode", model);
        }

        /// <summary>
        /// 添加小结，返回新的编码
        /// </summary>
        public string AddPhoneSummany(CrmPhoneSummanyModel model)
        {
            using (var db = DBTools.Open())
            {
                // The sequence value is zero-padded to six digits, e.g. 42 gives "DH000042"; a
                // value of 1234567 gives "DH1234567" because padding never truncates.
                model.SummanyCode = "DH" + db.ExecuteScalar<long>("select nextval(CrmPhoneSummanySeq)").ToString("000000");
                // A missing start time is set to now, so the new row has a value for the StartTime
                // ordering used by the searches.
                if (model.StartTime == null) model.StartTime = DateTime.Now;
                db.Execute("insert into CrmPhoneSummany (SummanyCode, CustomerNum, CustomerName, Type, CustomerType, LordsCall, CalledNumber, LongDistance, StartTime, TalkTime," +
                    " StaffCode, StaffName, BusinessType, ProductType, InternationLine, InlandLine, FreeWalker, InforSource, Request) values (@SummanyCode, @CustomerNum, @CustomerName," +
                    " @Type, @CustomerType, @LordsCall, @CalledNumber, @LongDistance, @StartTime, @TalkTime, @StaffCode, @StaffName, @BusinessType, @ProductType, @InternationLine," +
                    " @InlandLine, @FreeWalker, @InforSource, @Request)", model);
            }
            // The same code is also left on the caller's model.
            return model.SummanyCode;
        }

        /// <summary>
        /// A null model yields all-null parameters, which disables every filter. The property names
        /// must match the SQL parameter names.
        /// </summary>
        private static object Condition(CrmPhoneSummanyModel model)
        {
            model = model ?? new CrmPhoneSummanyModel();
            return new
            {
                CustomerNum = Empty(model.CustomerNum),
                Type = Empty(model.Type),
                CustomerName = Empty(model.CustomerName),
                LordsCall = Empty(model.LordsCall),
                StaffName = Empty(model.StaffName),
                BusinessType = Empty(model.BusinessType)
            };
        }

        /// <summary>
        /// Values for which IsNullOrEmpty holds become null so that the matching filter is switched
        /// off.
        /// </summary>
        private static string Empty(string value)
        {
            return value.IsNullOrEmpty() ? null : value;
        }

        /// <summary>
        /// The dictionary file is opened once per call and reused for every row.
        /// </summary>
        private static void FillNames(IEnumerable<CrmPhoneSummanyModel> list, string dictPath)
        {
            var xml = new XMLTools(dictPath);
            foreach (var item in list)
            {
                item.TypeName = Name(xml, "PhoneSummanyType", item.Type);
                item.strBusinessTypeName = Name(xml, "BusinessTypeCall", item.BusinessType);
                item.ProductTypeName = Name(xml, "ProductTypeCall", item.ProductType);
                item.InternationLineName = Name(xml, "InternationLine", item.InternationLine);
                item.InlandLineName = Name(xml, "InlandLine", item.InlandLine);
                item.FreeWalkerName = Name(xml, "FreeWalker", item.FreeWalker);
                item.InforSourceName = Name(xml, "InforSource", item.InforSource);
            }
        }

        /// <summary>
        /// A null key skips the lookup; a missing key or a missing entry gives "", never null, so
        /// the name fields are always set.
        /// </summary>
        private static string Name(XMLTools xml, string group, string key)
        {
            var item = key == null ? null : xml.GetDictionary(group, key);
            return item == null ? "" : item.Value;
        }
    }
}
