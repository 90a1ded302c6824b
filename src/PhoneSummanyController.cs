/*
 * Lists, edits and exports call summaries. The search and edit pages first fill ViewData with
 * drop-down data from two sources: Dictionary lookups in InitData and the XML dictionary file in
 * PhoneSummanyData. They then load rows through PhoneSummanyService, which also receives that
 * file's path. Export builds a tab-separated text table from each row's properties and writes it
 * straight to the HTTP response as an .xls download, ending the response. InitData must run before
 * PhoneSummanyData, because both write ViewData["CustomerType"] and the later write wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Reflection;
using System.Web.UI.WebControls;

using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Biz.Vacation;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers
{
    public class PhoneSummanyController : BaseController
    {
        /// <summary>
        /// Set in the constructor; every action uses this one instance.
        /// </summary>
        private PhoneSummanyService _service = null;

        /// <summary>
        /// 初始化Service
        /// </summary>
        public PhoneSummanyController()
        {
            _service = new PhoneSummanyService();
        }


        /// <summary>
        /// 查询电话小结
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult SearchPhoneSummany(PhoneSummanyQModel qModel)
        {
            // Because this runs second, its XML-based CustomerType list, with the blank first
            // item, is the one the view receives.
            InitData();
            PhoneSummanyData();

            var model = new PhoneSummanyQModel
            {
                PhoneSummany = new CrmPhoneSummanyModel(),
                PhoneSummanyList = _service.GetPagePhoneSummany(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                phonePageId = qModel.phonePageId
            };

            // AJAX requests get only the list partial; other requests render the whole search
            // page.
            if (Request.IsAjaxRequest())
                return PartialView("PhoneSummanyList", model);
            else
                return View("SearchPhoneSummany", model);
        }

        /// <summary>
        /// 导出excel
        /// </summary>
        /// <returns></returns>
        public void ExportExcel(PhoneSummanyQModel qModel)
        {
            // Keys are property names of CrmPhoneSummanyModel and values are the column headers.
            // ExExcel drops any key that matches no property.
            Dictionary<string, string> columnInfo = new Dictionary<string, string>();

            columnInfo.Add("SummanyCode", "编码");
            columnInfo.Add("CustomerName", "客户姓名");
            columnInfo.Add("LordsCall", "主呼电话");
            columnInfo.Add("CalledNumber", "被呼电话");
            columnInfo.Add("StartTime", "开始时间");
            columnInfo.Add("TalkTime", "时长");
            columnInfo.Add("Type", "客户类型");
            columnInfo.Add("strBusinessTypeName", "业务类型");
            columnInfo.Add("InternationLineName", "国际线路");
            columnInfo.Add("InlandLineName", "国内线路");
            columnInfo.Add("FreeWalkerName", "自由行");
            columnInfo.Add("InforSourceName", "信息来源");
            columnInfo.Add("Request", "需求");

            var model = new PhoneSummanyQModel
             {
                 PhoneSummany = qModel.PhoneSummany,
                 SummanyIList = _service.GetPhoneSummanyList(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml"))
             };

            // The name carries the current time down to milliseconds, 17 digits after "summary",
            // so repeated exports get distinct names.
            string fileName = "summary" + string.Format("{0:yyyyMMddHHmmssfff}", DateTime.Now) + ".xls";

            // Writes to the response and ends it.
            ExExcel<CrmPhoneSummanyModel>(model.SummanyIList, fileName, columnInfo);
        }

        /// <summary>
        /// 导出EXCEL
        /// </summary>
        /// <param name="objList"> 需要导出的集合</param>
        /// <param name="FileName">Excel的文件名</param>
        /// <param name="columnInfo">列名:对象属性</param>
        public void ExExcel<T>(List<T> objList, string FileName, Dictionary<string, string> columnInfo)
        {
            // With no columns, no rows, or no key matching a property, the method returns without
            // writing a file.
            if (columnInfo.Count == 0)
            {
                return;
            }

            if (objList.Count == 0)
            {
                return;
            }

            System.Text.StringBuilder info = new System.Text.StringBuilder(objList.Count * columnInfo.Count);

            // Properties are resolved once from the runtime type of the first row and reused for
            // every row.
            Type type = objList[0].GetType();

            List<PropertyInfo> ps = new List<PropertyInfo>();
            PropertyInfo p;

            foreach (string key in columnInfo.Keys)
            {
                p = type.GetProperty(key);

                if (p != null)
                {
                    ps.Add(p);

                    // The header row and every data row both follow the order of ps, so headers
                    // and values line up.
                    info.Append(columnInfo[key]).Append("\t");
                }
            }

            if (ps.Count == 0)
            {
                return;
            }
            info.Append("\n");

            foreach (T d in objList)
            {
                foreach (PropertyInfo property in ps)
                {
                    // Every cell ends with a tab, so each line has a trailing tab before its
                    // newline. A null value appends nothing and leaves an empty cell.
                    info.Append(property.GetValue(d, null)).Append("\t");
                }

                info.Append("\n");
            }

            HttpResponse res = HttpContext.Current.Response;

            // GB2312 is used so Chinese headers and values decode correctly on the client.
            res.ContentEncoding = System.Text.Encoding.GetEncoding("gb2312");      // 解决客户端中文乱码问题

            res.AppendHeader("Content-Disposition", "attachment;filename=" + FileName);

            res.ContentType = "application/ms-excel";

            res.Write(info);

            // Ends the response here, so nothing further is written after the table.
            res.End();
        }

        /// <summary>
        /// 修改电话小结
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult ModifyPhoneSummany(PhoneSummanyQModel qModel)
        {
            // A row is updated only when a SummanyCode is given; the reply is "success" as JSON in
            // both cases.
            if (!string.IsNullOrEmpty(qModel.PhoneSummany.SummanyCode))
            {
                _service.ModifyPhoneSummanyByCode(qModel.PhoneSummany);
            }

            return Json("success");
        }

        /// <summary>
        /// 根据电话编码查询记录
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult GetPhoneSummanyBySummanyCode(PhoneSummanyQModel qModel)
        {
            InitData();
            PhoneSummanyData();

            var model = new PhoneSummanyQModel
            {
                PhoneSummany = _service.GetPhoneSummanyBySummanyCode(qModel.PhoneSummany.SummanyCode),
                phonePageId = qModel.phonePageId
            };

            // Renders the edit view with the loaded row, carrying the caller's phonePageId
            // through.
            return View("ModifyPhoneSummany", model);
        }

        private void InitData()
        {
            // Four lookups by key; the CustomerType entry set here is later replaced by
            // PhoneSummanyData.
            ViewData["BusinessTypeCall"] = Dictionary.FindDictionary("BusinessTypeCall");
            ViewData["ProductTypeCall"] = Dictionary.FindDictionary("ProductTypeCall");
            ViewData["TypeName"] = Dictionary.FindDictionary("PhoneSummanyType");
            ViewData["CustomerType"] = Dictionary.FindDictionary("CustomerType");
        }

        /// <summary>
        /// 页面初始化数据
        /// </summary>
        private void PhoneSummanyData()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tools = new XMLTools(path);

            // Each of the five lists is built the same way: a fresh blank "please select" item
            // with an empty value, then one item per entry of the named XML section, with the key
            // as value and the value as text.
            List<SelectListItem> objList = new List<SelectListItem>();
            SelectListItem item = new SelectListItem() { Value = "", Text = "--请选择--" };

            var dictionaryList = tools.GetDictionaryList("InternationLine");
            objList.Add(item);
            foreach (SysDictionary dic in dictionaryList)
            {
                item = new SelectListItem() { Value = dic.Key, Text = dic.Value };
                objList.Add(item);
            }
            ViewData["InternationLine"] = objList;

            item = new SelectListItem() { Value = "", Text = "--请选择--" };
            // A new list and a new first item are created for each section, so no two ViewData
            // entries share list or item objects.
            objList = new List<SelectListItem>();
            objList.Add(item);
            dictionaryList = tools.GetDictionaryList("InlandLine");
            foreach (SysDictionary dic in dictionaryList)
            {
                item = new SelectListItem() { Value = dic.Key, Text = dic.Value };
                objList.Add(item);
            }
            ViewData["InlandLine"] = objList;

            item = new SelectListItem() { Value = "", Text = "--请选择--" };
            objList = new List<SelectListItem>();
            objList.Add(item);
            dictionaryList = tools.GetDictionaryList("FreeWalker");
            foreach (SysDictionary dic in dictionaryList)
            {
                item = new SelectListItem() { Value = dic.Key, Text = dic.Value };
                objList.Add(item);
            }
            ViewData["FreeWalker"] = objList;

            item = new SelectListItem() { Value = "", Text = "--请选择--" };
            objList = new List<SelectListItem>();
            objList.Add(item);
            dictionaryList = tools.GetDictionaryList("InforSource");
            foreach (SysDictionary dic in dictionaryList)
            {
                item = new SelectListItem() { Value = dic.Key, Text = dic.Value };
                objList.Add(item);
            }
            ViewData["InforSource"] = objList;

            item = new SelectListItem() { Value = "", Text = "--请选择--" };
            objList = new List<SelectListItem>();
            objList.Add(item);
            dictionaryList = tools.GetDictionaryList("CustomerType");
            foreach (SysDictionary dic in dictionaryList)
            {
                item = new SelectListItem() { Value = dic.Key, Text = dic.Value };
                objList.Add(item);
            }
            ViewData["CustomerType"] = objList;
        }

        public ActionResult jPlayer(string Title)
        {
            // Renders the view named by convention, with no model.
            return View();
        }
    }
}
