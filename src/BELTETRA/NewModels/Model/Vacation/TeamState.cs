/*
 * DocumentStatus numbers 11 to 13 go in the same OpState field as OperateTypeEnum's 17.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团队文件状态（TeamOperateRecord.OpState）
    /// </summary>
    public class TeamState
    {
        public enum DocumentStatus
        {
            ChengTuanTongZhi = 11,
            ChuTuanTongZhi = 12,
            ChuTuanTongZhiYuKuan = 13
        }
    }
}
