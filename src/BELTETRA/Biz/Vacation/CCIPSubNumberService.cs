/*
 * Provides create, read, update, delete and paged search for CCIPSubNumber rows, which map
 * call-centre IP addresses to extension numbers. Rows are keyed by IPSubNumber_Id.
 */
using System;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 呼叫中心 IP 分机号
    /// </summary>
    public class CCIPSubNumberService
    {
        public CCIPSubNumberModel Get(CCIPSubNumberModel model)
        {
            // Only IPSubNumber_Id is read from the model; the result is null when nothing matches.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CCIPSubNumberModel>("select * from CCIPSubNumber where IPSubNumber_Id = @IPSubNumber_Id", model);
        }

        public int Insert(CCIPSubNumberModel model)
        {
            // CreatedDate is stamped on the caller's model from the application clock. The id is
            // left to the database and is not read back.
            model.CreatedDate = DateTime.Now;
            using (var db = DBTools.Open())
                return db.Execute("insert into CCIPSubNumber (IPAddress, SubNumber, CreatedBy, CreatedDate) values (@IPAddress, @SubNumber, @CreatedBy, @CreatedDate)", model);
        }

        public int Update(CCIPSubNumberModel model)
        {
            // Only ModifiedBy and ModifiedDate are stamped; CreatedBy and CreatedDate keep their
            // values.
            model.ModifiedDate = DateTime.Now;
            using (var db = DBTools.Open())
                return db.Execute("update CCIPSubNumber set IPAddress = @IPAddress, SubNumber = @SubNumber, ModifiedBy = @ModifiedBy, ModifiedDate = @ModifiedDate where IPSubNumber_Id = @IPSubNumber_Id", model);
        }

        public int Delete(int id)
        {
            // Returns the number of rows deleted, which is 0 for an unknown id.
            using (var db = DBTools.Open())
                return db.Execute("delete from CCIPSubNumber where IPSubNumber_Id = @id", new { id });
        }

        /// <summary>
        /// 按 IP 地址、分机号（包含）分页查询
        /// </summary>
        public PagedList<CCIPSubNumberModel> GetPageList(CCIPSubNumberModel model, int pagedIndex, int pagedSize)
        {
            // A null model lists every row. Text filters match by substring, and results are
            // ordered by id.
            model = model ?? new CCIPSubNumberModel();
            return DBTools.QueryPaged<CCIPSubNumberModel>(
                "select * from CCIPSubNumber where (@IPAddress is null or IPAddress like concat('%', @IPAddress, '%')) and (@SubNumber is null or SubNumber like concat('%', @SubNumber, '%'))",
                new { model.IPAddress, model.SubNumber }, "IPSubNumber_Id", pagedIndex, pagedSize);
        }
    }
}
