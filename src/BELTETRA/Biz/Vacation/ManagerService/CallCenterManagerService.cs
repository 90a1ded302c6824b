/*
 * Serves call-center screens: finding and registering members, their contacts, points and
 * travel-card balance, their orders, phone summaries, leave reports and agent settings. Most
 * methods open a short-lived connection per call. The writes that touch several tables (member
 * registration, points changes and travel-card entries) run in one transaction and commit only
 * after every statement succeeds. Phone-summary calls are forwarded to one PhoneSummanyService
 * instance that lives as long as this object. Text filters pass through Empty so that a blank
 * condition becomes null and its SQL clause is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Model.Member;
using BELTETRA.NewModels.Model.MemTravelCard;
using BELTETRA.NewModels.Model.Member;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.ManagerService
{
    /// <summary>
    /// 呼叫中心业务
    /// </summary>
    public class CallCenterManagerService
    {
        /// <summary>
        /// Shared by both GetMember overloads. Name is returned as CnName, and through the left
        /// join a member without a level gets LevelId 0 and a null LevelName.
        /// </summary>
        private const string MemberSql = "select m.MemberId, m.MemCode, m.AccountId, m.Name CnName, m.Mobile, m.Tel, m.Email, m.LoginName, coalesce(m.LevelId, 0) LevelId, l.LevelName" +
            " from CrmMember m left join MemLevel l on l.LevelId = m.LevelId";

        /// <summary>
        /// Created once with this service and used only by the phone summary wrappers.
        /// </summary>
        private readonly PhoneSummanyService _phoneSummany = new PhoneSummanyService();

        /// <summary>
        /// 员工编号对应的坐席设置，没有时为 null
        /// </summary>
        public CCAgentModel GetAgentInfo(string employeeCode)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<CCAgentModel>("select * from CCAgent where EmployeeCode = @employeeCode", new { employeeCode });
        }

        #region 会员级别

        public IList<SysDictionary> GetLevelList()
        {
            // Key is quoted with backticks because it is a reserved word in MySQL; SortNo sets the
            // display order.
            return Levels("select LevelId `Key`, LevelName Value from MemLevel order by SortNo");
        }

        /// <summary>
        /// 坐席登记新会员时可选的级别
        /// </summary>
        public IList<SysDictionary> GetLevelListShort()
        {
            return Levels("select LevelId `Key`, LevelName Value from MemLevel where IsShort = 1 order by SortNo");
        }

        public SysDictionary GetLevelNameById(int levelId)
        {
            // An unknown level still returns an entry, with the id as Key and an empty Value.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<SysDictionary>("select LevelId `Key`, LevelName Value from MemLevel where LevelId = @levelId", new { levelId })
                    ?? new SysDictionary { Key = levelId.ToString(), Value = "" };
        }

        private static IList<SysDictionary> Levels(string sql)
        {
            using (var db = DBTools.Open())
                return db.Query<SysDictionary>(sql).ToList();
        }

        #endregion

        #region 会员

        /// <summary>
        /// 按手机、电话、姓名（给了的都要相符）找会员；都没给或找不到时为 null
        /// </summary>
        public MemberModel GetMember(MemberModel model)
        {
            string mobile = Empty(model.Mobile), tel = Empty(model.Tel), name = Empty(model.CnName);
            // With all three blank every member would match, so no lookup is made.
            if (mobile == null && tel == null && name == null) return null;
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<MemberModel>(MemberSql + " where (@mobile is null or m.Mobile = @mobile) and (@tel is null or m.Tel = @tel) and (@name is null or m.Name = @name) order by m.MemberId",
                    new { mobile, tel, name });
        }

        public MemberModel GetMember(string memberId)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<MemberModel>(MemberSql + " where m.MemberId = @memberId", new { memberId });
        }

        /// <summary>
        /// type 为 mobile、email、tel 或 loginname：该值已被会员使用时为 true
        /// </summary>
        public bool CheckDataIsExists(string value, string type)
        {
            string column;
            // type is case-insensitive, and an unknown type returns false before value is looked
            // at.
            switch ((type ?? "").ToLower())
            {
                case "mobile": column = "Mobile"; break;
                case "email": column = "Email"; break;
                case "tel": column = "Tel"; break;
                case "loginname": column = "LoginName"; break;
                default: return false;
            }
            if (value.IsNullOrEmpty()) return false;
            // The column name comes only from the switch above; the value stays a parameter.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from CrmMember where " + column + " = @value", new { value }) > 0;
        }

        public bool CheckEmailIsExists(string email)
        {
            return CheckDataIsExists(email, "email");
        }

        public bool CheckLoginNameIsExists(string loginName)
        {
            return CheckDataIsExists(loginName, "loginname");
        }

        public string GetLoginNameByMemberId(int memberId)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<string>("select LoginName from CrmMember where MemberId = @memberId", new { memberId });
        }

        /// <summary>
        /// 登记会员并开立账户，返回会员 Id
        /// </summary>
        public int AddMember(MemberModel model)
        {
            // All the inserts share one transaction. If any statement throws, disposal ends the
            // transaction without Commit and none of the rows are kept.
            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                // For example, sequence values 123 and 45 give MemCode M000123 and AccountId
                // A000045.
                model.MemCode = "M" + db.ExecuteScalar<long>("select nextval(CrmMemberSeq)", transaction: tran).ToString("000000");
                model.AccountId = "A" + db.ExecuteScalar<long>("select nextval(MemAccountSeq)", transaction: tran).ToString("000000");
                // The account row is written before the member row that carries its AccountId.
                db.Execute("insert into MemAccount (AccountId) values (@AccountId)", model, tran);
                // Drops the leading M, so M000123 gives HY000123. The same code links the member
                // to its CrmDistributors row.
                var distributorsCode = "HY" + model.MemCode.Substring(1);
                var now = DateTime.Now;
                // New members get LevelCode '1', State 1, IsValid 1 and MemSource 2 whatever the
                // input, and one shared timestamp. The customer row that follows takes its creator
                // from the logged-in user, so a user context is required.
                db.Execute("insert into CrmMember (MemCode, DistributorsCode, Name, Mobile, Tel, Email, LoginName, LevelId, LevelCode, AccountId, State, IsValid, MemSource, RegisterDate, CreatedBy)" +
                    " values (@MemCode, @distributorsCode, @CnName, @Mobile, @Tel, @Email, @LoginName, @LevelId, '1', @AccountId, 1, 1, 2, @now, @CreatedBy)",
                    new { model.MemCode, distributorsCode, model.CnName, model.Mobile, model.Tel, model.Email, model.LoginName, model.LevelId, model.AccountId, model.CreatedBy, now }, tran);
                // 会员的客户资料，与 db/11-crmmember.sql 中会员的一样
                db.Execute("insert into CrmDistributors (DistributorsCode, OrganId, Name, Channel, Nature, PayType, ChargerName, Phone, State, IsAvlid, Blacklist, CreateBy, CreateDate)" +
                    " values (@distributorsCode, @organId, coalesce(@CnName, ''), 0, 1, 1, @CnName, @Mobile, 2, 1, 1, @createBy, @now)",
                    new { distributorsCode, organId = Guid.NewGuid(), model.CnName, model.Mobile, createBy = BELTETRA.Core.Web.GlobalContext.Current.UserInfo.LoginId, now }, tran);
                // The new MemberId is read back inside the transaction through the MemCode just
                // generated from the sequence.
                model.MemberId = db.ExecuteScalar<int>("select MemberId from CrmMember where MemCode = @MemCode", model, tran);
                // Commit comes last, after the id has been read.
                tran.Commit();
            }
            return model.MemberId;
        }

        public int UpdateMember(MemberModel model)
        {
            // Updates only the contact fields, login name and level; MemCode, AccountId and
            // Password are left untouched. Returns the number of rows changed.
            using (var db = DBTools.Open())
                return db.Execute("update CrmMember set Name = @CnName, Mobile = @Mobile, Tel = @Tel, Email = @Email, LoginName = @LoginName, LevelId = @LevelId, ModifiedBy = @ModifiedBy where MemberId = @MemberId",
                    new { model.CnName, model.Mobile, model.Tel, model.Email, model.LoginName, model.LevelId, model.ModifiedBy, model.MemberId });
        }

        /// <summary>
        /// 会员的登录密码，与 CRM 会员的一样加密存放
        /// </summary>
        public int UpdateMemberPassword(int memberId, string password)
        {
            using (var db = DBTools.Open())
                return db.Execute("update CrmMember set Password = @password where MemberId = @memberId", new { password = Security.ToEncrypt(password), memberId });
        }

        /// <summary>
        /// 姓名包含 CnName 的会员（Key 会员 Id，Value 姓名）
        /// </summary>
        public IList<SysDictionary> GetMembersByName(DistributorsQModel model)
        {
            // A null name becomes an empty pattern that matches every member. At most 20 rows are
            // returned, lowest MemberId first.
            using (var db = DBTools.Open())
                return db.Query<SysDictionary>("select MemberId `Key`, Name Value from CrmMember where Name like concat('%', @name, '%') order by MemberId limit 20",
                    new { name = model.Member.CnName ?? "" }).ToList();
        }

        #endregion

        #region 联系人

        public PagedList<Mem_PassengerModel> GetMemPassengerList(CallCenterQModel model)
        {
            // Contacts belong to the member's account rather than the member id, so
            // MemberModel.AccountId must be set.
            return DBTools.QueryPaged<Mem_PassengerModel>("select * from Mem_Passenger where AccountId = @AccountId", new { model.MemberModel.AccountId },
                "PassengerId", model.PagedSetting.PagedIndex, model.PagedSetting.PagedSize);
        }

        public Mem_PassengerModel GetPassengerById(int passengerId)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<Mem_PassengerModel>("select * from Mem_Passenger where PassengerId = @passengerId", new { passengerId });
        }

        public int AddMemPassenger(Mem_PassengerModel model, string pinYinPath)
        {
            // PinYin is rebuilt from Name on every add and modify, so it follows name changes.
            model.PinYin = new XMLTools(pinYinPath).ConvertPinYin(model.Name);
            using (var db = DBTools.Open())
                return db.Execute("insert into Mem_Passenger (AccountId, Name, PinYin, Mobile, CardNum, Sex, Birthday, CertifyType, CertifyNo, HuZhaoCard, Tel, Email, Address, ModifiedBy)" +
                    " values (@AccountId, @Name, @PinYin, @Mobile, @CardNum, @Sex, @Birthday, @CertifyType, @CertifyNo, @HuZhaoCard, @Tel, @Email, @Address, @ModifiedBy)", model);
        }

        public int ModifyMemPassenger(Mem_PassengerModel model, string pinYinPath)
        {
            model.PinYin = new XMLTools(pinYinPath).ConvertPinYin(model.Name);
            using (var db = DBTools.Open())
                return db.Execute("update Mem_Passenger set Name = @Name, PinYin = @PinYin, Mobile = @Mobile, CardNum = @CardNum, Sex = @Sex, Birthday = @Birthday, CertifyType = @CertifyType, CertifyNo = @CertifyNo," +
                    " HuZhaoCard = @HuZhaoCard, Tel = @Tel, Email = @Email, Address = @Address, ModifiedBy = @ModifiedBy where PassengerId = @PassengerId", model);
        }

        public int DeleteMemPassenger(int passengerId)
        {
            using (var db = DBTools.Open())
                return db.Execute("delete from Mem_Passenger where PassengerId = @passengerId", new { passengerId });
        }

        #endregion

        #region 积分与旅游卡

        /// <summary>
        /// 记下积分增加，并加到账户的积分与累计积分
        /// </summary>
        public void AddMemberPointsEvent(CallCenterQModel model)
        {
            // EventType 1 marks an addition and is set before saving so the history row records
            // it. The same Points value raises both Points and TotalPoints.
            model.HisMemberPointsEventModel.EventType = 1;
            SavePoints(model, "update MemAccount set Points = Points + @Points, TotalPoints = TotalPoints + @Points where AccountId = @AccountId");
        }

        /// <summary>
        /// 记下积分扣减，从账户积分扣去并计入已用积分；积分不够时不扣
        /// </summary>
        public void ReduceMemberPointsEvent(CallCenterQModel model)
        {
            model.HisMemberPointsEventModel.EventType = 2;
            // The condition Points >= @Points makes the update change no row when the balance is
            // too low. For example, with 50 points, deducting 80 changes nothing and SavePoints
            // throws.
            SavePoints(model, "update MemAccount set Points = Points - @Points, ConsumePoints = ConsumePoints + @Points where AccountId = @AccountId and Points >= @Points");
        }

        private static void SavePoints(CallCenterQModel model, string accountSql)
        {
            var history = model.HisMemberPointsEventModel;
            // When the history has no AccountId, it is taken from MemAccountModel.
            if (history.AccountId.IsNullOrEmpty()) history.AccountId = model.MemAccountModel.AccountId;
            // Zero or negative amounts are refused before any connection opens, so a negative
            // value cannot reverse the direction of the update.
            if (history.Points <= 0) throw new InvalidOperationException("积分须大于 0");
            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                // The account update runs first. When it changes no row, the exception leaves the
                // transaction uncommitted, so no history row is kept.
                if (db.Execute(accountSql, history, tran) == 0) throw new InvalidOperationException("没有账户或积分不够：" + history.AccountId);
                db.Execute("insert into HisMemberPointsEvent (AccountId, EventType, EventSource, Points, Amount, Remark, CreatedDate, CreatedBy)" +
                    " values (@AccountId, @EventType, @EventSource, @Points, @Amount, @Remark, @CreatedDate, @CreatedBy)", history, tran);
                tran.Commit();
            }
        }

        public PagedList<HisMemberPointsEventModel> GetMemPointEventByAccount(CallCenterQModel model, string dictPath)
        {
            var list = DBTools.QueryPaged<HisMemberPointsEventModel>("select * from HisMemberPointsEvent where AccountId = @AccountId", new { model.MemberModel.AccountId },
                "CreatedDate desc, EventId desc", model.PagedSetting.PagedIndex, model.PagedSetting.PagedSize);
            var xml = new XMLTools(dictPath);
            foreach (var item in list)
            {
                // The dictionary section depends on the direction: EventType 1 uses
                // AddPointEventSource and any other value uses ReducePointEventSource. A null or
                // unknown source gives an empty name.
                var source = item.EventSource == null ? null : xml.GetDictionary(item.EventType == 1 ? "AddPointEventSource" : "ReducePointEventSource", item.EventSource);
                item.EventSourceName = source == null ? "" : source.Value;
            }
            return list;
        }

        /// <summary>
        /// 记下旅游卡收支并改账户余额（UsedCardPrice 为负数时是消费）；余额不够时不记
        /// </summary>
        public void AddMemTravelCardExpendHistory(MemTravelCardExpendHistoryModel model)
        {
            using (var db = DBTools.Open())
            using (var tran = db.BeginTransaction())
            {
                // for update locks the account row until commit, so concurrent entries for the
                // same account are applied one after another.
                var balance = db.QueryFirstOrDefault<decimal?>("select TravelCardBalance from MemAccount where AccountId = @AccountId for update", model, tran);
                if (balance == null) throw new InvalidOperationException("没有账户 " + model.AccountId);
                // For example, a balance of 100 with UsedCardPrice -30 gives 70, while -150 would
                // go below zero and is refused. A positive amount is a top-up.
                if (balance.Value + model.UsedCardPrice < 0) throw new InvalidOperationException("旅游卡余额不足");
                // The new balance is kept on the model so that the history row records the balance
                // after this entry.
                model.AccountBalance = balance.Value + model.UsedCardPrice;
                db.Execute("update MemAccount set TravelCardBalance = @AccountBalance where AccountId = @AccountId", model, tran);
                db.Execute("insert into MemTravelCardExpendHistory (AccountId, Mobile, ProductType, UsedCardPrice, AccountBalance, OrdersCode, Remark, ExpendDate, OperateBy, OperateDate)" +
                    " values (@AccountId, @Mobile, @ProductType, @UsedCardPrice, @AccountBalance, @OrdersCode, @Remark, @ExpendDate, @OperateBy, @OperateDate)", model, tran);
                tran.Commit();
            }
        }

        public PagedList<MemTravelCardExpendHistoryModel> GetMemTravelCardExpendHistoryList(CallCenterQModel model, string dictPath)
        {
            var list = DBTools.QueryPaged<MemTravelCardExpendHistoryModel>("select * from MemTravelCardExpendHistory where AccountId = @AccountId", new { model.MemberModel.AccountId },
                "ExpendDate desc, HistoryId desc", model.PagedSetting.PagedIndex, model.PagedSetting.PagedSize);
            var xml = new XMLTools(dictPath);
            foreach (var item in list)
            {
                // A null or unknown product type gives an empty name.
                var type = item.ProductType == null ? null : xml.GetDictionary("ProductTypeTravelCard", item.ProductType.ToString());
                item.ProductTypeName = type == null ? "" : type.Value;
            }
            return list;
        }

        #endregion

        #region 订单

        /// <summary>
        /// 会员的订单，新的在前
        /// </summary>
        public PagedList<VtOrdersModel> GetMemberOrderByMemberId(CallCenterQModel model, string dictPath)
        {
            // OrdersCode breaks ties between orders with the same CreateDate.
            return DBTools.QueryPaged<VtOrdersModel>("select * from VtOrders where MemberId = @MemberId", new { model.VtOrdersModel.MemberId },
                "CreateDate desc, OrdersCode desc", model.PagedSetting.PagedIndex, model.PagedSetting.PagedSize);
        }

        #endregion

        #region 电话小结

        public PagedList<CrmPhoneSummanyModel> GetPhoneSummanyLsit(CallCenterQModel model, string dictPath)
        {
            // The phone summary methods only forward to the shared PhoneSummanyService, taking the
            // paging values out of the query model.
            return _phoneSummany.GetPhoneSummanyLsit(model.CrmPhoneSummany, model.PagedSetting.PagedIndex, model.PagedSetting.PagedSize, dictPath);
        }

        public CrmPhoneSummanyModel GetPhoneSummanyBySummanyCode(string summanyCode)
        {
            return _phoneSummany.GetPhoneSummanyBySummanyCode(summanyCode);
        }

        public int ModifyPhoneSummanyByCode(CrmPhoneSummanyModel model)
        {
            return _phoneSummany.ModifyPhoneSummanyByCode(model);
        }

        public string AddPhoneSummany(CrmPhoneSummanyModel model)
        {
            return _phoneSummany.AddPhoneSummany(model);
        }

        #endregion

        #region 离席报备

        /// <summary>
        /// Each condition is skipped when its parameter is null. The end date is inclusive: adding
        /// one day and comparing with &lt; keeps entries at any time on the end day, so the same
        /// day as begin and end returns that whole day.
        /// </summary>
        private const string LeavingSql = "select * from CcLeavingReport where (@StaffNo is null or StaffNo like concat('%', @StaffNo, '%'))" +
            " and (@StaffName is null or StaffName like concat('%', @StaffName, '%')) and (@LeavingSubject is null or LeavingSubject = @LeavingSubject)" +
            " and (@LeavingDateBeginTime is null or LeavingDate >= @LeavingDateBeginTime) and (@LeavingDateEndTime is null or LeavingDate < @LeavingDateEndTime + interval 1 day)";

        public string AddLeaving(CcLeavingReportModel model)
        {
            using (var db = DBTools.Open())
            {
                // Sequence value 9 gives LX000009, and the code is returned after the insert.
                model.LeavingCode = "LX" + db.ExecuteScalar<long>("select nextval(CcLeavingReportSeq)").ToString("000000");
                db.Execute("insert into CcLeavingReport (LeavingCode, StaffNo, StaffName, LeavingSubject, LeavingDate) values (@LeavingCode, @StaffNo, @StaffName, @LeavingSubject, @LeavingDate)", model);
            }
            return model.LeavingCode;
        }

        public PagedList<CcLeavingReportModel> GetLeavingList(CallCenterQModel model, string dictPath)
        {
            // Subject names are filled in after paging, so only the rows of the current page are
            // looked up.
            var list = DBTools.QueryPaged<CcLeavingReportModel>(LeavingSql, LeavingCondition(model.LeavingReportModel), "LeavingDate desc, LeavingCode desc",
                model.PagedSetting.PagedIndex, model.PagedSetting.PagedSize);
            FillSubjects(list, dictPath);
            return list;
        }

        public List<CcLeavingReportModel> GetListForExcel(CallCenterQModel model, string dictPath)
        {
            using (var db = DBTools.Open())
            {
                // Uses the same filter as GetLeavingList without paging, and the ordering is
                // written into the SQL here.
                var list = db.Query<CcLeavingReportModel>(LeavingSql + " order by LeavingDate desc, LeavingCode desc", LeavingCondition(model.LeavingReportModel)).ToList();
                FillSubjects(list, dictPath);
                return list;
            }
        }

        private static object LeavingCondition(CcLeavingReportModel model)
        {
            // A missing condition model turns every filter off and returns all reports.
            model = model ?? new CcLeavingReportModel();
            return new { StaffNo = Empty(model.StaffNo), StaffName = Empty(model.StaffName), LeavingSubject = Empty(model.LeavingSubject), model.LeavingDateBeginTime, model.LeavingDateEndTime };
        }

        private static void FillSubjects(IEnumerable<CcLeavingReportModel> list, string dictPath)
        {
            var xml = new XMLTools(dictPath);
            // An unknown or missing subject gets an entry with an empty Value, so
            // LeavingsubjectName is never null.
            foreach (var item in list)
                item.LeavingsubjectName = (item.LeavingSubject == null ? null : xml.GetDictionary("LeavingReport", item.LeavingSubject))
                    ?? new SysDictionary { Key = item.LeavingSubject, Value = "" };
        }

        #endregion

        #region 坐席设置

        /// <summary>
        /// 员工及其坐席工号，可按员工工号、姓名（包含）查
        /// </summary>
        public CallCenterQModel GetEmployAgent(CallCenterQModel model)
        {
            // A missing Employee condition lists all employees. model.PagedSetting must be set
            // because its index and size are read, and the result carries the condition and paging
            // back.
            var employee = model.Employee ?? new BELTETRA.Model.System.EmployeeModel();
            var result = new CallCenterQModel { Employee = employee, PagedSetting = model.PagedSetting };
            // The left join lists every employee; one without an agent row gets AgentId 0 and a
            // null AgentCode.
            result.AgentList = DBTools.QueryPaged<CCAgentModel>(
                "select coalesce(a.AgentId, 0) AgentId, e.Code EmployeeCode, a.AgentCode, e.Name EmployeeName from Employee e left join CCAgent a on a.EmployeeCode = e.Code" +
                " where (@Code is null or e.Code like concat('%', @Code, '%')) and (@Name is null or e.Name like concat('%', @Name, '%'))",
                new { Code = Empty(employee.Code), Name = Empty(employee.Name) }, "e.Code", model.PagedSetting.PagedIndex, model.PagedSetting.PagedSize);
            return result;
        }

        public int AddAgent(CCAgentModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("insert into CCAgent (EmployeeCode, AgentCode) values (@EmployeeCode, @AgentCode)", model);
        }

        public int Update(CCAgentModel model)
        {
            // Matches by AgentId, not by employee code, and returns the number of rows changed.
            using (var db = DBTools.Open())
                return db.Execute("update CCAgent set AgentCode = @AgentCode where AgentId = @AgentId", model);
        }

        #endregion

        private static string Empty(string value)
        {
            // Null or empty becomes null so the SQL treats the condition as not given; any other
            // text is trimmed.
            return value.IsNullOrEmpty() ? null : value.Trim();
        }
    }
}
