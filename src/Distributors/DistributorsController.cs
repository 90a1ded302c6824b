/*
 * Serves the pages that list, create, edit, audit and display distributor records through
 * DistributorsManagerService, and it walks their parent chains. The constructor writes session
 * flags before any action runs. Page actions then fill ViewData select lists through InitData,
 * InitProfessionData and InitBig, query the service, and replace coded State, IsAvlid, Nature and
 * related fields with display text from Dictionary.xml before rendering a view. Write actions
 * upload an optional contract file first, then call the service. On failure they log the
 * exception, set a message and re-render Distributors or DistributorsInfo. The IsBoss session flag
 * can be read only once per request, because the IsBoss property removes it when it reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Common;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Web.MVC.Controllers;

namespace Vacation.Controllers.Distributors
{
    /// <summary>
    /// A new instance serves each request, so the constructor's session writes are already in place
    /// when any action reads Channel or IsBoss.
    /// </summary>
    public class DistributorsController : BaseController
    {
        /// <summary>
        /// Created in the constructor and used by every action for all reads and writes of
        /// distributor and organ data.
        /// </summary>
        private readonly DistributorsManagerService _service;

        /// <summary>
        /// 初始化。
        /// </summary>
        public DistributorsController()
        {
            _service = new DistributorsManagerService();
            // Forces the session Channel value to 1 when it is missing or holds anything else, so
            // after construction it always reads as 1.
            if (HttpContext.Current.Session["Channel"] == null || HttpContext.Current.Session["Channel"].ToString() != "1")
            {
                HttpContext.Current.Session["Channel"] = 1;
            }
            // Only holders of this role get the flag. The IsBoss property removes it on first
            // read, so the flag is written again on each request that the role holder makes.
            if (GlobalContext.Current.LoginUserRoles.Any(role => role.RoleName == "度假系统_同业机构审核"))
            {
                HttpContext.Current.Session["IsBoss"] = 1;
            }
        }

        #region 属性
        /// <summary>
        /// 渠道
        /// </summary>
        private static int Channel
        {
            // Always returns 1 and ignores the session. Every Channel == 1 test here therefore
            // takes its true branch, and every test for 2 or 3 takes its false branch.
            get
            {
                //渠道暂时控制度假
                return 1;
            }
        }
        /// <summary>
        /// 能操作所有客户权限
        /// </summary>
        private static int IsBoss
        {
            // Read-once. It returns the session flag and removes it, so a second read in the same
            // request returns 0. For example, the role holder's first read yields 1 and the next
            // read yields 0. A non-integer value would make int.Parse throw.
            get
            {
                if (System.Web.HttpContext.Current.Session["IsBoss"] != null)
                {
                    var isBoss = int.Parse(System.Web.HttpContext.Current.Session["IsBoss"].ToString());
                    System.Web.HttpContext.Current.Session.Remove("IsBoss");
                    return isBoss;
                }
                return 0;
            }
        }
        #endregion

        #region 保存文件
        [ExceptionFilterEx()]
        private static string SaveFile(HttpPostedFileBase wordUpload)
        {
            string sourceFilePath = wordUpload.FileName;
            // The extension is the text after the last dot. For example "a.b.PDF" gives "PDF",
            // which is lowercased for the check below and accepted. A name without a dot yields
            // the whole name, which fails the check.
            string ext = sourceFilePath.Split('.')[wordUpload.FileName.Split('.').Length - 1];

            // Returns null on a rejected type or a failed upload. Callers test for null, not for
            // an empty string, to detect failure.
            string bindpath = string.Empty;
            //判断上传的附件类型，只可为文档、图片或压缩包
            if (Array.IndexOf(new[] { "doc", "docx", "xls", "xlsx", "pdf", "txt", "jpg", "jpeg", "png", "rar", "zip" }, ext.ToLower()) < 0)
            {
                //不能上传其他类型的文件
                return null;
            }
            string filename = string.Empty;
            
            // SaveFilesByFtp sets filename through ref to the name it stored. The public path is
            // built from that same name under Configs.vacationPictureUrl plus /upload/documents/.
            if (SaveFilesByFtp(wordUpload, ref filename))
                bindpath = Configs.vacationPictureUrl + "/upload/documents/" + filename;
            else
                return null;

            return bindpath;
        }

        [ExceptionFilterEx()]
        private static bool SaveFilesByFtp(HttpPostedFileBase fileUpload, ref string filename)
        {
            // Prefixes the base file name with the current time to the second, so report.pdf is
            // stored as "<yyyy-MM-dd HHmmss>_report.pdf". GetFileName drops any directory part
            // that the client sent.
            filename = string.Format("{0:yyyy-MM-dd HHmmss}", DateTime.Now) + "_" + System.IO.Path.GetFileName(fileUpload.FileName);
            FtpClient ftpClient = new FtpClient("documents");
            // Passes on the FtpClient result unchanged. False makes SaveFile return null.
            return ftpClient.UploadDocument(fileUpload.InputStream, filename);
        }
        #endregion

        #region 页面初始化
        /// <summary>
        /// 初始化。
        /// </summary>
        /// <returns></returns>
        [ExceptionFilterEx()]
        public ActionResult Distributors()
        {
            if (Channel == 1)
            {
                // Must run first. It stores the Nature and CreateBy entries that are cast below,
                // and the casts need them to be List<SelectListItem>.
                InitProfessionData();
                var natureList = (List<System.Web.Mvc.SelectListItem>)ViewData["Nature"];
                // The placeholder goes after the dictionary items and is marked selected, so the
                // search form starts with no Nature filter.
                natureList.Add(new SelectListItem
                {
                    Selected = true,
                    Text = "-- 请选择 --",
                    Value = ""
                });
                ViewData["Nature"] = natureList;
                var createByList = (List<System.Web.Mvc.SelectListItem>)ViewData["CreateBy"];
                // Same placeholder for the creator filter, added to the sellers list that
                // InitProfessionData built.
                createByList.Add(new SelectListItem
                {
                    Selected = true,
                    Text = "-- 请选择 --",
                    Value = ""
                });
                ViewData["CreateBy"] = createByList;
            }
            if (Channel == 2)
            {
                // InitBig stores IndustryNature and ClientSource as lists, and the casts below
                // depend on that.
                InitBig();
                var industryNatureList = (List<System.Web.Mvc.SelectListItem>)ViewData["IndustryNature"];
                industryNatureList.Add(new SelectListItem
                {
                    Selected = true,
                    Text = "-- 请选择 --",
                    Value = ""
                });
                ViewData["IndustryNature"] = industryNatureList;
                var clientSourceList = (List<System.Web.Mvc.SelectListItem>)ViewData["ClientSource"];
                clientSourceList.Add(new SelectListItem
                {
                    Selected = true,
                    Text = "-- 请选择 --",
                    Value = ""
                });
                ViewData["ClientSource"] = clientSourceList;
            }

            // Adds the PayType, State and Channel lists that every distributor view shares.
            InitData();
            // The first load asks for page 1 with 10 rows, limited to the logged-in employee's id.
            // The condition carries only the channel and an empty organ part.
            var model = new DistributorsQModel
            {
                DistributorList = _service.QueryListByCondition(new CrmDistributorsModel()
                    {
                        OrganModel = new VacationOrganModel(),
                        Channel = Channel
                    }, GlobalContext.Current.UserInfo.EmployeeId, 1, 10),
                Distributor = new CrmDistributorsModel() { Channel = Channel }
            };
            if (model.DistributorList.Count > 0)
            {
                // Dictionary.xml is opened only when there are rows. Each row's coded State,
                // IsAvlid and Nature values are looked up by their ToString() keys.
                var xm = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                foreach (var temp in model.DistributorList)
                {
                    temp.StateName = xm.GetDictionary("AuditState", temp.State.ToString()).Value;
                    temp.IsAvlidValue = xm.GetDictionary("IsAvlid", temp.IsAvlid.ToString()).Value;
                    temp.NatureValue = xm.GetDictionary("Nature", temp.Nature.ToString()).Value;
                }
            }
            return View("Distributor", model);
        }

        /// <summary>
        /// 查询分销商。
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ExceptionFilterEx()]
        public ActionResult QueryList(DistributorsQModel model)
        {
            // IsMe limits the search to records whose CreateBy is the current login id.
            if (model.IsMe)
            {
                model.Distributor.CreateBy = GlobalContext.Current.UserInfo.LoginId;
            }
            // Reading IsBoss here removes the session flag for the rest of this request.
            model.IsBoss = IsBoss;
            model.Distributor.Channel = Channel;
            // The page index comes from the posted paging settings. The page size is fixed at 10,
            // as on the first load.
            model.DistributorList = _service.QueryListByCondition(model.Distributor, GlobalContext.Current.UserInfo.EmployeeId, model.PagedSetting.PagedIndex, 10);

            if (model.DistributorList.Count > 0)
            {
                var xm = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                foreach (var temp in model.DistributorList)
                {
                    temp.StateName = xm.GetDictionary("AuditState", temp.State.ToString()).Value;
                    temp.IsAvlidValue = xm.GetDictionary("IsAvlid", temp.IsAvlid.ToString()).Value;
                    temp.NatureValue = xm.GetDictionary("Nature", temp.Nature.ToString()).Value;
                }
            }
            // Renders the DistributorList view with the filtered rows, not the full Distributor
            // page.
            return View("DistributorList", model);
        }

        /// <summary>
        /// 添加分销商页面初始化数据。
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        [ExceptionFilterEx()]
        public ActionResult InitAddDistributors(Guid parentId)
        {
            // The same channel-dependent lists as Distributors, without the extra placeholders.
            if (Channel == 1)
            {
                InitProfessionData();
            }
            if (Channel == 2)
            {
                InitBig();
            }
            InitData();

            // CreateByName comes from the login id, whereas InitAddDetail takes it from the
            // employee id.
            var model = new DistributorsQModel
            {
                Distributor =
                    new CrmDistributorsModel
                    {
                        CreateByName =
                            new UsersService().GetNameById(GlobalContext.Current.UserInfo.LoginId),
                        OrganModel = new VacationOrganModel(),
                        Channel = Channel
                    }
            };

            // An empty Guid means a top-level add. Otherwise the parent id is kept in
            // model.OrganModel, and AddDistributors reads it there to choose the child path.
            if (parentId != new Guid())
            {
                model.OrganModel = new OrganModel(){ ParentId = parentId };
                model.DistributorList = new PagedList<CrmDistributorsModel>();
                // Walks up the chain nearest-first until a lookup returns null or a record has no
                // ParentId. For example, parent P whose ParentId is G, and G with no ParentId,
                // gives the list [P, G].
                while (parentId != new Guid())
                {
                    var parent = _service.GetParentDistributorByParentId(parentId);
                    if (parent == null) break;
                    model.DistributorList.Add(parent);
                    parentId = parent.ParentId.HasValue ? parent.ParentId.Value : new Guid();
                }
            }            
            return View("AddDistributor", model);
        }

        [ExceptionFilterEx()]
        private void InitData()
        {
            // PayType has two fixed options with values "1" and "2".
            var resultValue = new List<SelectListItem>();
            var sl = new SelectListItem { Text = "现付", Value = "1" };
            resultValue.Add(sl);
            sl = new SelectListItem { Text = "月结", Value = "2" };
            resultValue.Add(sl);
            ViewData["PayType"] = resultValue;

            var xm = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            var list = xm.GetDictionaryList("AuditState");
            // Puts an empty-key placeholder ahead of the AuditState entries, so an unselected
            // state filter posts an empty value.
            var state = new List<SysDictionary> { new SysDictionary { Key = "", Value = "--请选择--" }, };
            foreach (var temp in list)
            {
                state.Add(temp);
            }

            // Each dictionary Key becomes the option value and each Value becomes its text.
            ViewData["State"] = state.Select(temp => new SelectListItem { Value = temp.Key, Text = temp.Value }).ToList();

            var channel = xm.GetDictionaryList("Channel");
            // The Channel list copies the dictionary entries without a placeholder.
            var channels = new List<SysDictionary>();
            foreach (var temp in channel)
            {
                channels.Add(temp);
            }
            ViewData["Channel"] = channels.Select(temp => new SelectListItem { Value = temp.Key, Text = temp.Value }).ToList();
        }

        [ExceptionFilterEx()]
        private void InitProfessionData()
        {
            //nature
            var xs = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            // Nature gets no placeholder here; Distributors adds one. The CreateBy list that
            // follows holds the sellers linked to the logged-in employee, keyed by their login
            // ids.
            var nature = xs.GetDictionaryList("Nature");
            ViewData["Nature"] = nature.Select(temp => new SelectListItem { Value = temp.Key, Text = temp.Value }).ToList();
            //添加人
            ViewData["CreateBy"] = new SellersOrdersService().GetSellersByEmployeeId(GlobalContext.Current.UserInfo.EmployeeId).Select(temp => new SelectListItem { Value = temp.LoginId.ToString(), Text = temp.Name }).ToList();
        }

        [ExceptionFilterEx()]
        private void InitBig()
        {
            //nature
            var xs = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            // Both lists come from the same Dictionary.xml, under different group names.
            var nature = xs.GetDictionaryList("IndustryNature");
            ViewData["IndustryNature"] = nature.Select(temp => new SelectListItem { Value = temp.Key, Text = temp.Value }).ToList();

            // The nature variable is reused for the ClientSource group.
            nature = xs.GetDictionaryList("ClientSource");
            ViewData["ClientSource"] = nature.Select(temp => new SelectListItem { Value = temp.Key, Text = temp.Value }).ToList();
        }
        #endregion

        #region 操作

        /// <summary>
        /// 添加分销商
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult AddDistributors(DistributorsQModel model)
        {
            // The upload runs first, so a rejected attachment stops the add before anything is
            // written.
            try
            {
                var file = Request.Files["fileUpload"];
                // A missing file part or an empty file name skips the upload and leaves
                // ContractPath as posted.
                if (file != null)
                    if (file.FileName != "")
                    {
                        model.Distributor.ContractPath = SaveFile(file);
                        if (model.Distributor.ContractPath == null)
                        {
                            ViewData["Message"] = "添加客户失败。合同附件类型不允许或上传失败。";
                            // Re-renders the list page with the message, not the add form.
                            return Distributors();
                        }
                    }

                // Channel is always taken from the controller, whatever was posted.
                model.Distributor.Channel = Channel;

                // An empty parent id means a top-level record. It is attached under a fixed parent
                // organ chosen by channel and added at level 1.
                if (model.OrganModel.ParentId == new Guid())
                {
                    if (Channel == 1)  //度假
                        model.Distributor.OrganModel.ParentId = Guid.Parse("D4BEC404-C10A-4422-8389-3833EB9CCA28");
                    if (Channel == 2) //呼叫中心
                    {
                        // For channels 2 and 3 the current login is also recorded as creator and
                        // link man.
                        model.Distributor.OrganModel.ParentId = Guid.Parse("E057F13B-0935-49A6-BC84-6A39777A8571");
                        model.Distributor.CreateBy = GlobalContext.Current.UserInfo.LoginId;
                        model.OrganModel.LinkMan = GlobalContext.Current.UserInfo.LoginId;
                    }
                    if (Channel == 3) //网销渠道
                    {
                        model.Distributor.OrganModel.ParentId = Guid.Parse("035E1EE1-0EAD-4ED0-B399-BAFCBAFE2288");
                        model.Distributor.CreateBy = GlobalContext.Current.UserInfo.LoginId;
                        model.OrganModel.LinkMan = GlobalContext.Current.UserInfo.LoginId;
                    }
                    
                    _service.AddDistributors(model.Distributor, 1);
                    
                }
                else
                {
                    // Child path. The chosen parent becomes the new record's organ parent.
                    model.Distributor.OrganModel.ParentId = model.OrganModel.ParentId;
                    if (Channel == 2)
                    {
                        model.Distributor.CreateBy = GlobalContext.Current.UserInfo.LoginId;
                        model.OrganModel.LinkMan = GlobalContext.Current.UserInfo.LoginId;
                    }
                    if (Channel == 3)
                    {
                        model.Distributor.CreateBy = GlobalContext.Current.UserInfo.LoginId;
                        model.OrganModel.LinkMan = GlobalContext.Current.UserInfo.LoginId;
                    }
                    // The level comes from the parent's OrganNum after ToTrimZero removes trailing
                    // zeros: up to 6 characters gives 2, 7 to 9 gives 3, and over 9 gives 4. For
                    // example "123400000" trims to "1234", length 4, so the record is added at
                    // level 2.
                    var length = ToTrimZero(_service.GetOrganModelById(model.OrganModel.ParentId).OrganNum).Length;

                    if (length <= 6)
                    {
                        _service.AddDistributors(model.Distributor, 2);
                    }
                    if (length <= 9 && length > 6)
                    {
                        _service.AddDistributors(model.Distributor, 3);
                    }
                    if (length > 9)
                    {
                        _service.AddDistributors(model.Distributor, 4);
                    }
                    ViewData["Message"] = "添加子机构成功。";
                    // After a child add, the response shows the parent's detail page, found
                    // through GetParentCode, instead of the list.
                    return DistributorsInfo(_service.GetParentCode(model.OrganModel.ParentId));
                }

                // Reached only on the top-level path, since the child path has already returned.
                ViewData["Message"] = "添加客户成功。";
                return Distributors();
            }
            catch (Exception ex)
            {
                // 写错误日志
                ex.WriteLog(LogMessageType.Fatal);
                // Any exception from the upload or the service is logged as fatal and answered
                // with the list page and a general failure message.
                ViewData["Message"] = "添加客户失败。";
                return Distributors();
            }
        }

        [ExceptionFilterEx()]
        private static string ToTrimZero(string str)
        {
            // Null would throw here. An empty string comes back unchanged.
            var chr = str.ToCharArray();
            // Stops at index 1, so the first character is never removed: "120300" becomes "1203"
            // and "0000" becomes "0".
            for (int i = chr.Length - 1; i > 0; i--)
            {
                if (chr[i] == '0')
                {
                    // Remove(i) cuts the string from i to the end. Scanning from the end, this
                    // drops one trailing zero per step, and the first non-zero ends the loop.
                    str = str.Remove(i);
                    continue;
                }
                break;
            }
            return str;
        }

        /// <summary>
        /// 验证值是否重复。
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        [ExceptionFilterEx()]
        public string IsRepeat(string value)
        {
            // Answers with plain text "true" when the service reports the value as already taken,
            // and "false" otherwise.
            if (_service.IsRepeat(value))
            {
                return "true";
            }
            return "false";
        }

        /// <summary>
        /// 修改初始化画面
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        [ExceptionFilterEx()]
        public ActionResult Edit(String code)
        {
            if (Channel == 1)
            {
                // Builds the same channel-dependent select lists as the add page, so the edit form
                // can show the current choices.
                InitProfessionData();
            }
            if (Channel == 2)
            {
                InitBig();
            }
            InitData();
            // The record comes from the service by code, and its Channel is overwritten with the
            // controller's value before rendering.
            var model = _service.GetModelByCode(code);
            model.Channel = Channel;
            return View("UpdateDistributor", model);
        }

        /// <summary>
        /// 修改分销商
        /// </summary>
        /// <param name="model"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        [ExceptionFilterEx()]
        public ActionResult Update(CrmDistributorsModel model, string type)
        {
            try
            {
                var file = Request.Files["fileUpload"];

                // A missing or unnamed file keeps the posted ContractPath.
                if (file != null)
                    if (file.FileName != "")
                    {
                        model.ContractPath = SaveFile(file);
                        if (model.ContractPath == null)
                        {
                            ViewData["message"] = "修改失败。合同附件类型不允许或上传失败。";
                            // A rejected attachment returns before _service.Update, so none of the
                            // posted field changes are saved.
                            return DistributorsInfo(model.DistributorsCode);
                        }
                    }

                // The whole posted model is passed to the service in a single update.
                _service.Update(model);
                ViewData["message"] = "修改成功。";
            }
            catch (Exception ex)
            {
                // 写错误日志
                ex.WriteLog(LogMessageType.Fatal);
                // The failure is logged, and the detail page below still renders with this
                // message.
                ViewData["message"] = "修改失败，请联系管理员。";
            }
            // Success and caught failure both end on the detail view for the same
            // DistributorsCode.
            return DistributorsInfo(model.DistributorsCode);
        }

        /// <summary>
        /// 分销商信息初始化画面
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        [ExceptionFilterEx()]
        public ActionResult DistributorsInfo(string code)
        {
            // The dictionary file is opened through HttpContext.Current, since the record always
            // needs lookups here, not only when a list has rows.
            var xm = new XMLTools(HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
            var model = new DistributorsQModel()
            {
                Distributor = _service.GetModelByCode(code)
            };
            model.Distributor.StateName = xm.GetDictionary("AuditState", model.Distributor.State.ToString()).Value;
            model.Distributor.IsAvlidValue = xm.GetDictionary("IsAvlid", model.Distributor.IsAvlid.ToString()).Value;
            model.Distributor.NatureValue = xm.GetDictionary("Nature", model.Distributor.Nature.ToString()).Value;
            // The first page of 10 child records under this record's organ id.
            model.DistributorList = _service.GetCrmDistributorsModelList(model.Distributor.OrganModel.OrganId, 1, 10);
            // Reading IsBoss removes the session flag, so later reads in this request see 0.
            model.IsBoss = IsBoss;

            var parentId = model.Distributor.ParentId;

            // A null or empty ParentId leaves ParentDistributorList unset.
            if (!(parentId == null || parentId == new Guid()))
            {
                model.ParentDistributorList = new List<CrmDistributorsModel>();
                // The same nearest-first walk as InitAddDistributors, but it follows the nullable
                // ParentId and ends on null or an empty Guid.
                while (parentId.HasValue && parentId != new Guid())
                {
                    var parent = _service.GetParentDistributorByParentId(parentId.Value);
                    if (parent == null) break;
                    model.ParentDistributorList.Add(parent);
                    parentId = parent.ParentId;
                }
            }


            if (model.DistributorList.Count > 0)
            {
                // Child rows get only State and IsAvlid text; their Nature is not translated.
                foreach (var temp in model.DistributorList)
                {
                    temp.StateName = xm.GetDictionary("AuditState", temp.State.ToString()).Value;
                    temp.IsAvlidValue = xm.GetDictionary("IsAvlid", temp.IsAvlid.ToString()).Value;
                }
            }

            // Industry and client-source text is filled only for channel 2.
            if (Channel == 2)
            {
                //概要信息赋值
                model.Distributor.IndustryNatureValue = xm.GetDictionary("IndustryNature", model.Distributor.IndustryNature.ToString()).Value;
                model.Distributor.ClientSourceValue = xm.GetDictionary("ClientSource", model.Distributor.ClientSource.ToString()).Value;
            }
            // The record's stored channel is replaced with the controller's value before
            // rendering.
            model.Distributor.Channel = Channel;
            return View("DistributorsInfo", model);
        }

        /// <summary>
        /// 修改是否可用
        /// </summary>
        /// <param name="code"></param>
        /// <param name="avlid"></param>
        /// <returns></returns>
        public ActionResult SetIsAvlid(string code, int avlid)
        {
            try
            {
                // Toggle. A current avlid of 1 stores 2, and any other value stores 1.
                _service.SetIsAvlid(code, avlid == 1 ? 2 : 1);
                ViewData["message"] = "修改成功。";
                // Success and failure both re-render the list page with a message.
                return Distributors();
            }
            catch (Exception ex)
            {
                // 写错误日志
                ex.WriteLog(LogMessageType.Fatal);
                ViewData["message"] = "修改失败，请联系管理员。";
                return Distributors();
            }
        }

        /// <summary>
        /// 修改为审核通过
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string AuditDistributor(string code)
        {
            try
            {
                // Sets state 2 with an empty remark. The caller gets only the text "true" or
                // "false", not a view.
                _service.SetState(code, "", 2);
                ViewData["message"] = "审核通过成功。";
                return "true";
            }
            catch (Exception ex)
            {
                // 写错误日志
                ex.WriteLog(LogMessageType.Fatal);
                ViewData["message"] = "审核失败，请联系管理员。";
                return "false";
            }
        }

        /// <summary>
        /// 修改为审核不通过
        /// </summary>
        /// <param name="code"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public string NotAuditDistributor(string code, string value)
        {
            try
            {
                // Sets state 3 and stores value as the remark text that goes with the rejection.
                _service.SetState(code, value, 3);
                ViewData["message"] = "审核未通过成功。";
                return "true";
            }
            catch (Exception ex)
            {
                // 写错误日志
                ex.WriteLog(LogMessageType.Fatal);
                ViewData["message"] = "审核失败，请联系管理员。";
                return "false";
            }
        }

        /// <summary>
        /// 黑名单。
        /// </summary>
        /// <param name="code"></param>
        /// <param name="blacklist"></param>
        /// <returns></returns>
        public ActionResult SetBlacklist(string code, int blacklist)
        {
            try
            {
                // The same toggle as SetIsAvlid: 1 stores 2, and anything else stores 1.
                _service.SetBlacklist(code, blacklist == 1 ? 2 : 1);
                ViewData["message"] = "操作成功。";
                return Distributors();
            }
            catch (Exception ex)
            {
                // 写错误日志
                ex.WriteLog(LogMessageType.Fatal);
                ViewData["message"] = "操作失败，请联系管理员。";
                return Distributors();
            }
        }

        /// <summary>
        /// 明细分页
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ExceptionFilterEx()]
        public ActionResult DetailPaging(DistributorsQModel model)
        {
            // Reads and removes the IsBoss flag for this page of rows.
            model.IsBoss = IsBoss;
            // Pages the child records of model.Distributor.OrganId using the posted page index, 10
            // per page.
            model.DistributorList = _service.GetCrmDistributorsModelList(model.Distributor.OrganId, model.PagedSetting.PagedIndex, 10);
            return View("DistributorsInfoDetailList", model);
        }

        /// <summary>
        /// 下级添加分销商页面初始化数据。
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="organNum">父ORGANNUM</param>
        /// <returns></returns>
        [ExceptionFilterEx()]
        public ActionResult InitAddDetail(Guid parentId, string organNum)
        {
            // Only the profession lists are built here. InitData's PayType, State and Channel
            // lists are not.
            InitProfessionData();
            // CreateByName comes from the employee id, not the login id.
            var model = new DistributorsQModel
            {
                Distributor =
                    new CrmDistributorsModel
                    {
                        CreateByName =
                            _service.GetNameByEmployeeId(GlobalContext.Current.UserInfo.EmployeeId),
                        OrganModel = new VacationOrganModel(),
                        Channel = Channel
                    }
            };

            if (parentId != new Guid())
            {
                model.OrganModel.ParentId = parentId;                
                // Follows parent.OrganModel.ParentId upward until a lookup returns null or the id
                // is an empty Guid, adding each ancestor nearest-first.
                while (parentId != new Guid())
                {
                    var parent = _service.GetParentDistributorByParentId(parentId);
                    if (parent == null) break;
                    model.DistributorList.Add(parent);
                    parentId = parent.OrganModel.ParentId;
                }
            }            
            return View("AddDetail", model);
        }
        #endregion

        /// <summary>
        /// 初始化，主要是获取当初选择的渠道主链接
        /// </summary>
        /// <param name="qudao">1：度假 2：外呼例子 3：标志网销</param>
        /// <returns></returns>
        public ActionResult InitDistributorInfo(string qudao)
        {
            // A fixed employee id whose sellers fill the creator list, whatever channel is asked
            // for.
            string entryStr = "79DA2C8F-10A6-4620-8F4C-42B0D2DA2D95";
            
            // A missing or empty qudao defaults to "1".
            if (string.IsNullOrEmpty(qudao))
            {
                qudao = "1";
            }
            InitData();
            // InitData and InitBig both run, whatever the channel.
            InitBig();
            // Replaces the CreateBy list with the fixed employee's sellers, then appends a
            // selected empty placeholder.
            ViewData["CreateBy"] = new SellersOrdersService().GetSellersByEmployeeId(Guid.Parse(entryStr)).Select(temp => new SelectListItem { Value = temp.LoginId.ToString(), Text = temp.Name }).ToList();
            var createByList = (List<System.Web.Mvc.SelectListItem>)ViewData["CreateBy"];
            createByList.Add(new SelectListItem
            {
                Selected = true,
                Text = "-- 请选择 --",
                Value = ""
            });
            ViewData["CreateBy"] = createByList;
            // Queries page 1 with 10 rows without limiting to the current employee, using the
            // requested channel. int.Parse throws when qudao is not numeric.
            var model = new DistributorsQModel
            {
                DistributorList = _service.QueryAllListByCondition(new CrmDistributorsModel()
                {
                    OrganModel = new VacationOrganModel(),
                    Channel = int.Parse(qudao)
                }, 1, 10)
            };
            if (model.DistributorList.Count > 0)
            {
                var xm = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                foreach (var temp in model.DistributorList)
                {
                    temp.StateName = xm.GetDictionary("AuditState", temp.State.ToString()).Value;
                    temp.IsAvlidValue = xm.GetDictionary("IsAvlid", temp.IsAvlid.ToString()).Value;
                    // When Nature's text is empty, NatureValue is set to "" and the dictionary is
                    // not searched.
                    if (temp.Nature.ToString().IsNullOrEmpty())
                    {
                        temp.NatureValue = "";
                    }
                    else
                    {
                        temp.NatureValue = xm.GetDictionary("Nature", temp.Nature.ToString()).Value;
                    }

                }
            }
            return View("ShowDistributorsInfo", model);

        }

        /// <summary>
        /// 不关联渠道读取当前客户列表
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ExceptionFilterEx()]
        public ActionResult QueryAllList(DistributorsQModel model)
        {
            if (model.IsMe)
            {
                // As in QueryList, IsMe limits results to records created by the current login.
                model.Distributor.CreateBy = GlobalContext.Current.UserInfo.LoginId;
            }
            model.IsBoss = IsBoss;
            // Unlike QueryList, the channel is not forced and the query is not limited to the
            // employee; it uses the posted Distributor as given.
            model.DistributorList = _service.QueryAllListByCondition(model.Distributor, model.PagedSetting.PagedIndex, 10);

            if (model.DistributorList.Count > 0)
            {
                var xm = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                foreach (var temp in model.DistributorList)
                {
                    temp.StateName = xm.GetDictionary("AuditState", temp.State.ToString()).Value;
                    temp.IsAvlidValue = xm.GetDictionary("IsAvlid", temp.IsAvlid.ToString()).Value;
                    // The same empty-Nature guard as InitDistributorInfo.
                    if (temp.Nature.ToString().IsNullOrEmpty())
                    {
                        temp.NatureValue = "";
                    }
                    else
                    {
                        temp.NatureValue = xm.GetDictionary("Nature", temp.Nature.ToString()).Value;
                    }
                }
            }
            return View("ShowDistributorList", model);
        }

        /// <summary>
        /// 展示机构信息，但不能修改
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public ActionResult ShowDistributorDetail(string code, string channeltype)
        {
            // A read-only view built like DistributorsInfo, but the channel comes from channeltype
            // instead of the Channel property.
            var xm = new XMLTools(HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));
            var model = new DistributorsQModel()
            {
                Distributor = _service.GetModelByCode(code)
            };
            model.Distributor.StateName = xm.GetDictionary("AuditState", model.Distributor.State.ToString()).Value;
            model.Distributor.IsAvlidValue = xm.GetDictionary("IsAvlid", model.Distributor.IsAvlid.ToString()).Value;
            // Skips the Nature lookup when its text is empty.
            if (model.Distributor.Nature.ToString().IsNullOrEmpty())
            {
                model.Distributor.NatureValue = "";
            }
            else
            {
                model.Distributor.NatureValue = xm.GetDictionary("Nature", model.Distributor.Nature.ToString()).Value;
            }
            // The first 10 child records under this record's organ.
            model.DistributorList = _service.GetCrmDistributorsModelList(model.Distributor.OrganModel.OrganId, 1, 10);
            model.IsBoss = IsBoss;

            var parentId = model.Distributor.ParentId;

            if (!(parentId == null || parentId == new Guid()))
            {
                model.ParentDistributorList = new List<CrmDistributorsModel>();
                // Walks the nullable ParentId chain nearest-first until it reaches null, an empty
                // Guid or a missing record.
                while (parentId.HasValue && parentId != new Guid())
                {
                    var parent = _service.GetParentDistributorByParentId(parentId.Value);
                    if (parent == null) break;
                    model.ParentDistributorList.Add(parent);
                    parentId = parent.ParentId;
                }
            }

            if (model.DistributorList.Count > 0)
            {
                foreach (var temp in model.DistributorList)
                {
                    temp.StateName = xm.GetDictionary("AuditState", temp.State.ToString()).Value;
                    temp.IsAvlidValue = xm.GetDictionary("IsAvlid", temp.IsAvlid.ToString()).Value;
                }
            }

            // Industry and client-source text is filled only when the requested channel is "2".
            if (channeltype == "2")
            {
                //概要信息赋值
                model.Distributor.IndustryNatureValue = xm.GetDictionary("IndustryNature", model.Distributor.IndustryNature.ToString()).Value;
                model.Distributor.ClientSourceValue = xm.GetDictionary("ClientSource", model.Distributor.ClientSource.ToString()).Value;
            }
            // int.Parse throws when channeltype is null or not numeric.
            model.Distributor.Channel = int.Parse(channeltype);
            return View("ShowDistributorDetail", model);
        }

        /// <summary>
        /// 根据渠道选择销售人员
        /// </summary>
        /// <param name="channelType"></param>
        /// <returns></returns>
        public ActionResult SelectOrderSell(string channelType)
        {
            // Channels "1" and "2" each map to a fixed employee id whose sellers are returned. Any
            // other value uses the parameterless overload.
            if (channelType == "1")
            {
                string id = "79DA2C8F-10A6-4620-8F4C-42B0D2DA2D95";
                var list = new SellersOrdersService().GetSellersByEmployeeId(Guid.Parse(id));
                // Json(object) in ASP.NET MVC refuses GET requests by default, so these lists are
                // returned only to non-GET requests.
                return Json(list);
            }
            if (channelType == "2")
            {
                string id = "24589740-FA85-4A43-AC83-159D08FA4AFD";
                var list = new SellersOrdersService().GetSellersByEmployeeId(Guid.Parse(id));
                return Json(list);
            }
            else
            {
                // The fallback for every channelType other than "1" and "2", including null.
                var list = new SellersOrdersService().GetSellersByEmployeeId();
                return Json(list);
            }
        }
    }
}
