/*
 * Runs the contract pages for suppliers (ContractType 1) and for other distributors. It serves
 * dictionary lookups, add, edit, query and paging views, and state toggles. Adding a contract with
 * State 0, or switching one to value 1, is refused when GetAvlidContractByDistributorsCode already
 * returns a contract for the same distributors code. Attachments pass through SaveFile, which
 * filters the extension, uploads over FTP and returns the URL stored as ContractPath. After each
 * successful write, WriteLog records a history entry, and supplier contracts also update
 * CrmSupplierService.UpdateAvlid from the resulting state. Results reach the user through
 * ViewData["message"] on a rebuilt view, or as a plain string.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Biz.Vacation;
using BELTETRA.Core.Tools;
using BELTETRA.Core.Web;
using BELTETRA.Web.MVC.Controllers;
using BELTETRA.Core;


namespace Vacation.Controllers
{
    public class ContractController : BaseController
    {
        /// <summary>
        /// Built once per controller instance and shared by every action below.
        /// </summary>
        private readonly CommContractService _service;
        public ContractController()
        {
            _service = new CommContractService();
        }
        /// <summary>
        /// Reads the "RecType" entries from ~/XMLDocument/Dictionary.xml. GetCurrency does the same
        /// for "Currency". Json is called without JsonRequestBehavior.AllowGet, so MVC returns
        /// these lists only to non-GET requests.
        /// </summary>
        public ActionResult GetRecType()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools _xml = new XMLTools(path);
            IList<SysDictionary> list = _xml.GetDictionaryList("RecType");

            return Json(list);
        }
        public ActionResult GetCurrency()
        {
            string path = Server.MapPath("~/XMLDocument/Dictionary.xml");
            XMLTools _xml = new XMLTools(path);
            IList<SysDictionary> list = _xml.GetDictionaryList("Currency");

            return Json(list);
        }
        /// <summary>
        /// Answers in plain text: "true" when the service reports an existing contract with this
        /// ContractName, otherwise "false".
        /// </summary>
        public string IsRepeat(string value) {

            if (_service.IsRepeat(new CommContractModel { ContractName = value })) {
                return "true";
            }
            return "false";
        }
        public string GetContractPath(string code) {
            string path = _service.GetPathByDistributorsCode(code);
            if (path.IsNullOrEmpty())
            {
                string defaultPath = "http://" + Request.Url.ToString().Split('/')[2]+"/Contract/0.doc";
                return defaultPath;
            }
            else return path;
            
           
        }
        /// <summary>
        /// Creates a history service for each call and adds one record: the distributors code as
        /// InformationCode, Pstate 0, Type 3 and the given remark. Callers invoke it only after the
        /// service write has returned without throwing.
        /// </summary>
        private void WriteLog(string code,string remark) {
             //日志记录
            HotInformationOperateHistoryService logservice = new BELTETRA.Biz.Vacation.HotInformationOperateHistoryService();
            HotInformationOperateHistoryModel log = new BELTETRA.NewModels.Model.Vacation.HotInformationOperateHistoryModel { InformationCode = code, Pstate = 0, Type = 3, Remarks = remark };
            logservice.AddOperateHistory(log);
        }
        /// <summary>
        /// type goes through int.Parse, so a non-numeric value throws FormatException. "1" takes
        /// the name from CrmSupplierService; any other value takes it from
        /// DistributorsManagerService. AddContract also uses this to redisplay the form, so any
        /// ViewData message set beforehand appears on the page.
        /// </summary>
        public ActionResult InitAddContract(string code,string type)
        {
            CommContractQModel model = new CommContractQModel { 
                Contract=new CommContractModel { DistributorsCode=code,ContractType=int.Parse(type) },
                Name = type == "1" ? GetSupplierName(code) : new BELTETRA.Biz.Vacation.ManagerService.DistributorsManagerService().GetModelByCode(code).Name
            };
           return View("AddContract", model);
        }
        /// <summary>
        /// Shows the first page, 10 rows, of contracts with State 2 and the requested type. Add and
        /// edit actions fall back here, carrying their ViewData message.
        /// </summary>
        public ActionResult Contract(int type)
        {
            CommContractQModel model = new CommContractQModel
            {
                Contract = new CommContractModel(),
                ContractList = _service.GetContractByCondition(new CommContractModel { State = 2,ContractType=type}, 1, 10)
            };
            return View("Contract",model);
        }

        /// <summary>
        /// Looks the contract up by distributors code and redirects the browser to its stored
        /// ContractPath.
        /// </summary>
        public void DownLoad(string code) {
            CommContractModel model = _service.GetCommContractbyDCode(code);
            Response.Redirect(model.ContractPath);
        }
        /// <summary>
        /// The type is the text after the last dot: "plan.final.PDF" gives "PDF", which lowercases
        /// to "pdf" and passes. A name with no dot yields the whole name, which is not in the list.
        /// Null means either a rejected extension or a failed upload, and callers treat both as
        /// failure.
        /// </summary>
        private string SaveFile(HttpPostedFileBase wordUpload) {
            string temp = wordUpload.FileName;
            string type = temp.Split('.')[wordUpload.FileName.Split('.').Length - 1];
            if (Array.IndexOf(new[] { "doc", "docx", "xls", "xlsx", "pdf", "txt", "jpg", "jpeg", "png", "rar", "zip" }, type.ToLower()) < 0)
            {
                return null;
            }
            string filename = "";
            if(SaveFilesByFtp(wordUpload, ref filename))
                return Configs.vacationPictureUrl + "/upload/documents/" + filename;
            return null;
        }

        /// <summary>
        /// The stored name is the current time as "yyyy-MM-dd HHmmss", an underscore, then the bare
        /// file name. Path.GetFileName drops any directory part the client sent. filename is
        /// assigned before the upload, but SaveFile reads it only when UploadDocument returns true.
        /// </summary>
        private bool SaveFilesByFtp(HttpPostedFileBase fileUpload, ref string filename)
        {
            filename = string.Format("{0:yyyy-MM-dd HHmmss}", DateTime.Now) + "_" + System.IO.Path.GetFileName(fileUpload.FileName);

            //直接保存到ftp
            FtpClient ftp = new FtpClient("documents");
            return ftp.UploadDocument(fileUpload.InputStream, filename);
        }

        private string GetSupplierName(string code) {
            CrmSupplierService supplierService = new CrmSupplierService();

            return supplierService.GetModelByCode(code).SupplierName;
        }
        /// <summary>
        /// The existing-contract guard runs only when the new contract's State is 0. Both EndDate
        /// branches refuse the add and differ only in wording. After the guard, a missing file part
        /// is refused with a message. An empty file name returns the list view with no message and
        /// nothing saved.
        /// </summary>
        public ActionResult AddContract(CommContractQModel model)
        {
            if (model.Contract.State == 0) {
                CommContractModel avlidmodel= _service.GetAvlidContractByDistributorsCode(model.Contract.DistributorsCode);
                if (avlidmodel!=null) {
                    if (avlidmodel.EndDate > DateTime.Now)
                    {
                        ViewData["message"] = string.Format("添加失败。当前{0}存在有效合同", model.Contract.ContractType == 1 ? "供应商" : "客户");
                    }
                    else {
                        ViewData["message"] = string.Format("添加失败。当前{0}存在有效合同,但是合同有效期已过。", model.Contract.ContractType == 1 ? "供应商" : "客户");
                    }
                               

                    return InitAddContract(model.Contract.DistributorsCode, model.Contract.ContractType.ToString());
                }
            }
            HttpPostedFileBase fileBase = Request.Files["fileUpload"];
            if (fileBase != null)
            {
                if (fileBase.FileName != "")
                {
                    model.Contract.ContractPath = SaveFile(fileBase);
                    if (model.Contract.ContractPath == null)
                    {
                        ViewData["message"] = "添加失败。上传的附件不是Word文档。";
                        return InitAddContract(model.Contract.DistributorsCode, model.Contract.ContractType.ToString());
                    }
                    try
                    {
                        _service.AddContract(model.Contract);
                        WriteLog(model.Contract.DistributorsCode, string.Format("{0}添加了一份合同。", GlobalContext.Current.UserInfo.Name));
                        // Supplier contracts always update UpdateAvlid: 0 when State is 0,
                        // otherwise 3. Other types change the distributor's IsAvlid only when
                        // State is 0. A non-supplier contract with another State is saved without
                        // a success message.
                        if (model.Contract.ContractType == 1)
                        {
                            CrmSupplierService supplierService = new CrmSupplierService();
                           
                            supplierService.UpdateAvlid(model.Contract.DistributorsCode, model.Contract.State == 0 ? 0 : 3); 

                            ViewData["message"] = "添加成功。1";
                        }
                        else if(model.Contract.State == 0)
                        {
                            CrmDistributorsService distributorsservice = new CrmDistributorsService();
                            distributorsservice.ChangeAvlid(new CrmDistributorsModel { DistributorsCode = model.Contract.DistributorsCode, IsAvlid = 1 });

                            ViewData["message"] = "添加成功。2";
                        }
                        return InitAddContract(model.Contract.DistributorsCode, model.Contract.ContractType.ToString());
                    }
                    catch (Exception ex)
                    {

                        ex.WriteLog(LogMessageType.Error);
                        ViewData["message"] = "添加失败。";
                        return Contract(model.Contract.ContractType);
                    }
                }
                else return Contract(model.Contract.ContractType);
            }
            else
            {
                ViewData["message"] = "添加失败。请上传合同附件。";
                return Contract(model.Contract.ContractType);
            }
        }
        /// <summary>
        /// Success or failure, the result is the list of contracts of the same type, with the
        /// outcome in ViewData.
        /// </summary>
        public ActionResult EditContract(CommContractQModel model) {
            try
            {
                _service.UpdateContract(model.Contract);
                WriteLog(model.Contract.DistributorsCode, string.Format("{0}更新了合同。", GlobalContext.Current.UserInfo.Name));
                ViewData["message"] = "更新成功。";
                return Contract(model.Contract.ContractType);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                ViewData["message"] ="修改失败。";
                    
                return Contract(model.Contract.ContractType);
            }
        }
        /// <summary>
        /// The value UpdateContract returns replaces DistributorsCode before logging, so the
        /// history entry uses the service's code. The outcome is returned as text, not a view.
        /// </summary>
        public string EditSupplierContract(CommContractQModel model)
        {
            string message = "";
            try
            {
                model.Contract.DistributorsCode=_service.UpdateContract(model.Contract);
                message = "修改成功。";
                WriteLog(model.Contract.DistributorsCode, string.Format("{0}更新了合同。", GlobalContext.Current.UserInfo.Name));
                return message;
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                message = "修改失败，请联系管理员。";
                return message;
            }
        }

        /// <summary>
        /// Always the first page of 10, filtered by the submitted Contract fields. Paging below is
        /// the same, but takes the page index from PagedSetting.PagedIndex.
        /// </summary>
        public ActionResult QueryContract(CommContractQModel model)
        {
            model.ContractList = _service.GetContractByCondition(model.Contract, 1, 10);
            return View("ContractList",model);
        }
        /// <summary>
        /// A non-integer state returns a parameter-error text. Only value 1 runs the activation
        /// checks: it is refused if any contract comes back from
        /// GetAvlidContractByDistributorsCode, or if this contract's EndDate is before the
        /// service's GetSysDate.
        /// </summary>
        public string SetState(string code, string state)
        {
            int value;
            if (int.TryParse(state, out value)) {
                value = int.Parse(state);
            }
            else
            {
                return "参数错误。";
            }
            CommContractModel model = _service.GetModelByCode(new CommContractModel { ContractCode = code });
            if (value == 1)
            {                    
                CommContractModel avlidmodel = _service.GetAvlidContractByDistributorsCode(model.DistributorsCode);
                if (avlidmodel != null)
                {
                    if (avlidmodel.EndDate > DateTime.Now)
                    {
                        return string.Format("修改失败。当前{0}已经存在有效合同。", avlidmodel.ContractType == 1 ? "供应商" : "客户");
                    }
                    return string.Format("修改失败。当前{0}已经存在有效合同,但是合同的有效期已过。", avlidmodel.ContractType == 1 ? "供应商" : "客户");
                } 
                else if(model.EndDate<_service.GetSysDate())
                {
                    return "当前合同已经过期，不能设置为有效合同。";
                }
            }
            
            // The requested value is inverted into State: value 0 gives State 1, and any other
            // integer (1, 5, -1) gives State 0.
            model.State = (value == 0) ? 1 : 0;
            model = _service.SetState(model);
            WriteLog(model.DistributorsCode, string.Format("{0}更新了合同的有效性。", GlobalContext.Current.UserInfo.Name));

            if (model.ContractType == 1)
            {
                CrmSupplierService supplierService = new CrmSupplierService();
                // The mapping reads State from the model that SetState returns: 0 becomes 0, 3
                // becomes 2 and anything else becomes 3. The method returns "1" on success and a
                // message text on refusal, so callers must compare against "1".
                supplierService.UpdateAvlid(model.DistributorsCode, model.State == 0 ? 0 : model.State == 3 ? 2 : 3);  
            }

                
            return "1";
        }
        /// <summary>
        /// The same toggle with supplier wording. A non-integer state returns null. Value 0 skips
        /// every check. Only that branch writes a history entry.
        /// </summary>
        public string SupplierSetState(string code, string state) {
            int value;
            if (int.TryParse(state, out value))
            {
                value = int.Parse(state);
            }
            else
            {
                return null;
            }
            if (value == 0)
            {
                CommContractModel model = _service.GetModelByCode(new CommContractModel { ContractCode = code });
                // Inside this branch value is 0, so State always becomes 1.
                model.State = (value == 0) ? 1 : 0;
                model = _service.SetState(model);
                CrmSupplierService supplierService = new CrmSupplierService();
                supplierService.UpdateAvlid(model.DistributorsCode, model.State == 0 ? 0 : model.State == 3 ? 2 : 3);  
                WriteLog(model.DistributorsCode, string.Format("{0}更新了合同的有效性。", GlobalContext.Current.UserInfo.Name));
                return "更新成功。";
            }
            else
            {
                // Any value other than 0 is treated as activation. It runs the same guards as
                // SetState and then sets State to 0.
                CommContractModel model = _service.GetModelByCode(new CommContractModel { ContractCode = code });
                CommContractModel avlidmodel = _service.GetAvlidContractByDistributorsCode(model.DistributorsCode);
                if (avlidmodel != null)
                {
                    if (avlidmodel.EndDate > DateTime.Now)
                    {
                        return string.Format("修改失败。当前供应商已经存在有效合同。");
                    }
                    return string.Format("修改失败。当前供应商已经存在有效合同,但是合同的有效期已过。");
                }
                else if (model.EndDate < _service.GetSysDate())
                {
                    return "当前合同已经过期，不能设置为有效合同。";
                }
                model.State = (value == 0) ? 1 : 0;
                model = _service.SetState(model);
                CrmSupplierService supplierService = new CrmSupplierService();
                supplierService.UpdateAvlid(model.DistributorsCode, model.State == 0 ? 0 : model.State == 3 ? 2 : 3);
                return "更新成功。";
            }
        }
        /// <summary>
        /// Resolves the display name by ContractType, the same way InitAddContract does. It then
        /// turns the stored RecType and Currency codes into their dictionary texts for the edit
        /// form.
        /// </summary>
        public ActionResult Edit(string code) {

            CommContractQModel model = new CommContractQModel { Contract = _service.GetModelByCode(new CommContractModel { ContractCode = code }) };
            model.Name = model.Contract.ContractType == 1 ? GetSupplierName(model.Contract.DistributorsCode) : new BELTETRA.Biz.Vacation.ManagerService.DistributorsManagerService().GetModelByCode(model.Contract.DistributorsCode).Name;
            XMLTools _xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            model.Contract.RecTypeValue = _xml.GetDictionary("RecType", model.Contract.RecType.ToString());
            model.Contract.CurrencyValue = _xml.GetDictionary("Currency", model.Contract.Currency.ToString());
            return View("UpdateContract", model);
        }
        /// <summary>
        /// Always looks the name up through CrmSupplierService, whatever ContractType the loaded
        /// contract has.
        /// </summary>
        public ActionResult EditSupplier(string code) {

            CommContractQModel model = new CommContractQModel { Contract = _service.GetModelByCode(new CommContractModel { ContractCode = code }) };
            model.Name = new CrmSupplierService().GetModelByCode(model.Contract.DistributorsCode).SupplierName;
            XMLTools _xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));
            model.Contract.RecTypeValue = _xml.GetDictionary("RecType", model.Contract.RecType.ToString());
            model.Contract.CurrencyValue = _xml.GetDictionary("Currency", model.Contract.Currency.ToString());
            return View("SupplierUpdateContract", model);
        }
        /// <summary>
        /// Page size stays at 10; PagedIndex picks the page.
        /// </summary>
        public ActionResult Paging(CommContractQModel model)
        {
            model.ContractList = _service.GetContractByCondition(model.Contract, model.PagedSetting.PagedIndex, 10);
            return View("ContractList", model);
        }
     
        /// <summary>
        /// Fixes ContractType to 1. Every outcome of SupplierAddContract redisplays through here.
        /// </summary>
        public ActionResult SupplierInitAddContract(string code)
        {
            CommContractQModel model = new CommContractQModel
            {
                Contract = new CommContractModel { DistributorsCode = code, ContractType =1 },
                Name = new CrmSupplierService().GetModelByCode(code).SupplierName
            };
            return View("SupplierAddContract", model);
        }
        /// <summary>
        /// The guard matches AddContract. Here, though, an empty file name skips the upload and the
        /// contract is still added with whatever ContractPath was posted. Only a missing file part
        /// is refused.
        /// </summary>
        public ActionResult SupplierAddContract(CommContractQModel model)
        {
            if (model.Contract.State == 0)
            {
                CommContractModel avlidmodel = _service.GetAvlidContractByDistributorsCode(model.Contract.DistributorsCode);
                if (avlidmodel != null)
                {
                    if (avlidmodel.EndDate > DateTime.Now)
                    {
                        ViewData["message"] =string.Format("添加失败。当前{0}存在有效合同", model.Contract.ContractType == 1 ? "供应商" : "客户");
                    }
                    else
                    {
                        ViewData["message"] = string.Format("添加失败。当前{0}存在有效合同,但是合同的有效期已过!", model.Contract.ContractType == 1 ? "供应商" : "客户");
                    }

                    return SupplierInitAddContract(model.Contract.DistributorsCode);
                }
            }
            HttpPostedFileBase fileBase = Request.Files["fileUpload"];
            if (fileBase != null)
            {
                if (!fileBase.FileName.IsNullOrEmpty())
                {
                    model.Contract.ContractPath = SaveFile(fileBase);
                    if (model.Contract.ContractPath == null) {
                        ViewData["message"] = "上传文件失败，上传的文件存在危险信息，不允许上传。";
                        return SupplierInitAddContract(model.Contract.DistributorsCode); 
                    }
                }
                    try
                    {
                        _service.AddContract(model.Contract);
                        WriteLog(model.Contract.DistributorsCode, string.Format("{0}添加了一份合同。", GlobalContext.Current.UserInfo.Name));
                        CrmSupplierService supplierService = new CrmSupplierService();
                        // State 0 sets supplier Avlid 0, and any other State sets 3. This matches
                        // the supplier branch of AddContract.
                        supplierService.UpdateAvlid(model.Contract.DistributorsCode,model.Contract.State==0?0:3);
                        ViewData["message"] = "添加成功。";
                        return SupplierInitAddContract(model.Contract.DistributorsCode);
                    }
                    catch (Exception ex)
                    {

                        ex.WriteLog(LogMessageType.Error);
                        ViewData["message"] = "添加失败，请联系管理员。";
                        return SupplierInitAddContract(model.Contract.DistributorsCode);
                    }
            }
            else
            {
                ViewData["message"] = "添加失败。请上传合同附件。";
                return SupplierInitAddContract(model.Contract.DistributorsCode);
            }
        }
        /// <summary>
        /// Builds the same model as SupplierInitAddContract but renders the AjaxAddSupplierContract
        /// view.
        /// </summary>
        public ActionResult SupplierAddRelationContract(string code){
            CommContractQModel model = new CommContractQModel
            {
                Contract = new CommContractModel { DistributorsCode = code, ContractType = 1 },
                Name = new CrmSupplierService().GetModelByCode(code).SupplierName
            };
            return View("AjaxAddSupplierContract", model);
        }
    }
}
