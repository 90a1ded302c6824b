/*
 * Appends and reads the operation history of an information record. Entries are only inserted here
 * and never changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 操作记录
    /// </summary>
    public class HotInformationOperateHistoryService
    {
        public int AddOperateHistory(HotInformationOperateHistoryModel model)
        {
            // The timestamp comes from the server clock and overwrites whatever the caller set.
            model.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
                return db.Execute("insert into HotInformationOperateHistory (InformationCode, Type, Pstate, Remarks, CreateDate) values (@InformationCode, @Type, @Pstate, @Remarks, @CreateDate)", model);
        }

        /// <summary>
        /// 某条信息的操作记录，新的在前
        /// </summary>
        public List<HotInformationOperateHistoryModel> SearchOperateHistorys(HotInformationOperateHistoryQModel model, string dictPath)
        {
            // Id breaks ties between entries with the same CreateDate, so the latest insert stays
            // first.
            using (var db = DBTools.Open())
                return db.Query<HotInformationOperateHistoryModel>("select * from HotInformationOperateHistory where InformationCode = @InformationCode and Type = @Type order by CreateDate desc, Id desc", new { model.InformationCode, model.Type }).ToList();
        }
    }
}
