/*
 * Builds, stores and edits a team's guide tour sheet as an HTML page. GetGuideTours looks up the
 * stored sheet by team code. When none exists, GetPage fetches the product's itinerary by sending
 * an HTTP request back to this same application's Itinerary action. The returned markup is saved
 * as a record and also written by WriteFile into a static HTML file under ~/GuideTours/.
 * UpdateGuideTours rewrites the file and the record, then calls GetGuideTours again to show the
 * edit view. Every method reads HttpContext.Current, so each one must run inside a web request.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Mvc;
using System.Net;
using BELTETRA.Core.Tools;
using System.IO;
using System.Text;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.Biz.Vacation;
using BELTETRA.Biz.Vacation.OrderManager;
using BELTETRA.Biz.Vacation.GroupManager;
using BELTETRA.NewModels.QModel.Vacation;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;
using BELTETRA.Biz.Vacation.GroupManager.MangerService;

namespace Vacation.Controllers.Group
{
    public class GuideToursController : Controller
    {
        private VtMainOrder _SerOrder;
        private VtOrdersRecordService _SerOrderRecord;
        private TeamGroupService _SerGroupService;
        private GuideToursService _GuideService;
        public TeamOPManagerService _onLineservice;
        /// <summary>
        /// Each controller instance builds its own service objects. Nothing is injected, and MVC
        /// creates a controller per request, so no service state is shared between requests.
        /// </summary>
        public GuideToursController()
        {
            this._SerOrder = new VtMainOrder();
            this._SerOrderRecord = new VtOrdersRecordService();
            this._SerGroupService = new TeamGroupService();
            this._GuideService = new GuideToursService();
            this._onLineservice = new TeamOPManagerService();
        }
        /// <summary>
        /// 生成导游排团单页
        /// </summary>
        /// <param name="teamCode"></param>
        /// <param name="productCode"></param>
        /// <returns></returns>
        [ValidateInput(false)]
        public ActionResult GetGuideTours(string teamCode, string productCode)
        {
            // Together with the [ValidateInput(false)] attribute, this lets the sheet's HTML
            // markup pass ASP.NET request validation.
            this.ValidateRequest = false;
            //获取导游单相关信息，没有则生成新的排团单
            GuideToursModel gd = _GuideService.GetGuideToursModel(new GuideToursModel() { TeamCode = teamCode });
            string page = "";

            //如果为空则生成新的
            if (gd == null)
            {
                //获取单页
                page = GetPage(productCode);
                // The fetched markup refers to images by the relative prefix "../../images/". That
                // prefix is swapped for an absolute host address, so the stored copy and the
                // written file do not depend on where they are served from.
                gd = new GuideToursModel() { TeamCode = teamCode, GuideTours = page.Replace("../../images/", "http://www.obnetor.cn/images/") };
                //往本地写文件
                WriteFile(gd.GuideTours, teamCode);
                //插入数据
                gd.Id = _GuideService.AddGuideTours(gd);
            }
            else
            {
                //往本地写文件
                Uri url = System.Web.HttpContext.Current.Request.Url;
                string host = url.Host;
                int port = url.Port;
                string urls = "http://" + host;
                if (port != 80) urls = urls + ":" + port;
                urls = urls + "/GuideTours/" + teamCode + ".html";
                if (!System.IO.File.Exists(urls))
                {
                    WriteFile(gd.GuideTours, teamCode);
                }
            }
            //返回的实体
            TeamOperationQModel teamOperateQModel = new TeamOperationQModel();
            // ProductCode is not part of the stored lookup, so it is copied from the request. The
            // edit view can then post it back to UpdateGuideTours, which passes it to
            // GetGuideTours again.
            gd.ProductCode = productCode;
            teamOperateQModel.GuideToursModel = gd;
            return View("../Group/GuideTours/GuideToursUpdate", teamOperateQModel);
        }
        /// <summary>
        /// 获取单页
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public string GetPage(string productCode)
        {
            Uri url = System.Web.HttpContext.Current.Request.Url;
            // The host is the server's LOCAL_ADDR rather than the request's host name, so the
            // request loops back to this server. The port is still taken from the incoming URL.
            string host = System.Web.HttpContext.Current.Request.ServerVariables["LOCAL_ADDR"];
            int port = url.Port;
            string urls = "http://" + host;
            if (port != 80) urls = urls + ":" + port;
            // isOut=true makes Itinerary render the full GuideTours page instead of the
            // GuideToursLine view. That full page is the markup stored as the sheet.
            urls = urls + "/GuideTours/Itinerary/?ProductCode=" + productCode + "&isOut=true";
            WebRequest myReq = WebRequest.Create(urls);
            WebResponse wResp = myReq.GetResponse();
            System.IO.Stream respStream = wResp.GetResponseStream();
            StreamReader reader = new StreamReader(respStream, Encoding.GetEncoding("utf-8"));
            // The whole response body is read and decoded as UTF-8, and returned as one string.
            return reader.ReadToEnd();
        }
        /// <summary>
        /// 单页方法
        /// </summary> 
        /// <returns></returns>
        public ActionResult Itinerary(string ProductCode,bool isOut)
        {
            // Any exception from the lookup, the dictionary translation or a null field is logged
            // here, and the Error view is returned instead.
            try
            {
                //XML
                XMLTools xml = new XMLTools(Server.MapPath("~/XMLDocument/Dictionary.xml"));

                OnLineLineQModel qModel = new OnLineLineQModel();
                qModel.HotInformationCode = ProductCode;

                //获取单页所需要的数据
                OnLineLineQModel modelQuery = new OnLineLineQModel();
                modelQuery = _onLineservice.GetHotInformationByCode(qModel);

                #region xml value转换

                // Only a product whose State equals 5 is rendered. Every other state gets the
                // Error view.
                if (modelQuery.HotInformationModel.State != 5)
                {
                    return View("Error");
                }
                // Stored codes are translated into display values from Dictionary.xml.
                // ProductTypeErea keeps only the lookup's Value, while the other three fields keep
                // the lookup result itself.
                modelQuery.HotInformationModel.DepartcityValue = xml.GetDictionary("Departcity", modelQuery.HotInformationModel.Departcity);
                modelQuery.HotInformationModel.TopicsTagsValue = xml.GetDictionary("TopicsTags", modelQuery.HotInformationModel.TopicsTags);
                modelQuery.HotInformationModel.ProductTypeErea = xml.GetDictionary("LineClass", modelQuery.HotInformationModel.ProductType.ToString()).Value;
                modelQuery.HotInformationModel.TypeValue = xml.GetDictionary("ProductType", modelQuery.HotInformationModel.Type.ToString());
                foreach (HotTravelModel model in modelQuery.TravelModels)
                {
                    string traffic = "";

                    // Traffic holds comma-separated codes. Each code is looked up and the values
                    // are joined with no separator, so "1,3" becomes value(1) followed by
                    // value(3). A null Traffic or Diet throws here and ends in the Error view.
                    string[] arraytraffic = model.Traffic.Split(',');
                    foreach (string val in arraytraffic)
                    {
                        traffic += xml.GetDictionary("Traffic", val).Value;
                    }
                    string diet = "";
                    string[] arrayDiet = model.Diet.Split(',');
                    foreach (string val in arrayDiet)
                    {
                        diet += xml.GetDictionary("DietType", val).Value;
                    }
                    model.DietVlaue = diet;
                    model.TrafficValue = traffic;
                }
                #endregion
                //判断是否从界面调用
                if (!isOut)
                {
                    // isOut is false when the page calls this action directly, and true when
                    // GetPage requests the standalone page.
                    return View("../Group/GuideTours/GuideToursLine", modelQuery);
                }
                //输出单页
                return View("../Group/GuideTours/GuideTours", modelQuery);
            }
            catch (Exception ex)
            {
                ex.WriteLog(LogMessageType.Error);
                return View("Error");
            }
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [ValidateInput(false)]
        public ActionResult UpdateGuideTours(TeamOperationQModel model)
        {
            // The file is written first, then the record is updated. GetGuideTours then finds the
            // existing record, so it reuses the saved markup instead of fetching a new itinerary.
            WriteFile(model.GuideToursModel.GuideTours, model.GuideToursModel.TeamCode);
            _GuideService.UpdateGuideTours(model.GuideToursModel);
            return GetGuideTours(model.GuideToursModel.TeamCode, model.GuideToursModel.ProductCode);
        }
        /// <summary>
        /// 写入文件
        /// </summary>
        public static string WriteFile(string strText, string productCode)
        {
            // The parameter is named productCode, but both callers pass a team code, so the file
            // is named "{teamCode}.html".
            string filePath = System.Web.HttpContext.Current.Server.MapPath("~/GuideTours/");
            Encoding coder = Encoding.GetEncoding("utf-8");

            string templatePath = System.Web.HttpContext.Current.Server.MapPath("~/Views/Group/GuideTours/Traveller.aspx");
            StreamReader sr = null;
            StreamWriter sWriter = null;
            string text = "";
            try
            {
                sr = new StreamReader(templatePath, coder);
                text = sr.ReadToEnd();
            }
            catch (Exception e)
            {
                // Response.End stops the request here, so nothing after this point runs when the
                // template cannot be read.
                System.Web.HttpContext.Current.Response.Write(e.Message);
                System.Web.HttpContext.Current.Response.End();
                sr.Close();
            }
            string fileName = productCode + ".html";

            string baseDir = Path.GetFullPath(filePath);
            // The trailing separator makes the prefix check below match only paths inside the
            // folder, not a sibling such as "GuideToursX".
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName));
            // A name that resolves outside ~/GuideTours/, such as "../x", throws ArgumentException
            // before anything is written.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid file name.", "productCode");
            }

            // Every occurrence of the token "GuideTuous" in the template is replaced by the sheet
            // markup.
            text = text.Replace("GuideTuous", strText);
          
            try
            {
                if (System.IO.File.Exists(fullPath))
                {
                    System.IO.File.Delete(fullPath);
                }

                sWriter = new StreamWriter(fullPath, false, coder);
                sWriter.Write(text);
                sWriter.Flush();
            }
            catch (Exception e)
            {
                System.Web.HttpContext.Current.Response.Write(e.Message);
                System.Web.HttpContext.Current.Response.End();
            }
            finally
            {
                sWriter.Close();
            }

            // Only the file name is returned, not the full path.
            return fileName;
        }
        /// <summary>
        /// 修改单页方法
        /// </summary>
        /// <returns></returns>
        public ActionResult ModifyTraveller(string fileName)
        {
            // Names starting with "20" are parsed as Int64 after ".aspx" is removed. Such a file
            // is deleted when its number is more than 100000 below fileName's number, and only if
            // fileName itself exists in this folder. For example, with "201000000.aspx" the
            // threshold is 200900000, so "200800000.aspx" is deleted. A name that starts with "20"
            // but is not numeric throws.
            DirectoryInfo dir = new DirectoryInfo(Server.MapPath("~/Views/Group/GuideTours/"));
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo f in files)
            {
                if (f.Name.Substring(0, 2) == "20" && Array.Exists(files, a => a.Name == fileName.Replace(".aspx", "") + ".aspx"))
                {
                    if (Convert.ToInt64(f.Name.Replace(".aspx","")) < (Convert.ToInt64(fileName.Replace(".aspx","")) - 100000))
                    {
                        f.Delete();
                    }
                }
            }
            // The view is chosen by fileName without its extension, out of the same folder.
            return View("../Group/GuideTours/" + fileName.Replace(".aspx", ""));
        }

        /// <summary>
        /// NonAction keeps routing from exposing this helper as an action.
        /// </summary>
        [NonAction]
        public void ResponseExcel(string fileName, string filePath)
        {

            FileStream fs = new FileStream(filePath, FileMode.Open);
            // The whole file is read into memory before any response headers are set.
            byte[] bytes = new byte[(int)fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            fs.Close();
            System.Web.HttpContext current = System.Web.HttpContext.Current;
            current.Response.ContentType = "application/octet-stream";
            // The file name is URL-encoded as UTF-8 so that non-ASCII names survive in the header.
            current.Response.AddHeader("Content-Disposition", "attachment;  filename=" + HttpUtility.UrlEncode(fileName, System.Text.Encoding.UTF8));
            current.Response.BinaryWrite(bytes);
            current.Response.Flush();
            current.Response.End();
            current.Response.WriteFile(filePath);
        }

    }
}
