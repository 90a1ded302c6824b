/*
 * Gives names to stored integer codes for an order's pay state, operate state and record type as
 * nested enums, so callers can use these codes by name.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 同业订单的付款、操作状态与往来记录类型
    /// </summary>
    public static class VtOrdersEnums
    {
        /// <summary>付款状态（PayState）</summary>
        public enum TotalPaid
        {
            /// <summary>
            /// Each member pins an exact stored integer, so reordering members does not change
            /// their values.
            /// </summary>
            PartPaymentOk = 3,
            TotalPaymentOk = 2
        }

        /// <summary>操作状态（OperateState）</summary>
        public enum OperateState
        {
            WaitingSignBill = 203,
            TuanNei = 407,
            OutTeamSignBill = 408
        }

        /// <summary>往来记录类型</summary>
        public enum OrdersRecordType
        {
            SureOutNet = 6
        }
    }
}
