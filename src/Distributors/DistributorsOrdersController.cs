/*
 * Shows one distributor's customer orders as a page, as filtered and paged partial lists, and as
 * an Excel download. OrdersListPage first fills the PayState and OrderState select lists in
 * ViewData, then loads the distributor and page 1 of its orders with an empty filter. It also
 * turns the distributor's area, province, city and creator codes into names. OrdersListPaging and
 * QueryOrders re-run the order query with the posted model as the filter and render the
 * "OrderList" view. ExprotExcel writes every matching order into a per-employee .xls file through
 * the Jet OLE DB provider and streams that file back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Web.Mvc;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.NewModels.Model.Vacation;

namespace Vacation.Controllers.Distributors
{
    /// <summary>
    /// 经销单位客户订单
    /// </summary>
    public class DistributorsOrdersController : BaseController
    {
        /// <summary>
        /// Created once in the constructor and used by every action for both the distributor lookup
        /// and the order queries.
        /// </summary>
        private readonly DistributorsOrdersService _service;

        public DistributorsOrdersController()
        {
            _service = new DistributorsOrdersService();
        }

        [ExceptionFilterEx]
        public ActionResult OrdersListPage(string distributorsCode)
        {
            // Runs before the model is built so the PayState and OrderState select lists are
            // already in ViewData when the view renders.
            this.DataLoad();

            // The fresh DistributorsOrdersQModel acts as an empty filter, and the page index is
            // fixed at 1, so the page opens on the first page of all of this distributor's orders.
            var model = new DistributorsOrdersQModel
            {
                Distributors = _service.GetDistributorsByCode(distributorsCode),
                OrdersList = _service.GetOrdersByDistributorsCode(distributorsCode, 1, new DistributorsOrdersQModel()),
            };

            // Each of the three lookups below takes the stored code and keeps only the Value of
            // the matching area record.
            var commAreaService = new CommAreaService();
            model.Distributors.AreaName = commAreaService.GetCommAreaByCode(new CommAreaModel { Code = model.Distributors.AreaCode }).Value;
            model.Distributors.ProvinceName = commAreaService.GetCommAreaByCode(new CommAreaModel { Code = model.Distributors.ProvinceCode }).Value;
            model.Distributors.CityName = commAreaService.GetCommAreaByCode(new CommAreaModel { Code = model.Distributors.CityCode }).Value;

            // The creator's name takes two lookups: the login record for CreateBy yields a Value,
            // and that Value is then used as the employee id.
            model.Distributors.CreateByName = new EmployeeService().GetEmployeeById(new LoginService().GetModelById(model.Distributors.CreateBy).Value).Name;
            // NatureValue is only filled from the "Nature" dictionary for Channel 1; for any other
            // channel this action leaves it as the service returned it.
            if (model.Distributors.Channel == 1)
                model.Distributors.NatureValue = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml")).GetDictionary("Nature", model.Distributors.Nature.ToString()).Value;

            return View("OrdersListPage", model);
        }

        [ExceptionFilterEx]
        private void DataLoad()
        {
            var xmlTools = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));

            //获取付款状态
            var payStateList = xmlTools.GetDictionaryList("PayState");
            // Each list starts with a "--请选择--" item whose value is "0", so an untouched dropdown
            // posts 0; the dictionary entries follow, with Key as the value and Value as the text.
            var payStateItemList = new List<SelectListItem>
            {
                new SelectListItem{Text="--请选择--",Value="0"}
            };
            payStateItemList.AddRange(payStateList.Select(s => new SelectListItem
            {
                Text = s.Value,
                Value = s.Key
            }));

            ViewData["PayState"] = payStateItemList;

            //获取订单状态
            var orderStateList = xmlTools.GetDictionaryList("OrderState");
            var orderStateItemList = new List<SelectListItem>
            {
                new SelectListItem{Text="--请选择--",Value="0"}
            };
            orderStateItemList.AddRange(orderStateList.Select(s => new SelectListItem
            {
                Text = s.Value,
                Value = s.Key
            }));

            ViewData["OrderState"] = orderStateItemList;
        }

        [ExceptionFilterEx]
        public ActionResult OrdersListPaging(DistributorsOrdersQModel model)
        {
            // The page index comes from the posted PagedSetting and the whole posted model is the
            // filter. Distributors is then replaced by a fresh lookup, so only its
            // DistributorsCode is read from the post.
            model.OrdersList = _service.GetOrdersByDistributorsCode(model.Distributors.DistributorsCode, model.PagedSetting.PagedIndex, model);
            model.Distributors = _service.GetDistributorsByCode(model.Distributors.DistributorsCode);

            return View("OrderList", model);
        }

        [ExceptionFilterEx]
        public ActionResult QueryOrders(DistributorsOrdersQModel model)
        {
            // Same as OrdersListPaging except that the page index is fixed at 1, so a new filter
            // always starts from the first page.
            model.OrdersList = _service.GetOrdersByDistributorsCode(model.Distributors.DistributorsCode, 1, model);
            model.Distributors = _service.GetDistributorsByCode(model.Distributors.DistributorsCode);

            return View("OrderList", model);
        }

        [ExceptionFilterEx]
        public FileStreamResult ExprotExcel(DistributorsOrdersQModel model)
        {
            // This overload takes no page index; its result is walked once for the data rows and
            // twice more for the totals row.
            var orderList = _service.GetOrdersByDistributorsCode(model.Distributors.DistributorsCode, model);
            model.Distributors = _service.GetDistributorsByCode(model.Distributors.DistributorsCode);

            //文件
            var path = Server.MapPath("~/Views/DistributorsOrders/Temp/") +
                      GlobalContext.Current.UserInfo.EmployeeId + ".xls";
            // The file name is the employee id, so each user reuses one file; deleting it first
            // makes the CREATE TABLE below start from a new workbook.
            if (System.IO.File.Exists(path))
            {
                //存在同名文件，则将原先的删掉
                System.IO.File.Delete(path);
            }

            //exce连接
            var sqlCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path + ";Extended Properties=Excel 8.0";
            string sql;
            // With Jet 4.0 and "Excel 8.0" properties the .xls file is handled as a database, and
            // Sheet1 becomes a table of six text columns, c1 to c6.
            using (var con = new OleDbConnection(sqlCon))
            {
                if (con.State == System.Data.ConnectionState.Closed)
                    con.Open();

                //创建sheet
                sql = @"CREATE TABLE Sheet1(c1 varchar, c2 varchar, c3 varchar, c4 varchar, c5 varchar, c6 varchar)";
                var cmd = new OleDbCommand(sql, con);
                cmd.ExecuteNonQuery();

                // One insert command is reused for every row. OLE DB binds parameters by position,
                // not by name, so each row must add them in @1 to @6 order.
                sql = @"insert into Sheet1(c1,c2,c3,c4,c5,c6) values(@1,@2,@3,@4,@5,@6)";
                cmd.CommandText = sql;

                // First row: three label/value pairs for the distributor's code, organisation name
                // and person in charge.
                cmd.Parameters.Add(new OleDbParameter("@1", "商户号："));
                cmd.Parameters.Add(new OleDbParameter("@2", model.Distributors.DistributorsCode));
                cmd.Parameters.Add(new OleDbParameter("@3", "客户名称："));
                cmd.Parameters.Add(new OleDbParameter("@4", model.Distributors.OrganName));
                cmd.Parameters.Add(new OleDbParameter("@5", "负责人姓名："));
                cmd.Parameters.Add(new OleDbParameter("@6", model.Distributors.ChargerName));

                cmd.ExecuteNonQuery();

                cmd.Parameters.Clear();
                // Second row: the column headings for the order rows that follow.
                cmd.Parameters.Add(new OleDbParameter("@1", "订单编号"));
                cmd.Parameters.Add(new OleDbParameter("@2", "产品名称"));
                cmd.Parameters.Add(new OleDbParameter("@3", "预定日期"));
                cmd.Parameters.Add(new OleDbParameter("@4", "订单状态"));
                cmd.Parameters.Add(new OleDbParameter("@5", "总应收"));
                cmd.Parameters.Add(new OleDbParameter("@6", "总实收"));

                cmd.ExecuteNonQuery();

                foreach (var order in orderList)
                {
                    cmd.Parameters.Clear();
                    // One row per order: code, product name, creation date, state text, and the
                    // two totals formatted with Rmb.ToCurrency.
                    cmd.Parameters.Add(new OleDbParameter("@1", order.OrdersCode));
                    cmd.Parameters.Add(new OleDbParameter("@2", order.VtOrdersDetailModel.ProductName));
                    cmd.Parameters.Add(new OleDbParameter("@3", order.CreateDate));
                    cmd.Parameters.Add(new OleDbParameter("@4", order.OrderStateText.Value));
                    cmd.Parameters.Add(new OleDbParameter("@5", Rmb.ToCurrency(order.TotalAccounts)));
                    cmd.Parameters.Add(new OleDbParameter("@6", Rmb.ToCurrency(order.TotalPaid)));

                    cmd.ExecuteNonQuery();
                }

                cmd.Parameters.Clear();
                // Totals row: a label, three empty cells and the sums over the whole list. For
                // orders with TotalAccounts 100 and 50, cell c5 gets ToCurrency(150); an empty
                // list sums to 0.
                cmd.Parameters.Add(new OleDbParameter("@1", "合计："));
                cmd.Parameters.Add(new OleDbParameter("@2", ""));
                cmd.Parameters.Add(new OleDbParameter("@3", ""));
                cmd.Parameters.Add(new OleDbParameter("@4", ""));
                cmd.Parameters.Add(new OleDbParameter("@5", Rmb.ToCurrency(orderList.Sum(a => a.TotalAccounts))));
                cmd.Parameters.Add(new OleDbParameter("@6", Rmb.ToCurrency(orderList.Sum(a => a.TotalPaid))));

                cmd.ExecuteNonQuery();

                con.Close();
            }

            // The stream opens the file after the using block has closed the connection. The
            // download name matches the file name on disk.
            return File(new System.IO.FileStream(path, System.IO.FileMode.Open), "application/ms-excel", GlobalContext.Current.UserInfo.EmployeeId + ".xls");
        }
    }
}
