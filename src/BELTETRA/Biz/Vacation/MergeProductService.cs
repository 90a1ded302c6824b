/*
 * Reads and writes HotMergeProduct rows: a filtered, paged search, a lookup by MergeProCode, an
 * insert that draws a new code from a database sequence, a full update and a validity toggle by
 * Id. Both read paths pass each model through Fill. Fill looks up the departure city in the XML
 * dictionary at the given path and stores its display value in DepartcityValue. Writes do not fill
 * display values, and each call opens its own connection.
 */
using System;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 打包产品
    /// </summary>
    public class MergeProductService
    {
        /// <summary>
        /// 按名称（包含）、出发城市、有效性（3 全部）分页查询
        /// </summary>
        public PagedList<HotMergeProductModel> SearchMergeProduct(HotMergeProductQModel qmodel, string xml)
        {
            // With no HotMergeProduct in the query, the filter is a blank model with IsValid 3.
            // The SQL drops the name and city clauses when their parameters are null and the
            // validity clause when IsValid is 3, so every product is listed.
            var model = qmodel.HotMergeProduct ?? new HotMergeProductModel { IsValid = 3 };
            // Paging and sorting are handed to QueryPaged. Newest CreateDate comes first, and Id
            // descending breaks ties so rows created together keep a fixed order across pages.
            var list = DBTools.QueryPaged<HotMergeProductModel>(
                "select * from HotMergeProduct where (@MergeProName is null or MergeProName like concat('%', @MergeProName, '%')) and (@Departcity is null or Departcity = @Departcity) and (@IsValid = 3 or IsValid = @IsValid)",
                new { model.MergeProName, model.Departcity, model.IsValid }, "CreateDate desc, Id desc", qmodel.PagedSetting.PagedIndex, qmodel.PagedSetting.PagedSize);
            // One XMLTools is built per call and reused for every row on the page.
            var tools = new XMLTools(xml);
            foreach (var item in list)
                Fill(tools, item);
            return list;
        }

        public HotMergeProductModel GetMergeProductByProCode(string proCode, string xml)
        {
            HotMergeProductModel model;
            using (var db = DBTools.Open())
                model = db.QueryFirstOrDefault<HotMergeProductModel>("select * from HotMergeProduct where MergeProCode = @proCode", new { proCode });
            // An unknown code returns null without touching the dictionary.
            if (model != null)
                Fill(new XMLTools(xml), model);
            return model;
        }

        /// <summary>
        /// 添加打包产品，返回新的编号
        /// </summary>
        public string AddMergeProduct(HotMergeProductModel model)
        {
            model.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
            {
                // The code is DB plus the next sequence value padded to at least six digits: 42
                // gives DB000042 and 1234567 gives DB1234567. It is set on the model before the
                // insert, so the value written is the value returned.
                model.MergeProCode = "DB" + db.ExecuteScalar<long>("select nextval(HotMergeProductSeq)").ToString("000000");
                db.Execute("insert into HotMergeProduct (MergeProCode, MergeProName, Departcity, InformationCodes, Description, IsValid, CreateDate) values (@MergeProCode, @MergeProName, @Departcity, @InformationCodes, @Description, @IsValid, @CreateDate)", model);
            }
            return model.MergeProCode;
        }

        public int UpdateMergeProduct(HotMergeProductModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update HotMergeProduct set MergeProName = @MergeProName, Departcity = @Departcity, InformationCodes = @InformationCodes, Description = @Description, IsValid = @IsValid where MergeProCode = @MergeProCode", model);
        }

        /// <summary>
        /// Keyed by Id, not MergeProCode; returns the number of rows changed, 0 for an unknown Id.
        /// </summary>
        public int ModifyMergeProductValid(long id, int isValid)
        {
            using (var db = DBTools.Open())
                return db.Execute("update HotMergeProduct set IsValid = @isValid where Id = @id", new { id, isValid });
        }

        private static void Fill(XMLTools tools, HotMergeProductModel model)
        {
            var city = tools.GetDictionary("Departcity", model.Departcity);
            // A city code missing from the dictionary is shown as the raw code itself.
            model.DepartcityValue = city == null ? model.Departcity : city.Value;
        }
    }
}
