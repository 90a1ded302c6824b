/*
 * Reads the foreign and inland destinations from CommArea, each with its parent and grandparent
 * area names, and writes them into one script file that pages load as a global variable. The
 * database connection is closed before the file is written.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Common
{
    /// <summary>
    /// 生成页面使用的 JS 数据文件
    /// </summary>
    public class JavaScriptService
    {
        /// <summary>
        /// 把国外、国内目的地（含上级名称和拼音）写为 folder 下的 BackDestination.js
        /// </summary>
        public void CreateBackDestinationJsData(string folder)
        {
            // The left joins keep destinations that have no parent or grandparent; their
            // ParentName or RegionName is null. Ordering by PinYin, then Code, gives a fixed
            // alphabetical list.
            const string sql = "select d.*, p.AreaName ParentName, r.AreaName RegionName from CommArea d left join CommArea p on p.Code = d.ParentCode left join CommArea r on r.Code = p.ParentCode where d.Type = @type order by d.PinYin, d.Code";
            object data;
            using (var db = DBTools.Open())
                data = new
                {
                    Foreign = db.Query<CommAreaModel>(sql, new { type = 13 }).ToList(),
                    Inland = db.Query<CommAreaModel>(sql, new { type = 14 }).ToList()
                };
            // CreateDirectory does nothing when the folder already exists, so repeated runs don't
            // fail at this step.
            Directory.CreateDirectory(folder);
            // The output has the form "var BackDestination = {Foreign:[...],Inland:[...]};". It is
            // written as UTF-8 without a byte-order mark and replaces any existing file.
            File.WriteAllText(Path.Combine(folder, "BackDestination.js"), "var BackDestination = " + new JavaScriptSerializer().Serialize(data) + ";", new UTF8Encoding(false));
        }
    }
}
