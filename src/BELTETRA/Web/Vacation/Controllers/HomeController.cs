/*
 * Serves the vacation site's frame pages and keeps an in-memory roster of call-center agents.
 * AmanyOcxInboundCall is the only writer: it adds, updates or removes an agent by code in the
 * static AgentList. Left, CallCenterAgentList and CallCenterAgentListUc only read the roster. Each
 * of them copies it under the same lock into a CallCenterQModel before rendering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.Mvc;
using System.Web.Routing;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;



namespace BELTETRA.Web.Vacation.Controllers
{
    public class HomeController : BELTETRA.Web.MVC.Controllers.BaseController
    {
        /// <summary>
        /// 度假旅游Default页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Default()
        {
            return View();
        }

        public ActionResult Main()
        {
            return View();
        }


        /// <summary>
        /// Static, so one roster is shared by every request and controller instance in the
        /// application and lives only in memory, starting empty after each restart. Every read and
        /// write in this class locks on the list itself.
        /// </summary>
        private static List<CallCenterModel> AgentList = new List<CallCenterModel>();
        private static String leftMark = "";
        /// <summary>
        /// 顶部左侧显示
        /// </summary>
        /// <returns></returns>
        public ActionResult Left()
        {
            try
            {
                leftMark = "11";
                CallCenterQModel qModel = new CallCenterQModel();
                // ToList takes a snapshot inside the lock, so the view renders a copy that later
                // status updates cannot change mid-iteration; Ajax calls get only the AgentList
                // partial.
                lock (AgentList) qModel.AgentLsit = AgentList.ToList();
                if (Request.IsAjaxRequest())
                    return View("../CallCenter/AgentList", qModel);
                else
                    return View(qModel);
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so the caller still sees the failure.
                ex.WriteLog("错误", LogMessageType.Error);
                throw;
            }
        }
        
        /// <summary>
        /// 底部显示
        /// </summary>
        /// <returns></returns>
        public ActionResult Footer()
        {
            return View();
        }

        /// <summary>
        /// 头部显示
        /// </summary>
        /// <returns></returns>
        public ActionResult Header()
        {
            return View("Header");
        }

        /// <summary>
        /// 首页中CallCenter人员列表
        /// </summary>
        /// <returns></returns>
        public ActionResult CallCenterAgentList()
        {
            try
            {
                CallCenterQModel qModel = new CallCenterQModel();
                lock (AgentList) qModel.AgentLsit = AgentList.ToList();
                return View("../CallCenter/CallCenterAgentList", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("错误", LogMessageType.Error);
                throw;
            }
        }

        /// <summary>
        /// ajax接收CallCenter人员列表
        /// </summary>
        /// <returns></returns>
        public ActionResult CallCenterAgentListUc()
        {
            try
            {
                CallCenterQModel qModel = new CallCenterQModel();
                lock (AgentList) qModel.AgentLsit = AgentList.ToList();
                return View("../CallCenter/AgentList", qModel);
            }
            catch (Exception ex)
            {
                ex.WriteLog("错误", LogMessageType.Error);
                throw;
            }
        }

        /// <summary>
        /// 向CallCenter提供人员实时信息
        /// </summary>
        /// <returns></returns>
        public ActionResult AmanyOcxInboundCall(CallCenterQModel qModel)
        {
            CallCenterModel InfoModel = new CallCenterModel();
            InfoModel.GcCode = qModel.CallCenterModel.GcCode;
            InfoModel.GcName = qModel.CallCenterModel.GcName;
            InfoModel.GcState = qModel.CallCenterModel.GcState;   
            bool isexist = false;
            // The lock covers the whole following if block, and an empty GcCode changes nothing.
            // Trace: with agent A listed, a call for A with a new state overwrites that state in
            // place, and a call for A with 坐席退出 removes it. A call for an unknown code B with any
            // other state appends a new entry, and an exit for an unknown code is ignored.
            lock (AgentList)
            if (!InfoModel.GcCode.IsNullOrEmpty())
            {
                for (int i =0; i < AgentList.Count(); i++)
                {
                    if (InfoModel.GcCode.Equals(AgentList[i].GcCode))
                    {
                        //退出
                        if (InfoModel.GcState.Equals("坐席退出"))
                        {
                            AgentList.RemoveAt(i);
                            // After a removal isexist stays false, but the exit state also blocks
                            // the add below, so nothing is re-added.
                            break;
                        }
                        else
                        {
                            AgentList[i].GcState = InfoModel.GcState;        
                        }
                        isexist = true;
                        break;
                    }
                }
                if (!isexist)
                {
                    if (!InfoModel.GcState.Equals("坐席退出"))
                        AgentList.Add(InfoModel);   
                }     
            }
            // TempData receives the shared list itself rather than a copy, and this assignment
            // runs outside the lock.
            TempData["EditModel"] = AgentList;

            return Content("ddd");
        }
    }
}
