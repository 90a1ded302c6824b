/*
 * Turns the newest stored group-forming notice of an order or a team into a full file URL.
 */
using BELTETRA.Core;
using Dapper;

namespace BELTETRA.Biz.Vacation.GroupManager
{
    /// <summary>
    /// 成团通知书
    /// </summary>
    public class TeamInGroupNoticeService
    {
        /// <summary>
        /// 订单（或团号）最新成团通知书文件的地址，无则空
        /// </summary>
        public string GetPath(string code)
        {
            using (var db = DBTools.Open())
            {
                // The one code is matched against both OrdersCode and TeamNum, and the highest Id
                // wins. Configs.vacationPictureUrl is put in front of the stored relative path.
                var path = db.QueryFirstOrDefault<string>("select FilePath from TeamInGroupNotice where OrdersCode = @code or TeamNum = @code order by Id desc limit 1", new { code });
                return path == null ? null : Configs.vacationPictureUrl + path;
            }
        }
    }
}
