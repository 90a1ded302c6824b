/*
 * Groups single-value enums, one per order state number. 505 here is the same number as
 * OperateState 资源审核, so the two compare equal once both are cast to int.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// B2C 订单系统的订单状态（VtOrders.OperateState）
    /// </summary>
    public class MainOrders
    {
        public enum StateFor401
        {
            YiJieChu = 401
        }

        public enum StateFor407
        {
            YiFaSongCTTongZhiShu = 407
        }

        public enum StateFor505
        {
            YiZhunTuan = 505
        }

        public enum StateFor408
        {
            YiShengChengChuTuanTongZhiShu = 408
        }
    }
}
