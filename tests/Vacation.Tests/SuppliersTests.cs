/*
 * Exercises the supplier, supplier contact and contract screens through a signed-in site.
 * AddSupplier creates a supplier through the add form and reads its generated GYS code from the
 * detail page. Later steps build contacts and contracts on that code. Contract assembles the
 * multipart contract form, which can carry extra fields and an attached file. ContractCode finds a
 * contract's HT code by name through the contract query. Assertions check page fragments, plain
 * replies and, where needed, the stored row through Site.Sql. Every test uses names from
 * Site.Unique, so its rows are its own.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Vacation.Tests
{
    public class SuppliersTests
    {
        /// <summary>Adds a supplier through the add screen and returns its code from the detail page.</summary>
        private static string AddSupplier(Site site, string name)
        {
            // The phone field is sent as the input-hint text itself. The first test asserts the
            // hint never appears on the detail page. The supplier type is 3.
            var page = site.Post("/CrmSupplier/AddSupplier", Site.Form("Supplier.SupplierName", name, "Supplier.SupplierType", "3", "Supplier.Phone", "输入格式：021-00000000", "Supplier.Fax", "021-5555", "Supplier.Address", "上海"));
            Assert.Contains("添加成功。", page);
            // The code is read from the page's code element. If the page has none, the result is
            // an empty string.
            return Regex.Match(page, "id=\"code\">(GYS\\d+)<").Groups[1].Value;
        }

        /// <summary>The contract form's fields; fields adds more (the supplier contract's settlement).</summary>
        internal static MultipartFormDataContent Contract(string code, int type, string name, int state, string endDate, string fileName, params string[] fields)
        {
            var content = new MultipartFormDataContent();
            // Fixed contract fields are listed as key and value pairs, and any extra pairs in
            // fields are appended. The contract starts on 2020-01-01, and callers choose the end
            // date and state.
            foreach (var field in Site.Form(new[] { "Contract.DistributorsCode", code, "Contract.ContractType", type.ToString(), "Contract.ContractName", name,
                "Contract.RecType", "2", "Contract.Currency", "1", "Contract.StartDate", "2020-01-01", "Contract.EndDate", endDate, "Contract.State", state.ToString() }.Concat(fields).ToArray()))
                content.Add(new StringContent(field.Value, Encoding.UTF8), "\"" + field.Key + "\"");
            // When fileName is null, no file part is sent. Otherwise the file is sent as
            // fileUpload with the given name, and its body is "合同正文 " plus the contract name,
            // which the download test compares against.
            if (fileName != null)
                content.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("合同正文 " + name)), "\"fileUpload\"", "\"" + fileName + "\"");
            return content;
        }

        private static string ContractCode(Site site, string name)
        {
            // The list is queried with state 2. The first HT code in a table cell is taken as the
            // contract's code.
            var list = site.Post("/Contract/QueryContract", Site.Form("Contract.ContractName", name, "Contract.State", "2"));
            return Regex.Match(list, "<td>(HT\\d+)</td>").Groups[1].Value;
        }

        [Fact]
        public void SupplierAddOpensItsDetailAndSearchAndPagingFindIt()
        {
            using (var site = Site.SignedIn())
            {
                Assert.Contains("/CrmSupplier/InitAddSupplier", site.Get("/CrmSupplier/InitSupplier"));
                var name = Site.Unique("供应商");
                var code = AddSupplier(site, name);
                // A new type 3 supplier is shown as 地接社 and starts with no signed contract (未签合同).
                var detail = site.Get("/CrmSupplier/SupplierInfo?code=" + code + "&detailTab=0");
                Assert.Contains("地接社", detail);
                Assert.Contains("未签合同", detail);
                Assert.DoesNotContain("输入格式", detail);

                // The supplier is found by name with validity filter 4 on the query and with
                // filter 2 on paging. With type 0 and validity 0, paging must not return it.
                Assert.Contains(code, site.Post("/CrmSupplier/QuerySupplierList", Site.Form("Supplier.SupplierName", name, "Supplier.SupplierType", "0", "Supplier.IsAvlid", "4")));
                Assert.Contains(code, site.Get("/CrmSupplier/SupplierPaging?PagedSetting.PagedIndex=1&Supplier.SupplierName=" + name + "&Supplier.SupplierType=3&Supplier.IsAvlid=2"));
                Assert.DoesNotContain(code, site.Get("/CrmSupplier/SupplierPaging?PagedSetting.PagedIndex=1&Supplier.SupplierName=" + name + "&Supplier.SupplierType=0&Supplier.IsAvlid=0"));
            }
        }

        [Fact]
        public void SupplierEditIsStoredAndLogged()
        {
            using (var site = Site.SignedIn())
            {
                var code = AddSupplier(site, Site.Unique("供应商"));
                // The edit page preselects the stored supplier type 3.
                Assert.Contains("value=\"3\" selected=\"selected\"", site.Get("/CrmSupplier/Edite?code=" + code));
                var renamed = Site.Unique("改名");
                // The supplier is renamed and changed to type 1. The history tab below then shows
                // 酒店 and an update entry naming the new name.
                Assert.Equal("修改成功。", site.Post("/CrmSupplier/UpdateSupplier", Site.Form("Supplier.SupplierCode", code, "Supplier.SupplierName", renamed, "Supplier.SupplierType", "1", "Supplier.Phone", "021-1")));
                var detail = site.Get("/CrmSupplier/SupplierInfo?code=" + code + "&detailTab=2");
                Assert.Contains("供应商详细：" + renamed, detail);
                Assert.Contains("酒店", detail);
                Assert.Contains("系统管理员更新了供应商：" + renamed, detail);
            }
        }

        [Fact]
        public void SupplierValidityToggleFlipsTheStateAndKeepsTheListFilter()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("供应商");
                var code = AddSupplier(site, name);
                // Posting IsAvlid 2 returns the list filtered by SelIsAvlid 0 with the supplier on
                // it and a 设为无效 action.
                var list = site.Post("/CrmSupplier/UpdareAvlid", Site.Form("Supplier.SupplierCode", code, "Supplier.SupplierName", name, "Supplier.IsAvlid", "2", "Supplier.SelIsAvlid", "0"));
                Assert.Contains(code, list);
                Assert.Contains("设为无效", list);
                // Posting IsAvlid 0 drops the supplier from the same filtered list. The history
                // then records both changes and the detail shows 无效.
                list = site.Post("/CrmSupplier/UpdareAvlid", Site.Form("Supplier.SupplierCode", code, "Supplier.SupplierName", name, "Supplier.IsAvlid", "0", "Supplier.SelIsAvlid", "0"));
                Assert.DoesNotContain(code, list);
                var detail = site.Get("/CrmSupplier/SupplierInfo?code=" + code + "&detailTab=2");
                Assert.Contains("<td>无效</td>", detail);
                Assert.Contains("将供应商" + name + "设置为了有效", detail);
                Assert.Contains("将供应商" + name + "设置为了无效", detail);

                // An unknown supplier code makes the update answer 修改失败。
                Assert.Contains("修改失败。", site.Post("/CrmSupplier/UpdareAvlid", Site.Form("Supplier.SupplierCode", "NOSUCH", "Supplier.IsAvlid", "0")));
            }
        }

        [Fact]
        public void SupplierNameExistsCheckAndJsonLookUps()
        {
            using (var site = Site.SignedIn())
            {
                var name = Site.Unique("供应商");
                // The name check answers "false" before the supplier exists and "true" after it is
                // added.
                Assert.Equal("false", site.Post("/CrmSupplier/IsSupplierNameExists", Site.Form("value", name)));
                var code = AddSupplier(site, name);
                Assert.Equal("true", site.Post("/CrmSupplier/IsSupplierNameExists", Site.Form("value", name)));

                // The name is searched without its first three characters, so the lookup must
                // match on part of a name. The JSON reply must contain the full name in quotes.
                Assert.Contains("\"" + name + "\"", site.Post("/CrmSupplier/QuerySupplierNameList", Site.Form("name", name.Substring(3))));
                Assert.Contains("\"SupplierCode\":\"" + code + "\"", site.Post("/CrmSupplier/QuerySupplierDiv", Site.Form("key", name)));
                // Looking up by code returns the supplier name as a bare JSON string.
                Assert.Equal("\"" + name + "\"", site.Post("/CrmSupplier/QuerySupplierName", Site.Form("value", code)));
            }
        }

        [Fact]
        public void SupplierDetailTabsShowContactsContractsHistoryAndResources()
        {
            using (var site = Site.SignedIn())
            {
                var code = AddSupplier(site, Site.Unique("供应商"));
                var man = Site.Unique("联系人");
                // Adding a contact answers "true". The contact should then appear on the detail
                // tab 0.
                Assert.Equal("true", site.Post("/CrmSupplierLinkMan/AddSupplierLinkMan", Site.Form("SupplierLinkMan.SupplierCode", code, "SupplierLinkMan.LinkManName", man, "SupplierLinkMan.LinkManType", "1")));
                var contract = Site.Unique("合同");
                Assert.Contains(code, site.Get("/Contract/SupplierInitAddContract?code=" + code));
                // A contract added on the supplier screen with state 0 and end date 2099-12-31
                // lists as 有效 on tab 1.
                Assert.Contains("添加成功。", site.Post("/Contract/SupplierAddContract", Contract(code, 1, contract, 0, "2099-12-31", "a.doc")));

                Assert.Contains(man, site.Get("/CrmSupplier/SupplierInfo?code=" + code + "&detailTab=0"));
                var contracts = site.Get("/CrmSupplier/SupplierInfo?code=" + code + "&detailTab=1");
                Assert.Contains(contract, contracts);
                Assert.Contains("<td>有效</td>", contracts);
                // Tab 2 is the history. It records the supplier, the contact and the contract
                // additions.
                var history = site.Get("/CrmSupplier/SupplierInfo?code=" + code + "&detailTab=2");
                Assert.Contains("系统管理员添加了供应商。", history);
                Assert.Contains("系统管理员添加了一名联系人。", history);
                Assert.Contains("系统管理员添加了一份合同。", history);
                Assert.Contains("id=\"resources\"", site.Get("/CrmSupplier/SupplierInfo?code=" + code + "&detailTab=3"));

                // The paged contact, contract and resource endpoints return the same content as
                // the detail tabs.
                Assert.Contains(man, site.Get("/CrmSupplier/GetLinkManBySupplierCodePage?SupplierCode=" + code + "&PagedSetting.PagedIndex=1&PagedSetting.PagedSize=10"));
                Assert.Contains(contract, site.Get("/CrmSupplier/GetContractByDistributorsCodePage?SupplierCode=" + code + "&PagedSetting.PagedIndex=1&PagedSetting.PagedSize=10"));
                Assert.Contains("id=\"resources\"", site.Get("/CrmSupplier/SearchSupplierRelationResourcesPage?SupplierCode=" + code + "&PagedSetting.PagedIndex=1&PagedSetting.PagedSize=10"));
            }
        }

        [Fact]
        public void ContactsAreAddedListedAndEditedOnPagesAndPopUps()
        {
            using (var site = Site.SignedIn())
            {
                var code = AddSupplier(site, Site.Unique("供应商"));
                Assert.Contains("value=\"" + code + "\"", site.Get("/CrmSupplierLinkMan/InitAddSupplierLinkMan?supplierCode=" + code));
                Assert.Contains("class=\"popup\"", site.Get("/CrmSupplierLinkMan/InitAjaxAddSupplierLinkMan?supplierCode=" + code));
                var man = Site.Unique("联系人");
                // The contact is added as type 2, which the list shows as 财务联系人.
                Assert.Equal("true", site.Post("/CrmSupplierLinkMan/AddSupplierLinkMan", Site.Form("SupplierLinkMan.SupplierCode", code, "SupplierLinkMan.LinkManName", man, "SupplierLinkMan.LinkManType", "2", "SupplierLinkMan.Mobile", "13800000000")));
                var list = site.Post("/CrmSupplierLinkMan/QueryList", Site.Form("SupplierLinkMan.SupplierCode", code, "SupplierLinkMan.LinkManType", "0"));
                Assert.Contains(man, list);
                Assert.Contains("财务联系人", list);
                // The contact's LXR code is read from the list, and both edit paths use it.
                var manCode = Regex.Match(list, "<td>(LXR\\d+)</td>").Groups[1].Value;

                Assert.Contains("value=\"2\" selected=\"selected\"", site.Get("/CrmSupplierLinkMan/Edite?code=" + manCode));
                var renamed = Site.Unique("改名");
                // The page update changes the contact to type 3 and returns a page with the new
                // name.
                var page = site.Post("/CrmSupplierLinkMan/Update", Site.Form("SupplierLinkManCode", manCode, "SupplierCode", code, "LinkManName", renamed, "LinkManType", "3", "IsAvlid", "0"));
                Assert.Contains("修改成功。", page);
                Assert.Contains(renamed, page);

                Assert.Contains("value=\"3\" selected=\"selected\"", site.Get("/CrmSupplierLinkMan/AjaxEdite?code=" + manCode));
                // The pop-up update answers "true". It sets type 1 (业务联系人) and IsAvlid 1, which
                // the list shows as 无效.
                Assert.Equal("true", site.Post("/CrmSupplierLinkMan/AjaxUpdate", Site.Form("SupplierLinkManCode", manCode, "SupplierCode", code, "LinkManName", renamed, "LinkManType", "1", "IsAvlid", "1")));
                list = site.Post("/CrmSupplierLinkMan/QueryList", Site.Form("SupplierLinkMan.SupplierCode", code, "SupplierLinkMan.LinkManType", "0"));
                Assert.Contains("业务联系人", list);
                Assert.Contains("<td>无效</td>", list);
                Assert.Contains("系统管理员更新了一名联系人。", site.Get("/CrmSupplier/SupplierInfo?code=" + code + "&detailTab=2"));
            }
        }

        [Fact]
        public void ContractAddUploadsTheFileMakesTheSupplierValidAndDownloads()
        {
            using (var site = Site.SignedIn())
            {
                var code = AddSupplier(site, Site.Unique("供应商"));
                Assert.Contains(code, site.Get("/Contract/InitAddContract?code=" + code + "&type=1"));
                var name = Site.Unique("合同");
                // Adding a valid contract makes the supplier's detail show 有效.
                Assert.Contains("添加成功。", site.Post("/Contract/AddContract", Contract(code, 1, name, 0, "2099-12-31", "contract.doc")));
                Assert.Contains("<td>有效</td>", site.Get("/CrmSupplier/SupplierInfo?code=" + code));

                var list = site.Get("/Contract/Contract?type=1");
                Assert.Contains(name, list);
                // The list links to the stored file under /upload/documents/.
                Assert.Contains("/upload/documents/", list);
                Assert.Contains(name, site.Get("/Contract/Paging?PagedSetting.PagedIndex=1&Contract.ContractType=1&Contract.State=0&Contract.ContractName=" + name));
                // Searching with another type and state must not return the contract.
                Assert.DoesNotContain(name, site.Get("/Contract/Paging?PagedSetting.PagedIndex=1&Contract.ContractType=2&Contract.State=2&Contract.ContractName=" + name));
                // Downloading by the supplier code returns exactly the body Contract uploaded.
                Assert.Equal("合同正文 " + name, site.Get("/Contract/DownLoad?code=" + code));
                Assert.Contains("/upload/documents/", site.Post("/Contract/GetContractPath", Site.Form("code", code)));
            }
        }

        [Fact]
        public void ContractAddRefusesOtherThanDocumentsARepeatedNameCheckAndASecondValidContract()
        {
            using (var site = Site.SignedIn())
            {
                var code = AddSupplier(site, Site.Unique("供应商"));
                var name = Site.Unique("合同");
                // Files that are not Word documents are refused with the same message, whether
                // executable or HTML.
                Assert.Contains("添加失败。上传的附件不是Word文档。", site.Post("/Contract/AddContract", Contract(code, 1, name, 0, "2099-12-31", "setup.exe")));
                Assert.Contains("添加失败。上传的附件不是Word文档。", site.Post("/Contract/AddContract", Contract(code, 1, name, 0, "2099-12-31", "page.html")));
                // The supplier-screen add refuses an upper-case .BAT with a 不允许上传 message.
                Assert.Contains("不允许上传", site.Post("/Contract/SupplierAddContract", Contract(code, 1, name, 0, "2099-12-31", "run.BAT")));
                // The refused attempts stored nothing, so the name is not yet taken.
                Assert.Equal("false", site.Post("/Contract/IsRepeat", Site.Form("value", name)));

                Assert.Contains("添加成功。", site.Post("/Contract/AddContract", Contract(code, 1, name, 0, "2099-12-31", "a.doc")));
                Assert.Equal("true", site.Post("/Contract/IsRepeat", Site.Form("value", name)));
                // Once the supplier has a valid contract, a second valid one under another name is
                // refused.
                Assert.Contains("添加失败。当前供应商存在有效合同", site.Post("/Contract/AddContract", Contract(code, 1, Site.Unique("合同"), 0, "2099-12-31", "b.doc")));
            }
        }

        [Fact]
        public void ContractEditAndSetStateFollowTheValidityRules()
        {
            using (var site = Site.SignedIn())
            {
                var code = AddSupplier(site, Site.Unique("供应商"));
                var name = Site.Unique("合同");
                // The extra fields set monthly settlement (SettledType 1) and the bank details.
                // The edit page must then show them.
                site.Post("/Contract/AddContract", Contract(code, 1, name, 0, "2099-12-31", "a.doc", "Contract.SettledType", "1", "Contract.BankAccount", "工商银行", "Contract.SettledAccount", "上海某旅行社", "Contract.SettledNum", "6222001"));
                var contract = ContractCode(site, name);

                var edit = site.Get("/Contract/Edit?code=" + contract);
                Assert.Contains("<option value=\"1\" selected=\"selected\">月结</option>", edit);
                Assert.Contains("name=\"Contract.SettledNum\" value=\"6222001\"", edit);
                Assert.Contains("当前：月结", edit);
                Assert.Contains("当前：人民币", edit);
                var renamed = Site.Unique("改名");
                // The general edit changes the name, RecType 3 and currency 2. The supplier edit
                // page then reports RecType 3 as 预付.
                Assert.Contains("更新成功。", site.Post("/Contract/EditContract", Site.Form("Contract.ContractCode", contract, "Contract.DistributorsCode", code, "Contract.ContractType", "1", "Contract.ContractName", renamed, "Contract.RecType", "3", "Contract.Currency", "2", "Contract.StartDate", "2020-01-01", "Contract.EndDate", "2099-12-31")));
                Assert.Contains("当前：预付", site.Get("/Contract/EditSupplier?code=" + contract));
                // The supplier contract edit also stores the settlement fields. The row read below
                // confirms SettledType 3 and the new bank details.
                Assert.Equal("修改成功。", site.Post("/Contract/EditSupplierContract", Site.Form("Contract.ContractCode", contract, "Contract.ContractName", renamed, "Contract.RecType", "1", "Contract.Currency", "1", "Contract.StartDate", "2020-01-01", "Contract.EndDate", "2099-12-31",
                    "Contract.SettledType", "3", "Contract.BankAccount", "建设银行", "Contract.SettledAccount", "某旅行社", "Contract.SettledNum", "6227002")));
                Assert.Equal("3\t建设银行\t某旅行社\t6227002", Site.Sql("select SettledType, BankAccount, SettledAccount, SettledNum from CommContract where ContractCode = '" + contract + "'"));
                Assert.Contains(renamed, site.Get("/CrmSupplier/SupplierInfo?code=" + code + "&detailTab=1"));
                Assert.Contains("系统管理员更新了合同。", site.Get("/CrmSupplier/SupplierInfo?code=" + code + "&detailTab=2"));

                var expiredName = Site.Unique("过期");
                // A second contract is added already ended on 2020-12-31 and with state 1.
                site.Post("/Contract/AddContract", Contract(code, 1, expiredName, 1, "2020-12-31", "old.doc"));
                var expired = ContractCode(site, expiredName);
                // With both conditions true, the message is the one about the existing valid
                // contract. That check therefore comes before the expiry check.
                Assert.Equal("修改失败。当前供应商已经存在有效合同。", site.Post("/Contract/SetState", Site.Form("code", expired, "state", "1")));
                // A state that is not a number answers 参数错误。
                Assert.Equal("参数错误。", site.Post("/Contract/SetState", Site.Form("code", contract, "state", "x")));
                // Setting the current contract to state 0 answers "1" and leaves the supplier with
                // no valid contract.
                Assert.Equal("1", site.Post("/Contract/SetState", Site.Form("code", contract, "state", "0")));
                Assert.Contains("无有效合同", site.Get("/CrmSupplier/SupplierInfo?code=" + code));
                // With no valid contract left, the expired one is refused because of its end date.
                Assert.Equal("当前合同已经过期，不能设置为有效合同。", site.Post("/Contract/SetState", Site.Form("code", expired, "state", "1")));
                // The supplier-screen state change makes the first contract valid again, and the
                // supplier shows 有效.
                Assert.Equal("更新成功。", site.Post("/Contract/SupplierSetState", Site.Form("code", contract, "state", "1")));
                Assert.Contains("<td>有效</td>", site.Get("/CrmSupplier/SupplierInfo?code=" + code));
            }
        }

        [Fact]
        public void CustomerContractMakesTheCustomerValid()
        {
            using (var site = Site.SignedIn())
            {
                var customer = Site.Unique("合同客户");
                site.Get("/Distributors/Distributors");
                Assert.Contains("添加客户成功。", site.Post("/Distributors/AddDistributors", Site.Form("Distributor.Name", customer, "Distributor.Nature", "1", "Distributor.PayType", "1", "Distributor.ChargerName", "张三", "Distributor.Phone", "021-1", "OrganModel.ParentId", "00000000-0000-0000-0000-000000000000")));
                // The customer's KH code is read from the list filtered by its unique name.
                var code = Regex.Match(site.Get("/Distributors/QueryList?Distributor.Name=" + customer), "<td>(KH\\d+)</td>").Groups[1].Value;
                // A new customer starts as 无效 until it has a contract.
                Assert.Contains("是否有效</th><td>无效", site.Get("/Distributors/DistributorsInfo?code=" + code));

                Assert.Contains(customer, site.Get("/Contract/InitAddContract?code=" + code + "&type=2"));
                var name = Site.Unique("客户合同");
                // A type 2 contract attached to the customer's code makes the customer valid, as
                // the next page shows.
                Assert.Contains("添加成功。", site.Post("/Contract/AddContract", Contract(code, 2, name, 0, "2099-12-31", "c.doc")));
                Assert.Contains("是否有效</th><td>有效", site.Get("/Distributors/DistributorsInfo?code=" + code));
                Assert.Contains(customer, site.Get("/Contract/Edit?code=" + ContractCode(site, name)));
                Assert.Contains(name, site.Get("/Contract/Contract?type=2"));
            }
        }
    }
}
