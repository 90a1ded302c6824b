/*
 * Reads the newest departure notice of an order, turns its stored relative file paths into full
 * URLs, and reports whether the order has any notice at all.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.GroupManager
{
    /// <summary>
    /// 出团通知书
    /// </summary>
    public class TeamOutGroupNoticeService
    {
        /// <summary>
        /// 订单的出团通知书，文件为完整地址；未发出时 FilePath 为空
        /// </summary>
        public TeamOutGroupNoticeModel GetPath(string code)
        {
            TeamOutGroupNoticeModel model;
            // When there is no row, a new model carrying only the order code is returned, so
            // callers never receive null.
            using (var db = DBTools.Open())
                model = db.QueryFirstOrDefault<TeamOutGroupNoticeModel>("select * from TeamOutGroupNotice where OrdersCode = @code order by Id desc limit 1", new { code }) ?? new TeamOutGroupNoticeModel { OrdersCode = code };
            // Each path gets the prefix only when it is set, so a missing file stays null instead
            // of becoming the bare base URL.
            if (model.FilePath != null) model.FilePath = Configs.vacationPictureUrl + model.FilePath;
            if (model.BalanceFilePath != null) model.BalanceFilePath = Configs.vacationPictureUrl + model.BalanceFilePath;
            return model;
        }
    

        public bool IsExist(string code)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from TeamOutGroupNotice where OrdersCode = @code", new { code }) > 0;
        }

        /// <summary>
        /// 订单最新出团通知书文件的地址（type 未区分），无则空
        /// </summary>
        public string GetPath(string code, int type)
        {
            // This goes through the one-argument GetPath, so the returned path is already a full
            // URL or null.
            return GetPath(code).FilePath;
        }
    }
}
