/*
 * Reads and writes CommContract rows; each belongs to a supplier or a customer through
 * DistributorsCode. The shared Select takes DistributorsName from CrmSupplier for ContractType 1
 * and from CrmDistributors otherwise, so every read carries the owner's name. New contracts get an
 * "HT" code from a database sequence and a creation time from the database clock. The lookups by
 * owner differ in whether they require State 0 and in how they choose among several contracts.
 */
using System;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 合同：ContractType 1 为供应商合同，2 为客户合同；State 0 有效，1 无效
    /// </summary>
    public class CommContractService
    {
        /// <summary>
        /// Each left join includes a type test, so at most one side matches a row, and coalesce
        /// takes the name that was found. If neither matches, the name is null.
        /// </summary>
        private const string Select = "select c.*, coalesce(s.SupplierName, d.Name) as DistributorsName from CommContract c left join CrmSupplier s on c.ContractType = 1 and s.SupplierCode = c.DistributorsCode left join CrmDistributors d on c.ContractType <> 1 and d.DistributorsCode = c.DistributorsCode";

        /// <summary>
        /// 按类型（0 全部）、状态（2 全部）、名称（包含）、供应商或客户编号分页查询
        /// </summary>
        public PagedList<CommContractModel> GetContractByCondition(CommContractModel model, int pagedIndex, int pagedSize)
        {
            // A null model gets State 2 so the state filter is off. ContractType 0 and State 2
            // switch their tests off; ContractName and DistributorsCode do so when null.
            model = model ?? new CommContractModel { State = 2 };
            return DBTools.QueryPaged<CommContractModel>(
                Select + " where (@ContractType = 0 or c.ContractType = @ContractType) and (@State = 2 or c.State = @State) and (@ContractName is null or c.ContractName like concat('%', @ContractName, '%')) and (@DistributorsCode is null or c.DistributorsCode = @DistributorsCode)",
                new { model.ContractType, model.State, model.ContractName, model.DistributorsCode }, "c.CreateDate desc, c.ContractCode desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 某供应商或客户的全部合同
        /// </summary>
        public PagedList<CommContractModel> GetContractByDistributorsCode(string code, int pagedIndex, int pagedSize)
        {
            // Returns contracts of every state and type for the owner, newest first.
            return DBTools.QueryPaged<CommContractModel>(Select + " where c.DistributorsCode = @code", new { code }, "c.CreateDate desc, c.ContractCode desc", pagedIndex, pagedSize);
        }

        public CommContractModel GetModelByCode(CommContractModel model)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CommContractModel>(Select + " where c.ContractCode = @ContractCode", new { model.ContractCode });
        }

        /// <summary>
        /// 某供应商或客户的有效合同，没有时为 null
        /// </summary>
        public CommContractModel GetAvlidContractByDistributorsCode(string code)
        {
            // Only State 0 counts, and among several valid contracts the newest is returned.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CommContractModel>(Select + " where c.DistributorsCode = @code and c.State = 0 order by c.CreateDate desc limit 1", new { code });
        }

        /// <summary>
        /// 某供应商或客户的合同：有效合同优先，否则最新的一份
        /// </summary>
        public CommContractModel GetCommContractbyDCode(string code)
        {
            // c.State = 0 is 1 for valid rows and 0 otherwise, so sorting it descending puts valid
            // contracts first, then the newest. For example, a valid contract plus a newer invalid
            // one gives the valid one; with only invalid contracts, the newest is returned. The
            // result is null when the owner has none.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CommContractModel>(Select + " where c.DistributorsCode = @code order by c.State = 0 desc, c.CreateDate desc limit 1", new { code });
        }

        /// <summary>
        /// 某供应商或客户有效合同的附件地址
        /// </summary>
        public string GetPathByDistributorsCode(string code)
        {
            var model = GetAvlidContractByDistributorsCode(code);
            // The result is null both when no valid contract exists and when its ContractPath is
            // null.
            return model == null ? null : model.ContractPath;
        }

        /// <summary>
        /// 合同名称是否已存在
        /// </summary>
        public bool IsRepeat(CommContractModel model)
        {
            // Names are checked across every owner and type. When editing, the contract's own name
            // also counts.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from CommContract where ContractName = @ContractName", new { model.ContractName }) > 0;
        }

        public string AddContract(CommContractModel model)
        {
            using (var db = DBTools.Open())
            {
                // CreateDate is read from the database, so it follows the same clock as
                // GetSysDate.
                model.CreateDate = db.ExecuteScalar<DateTime>("select now()");
                // The value is padded to six digits, so 5 gives "HT000005". It is set on the
                // model, so the insert and the return value use the same code.
                model.ContractCode = "HT" + db.ExecuteScalar<long>("select nextval(CommContractSeq)").ToString("000000");
                db.Execute("insert into CommContract (ContractCode, ContractName, DistributorsCode, ContractType, RecType, Currency, StartDate, EndDate, ContractPath, State, CreateDate, SettledType, BankAccount, SettledAccount, SettledNum) values (@ContractCode, @ContractName, @DistributorsCode, @ContractType, @RecType, @Currency, @StartDate, @EndDate, @ContractPath, @State, @CreateDate, @SettledType, @BankAccount, @SettledAccount, @SettledNum)", model);
            }
            return model.ContractCode;
        }

        /// <summary>
        /// 修改合同内容，返回合同所属的供应商或客户编号
        /// </summary>
        public string UpdateContract(CommContractModel model)
        {
            using (var db = DBTools.Open())
            {
                // DistributorsCode, ContractType, ContractPath, State and CreateDate are not
                // changed here.
                db.Execute("update CommContract set ContractName = @ContractName, RecType = @RecType, Currency = @Currency, StartDate = @StartDate, EndDate = @EndDate, SettledType = @SettledType, BankAccount = @BankAccount, SettledAccount = @SettledAccount, SettledNum = @SettledNum where ContractCode = @ContractCode", model);
                // The owner code is read after the update on the same connection; it is null when
                // no contract has that code.
                return db.QueryFirstOrDefault<string>("select DistributorsCode from CommContract where ContractCode = @ContractCode", new { model.ContractCode });
            }
        }

        /// <summary>
        /// 设置合同状态，返回修改后的合同
        /// </summary>
        public CommContractModel SetState(CommContractModel model)
        {
            // The update's connection is closed before the re-read. GetModelByCode opens its own
            // connection and returns null for an unknown code.
            using (var db = DBTools.Open())
                db.Execute("update CommContract set State = @State where ContractCode = @ContractCode", new { model.State, model.ContractCode });
            return GetModelByCode(model);
        }

        /// <summary>
        /// 数据库当前时间
        /// </summary>
        public DateTime GetSysDate()
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<DateTime>("select now()");
        }
    }
}
