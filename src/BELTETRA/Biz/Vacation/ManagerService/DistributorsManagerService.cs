/*
 * Reads and maintains customer records in CrmDistributors, each paired with its own row in Organ,
 * using Dapper over connections from DBTools. All reads share one select that adds the creator's
 * employee name. Single lookups go through QueryOne, which also loads the full Organ row, while
 * paged lookups go through QueryPage, which fills only the organ's id and parent. AddDistributors
 * creates the organ and the customer in one transaction, deriving the organ number from its parent
 * and the customer code from the new row's id. The other writes change single columns keyed by
 * customer code.
 */
using System;
using BELTETRA.Core;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.ManagerService
{
    /// <summary>
    /// 客户（同业、大客户、门店）管理
    /// </summary>
    public class DistributorsManagerService
    {
        /// <summary>
        /// The left join keeps customers whose CreateBy matches no employee; for them CreateByName
        /// is null.
        /// </summary>
        private const string Select =
            "select d.*, e.Name as CreateByName from CrmDistributors d left join Employee e on e.LoginId = d.CreateBy";

        private static CrmDistributorsModel QueryOne(string where, object param)
        {
            using (var db = DBTools.Open())
            {
                var model = db.QueryFirstOrDefault<CrmDistributorsModel>(Select + " where " + where, param);
                if (model != null)
                    model.OrganModel = db.QueryFirstOrDefault<VacationOrganModel>("select * from Organ where OrganId = @OrganId", model) ?? new VacationOrganModel();
                return model;
            }
        }

        /// <summary>
        /// Pages newest first, with DistributorsId breaking ties between equal CreateDate values.
        /// Organ is not read here: each row gets a model holding only its OrganId and ParentId,
        /// with a null ParentId mapped to Guid.Empty.
        /// </summary>
        private static PagedList<CrmDistributorsModel> QueryPage(string where, object param, int pagedIndex, int pagedSize)
        {
            var paged = DBTools.QueryPaged<CrmDistributorsModel>(Select + " where " + where, param, "CreateDate desc, DistributorsId desc", pagedIndex, pagedSize);
            foreach (var d in paged)
                d.OrganModel = new VacationOrganModel { OrganId = d.OrganId, ParentId = d.ParentId ?? Guid.Empty };
            return paged;
        }

        /// <summary>
        /// 按客户编号取客户（含机构）
        /// </summary>
        public CrmDistributorsModel GetModelByCode(string code)
        {
            return QueryOne("d.DistributorsCode = @code", new { code });
        }

        /// <summary>
        /// 按条件查询某渠道的客户
        /// </summary>
        /// <param name="model">条件：Channel、Name、State、Nature、IndustryNature、ClientSource、CreateBy</param>
        /// <param name="employeeId">当前员工</param>
        public PagedList<CrmDistributorsModel> QueryListByCondition(CrmDistributorsModel model, Guid employeeId, int pagedIndex, int pagedSize)
        {
            return QueryAllListByCondition(model, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 按条件查询客户；渠道为 0 时不限渠道
        /// </summary>
        public PagedList<CrmDistributorsModel> QueryAllListByCondition(CrmDistributorsModel model, int pagedIndex, int pagedSize)
        {
            // Each filter is skipped when given its neutral value: 0 for Channel or State, null
            // for Name, Nature, IndustryNature or ClientSource, and Guid.Empty, passed in as
            // @Empty, for CreateBy. Name matches anywhere in the customer name, so "Tour" finds
            // "City Tour Co".
            return QueryPage(
                "(@Channel = 0 or d.Channel = @Channel) and (@Name is null or d.Name like concat('%', @Name, '%'))" +
                " and (@State = 0 or d.State = @State) and (@Nature is null or d.Nature = @Nature)" +
                " and (@IndustryNature is null or d.IndustryNature = @IndustryNature) and (@ClientSource is null or d.ClientSource = @ClientSource)" +
                " and (@CreateBy = @Empty or d.CreateBy = @CreateBy)",
                new { model.Channel, model.Name, model.State, model.Nature, model.IndustryNature, model.ClientSource, model.CreateBy, Empty = Guid.Empty },
                pagedIndex, pagedSize);
        }

        /// <summary>
        /// 某机构的下级客户
        /// </summary>
        public PagedList<CrmDistributorsModel> GetCrmDistributorsModelList(Guid organId, int pagedIndex, int pagedSize)
        {
            // Filters on the customer's own ParentId column, so only direct children of organId
            // are returned.
            return QueryPage("d.ParentId = @organId", new { organId }, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 机构为 parentId 的客户，没有时为 null
        /// </summary>
        public CrmDistributorsModel GetParentDistributorByParentId(Guid parentId)
        {
            // Finds the customer that owns the organ parentId, loading its OrganModel through
            // QueryOne.
            return QueryOne("d.OrganId = @parentId", new { parentId });
        }

        /// <summary>
        /// 机构为 parentId 的客户的编号
        /// </summary>
        public string GetParentCode(Guid parentId)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<string>("select DistributorsCode from CrmDistributors where OrganId = @parentId", new { parentId });
        }

        public OrganModel GetOrganModelById(Guid organId)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<OrganModel>("select * from Organ where OrganId = @organId", new { organId });
        }

        public string GetNameByEmployeeId(Guid employeeId)
        {
            using (var db = DBTools.Open())
                return db.ExecuteScalar<string>("select Name from Employee where EmployeeId = @employeeId", new { employeeId });
        }

        /// <summary>
        /// 添加客户：在上级机构 model.OrganModel.ParentId 下建第 level 级机构，再建待审核的客户
        /// </summary>
        public void AddDistributors(CrmDistributorsModel model, int level)
        {
            // The caller's OrganModel is filled in place and must already carry ParentId.
            // CreatedBy and LinkMan fall back to the customer's creator when left empty.
            var organ = model.OrganModel;
            organ.OrganId = Guid.NewGuid();
            organ.OrganName = model.Name;
            if (organ.CreatedBy == Guid.Empty)
                organ.CreatedBy = model.CreateBy;
            if (organ.LinkMan == Guid.Empty)
                organ.LinkMan = model.CreateBy;
            // The customer row copies the organ's parent, so paged queries can filter on
            // d.ParentId without joining Organ.
            model.OrganId = organ.OrganId;
            model.ParentId = organ.ParentId;
            model.State = 1;
            model.IsAvlid = 2;
            model.Blacklist = 1;
            model.CreateDate = DateTime.Now;

            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                // "for update" locks the parent row until the transaction ends, so concurrent adds
                // under one parent number their children in turn. The parent must exist and its
                // OrganNum must have at least level * 3 characters; otherwise Substring throws
                // before any insert.
                var parentNum = db.ExecuteScalar<string>("select OrganNum from Organ where OrganId = @ParentId for update", organ, tran);
                var prefix = parentNum.Substring(0, level * 3);
                // Takes the highest three-digit segment at position level * 3 + 1 among the
                // parent's descendants; with none, max is null and last becomes 0. Example: for
                // level 1 and parent 001000000000, the prefix is 001 and Start is 4; if
                // 001001000000 and 001002000000 exist, last is 2.
                var last = db.ExecuteScalar<int?>(
                    "select max(cast(substring(OrganNum, @Start, 3) as unsigned)) from Organ where OrganNum like concat(@prefix, '%') and OrganNum <> @parentNum",
                    new { Start = level * 3 + 1, prefix, parentNum }, tran) ?? 0;
                // Continuing the example, 2 + 1 formats as 003, giving 001003000000 after padding.
                organ.OrganNum = (prefix + (last + 1).ToString("000")).PadRight(12, '0');
                db.Execute("insert into Organ (OrganId, ParentId, OrganNum, OrganName, LinkMan, CreatedBy) values (@OrganId, @ParentId, @OrganNum, @OrganName, @LinkMan, @CreatedBy)", organ, tran);
                db.Execute(
                    "insert into CrmDistributors (OrganId, ParentId, Name, Channel, Nature, IndustryNature, ClientSource, PayType, ChargerName, Phone, Address, State, IsAvlid, Blacklist, ContractPath, CreateBy, CreateDate)" +
                    " values (@OrganId, @ParentId, @Name, @Channel, @Nature, @IndustryNature, @ClientSource, @PayType, @ChargerName, @Phone, @Address, @State, @IsAvlid, @Blacklist, @ContractPath, @CreateBy, @CreateDate)",
                    model, tran);
                // last_insert_id is per connection, so it returns the DistributorsId generated by
                // the insert above; the code can only be built after that insert. Id 42 gives
                // KH000042.
                var id = db.ExecuteScalar<long>("select last_insert_id()", null, tran);
                model.DistributorsCode = "KH" + id.ToString("000000");
                db.Execute("update CrmDistributors set DistributorsCode = @DistributorsCode where DistributorsId = @id", new { model.DistributorsCode, id }, tran);
                // An exception before Commit disposes the transaction uncommitted, so neither the
                // organ nor the customer is kept.
                tran.Commit();
            }
        }

        /// <summary>
        /// 修改客户资料；没有新附件时保留原附件
        /// </summary>
        public void Update(CrmDistributorsModel model)
        {
            using (var db = DBTools.Open())
            {
                // Columns wrapped in coalesce keep their stored value when given null; Name,
                // ChargerName, Phone and Address are always overwritten, null included.
                db.Execute(
                    "update CrmDistributors set Name = @Name, Nature = coalesce(@Nature, Nature), IndustryNature = coalesce(@IndustryNature, IndustryNature)," +
                    " ClientSource = coalesce(@ClientSource, ClientSource), PayType = coalesce(@PayType, PayType), ChargerName = @ChargerName, Phone = @Phone," +
                    " Address = @Address, ContractPath = coalesce(@ContractPath, ContractPath) where DistributorsCode = @DistributorsCode", model);
                // Runs after the first update, so the organ takes the customer's new Name.
                db.Execute("update Organ o join CrmDistributors d on d.OrganId = o.OrganId set o.OrganName = d.Name where d.DistributorsCode = @DistributorsCode", model);
            }
        }

        /// <summary>
        /// 设置黑名单：1 否 2 是
        /// </summary>
        public void SetBlacklist(string code, int blacklist)
        {
            using (var db = DBTools.Open())
                db.Execute("update CrmDistributors set Blacklist = @blacklist where DistributorsCode = @code", new { code, blacklist });
        }

        /// <summary>
        /// 设置是否有效
        /// </summary>
        public void SetIsAvlid(string code, int isAvlid)
        {
            using (var db = DBTools.Open())
                db.Execute("update CrmDistributors set IsAvlid = @isAvlid where DistributorsCode = @code", new { code, isAvlid });
        }

        /// <summary>
        /// 设置审核状态及审核意见
        /// </summary>
        public void SetState(string code, string remark, int state)
        {
            using (var db = DBTools.Open())
                db.Execute("update CrmDistributors set State = @state, AuditRemark = @remark where DistributorsCode = @code", new { code, remark, state });
        }

        /// <summary>
        /// 客户名称是否已存在
        /// </summary>
        public bool IsRepeat(string name)
        {
            // Compares the whole name with =, unlike the substring match of the list query, across
            // customers of every state.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from CrmDistributors where Name = @name", new { name }) > 0;
        }
    }
}
