/*
 * Serves the group search pages and the quota-management export. Search actions turn an optional
 * isRole value into filter defaults and a view name, load dropdown lists into ViewData from the
 * dictionary XML through the private Init helpers, and ask TeamOPManagerService for groups.
 * First-load actions always request page 1 with 10 rows, while the paging actions read
 * PagedSetting from the posted model. SearchTeamPageExcel fetches the list without paging values,
 * fills a spreadsheet XML template with one row block per group and hands the text to
 * ResponseExcel, which sends it as a download. Failures are logged under an action label and
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BELTETRA.Core.Web;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.QModel;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using BELTETRA.NewModels.Model.Vacation;
using System.Web.Mvc;
using System.IO;
using BELTETRA.Model.System;
using System.Web.UI;
namespace Vacation.Controllers.Group
{
    /// <summary>
    /// 团查询
    /// </summary>
    public class TeamSearchController:BaseController
    {
        /// <summary>
        /// Created in the constructor and used by every action of this controller instance for list
        /// and history lookups.
        /// </summary>
        private TeamOPManagerService _teamOPService;


        public TeamSearchController()
        {

            _teamOPService = new TeamOPManagerService();

        }

        /// <summary>
        /// First load of a group search page. isRole picks the filter defaults and the view: 3 adds
        /// the approval-status dropdown and fixes OrdersNum and ProductType, while 0 fixes
        /// ProductType only. Values 1, 2 and 3 choose their own views; 0, null or any other value
        /// falls through to TeamSearch. The filter is a fresh TeamGroupModel carrying only those
        /// defaults.
        /// </summary>
        public ActionResult ModifyTeam(TeamSearchQModel qmodel,Nullable<int> isRole)
        {
            try
            {
                // Line-class and group-state dropdowns are loaded before any branch, so every view
                // returned here can bind them.
                InitData();
                TeamGroupModel tgm = new TeamGroupModel();
               
                // isRole is nullable and comparisons with null are false, so a missing value takes
                // the else branch and, not being 0, leaves ProductType unset.
                if (isRole ==3)
                {
                    //订单>出团团团查询
                    //审批状态:待审批，产品类型:机票
                    InitDataCheckIsRole();
                    
                      tgm.OrdersNum = 1;
                      tgm.ProductType = 5;
                }
                else {
                    if(isRole==0)
                       tgm.ProductType = 1;
                }
                TeamSearchQModel q = new TeamSearchQModel();
                // Always the first page of 10 rows; later pages come through QueryTeamPage, which
                // reads PagedSetting instead.
                q.TeamGroupList = _teamOPService.GetTeamList(tgm, Server.MapPath("~/XMLDocument/Dictionary.xml"), 1, 10);
                if (isRole == 1)
                {
                    return View("../Group/TeamSearch/TeamProSearch", q);
                }
                else if (isRole == 2)
                {
                    return View("../Group/TeamSearch/TeamHistory", q);
                }
                else if (isRole == 3)
                {
                    return View("../Group/TeamSearch/OutTeamSearch", q);
                }
                else
                {
                    return View("../Group/TeamSearch/TeamSearch", q);
                }
                
            }
            catch (Exception ex)
            {
                // Logged under the search label and rethrown, so the request fails with the
                // exception rather than returning a view here.
                ex.WriteLog("团查询", LogMessageType.FAIL);
                throw ex;
            }
        }
    
        /// <summary>
        /// Paging and filtering counterpart of ModifyTeam. It applies the same isRole defaults,
        /// overwriting any posted OrdersNum or ProductType for roles 3 and 0. It then fetches the
        /// page named by PagedSetting and returns the list-only view for that role. InitData is not
        /// called here, so these list views receive no LineClassList or TramStateList; only role 3
        /// gets ApprovalStatusList.
        /// </summary>
        public ActionResult QueryTeamPage(TeamSearchQModel qmodel, Nullable<int> isRole)
        {
            try
            {
                // A post with no filter fields leaves TeamGroupModel null; an empty one is put in
                // its place so the role defaults can be written and the service gets a non-null
                // filter.
                if (qmodel.TeamGroupModel == null) qmodel.TeamGroupModel = new TeamGroupModel();
                if (isRole == 3)
                {
                    //订单>出团团团查询
                    //审批状态:待审批，产品类型:机票
                    InitDataCheckIsRole();
                    qmodel.TeamGroupModel.OrdersNum = 1;
                    qmodel.TeamGroupModel.ProductType = 5;
                }
                else {
                    if(isRole==0)
                       qmodel.TeamGroupModel.ProductType = 1;
                }
                // PagedSetting is read without a null check, so the posted model must carry paging
                // values; for example, PagedIndex 2 with PagedSize 10 asks the service for the
                // second page of ten.
                TeamSearchQModel tmodel = new TeamSearchQModel()
                {
                    TeamGroupList = _teamOPService.GetTeamList(qmodel.TeamGroupModel, Server.MapPath("~/XMLDocument/Dictionary.xml"),
                                                            qmodel.PagedSetting.PagedIndex, qmodel.PagedSetting.PagedSize)
                };

                if (isRole == 1)
                {
                    return View("../Group/TeamSearch/TeamProList", tmodel);
                }
                else if (isRole == 2)
                {
                   return View("../Group/TeamSearch/TeamHistoryList", tmodel);
                }
                else if (isRole == 3)
                {
                    return View("../Group/TeamSearch/OutTeamList", tmodel);
                }
                else
                {
                    return View("../Group/TeamSearch/TeamLsit", tmodel);
                }
               
            }
            catch (Exception ex)
            {
                ex.WriteLog("团查询", LogMessageType.FAIL);
                throw ex;
            }
        }
        /// <summary>
        /// 初始化出团状态
        /// 初始化 线路分类
        /// </summary>
        private void InitData()
        {
            // Each helper maps the same dictionary file and builds a list headed by a prompt item
            // with an empty Value, so choosing the prompt posts an empty value.
            string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xml = new XMLTools(xmlPath);
            List<SelectListItem> list = new List<SelectListItem>();

            SelectListItem firstItem = new SelectListItem() { Value = "", Text = "--请选择--" };
            // Entries of the LineClass section become options in the order GetDictionaryList
            // returns them, with Key as value and Value as text; an empty section leaves only the
            // prompt item.
            IList<SysDictionary> LineClass = xml.GetDictionaryList("LineClass");
            list.Add(firstItem);
            foreach (SysDictionary item in LineClass)
            {
                firstItem = new SelectListItem() { Value = item.Key, Text = item.Value };
                list.Add(firstItem);
            }
            ViewData["LineClassList"] = list;

            List<SelectListItem> stateList = new List<SelectListItem>();

            SelectListItem stateItem = new SelectListItem() { Value = "", Text = "--请选择--" };
            IList<SysDictionary> IsGroup = xml.GetDictionaryList("IsGroup");
            stateList.Add(stateItem);
            foreach (SysDictionary item in IsGroup)
            {
                stateItem = new SelectListItem() { Value = item.Key, Text = item.Value };
                stateList.Add(stateItem);
            }
            // Stored under TramStateList although read from the IsGroup section; views must use
            // this key.
            ViewData["TramStateList"] = stateList;
        }

        /// <summary>
        /// Adds ApprovalStatusList the same way; only the role-3 paths of ModifyTeam and
        /// QueryTeamPage call it.
        /// </summary>
        private void InitDataCheckIsRole()
        {
            string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xml = new XMLTools(xmlPath);
            List<SelectListItem> list = new List<SelectListItem>();

            SelectListItem firstItem = new SelectListItem() { Value = "", Text = "--请选择--" };
            IList<SysDictionary> ApprovalStatus = xml.GetDictionaryList("ApprovalStatus");
            list.Add(firstItem);
            foreach (SysDictionary item in ApprovalStatus)
            {
                firstItem = new SelectListItem() { Value = item.Key, Text = item.Value };
                list.Add(firstItem);
            }
            ViewData["ApprovalStatusList"] = list;
        }
        /// <summary>
        /// 初始化产品类型
        /// </summary>
        private void InitProductType()
        {
            // Only ModifySearchTeam calls this, so ProductTypeList exists only on the
            // quota-management search page.
            string xmlPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xml = new XMLTools(xmlPath);
            List<SelectListItem> list = new List<SelectListItem>();
            SelectListItem firstItem = new SelectListItem() { Value = "", Text = "--请选择--" };
            IList<SysDictionary> ProductType = xml.GetDictionaryList("ProductType");
            list.Add(firstItem);
            foreach (SysDictionary item in ProductType)
            {
                firstItem = new SelectListItem() { Value = item.Key, Text = item.Value };
                list.Add(firstItem);
            }
            ViewData["ProductTypeList"] = list;
        }

        /// <summary>
        /// Loads the operation history for the group identified by code and renders it in the
        /// OperateHistory view. GetTeamHispory below runs the same lookup for the
        /// TeamOperateHistory view.
        /// </summary>
        public ActionResult QueryTeamHispory(string code)
        {
            try
            {
                TeamSearchQModel tmodel = new TeamSearchQModel()
                {
                    TeamHistoryList = _teamOPService.SearchTeamHistory(code, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
                return View("../Group/TeamSearch/OperateHistory", tmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查看操作历史", LogMessageType.FAIL);
                throw ex;
            }
        }
        /// <summary>
        /// 修改团时得到团的操作历史记录
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult GetTeamHispory(string code)
        {
            try
            {
                TeamSearchQModel tmodel = new TeamSearchQModel()
                {
                    TeamHistoryList = _teamOPService.SearchTeamHistory(code, Server.MapPath("~/XMLDocument/Dictionary.xml"))
                };
           
                return View("../Group/TeamSearch/TeamOperateHistory", tmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查看操作历史", LogMessageType.FAIL);
                throw ex;
            }
        }
        #region 配额管理

        /// <summary>
        /// 配额管理--查询、修改团初始化
        /// </summary>
        /// <returns></returns>
        public ActionResult ModifySearchTeam(TeamSearchQModel qmodel)
        {

            try
            {
                InitData();
                InitProductType();
                TeamGroupModel tgm = new TeamGroupModel();
                // The initial list filters on IsPManage 1 and on the signed-in user's name from
                // GlobalContext, and it uses GetTeamListNew rather than GetTeamList.
                tgm.IsPManage = 1;
                tgm.PManageUserName = GlobalContext.Current.UserInfo.Name;

                // The returned TeamGroupModel holds only the user name as the view's initial
                // filter value. The IsPManage value set on tgm is not part of it, so later
                // SearchTeamPage calls use only what the request posts.
                TeamSearchQModel q = new TeamSearchQModel()
                    {
                        TeamGroupList = _teamOPService.GetTeamListNew(tgm, Server.MapPath("~/XMLDocument/Dictionary.xml"),1,10),
                         TeamGroupModel = new TeamGroupModel()
                         {
                             PManageUserName = GlobalContext.Current.UserInfo.Name
                         }
                    };
                  return View("../Group/TeamPM/ProTeamSearch", q); 
                

            }
            catch (Exception ex)
            {
                ex.WriteLog("查询团（配额查看）初始化", LogMessageType.FAIL);
                throw ex;
            }
        }
        /// <summary>
        /// 查询团分页方法
        /// </summary>
        /// <param name="qmodel"></param>
        /// <returns></returns> 
        public ActionResult SearchTeamPage(TeamSearchQModel qmodel)
        {
            try
            {
                // Uses the same empty-filter fallback as QueryTeamPage. GetTeamListNew receives
                // the page from PagedSetting, and only the ProTeamList fragment is returned,
                // without dropdown ViewData.
                if (qmodel.TeamGroupModel == null) qmodel.TeamGroupModel = new TeamGroupModel();
                TeamSearchQModel tmodel = new TeamSearchQModel()
                {
                    TeamGroupList = _teamOPService.GetTeamListNew(qmodel.TeamGroupModel, Server.MapPath("~/XMLDocument/Dictionary.xml"),
                                                            qmodel.PagedSetting.PagedIndex, qmodel.PagedSetting.PagedSize)
                };

                return View("../Group/TeamPM/ProTeamList", tmodel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查询团（配额查看）", LogMessageType.FAIL);
                throw ex;
            }
        }


        /// <summary>
        /// Builds the quota export from query-string text. Each non-empty argument is converted and
        /// copied onto the filter, and empty ones leave the field at its default. Dates and numbers
        /// go through Convert, so text that does not parse raises FormatException, which the catch
        /// logs and rethrows before any output is written.
        /// </summary>
        public void SearchTeamPageExcel(string TramNum, string EndDate, string StateDate, string ProductName, string ProductCode, string RouteType, string TramState, string BackEndDate, string BackStateDate, string PManageUserName)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                
                  TeamSearchQModel qmodel = new TeamSearchQModel();
                TeamGroupModel tgm = new TeamGroupModel();
                if (!string.IsNullOrEmpty(TramNum)) tgm.TramNum = TramNum;
                if (!string.IsNullOrEmpty(EndDate)) tgm.EndDate = Convert.ToDateTime(EndDate);
                if (!string.IsNullOrEmpty(StateDate))
                    tgm.StateDate = Convert.ToDateTime(StateDate);
                if (!string.IsNullOrEmpty(ProductName)) tgm.ProductName = ProductName;
                if (!string.IsNullOrEmpty(ProductCode)) tgm.ProductCode = ProductCode;
                if (!string.IsNullOrEmpty(RouteType))
                    tgm.RouteType = Convert.ToInt32(RouteType);
                if (!string.IsNullOrEmpty(TramState))
                    tgm.TramState = Convert.ToInt32(TramState);
                if (!string.IsNullOrEmpty(BackEndDate)) tgm.BackEndDate = Convert.ToDateTime(BackEndDate);
                if (!string.IsNullOrEmpty(BackStateDate)) tgm.BackStateDate = Convert.ToDateTime(BackStateDate);
                if (!string.IsNullOrEmpty(PManageUserName)) tgm.PManageUserName = PManageUserName;
                qmodel.TeamGroupModel = tgm;

                // No page index or size is passed, so the export covers whatever GetTeamListNew
                // returns for calls without paging values, not one screen page.
                TeamSearchQModel tmodel = new TeamSearchQModel()
                {
                    TeamGroupList = _teamOPService.GetTeamListNew(qmodel.TeamGroupModel, Server.MapPath("~/XMLDocument/Dictionary.xml"),
                                                            null, null)
                };
                // The template is read from disk on each export. It must contain the ${TableStart}
                // and ${Table} placeholders; if one is missing, its Replace simply changes
                // nothing.
                string temp = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/GroupHotChannels.xml"));
                StringBuilder strb = new StringBuilder();
                strb.Append(temp);
                // Declares 13 columns, the width every full row below writes: 5 group fields, 3
                // quota totals and 5 per-channel fields.
                string str = "<Table ss:ExpandedColumnCount=\"13\"  x:FullColumns=\"1\"   x:FullRows=\"1\">";
                strb.Replace("${TableStart}", str);
                // A null list replaces ${Table} with an empty string, giving a sheet with only the
                // template's own content.
                if (tmodel.TeamGroupList != null)
                {

                    int rowspan = 0;//合并行数
                    int BasicQuota = 0;//基本配额
                    int UsedQuota = 0;//已使用配额
                    int AvailableQuota = 0;//可使用配额
                    Int32 i = 0;
                    foreach (TeamGroupModel model in tmodel.TeamGroupList)
                    {
                        // A group with several channels becomes a block of rows. Its 8 shared
                        // cells use MergeDown rowspan - 1 so they span the block, and each channel
                        // gets its own row. For 3 channels MergeDown is 2, the first row carries
                        // channel 1, and two more rows carry channels 2 and 3.
                        rowspan = model.HotChannels.Count;
                        if (rowspan > 1)
                        {
                            sb.Append("<Row ss:AutoFitHeight=\"0\">\n");
                            // Product and channel names go through SecurityElement.Escape, so
                            // characters such as < and & do not break the spreadsheet XML.
                            sb.Append("\t<Cell ss:MergeDown=\"" + (rowspan - 1) + "\"><Data  ss:Type=\"String\">" + System.Security.SecurityElement.Escape(model.ProductName) + "</Data></Cell>\n");
                            sb.Append("\t<Cell ss:MergeDown=\"" + (rowspan - 1) + "\"><Data ss:Type=\"String\">" + model.TramNum + "</Data></Cell>\n");
                            sb.Append("\t<Cell ss:MergeDown=\"" + (rowspan - 1) + "\"><Data  ss:Type=\"String\">" + BELTETRA.Core.Tools.Convertor.ToDateFormat(model.LeaveDate) + "</Data></Cell>\n");
                            sb.Append("\t<Cell ss:MergeDown=\"" + (rowspan - 1) + "\"><Data  ss:Type=\"String\">" + BELTETRA.Core.Tools.Convertor.ToDateFormat(model.StopDate) + "</Data></Cell>\n");
                            sb.Append("\t<Cell ss:MergeDown=\"" + (rowspan - 1) + "\"><Data  ss:Type=\"String\">" + model.MinClusteringNum + "</Data></Cell>\n");
                            // Totals are reset for each group. The basic total includes floating
                            // quota: channels with basic 10, floating 2 and basic 5, floating 0
                            // give 17. Used and available are plain sums.
                            BasicQuota = 0;
                            UsedQuota = 0;
                            AvailableQuota = 0;
                            foreach (HotChannelsModel hmodel in model.HotChannels)
                            {
                                BasicQuota += hmodel.HotQuotaModel.BasicQuota + hmodel.HotQuotaModel.FloatingQuota;
                                UsedQuota += hmodel.HotQuotaModel.UsedQuota;
                                AvailableQuota += hmodel.HotQuotaModel.AvailableQuota;
                            }
                            // Every cell is typed String, including the quota counts, so the
                            // spreadsheet holds them as text.
                            sb.Append("\t<Cell ss:MergeDown=\"" + (rowspan - 1) + "\"><Data  ss:Type=\"String\">" + BasicQuota + "</Data></Cell>\n");
                            sb.Append("\t<Cell ss:MergeDown=\"" + (rowspan - 1) + "\"><Data  ss:Type=\"String\">" + UsedQuota + "</Data></Cell>\n");
                            sb.Append("\t<Cell ss:MergeDown=\"" + (rowspan - 1) + "\"><Data  ss:Type=\"String\">" + AvailableQuota + "</Data></Cell>\n");
                            // i records that the first channel is already in the block's first
                            // row: this loop writes one channel, sets i to 1 and breaks.
                            i = 0;
                            foreach (HotChannelsModel hmodel in model.HotChannels)
                            {
                                i = 1;
                                sb.Append("\t<Cell><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(hmodel.ChannelsName) + "</Data></Cell>\n");
                                sb.Append("\t<Cell><Data ss:Type=\"String\">" + hmodel.HotQuotaModel.BasicQuota + "</Data></Cell>\n");
                                sb.Append("\t<Cell><Data ss:Type=\"String\">" + hmodel.HotQuotaModel.FloatingQuota + "</Data></Cell>\n");
                                sb.Append("\t<Cell><Data ss:Type=\"String\">" + hmodel.HotQuotaModel.UsedQuota + "</Data></Cell>\n");
                                sb.Append("\t<Cell><Data ss:Type=\"String\">" + hmodel.HotQuotaModel.AvailableQuota + "</Data></Cell>\n");
                                break;
                            }
                            sb.Append("</Row>\n");
                            // This second pass skips the first channel while i is 1. After that i
                            // keeps counting, so each remaining channel gets one new row.
                            foreach (HotChannelsModel hmodel in model.HotChannels)
                            {
                                if (i == 1)
                                {
                                    i++;
                                    continue;
                                }
                                else
                                {
                                    sb.Append("<Row ss:AutoFitHeight=\"0\">\n");
                                    // ss:Index 9 starts the row at column 9, because columns 1 to
                                    // 8 are still covered by the merged cells of the block's first
                                    // row.
                                    sb.Append("\t<Cell ss:Index=\"9\"><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(hmodel.ChannelsName) + "</Data></Cell>\n");
                                    sb.Append("\t<Cell><Data ss:Type=\"String\">" + hmodel.HotQuotaModel.BasicQuota + "</Data></Cell>\n");
                                    sb.Append("\t<Cell><Data ss:Type=\"String\">" + hmodel.HotQuotaModel.FloatingQuota + "</Data></Cell>\n");
                                    sb.Append("\t<Cell><Data ss:Type=\"String\">" + hmodel.HotQuotaModel.UsedQuota + "</Data></Cell>\n");
                                    sb.Append("\t<Cell><Data ss:Type=\"String\">" + hmodel.HotQuotaModel.AvailableQuota + "</Data></Cell>\n");
                                    sb.Append("</Row>\n");
                                    i++;
                                }
                            }
                        }
                        else
                        {
                            // Zero or one channel gives one plain row with no merging. With one
                            // channel the row has all 13 cells; with none it stops after the 8
                            // group and total cells, and the totals are 0.
                            sb.Append("<Row ss:AutoFitHeight=\"0\">\n");
                            sb.Append("\t<Cell><Data  ss:Type=\"String\">" + System.Security.SecurityElement.Escape(model.ProductName) + "</Data></Cell>\n");
                            sb.Append("\t<Cell><Data  ss:Type=\"String\">" + model.TramNum + "</Data></Cell>\n");
                            sb.Append("\t<Cell><Data  ss:Type=\"String\">" + BELTETRA.Core.Tools.Convertor.ToDateFormat(model.LeaveDate) + "</Data></Cell>\n");
                            sb.Append("\t<Cell><Data  ss:Type=\"String\">" + BELTETRA.Core.Tools.Convertor.ToDateFormat(model.StopDate) + "</Data></Cell>\n");
                            sb.Append("\t<Cell><Data  ss:Type=\"String\">" + model.MinClusteringNum + "</Data></Cell>\n");
                            BasicQuota = 0;
                            UsedQuota = 0;
                            AvailableQuota = 0;
                            foreach (HotChannelsModel hmodel in model.HotChannels)
                            {
                                BasicQuota += hmodel.HotQuotaModel.BasicQuota + hmodel.HotQuotaModel.FloatingQuota;
                                UsedQuota += hmodel.HotQuotaModel.UsedQuota;
                                AvailableQuota += hmodel.HotQuotaModel.AvailableQuota;
                            }
                            sb.Append("\t<Cell><Data ss:Type=\"String\">" + BasicQuota + "</Data></Cell>\n");
                            sb.Append("\t<Cell><Data ss:Type=\"String\">" + UsedQuota + "</Data></Cell>\n");
                            sb.Append("\t<Cell><Data ss:Type=\"String\">" + AvailableQuota + "</Data></Cell>\n");
                            foreach (HotChannelsModel hmodel in model.HotChannels)
                            {
                                sb.Append("\t<Cell><Data ss:Type=\"String\">" + System.Security.SecurityElement.Escape(hmodel.ChannelsName) + "</Data></Cell>\n");
                                sb.Append("\t<Cell><Data ss:Type=\"String\">" + hmodel.HotQuotaModel.BasicQuota + "</Data></Cell>\n");
                                sb.Append("\t<Cell><Data ss:Type=\"String\">" + hmodel.HotQuotaModel.FloatingQuota + "</Data></Cell>\n");
                                sb.Append("\t<Cell><Data ss:Type=\"String\">" + hmodel.HotQuotaModel.UsedQuota + "</Data></Cell>\n");
                                sb.Append("\t<Cell><Data ss:Type=\"String\">" + hmodel.HotQuotaModel.AvailableQuota + "</Data></Cell>\n");
                            }
                            sb.Append("</Row>\n");
                        }
                    }
                }
                strb.Replace("${Table}", sb.ToString());
                // The file name is fixed, and ResponseExcel ends the response, so nothing can be
                // written after this call.
                ResponseExcel("backup.xls", strb);
            }
            catch (Exception ex)
            {
                ex.WriteLog("查询团（配额查看）excel导出", LogMessageType.FAIL);
                throw ex;
            }
        }
        /// <summary>
        /// Sends the text as a file download through the current HttpContext. It marks the body as
        /// UTF-8 with an Excel content type and an attachment disposition, writes the whole text,
        /// and calls Response.End to stop further processing of the request. Being static, it
        /// relies on HttpContext.Current and so works only on a request thread.
        /// </summary>
        public static void ResponseExcel(string fileName, StringBuilder strb)
        {
            System.Web.HttpContext context = System.Web.HttpContext.Current;

            // Clearing first keeps any output already buffered for this request out of the
            // downloaded file.
            context.Response.Clear();
            context.Response.Buffer = true;
            context.Response.Charset = "UTF-8";
            context.Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            context.Response.ContentEncoding = Encoding.GetEncoding("UTF-8");
            context.Response.ContentType = "application/ms-excel";
            context.Response.Write(strb.ToString());
            context.Response.End();
        }
        #endregion
    }
}
