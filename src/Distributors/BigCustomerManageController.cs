/*
 * Manages key-account customers (distributors) for the vacation channel: listing and paging them,
 * adding top-level or child organisations with an optional contract attachment, showing and
 * editing details, and toggling blacklist status. The constructor writes Channel and IsBoss into
 * the session before any action runs, and the IsBoss property later reads that flag to stamp
 * review permission onto query models. Actions fill ViewData dropdowns through InitBig and
 * InitData, query DistributorsManagerService, then turn numeric State and IsAvlid codes into
 * display text from Dictionary.xml. Add, update and blacklist actions put their result message in
 * ViewData and re-render by calling another action method in the same request rather than
 * redirecting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BELTETRA.Biz.Common;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.Model.System;
using BELTETRA.Web.MVC.Controllers;


namespace Vacation.Controllers.Distributors
{
    /// <summary>
    /// 度假大客户管理
    /// </summary>
    public class BigCustomerManageController : BaseController
    {
        //客户管理业务层
        private readonly DistributorsManagerService _service = new DistributorsManagerService();

        //有审核大客户权限
        private const int BossNeed = 2;
        //无审核大客户权限
        private const int BossNot = 0;
        //黑名单状态：否
        private const int BlacklistNo = 1;
        //黑名单状态：是
        private const int BlacklistYes = 2;

        /// <summary>
        /// 构造函数
        /// </summary>
        public BigCustomerManageController()
        {
            // A missing Channel entry, or any value other than "2", is overwritten with the
            // Vacation channel value; a stored "2" is left as it is.
            if (HttpContext.Current.Session["Channel"] == null || HttpContext.Current.Session["Channel"].ToString() != "2")
            {
                //渠道来源 
                //如果等于旅游超市 则等于度假系统
                HttpContext.Current.Session["Channel"] = (int)DistributorChannel.Vacation;
            }

            // The flag is only ever set here and nothing in this controller clears it, so once a
            // user with this role constructs the controller, IsBoss stays true for the rest of
            // that session.
            if (GlobalContext.Current.LoginUserRoles.Any(role => role.RoleName == "度假系统_大客户机构审核"))
            {
                //是否有审核大客户权限
                HttpContext.Current.Session["IsBoss"] = BossNeed;
            }

        }

        //渠道来源 用于查询
        private static int Channel
        {
            get
            {
                // The value is fixed, so every query and saved record from this controller uses
                // the Vacation channel, whatever the session's Channel entry holds.
                return (int)DistributorChannel.Vacation;
            }
        }


        //是否有审核大客户的权限
        private static bool IsBoss
        {
            get
            {
                // A missing entry means no review permission; the cast expects the boxed int that
                // the constructor stores.
                if (System.Web.HttpContext.Current.Session["IsBoss"] == null)
                    return false;
                return (int)System.Web.HttpContext.Current.Session["IsBoss"] == BossNeed;
            }
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="wordUpload">文件上传插件(userfile)</param>
        /// <returns>成功：文件地址；失败null</returns>
        [ExceptionFilterEx]
        static string SaveFile(HttpPostedFileBase wordUpload)
        {
            // Takes the text after the last dot, so "report.final.PDF" yields "PDF", and a name
            // with no dot, such as "contract", yields the whole name and is then rejected by the
            // list below.
            var fileExt = wordUpload.FileName.Split('.')[wordUpload.FileName.Split('.').Length - 1];//文件后缀名
            // The match is case-insensitive because the extension is lowercased; a type outside
            // the list returns null before anything is uploaded.
            if (Array.IndexOf(new[] { "doc", "docx", "xls", "xlsx", "pdf", "txt", "jpg", "jpeg", "png", "rar", "zip" }, fileExt.ToLower()) < 0)
            {
                return null;
            }
            var ftpPath = "";


            // On success the URL is the configured base URL, the fixed "/upload/documents/"
            // segment and the timestamped name from SaveFilesByFtp; callers cannot tell a rejected
            // type from a failed upload, since both give null.
            if (SaveFilesByFtp(wordUpload, out ftpPath))
                return Configs.vacationPictureUrl + "/upload/documents/" + ftpPath;
            return null;

        }

        //保存
        [ExceptionFilterEx]
        static bool SaveFilesByFtp(HttpPostedFileBase fileUpload, out String filename)
        {
            // Keeps only the file-name part of the client path and prefixes a yyyy-MM-dd HHmmss
            // timestamp, so the same name uploaded in different seconds gets distinct stored
            // names, while two uploads of one name in the same second get the same name.
            filename = String.Format("{0:yyyy-MM-dd HHmmss}", DateTime.Now) + "_" +
                       System.IO.Path.GetFileName(fileUpload.FileName);
            var ftp = new BELTETRA.Core.FtpClient("documents");


            return ftp.UploadDocument(fileUpload.InputStream, filename);
        }

        /// <summary>
        /// 初始化一些数据
        /// </summary>
        [ExceptionFilterEx]
        private void InitBig()
        {
            // InitBig stores its three dictionary lists in ViewData as List<SelectListItem>;
            // BigCustomer casts them back to that type, so it must run first.
            var xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));

            //行业性质
            var dictList = xml.GetDictionaryList("IndustryNature");
            ViewData["IndustryNature"] = dictList.Select(temp => new SelectListItem
            {
                Value = temp.Key,
                Text = temp.Value
            }).ToList();

            //客户来源
            dictList = xml.GetDictionaryList("ClientSource");
            ViewData["ClientSource"] = dictList.Select(temp => new SelectListItem
            {
                Value = temp.Key,
                Text = temp.Value
            }).ToList();

            //审核状态
            var dictionaries = new List<SysDictionary>() { new SysDictionary() { Key = "", Value = "--请选择--" } };
            // The audit-state list starts with an empty-key placeholder, so its placeholder comes
            // first and is added here, unlike the other dropdowns, whose placeholders the caller
            // appends.
            dictList = xml.GetDictionaryList("AuditState");
            foreach (var d in dictList)
            {
                dictionaries.Add(d);
            }
            ViewData["State"] = dictionaries.Select(temp => new SelectListItem
            {
                Value = temp.Key,
                Text = temp.Value
            }).ToList();

            //获取该员工下所管理的供应商
            var employeeId = Guid.Parse("24589740-FA85-4A43-AC83-159D08FA4AFD"); //获取的用户id
            //下拉框赋值

            var sellerList = new SellersOrdersService().GetSellersByEmployeeId(employeeId);
            // Sellers are looked up for the employeeId given above; each option's value is the
            // seller's LoginId and its text is the seller's name.
            var sellerSelectList = sellerList.Select(model => new SelectListItem()
            {
                Value = model.LoginId.ToString(),
                Text = model.Name
            }).ToList();
            ViewData["sellerList"] = sellerSelectList;

        }

        /// <summary>
        /// 是否月结
        /// </summary>
        [ExceptionFilterEx]
        private void InitData()
        {
            //是否月结
            var list = new List<SelectListItem>();
            // Payment-type options: value 1 is pay-now (现付) and value 2 is monthly settlement
            // (月结); this list has no placeholder entry.
            var item = new SelectListItem
            {
                Text = "现付",
                Value = "1"
            };
            list.Add(item);
            item = new SelectListItem
            {
                Text = "月结",
                Value = "2"
            };
            list.Add(item);
            ViewData["PayType"] = list;
        }

        /// <summary>
        /// 大客户跳转
        /// </summary>
        /// <returns>ActionResult</returns>
        [ExceptionFilterEx]
        public ActionResult BigCustomer()
        {

            //初始化一些数据
            InitBig();

            // The placeholder is appended after the dictionary items but marked Selected, so it
            // shows as the default even though it is last in the list.
            var list = (List<SelectListItem>)ViewData["IndustryNature"];
            list.Add(new SelectListItem { Text = "-- 请选择 --", Value = "", Selected = true });
            ViewData["IndustryNature"] = list;

            var listsource = (List<SelectListItem>)ViewData["ClientSource"];
            listsource.Add(new SelectListItem { Text = "-- 请选择 --", Value = "", Selected = true });
            ViewData["ClientSource"] = listsource;


            var selectlist = (List<SelectListItem>)ViewData["sellerList"];
            selectlist.Add(new SelectListItem { Text = "-- 请选择 --", Value = "", Selected = true });
            ViewData["sellerList"] = selectlist;
            //初始化一些数据
            InitData();

            // Loads the first page (index 1, size 10) for the current employee with only Channel
            // set in the filter, and seeds an empty Distributor for the search form.
            var model = new DistributorsQModel
            {
                DistributorList =
                   _service.QueryListByCondition(new CrmDistributorsModel
                   {
                       OrganModel = new VacationOrganModel(),
                       Channel = Channel
                   },
                       GlobalContext.Current.UserInfo.EmployeeId, 1, 10),
                Distributor = new CrmDistributorsModel { Channel = Channel }
            };

            // Each row gets display text for its State and IsAvlid codes; QueryList and
            // BigCustomerInfo repeat the same mapping.
            if (model.DistributorList.Count > 0)
            {
                var xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                foreach (var item in model.DistributorList)
                {
                    item.StateName = xml.GetDictionary("AuditState", item.State.ToString()).Value;
                    item.IsAvlidValue = xml.GetDictionary("IsAvlid", item.IsAvlid.ToString()).Value;
                }
            }

            return View("BigCustomer", model);
        }

        /// <summary>
        /// 查询出客户信息列表
        /// </summary>
        /// <param name="model">查询条件</param>
        /// <returns>客户列表视图</returns>
        [ExceptionFilterEx]
        public ActionResult QueryList(DistributorsQModel model)
        {
            // IsBoss is recomputed from the session flag as 2 or 0, which overrides any value
            // posted with the form.
            model.IsBoss = IsBoss ? BossNeed : BossNot;
            // Channel is forced on the server side, and the posted page index drives paging with a
            // fixed page size of 10.
            model.Distributor.Channel = Channel;
            model.DistributorList = _service.QueryListByCondition(model.Distributor, GlobalContext.Current.UserInfo.EmployeeId,
           model.PagedSetting.PagedIndex, 10);

            if (model.DistributorList.Count > 0)
            {
                var xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
                foreach (var item in model.DistributorList)
                {
                    item.StateName = xml.GetDictionary("AuditState", item.State.ToString()).Value;
                    item.IsAvlidValue = xml.GetDictionary("IsAvlid", item.IsAvlid.ToString()).Value;
                }
            }
            return View("BigCustomerList", model);
        }


        /// <summary>
        /// 跳转到增加大客户页面
        /// </summary>
        /// <param name="parentId">上级客户Id,如果不为空，则是二级客户</param>
        [ExceptionFilterEx]
        public ActionResult InitAddBigCustomer(Guid parentId)
        {
            // A parentId of Guid.Empty means a new top-level customer; any other value makes this
            // a child and triggers collection of its ancestor chain for the view.
            InitBig();
            InitData();

            var model = new DistributorsQModel
                            {
                                Distributor =
                                    new CrmDistributorsModel
                                        {
                                            CreateByName = new UsersService().GetNameById(GlobalContext.Current.UserInfo.LoginId),
                                            OrganModel = new VacationOrganModel(),
                                            Channel = Channel
                                        }
                            };
            if (parentId != Guid.Empty)
            {
                model.OrganModel = new OrganModel
                {
                    ParentId = parentId
                };
                model.DistributorList = new PagedList<CrmDistributorsModel>();
                // Walks upward one lookup at a time, continuing with each returned record's
                // ParentId (null is treated as empty). The walk stops at a root or when a lookup
                // returns null, so the list holds the chain starting from the given parent.
                while (parentId != Guid.Empty)
                {
                    var crmDistributors = _service.GetParentDistributorByParentId(parentId);
                    if (crmDistributors == null)
                        break;
                    model.DistributorList.Add(crmDistributors);
                    parentId = crmDistributors.ParentId ?? Guid.Empty;
                }

            }
            return View("AddBigCustomer", model);
        }
        /// <summary>
        /// 新增大客户
        /// </summary>
        public ActionResult AddBigCustomer(DistributorsQModel model)
        {
            try
            {
                // The contract file is optional: a missing part or an empty file name skips the
                // upload and leaves ContractPath as bound from the form.
                var file = Request.Files["fileUpload"];
                if (file != null)
                {
                    if (file.FileName != "") //如果上传文件存在
                    {
                        model.Distributor.ContractPath = SaveFile(file);
                        if (model.Distributor.ContractPath == null)
                        {
                            ViewData["Message"] = "添加客户失败。合同附件类型不允许或上传失败。";
                            // Calling BigCustomer() renders the landing page in this same request,
                            // so the ViewData message set just above reaches that view.
                            return this.BigCustomer();
                        }
                    }
                }
                model.Distributor.Channel = Channel;

                // A top-level customer gets a fixed parent organisation id and add mode 1; a child
                // gets the posted parent id and add mode 2.
                if (model.OrganModel.ParentId == Guid.Empty)
                {
                    model.Distributor.OrganModel.ParentId = Guid.Parse("E057F13B-0935-49A6-BC84-6A39777A8571");

                    model.Distributor.CreateBy = model.OrganModel.CreatedBy;
                    model.OrganModel.LinkMan = GlobalContext.Current.UserInfo.LoginId;

                    _service.AddDistributors(model.Distributor, 1);
                }
                else
                {
                    model.Distributor.OrganModel.ParentId = model.OrganModel.ParentId;

                    model.Distributor.CreateBy = model.OrganModel.CreatedBy;
                    model.OrganModel.LinkMan = GlobalContext.Current.UserInfo.LoginId;

                    _service.AddDistributors(model.Distributor, 2);

                    ViewData["Message"] = "添加子机构成功。";
                    // After a child is added, the parent id is resolved to its code and the
                    // parent's detail page is shown instead of the landing page.
                    return BigCustomerInfo(_service.GetParentCode(model.OrganModel.ParentId));
                }

                ViewData["Message"] = "添加客户成功。";
                return this.BigCustomer();
            }
            catch (Exception ex)
            {
                // Any exception, including one from the upload or the service, is logged and
                // reported on the landing page as a generic failure.
                ex.WriteLog();
                ViewData["Message"] = "添加客户失败。";
                return this.BigCustomer();
            }
        }

        /// <summary>
        /// 跳转到大客户详情页面
        /// </summary>
        /// <param name="code">大客户Code</param>
        [ExceptionFilterEx]
        public ActionResult BigCustomerInfo(string code)
        {
            var xml = new XMLTools(HttpContext.Current.Server.MapPath("~/XMLDocument/Dictionary.xml"));

            var model = new DistributorsQModel
                            {
                                Distributor = _service.GetModelByCode(code) //大客户实体  
                            };

            model.Distributor.StateName = xml.GetDictionary("AuditState", model.Distributor.State.ToString()).Value;
            model.Distributor.IsAvlidValue = xml.GetDictionary("IsAvlid", model.Distributor.IsAvlid.ToString()).Value;
            // Child organisations are loaded by this customer's OrganId as page 1 of size 10;
            // DetailPaging serves the later pages.
            model.DistributorList = _service.GetCrmDistributorsModelList(model.Distributor.OrganModel.OrganId, 1, 10);

            model.IsBoss = IsBoss ? BossNeed : BossNot;
            var parentId = model.Distributor.ParentId;
            // The same upward walk as in InitAddBigCustomer, but ParentId is nullable here, so the
            // loop ends on null, on Guid.Empty or when a record is missing.
            if (parentId.HasValue && parentId != Guid.Empty)
            {
                model.ParentDistributorList = new List<CrmDistributorsModel>();
                while (parentId.HasValue && parentId != Guid.Empty)
                {
                    var crmDistributors = _service.GetParentDistributorByParentId((Guid)parentId);
                    if (crmDistributors == null)
                        break;
                    model.ParentDistributorList.Add(crmDistributors);
                    parentId = crmDistributors.ParentId;
                }
            }
            if (model.DistributorList.Count > 0)
            {
                foreach (var item in model.DistributorList)
                {
                    item.StateName = xml.GetDictionary("AuditState", item.State.ToString()).Value;
                    item.IsAvlidValue = xml.GetDictionary("IsAvlid", item.IsAvlid.ToString()).Value;
                }
            }

            // Channel always returns Vacation, so this branch always runs and the industry and
            // source texts are always filled.
            if (Channel == (int)DistributorChannel.Vacation)
            {
                model.Distributor.IndustryNatureValue = xml.GetDictionary("IndustryNature", model.Distributor.IndustryNature.ToString()).Value;
                model.Distributor.ClientSourceValue = xml.GetDictionary("ClientSource", model.Distributor.ClientSource.ToString()).Value;
            }

            model.Distributor.Channel = Channel;
            return View("BigCustomerInfo", model);
        }

        /// <summary>
        /// 修改大客户
        /// </summary>
        /// <param name="code">大客户Code</param>
        [ExceptionFilterEx]
        public ActionResult Edit(string code)
        {
            InitBig();
            InitData();
            // The service entity goes straight to the view, with only Channel reset to Vacation.
            var model = _service.GetModelByCode(code);
            model.Channel = Channel;
            return View("UpdateBig", model);
        }
        /// <summary>
        /// 更新大客户
        /// </summary>
        public ActionResult Update(CrmDistributorsModel model, string type)
        {
            try
            {
                var file = Request.Files["fileUpload"];
                if (file != null)
                {
                    if (file.FileName != "") //如果上传文件存在
                    {
                        // A new upload replaces ContractPath; without one, the value bound from
                        // the form is what Update saves.
                        model.ContractPath = SaveFile(file);
                        if (model.ContractPath == null)
                        {
                            ViewData["message"] = "修改失败。合同附件类型不允许或上传失败。";
                            return BigCustomerInfo(model.DistributorsCode);
                        }
                    }
                }

                _service.Update(model);
                ViewData["message"] = "修改成功。";

            }
            catch (Exception ex)
            {
                ex.WriteLog();
                ViewData["message"] = "修改失败，请联系管理员。";
            }
            // Both branches show the detail page for the edited code, so the value of type does
            // not change the result.
            return string.IsNullOrEmpty(type) ? BigCustomerInfo(model.DistributorsCode) : BigCustomerInfo(model.DistributorsCode);
        }

        /// <summary>
        /// 查看详细机构
        /// </summary>
        /// <param name="model">客户查询表单</param>
        /// <returns>机构列表视图</returns>
        [ExceptionFilterEx]
        public ActionResult DetailPaging(DistributorsQModel model)
        {
            model.IsBoss = IsBoss ? BossNeed : BossNot;
            // Pages the child organisations by the posted Distributor.OrganId, 10 per page, with
            // IsBoss refreshed from the session.
            model.DistributorList = _service.GetCrmDistributorsModelList(model.Distributor.OrganId,
           model.PagedSetting.PagedIndex, 10);
            return View("BigCustomerDetailList", model);
        }

        /// <summary>
        /// 设置黑名单
        /// </summary>
        /// <param name="code">大客户code</param>
        /// <param name="blacklist">当前黑名单状态 2是 1否</param>
        public ActionResult SetBlacklist(string code, int blacklist)
        {
            try
            {
                // blacklist is the current state, so the stored value is flipped: 1 (not
                // blacklisted) becomes 2, and any other value, including 2, becomes 1.
                _service.SetBlacklist(code, (blacklist == BlacklistNo ? BlacklistYes : BlacklistNo));
                ViewData["message"] = "操作成功。";

                // Success and failure both re-render the landing page and differ only in the
                // ViewData message.
                return this.BigCustomer();
            }
            catch (Exception ex)
            {
                ex.WriteLog();
                ViewData["message"] = "操作失败，请联系管理员。";
                return this.BigCustomer();
            }
        }
    }
}
