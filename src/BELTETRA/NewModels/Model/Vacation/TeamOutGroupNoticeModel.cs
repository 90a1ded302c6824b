/*
 * Points to one order's departure notice file and, separately, to its balance bill file, each held
 * as a path and a name.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单的出团通知书
    /// </summary>
    public class TeamOutGroupNoticeModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public string FilePath { get; set; }
        public string FileName { get; set; }
    
        /// <summary>出团余款账单</summary>
        public string BalanceFilePath { get; set; }
        public string BalanceFileName { get; set; }
    }
}
