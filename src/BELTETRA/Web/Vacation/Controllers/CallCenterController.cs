/*
 * Serves a call-center console. When a call arrives, the screen-pop actions look the caller up by
 * phone number or by name, then load that member's contacts, phone summaries, orders, points and
 * travel-card history into one CallCenterQModel for the CallsScreen view; later AJAX actions
 * reload single lists as partial views. Session["MemberCall"] is a six-slot string array written
 * by the screen pops and read by SavePhoneSummany, PhoneSummanyList and ModifyPhoneSummary, so a
 * summary saved after a screen pop carries that call's numbers. Other actions register or edit
 * members, adjust points, edit summaries, record and export leave reports and keep agent settings,
 * most of them filling dropdowns from Dictionary.xml through ViewData first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.BIZ.Proxy;
using System.Collections;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Core.Web;
using BELTETRA.Model.System;
using BELTETRA.Message;
using System.Web.Routing;
using BELTETRA.Model.Member;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.NewModels.Model.Member;

namespace BELTETRA.Web.Vacation.Controllers
{
    [Serializable]
    public class CallCenterController : BaseController
    {
        /// <summary>
        /// One service instance, created in the constructor, backs every action of this controller;
        /// all data access and lookups go through it.
        /// </summary>
        CallCenterManagerService _service = null;
        public CallCenterController()
        {
            _service = new CallCenterManagerService();
        }
        #region 直客弹屏

        /// <summary>
        /// Screen pop for an incoming number. loginMobile is classified as a mobile or a landline,
        /// and the matching member is fetched. The view then gets either a bare placeholder member
        /// (unknown or empty number) or a fully loaded member. loginMobile1 only ends up in slot 4
        /// of the session array, which SavePhoneSummany later stores as CalledNumber. Any exception
        /// is logged and answered with the plain failure text instead of the view.
        /// </summary>
        public ActionResult CallsScreen(string loginMobile1, string loginMobile)//来电号码
        {
            try
            {
                // These four calls only fill ViewData dropdown sources. They run before any
                // lookup, so the view has its lists even for an anonymous caller.
                InitDataAgentRight();
                InitProductType();
                InitAddPointEvent();
                InitReducePointEvent();
                // Trimmed first so that the length test and the regex below see the bare number.
                // The trimmed value is also what lands in slot 2 of the session array.
                loginMobile = loginMobile.ToTrim();
                ViewData["LevelList"] = GetSelectListItem(_service.GetLevelList());
                CallCenterQModel model = new CallCenterQModel();
                model.MemberModel = new MemberModel();
                MemberModel mobileModel = new MemberModel();
                // Matches exactly eleven digits starting with 13, 15 or 18. Anything else is
                // treated as a landline and stored in Tel instead of Mobile.
                System.Text.RegularExpressions.Regex reg = new
                System.Text.RegularExpressions.Regex("^(13[0-9]|15[0-9]|18[0-9])\\d{8}$");
                // Ends up in slot 5 of the session array, which SavePhoneSummany stores as
                // LongDistance. A twelve-character input always yields "0"; any other length
                // always yields "1".
                string strType = "0"; //用于判断是否是外地号码  
                // A twelve-character number is tested with its first character dropped. For
                // example, "013800000000" becomes "13800000000", matches, and the shortened number
                // is used from here on, including in the session array. A twelve-character
                // landline keeps all twelve characters in Tel.
                if (loginMobile.Length == 12)
                {
                    if (reg.IsMatch(loginMobile.Length > 1 ? loginMobile.Substring(1) : loginMobile))
                    {
                        loginMobile = loginMobile.Substring(1);
                        mobileModel.Mobile = loginMobile;
                        strType = "0"; //稍加修改后，由于还没有更新验证手机长途，这里取0就可以了
                    }
                    else mobileModel.Tel = loginMobile;
                }
                else
                {
                    // Numbers of any other length are used as given, and both branches set strType
                    // to "1".
                    if (reg.IsMatch(loginMobile))
                    {
                        mobileModel.Mobile = loginMobile;
                        strType = "1";
                    }
                    else
                    {
                        mobileModel.Tel = loginMobile;
                        strType = "1";
                    }
                }
                mobileModel.LevelId = 28;  //添加默认值 直客
                // Mobilelaidian receives the trimmed caller number only when loginMobile1 is
                // supplied; otherwise any earlier value stays in the session.
                if (!loginMobile1.IsNullOrEmpty()) Session["Mobilelaidian"] = loginMobile.ToTrim();
                // Session array layout, read elsewhere by index: [0] member id, "00000" until a
                // member is found; [1] name, an anonymous placeholder until then; [2] caller
                // number; [3] summary type, always "0" here; [4] loginMobile1; [5] strType.
                string[] membercall = { "00000", "匿名", loginMobile.ToTrim(), "0", loginMobile1, strType };

                // An empty number skips the lookup entirely and takes the placeholder branch
                // below.
                if (loginMobile != "")//来电号码为空时直接使用初始化数据
                {
                    // GetMember is queried with whichever of Mobile or Tel was set above, together
                    // with the default LevelId.
                    model.MemberModel = _service.GetMember(mobileModel);
                    // No match: the short level list is loaded, and the probe model itself becomes
                    // the on-line member, so a registration form opens prefilled with the caller's
                    // number.
                    if (model.MemberModel == null)
                    {
                        InitDataShort();
                        model.MemberModel = mobileModel;
                        Session["OnLineMember"] = mobileModel;
                    }
                    else
                    {
                        // Only a member with a non-empty AccountId gets the full level list, the
                        // helper, the session slots filled with its id and name, and the three
                        // lists. A found member with an empty AccountId is rendered as returned,
                        // without them.
                        if (model.MemberModel.AccountId != "")
                        {
                            InitData();
                            var Helper = this.AssignmentSession(model.MemberModel);
                            model.HelperModel = Helper;  //将助手放进session

                            membercall[0] = model.MemberModel.MemberId.ToString();
                            membercall[1] = model.MemberModel.CnName;
                            // Page size 5 is set on the model that all three service calls below
                            // receive.
                            model.PagedSetting.PagedSize = 5;
                            //加载联系人
                            model.MemPassengerList = _service.GetMemPassengerList(model);
                            //加载相关联系人
                            model.CrmPhoneSummany = new CrmPhoneSummanyModel()
                            {
                                CustomerNum = model.MemberModel.MemberId.ToString(),
                                Type = "0"
                            };
                            // The summary query is keyed on CustomerNum set to the member id with
                            // Type "0", the same type this action writes into slot 3 of the
                            // session array.
                            model.CrmPhoneSummanyList = _service.GetPhoneSummanyLsit(model, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                            //加载订单
                            model.VtOrdersModel = new VtOrdersModel() { MemberId = model.MemberModel.MemberId };
                            model.VtOrdersList = _service.GetMemberOrderByMemberId(model, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                        }
                    }
                }
                else
                {
                    InitDataShort();
                    model.MemberModel = mobileModel;
                    Session["OnLineMember"] = mobileModel;
                }
                // Written on every successful path, whether or not a member was found, so a later
                // SavePhoneSummany always sees this call's numbers.
                Session["MemberCall"] = membercall;

                return View("CallsScreen", model);
            }
            catch (Exception ex)
            {
                // After logging, control falls through to the failure text below instead of
                // rethrowing.
                ex.WriteLog("直客弹屏");
            }
            return Content("操作失败！");
        }
        #endregion end直客弹屏

        #region 重载直客弹屏
        /// <summary>
        /// Manual-search variant of CallsScreen. The operator supplies a name, a mobile and/or a
        /// landline, which are copied straight into the probe member without the mobile-or-landline
        /// classification. On a match with an AccountId, it loads everything CallsScreen does plus
        /// the points history and the travel-card history. Failures are logged and answered with
        /// the same failure text.
        /// </summary>
        public ActionResult CallsScreenQuery(string loginMobile1, string Name, string loginMobile, string Tel)  //重载
        {
            try
            {
                InitDataAgentRight();
                InitProductType();
                InitAddPointEvent();
                InitReducePointEvent();
                loginMobile = loginMobile.ToTrim();
                if (!loginMobile1.IsNullOrEmpty()) Session["Mobilelaidian"] = loginMobile.ToTrim();
                ViewData["LevelList"] = GetSelectListItem(_service.GetLevelList());
                // Slot 5 is always "1" here, unlike CallsScreen, where a twelve-character number
                // gives "0".
                string[] membercall = { "00000", "匿名", loginMobile.ToTrim(), "0", loginMobile1, "1" };

                MemberModel member = new MemberModel();
                member.CnName = Name;
                member.Mobile = loginMobile;
                member.Tel = Tel;
                member.LevelId = 28;  //添加默认值 直客
                CallCenterQModel model = new CallCenterQModel();
                // The lookup runs when at least one criterion is non-empty; when all three are
                // empty, the placeholder view is shown.
                if (Name != "" || loginMobile != "" || Tel != "")
                {
                    model.MemberModel = _service.GetMember(member);
                    if (model.MemberModel == null)
                    {
                        InitDataShort();
                        model.MemberModel = member;
                        Session["OnLineMember"] = member;
                    }
                    else
                    {
                        if (model.MemberModel.AccountId != "")
                        {
                            InitData();
                            var Helper = this.AssignmentSession(model.MemberModel);
                            model.HelperModel = Helper;  //将助手放进session
                            membercall[0] = model.MemberModel.MemberId.ToString();
                            membercall[1] = model.MemberModel.CnName;
                            // One page size of 5 is set on the model shared by all five list
                            // queries that follow.
                            model.PagedSetting.PagedSize = 5;
                            //加载联系人
                            model.MemPassengerList = _service.GetMemPassengerList(model);
                            //加载相关联系人
                            model.CrmPhoneSummany = new CrmPhoneSummanyModel()
                            {
                                CustomerNum = model.MemberModel.MemberId.ToString(),
                                Type = "0"
                            };
                            model.CrmPhoneSummanyList = _service.GetPhoneSummanyLsit(model, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                            //加载订单
                            model.VtOrdersModel = new VtOrdersModel() { MemberId = model.MemberModel.MemberId };
                            model.VtOrdersList = _service.GetMemberOrderByMemberId(model, Server.MapPath("~/XMLDocument/Dictionary.xml"));

                            // The points query is keyed on AccountId through
                            // HisMemberPointsEventModel, while the earlier lists use the member
                            // id. The travel-card history call receives the same model.
                            HisMemberPointsEventModel hisModel = new HisMemberPointsEventModel();
                            hisModel.AccountId = model.MemberModel.AccountId;
                            model.HisMemberPointsEventModel = hisModel;
                            model.MemPointEventList = _service.GetMemPointEventByAccount(model, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                            model.MemTravelCardExpendHistoryList = _service.GetMemTravelCardExpendHistoryList(model, Server.MapPath("~/XMLDocument/Dictionary.xml"));
                        }
                        // Only this branch stores the array. A search that finds no member leaves
                        // Session["MemberCall"] as an earlier request left it.
                        Session["MemberCall"] = membercall;
                    }
                }
                else
                {
                    // With no criteria at all, the empty probe member, carrying only the default
                    // level, becomes the on-line member.
                    InitDataShort();
                    model.MemberModel = member;
                    Session["OnLineMember"] = member;
                }

                return View("CallsScreen", model);
            }
            catch (Exception ex)
            {
                ex.WriteLog("直客弹屏");
            }
            return Content("操作失败！");
        }
        #endregion end重载直客弹屏

        #region 相关记录

        /// <summary>
        /// Reloads the phone-summary list for paging. Query.MemberId may hold either a member id or
        /// some other customer code, and only the digits test below decides which. Both values are
        /// passed on as CustomerNum together with the posted Type.
        /// </summary>
        public ActionResult SearchPhoneSummany(CallCenterQModel qModel)
        {
            if (qModel == null) throw new ArgumentNullException("qModel");
            MemberModel model = new MemberModel();
            // An all-digit value becomes MemberId. Any other value leaves MemberId at 0 and is
            // carried as DistributorsCode; for example, "D108" gives MemberId 0 and
            // DistributorsCode "D108".
            model.MemberId = Regex.IsMatch(qModel.Query.MemberId, "^\\d*$") ? Convert.ToInt32(qModel.Query.MemberId) : 0;
            CrmPhoneSummanyModel crmModel = new CrmPhoneSummanyModel()
            {
                CustomerNum = qModel.Query.MemberId,
                Type = qModel.Query.Type
            };
            qModel.CrmPhoneSummany = crmModel;
            // A fresh model is returned instead of qModel. It carries only the list, the member
            // stub and the summary page id.
            CallCenterQModel summanyModel = new CallCenterQModel()
            {
                CrmPhoneSummanyList = _service.GetPhoneSummanyLsit(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                MemberModel = model,
                PhoneSummanyPageid = qModel.PhoneSummanyPageid

            };
            if (model.MemberId == 0) summanyModel.DistributorsModel = new CrmDistributorsModel()
            {
                DistributorsCode = qModel.Query.MemberId
            };
            // AJAX paging receives only the partial list; a full request renders the whole screen
            // with just this list filled.
            if (Request.IsAjaxRequest()) return PartialView("PhoneSummaryList", summanyModel);
            else return View("CallsScreen", summanyModel);
        }


        #endregion

        #region 电话摘要订单信息

        /// <summary>
        /// Pages the order list using the same id-or-code split as SearchPhoneSummany. A
        /// non-numeric id queries orders for MemberId 0 and is kept on the model as
        /// DistributorsCode.
        /// </summary>
        public ActionResult SearchOrderList(CallCenterQModel qModel)
        {
            if (qModel == null) throw new ArgumentNullException("qModel");
            MemberModel model = new MemberModel()
            {
                MemberId = Regex.IsMatch(qModel.Query.MemberId, "^\\d*$") ? Convert.ToInt32(qModel.Query.MemberId) : 0
            };

            qModel.VtOrdersModel = new VtOrdersModel() { MemberId = model.MemberId, };
            CallCenterQModel newmodel = new CallCenterQModel()
            {
                VtOrdersList = _service.GetMemberOrderByMemberId(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                MemberModel = model
            };
            if (model.MemberId == 0) newmodel.DistributorsModel = new CrmDistributorsModel()
            {
                DistributorsCode = qModel.Query.MemberId
            };


            if (Request.IsAjaxRequest()) return PartialView("OldOrderList", newmodel);
            else return View("CallsScreen", newmodel);
        }

        #endregion

        #region 联系人

        /// <summary>
        /// Pages the contact list. AccountId comes from Query, while Mobile is kept from the posted
        /// MemberModel, so the request must bind a MemberModel as well.
        /// </summary>
        public ActionResult SearchMemPassenger(CallCenterQModel qModel)
        {
            qModel.MemberModel = new MemberModel()
            {
                AccountId = qModel.Query.AccountId,
                Mobile = qModel.MemberModel.Mobile
            };
            CallCenterQModel newmodel = new CallCenterQModel()
            {
                MemPassengerList = _service.GetMemPassengerList(qModel),
                MemberModel = qModel.MemberModel
            };
            if (Request.IsAjaxRequest()) return PartialView("MemPassengerList", newmodel);
            else return View("CallsScreen", newmodel);

        }
        #endregion

        #region 积分
        /// <summary>
        /// Pages the points history by AccountId and carries PointPageId back to the view along
        /// with the list.
        /// </summary>
        public ActionResult GetMemPointEventList(CallCenterQModel qModel)
        {
            qModel.MemberModel = new MemberModel()
            {
                AccountId = qModel.Query.AccountId,
            };
            CallCenterQModel newmodel = new CallCenterQModel()
            {
                MemPointEventList = _service.GetMemPointEventByAccount(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                MemberModel = qModel.MemberModel,
                PointPageId = qModel.PointPageId
            };
            if (Request.IsAjaxRequest()) return PartialView("MemPointsEventList", newmodel);
            else return View("CallsScreen", newmodel);
        }


        /// <summary>
        /// Builds the add-points reason dropdown from the AddPointEventSource section of
        /// Dictionary.xml, with an empty choice first. The file is opened again on every call.
        /// </summary>
        public void InitAddPointEvent()
        {
            string filePath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tool = new XMLTools(filePath);
            List<SelectListItem> list = new List<SelectListItem>();
            SelectListItem item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            var dataList = tool.GetDictionaryList("AddPointEventSource");
            list.Add(item);
            foreach (var dictionary in dataList)
            {
                item = new SelectListItem()
                {
                    Value = dictionary.Key,
                    Text = dictionary.Value
                };
                list.Add(item);
            }
            ViewData["AddPointEventSource"] = list;
        }

        /// <summary>
        /// Same construction as InitAddPointEvent, using the ReducePointEventSource section and its
        /// own ViewData key.
        /// </summary>
        public void InitReducePointEvent()
        {
            string filePath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tool = new XMLTools(filePath);
            List<SelectListItem> list = new List<SelectListItem>();
            SelectListItem item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            var dataList = tool.GetDictionaryList("ReducePointEventSource");
            list.Add(item);
            foreach (var dictionary in dataList)
            {
                item = new SelectListItem()
                {
                    Value = dictionary.Key,
                    Text = dictionary.Value
                };
                list.Add(item);
            }
            ViewData["ReducePointEventSource"] = list;
        }

        /// <summary>
        /// Adds points. The new balances are computed here from the account values posted by the
        /// page, not read again from storage, before the service stores the event and the account.
        /// For example, Points 100, TotalPoints 500 and an event of 20 are saved as 120 and 520.
        /// Returns JSON "success", or "Fail" after logging any exception.
        /// </summary>
        public ActionResult AddMemberPointsEvent(CallCenterQModel qModel)
        {
            try
            {
                qModel.HisMemberPointsEventModel.CreatedDate = DateTime.Now;
                // CreatedBy is the literal "hotsys", not the signed-in operator.
                qModel.HisMemberPointsEventModel.CreatedBy = "hotsys";
                qModel.MemAccountModel.Points += qModel.HisMemberPointsEventModel.Points;
                qModel.MemAccountModel.TotalPoints += qModel.HisMemberPointsEventModel.Points;
                _service.AddMemberPointsEvent(qModel);
                return Json("success");
            }
            catch (Exception ex)
            {
                ex.WriteLog("积分增加");
                return Json("Fail");
            }
        }
        /// <summary>
        /// Deducts points the same way, from the posted account values. For example, Points 100,
        /// ConsumePoints 30 and an event of 20 become 80 and 50, and the event's Amount becomes 20
        /// as a decimal. Returns JSON "success" or "Fail".
        /// </summary>
        public ActionResult ReduceMemberPointsEvent(CallCenterQModel qModel)
        {
            try
            {
                qModel.HisMemberPointsEventModel.CreatedDate = DateTime.Now;
                qModel.HisMemberPointsEventModel.CreatedBy = "hotsys";
                qModel.HisMemberPointsEventModel.Amount = Convert.ToDecimal(qModel.HisMemberPointsEventModel.Points);
                qModel.MemAccountModel.Points -= qModel.HisMemberPointsEventModel.Points;
                qModel.MemAccountModel.ConsumePoints += qModel.HisMemberPointsEventModel.Points;
                _service.ReduceMemberPointsEvent(qModel);
                return Json("success");
            }
            catch (Exception ex)
            {
                ex.WriteLog("积分扣减");
                return Json("Fail");
            }

        }


        #endregion

        #region 旅游卡

        //设置产品下拉
        public void InitProductType()
        {
            // Builds the travel-card product dropdown from the ProductTypeTravelCard section, with
            // an empty choice first.
            string filePath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tool = new XMLTools(filePath);
            List<SelectListItem> list = new List<SelectListItem>();
            SelectListItem item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            var dataList = tool.GetDictionaryList("ProductTypeTravelCard");
            list.Add(item);
            foreach (var dictionary in dataList)
            {
                // Keys "7" and "9" are left out of this dropdown. Every other entry is listed in
                // the order GetDictionaryList returns it.
                if (dictionary.Key != "7" && dictionary.Key != "9")
                {
                    item = new SelectListItem()
                    {
                        Value = dictionary.Key,
                        Text = dictionary.Value
                    };
                    list.Add(item);
                }
            }
            ViewData["ProductTypeTravelCard"] = list;
        }
        #endregion

        #region 会员注册
        /// <summary>
        /// Creates a member when MemberId is 0 and updates one otherwise, answering with plain text
        /// for the page. The answer is a duplicate message, a success message, "registerSucceed"
        /// when the add or update reports zero or fewer rows, or the failure text after an
        /// exception is logged.
        /// </summary>
        public ActionResult SaveMember(CallCenterQModel model)
        {
            try
            {
                if (model.MemberModel.MemberId == 0)
                {
                    // A new member's mobile must not already be found by CheckDataIsExists under
                    // the "mobile" type.
                    if (_service.CheckDataIsExists(model.MemberModel.Mobile, "mobile")) return Content("手机号码已经存在，请重新填写！");
                    model.MemberModel.CreatedBy = "sys";
                    if (_service.AddMember(model.MemberModel) > 0)
                    {
                        // AssignmentSession runs before SendMsg because it overwrites LevelName
                        // with the name looked up for LevelId. SendMsg therefore decides on the
                        // looked-up name, not the posted one, and reads MemberId from the model
                        // after AddMember returns.
                        this.AssignmentSession(model.MemberModel); //将注册后的数据放进session
                        SendMsg(model.MemberModel.LevelName, model.MemberModel.Mobile, model.MemberModel.MemberId);
                        return Content("注册成功！");
                    }
                }
                else
                {
                    bool flag = false;
                    // The duplicate-mobile check runs only when Mobile differs from the posted
                    // PostCode value. When the two are equal, the mobile is accepted without a
                    // lookup.
                    if (model.MemberModel.Mobile != model.MemberModel.PostCode) flag = _service.CheckDataIsExists(model.MemberModel.Mobile, "mobile");
                    if (flag) return Content("手机号码已经存在，请重新填写！");
                    //添加昵称验证
                    bool flagCheck = false;
                    // A login name equal to the one already stored for this member is accepted.
                    // Only a changed, non-empty name is checked for duplicates.
                    if (!string.IsNullOrEmpty(model.MemberModel.LoginName))
                    {
                        if (_service.GetLoginNameByMemberId(model.MemberModel.MemberId) == model.MemberModel.LoginName)
                        {
                            //不做处理
                        }
                        else
                        {
                            flagCheck = _service.CheckLoginNameIsExists(model.MemberModel.LoginName);
                        }
                    }
                    if (flagCheck)
                    {
                        return Content("该昵称已经存在，请重新填写！");
                    }
                    // The stored record is fetched only to compare levels. A changed LevelId
                    // triggers SendMsg, which can issue a new password, before the update runs;
                    // the decision uses the posted LevelName.
                    MemberModel member = _service.GetMember(model.MemberModel.MemberId.ToString());
                    if (member.LevelId != model.MemberModel.LevelId)
                    {
                        SendMsg(model.MemberModel.LevelName, model.MemberModel.Mobile, model.MemberModel.MemberId);
                    }
                    if (model.MemberModel.Email == null) model.MemberModel.Email = ""; //10.18 处理邮箱，手机为空情况
                    if (model.MemberModel.Mobile == null) model.MemberModel.Mobile = "";
                    if (model.MemberModel.LoginName == null) model.MemberModel.LoginName = "";
                    model.MemberModel.ModifiedBy = "sys";
                    // Only a positive row count from UpdateMember refreshes the session member and
                    // returns the success text.
                    if (_service.UpdateMember(model.MemberModel) > 0)
                    {
                        this.AssignmentSession(model.MemberModel); //将注册后的数据放进session
                        return Content("修改成功！");
                    }
                }
                return Content("registerSucceed");
            }
            catch (Exception ex)
            {
                ex.WriteLog("会员注册");
            }
            return Content("操作失败！");
        }
        //小助手session
        public LabelValueBean AssignmentSession(MemberModel model)
        {
            // Looks up the level name for the member's LevelId, copies it onto model.LevelName,
            // and stores that same model object as Session["OnLineMember"]. Callers rely on this
            // LevelName side effect. The returned helper carries the name and level for the view.
            var helper = new LabelValueBean()
            {
                MemberName = new SysDictionary()
                {
                    Value = model.CnName
                },
                LevelName = _service.GetLevelNameById(model.LevelId)
            };
            // The Value of the looked-up level becomes the member's LevelName, which SendMsg later
            // compares against the general-user name.
            model.LevelName = helper.LevelName.Value;
            Session["OnLineMember"] = model;
            return helper;
        }

        #endregion

        #region sendsms
        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="strUserName">用户名</param>
        /// <param name="strUserPwd">密码</param>
        /// <returns></returns>
        private static string SendSMs(string strUserName, string strUserPwd, string xmlPath)
        {
            // Takes the template that XMLTools returns for "addstring" and "Context", then
            // replaces the {$用户名} and {$密码} placeholders with the supplied name and password.
            XMLTools xmlTools = new XMLTools(xmlPath);
            string strMsg = xmlTools.GetAttributeValue("addstring", "Context");
            strMsg = strMsg.Replace("{$用户名}", strUserName).Replace("{$密码}", strUserPwd);
            return strMsg;
        }



        #endregion

        #region 联系人
        /// <summary>
        /// 添加联系人
        /// </summary>
        public void AddMem_Passenger(CallCenterQModel qModel)
        {
            //加载联系人
            _service.AddMemPassenger(qModel.MemPassengerModel, Server.MapPath("~/XMLDocument/PinYin.XML"));
        }

        /// <summary>
        /// 编辑联系人
        /// </summary>
        public void ModifyMem_Passenger(CallCenterQModel qModel)
        {
            // ModifiedBy is the signed-in operator's name. The PinYin.XML path is passed to the
            // service along with the contact.
            string name = GlobalContext.Current.UserInfo.Name;
            qModel.MemPassengerModel.ModifiedBy = name;
            _service.ModifyMemPassenger(qModel.MemPassengerModel, Server.MapPath("~/XMLDocument/PinYin.XML"));
        }
        /// <summary>
        /// 删除联系人
        /// </summary>
        public void DeleteMem_Passenger(string pid)
        {
            // An empty or null pid is ignored silently; any other value must parse as an int
            // before the delete.
            if (!string.IsNullOrEmpty(pid))
            {
                _service.DeleteMemPassenger(Convert.ToInt32(pid));
            }

        }

        /// <summary>
        /// 添加view跳转
        /// </summary>
        public ActionResult ToAddMemPassenger(string AccountId, string Mobile)
        {
            // Prepares an empty contact form bound to the account. The Mobile argument travels to
            // the view in the IDCard property.
            CallCenterQModel qModel = new CallCenterQModel();
            Mem_PassengerModel memPModel = new Mem_PassengerModel();
            memPModel.AccountId = AccountId;
            memPModel.IDCard = Mobile;

            qModel.MemPassengerModel = memPModel;
            return View("MemPassenger", qModel);
        }

        /// <summary>
        /// 加载要编辑的联系人信息
        /// </summary>
        public ActionResult ToModifyMemPassenger(string pId, string Mobile)
        {
            CallCenterQModel qModel = new CallCenterQModel();
            // Without a pId the form opens empty. With one, the stored contact is loaded and its
            // IDCard is replaced by the Mobile argument before rendering.
            if (!string.IsNullOrEmpty(pId))
            {

                qModel.MemPassengerModel = _service.GetPassengerById(Convert.ToInt32(pId));
                qModel.MemPassengerModel.IDCard = Mobile;
            }
            return View("MemPassenger", qModel);

        }
        #endregion

        #region 会员旅游卡明细
        /// <summary>
        /// Records a travel-card spend and texts the member. The operator's LoginId is stamped as
        /// OperateBy, and OrdersCode is the literal "hotsys". The insert happens before the SMS,
        /// and an exception from either step is logged and answered with JSON "Fail".
        /// </summary>
        public ActionResult AddTravelCardExpendHistory(CallCenterQModel qModel)
        {
            try
            {
                qModel.MemTravelCardExpendHistoryModel.ExpendDate = DateTime.Now;
                Guid loginId =GlobalContext.Current.UserInfo.LoginId;
                qModel.MemTravelCardExpendHistoryModel.OperateBy = loginId;
                qModel.MemTravelCardExpendHistoryModel.OperateDate = DateTime.Now;
                qModel.MemTravelCardExpendHistoryModel.OrdersCode = "hotsys";
                _service.AddMemTravelCardExpendHistory(qModel.MemTravelCardExpendHistoryModel);
                // The amount shown is UsedCardPrice negated, so a spend posted as -200 reads as
                // 200. The time is formatted to the minute.
                string msgstr = "尊敬的会员,您的旅游卡账户于" + DateTime.Now.ToString("yyyy年MM月dd日 HH时mm分") + "消费" + (-qModel.MemTravelCardExpendHistoryModel.UsedCardPrice) + "元。如有疑问，请拨打400-000-0000转4。 【悦行假期】";
                SmsClient.SendMessage(qModel.MemTravelCardExpendHistoryModel.Mobile, msgstr);
                return Json("success");
            }
            catch (Exception ex)
            {
                ex.WriteLog("旅游卡账户历史记录插入");
                return Json("Fail");
            }
        }

        /// <summary>
        /// Pages travel-card history by AccountId. A non-AJAX request renders a full view of the
        /// same name instead of CallsScreen.
        /// </summary>
        public ActionResult GetMemTravelCardExpendHistoryList(CallCenterQModel qModel)
        {
            qModel.MemberModel = new MemberModel()
            {
                AccountId = qModel.Query.AccountId,
            };
            CallCenterQModel newmodel = new CallCenterQModel()
            {
                MemTravelCardExpendHistoryList = _service.GetMemTravelCardExpendHistoryList(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml")),
                MemberModel = qModel.MemberModel,
                PageId = qModel.PageId
            };
            if (Request.IsAjaxRequest()) return PartialView("MemTravelCardExpendHistoryList", newmodel);
            else return View("MemTravelCardExpendHistoryList", newmodel);
        }
        #endregion

        #region 编辑电话摘要
        /// <summary>
        /// 根据订单编码获得订单信息
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult GetPhoneSummanyBySummanyCode(CallCenterQModel qModel)
        {
            // Both helpers write ViewData["CustomerType"]. PhoneSummanyData runs second, so its
            // list built from Dictionary.xml replaces the one from Dictionary.FindDictionary.
            InitDataPhoneSummany();
            PhoneSummanyData();
            CallCenterQModel newQModel = new CallCenterQModel()
            {
                CrmPhoneSummany = _service.GetPhoneSummanyBySummanyCode(qModel.CrmPhoneSummany.SummanyCode),
            };
            return View("ModifyPhoneSummany", newQModel);
        }

        /// <summary>
        /// 更改订单信息
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public string ModifyPhoneSummany(CallCenterQModel qModel)
        {
            // The update runs only when a SummanyCode is posted; the reply is "success" either
            // way.
            if (!string.IsNullOrEmpty(qModel.CrmPhoneSummany.SummanyCode))
            {
                _service.ModifyPhoneSummanyByCode(qModel.CrmPhoneSummany);
            }
            return "success";
        }
        /// <summary>
        ///  设置初始下拉数据源
        /// </summary>
        private void InitDataPhoneSummany()
        {
            // Fills four ViewData keys from Dictionary.FindDictionary; TypeName comes from the
            // PhoneSummanyType section.
            ViewData["BusinessTypeCall"] = Dictionary.FindDictionary("BusinessTypeCall");
            ViewData["ProductTypeCall"] = Dictionary.FindDictionary("ProductTypeCall");
            ViewData["TypeName"] = Dictionary.FindDictionary("PhoneSummanyType");
            ViewData["CustomerType"] = Dictionary.FindDictionary("CustomerType");

        }
        #endregion

        #region 电话摘要保存方法

        /// <summary>
        /// Stamps the summary with the signed-in operator's code and name and with the call data
        /// from Session["MemberCall"]: slot 3 goes to Type, 2 to LordsCall, 4 to CalledNumber and 5
        /// to LongDistance. Without a session array, the defaults are Type "2", empty numbers and
        /// LongDistance "1". After the save, the refreshed list comes from PhoneSummanyList for the
        /// summary's CustomerNum.
        /// </summary>
        public ActionResult SavePhoneSummany(CallCenterQModel qModel)
        {
            qModel.CrmPhoneSummany.StaffCode = GlobalContext.Current.UserInfo.Code;
            qModel.CrmPhoneSummany.StaffName = GlobalContext.Current.UserInfo.Name;
            qModel.CrmPhoneSummany.Type = Session["MemberCall"] == null ? "2" : ((string[])Session["MemberCall"])[3];
            qModel.CrmPhoneSummany.LordsCall = Session["MemberCall"] == null ? "" : ((string[])Session["MemberCall"])[2];
            qModel.CrmPhoneSummany.CalledNumber = Session["MemberCall"] == null ? "" : ((string[])Session["MemberCall"])[4];
            qModel.CrmPhoneSummany.LongDistance = Session["MemberCall"] == null ? "1" : ((string[])Session["MemberCall"])[5];
            _service.AddPhoneSummany(qModel.CrmPhoneSummany);
            return PhoneSummanyList(qModel.CrmPhoneSummany.CustomerNum);

        }

        #endregion

        #region 补增相关记录

        /// <summary>
        /// 补增相关
        /// </summary>
        /// <returns></returns>
        public ActionResult ModifyPhoneSummary()
        {
            // With no call in progress, a placeholder array is stored (type "2", a fixed caller
            // number, slot 5 "1") and the text "false" is returned instead of the form. Because
            // the array now exists, the next request to this action renders the form.
            if (Session["MemberCall"] == null)
            {
                string[] membercall = { "00000", "匿名", "13000000000", "2", "", "1" };
                Session["MemberCall"] = membercall;
                return Content("false");//会员信息为空
            }
            // Loads the business and product type lists, then the line, source and customer type
            // lists that the PhoneSummany view binds to.
            InitData("ModifyPhoneSummary");
            PhoneSummanyData();
            return View("PhoneSummany");
        }
        /// <summary>
        /// 电话摘要列表
        /// </summary>
        /// <returns></returns>
        public ActionResult PhoneSummanyList(string code)
        {
            // Rebuilds the first page, size 5, of summaries for a customer code and picks the
            // response from the session array. Slot 3 "0" treats slot 0 as a member id, and "1"
            // treats it as a distributor code. For example, {"1024", name, number, "0", …} filters
            // by MemberId 1024 and returns PhoneSummaryList.
            CallCenterQModel model = new CallCenterQModel();
            model.CrmPhoneSummany = new CrmPhoneSummanyModel()
            {
                CustomerNum = code
            };
            if (Session["MemberCall"] != null)
            {
                // When slot 3 is "0", slot 0 must be numeric; the placeholder "00000" converts to
                // 0.
                if (((string[])Session["MemberCall"])[3] == "0")
                {
                    model.MemberModel = new MemberModel()
                    {
                        MemberId = Convert.ToInt32(((string[])Session["MemberCall"])[0])
                    };
                }
                else if (((string[])Session["MemberCall"])[3] == "1" && !((string[])Session["MemberCall"])[0].IsNullOrEmpty())
                {
                    model.DistributorsModel = new CrmDistributorsModel()
                    {
                        DistributorsCode = ((string[])Session["MemberCall"])[0]
                    };
                }
            }
            model.PagedSetting.PagedSize = 5;
            model.PagedSetting.PagedIndex = 1;
            var phonesumlist = _service.GetPhoneSummanyLsit(model, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            model.CrmPhoneSummanyList = phonesumlist;
            // The list is queried even without a session array, but the response is then empty.
            // The same happens when slot 0 is still "00000" or slot 3 is neither "0" nor "1".
            if (Session["MemberCall"] == null) return Content("");
            // Type "1" with a real code renders the distributor list from the CallCenterDis
            // folder, passing the list through ViewData instead of the model.
            if (((string[])Session["MemberCall"])[3] == "0" && !((string[])Session["MemberCall"])[0].IsNullOrEmpty() && ((string[])Session["MemberCall"])[0] != "00000") return View("PhoneSummaryList", model);
            else if (((string[])Session["MemberCall"])[3] == "1" && !((string[])Session["MemberCall"])[0].IsNullOrEmpty() && ((string[])Session["MemberCall"])[0] != "00000")
            {
                ViewData["phonesumlist"] = phonesumlist;
                return View("../CallCenterDis/PhonesumList");
            }
            else return Content("");
        }

        /// <summary>
        /// 补增离职
        /// </summary>
        /// <returns></returns>
        public ActionResult Leaving()
        {
            // Loads the LeavingReport reasons dropdown before showing the entry form.
            InitData("Leaving");
            return View("Leaving");
        }
        /// <summary>
        /// 添加离职报备信息
        /// </summary>
        /// <param name="report"></param>
        /// <returns></returns>
        public ActionResult LeavingReport(string report)
        {
            // The report text becomes the subject. Staff name, staff number and date come from the
            // signed-in operator and the server clock, not from the request.
            CcLeavingReportModel model = new CcLeavingReportModel()
            {
                LeavingSubject = report,
                StaffName = GlobalContext.Current.UserInfo.Name,
                StaffNo = GlobalContext.Current.UserInfo.Code,
                LeavingDate = DateTime.Now
            };
            _service.AddLeaving(model);
            return Content("LeavingSucced");
        }
        /// <summary>
        /// 离职查询
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult LeavingQuery(CallCenterQModel qModel)
        {
            // A range whose start is later than its end is rejected with a plain message before
            // any query runs.
            if (qModel.LeavingReportModel.LeavingDateBeginTime > qModel.LeavingReportModel.LeavingDateEndTime)
            {
                return Content("开始时间不能大于结束时间！");
            }
            CallCenterQModel model = new CallCenterQModel()
            {
                LeavingReportList = _service.GetLeavingList(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml")),

            };
            if (Request.IsAjaxRequest()) return PartialView("LeavingList", model);
            else return View("LeavingList", model);
        }
        /// <summary>
        /// 加载代替页面
        /// </summary>
        /// <param name="qModel"></param>
        /// <returns></returns>
        public ActionResult ModifyLeaving(CallCenterQModel qModel)
        {
            // The posted filter is replaced by an empty one, and the first page of ten rows is
            // loaded for the leave center view.
            qModel.LeavingReportModel = new CcLeavingReportModel();
            qModel.PagedSetting.PagedSize = 10;
            qModel.PagedSetting.PagedIndex = 1;
            var leavingReports = _service.GetLeavingList(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml"));
            CallCenterQModel model = new CallCenterQModel()
            {
                LeavingReportList = leavingReports
            };
            InitData("Leaving");
            return View("LeavingCenter", model);
        }

        /// <summary>
        /// 导出excel报表
        /// </summary>
        /// <param name="StaffNo">员工工号</param>
        /// <param name="StaffName">员工姓名</param>
        /// <param name="LeavingDateBegin"></param>
        /// <param name="LeavingDateEnd"></param>
        /// <param name="LeavingSubject"></param>
        public void CreateLeaveExcel(string StaffNo, string StaffName, string LeavingDateBegin, string LeavingDateEnd, string LeavingSubject)
        {
            // Exports leave reports as an Excel XML spreadsheet. Only non-empty arguments become
            // filters, with dates parsed by Convert.ToDateTime. The rows are spliced into the
            // Leaving.xml template at its ${TableStart} and ${Table} markers before ResponseExcel
            // sends the file as backup.xls.
            StringBuilder sb = new StringBuilder();
            CallCenterQModel qModel = new CallCenterQModel();
            CcLeavingReportModel leavingModel = new CcLeavingReportModel();
            if (!string.IsNullOrEmpty(StaffName)) leavingModel.StaffName = StaffName;
            if (!string.IsNullOrEmpty(StaffNo)) leavingModel.StaffNo = StaffNo;
            if (!string.IsNullOrEmpty(LeavingDateBegin)) leavingModel.LeavingDateBeginTime = Convert.ToDateTime(LeavingDateBegin);
            if (!string.IsNullOrEmpty(LeavingDateEnd)) leavingModel.LeavingDateEndTime = Convert.ToDateTime(LeavingDateEnd);
            if (!string.IsNullOrEmpty(LeavingSubject)) leavingModel.LeavingSubject = LeavingSubject;
            qModel.LeavingReportModel = leavingModel;
            CallCenterQModel model = new CallCenterQModel()
            {
                LeavingReportIList = _service.GetListForExcel(qModel, Server.MapPath("~/XMLDocument/Dictionary.xml")),
            };
            // The template is read from disk on every export, through HttpContext.Current instead
            // of the controller's Server property.
            string header = System.IO.File.ReadAllText(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Leaving.xml"));
            StringBuilder strbHeader = new StringBuilder();
            strbHeader.Append(header);
            // ExpandedRowCount reserves three rows beyond the data, so 5 reports give 8.
            // ExpandedColumnCount 14 matches the highest cell index written below.
            string tableStart = "<Table ss:ExpandedColumnCount=\"14\" ss:ExpandedRowCount=\"" + (3 + model.LeavingReportIList.Count) + "\" x:FullColumns=\"1\"   x:FullRows=\"1\" ss:DefaultColumnWidth=\"54\" ss:DefaultRowHeight=\"14.25\">";
            strbHeader.Replace("${TableStart}", tableStart);

            if (model.LeavingReportIList != null)
            {
                foreach (CcLeavingReportModel data in model.LeavingReportIList)
                {
                    sb.Append("<Row ss:AutoFitHeight=\"0\">\n");
                    // Cells are placed by explicit ss:Index at columns 2, 5, 8, 11 and 14. The
                    // subject is written as its dictionary text from LeavingsubjectName.Value, and
                    // LeavingDate uses its default string form.
                    sb.Append("\t<Cell ss:Index=\"2\"><Data ss:Type=\"String\">" + data.LeavingCode + "</Data></Cell>\n");
                    sb.Append("\t<Cell ss:Index=\"5\"><Data ss:Type=\"String\">" + data.StaffNo + "</Data></Cell>\n");
                    sb.Append("\t<Cell ss:Index=\"8\"><Data ss:Type=\"String\">" + data.StaffName + "</Data></Cell>\n");
                    sb.Append("\t<Cell ss:Index=\"11\"><Data ss:Type=\"String\">" + data.LeavingsubjectName.Value + "</Data></Cell>\n");
                    sb.Append("\t<Cell ss:Index=\"14\"><Data ss:Type=\"String\">" + data.LeavingDate + "</Data></Cell>\n");
                    sb.Append("</Row>\n");
                }
            }

            // All rows go into the ${Table} marker at once; with no reports it becomes an empty
            // string.
            strbHeader.Replace("${Table}", sb.ToString());
            ResponseExcel("backup.xls", strbHeader);
        }
        /// <summary>
        /// 生成Excel表
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="strb"></param>
        public static void ResponseExcel(String fileName, StringBuilder strb)
        {
            // Writes straight to the current response. It clears anything buffered, declares UTF-8
            // and an Excel content type, and sends the content as an attachment under fileName. It
            // then calls Response.End, which stops the request so no view or further output
            // follows.
            System.Web.HttpContext context = System.Web.HttpContext.Current;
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

        /// <summary>
        /// 会员类型的SelectListItem
        /// </summary>
        /// <param name="sItem"></param>
        /// <returns></returns>
        public List<SelectListItem> GetSelectListItem(IList<SysDictionary> sItem)
        {
            // Puts an empty choice first, then maps each SysDictionary Key and Value to Value and
            // Text in the given order.
            List<SelectListItem> srList = new List<SelectListItem>();
            SelectListItem emptyItem = new SelectListItem() { Text = "-- 请选择 --", Value = "" };
            srList.Add(emptyItem);

            srList.AddRange(sItem.Select(level => new SelectListItem
            {
                Value = level.Key,
                Text = level.Value,
            }));
            return srList;
        }

        /// <summary>
        /// Returns the full level list as JSON. Under MVC's default JSON behaviour, only a POST
        /// receives it.
        /// </summary>
        public ActionResult GetLevelName()
        {
            IList<SysDictionary> result = _service.GetLevelList();
            return Json(result);
        }

        //查询会员分页
        public ActionResult QueryMember(string key)
        {
            // Searches members with key as CnName and returns the matches as SysDictionary JSON.
            DistributorsQModel model = new DistributorsQModel()
            {
                Member = new MemberModel()
                {
                    CnName = key,
                }
            };
            IList<SysDictionary> result = _service.GetMembersByName(model);
            return Json(result);
        }
        /// <summary>
        /// 验证数据是否存在
        /// </summary>
        /// <returns>是否存在</returns>
        public ActionResult CheckDataIsExists()
        {
            try
            {
                // Expects the query string value as "data,type", for example
                // value=13800000000,mobile, with the same type string SaveMember uses. Answers "Y"
                // only when both parts are non-empty and the service finds the data; otherwise it
                // answers "N".
                string[] valueAndType = Request.QueryString["value"].Split(',');
                string strResult = "N";
                if (!valueAndType[0].IsNullOrEmpty() && !valueAndType[1].IsNullOrEmpty())
                {
                    if (_service.CheckDataIsExists(valueAndType[0], valueAndType[1]))
                    {
                        strResult = "Y";
                    }
                }
                return Content(strResult);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 验证邮箱是否存在
        /// </summary>
        /// <returns>是否存在</returns>
        public ActionResult CheckEmailIsExists()
        {
            try
            {
                // Same Y/N answer for the e-mail passed in the value query parameter, handed to
                // the service as given.
                string email = Request.QueryString["value"];
                string strResult = "N";
                if (_service.CheckEmailIsExists(email))
                {
                    strResult = "Y";
                }
                return Content(strResult);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        //验证昵称是否存在
        public ActionResult CheckLoginNameIsExists()
        {
            try
            {
                // Same Y/N answer for login names. SaveMember repeats this check on save when the
                // name has changed.
                string userName = Request.QueryString["value"];
                string strResult = "N";
                if (_service.CheckLoginNameIsExists(userName))
                {
                    strResult = "Y";
                }
                return Content(strResult);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //员工查询
        public ActionResult EmployeeQuery(CallCenterQModel qModel)
        {
            // Returns the model the service builds from the posted filter; AJAX requests get only
            // the list partial.
            CallCenterQModel m = _service.GetEmployAgent(qModel);
            if (Request.IsAjaxRequest()) return PartialView("EmployeeList", m);
            else return View("EmployeeList", m);
        }

        public ActionResult ModifyEmployee(CallCenterQModel qModel)
        {
            // Both filters are reset and the first page of ten is loaded before the agent settings
            // page is shown.
            qModel.CcAgentModel = new CCAgentModel();
            qModel.Employee = new EmployeeModel();
            qModel.PagedSetting.PagedSize = 10;
            qModel.PagedSetting.PagedIndex = 1;
            CallCenterQModel model = _service.GetEmployAgent(qModel);

            return View("AgentSet", model);
        }

        public string SaveEmployee(CallCenterQModel qModel)
        {
            string result = "";
            // AgentId 0 means a new agent. The service's return value, from add or update, is sent
            // back as text.
            if (qModel.CcAgentModel.AgentId == 0)
            {
                result = _service.AddAgent(qModel.CcAgentModel).ToString();
            }
            else
            {
                result = _service.Update(qModel.CcAgentModel).ToString();
            }
            return result;
        }
        //权限分离
        private void InitData(string type)
        {
            // Fills dropdowns for one screen. "Leaving" gives LeavingReportList, and
            // "ModifyPhoneSummary" gives BusinessTypeList and ProductTypeList; any other value
            // leaves ViewData untouched.
            string filePath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tool = new XMLTools(filePath);
            List<SelectListItem> list = new List<SelectListItem>();
            SelectListItem item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };

            if (type == "Leaving")  //离职时间
            {
                var dataList = tool.GetDictionaryList("LeavingReport");
                list.Add(item);
                foreach (var dictionary in dataList)
                {
                    item = new SelectListItem()
                    {
                        Value = dictionary.Key,
                        Text = dictionary.Value
                    };
                    list.Add(item);
                }
                ViewData["LeavingReportList"] = list;
            }
            else if (type == "ModifyPhoneSummary")
            {
                //处理类型
                List<SelectListItem> BusinessTypelist = new List<SelectListItem>();
                var businessTypes = tool.GetDictionaryList("BusinessTypeCall");
                BusinessTypelist.Add(item);
                foreach (var dictionary in businessTypes)
                {
                    item = new SelectListItem()
                    {
                        Value = dictionary.Key,
                        Text = dictionary.Value
                    };
                    BusinessTypelist.Add(item);
                }
                ViewData["BusinessTypeList"] = BusinessTypelist;
                //产品类型
                List<SelectListItem> ProductTypelist = new List<SelectListItem>();
                var productTypes = tool.GetDictionaryList("ProductTypeCall");
                // A fresh placeholder is needed here because, after the loop, item refers to the
                // last business-type entry.
                item = new SelectListItem()
                {
                    Value = "",
                    Text = "--请选择--"
                };
                ProductTypelist.Add(item);
                foreach (var dictionary in productTypes)
                {
                    item = new SelectListItem()
                    {

                        Value = dictionary.Key,
                        Text = dictionary.Value
                    };
                    ProductTypelist.Add(item);
                }
                ViewData["ProductTypeList"] = ProductTypelist;
            }
        }

        /// <summary>
        /// Builds five dropdowns (InternationLine, InlandLine, FreeWalker, InforSource and
        /// CustomerType) from one XMLTools instance, each starting with an empty choice.
        /// </summary>
        private void PhoneSummanyData()
        {
            string filePath = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools tool = new XMLTools(filePath);
            List<SelectListItem> internationLineList = new List<SelectListItem>();
            SelectListItem item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            var internationLines = tool.GetDictionaryList("InternationLine");
            internationLineList.Add(item);
            foreach (var dictionary in internationLines)
            {
                item = new SelectListItem()
                {
                    Value = dictionary.Key,
                    Text = dictionary.Value
                };
                internationLineList.Add(item);
            }
            ViewData["InternationLine"] = internationLineList;
            // item is rebuilt before each list because the previous loop left it pointing at that
            // list's last entry; reusing it would repeat that entry instead of the placeholder.
            item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            List<SelectListItem> inlandLineList = new List<SelectListItem>();
            inlandLineList.Add(item);
            var inlandLines = tool.GetDictionaryList("InlandLine");
            foreach (var dictionary in inlandLines)
            {
                item = new SelectListItem()
                {
                    Value = dictionary.Key,
                    Text = dictionary.Value
                };
                inlandLineList.Add(item);
            }
            ViewData["InlandLine"] = inlandLineList;
            item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            List<SelectListItem> freeWalkerList = new List<SelectListItem>();
            freeWalkerList.Add(item);
            var freeWalkers = tool.GetDictionaryList("FreeWalker");
            foreach (var dictionary in freeWalkers)
            {
                item = new SelectListItem()
                {
                    Value = dictionary.Key,
                    Text = dictionary.Value
                };
                freeWalkerList.Add(item);
            }
            ViewData["FreeWalker"] = freeWalkerList;

            item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            List<SelectListItem> inforSourceList = new List<SelectListItem>();
            inforSourceList.Add(item);
            var inforSources = tool.GetDictionaryList("InforSource");
            foreach (var dictionary in inforSources)
            {
                item = new SelectListItem()
                {
                    Value = dictionary.Key,
                    Text = dictionary.Value
                };
                inforSourceList.Add(item);
            }
            ViewData["InforSource"] = inforSourceList;
            item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            List<SelectListItem> customerTypeList = new List<SelectListItem>();
            customerTypeList.Add(item);
            var customerTypes = tool.GetDictionaryList("CustomerType");
            foreach (var dictionary in customerTypes)
            {
                item = new SelectListItem()
                {
                    Value = dictionary.Key,
                    Text = dictionary.Value
                };
                customerTypeList.Add(item);
            }
            ViewData["CustomerType"] = customerTypeList;
        }
        /// <summary>
        /// 权限分离时加载客户类型
        /// </summary>
        private void InitDataAgentRight()
        {
            //客户类型
            IList<SysDictionary> dataList = _service.GetLevelListShort();
            // Builds CustomerTypeAgentRight from the short level list. The list holds only the
            // service entries, with no leading empty choice.
            List<SelectListItem> list = new List<SelectListItem>();
            SelectListItem item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            foreach (var dictionary in dataList)
            {
                item = new SelectListItem()
                {
                    Value = dictionary.Key,
                    Text = dictionary.Value
                };
                list.Add(item);
            }
            ViewData["CustomerTypeAgentRight"] = list;
        }
        /// <summary>
        /// 权限新建会员时加载客户类型
        /// </summary>
        private void InitDataShort()
        {
            //客户类型
            IList<SysDictionary> dataList = _service.GetLevelListShort();
            // Uses the same short level list, stored under CustomerType for a caller with no
            // member record. Like CustomerTypeAgentRight, it has no leading empty choice.
            List<SelectListItem> list = new List<SelectListItem>();
            SelectListItem item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            foreach (var dictionary in dataList)
            {
                item = new SelectListItem()
                {
                    Value = dictionary.Key,
                    Text = dictionary.Value
                };
                list.Add(item);
            }
            ViewData["CustomerType"] = list;
        }

        /// <summary>
        /// 修改会员头像时加载页面数据源
        /// </summary> 
        private void InitData()
        {
            //客户类型
            IList<SysDictionary> dataList = _service.GetLevelList();
            // Uses the full level list instead of the short one and writes the same CustomerType
            // key. Whichever of InitData and InitDataShort runs last decides that dropdown.
            List<SelectListItem> list = new List<SelectListItem>();
            SelectListItem item = new SelectListItem()
            {
                Value = "",
                Text = "--请选择--"
            };
            foreach (var dictionary in dataList)
            {
                item = new SelectListItem()
                {
                    Value = dictionary.Key,
                    Text = dictionary.Value
                };
                list.Add(item);
            }
            ViewData["CustomerType"] = list;
        }
        /// <summary>
        /// 前台注册会员成功后发送短信（一般用户注册时应500010）
        /// </summary>
        /// <param name="levelName">会员级别全名</param>
        /// <param name="mobile">手机号码</param>
        /// <param name="memberId">会员Id，新生成的密码存到该会员</param>
        private void SendMsg(string levelName, string mobile, int memberId)
        {
            // Only a level name other than "一般用户", together with a non-null mobile, leads to a
            // text. An 8-character password requiring a minimum of zero non-alphanumeric
            // characters is generated, saved to the member first and only then texted, so the
            // password in the message is already the stored one.
            if (levelName != "一般用户") //不等于1 即不是一般用户
            {
                if (mobile != null)
                {
                    string password = System.Web.Security.Membership.GeneratePassword(8, 0);
                    _service.UpdateMemberPassword(memberId, password);
                    string msg = "尊敬的用户，欢迎您加入悦行假期，您的密码为" + password + "，请登录travel.example修改并妥善保管。【悦行假期】";
                    SmsClient.SendMessage(mobile, msg);
                }
            }
        }
    }

}
