using System.Web;
using System.Web.UI.WebControls;


using BELTETRA.NewModels.QModel.Vacation.OrderQModel;
using BELTETRA.Biz.Vacation.FinancialManager.MangerService;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Core.Sql;
using BELTETRA.NewModels.ViewModels.Vacation.TeamOP;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.NewModels.ViewModels.Vacation.ProductOrder;
using BELTETRA.Biz.Vacation;

using BELTETRA.Core;
using BELTETRA.Models;
using BELTETRA.NewModels.Model.System;
using BELTETRA.Core.Tools;
using BELTETRA.Biz.Vacation.Biz;
using BELTETRA.Message.SMS;
using BELTETRA.Message.Email;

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
