/*
 * Maintains the destination hierarchy: top-level areas, nations under an area, and foreign and
 * inland destinations under a nation or province. All reads and writes go through one
 * CommAreaService, and every insert, inland ones included, uses its AddForeignArea with a
 * different Type and ParentCode. Listing actions pass a code and a mode number to
 * GetForeignDestinationByArea or GetInlandDestinationByArea and render the ForeignAreaList or
 * InlandAreaList view, ten rows per page. After an insert, the action returns a refreshed list so
 * the client can redraw without a second request. CreateJavaScript regenerates the client-side
 * destination data files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Biz.Vacation;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Core.Tools;
using BELTETRA.Biz.Common;

namespace Vacation.Controllers
{
    /// <summary>
    /// 公共Controller
    /// </summary>
    public class CommAreaController : BaseController
    {
        /// <summary>
        /// 公共Service
        /// </summary>
        private readonly CommAreaService _service;
        #region Constrt
        /// <summary>
        /// 初始化Service
        /// </summary>
        public CommAreaController()
        {
            // The one service instance is shared by every action of this controller.
            _service = new CommAreaService();
        }
        #endregion

        #region 目的地

        /// <summary>
        /// 初始化国外的区域
        /// </summary>
        private ActionResult InitForeignAreaData()
        {
            // Builds a drop-down from the type-0 areas. A blank first item leaves nothing
            // preselected, then each area follows with its name as text and its code as value.
            IList<CommAreaModel> list = _service.GetAreaByType(new CommAreaModel { Type = 0 });
            var listSelect = new List<SelectListItem> { new SelectListItem() };
            listSelect.AddRange(list.Select(tmp => new SelectListItem { Text = tmp.AreaName, Value = tmp.Code }));
            ViewData["ForeignAreaList"] = listSelect;
            // The drop-down goes into ViewData for page setup, while the raw list is returned as
            // JSON. AddForeignArea returns this JSON so the client gets the updated area list.
            return Json(list);
        }

        /// <summary>
        /// 初始化国内区域
        /// </summary>
        public ActionResult InitInlandAreaData()
        {
            // Same steps as InitForeignAreaData, but for type-11 areas, stored under
            // InlandAreaList.
            IList<CommAreaModel> list = _service.GetAreaByType(new CommAreaModel { Type = 11 });

            var listSelect = new List<SelectListItem> { new SelectListItem() };
            listSelect.AddRange(list.Select(tmp => new SelectListItem { Text = tmp.AreaName, Value = tmp.Code }));
            ViewData["InlandAreaList"] = listSelect;
            return Json(list);
        }

        /// <summary>
        /// 增加目的地页面初始化
        /// </summary>
        /// <returns></returns>
        public ActionResult AddDestination()
        {
            // Both are called only for their ViewData side effect; their JSON results are
            // discarded.
            InitForeignAreaData();
            InitInlandAreaData();

            //国外
            var qModel = new CommAreaQModel
                             {
                                 ForeignDestinationList = _service.GetForeignDestinationByArea("", 1, 1, 10),
                                 InlandDestinationList = _service.GetInlandDestinationByArea("", 1, 1, 10)
                             };

            // Both lists start at page 1 with ten rows, an empty code and mode 1, the same
            // arguments the paging actions use for the unfiltered list.
            return View("AddDestination", qModel);
        }

        /// <summary>
        /// 获取国家
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult GetForeignNation(string code)
        {
            // Nations are the type-10 rows whose parent is the given area code.
            IList<CommAreaModel> list = _service.GetAreaByType(10, code);

            return Json(list);
        }

        /// <summary>
        /// 增加地区
        /// </summary>
        /// <returns></returns>
        public ActionResult AddForeignArea(string value)
        {
            var areaModel = new CommAreaModel { AreaName = value, Type = 0 };

            _service.AddForeignArea(areaModel);

            // The response is the full refreshed area list, not only the new row.
            return InitForeignAreaData();
        }

        /// <summary>
        /// 增加国家
        /// </summary>
        /// <returns></returns>
        public ActionResult AddForeignNation(CommAreaQModel model)
        {
            var areaModel = new CommAreaModel
            {
                Type = 10,
                ParentCode = model.ParentCode,
                AreaName = model.Value
            };

            _service.AddForeignArea(areaModel);

            // Returns all nations under the same parent, so the client's nation list includes the
            // new one.
            return GetForeignNation(model.ParentCode);
        }

        /// <summary>
        /// 增加目的地
        /// </summary>
        /// <returns></returns>
        public ActionResult AddForeignDestination(CommAreaQModel model)
        {
            // The pinyin for the name is looked up through the mapping file under ~/XMLDocument.
            // It is stored with the row alongside the fixed DistrictCode, type 13, and the
            // selected nation as parent.
            var tools = new XMLTools(Server.MapPath("~/XMLDocument/PinYin.XML"));
            string pinyin = tools.ConvertPinYin(model.ForeignDestination.AreaName);

            var foreignModel = new CommAreaModel
            {
                DistrictCode = "12",
                Type = 13,
                AreaName = model.ForeignDestination.AreaName,
                PinYin = pinyin,
                ParentCode = model.ForeignNation.Code
            };

            _service.AddForeignArea(foreignModel);

            // An empty code and type give the unfiltered first page, so the new destination is
            // shown in a list that ignores any filter chosen before.
            return ForeignFilterData("", "");
        }

        /// <summary>
        /// 翻页
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult ForeignPaging(CommAreaQModel model)
        {
            // With an area and a nation code that is not the text "null", the list is filtered by
            // nation (mode 3). With only an area it is filtered by area (mode 2), and otherwise it
            // is unfiltered (mode 1). For example, area "A1" with nation "null" lists the
            // requested page of area A1.
            if (!model.ForeignAreaModel.Code.IsNullOrEmpty() && !model.ForeignNation.Code.IsNullOrEmpty() && model.ForeignNation.Code != "null")
            {
                model.ForeignDestinationList = _service.GetForeignDestinationByArea(model.ForeignNation.Code, 3, model.PagedSetting.PagedIndex, 10);
            }
            else if (!model.ForeignAreaModel.Code.IsNullOrEmpty())
            {
                model.ForeignDestinationList = _service.GetForeignDestinationByArea(model.ForeignAreaModel.Code, 2, model.PagedSetting.PagedIndex, 10);
            }
            else
            {
                model.ForeignDestinationList = _service.GetForeignDestinationByArea("", 1, model.PagedSetting.PagedIndex, 10);
            }

            return View("ForeignAreaList", model);
        }

        /// <summary>
        /// 筛选地区数据
        /// </summary>
        /// <param name="code"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public ActionResult ForeignFilterData(string code, string type)
        {
            var model = new CommAreaQModel();

            // The filter type maps to the mode number plus one: empty gives mode 1, "1" gives mode
            // 2 by area, and "2" gives mode 3 by nation. Any other value leaves the list unset.
            // Results always start at page 1.
            if (type.IsNullOrEmpty())
            {
                model.ForeignDestinationList = _service.GetForeignDestinationByArea("", 1, 1, 10);
            }

            if (type == "2")
            {
                model.ForeignDestinationList = _service.GetForeignDestinationByArea(code, 3, 1, 10);
            }

            if (type == "1")
            {
                model.ForeignDestinationList = _service.GetForeignDestinationByArea(code, 2, 1, 10);
            }

            return View("ForeignAreaList", model);
        }
        #endregion

        #region 国内目的地

        /// <summary>
        /// 获取省份
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult GetInlandNation(string code)
        {
            // Provinces come from GetBackDestination rather than GetAreaByType, keyed by the
            // chosen area code.
            IList<CommAreaModel> list = _service.GetBackDestination(code);
            return Json(list);
        }

        /// <summary>
        /// 增加目的地
        /// </summary>
        /// <returns></returns>
        public ActionResult AddInlandDestination(CommAreaQModel model)
        {
            // Built the same way as a foreign destination, but with type 14 and the selected
            // province as parent, and still saved through AddForeignArea.
            var tools = new XMLTools(Server.MapPath("~/XMLDocument/PinYin.XML"));
            string pinyin = tools.ConvertPinYin(model.InlandDestination.AreaName);

            var inlandModel = new CommAreaModel
            {
                DistrictCode = "12",
                Type = 14,
                AreaName = model.InlandDestination.AreaName,
                PinYin = pinyin,
                ParentCode = model.InlandProvinceModel.Code
            };

            _service.AddForeignArea(inlandModel);

            // Returns the unfiltered first page of inland destinations after the insert.
            return InlandFilterData("", "");
        }

        /// <summary>
        /// 翻页
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult InlandPaging(CommAreaQModel model)
        {
            // Same mode choice as ForeignPaging, using the inland area and province codes.
            if (!model.InlandAreaModel.Code.IsNullOrEmpty() && !model.InlandProvinceModel.Code.IsNullOrEmpty() && model.InlandProvinceModel.Code != "null")
            {
                model.InlandDestinationList = _service.GetInlandDestinationByArea(model.InlandProvinceModel.Code, 3, model.PagedSetting.PagedIndex, 10);
            }
            else if (!model.InlandAreaModel.Code.IsNullOrEmpty())
            {
                model.InlandDestinationList = _service.GetInlandDestinationByArea(model.InlandAreaModel.Code, 2, model.PagedSetting.PagedIndex, 10);
            }
            else
            {
                model.InlandDestinationList = _service.GetInlandDestinationByArea("", 1, model.PagedSetting.PagedIndex, 10);
            }

            return View("InlandAreaList", model);
        }

        /// <summary>
        /// 筛选地区数据
        /// </summary>
        /// <param name="code"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public ActionResult InlandFilterData(string code, string type)
        {
            var model = new CommAreaQModel();

            // Same type-to-mode mapping as ForeignFilterData, applied to inland destinations.
            if (type.IsNullOrEmpty())
            {
                model.InlandDestinationList = _service.GetInlandDestinationByArea("", 1, 1, 10);
            }

            if (type == "2")
            {
                model.InlandDestinationList = _service.GetInlandDestinationByArea(code, 3, 1, 10);
            }

            if (type == "1")
            {
                model.InlandDestinationList = _service.GetInlandDestinationByArea(code, 2, 1, 10);
            }

            return View("InlandAreaList", model);
        }
        #endregion 

        #region JS

        /// <summary>
        /// 生成JS
        /// </summary>
        /// <returns></returns>
        public string CreateJavaScript()
        {
            // Set before any work, so even the "false" failure text is sent with this content
            // type.
            Response.ContentType = "application/octet-stream";
            // The token is computed from the current time before generation starts and is returned
            // only on success; a failure returns the literal "false" after logging.
            string resultStr = Crypto.EnCodeString(DateTime.Now.ToString());

            var service = new JavaScriptService();

            try
            {
                // The generated files are written under the site's Scripts/Data folder.
                service.CreateBackDestinationJsData(Server.MapPath("~/Scripts/Data"));

                return resultStr;
            }
            catch (Exception pe)
            {
                pe.WriteLog();
                return "false";
            }
        }
        #endregion

        #region 验证地名

        /// <summary>
        /// 验证地名
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string ProvingAreaName(string value)
        {
            // Answers "true" when the service check returns true and an empty string otherwise, so
            // a caller tests for the text "true".
            if (_service.ProvingAreaName(value))
            {
                return "true";
            }

            return "";
        }

        /// <summary>
        /// 验证地名
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string ProvingInlandAreaName(string value)
        {
            // Same reply format as ProvingAreaName, using the inland check.
            if (_service.ProvingInlandAreaName(value))
            {
                return "true";
            }

            return "";
        }

        #endregion

        #region 查询

        /// <summary>
        /// 范围查询国外目的地
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ActionResult QueryForeignName(string value)
        {
            var model = new CommAreaQModel();
            // No paging is applied; everything the service returns for the value is rendered at
            // once.
            model.ForeignDestinationList = _service.QueryForeignAreaByValue(value);

            return View("ForeignAreaList", model);
        }


        /// <summary>
        /// 范围查询国内目的地
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public ActionResult QueryInlandName(string value)
        {
            var model = new CommAreaQModel();
            // Same as QueryForeignName, for inland destinations.
            model.InlandDestinationList = _service.QueryInlandAreaByValue(value);

            return View("InlandAreaList", model);
        }

        #endregion
    }
}
