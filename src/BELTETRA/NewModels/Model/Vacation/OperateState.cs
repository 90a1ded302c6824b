/*
 * Values are the numbers kept in orders' OperateState, so changing a number changes what stored
 * orders mean, while renaming a member does not.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单操作状态（VtOrders.OperateState，字典 OperateState）：1xx 跟单，2xx 同业跟单，3xx 签单，5xx 资源，7xx OP，10xx 大客户；英文名与中文名同值
    /// </summary>
    public enum OperateState
    {
        签单完毕 = 100,
        新订单 = 101,
        跟单领用 = 102,
        跟单放弃 = 103,
        外呼确认订单 = 104,
        订单取消 = 105,
        订单已确认 = 106,
        出团通知单 = 107,
        财务审核 = 108,
        财务退款审核 = 109,
        退款复审 = 110,
        退款损失审核 = 111,
        同业订单已确认 = 203,
        同业订单取消 = 204,
        签单领用 = 301,
        签单放弃 = 302,
        签单复核 = 304,
        签单复核放弃 = 305,
        签单复核完毕 = 306,
        签单确认 = 307,
        签单确认放弃 = 308,
        签单确认完毕 = 309,
        资源领用 = 501,
        资源放弃 = 502,
        资源操作完毕 = 503,
        资源拒绝 = 504,
        资源审核 = 505,
        资源审核放弃 = 506,
        位置分配 = 507,
        位置分配放弃 = 508,
        资源审核完毕 = 509,
        OP领用 = 701,
        OP放弃 = 702,
        OP完毕 = 703,
        大客户领用 = 1001,
        大客户放弃 = 1002,
        大客户外呼确认 = 1003,
        大客户订单已确认 = 1004,
        大客户订单取消 = 1005,

        /// <summary>
        /// The English names below are aliases for values above, and 511 is the only number here
        /// with no Chinese name. Because two names share each of those values, Enum.ToString may
        /// return either name, so compare by value, not by text.
        /// </summary>
        ProcessingOrders = 资源领用,
        ResouceExist = 资源操作完毕,
        Resouceinext = 资源拒绝,
        ResouceChecked = 资源审核,
        ResouceExamineSucc = 资源审核完毕,
        CancelCurrentPoints = 511
    }
}
