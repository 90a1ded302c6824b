/*
 * Manages recommendation modules and the products placed in them, per departure city, through
 * Dapper queries on connections from DBTools.Open. A module gets a code built from a sequence
 * value, and that code, not the numeric id, links it to its product rows. Product rows carry a
 * LocationIndex, and listings sort it descending. Adding a product uses the caller's index, moving
 * swaps two indexes, and deleting shifts later rows down to close the gap. When xml is given,
 * departure city keys are turned into labels through XMLTools.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.ManagerService
{
    /// <summary>
    /// 推荐板块及板块中的产品
    /// </summary>
    public class HotRecommendManagerService
    {
        /// <summary>
        /// Returns every module ordered by RecommendModuleId; an empty table gives an empty list.
        /// </summary>
        public List<HotRecommendModuleModel> GetHotRecommendModuleList()
        {
            using (var db = DBTools.Open())
                return db.Query<HotRecommendModuleModel>("select * from HotRecommendModule order by RecommendModuleId").ToList();
        }

        /// <summary>
        /// Only RecommendModuleCode of the model is used as the parameter; returns null when no
        /// module has that code.
        /// </summary>
        public HotRecommendModuleModel GetHotRecommendModule(HotRecommendModuleModel model)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotRecommendModuleModel>("select * from HotRecommendModule where RecommendModuleCode = @RecommendModuleCode", model);
        }

        /// <summary>
        /// 添加板块，返回新的板块编号
        /// </summary>
        public string AddHotRecommendModule(HotRecommendModuleModel model)
        {
            model.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
            {
                // The code is 'TJ' plus the next sequence value padded to six digits, so 42
                // becomes TJ000042. The code is fixed before the insert, and RecommendModuleId is
                // left to the table.
                model.RecommendModuleCode = "TJ" + db.ExecuteScalar<long>("select nextval(HotRecommendModuleSeq)").ToString("000000");
                db.Execute("insert into HotRecommendModule (RecommendModuleCode, RecommendModuleName, Remarks, CreateDate) values (@RecommendModuleCode, @RecommendModuleName, @Remarks, @CreateDate)", model);
            }
            return model.RecommendModuleCode;
        }

        /// <summary>
        /// Matches on RecommendModuleId, so the code is never changed here; returns 0 when the id
        /// is unknown.
        /// </summary>
        public int UpdateHotRecommendModule(HotRecommendModuleModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update HotRecommendModule set RecommendModuleName = @RecommendModuleName, Remarks = @Remarks where RecommendModuleId = @RecommendModuleId", model);
        }

        /// <summary>
        /// 删除板块及板块中的产品
        /// </summary>
        public int DeleteHotRecommendModule(int id, string code)
        {
            // Both deletes share one transaction, so a module row and its product rows go
            // together. The id selects the module and the code selects the product rows, so the
            // caller must pass a matching pair. The returned count covers the module delete only.
            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                var count = db.Execute("delete from HotRecommendModule where RecommendModuleId = @id", new { id }, tran);
                db.Execute("delete from HotProductRecommendModule where RecommendModuleCode = @code", new { code }, tran);
                tran.Commit();
                return count;
            }
        }

        /// <summary>
        /// 板块在一个出发城市的产品，位置大者在前
        /// </summary>
        public List<HotProductRecommendModuleModel> GetHotProductRecommend(HotProductRecommendModuleModel model)
        {
            return GetHotProductRecommend(model, null);
        }

        /// <summary>
        /// 板块在一个出发城市的产品，位置大者在前；xml 给出时填写出发城市名称
        /// </summary>
        public List<HotProductRecommendModuleModel> GetHotProductRecommend(HotProductRecommendModuleModel model, string xml)
        {
            // Filters on exact module code and city, so a null Departcity in the model matches no
            // row. The left join keeps products with no HotInformation entry, with InformationName
            // null.
            List<HotProductRecommendModuleModel> list;
            using (var db = DBTools.Open())
                list = db.Query<HotProductRecommendModuleModel>(
                    "select r.*, i.InformationName from HotProductRecommendModule r left join HotInformation i on i.InformationCode = r.ProductCode where r.RecommendModuleCode = @RecommendModuleCode and r.Departcity = @Departcity order by r.LocationIndex desc",
                    model).ToList();
            // Labels are looked up after the connection is closed, through Label, which falls back
            // to the raw key.
            if (xml != null)
            {
                var tools = new XMLTools(xml);
                foreach (var item in list)
                    item.DepartcityValue = Label(tools, item.Departcity);
            }
            return list;
        }

        /// <summary>
        /// 按名称（包含）和出发城市查询可推荐的产品，并读出板块在该出发城市已有的产品
        /// </summary>
        public HotRecommendQModel GetInfoByCondition(HotRecommendQModel model, int pagedIndex, int pagedSize, string xml)
        {
            // A missing Info leaves both filter parameters null, so both where clauses pass and
            // every product is listed.
            var info = model.Info ?? new HotInformationModel();
            // Paged by InformationCode; the name filter is a substring match, e.g. 'sea' matches
            // any name containing 'sea'.
            model.InfoList = DBTools.QueryPaged<HotInformationModel>(
                "select InformationCode, InformationName, Departcity from HotInformation where (@InformationName is null or InformationName like concat('%', @InformationName, '%')) and (@Departcity is null or Departcity = @Departcity)",
                new { info.InformationName, info.Departcity }, "InformationCode", pagedIndex, pagedSize);
            // Here xml is always used to build XMLTools, unlike GetHotProductRecommend, where it
            // is optional.
            var tools = new XMLTools(xml);
            foreach (var item in model.InfoList)
                item.DepartcityValue = tools.GetDictionary("Departcity", item.Departcity);
            // Existing products are read only when a module is given, and only for the searched
            // city; with no city the list comes back empty.
            if (model.HotRecommendModuleModel != null)
                model.HotProductRecommendList = GetHotProductRecommend(new HotProductRecommendModuleModel { RecommendModuleCode = model.HotRecommendModuleModel.RecommendModuleCode, Departcity = info.Departcity });
            return model;
        }

        /// <summary>
        /// 产品是否已在板块的这个出发城市中
        /// </summary>
        public bool CheckExist(HotProductRecommendModuleModel model)
        {
            // True when any row has the same module, city and product; AddHotProductRecommend does
            // not call this itself.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from HotProductRecommendModule where RecommendModuleCode = @RecommendModuleCode and Departcity = @Departcity and ProductCode = @ProductCode", model) > 0;
        }

        /// <summary>
        /// Inserts one row at the caller's LocationIndex; no other row is shifted.
        /// </summary>
        public int AddHotProductRecommend(HotProductRecommendModuleModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("insert into HotProductRecommendModule (RecommendModuleCode, Departcity, ProductCode, LocationIndex) values (@RecommendModuleCode, @Departcity, @ProductCode, @LocationIndex)", model);
        }

        /// <summary>
        /// 把产品 Id 从 LocationIndexhelp 移到 LocationIndex，与原在该位置的产品交换；该位置没有产品时不移动
        /// </summary>
        public int UpdateMoveHotProductRecommend(HotProductRecommendModuleModel model)
        {
            // Swap in two steps: the row at LocationIndex in the same module and city as row Id
            // moves to LocationIndexhelp, then row Id takes LocationIndex. E.g. Id at 2, another
            // row at 5, LocationIndex 5 and LocationIndexhelp 2: the other row becomes 2 and Id
            // becomes 5.
            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                var count = db.Execute(
                    "update HotProductRecommendModule r join HotProductRecommendModule m on m.Id = @Id and m.RecommendModuleCode = r.RecommendModuleCode and m.Departcity = r.Departcity set r.LocationIndex = @LocationIndexhelp where r.RecommendModuleCode = @RecommendModuleCode and r.LocationIndex = @LocationIndex and r.Id <> @Id",
                    model, tran);
                // When no other row holds the target index, count is 0 and row Id keeps its place.
                if (count > 0)
                    db.Execute("update HotProductRecommendModule set LocationIndex = @LocationIndex where Id = @Id and RecommendModuleCode = @RecommendModuleCode", model, tran);
                tran.Commit();
                return count;
            }
        }

        /// <summary>
        /// 删除板块中的产品，其后的产品位置依次减一
        /// </summary>
        public int DeleteHotProductRecommend(int id, string code, int locationIndex, string departcity)
        {
            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                var count = db.Execute("delete from HotProductRecommendModule where Id = @id", new { id }, tran);
                // Only rows after the removed one in the same module and city move up by one, e.g.
                // deleting at 3 turns 4 and 5 into 3 and 4. code, departcity and locationIndex
                // come from the caller and are not read from the deleted row.
                if (count > 0)
                    db.Execute("update HotProductRecommendModule set LocationIndex = LocationIndex - 1 where RecommendModuleCode = @code and Departcity = @departcity and LocationIndex > @locationIndex", new { code, departcity, locationIndex }, tran);
                tran.Commit();
                return count;
            }
        }

        /// <summary>
        /// Returns the dictionary entry's Value, or the key itself when no entry exists.
        /// </summary>
        private static string Label(XMLTools tools, string key)
        {
            var item = tools.GetDictionary("Departcity", key);
            return item == null ? key : item.Value;
        }
    }
}
