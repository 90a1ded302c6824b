using BELTETRA.Biz.Vacation.ManagerService;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 客户资料
    /// </summary>
    public class CrmDistributorsService
    {
        /// <summary>
        /// 修改客户资料；没有新附件时保留原附件
        /// </summary>
        public void Update(CrmDistributorsModel model)
        {
            new DistributorsManagerService().Update(model);
        }

        /// <summary>
        /// 按客户编号改是否有效
        /// </summary>
        public int ChangeAvlid(CrmDistributorsModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update CrmDistributors set IsAvlid = @IsAvlid where DistributorsCode = @DistributorsCode", new { model.IsAvlid, model.DistributorsCode });
        }
    }
}
