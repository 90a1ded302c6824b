/*
 * Holds a product's quota data by channel and month, plus the input for batch adding: a shared
 * quota template, a departure date range, and the selected resource and quota codes. The three
 * lists start empty. The arrays, the models and the dates start null.
 */
using System;

using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotQuotaQModel
    {
        public HotQuotaQModel()
        {
            ChannelsModels = new List<HotChannelsModel>();
            QuotaMonths = new List<string>();
            QuotaModels = new List<HotQuotaModel>();
        }

        public string InformationCode { get; set; }
        public string ChannelsCode { get; set; }
        /// <summary>月份 yyyy-MM</summary>
        public string Month { get; set; }
        public HotInformationModel ProductModel { get; set; }
        public HotChannelsModel ChannelsModel { get; set; }
        /// <summary>渠道有库存的月份 yyyy-MM</summary>
        public IList<string> QuotaMonths { get; set; }
        public IList<HotQuotaModel> QuotaModels { get; set; }
        /// <summary>批量添加：各日期库存共用的渠道、配额与价格</summary>
        public HotQuotaModel QuotaModel { get; set; }
        /// <summary>批量添加的出发日期范围</summary>
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// Both ends of the range are nullable, so an unset end reads as null rather than as a
        /// date.
        /// </summary>
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// QuotaCode names one quota, while the arrays that follow hold many codes and are null
        /// when none are set.
        /// </summary>
        public string QuotaCode { get; set; }
        /// <summary>选中的资源编号</summary>
        public string[] SelResources { get; set; }
        /// <summary>选中的库存编号</summary>
        public string[] SelQuotas { get; set; }
        /// <summary>固定资源须有的资源类型（0 任意）</summary>
        public int Type { get; set; }
        public string ResourcesCode { get; set; }
        public List<HotChannelsModel> ChannelsModels { get; set; }
    }
}
