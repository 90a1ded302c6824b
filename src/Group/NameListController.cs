/*
 * Keeps a team's working traveller list in session state and lets dialog pages edit it.
 * VirtualNameList must run first: it loads the list for a team into Session["chkList"], records
 * the team in Session["chkTeam"], and drops entries whose TravellerSex is 3. EnterSaveTraveller,
 * NameListSaveVirtualTraveller and VirtualDelete then add to or remove from that same session
 * list. Their returned scripts either close the parent dialog or reload VirtualNameList, which
 * reuses the session list as long as the team code matches. Init and the search actions only feed
 * lookup views.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;

namespace Vacation.Controllers.Group
{
    /// <summary>
    /// 团队名单
    /// </summary>
    public class NameListController : TeamOperationController
    {
        /// <summary>
        /// 团队操作
        /// </summary>
        public TeamOPManagerService _teamOPService;

        public NameListController()
        {
            // Created once per controller instance; VirtualNameList is the only action here that
            // calls it.
            _teamOPService = new TeamOPManagerService();
        }

        /// <summary>
        /// 虚拟名单
        /// </summary>
        /// <returns></returns>
        public ActionResult VirtualNameList(string teamCode)
        {
            // Reloads only when there is no list yet or the stored list belongs to another team,
            // so edits made by the add, save and delete actions survive the redirect back to this
            // action.
            if (Session["chkList"] == null || (Session["chkTeam"] as string) != teamCode)//判断session是否为空或是别的团的名单
            {
                TeamOperationQModel qModel = GetQModel(teamCode);//得到QModel，qModel内集成了产品和订单基本信息

                qModel.TravellerList = _teamOPService.GetTraveller(teamCode, Server.MapPath("~/XMLDocument/Dictionary.xml"), 1);//得到团队订单的虚拟名单信息

                Session["chkList"] = qModel.TravellerList;//session赋值
                Session["chkTeam"] = teamCode;
            }
            // The list is taken by reference from session, so the removals below change the stored
            // object itself; the reassignment at the end keeps the key pointing at it.
            List<VtTravellerModel> chkList = (Session["chkList"] as List<VtTravellerModel>);//将session中的值付给List<VtTravellerModel> chkList

            List<VtTravellerModel> vtList = chkList.FindAll(a => a.TravellerSex == 3);//取出虚拟名单'虚拟'（虚拟名单姓名是‘虚拟’）


            // Matches are first collected into a separate list, so this loop can remove them from
            // chkList without changing the list it iterates over.
            for (int i = 0; i < vtList.Count; i++)//循环虚拟名单并从总名单（单户名单+虚拟名单）中移除虚拟名单
            {
                chkList.Remove(vtList[i]);
            }
            Session["chkList"] = chkList;//session赋值
            return View("/Views/Group/TeamOperation/MingDan/VirtualNameList.aspx");


        }

        /// <summary>
        /// 选择单户名单
        /// </summary>
        /// <returns></returns>
        public ActionResult GetTravellerList()
        {
            return View("/Views/Group/TeamOperation/MingDan/VirtualTraveller.aspx");
        }

        /// <summary>
        /// 绑定性别和证件类型下拉数据
        /// </summary>
        public void Init()
        {
            // Fills ViewData["Sex"] and ViewData["CardType"] with dropdown items whose Value is
            // the dictionary Key and whose Text is its Value; any view that binds those keys needs
            // this call before it renders.
            string DictionaryPath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools xml = new XMLTools(DictionaryPath);
            IList<SysDictionary> SexList = xml.GetDictionaryList("Sex");//定义一个列表用于存储系统维护的人员性别字典
            List<SelectListItem> sexItems = new List<SelectListItem>();//定义一个传给页面绑定数据用的对象
            SelectListItem sexItem = new SelectListItem();//定义一个传给页面绑定数据使用的对象
            foreach (SysDictionary sex in SexList)
            {
                sexItem = new SelectListItem() { Value = sex.Key, Text = sex.Value };
                sexItems.Add(sexItem);
            }
            ViewData["Sex"] = sexItems;//赋值

            IList<SysDictionary> CardTypeList = xml.GetDictionaryList("CardType");//获取证件类型
            List<SelectListItem> cardType = new List<SelectListItem>();
            SelectListItem cardItem = new SelectListItem();
            foreach (SysDictionary dit in CardTypeList)
            {
                cardItem = new SelectListItem() { Value = dit.Key, Text = dit.Value };
                cardType.Add(cardItem);
            }
            ViewData["CardType"] = cardType;//赋值
        }
        /// <summary>
        /// 新增虚拟单户名单
        /// </summary>
        /// <returns></returns>
        public ActionResult GetEnterTravellerList()
        {
            // Init must run before View so the entry form finds its Sex and CardType lists in
            // ViewData.
            Init();
            return View("/Views/Group/TeamOperation/MingDan/EnterTravellerList.aspx");
        }

        /// <summary>
        /// 选择单户名单
        /// </summary>
        /// <returns></returns>
        public ActionResult VirtualTravellerList()
        {
            List<VtTravellerModel> list = new VTTravellerService().GetList();
            return View("/Views/Group/TeamOperation/MingDan/VirtualTraveller.aspx", list);
        }

        /// <summary>
        /// 按姓名查找单户名单
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public ActionResult VirtualTravellerSearch(string param)
        {
            // Trim strips surrounding spaces from the typed name before the lookup, and the result
            // is shown in the same view as the unfiltered list.
            TeamOperationQModel qModel = GetVtTravellerModelList(param.Trim());
            List<VtTravellerModel> list = new List<VtTravellerModel>();
            list = qModel.TravellerList;
            return View("/Views/Group/TeamOperation/MingDan/VirtualTraveller.aspx", list);

        }

        /// <summary>
        /// 删除虚拟单户名单
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string VirtualDelete(string param, string teamCode)
        {
            // Removes the first entry whose TravellerCode equals param from the session list; the
            // returned script then sends the page back to VirtualNameList for the same team, which
            // shows the edited list without reloading it.
            List<VtTravellerModel> list = Session["chkList"] as List<VtTravellerModel>;
            VtTravellerModel model = list.Find(a => a.TravellerCode == param);
            list.Remove(model);
            Session["chkList"] = list;
            // The team code is URL-encoded for the query string and then escaped for the
            // single-quoted JavaScript literal, in that order, so quotes or ampersands can neither
            // end the string nor split the query.
            return "<script type=\"text/javascript\">location.href='/NameList/VirtualNameList?teamCode=" + HttpUtility.JavaScriptStringEncode(HttpUtility.UrlEncode(teamCode)) + "';</script>";
        }

        /// <summary>
        /// 保存虚拟单户名单
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public string EnterSaveTraveller(VtTravellerModel model)
        {
            // The posted model is appended as is, so saving the same traveller twice gives two
            // entries; the script tells the parent page's dialog that the submission finished.
            List<VtTravellerModel> list = Session["chkList"] as List<VtTravellerModel>;
            list.Add(model);
            Session["chkList"] = list;
            return "<script type=\"text/javascript\">" + "window.parent.JqueryDialog.SubmitCompleted('', true, true);" + "</script>";
        }

        /// <summary>
        /// 保存虚拟名单
        /// </summary>
        /// <returns></returns>
        public string NameListSaveVirtualTraveller()
        {
            VTTravellerService service = new VTTravellerService();
            List<VtTravellerModel> list = Session["chkList"] as List<VtTravellerModel>;
            // The field holds comma-separated traveller ids. For example, "12,15" gives two
            // QueryTraveller calls, each appended to the session list; when the field is absent
            // the list is left unchanged.
            if (Request.Form["chkList"] != null)
            {
                //Request.Form["chkList"] 单户ID字符串
                string[] str = Request.Form["chkList"].Split(',');
                foreach (var li in str)
                {

                    VtTravellerModel model = service.QueryTraveller(li);
                    // The spelling is filled from PinYin.xml only when the name is non-empty, so a
                    // blank name keeps whatever TravellerSpell the query returned.
                    if (model.TravellerName.Length > 0)
                        model.TravellerSpell = new XMLTools(Server.MapPath("~/XMLDocument/PinYin.xml")).ConvertPinYinTrim(model.TravellerName);
                    list.Add(model);
                }
                Session["chkList"] = list;
            }
            return "<script type=\"text/javascript\">" + "window.parent.JqueryDialog.SubmitCompleted('', true, true);" + "</script>";
        }

    }

}
