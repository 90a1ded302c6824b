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
        /// 订单最新成团通知书的文件路径；未制作时为 null
        /// </summary>
        public string GetPath(string code)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<string>("select FilePath from TeamInGroupNotice where OrdersCode = @code order by Id desc limit 1", new { code });
        }
    }
}
