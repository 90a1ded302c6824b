/*
 * Lists, searches and links the products of a topic, using HotInformationTopics as the link
 * between topic codes and HotInformation products. Both product reads pass their rows through
 * Fill, which adds a departure-city label from the xml dictionary supplied by the caller.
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
    /// 主题关联的产品
    /// </summary>
    public class HotInformationTopicsManagerService
    {
        public HotTopicsModel GetModelByCode(string code)
        {
            return new HotTopicsService().GetModelByCode(new HotTopicsModel { TopicCode = code });
        }

        /// <summary>
        /// 已关联主题的产品
        /// </summary>
        public List<HotInformationModel> GetProductByCode(string code, string xml)
        {
            // Rows come back in the order of the link rows' Id. The connection is closed before
            // Fill runs, because Fill makes no database calls.
            List<HotInformationModel> list;
            using (var db = DBTools.Open())
                list = db.Query<HotInformationModel>(
                    "select i.InformationCode, i.InformationName, i.Departcity from HotInformationTopics t join HotInformation i on i.InformationCode = t.InformationCode where t.TopicsCode = @code order by t.Id",
                    new { code }).ToList();
            Fill(list, xml);
            return list;
        }

        /// <summary>
        /// 按名称（包含）查询尚未关联主题的产品
        /// </summary>
        public PagedList<HotInformationModel> QueryProduct(HotInformationTopicsQModel model, string topicsCode, int pagedIndex, int pagedSize, string xml)
        {
            // A null Info means no name filter. The not exists clause leaves out products already
            // linked to topicsCode, so only products that can still be added are offered.
            var info = model.Info ?? new HotInformationModel();
            var list = DBTools.QueryPaged<HotInformationModel>(
                "select InformationCode, InformationName, Departcity from HotInformation i where (@InformationName is null or InformationName like concat('%', @InformationName, '%')) and not exists (select 1 from HotInformationTopics t where t.TopicsCode = @topicsCode and t.InformationCode = i.InformationCode)",
                new { info.InformationName, topicsCode }, "InformationCode", pagedIndex, pagedSize);
            Fill(list, xml);
            return list;
        }

        /// <summary>
        /// 关联产品与主题（已关联时不重复）
        /// </summary>
        public int AddInformationTopics(HotInformationTopicsQModel model)
        {
            // PtModel must be set. Execute returns the affected row count, which is 0 when insert
            // ignore skips the row.
            model.PtModel.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
                return db.Execute("insert ignore into HotInformationTopics (TopicsCode, InformationCode, Creadeby, CreateDate) values (@TopicsCode, @InformationCode, @Creadeby, @CreateDate)", model.PtModel);
        }

        private static void Fill(IEnumerable<HotInformationModel> list, string xml)
        {
            // One XMLTools is built per call and reused for every row, looking up each Departcity
            // in the Departcity dictionary.
            var tools = new XMLTools(xml);
            foreach (var item in list)
                item.DepartcityValue = tools.GetDictionary("Departcity", item.Departcity);
        }
    }
}
