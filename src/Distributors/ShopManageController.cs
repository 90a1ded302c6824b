/*
 * Handles the shop (门店) screens for distributors: listing, adding shops and child organisations,
 * viewing and editing one shop, and switching its blacklist flag. Each request builds a new
 * controller, and the constructor writes two session values: "Channel" is forced to 3, and
 * "IsBoss" is set to 3 when the user has the shop-audit role. Most actions fetch distributor
 * models from DistributorsManagerService. They then fill the display names for audit state and
 * validity from Dictionary.xml before rendering. Add and update actions may first upload a
 * contract attachment through SaveFile, which validates the extension and sends the file to FTP.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;

using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;
using System.Web;
using System.IO;
using System.Linq;

namespace Vacation.Controllers.Distributors
{
    /// <summary>
    /// 门店管理
    /// </summary>
    public class ShopManageController : BaseController
    {
        /// <summary>
        /// Created once per request in the constructor and used by every action to read and write
        /// distributor data.
        /// </summary>
        private readonly DistributorsManagerService _service;

        public ShopManageController()
        {
            _service = new DistributorsManagerService();
            // The session channel is rewritten whenever it is missing or holds anything other than
            // "3", so later reads in the same session always see 3.
            if(System.Web.HttpContext.Current.Session["Channel"] == null || System.Web.HttpContext.Current.Session["Channel"].ToString() != "3")
            {
                System.Web.HttpContext.Current.Session["Channel"] = 3;
            }

            // The constructor only ever sets "IsBoss" and never clears it, so once a session gets
            // the value it keeps it for the rest of that session.
            if(GlobalContext.Current.LoginUserRoles.Any(role => role.RoleName == "度假系统_门店机构审核"))
            {
                System.Web.HttpContext.Current.Session["IsBoss"] = 3;
            }
        }

        /// <summary>
        /// Every query and save in this controller stamps the distributor with channel 3, whatever
        /// the session holds.
        /// </summary>
        private static int Channel
        {
            get { return 3; }
        }

        private static bool IsBoss
        {
            get 
            {
                // Unboxes the session value as int, so this relies on the constructor having
                // stored the int 3 rather than a string.
                if(System.Web.HttpContext.Current.Session["IsBoss"] == null)
                    return false;
                else
                    return (int)System.Web.HttpContext.Current.Session["IsBoss"] == 3;
            }
        }

        /// <summary>
        /// 使用ftp服务器保存文件，并返回文件的访问地址
        /// </summary>
        /// <param name="wordUpload"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        private static string SaveFile(HttpPostedFileBase wordUpload)
        {
            //判断文件格式是否为允许上传的文档  
            string uploadName = wordUpload.FileName;
            // Takes the text after the last dot as the extension. A name without a dot yields the
            // whole name, which then fails the allow-list unless it exactly matches an entry.
            string extension;
            String[] nameParts = uploadName.Split('.');

            extension = nameParts[wordUpload.FileName.Split('.').Length-1];
            // The comparison is lower-cased, so "Report.PDF" is accepted as "pdf".
            if (Array.IndexOf(new[] { "doc", "docx", "xls", "xlsx", "pdf", "txt", "jpg", "jpeg", "png", "rar", "zip" }, extension.ToLower()) < 0)   //文件格式不在其中则进行不上传操作
            {
                // A null return tells AddShop and Update that the attachment was rejected or
                // failed to upload.
                return null;

            }
            else
            {
                // Filled by SaveFilesByFtp with the timestamped name the file was stored under.
                // The returned URL is built from that name.
                string filename = "";
                if (SaveFilesByFtp(wordUpload, ref filename))
                    return Configs.vacationPictureUrl + "/upload/documents/" + filename;
                return null;
            }
        }

        /// <summary>
        /// Prefixes the uploaded name with the current time, for example "2024-01-05
        /// 134502_contract.pdf". Two uploads of the same file in different seconds therefore get
        /// different names.
        /// </summary>
        [ExceptionFilterEx]
        private static bool SaveFilesByFtp(HttpPostedFileBase fileUpload, ref string filename)
        {
            //使用ftp上传到图片服务器
            filename = String.Format("{0:yyyy-MM-dd HHmmss}", DateTime.Now) + "_" + Path.GetFileName(fileUpload.FileName);
            var ftpUpLoad = new FtpClient("documents");
            // The result reports whether the document upload succeeded, and SaveFile turns false
            // into null.
            return ftpUpLoad.UploadDocument(fileUpload.InputStream, filename);
        }

        /// <summary>
        /// Fills ViewData with the pay-type options and the audit-state drop-down that the shop
        /// list, add and edit views read.
        /// </summary>
        [ExceptionFilterEx]
        private void InitData()
        {
            List<SelectListItem> _selectList = new List<SelectListItem>();
            // Pay type values: "1" is 现付 and "2" is 月结.
            SelectListItem selectItem = new SelectListItem { Text = "现付", Value = "1" };
            _selectList.Add(selectItem);
            selectItem = new SelectListItem { Text = "月结", Value = "2" };
            _selectList.Add(selectItem);
            ViewData["PayType"] = _selectList;
            XMLTools _Dictionary = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));

            IList<BELTETRA.Core.Tools.SysDictionary> states = _Dictionary.GetDictionaryList("AuditState");
            // Starts the state list with an empty-key "--请选择--" entry so the drop-down can mean no
            // filter. The AuditState entries from Dictionary.xml follow in file order.
            List<SysDictionary> StateList = new List<SysDictionary>() { new SysDictionary { Key = "", Value = "--请选择--" } };
            foreach (BELTETRA.Core.Tools.SysDictionary state in states)
            {
                StateList.Add(state);
            }
            ViewData["State"] = StateList.Select(temp => new SelectListItem { Value = temp.Key, Text = temp.Value }).ToList();
        }

        /// <summary>
        /// Landing page: shows the first page (index 1, size 10) of channel-3 distributors visible
        /// to the current employee. AddShop, SetBlacklist and their failure paths all return here.
        /// </summary>
        [ExceptionFilterEx]
        public ActionResult Shop()
        {
            InitData();
            var qmodel = new DistributorsQModel {
                DistributorList = _service.QueryListByCondition(new CrmDistributorsModel {
                    OrganModel = new VacationOrganModel(),
                    Channel = Channel
                }, GlobalContext.Current.UserInfo.EmployeeId, 1, 10),
                Distributor = new CrmDistributorsModel { 
                    Channel = Channel
                }
            };

            // Turns the numeric State and IsAvlid of each row into the display text stored in
            // Dictionary.xml under AuditState and IsAvlid.
            if (qmodel.DistributorList.Count > 0)
            {
                var _Dictionary = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                foreach (var temp in qmodel.DistributorList)
                {
                    temp.StateName = _Dictionary.GetDictionary("AuditState", temp.State.ToString()).Value;
                    temp.IsAvlidValue = _Dictionary.GetDictionary("IsAvlid", temp.IsAvlid.ToString()).Value;
                }
            }

            return View("Shop", qmodel);
        }

        /// <summary>
        /// Paging and search for the shop list. It uses the posted filter and page index, with a
        /// fixed page size of 10, and renders only the ShopList partial.
        /// </summary>
        [ExceptionFilterEx]
        public ActionResult QueryList(DistributorsQModel model)
        {
            // Passes the boss flag to the view as 3 or 0, the same encoding used in the session.
            model.IsBoss = IsBoss ? 3 : 0;
            model.Distributor.Channel = Channel;
            model.DistributorList = _service.QueryListByCondition(model.Distributor, GlobalContext.Current.UserInfo.EmployeeId, model.PagedSetting.PagedIndex, 10);
            if (model.DistributorList.Count > 0)
            {
                var _Dictionary = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                foreach (var temp in model.DistributorList)
                {
                    temp.StateName = _Dictionary.GetDictionary("AuditState", temp.State.ToString()).Value;
                    temp.IsAvlidValue = _Dictionary.GetDictionary("IsAvlid", temp.IsAvlid.ToString()).Value;
                }
            }

            return View("ShopList", model);
        }

        /// <summary>
        /// Opens the add form. An empty parentId means a new top-level shop. Otherwise it means a
        /// child organisation under parentId, and the ancestor chain is loaded for display.
        /// </summary>
        [ExceptionFilterEx]
        public ActionResult InitAddShop(Guid parentId)
        {
            InitData();
            var qmodel = new DistributorsQModel
            {
                Distributor = new CrmDistributorsModel
                {
                    CreateByName = new BELTETRA.Biz.Common.UsersService().GetNameById(GlobalContext.Current.UserInfo.LoginId),
                    OrganModel = new VacationOrganModel(),
                    Channel = Channel
                }
            };
            if(parentId != Guid.Empty)
            {
                qmodel.OrganModel = new OrganModel { ParentId = parentId };
                qmodel.DistributorList = new BELTETRA.Core.PagedList<CrmDistributorsModel>();
                // Climbs from the given parent upward, one lookup per level, until a node has no
                // ParentId or the lookup returns null. For example, parent A whose ParentId is B,
                // where B has no parent, gives [A, B].
                while (parentId != Guid.Empty)
                {
                    var model = _service.GetParentDistributorByParentId(parentId);
                    if(model == null)
                        break;
                    qmodel.DistributorList.Add(model);
                    parentId = model.ParentId == null ? Guid.Empty : model.ParentId.Value;
                }
            }

            return View("AddShop", qmodel);
        }

        [ExceptionFilterEx]
        public ActionResult AddShop(DistributorsQModel model)
        {
            try
            {
                // The attachment is optional. Only a posted file with a non-empty name goes
                // through SaveFile.
                var file = Request.Files["fileUpload"];
                if (file != null)
                {
                    if (file.FileName != "")
                    {
                        model.Distributor.ContractPath = SaveFile(file);
                        if (model.Distributor.ContractPath == null)
                        {
                            ViewData["Message"] = "添加客户失败。合同附件类型不允许或上传失败。";
                            return Shop();
                        }
                    }
                }

                model.Distributor.Channel = Channel;
                // The posted OrganModel.ParentId decides the case. An empty Guid adds a top-level
                // shop under a fixed parent id with type 1. Any other value adds a child
                // organisation under that parent with type 2.
                if (model.OrganModel.ParentId == default(Guid))
                {
                    model.Distributor.OrganModel.ParentId = new Guid("035E1EE1-0EAD-4ED0-B399-BAFCBAFE2288");
                    model.Distributor.CreateBy = GlobalContext.Current.UserInfo.LoginId;
                    // LinkMan is set on the query model's OrganModel, not on the Distributor's
                    // OrganModel that is passed to the service.
                    model.OrganModel.LinkMan = GlobalContext.Current.UserInfo.LoginId;
                    _service.AddDistributors(model.Distributor, 1);
                }
                else
                {
                    model.Distributor.OrganModel.ParentId = model.OrganModel.ParentId;
                    model.Distributor.CreateBy = GlobalContext.Current.UserInfo.LoginId;
                    model.OrganModel.LinkMan = GlobalContext.Current.UserInfo.LoginId;
                    _service.AddDistributors(model.Distributor, 2);
                    ViewData["Message"] = "添加子机构成功。";
                    // After adding a child, shows the parent's detail page, found by converting
                    // the parent id to its code.
                    return ShopInfo(_service.GetParentCode(model.OrganModel.ParentId));
                }

                ViewData["Message"] = "添加门店成功。";
                return Shop();
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                ViewData["Message"] = "添加客户失败。";
                return Shop();
            }
        }

        /// <summary>
        /// Detail page for one distributor code: the distributor itself, the first 10 distributors
        /// under its organ, and its chain of ancestors.
        /// </summary>
        [ExceptionFilterEx]
        public ActionResult ShopInfo(string code)
        {
            var _Dictionary = new XMLTools(System.Web.HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));

            var qmodel = new DistributorsQModel {
                Distributor = _service.GetModelByCode(code)
            };
            // GetModelByCode is expected to return a model. The code dereferences it directly for
            // state, validity and OrganModel.
            qmodel.Distributor.StateName = _Dictionary.GetDictionary("AuditState", qmodel.Distributor.State.ToString()).Value;
            qmodel.Distributor.IsAvlidValue = _Dictionary.GetDictionary("IsAvlid", qmodel.Distributor.IsAvlid.ToString()).Value;
            qmodel.DistributorList = _service.GetCrmDistributorsModelList(qmodel.Distributor.OrganModel.OrganId, 1, 10);
            qmodel.IsBoss = IsBoss ? 3 : 0;

            var parentId = qmodel.Distributor.ParentId;
            // Both null and Guid.Empty count as no parent, and in that case ParentDistributorList
            // is left unset.
            if(parentId != null && parentId != default(Guid))
            {
                qmodel.ParentDistributorList = new List<CrmDistributorsModel>();
                // Same upward walk as InitAddShop. It stops at a node without ParentId or when a
                // lookup returns null.
                while (parentId != Guid.Empty)
                {
                    var model = _service.GetParentDistributorByParentId(parentId.Value);
                    if(model == null)
                        break;
                    qmodel.ParentDistributorList.Add(model);
                    parentId = model.ParentId == null ? Guid.Empty : model.ParentId.Value;
                }
            }

            if (qmodel.DistributorList.Count > 0)
            {
                foreach (var temp in qmodel.DistributorList)
                {
                    temp.StateName = _Dictionary.GetDictionary("AuditState", temp.State.ToString()).Value;
                    temp.IsAvlidValue = _Dictionary.GetDictionary("IsAvlid", temp.IsAvlid.ToString()).Value;
                }
            }

            // Channel is set just before rendering, so the view always sees 3.
            qmodel.Distributor.Channel = Channel;
            return View("ShopInfo", qmodel);
        }

        [ExceptionFilterEx]
        public ActionResult Edit(string code)
        {
            InitData();
            // Loads the distributor by code for the edit form and forces channel 3 onto it.
            var model = _service.GetModelByCode(code);
            model.Channel = Channel;
            return View("UpdateShop", model);
        }

        /// <summary>
        /// Saves an edited distributor, with an optional new contract file, and then always shows
        /// the detail page for the same code.
        /// </summary>
        public ActionResult Update(CrmDistributorsModel model, string type)
        {
            try
            {
                var file = Request.Files["fileUpload"];
                if (file != null)
                {
                    if (file.FileName != "")
                    {
                        // A new attachment replaces ContractPath only when one is posted.
                        // Otherwise the posted ContractPath value goes to the service unchanged.
                        model.ContractPath = SaveFile(file);
                        if (model.ContractPath == null)
                        {
                            ViewData["message"] = "修改失败。合同附件类型不允许或上传失败。";
                            // A rejected attachment returns before _service.Update, so none of the
                            // other edited fields are saved.
                            return ShopInfo(model.DistributorsCode);
                        }
                    }
                }

                _service.Update(model);
                ViewData["message"] = "修改成功。";
            }
            catch(Exception ex)
            {
                ex.WriteLog();
                ViewData["message"] = "修改失败，请联系管理员。";
            }

            // Both branches render the detail page for DistributorsCode, carrying whichever
            // message was set above.
            if(type.IsNullOrEmpty())
            {
                return ShopInfo(model.DistributorsCode);
            }
            else
            {
                return ShopInfo(model.DistributorsCode);
            }
        }

        /// <summary>
        /// Paging of the distributors under one organ on the detail page, with page size 10, using
        /// the posted OrganId and page index.
        /// </summary>
        [ExceptionFilterEx]
        public ActionResult DetailPaging(DistributorsQModel model)
        {
            model.IsBoss = IsBoss ? 3 : 0;
            model.DistributorList = _service.GetCrmDistributorsModelList(model.Distributor.OrganId, model.PagedSetting.PagedIndex, 10);
            return View("ShopInfoDetailList", model);
        }

        /// <summary>
        /// 加入黑名单或者取消黑名单
        /// </summary>
        /// <param name="code"></param>
        /// <param name="blacklist"></param>
        /// <returns></returns>
        [ExceptionFilterEx]
        public ActionResult SetBlacklist(string code, int blacklist)
        {
            try
            {
                // Inverts the flag the page sends. A posted 1 is stored as 2, and any other value
                // (for example 2) is stored as 1.
                _service.SetBlacklist(code, blacklist == 1 ? 2 : 1);

                ViewData["message"] = "操作成功。";
                return Shop();
            }
            catch(Exception ex)
            {
                ex.WriteLog();
                ViewData["message"] = "操作失败，请联系管理员。";
                return Shop();
            }
        }
    }
}
