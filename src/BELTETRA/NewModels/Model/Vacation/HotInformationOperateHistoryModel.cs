/*
 * One entry in an operation log for a record identified by InformationCode. Type tells which kind
 * of record it is, Pstate holds a dictionary-coded state, and PstateValue holds that state's name.
 */
using System;
using BELTETRA.Core.Tools;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 操作记录
    /// </summary>
    public class HotInformationOperateHistoryModel
    {
        /// <summary>被操作信息的编号（如供应商编号）</summary>
        public string InformationCode { get; set; }
        /// <summary>记录类型：3 供应商</summary>
        public int Type { get; set; }
        public int Pstate { get; set; }
        public string Remarks { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>Pstate 的名称（查询时填写）</summary>
        public SysDictionary PstateValue { get; set; }
    }
}
