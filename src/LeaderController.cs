/*
 * Lists, adds, edits, deletes and toggles leader records through LeaderService. The listing
 * actions return the LeaderList partial for Ajax requests and the full SearchLeader view
 * otherwise. Write actions redirect back to a listing, and failures are only logged. Every
 * rendered view relies on InitData having put the IsValid dictionary into ViewData.
 */
using BELTETRA.Biz.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Vacation.Controllers
{
    public class LeaderController : BaseController
    {
        LeaderService _service = null;
        public LeaderController()
        {
            _service = new LeaderService();
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <returns></returns>
        public ActionResult SearchLeader(LeaderQModel qModel)
        {
            // The service receives the path to Dictionary.xml so that it can translate codes in
            // the returned rows.
            LeaderQModel leaderQModel = new LeaderQModel()
            {
                HotLeader = new HotLeaderModel(),
                HotLeaderList = _service.QueryLeaders(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml"))
            };

            // The returned row count is stored on the incoming query's paging settings, so
            // PagedSetting must not be null.
            qModel.PagedSetting.PagedCount = leaderQModel.HotLeaderList.Count;

            InitData();

            if (Request.IsAjaxRequest())
                return PartialView("LeaderList", leaderQModel);
            return View("SearchLeader", leaderQModel);
        }

        /// <summary>
        /// 刷新查询
        /// </summary>
        /// <returns></returns>
        public ActionResult RefreshSearch()
        {
            // This queries with a fresh, empty model, so the listing shows all leaders regardless
            // of any earlier filter. It is the redirect target after saving or changing validity.
            LeaderQModel leaderQModel = new LeaderQModel()
            {
                HotLeader = new HotLeaderModel()
            };

            leaderQModel.HotLeaderList = _service.QueryLeaders(leaderQModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));

            InitData();

            if (Request.IsAjaxRequest())
                return PartialView("LeaderList", leaderQModel);
            return View("SearchLeader", leaderQModel);
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <returns></returns>
        public ActionResult AddLeader(LeaderQModel qModel)
        {
            try
            {
                _service.AddLeader(qModel.HotLeader);
                ViewData["Message"] = "添加成功。";
                // This redirects to the listing whether or not the add succeeded. Errors are only
                // logged.
                return RedirectToAction("SearchLeader");
            }
            catch (Exception ex)
            {
                ex.WriteLog(ex.Message, LogMessageType.Error);
                return RedirectToAction("SearchLeader");
            }
        }
        /// <summary>
        /// 判断是否修改还是添加
        /// </summary>
        /// <param name="LeaderCode"></param>
        /// <returns></returns>
        public ActionResult ModifyLeader(string LeaderCode)
        {
            // InitData runs before the branch, because both the Edit and Add views need the
            // IsValid dictionary.
            InitData();
            if (!string.IsNullOrEmpty(LeaderCode))
            {
                LeaderQModel leaderQModel = new LeaderQModel()
                {
                    HotLeader = _service.GetHotLeaderByCode(new HotLeaderModel() { LeaderCode = LeaderCode })
                };
                // The Edit view also receives a leader list, queried with the loaded leader as the
                // filter.
                leaderQModel.HotLeaderList = _service.QueryLeaders(leaderQModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                return View("Edit", leaderQModel);
            }
            else
            {
                return View("Add");
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public ActionResult Delete()
        {
            // When the "id" query value is missing, id stays 0 and is still passed to
            // DeleteLeader.
            int id = 0;
            if (Request.QueryString["id"] != null)
            {
                id = Convertor.ToInt(Request.QueryString["id"]);
            }
            _service.DeleteLeader(id);
            return RedirectToAction("SearchLeader");
        }
        /// <summary>
        /// 修改
        /// </summary>
        public ActionResult SaveLeader(LeaderQModel qModel)
        {
            try
            {
                _service.UpdateLeader(qModel.HotLeader);
                return RedirectToAction("RefreshSearch");
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return RedirectToAction("RefreshSearch");
            }
        }

        /// <summary>
        /// 修改有效状态
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isValid"></param>
        /// <returns></returns>
        public ActionResult UpdateIsAvlid(int id, int isValid)
        {
            try
            {
                _service.ModifyLeaderValid(id, isValid);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                // A failed update goes to SearchLeader, while success reaches RefreshSearch below.
                return RedirectToAction("SearchLeader");
            }
            return RedirectToAction("RefreshSearch");
        }

        /// <summary>
        /// 验证工号身份证号是否存在
        /// </summary>
        /// <returns></returns>
        public ActionResult CheckDataIsExists()
        {
            try
            {
                // "value" is expected as "a,b". values[0] and values[1] go to the service in that
                // order. The answer is "Y" only when both are non-empty and the service reports a
                // match, and "N" otherwise. A missing "value" or a value without a comma throws,
                // and the exception is rethrown.
                string[] values = Request.QueryString["value"].Split(',');
                string result = "N";
                if (!string.IsNullOrEmpty(values[0]) && !string.IsNullOrEmpty(values[1]))
                {
                    if (_service.CheckDataIsExists(values[0], values[1]))
                    {
                        result = "Y";
                    }
                }
                return Content(result);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //初始化方法
        private void InitData()
        {
            // This fills ViewData["IsValid"] for the views rendered by this controller.
            ViewData["IsValid"] = BELTETRA.Core.Dictionary.FindDictionary("IsValid");
        }
    }
}
