/*
 * All three conditions are strings, so numeric ids arrive as text and must be converted before
 * use.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 弹屏各面板的查询条件：MemberId 为会员编号或分销商编号
    /// </summary>
    public class CallCenterQuery
    {
        public string MemberId { get; set; }
        public string AccountId { get; set; }
        public string Type { get; set; }
    }
}
