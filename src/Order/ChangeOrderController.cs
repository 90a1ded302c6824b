/*
 * Declares an order controller with only an empty constructor, so every action it serves comes
 * from B2CController.
 */
using System.Web;
using System.Web.UI.WebControls;


using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Biz.Vacation;

using BELTETRA.Core;
using BELTETRA.Core.Tools;

namespace Vacation.Controllers.Order
{
    /// <summary>
    /// 协调变更订单(后台2)
    /// </summary>
    public class ChangeOrderController : B2CController
    {

        public ChangeOrderController()
        {
        }
    }
}
