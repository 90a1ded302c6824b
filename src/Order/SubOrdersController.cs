/*
 * Serves the back-office pages for add-on products: an add/edit form, a list with search, an
 * enable/disable switch, and a count report that can be shown as a page, as a partial view or as
 * an Excel download. Every action goes through one SubOrdersService instance created in the
 * constructor. Most actions first call InitData, which fills the shared drop-down lists in
 * ViewData and resets the SubOrdersmodel field, so any model an action builds must be assigned
 * after that call. The export path builds XML rows from the report list, inserts them into a
 * template file and writes the result straight to the HTTP response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Core;
using BELTETRA.Biz.Vacation;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Core.Tools;
namespace Vacation.Controllers.Order
{
    /// <summary>
    /// 附加产品
    /// </summary>
    public class SubOrdersController : BaseController
    {

        #region 私有属性

        /// <summary>
        /// 附加产品逻辑
        /// </summary>
        private SubOrdersService SubOrdersService;
        /// <summary>
        /// 视图模型
        /// </summary>
        private SubOrdersQModel SubOrdersmodel;

        #endregion
        public SubOrdersController()
        {
            // A new controller instance is created for each request, so the service is never
            // shared between requests.
            SubOrdersService = new SubOrdersService();
        }

        /// <summary>
        /// 字典绑定
        /// </summary>
        public void DictionaryBind()
        {
            //订单状态
            base.ViewData["IsOpenBill"] = Dictionary.FindDictionary("IsOpenBill");

            //付款状态
            base.ViewData["PayState"] = Dictionary.FindDictionary("PayStateBak");
        }

        /// <summary>
        /// 初始化查询条件
        /// </summary>
        public void InitData()
        {
            // Replaces whatever model an earlier step stored, which is why callers load their own
            // model only after InitData returns.
            SubOrdersmodel = new SubOrdersQModel();

            // Type codes are turned into strings with ToString because SelectListItem values are
            // text.
            var SubOrdersTypeNameList = SubOrdersService.GetAllSubOrdersTypeList().Select(temp => new SelectListItem { Value = temp.SubOrdersTypeCode.ToString(), Text = temp.SubOrdersTypeName }).ToList();
            List<SelectListItem> SubOrdersTypeItems = new List<SelectListItem>();
            // The placeholder item has an empty value, so a form posted with "-请选择-" still
            // selected sends an empty string for that filter.
            SelectListItem item = new SelectListItem();
            item.Value = "";
            item.Text = "-请选择-";
            SubOrdersTypeItems.Add(item);
            foreach (SelectListItem temp in SubOrdersTypeNameList)
            {
                // Each source item is copied into a new SelectListItem, so the list stored in
                // ViewData is separate from the projected list.
                item = new SelectListItem { Value = temp.Value, Text = temp.Text };
                SubOrdersTypeItems.Add(item);
            }
            base.ViewData["SubOrdersTypeName"] = SubOrdersTypeItems;//附加产品类别
            //部门信息绑定
            var DepartMentList = SubOrdersService.GetAllDepartmentList().Select(temp => new SelectListItem { Value=temp.DepartmentCode,Text=temp.DepartmentName}).ToList();
            // Built the same way as the type list: the empty-valued placeholder comes first,
            // followed by one entry for each department.
            List<SelectListItem> DepartmentItems = new List<SelectListItem>();
            SelectListItem departmentItem = new SelectListItem();
            departmentItem.Value = "";
            departmentItem.Text = "-请选择-";
            DepartmentItems.Add(departmentItem);
            foreach (SelectListItem  temp in DepartMentList)
            {
                departmentItem =new SelectListItem { Value = temp.Value, Text = temp.Text };
                DepartmentItems.Add(departmentItem);
            }
            base.ViewData["DepartmentName"] = DepartmentItems;//部门
            base.ViewData["TramState"] = Dictionary.FindDictionary("IsGroup");//是否组合跳票
        }

        /// <summary>
        /// 加载页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Init()
        {
            // InitData must come first because it resets SubOrdersmodel, which would otherwise
            // discard the record loaded below.
            InitData();
            // Any Edit value in the request switches the form to edit mode; without one the blank
            // model from InitData is shown for adding a record.
            if (Request["Edit"] != null)
            {
                SubOrdersmodel = SubOrdersService.GetAllModelByCode(Request["Edit"]); 
            }
            return View("/Views/Order/SubManage/SubAdd.aspx", SubOrdersmodel);

        }

        /// <summary>
        /// 统计
        /// </summary>
        /// <returns></returns>
        public ActionResult SubOrderCountIndex(SubOrdersQModel qmodel, int type)
        {
             
            InitData();
            
           // Only the paged result is passed to the view. The posted filter values in qmodel are
           // not copied into the new model.
           SubOrdersQModel model=new SubOrdersQModel(){PageSubOrdersList = SubOrdersService.GetSubOrderCount(qmodel)};

           // A type of 1 renders just the count table as a partial view. Any other value renders
           // the full report page.
           if (type == 1)
            {
                return View("/Views/Order/CommonHtmlControl/SubOdersCount.ascx", model); 
            }
           else
            {
                return View("/Views/Order/SubManage/SubOrderCount.aspx", model);
              
            }
         
        }

        /// <summary>
        /// 导出报表
        /// </summary>
        public void ExportReceivablesDataToExcel(SubOrdersQModel qModel)
        {
             PagedList<SubOrdersQModel> objList = SubOrdersService.GetSubOrderCount(qModel);
             // The timestamp has millisecond precision, giving 17 digits from year to
             // milliseconds, so two exports made in the same second still get different file
             // names.
             string fileName = "ydzReport" + String.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + ".xls";
             ExExcel(objList, fileName);
            
          }

        public void ExExcel(PagedList<SubOrdersQModel> objList, string fileName)
        {
            string strCell = "";

            try
            {

                    // Rows are added to strCell in the order the paged list returns them. An empty
                    // list leaves strCell as "", and the template is then sent with no data rows.
                    foreach (var item in objList)
                    {
                        // Each row is one worksheet row of an XML spreadsheet, and the 12 cells
                        // must stay in the same order as the header columns in
                        // SubOrdersCountTemplate.xml. Text values are XML-escaped as they are
                        // concatenated in.
                        strCell += "<Row>";
                        strCell += "<Cell ><Data ss:Type=\"Number\">" + item.OrderCode + "</Data></Cell>";
                        strCell += "<Cell><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(item.TeamNum) + "</Data></Cell>";//排期团号
                        strCell += "<Cell><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(item.Name) + "</Data></Cell>";//操作员
                        strCell += "<Cell><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(item.DepartmentName) + "</Data></Cell>";//部门
                        strCell += "<Cell><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(item.SubOrdersName) + "</Data></Cell>";//附加产品名称
                        strCell += "<Cell><Data ss:Type=\"Number\">" + item.TotalAccounts + "</Data></Cell>";//总金额
                        strCell += "<Cell><Data ss:Type=\"String\">" + item.LeaveDate + "</Data></Cell>";//出团时间
                        strCell += "<Cell><Data ss:Type=\"String\">" + item.CreateDate + "</Data></Cell>";//成交时间
                        strCell += "<Cell><Data ss:Type=\"String\">" + item.Printdate + "</Data></Cell>";//打印时间
                        // The numeric source code is turned into its display text through the
                        // OrderSource dictionary before it is written to the cell.
                        strCell += "<Cell><Data ss:Type=\"String\">" + Dictionary.GetNode("OrderSource", item.OrderSource.ToString()).Value + "</Data></Cell>";//来源
                        strCell += "<Cell><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(item.CustormerName) + "</Data></Cell>";//客户名称
                        strCell += "<Cell><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(item.ProductName) + "</Data></Cell>";//产品名称

                        strCell += "</Row>";
                    }

                var strb = new System.Text.StringBuilder();
                // The template is read only after every row has been built, so an error while
                // building rows ends in the catch block without reading the file.
                strb.Append(System.IO.File.ReadAllText(Server.MapPath("~/XMLDocument/SubOrdersCountTemplate.xml")));
                // Only the ${TableCollection} placeholder is replaced. All other template content,
                // such as styles and headers, is sent unchanged.
                strb.Replace("${TableCollection}", strCell);//表格主体（循环）;
               
                ResponseExcel(fileName, strb);

               
              
            }
          
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the request gets no file from this method
                // when something fails.
                ex.WriteLog(LogMessageType.Error);
            }

        }


        //报表返回
        public static void ResponseExcel(string fileName, StringBuilder strb)
        {

            // Uses the ambient HttpContext rather than the controller's Response, which lets this
            // static method be called from anywhere in the request.
            var current = System.Web.HttpContext.Current;
            // Clearing first discards any output buffered earlier, so the download contains only
            // the spreadsheet text.
            current.Response.Clear();
            current.Response.Buffer = true;
            current.Response.Charset = "UTF-8";
            // The attachment disposition makes the browser save the response under fileName
            // instead of displaying it.
            current.Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            current.Response.ContentEncoding = Encoding.GetEncoding("UTF-8");
            current.Response.ContentType = "application/ms-excel";
            current.Response.Write(strb.ToString());
            // Ends the response, so nothing after this call adds output to the file.
            current.Response.End();

            
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        public void Save(SubOrdersQModel model,string Edit)
        {
            // A non-empty Edit value means the record already exists and is updated. A null or
            // empty value means a new record is added.
            if (!string.IsNullOrEmpty(Edit))          //编辑
            { 
                SubOrdersService.UpdateSubOrdersDetail_Relevance(model);
            }
            else                                    //添加
            {

                SubOrdersService.AddSubOrdersDetail_Relevance(model);
            }

        }

        /// <summary>
        /// 判断附加产品是否存在
        /// </summary>
        /// <param name="SubOrdersName"></param>
        /// <returns></returns>
        public string Check(string SubOrdersName)
        {
           // The service's string result is returned to the client unchanged as the response body.
           return SubOrdersService.CheckOrdersDetailName(SubOrdersName);
           
        }
        /// <summary>
        /// 加载页面
        /// </summary>
        /// <returns></returns>
        public ActionResult SubOrderIndex()
        {
            InitData();
            // Assigned after InitData so the full list is not lost when InitData resets the model.
            SubOrdersmodel=new SubOrdersQModel();
            SubOrdersmodel.SubOrdersList = SubOrdersService.GetAllList();
            return View("/Views/Order/SubManage/ModifyOrders.aspx",SubOrdersmodel);

        }
        /// <summary>
        /// 查询所有符合条件的
        /// </summary>
        /// <param name="_model"></param>
        /// <returns></returns>
        public ActionResult SearchSubOrder(SubOrdersQModel _model)
        {
            InitData();
            // The posted model serves only as the filter. A fresh model carries the results to the
            // same view that SubOrderIndex uses.
            var list = SubOrdersService.GetAllListSearch(_model);
            SubOrdersmodel = new SubOrdersQModel();
            SubOrdersmodel.SubOrdersList = list;
            
            return View("/Views/Order/SubManage/ModifyOrders.aspx", SubOrdersmodel);
        }
        /// <summary>
        /// 更新有效状态
        /// </summary>
        /// <param name="SubOrdersDetailCode"></param>
        /// <param name="IsValid"></param>
        /// <returns></returns>
        public string IsValid(string SubOrdersDetailCode, int IsValid)
        {
            InitData();
            // The code and flag are passed to the service unchanged, and the client always
            // receives an empty string whatever the update did.
            SubOrdersService.UpdatIsValid(SubOrdersDetailCode, IsValid);
            return "";
        }
    }
}
