/*
 * Points to the stored file of one order's join-group notice, tied to both the order and the team
 * number.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单的成团通知书
    /// </summary>
    public class TeamInGroupNoticeModel
    {
        public int Id { get; set; }
        public string OrdersCode { get; set; }
        public string TeamNum { get; set; }
        public string FilePath { get; set; }
        public string FileName { get; set; }
    }
}
