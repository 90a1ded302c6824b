/*
 * Serves order lists to two kinds of signed-in users: SeeOrders and Paging look orders up by the
 * user's login id, while QueryMyOrders, QueryOrders and QueryPaging look them up by the user's
 * employee id or by a seller chosen in a filter form. GetList and DataLoad fill ViewData with the
 * seller, organisation, pay-state and order-state drop-downs that the QueryOrders view needs.
 * CreateExcel runs the same query as QueryPaging and passes the rows to Excel, which writes an
 * .xls workbook through the Jet OLE DB provider and streams it back to the client.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Core.Tools;
using System.Linq;
using System.Data.OleDb;
using System.Data;
using System.IO;

namespace Vacation.Controllers.Distributors
{
    public class SellersOrdersController : BaseController
    {
        /// <summary>
        /// Both services are created in the constructor and live for the one request this
        /// controller instance serves.
        /// </summary>
        private readonly EmployeeService _service;
        private readonly SellersOrdersService _soService;

        public SellersOrdersController()
        {
            _service = new EmployeeService();
            _soService = new SellersOrdersService();
        }

        /// <summary>
        /// 出游商查看订单
        /// </summary>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult SeeOrders()
        {
            var loginId = GlobalContext.Current.UserInfo.LoginId;
            var model = new DistributorsOrdersQModel
                            {
                                OrdersList = _service.GetOrdersByLoginId(loginId, 1, new DistributorsOrdersQModel(), false)
                            };
            return View("DistributorsInfo", model);
        }

        public ActionResult Paging(DistributorsOrdersQModel model)
        {
            var loginId = GlobalContext.Current.UserInfo.LoginId;
            // A fresh empty query model is passed, so only the posted page index affects the
            // result, not any filter fields in the posted model.
            model.OrdersList = _service.GetOrdersByLoginId(loginId, model.PagedSetting.PagedIndex, new DistributorsOrdersQModel(), false);
            return View("Paging", model);
        }

        [ExceptionFilterEx]
        private void GetList()
        {
            // Builds every drop-down from the current user's employee id, so each user only sees
            // sellers and organisations returned for their own id.
            var employeeId = GlobalContext.Current.UserInfo.EmployeeId;
            var result = _soService.GetSellersByEmployeeId(employeeId);
            // The placeholder item with value "0" comes first and is preselected, and the real
            // sellers are appended after it.
            var sellerItems = new List<SelectListItem>() { new SelectListItem() { Text = "--请选择--", Value = "0", Selected = true } };
            // Each seller's value is its LoginId, so a chosen seller is posted back as
            // Distributors.CreateBy and used by QueryOrders and QueryPaging to look orders up by
            // that login id.
            sellerItems.AddRange(result.Select(model => new SelectListItem() { Text = model.Name, Value = model.LoginId.ToString() }));
            ViewData["Sellers"] = sellerItems;

            var resList = _soService.GetSellerDepartment(GlobalContext.Current.UserInfo.EmployeeId);
            // Sorting by OrganName puts organisations in alphabetical order, while the "--全部--"
            // item stays at the top because it is inserted first.
            resList = resList.OrderBy(a => a.OrganName).ToList();
            var organs = new List<SelectListItem>() { new SelectListItem() { Text = "--全部--", Value = "0", Selected = true } };
            organs.AddRange(resList.Select(model => new SelectListItem() { Text = model.OrganName, Value = model.OrganId.ToString() }));
            ViewData["OrganList"] = organs;

            // DataLoad adds the pay-state and order-state lists to the same ViewData, so every
            // caller of GetList gets all four drop-downs.
            DataLoad();
        }

        /// <summary>
        /// 门市查询
        /// </summary>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult QueryMyOrders()
        {
            // GetList must run before the view is rendered, because the QueryOrders view reads its
            // drop-downs from ViewData.
            GetList();

            var model = new DistributorsOrdersQModel
            {
                OrdersList = _service.GetOrdersByEmployeeId(GlobalContext.Current.UserInfo.EmployeeId, 1, new DistributorsOrdersQModel(), false),
                Distributors = new CrmDistributorsModel { ChargerName = GlobalContext.Current.UserInfo.Name }
            };
            return View("QueryOrders", model);
        }

        [ExceptionFilterEx]
        public ActionResult QueryOrders(DistributorsOrdersQModel model)
        {
            // An empty Guid in CreateBy means no seller was chosen, so the query falls back to all
            // orders under the signed-in employee id. The posted model is passed on so its filter
            // fields reach the service.
            if (model.Distributors.CreateBy == new Guid())
            {
                model.OrdersList = _service.GetOrdersByEmployeeId(GlobalContext.Current.UserInfo.EmployeeId, 1, model, false);
                // Distributors is replaced so the returned partial carries model.LoginId as
                // CreateBy, and all other fields of the posted Distributors are dropped.
                model.Distributors = new CrmDistributorsModel
                {
                    CreateBy = model.LoginId
                };
                return View("QueryPaging", model);
            }

            model.OrdersList = _service.GetOrdersByLoginId(model.Distributors.CreateBy, 1, model, false);
            model.Distributors = new CrmDistributorsModel
            {
                CreateBy = model.LoginId
            };
            return View("QueryPaging", model);
        }

        [ExceptionFilterEx]
        public ActionResult QueryPaging(DistributorsOrdersQModel model)
        {
            // Follows the same two branches as QueryOrders, but uses the posted page index in
            // place of page 1.
            if (model.Distributors.CreateBy == new Guid())
            {
                model.OrdersList = _service.GetOrdersByEmployeeId(GlobalContext.Current.UserInfo.EmployeeId, model.PagedSetting.PagedIndex, model, false);
                model.Distributors = new CrmDistributorsModel
                {
                    CreateBy = model.LoginId
                };
                return View("QueryPaging", model);
            }

            model.OrdersList = _service.GetOrdersByLoginId(model.Distributors.CreateBy, model.PagedSetting.PagedIndex, model, false);
            model.Distributors = new CrmDistributorsModel
            {
                CreateBy = model.LoginId
            };
            return View("QueryPaging", model);
        }

        /// <summary>
        /// 生成EXCEL
        /// </summary>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult CreateExcel(DistributorsOrdersQModel model)
        {
            // Chooses between the employee id and the seller's login id in the same way as
            // QueryPaging, but passes true as the last argument. The page views always pass false.
            if (model.Distributors.CreateBy == new Guid())
            {
                model.OrdersList = _service.GetOrdersByEmployeeId(GlobalContext.Current.UserInfo.EmployeeId, model.PagedSetting.PagedIndex, model, true);
                model.Distributors = new CrmDistributorsModel
                {
                    CreateBy = model.LoginId
                };
                return Excel(model.OrdersList);
            }

            model.OrdersList = _service.GetOrdersByLoginId(model.Distributors.CreateBy, model.PagedSetting.PagedIndex, model, true);
            // In this branch Distributors is not replaced before the export.
            return Excel(model.OrdersList);
        }
        
        [ExceptionFilterEx]
        private ActionResult Excel(IEnumerable<VtOrdersModel> list)
        {
            //保存在服务器上的文件名(如果服务器上已经存在同名文件则先删除)
            string uploadfile = Server.MapPath("~/Views/SellersOrders/Temp/") + GlobalContext.Current.UserInfo.EmployeeId + ".xls";
            // The file name is the employee id, so each export replaces that employee's previous
            // file, and the workbook starts without Sheet1 before CREATE TABLE runs.
            if (System.IO.File.Exists(uploadfile))
            {
                System.IO.File.Delete(uploadfile);
            }

            // Excel 8.0 makes the Jet provider treat the path as an .xls workbook. Opening the
            // connection creates the file, and CREATE TABLE then adds Sheet1 with these nine
            // header columns.
            string connString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + uploadfile + ";Extended Properties=Excel 8.0";
            using (var conn = new OleDbConnection(connString))
            {
                if (conn.State == ConnectionState.Closed) conn.Open();
                string commandText = "CREATE TABLE Sheet1(订单编号 varchar,产品名称 varchar,出行人数 varchar,商户号 varchar,客户名称 varchar,预定日期 varchar,订单状态 varchar,总应收 varchar,总实收 varchar)";
                OleDbCommand cmd = new OleDbCommand(commandText, conn);
                cmd.ExecuteNonQuery();

                // OLE DB binds parameters by position, not by name, so the Add calls below must
                // stay in the same order as the column list.
                commandText = "insert into Sheet1(订单编号,产品名称,出行人数,商户号,客户名称,预定日期,订单状态,总应收,总实收) values(@1,@2,@3,@4,@5,@6,@7,@8,@9)";
                cmd.CommandText = commandText;

                foreach (var model in list)
                {
                    // The one command is reused for every row, so the parameters are cleared and
                    // added again for each order.
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new OleDbParameter("@1", model.OrdersCode));
                    cmd.Parameters.Add(new OleDbParameter("@2", model.VtOrdersDetailModel.ProductName));
                    cmd.Parameters.Add(new OleDbParameter("@3", model.VtOrdersDetailModel.Headcount));
                    cmd.Parameters.Add(new OleDbParameter("@4", model.DistributorCode));
                    cmd.Parameters.Add(new OleDbParameter("@5", model.DistributorName));
                    // Only the day part of CreateDate is written, as yyyy-MM-dd text.
                    cmd.Parameters.Add(new OleDbParameter("@6", model.CreateDate.Date.ToString("yyyy-MM-dd")));
                    cmd.Parameters.Add(new OleDbParameter("@7", model.OrderStateText.Value));
                    cmd.Parameters.Add(new OleDbParameter("@8", BELTETRA.Core.Tools.Rmb.ToCurrency(model.TotalAccounts)));
                    cmd.Parameters.Add(new OleDbParameter("@9", BELTETRA.Core.Tools.Rmb.ToCurrency(model.TotalPaid)));
                    cmd.ExecuteNonQuery();
                }

                // After the order rows, a final row labelled "合计" leaves columns two to seven
                // empty and holds the totals of both amount columns.
                cmd.Parameters.Clear();
                cmd.Parameters.Add(new OleDbParameter("@1", "合计"));
                cmd.Parameters.Add(new OleDbParameter("@2", ""));
                cmd.Parameters.Add(new OleDbParameter("@3", ""));
                cmd.Parameters.Add(new OleDbParameter("@4", ""));
                cmd.Parameters.Add(new OleDbParameter("@5", ""));
                cmd.Parameters.Add(new OleDbParameter("@6", ""));
                cmd.Parameters.Add(new OleDbParameter("@7", ""));
                // The list is enumerated once more here for each sum. For example, two orders with
                // TotalAccounts 100 and 250.5 give 350.5 before Rmb.ToCurrency formats it.
                cmd.Parameters.Add(new OleDbParameter("@8", Rmb.ToCurrency(list.Sum(a => a.TotalAccounts))));
                cmd.Parameters.Add(new OleDbParameter("@9", Rmb.ToCurrency(list.Sum(a => a.TotalPaid))));
                cmd.ExecuteNonQuery();
            }
            // The connection is closed when the using block ends, before the file is reopened here
            // and streamed back with the employee id as its download name.
            return File(new FileStream(uploadfile, FileMode.Open), "application/ms-excel",
                     GlobalContext.Current.UserInfo.EmployeeId + ".xls");
        }

        [ExceptionFilterEx]
        private void DataLoad()
        {
            // Both state lists come from the same Dictionary.xml file, and each is read by its
            // section name.
            var xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            var ds = xml.GetDictionaryList("PayState");
            // Entries with keys "3" and "5" are left out of the pay-state filter. All order-state
            // entries are kept.
            ds = ds.Where(a => a.Key != "3" && a.Key != "5").ToList();
            // Unlike the seller list, neither placeholder here is marked Selected.
            var payStateItems = new List<SelectListItem>() { new SelectListItem { Text = "--请选择--", Value = "0" } };
            payStateItems.AddRange(ds.Select(s => new SelectListItem { Text = s.Value, Value = s.Key }));
            ViewData["PayState"] = payStateItems;

            var os = xml.GetDictionaryList("OrderState");
            var orderStateItems = new List<SelectListItem>() { new SelectListItem { Text = "--请选择--", Value = "0" } };
            orderStateItems.AddRange(os.Select(s => new SelectListItem { Text = s.Value, Value = s.Key }));
            ViewData["OrderState"] = orderStateItems;
        }
    }
}
