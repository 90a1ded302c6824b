/*
 * Serves the back-office pages for CRM members. It lists and pages members, shows a member with
 * their distributor and points records, audits, deactivates and edits members and their
 * distributor record, and lists and answers member consultations. List and detail actions load
 * data through a service, then turn stored codes into display names by looking them up in the
 * Dictionary.xml file under ~/XMLDocument, so views receive both the code and its text. Update
 * actions write through a service and put a success or failure message into ViewData. They then
 * call a detail action directly, so the same request renders the refreshed page with that message.
 * Uploaded files pass through SaveFile, which filters by extension and hands the stream to an FTP
 * client, returning a link to store on the record.
 */
using BELTETRA.Biz.CrmMember;
using BELTETRA.Core;
using BELTETRA.Core.Web;
using BELTETRA.NewModels.Model.CrmMember;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Core.Tools;
using BELTETRA.Biz.Vacation;
using System.IO;
using BELTETRA.Biz.Vacation.ManagerService;

namespace Vacation.Controllers.CrmMember
{
    /// <summary>
    /// Actions share one CrmMemberService held in _service. The distributor, points, consult and
    /// seller services are created inside the actions that need them.
    /// </summary>
    public class CrmMemberController : BaseController
    {
        // GET: CrmMember
        private readonly CrmMemberService _service;
        public CrmMemberController()
        {
            // The member service is built once here, so every action on this controller instance
            // queries members through the same object.
            _service = new CrmMemberService();
        }
        #region 审核会员
        /// <summary>
        /// 初始化会员审核页面
        /// </summary>
        /// <returns></returns>
        public ActionResult InitAuditCrmMember()
        {
            // Both filter dropdowns get an entry with an empty key as their first item, followed
            // by the dictionary entries in file order, so the form can submit "no filter" for that
            // field.
            XMLTools xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            IList<SysDictionary> datas = xml.GetDictionaryList("CrmMemberState");
            List<SysDictionary> states = new List<SysDictionary>() { new SysDictionary() { Key = "", Value = "--请选择--" } };
            foreach (SysDictionary dic in datas)
            {
                states.Add(dic);
            }
            ViewData["State"] = states.Select(temp => new SelectListItem
            {
                Value = temp.Key.ToString(),
                Text = temp.Value
            }).ToList();


            IList<SysDictionary> datas2 = xml.GetDictionaryList("CrmMemSource");
            List<SysDictionary> sources = new List<SysDictionary>() { new SysDictionary() { Key = "", Value = "--请选择--" } };
            foreach (SysDictionary dic2 in datas2)
            {
                sources.Add(dic2);
            }
            ViewData["CrmMemSource"] = sources.Select(temp => new SelectListItem
            {
                Value = temp.Key.ToString(),
                Text = temp.Value
            }).ToList();

            // The nested models are created empty so the CrmMemberInfo view can bind to their
            // fields without null checks. The member list itself is loaded later by
            // GetCrmMemberInfo or CrmMemberPaging.
            var model = new CrmMemberQModel
            {
                CrmMember = new CrmMemberModel(),
                CrmDistributorsInfo = new CrmDistributorsModel(),
                EmployeeInfo = new EmployeeModel()
            };

            return View("CrmMemberInfo", model);
        }
        /// <summary>
        /// 查询会员
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult GetCrmMemberInfo(CrmMemberModel model)
        {
            // A new search always asks for page 1 with 10 rows. Later pages come through
            // CrmMemberPaging with the same page size.
            CrmMemberQModel qmodel = new CrmMemberQModel
            {
                CrmMemberList = _service.GetByCondition(model, 1, 10)
            };
            // The dictionary file is only opened when the page has rows, and one reader serves
            // every lookup in the loop.
            if (qmodel.CrmMemberList.Count > 0)
            {
                XMLTools xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                var temparray = qmodel.CrmMemberList;
                foreach (CrmMemberModel tempmodel in temparray)
                {
                    #region 获取审核状态
                    // Each code field is translated the same way. When its text form is empty, the
                    // display name is set to an empty string. Otherwise that text is the key into
                    // the matching dictionary section, and that entry's Value is shown.
                    if (string.IsNullOrEmpty(tempmodel.CheckState.ToString()))
                    {
                        tempmodel.CheckStateName = "";
                    }
                    else
                    {
                        tempmodel.CheckStateName = xml.GetDictionary("AuditState", tempmodel.CheckState.ToString()).Value;
                    }
                    #endregion
                    #region 获取等级码
                    if (string.IsNullOrEmpty(tempmodel.LevelCode.ToString()))
                    {
                        tempmodel.LevelCodeName = "";
                    }
                    else
                    {
                        // LevelCode is passed to the lookup as it stands, while the other codes go
                        // through ToString first.
                        tempmodel.LevelCodeName = xml.GetDictionary("CrmLevelCode", tempmodel.LevelCode).Value;
                    }
                    #endregion
                    #region 获取是否有效
                    if (string.IsNullOrEmpty(tempmodel.IsValid.ToString()))
                    {
                        tempmodel.IsValidName = "";
                    }
                    else
                    {
                        tempmodel.IsValidName = xml.GetDictionary("IsValid", tempmodel.IsValid.ToString()).Value;
                    }
                    #endregion
                    #region 获取会员状态
                    if (string.IsNullOrEmpty(tempmodel.State.ToString()))
                    {
                        tempmodel.StateName = "";
                        tempmodel.StateColor = "";
                    }
                    else
                    {
                        // The colour depends only on the numeric state: 3 gives red, 2 gives blue,
                        // and any other value, such as 1, gives green. The name still comes from
                        // the CrmMemberState section.
                        if (tempmodel.State == 3)
                        {
                            tempmodel.StateColor = "red";
                        }
                        else if (tempmodel.State == 2)
                        {
                            tempmodel.StateColor = "blue";
                        }
                        else
                        {
                            tempmodel.StateColor = "green";
                        }
                        tempmodel.StateName = xml.GetDictionary("CrmMemberState", tempmodel.State.ToString()).Value;
                    }
                    #endregion
                    #region 获取会员来源
                    if (string.IsNullOrEmpty(tempmodel.MemSource.ToString()))
                    {
                        tempmodel.MemSourceName = "";
                    }
                    else
                    {
                        tempmodel.MemSourceName = xml.GetDictionary("CrmMemSource", tempmodel.MemSource.ToString()).Value;
                    }
                    #endregion
                }
            }
            // Search and paging render the same list view, so the row layout and the translated
            // names are shared between them.
            return View("CrmMenberInfoList", qmodel);
        }
        /// <summary>
        /// 根据条件分页查询
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult CrmMemberPaging(CrmMemberQModel model)
        {
            // Same query as GetCrmMemberInfo, with 10 rows per page, but the condition comes from
            // model.CrmMember and the page number from model.PagedSetting.PagedIndex. The
            // translation loop below repeats the one in GetCrmMemberInfo, so a change to one
            // should be made to both.
            CrmMemberQModel qmodel = new CrmMemberQModel
            {
                CrmMemberList = _service.GetByCondition(model.CrmMember, model.PagedSetting.PagedIndex, 10)
            };
            if (qmodel.CrmMemberList.Count > 0)
            {
                XMLTools xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                var temparray = qmodel.CrmMemberList;
                foreach (CrmMemberModel tempmodel in temparray)
                {
                    #region 获取审核状态
                    if (string.IsNullOrEmpty(tempmodel.CheckState.ToString()))
                    {
                        tempmodel.CheckStateName = "";
                    }
                    else
                    {
                        tempmodel.CheckStateName = xml.GetDictionary("AuditState", tempmodel.CheckState.ToString()).Value;
                    }
                    #endregion
                    #region 获取等级码
                    if (string.IsNullOrEmpty(tempmodel.LevelCode.ToString()))
                    {
                        tempmodel.LevelCodeName = "";
                    }
                    else
                    {
                        tempmodel.LevelCodeName = xml.GetDictionary("CrmLevelCode", tempmodel.LevelCode).Value;
                    }
                    #endregion
                    #region 获取是否有效
                    if (string.IsNullOrEmpty(tempmodel.IsValid.ToString()))
                    {
                        tempmodel.IsValidName = "";
                    }
                    else
                    {
                        tempmodel.IsValidName = xml.GetDictionary("IsValid", tempmodel.IsValid.ToString()).Value;
                    }
                    #endregion
                    #region 获取会员状态
                    if (string.IsNullOrEmpty(tempmodel.State.ToString()))
                    {
                        tempmodel.StateName = "";
                        tempmodel.StateColor = "";
                    }
                    else
                    {
                        if (tempmodel.State == 3)
                        {
                            tempmodel.StateColor = "red";
                        }
                        else if (tempmodel.State == 2)
                        {
                            tempmodel.StateColor = "blue";
                        }
                        else
                        {
                            tempmodel.StateColor = "green";
                        }
                        tempmodel.StateName = xml.GetDictionary("CrmMemberState", tempmodel.State.ToString()).Value;
                    }
                    #endregion
                    #region 获取会员来源
                    if (string.IsNullOrEmpty(tempmodel.MemSource.ToString()))
                    {
                        tempmodel.MemSourceName = "";
                    }
                    else
                    {
                        tempmodel.MemSourceName = xml.GetDictionary("CrmMemSource", tempmodel.MemSource.ToString()).Value;
                    }
                    #endregion
                }
            }
            return View("CrmMenberInfoList", qmodel);
        }
        /// <summary>
        /// 获取会员详情
        /// </summary>
        /// <param name="membercode"></param>
        /// <returns></returns>
        public ActionResult InitCrmMemberDetail(string membercode,string code)
        {
            // Loads the member by member code, the distributor by its own code, and the member's
            // points records by member code. The two codes are looked up independently, so the
            // caller must pass a pair that belongs together.
            DistributorsManagerService service = new DistributorsManagerService();
            CrmMemberIntegralService integralService = new CrmMemberIntegralService();
            CrmMemberQModel qmodel = new CrmMemberQModel
            {
                CrmMember = _service.GetCrmMemberByMemberCode(membercode),
                CrmDistributorsInfo = service.GetModelByCode(code),
                CrmMemberIntegralList = integralService.GetMemberIntegralByMemCode(membercode)
            };
            // Unlike the list actions, these lookups run with no empty check; each code's text
            // form is used as the key directly.
            XMLTools xml = new XMLTools(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
            qmodel.CrmDistributorsInfo.IsAvlidValue = xml.GetDictionary("IsAvlid", qmodel.CrmDistributorsInfo.IsAvlid.ToString()).Value;
            qmodel.CrmDistributorsInfo.NatureValue = xml.GetDictionary("Nature", qmodel.CrmDistributorsInfo.Nature.ToString()).Value;
            qmodel.CrmDistributorsInfo.StateName = xml.GetDictionary("AuditState", qmodel.CrmDistributorsInfo.State.ToString()).Value;
            // Member fields get their display names here. StateColor is not set, so the detail
            // view receives names only.
            qmodel.CrmMember.StateName = xml.GetDictionary("CrmMemberState", qmodel.CrmMember.State.ToString()).Value;
            qmodel.CrmMember.IsValidName = xml.GetDictionary("IsValid", qmodel.CrmMember.IsValid.ToString()).Value;
            qmodel.CrmMember.MemSourceName = xml.GetDictionary("CrmMemSource", qmodel.CrmMember.MemSource.ToString()).Value;
            qmodel.CrmMember.LevelCodeName = xml.GetDictionary("CrmLevelCode", qmodel.CrmMember.LevelCode.ToString()).Value;

            return View("CrmMemberDetail", qmodel);
        }
        #endregion
        #region 显示会员详情返回
        /// <summary>
        /// 显示返回详情
        /// </summary>
        /// <param name="membercode"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public CrmMemberQModel ChangeBackCrmMember(string membercode, string code)
        {
            // Builds the member-plus-distributor model without points records or distributor
            // display names. StopCrmMember, InitEditCrmMember and InitBackEditCrmMember all render
            // from it.
            DistributorsManagerService service = new DistributorsManagerService();
            CrmMemberQModel qmodel = new CrmMemberQModel
            {
                CrmMember = _service.GetCrmMemberByMemberCode(membercode),
                CrmDistributorsInfo = service.GetModelByCode(code)
            };
            XMLTools xml = new XMLTools(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
            qmodel.CrmMember.StateName = xml.GetDictionary("CrmMemberState", qmodel.CrmMember.State.ToString()).Value;
            qmodel.CrmMember.IsValidName = xml.GetDictionary("IsValid", qmodel.CrmMember.IsValid.ToString()).Value;
            qmodel.CrmMember.MemSourceName = xml.GetDictionary("CrmMemSource", qmodel.CrmMember.MemSource.ToString()).Value;
            qmodel.CrmMember.LevelCodeName = xml.GetDictionary("CrmLevelCode", qmodel.CrmMember.LevelCode.ToString()).Value;

            return qmodel;
        }
        #endregion
        #region 审核会员
        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="membercode"></param>
        /// <param name="code"></param>
        /// <param name="isAudit"></param>
        /// <returns></returns>
        public string AuditCrmMember(string membercode, string code, string isAudit)
        {
            // isAudit is parsed inside the try, so a non-numeric value is logged and answered with
            // "false", just like a service failure. The caller receives the plain strings "true"
            // or "false" rather than a view.
            try
            {
                _service.AuditCrmMemberById(membercode, int.Parse(isAudit));
                return "true";
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                return "false";
            }
        }
        #endregion
        #region 停用会员
        public ActionResult StopCrmMember(string membercode, string code, string isValid)
        {
            // The new validity flag is saved first, so the member reloaded right after already
            // shows the changed IsValid. A non-numeric isValid throws here, before anything is
            // saved.
            _service.StopCrmMemberById(membercode, int.Parse(isValid));

            CrmMemberQModel qmodel = ChangeBackCrmMember(membercode, code);

            return View("CrmMemberPerson", qmodel);
        }
        #endregion
        #region 编辑会员
        #region 初始化职业类型
        /// <summary>
        /// Fills ViewData with the dropdowns the distributor editor needs, so it has to run before
        /// that view is returned.
        /// </summary>
        private void InitProfessionData()
        {

            // The pay-type choices are fixed in code as values 1 and 2 rather than read from the
            // dictionary.
            var payTypeList = new List<SelectListItem>();
            SelectListItem payType = new SelectListItem() { Text = "现付", Value = "1" };
            payTypeList.Add(payType);
            payType = new SelectListItem() { Text = "月结", Value = "2" };
            payTypeList.Add(payType);
            ViewData["PayType"] = payTypeList;

            XMLTools xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            IList<SysDictionary> datas = xml.GetDictionaryList("AuditState");
            List<SysDictionary> states = new List<SysDictionary>() { new SysDictionary() { Key = "", Value = "--请选择--" } };
            foreach (SysDictionary dic in datas)
            {
                states.Add(dic);
            }
            ViewData["State"] = states.Select(temp => new SelectListItem
            {
                Value = temp.Key.ToString(),
                Text = temp.Value
            }).ToList();

            // Unlike the State list above, the Nature list gets no empty placeholder entry.
            IList<SysDictionary> datas2 = xml.GetDictionaryList("Nature");
            ViewData["Nature"] = datas2.Select(temp => new SelectListItem
            {
                Value = temp.Key.ToString(),
                Text = temp.Value
            }).ToList();

            // The creator list holds the sellers returned for the signed-in employee from
            // GlobalContext, with LoginId as the option value and Name as its text.
            SellersOrdersService service = new SellersOrdersService();
            ViewData["CreateBy"] = service.GetSellersByEmployeeId(GlobalContext.Current.UserInfo.EmployeeId).Select(temp => new SelectListItem
            {
                Value = temp.LoginId.ToString(),
                Text = temp.Name
            }).ToList();
        }
        #endregion
        #region 打开初始化修改明细页面
        public ActionResult InitEditCrmMemberDistributor(string membercode, string code)
        {
            // Dropdowns go into ViewData before the model is loaded. Only the distributor's
            // display names are filled, since this editor works on the distributor record.
            InitProfessionData();
            DistributorsManagerService service = new DistributorsManagerService();
            CrmMemberQModel qmodel = new CrmMemberQModel
            {
                CrmMember = _service.GetCrmMemberByMemberCode(membercode),
                CrmDistributorsInfo = service.GetModelByCode(code)
            };
            XMLTools xml = new XMLTools(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
            qmodel.CrmDistributorsInfo.IsAvlidValue = xml.GetDictionary("IsAvlid", qmodel.CrmDistributorsInfo.IsAvlid.ToString()).Value;
            qmodel.CrmDistributorsInfo.NatureValue = xml.GetDictionary("Nature", qmodel.CrmDistributorsInfo.Nature.ToString()).Value;
            qmodel.CrmDistributorsInfo.StateName = xml.GetDictionary("AuditState", qmodel.CrmDistributorsInfo.State.ToString()).Value;
            return View("CrmMemberDistributorEditor", qmodel);
        }
        #endregion
        #region 显示初始页面返回
        public ActionResult InitBackCrmMemberDistributor(string membercode, string code)
        {
            DistributorsManagerService service = new DistributorsManagerService();
            CrmMemberQModel qmodel = new CrmMemberQModel
            {
                CrmMember = _service.GetCrmMemberByMemberCode(membercode),
                CrmDistributorsInfo = service.GetModelByCode(code)
            };
            // Same loading as InitEditCrmMemberDistributor, but without the dropdowns, for the
            // read-only distributor view.
            XMLTools xml = new XMLTools(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
            qmodel.CrmDistributorsInfo.IsAvlidValue = xml.GetDictionary("IsAvlid", qmodel.CrmDistributorsInfo.IsAvlid.ToString()).Value;
            qmodel.CrmDistributorsInfo.NatureValue = xml.GetDictionary("Nature", qmodel.CrmDistributorsInfo.Nature.ToString()).Value;
            qmodel.CrmDistributorsInfo.StateName = xml.GetDictionary("AuditState", qmodel.CrmDistributorsInfo.State.ToString()).Value;
            return View("CrmMemberDistributor", qmodel);
        }
        #endregion
        #region 修改明细
        public ActionResult UpdateCrmMemberDistributor(CrmMemberQModel model)
        {
            try
            {
                // The contract file is optional. With no file field or an empty file name,
                // ContractPath keeps the value posted from the form. When a file is given,
                // SaveFile's result replaces it, and that result is null if the extension is not
                // allowed or the upload fails.
                var filePathContract = Request.Files["fileUpload"];
                if (filePathContract != null)
                {
                    if (filePathContract.FileName != "")
                    {
                        model.CrmDistributorsInfo.ContractPath = SaveFile(filePathContract);
                    }
                }

                // Only the distributor record is written. The member part of the posted model is
                // used just for the code needed to redisplay the page.
                CrmDistributorsService service = new CrmDistributorsService();
                service.Update(model.CrmDistributorsInfo);
                ViewData["message"] = "客户信息修改成功！";
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                ViewData["message"] = "客户信息修改失败！";
            }

            // Calling the detail action directly keeps this request's ViewData, so the message set
            // above is shown on the refreshed detail page. This needs CrmMember.MemCode and
            // DistributorsCode to be posted back with the form.
            return InitCrmMemberDetail(model.CrmMember.MemCode, model.CrmDistributorsInfo.DistributorsCode);
        }
        #endregion
        #region 初始化修改会员
        public ActionResult InitEditCrmMember(string membercode, string code)
        {
            XMLTools xml = new XMLTools(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
            // The level list starts with an empty-key placeholder, then uses each dictionary Key
            // directly as the option value. That way the posted LevelCode matches the keys used
            // for lookup on the detail pages.
            List<SelectListItem> levelcode = new List<SelectListItem>();
            SelectListItem tempitem = new SelectListItem { Value = "", Text = "--请选择--" };
            var codedata = xml.GetDictionaryList("CrmLevelCode");
            levelcode.Add(tempitem);
            foreach (SysDictionary tempdic in codedata)
            {
                tempitem = new SelectListItem { Value = tempdic.Key, Text = tempdic.Value };
                levelcode.Add(tempitem);
            }
            ViewData["LevelCode"] = levelcode;
            CrmMemberQModel qmodel = ChangeBackCrmMember(membercode, code);
            return View("CrmMemberEditor", qmodel);
        }
        #endregion
        #region 显示初始页面返回
        public ActionResult InitBackEditCrmMember(string membercode, string code)
        {
            // Re-renders the read-only member panel from freshly loaded data, so anything typed
            // into the editor but not saved is dropped.
            CrmMemberQModel qmodel = ChangeBackCrmMember(membercode, code);
            return View("CrmMemberPerson", qmodel);
        }
        #endregion
        #region 修改会员信息
        public ActionResult UpdateCrmMember(CrmMemberQModel model)
        {
            try
            {
                // The member is saved with an empty string as the second argument.
                // UpdateMemberMessage is a different ViewData key from the distributor update's
                // "message", so the detail page can tell the two results apart.
                _service.UpdateCrmMember(model.CrmMember, "");
                ViewData["UpdateMemberMessage"] = "会员信息修改成功！";
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                ViewData["UpdateMemberMessage"] = "会员信息修改失败！";
            }
            // As with the distributor update, the detail action runs in the same request so the
            // message reaches its view.
            return InitCrmMemberDetail(model.CrmMember.MemCode, model.CrmDistributorsInfo.DistributorsCode);
        }
        #endregion
        #endregion
        #region 会员咨询
        #region 初始化会员咨询
        public ActionResult InitConsult()
        {
            // Mirrors the member search page: placeholder-first dropdowns for consult state and
            // line type, then page 1 of 10 consults queried with a blank condition model.
            XMLTools xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            IList<SysDictionary> datas = xml.GetDictionaryList("ConsultState");
            List<SysDictionary> consultStates = new List<SysDictionary>() { new SysDictionary() { Key = "", Value = "--请选择--" } };
            foreach (SysDictionary dic in datas)
            {
                consultStates.Add(dic);
            }
            ViewData["ConsultState"] = consultStates.Select(temp => new SelectListItem
            {
                Value = temp.Key.ToString(),
                Text = temp.Value
            }).ToList();

            IList<SysDictionary> datas2 = xml.GetDictionaryList("CrmLineType");
            List<SysDictionary> lineTypes = new List<SysDictionary>() { new SysDictionary() { Key = "", Value = "--请选择--" } };
            foreach (SysDictionary dic2 in datas2)
            {
                lineTypes.Add(dic2);
            }
            ViewData["CrmLineType"] = lineTypes.Select(temp => new SelectListItem
            {
                Value = temp.Key.ToString(),
                Text = temp.Value
            }).ToList();
            CrmMemberConsultService service = new CrmMemberConsultService();
            CrmMemberQModel qmodel = new CrmMemberQModel
            {
                CrmMemberConsultList = service.GetByCondition(new CrmMemberConsultModel(), 1, 10)
            };
            if (qmodel.CrmMemberConsultList.Count > 0)
            {
                var temparray = qmodel.CrmMemberConsultList;
                foreach (CrmMemberConsultModel tempmodel in temparray)
                {
                    #region 获取咨询类型
                    // Only the line type gets a display name; other consult fields reach the view
                    // as stored.
                    if (string.IsNullOrEmpty(tempmodel.LineType.ToString()))
                    {
                        tempmodel.LineTypeName = "";
                    }
                    else
                    {
                        tempmodel.LineTypeName = xml.GetDictionary("CrmLineType", tempmodel.LineType.ToString()).Value;
                    }
                    #endregion

                }
            }
            return View("CrmMemberConsult", qmodel);
        }
        #endregion
        #region 会员咨询查询
        public ActionResult GetCrmMemberConsult(CrmMemberQModel qmodel)
        {
            // A new consult search starts over at page 1, with the condition taken from
            // qmodel.CrmMemberConsultInfo.
            XMLTools xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            CrmMemberConsultService service = new CrmMemberConsultService();
            CrmMemberQModel tempqmodel = new CrmMemberQModel
            {
                CrmMemberConsultList = service.GetByCondition(qmodel.CrmMemberConsultInfo, 1, 10)
            };
            if (tempqmodel.CrmMemberConsultList.Count > 0)
            {
                var temparray = tempqmodel.CrmMemberConsultList;
                foreach (CrmMemberConsultModel tempmodel in temparray)
                {
                    #region 获取咨询类型
                    if (string.IsNullOrEmpty(tempmodel.LineType.ToString()))
                    {
                        tempmodel.LineTypeName = "";
                    }
                    else
                    {
                        tempmodel.LineTypeName = xml.GetDictionary("CrmLineType", tempmodel.LineType.ToString()).Value;
                    }
                    #endregion

                }
            }
            return View("CrmMemberConsultList", tempqmodel);
        }
        #endregion
        #region 会员咨询分页
        public ActionResult CrmMemberConsultPaging(CrmMemberQModel qmodel)
        {
            XMLTools xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            CrmMemberConsultService service = new CrmMemberConsultService();
            CrmMemberQModel tempqmodel = new CrmMemberQModel
            {
                CrmMemberConsultList = service.GetByCondition(qmodel.CrmMemberConsultInfo, qmodel.PagedSetting.PagedIndex, 10)
            };
            if (tempqmodel.CrmMemberConsultList.Count > 0)
            {
                var temparray = tempqmodel.CrmMemberConsultList;
                foreach (CrmMemberConsultModel tempmodel in temparray)
                {
                    #region 获取咨询类型
                    if (string.IsNullOrEmpty(tempmodel.LineType.ToString()))
                    {
                        tempmodel.LineTypeName = "";
                    }
                    else
                    {
                        tempmodel.LineTypeName = xml.GetDictionary("CrmLineType", tempmodel.LineType.ToString()).Value;
                    }
                    #endregion

                }
            }
            return View("CrmMemberConsultList", tempqmodel);
        }
        #endregion
        #region 初始化回复
        public ActionResult InitReplayConsult(string consultId)
        {
            CrmMemberConsultService service = new CrmMemberConsultService();
            CrmMemberQModel qmodel = new CrmMemberQModel
            {
                CrmMemberConsultInfo = service.GetCrmMemberConsultById(int.Parse(consultId))
            };
            XMLTools xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));

            qmodel.CrmMemberConsultInfo.LineTypeName = xml.GetDictionary("CrmLineType", qmodel.CrmMemberConsultInfo.LineType.ToString()).Value;

            return View("CrmMemberConsultDetail", qmodel);
        }
        #endregion
        #region 回复
        [ExceptionFilterEx]
        public ActionResult ReplayConsult(CrmMemberQModel qmodel)
        {
            // An empty reply skips the save, but the page is still redisplayed, with a prompt in
            // the message.
            if (qmodel.CrmMemberConsultInfo.RepposterContent.IsNullOrEmpty())
            {
                ViewData["message"] = "请填写回复内容!";
            }
            else
            {
                try
                {
                    // The attachment is optional. As with the contract upload, a rejected
                    // extension or a failed upload sets the file path to null.
                    var filePath = Request.Files["fileUpload"];
                    if (filePath != null)
                    {
                        if (filePath.FileName != "")
                        {
                            qmodel.CrmMemberConsultInfo.RepposterFilePath = SaveFile(filePath);
                        }
                    }
                    // The reply time is the server's current local time, and the replier's id and
                    // name come from the signed-in user rather than from the form.
                    qmodel.CrmMemberConsultInfo.RepposterDate = DateTime.Now;
                    qmodel.CrmMemberConsultInfo.RepposterId = GlobalContext.Current.UserInfo.EmployeeId;
                    qmodel.CrmMemberConsultInfo.RepposterName = GlobalContext.Current.UserInfo.Name;
                    CrmMemberConsultService service = new CrmMemberConsultService();
                    service.UpdateCrmMemberReplayConsult(qmodel.CrmMemberConsultInfo);

                    ViewData["message"] = "修改成功";
                }
                catch (Exception ex)
                {
                    ex.WriteLog();
                    ViewData["message"] = "修改失败";
                }
            }
            // Redisplays through InitReplayConsult in the same request so the ViewData message
            // shows. This depends on the consult Id being posted back.
            return InitReplayConsult(qmodel.CrmMemberConsultInfo.Id.ToString());
        }

        [ExceptionFilterEx]
        private static string SaveFile(HttpPostedFileBase wordUpload)
        {
            string filestr = wordUpload.FileName;
            // The extension is the text after the last dot. "report.final.PDF" splits into three
            // parts, index 2 gives "PDF", and lowering makes it "pdf", which is allowed. A name
            // with no dot, such as "readme", yields the whole name and is rejected.
            var extension = filestr.Split('.')[wordUpload.FileName.Split('.').Length - 1];
            // Extensions are compared in lower case, so upper-case ones pass. Any type outside the
            // list returns null without uploading anything.
            if (Array.IndexOf(new[] { "doc", "docx", "xls", "xlsx", "pdf", "txt", "jpg", "jpeg", "png", "rar", "zip" }, extension.ToLower()) < 0)
            {
                return null;
            }
            else
            {
                string filename = "";
                // filename is filled in by SaveFilesByFtp through ref. The returned link joins
                // Configs.vacationPictureUrl, the fixed documents folder and that generated name.
                if (SaveFilesByFtp(wordUpload, ref filename))
                    return Configs.vacationPictureUrl + "/upload/documents/" + filename;
                else
                    return null;
            }
        }

        /// <summary>
        /// The stored name is the current time in the pattern yyyy-MM-dd HHmmss, an underscore, and
        /// the uploaded name with any directory part removed by Path.GetFileName. Two uploads of
        /// the same file in different seconds therefore get different names.
        /// </summary>
        [ExceptionFilterEx]
        private static bool SaveFilesByFtp(HttpPostedFileBase fileUpload, ref string filename)
        {
            //获取文件名称
            filename = string.Format("{0:yyyy-MM-dd HHmmss}", DateTime.Now) + "_" + Path.GetFileName(fileUpload.FileName);
            // The name is set before the client is created, but SaveFile only uses it when
            // UploadDocument returns true, and that result alone decides whether a link is built.
            FtpClient ftpClient = new FtpClient("documents");

            return ftpClient.UploadDocument(fileUpload.InputStream, filename);
        }

        #endregion
        #endregion
    }
}
