/*
 * One agent's live state as three strings: code, name and state text.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 呼叫中心坐席实时状态
    /// </summary>
    public class CallCenterModel
    {
        public string GcCode { get; set; }
        public string GcName { get; set; }
        public string GcState { get; set; }
    }
}
