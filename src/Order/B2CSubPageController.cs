namespace Vacation.Controllers.Order
{
    /// <summary>
    /// 订单处理页弹出的子页面
    /// </summary>
    public class B2CSubPageController : B2CController
    {
        /// <summary>
        /// 子页面视图路径
        /// </summary>
        protected string _currentPageUrl = "/Views/Order/Subpage/";
    }
}
