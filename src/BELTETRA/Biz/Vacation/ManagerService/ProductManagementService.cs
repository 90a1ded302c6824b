/*
 * Maintains vacation products for the back office. It creates, edits, copies, deletes and pages
 * through HotInformation rows with their HotPicture and HotTravel children, and it reads the
 * remarks, channels, quotas and lookup lists around them. Each public method opens its own
 * connection through DBTools.Open and closes it on return, so calls share no state except the
 * database. Writes that set a product's code or state also append a HotInformationOperateHistory
 * row through AddHistory on the same connection. Display names for state, type and departure city
 * come from the XML dictionary at dictPath, after paging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation;
using Dapper;
using MySqlConnector;

namespace BELTETRA.Biz.Vacation.ManagerService
{
    /// <summary>
    /// 产品管理
    /// </summary>
    public class ProductManagementService
    {
        /// <summary>操作记录中产品的类型</summary>
        private const int HistoryType = 1;

        private const string InfoColumns = "InformationName, Type, ProductType, Departcity, Schedule, PaymentType, TopicsTags, Department, Urgency, RecommendLevel, IsHot, IsSpecials, TravelDays, Features";

        /// <summary>
        /// Appends one history row tagged with HistoryType so that SearchOperateHistorys can
        /// recognise product records. It runs on the caller's connection and is stamped with
        /// DateTime.Now.
        /// </summary>
        private static void AddHistory(MySqlConnection db, string code, int state, string remarks)
        {
            db.Execute("insert into HotInformationOperateHistory (InformationCode, Type, Pstate, Remarks, CreateDate) values (@code, @HistoryType, @state, @remarks, @now)",
                new { code, HistoryType, state, remarks, now = DateTime.Now });
        }

        private static void AddPictures(MySqlConnection db, HotInformationModel model)
        {
            // A null picture list is treated as no pictures, so the product is saved without any.
            if (model.PictureModels == null) return;
            // Null entries and entries with an empty path are skipped, so blank upload slots never
            // become rows.
            foreach (var picture in model.PictureModels.Where(p => p != null && !p.PircturePath.IsNullOrEmpty()))
            {
                // Each kept picture is tied to the product code, which must already be set on
                // model. The picture objects themselves are changed, so the caller sees the code
                // and date on them afterwards.
                picture.InofrmationNum = model.InformationCode;
                picture.CreateDate = DateTime.Now;
                db.Execute("insert into HotPicture (InofrmationNum, PictureName, PircturePath, Type, CreateDate) values (@InofrmationNum, @PictureName, @PircturePath, @Type, @CreateDate)", picture);
            }
        }

        /// <summary>
        /// 按编号取产品：填入 model 本身并返回它
        /// </summary>
        public HotInformationModel GetProductBaseInfoByCode(HotInformationModel model)
        {
            HotInformationModel stored;
            using (var db = DBTools.Open())
                stored = db.QueryFirstOrDefault<HotInformationModel>("select * from HotInformation where InformationCode = @InformationCode", new { model.InformationCode });
            // When no row matches, the caller's model comes back unchanged rather than null, so a
            // miss shows only as fields left at the caller's values.
            if (stored == null) return model;
            // Copies every writable value-type and string property from the stored row onto the
            // caller's object. Collection and other reference properties, such as PictureModels,
            // keep whatever the caller set, so pictures are not filled here.
            foreach (var p in typeof(HotInformationModel).GetProperties().Where(p => p.CanWrite && (p.PropertyType.IsValueType || p.PropertyType == typeof(string))))
                p.SetValue(model, p.GetValue(stored));
            return model;
        }

        /// <summary>
        /// 新增产品及其图片，编号写回 model
        /// </summary>
        public void AddProductBaseInfo(HotInformationModel model)
        {
            using (var db = DBTools.Open())
            {
                // The code is "CP" plus the next HotInformationSeq value, padded to at least six
                // digits. For example, 42 gives CP000042, and 1234567 gives CP1234567, because the
                // format pads but never truncates. It is set before the insert because the insert,
                // AddPictures and AddHistory all read it.
                model.InformationCode = "CP" + db.ExecuteScalar<long>("select nextval(HotInformationSeq)").ToString("000000");
                // New products start in state 1 and unhandled; CopyProduct gives copies the same
                // starting values.
                model.State = 1;
                model.IsHandled = 0;
                model.CreateDate = DateTime.Now;
                // The insert and last_insert_id run as one batch on the same connection, so the
                // scalar is this row's auto-increment id, which is written back to InformationId.
                model.InformationId = db.ExecuteScalar<int>("insert into HotInformation (InformationCode, " + InfoColumns + ", VideoPath, State, IsHandled, CreateByName, CreateDate) values (@InformationCode, @InformationName, @Type, @ProductType, @Departcity, @Schedule, @PaymentType, @TopicsTags, @Department, @Urgency, @RecommendLevel, @IsHot, @IsSpecials, @TravelDays, @Features, @VideoPath, @State, @IsHandled, @CreateByName, @CreateDate); select last_insert_id()", model);
                AddPictures(db, model);
                AddHistory(db, model.InformationCode, model.State, "新增产品");
            }
        }

        /// <summary>
        /// 修改产品基本信息，追加新上传的图片；没有上传视频时保留原视频
        /// </summary>
        public void UpdateProductBaseInfo(HotInformationModel model)
        {
            using (var db = DBTools.Open())
            {
                // VideoPath is replaced only when a non-empty path is posted: nullif turns an
                // empty string into null, and coalesce then keeps the stored value. State,
                // IsHandled, the creator and the creation date are not touched by this update.
                db.Execute("update HotInformation set InformationName = @InformationName, Type = @Type, ProductType = @ProductType, Departcity = @Departcity, Schedule = @Schedule, PaymentType = @PaymentType, TopicsTags = @TopicsTags, Department = @Department, Urgency = @Urgency, RecommendLevel = @RecommendLevel, IsHot = @IsHot, IsSpecials = @IsSpecials, TravelDays = @TravelDays, Features = @Features, VideoPath = coalesce(nullif(@VideoPath, ''), VideoPath) where InformationCode = @InformationCode", model);
                // Pictures are only appended here; removing one goes through DeletePicture.
                AddPictures(db, model);
                // The state for the history row is read back from the table because this update
                // does not change it and the posted model need not carry it. For an unknown code
                // the scalar comes back as 0.
                AddHistory(db, model.InformationCode, db.ExecuteScalar<int>("select State from HotInformation where InformationCode = @InformationCode", model), "修改产品");
            }
        }

        public List<HotPictureModel> SearchProductPictures(string informationCode)
        {
            using (var db = DBTools.Open())
                return db.Query<HotPictureModel>("select * from HotPicture where InofrmationNum = @informationCode order by PictureId", new { informationCode }).ToList();
        }

        /// <summary>
        /// Both the picture id and the product code must match, so an id belonging to another
        /// product deletes nothing and 0 is returned.
        /// </summary>
        public int DeletePicture(HotPictureModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("delete from HotPicture where PictureId = @PictureId and InofrmationNum = @InofrmationNum", model);
        }

        /// <summary>
        /// 记一次查看
        /// </summary>
        public int updateProductAttention(string informationCode)
        {
            // The counter is incremented inside the statement, so concurrent views each add one.
            // An unknown code changes no row and returns 0.
            using (var db = DBTools.Open())
                return db.Execute("update HotInformation set Attention = Attention + 1 where InformationCode = @informationCode", new { informationCode });
        }

        /// <summary>
        /// 查看完成：设为已处理
        /// </summary>
        public int UpdateIshandle(HotInformationModel model)
        {
            // Only IsHandled changes. Setting it to 1 takes a submitted product out of the pending
            // list of GetInfoByCondition, which needs State 12 with IsHandled 0.
            using (var db = DBTools.Open())
                return db.Execute("update HotInformation set IsHandled = 1 where InformationCode = @InformationCode", new { model.InformationCode });
        }

        public int SaveProductWarningEmail(HotInformationModel model)
        {
            using (var db = DBTools.Open())
                return db.Execute("update HotInformation set WarningEmail = @WarningEmail where InformationCode = @InformationCode", new { model.WarningEmail, model.InformationCode });
        }

        public bool CheckProductNameIsExists(string informationName, string informationCode)
        {
            // When a product is edited, its own code is excluded, so keeping its current name is
            // not a clash. For a new product the code is null; coalesce turns it into an empty
            // string, so every row with that name counts. Example: if the name is held only by
            // CP000001, the check returns false for code CP000001 and true for a null code.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from HotInformation where InformationName = @informationName and InformationCode <> coalesce(@informationCode, '')", new { informationName, informationCode }) > 0;
        }

        public List<HotInformationMotifModel> GetMotifModels()
        {
            using (var db = DBTools.Open())
                return db.Query<HotInformationMotifModel>("select * from HotInformationMotif order by MotifId").ToList();
        }

        /// <summary>
        /// 部门
        /// </summary>
        public List<OrganModel> GetOrgans()
        {
            using (var db = DBTools.Open())
                return db.Query<OrganModel>("select * from Organ order by OrganNum").ToList();
        }

        public List<HotInformationRemarksModels> GetProductRemarksList(HotInformationRemarksModels model)
        {
            // Newest remarks come first, and RemarksId breaks ties between remarks with the same
            // CreateDate.
            using (var db = DBTools.Open())
                return db.Query<HotInformationRemarksModels>("select * from HotInformationRemarks where InformationCode = @InformationCode order by CreateDate desc, RemarksId desc", new { model.InformationCode }).ToList();
        }

        /// <summary>
        /// Shared by the two public savers, which differ only in remarksType (1 and 2). It sets the
        /// type and the date on the caller's model and uses its own connection, so the insert
        /// stands apart from any other write.
        /// </summary>
        private static int SaveRemarks(HotInformationRemarksModels model, int remarksType)
        {
            model.RemarksType = remarksType;
            model.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
                return db.Execute("insert into HotInformationRemarks (InformationCode, RemarksType, Remarks, CreateDate) values (@InformationCode, @RemarksType, @Remarks, @CreateDate)", model);
        }

        /// <summary>
        /// 审核不通过备注
        /// </summary>
        public int SaveProductRemarks(HotInformationRemarksModels model)
        {
            return SaveRemarks(model, 1);
        }

        /// <summary>
        /// 下线备注
        /// </summary>
        public int SaveProductOffLineRemarks(HotInformationRemarksModels model)
        {
            return SaveRemarks(model, 2);
        }

        public List<HotTravelModel> SearchTravels(HotTravelModel model)
        {
            using (var db = DBTools.Open())
                return db.Query<HotTravelModel>("select * from HotTravel where InformationNum = @InformationNum order by Days", new { model.InformationNum }).ToList();
        }

        /// <summary>
        /// 某天的行程；没有时返回空行程
        /// </summary>
        public HotTravelModel GetTravelInfo(HotTravelModel model)
        {
            // A day with no travel row yields a new, empty model rather than null, so callers can
            // bind it without a null check.
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotTravelModel>("select * from HotTravel where InformationNum = @InformationNum and Days = @Days", new { model.InformationNum, model.Days }) ?? new HotTravelModel();
        }

        public List<HotChannelsModel> SearchProductChannels(HotChannelsModel model)
        {
            using (var db = DBTools.Open())
                return db.Query<HotChannelsModel>("select * from HotChannels where InformationNum = @InformationNum order by ChannelsCode", new { model.InformationNum }).ToList();
        }

        public List<HotQuotaModel> SearchQuotasByChannelsCode(HotChannelsModel model)
        {
            using (var db = DBTools.Open())
                return db.Query<HotQuotaModel>("select * from HotQuota where ChannelsCode = @ChannelsCode order by Dates", new { model.ChannelsCode }).ToList();
        }

        /// <summary>
        /// 配额关联的资源
        /// </summary>
        public List<HotResourcesModel> SearchResourcesByQuota(ResourceQModel model, string dictPath)
        {
            // Resources reach the quota through HotQuotaResources, so a resource linked twice to
            // the same quota is returned twice.
            using (var db = DBTools.Open())
                return db.Query<HotResourcesModel>("select r.* from HotQuotaResources q join HotResources r on r.ResourcesCode = q.ResourcesCode where q.QuotaCode = @QuotaCode order by r.ResourcesId", new { model.QuotaCode }).ToList();
        }

        /// <summary>
        /// 改状态（IsHandled 为空时不改），记入操作记录
        /// </summary>
        public int SetState(HotInformationModel model)
        {
            using (var db = DBTools.Open())
            {
                // coalesce keeps the stored IsHandled when the model's IsHandled is null. This
                // lets one method serve plain state changes as well as changes that also set the
                // handled flag.
                var count = db.Execute("update HotInformation set State = @State, IsHandled = coalesce(@IsHandled, IsHandled) where InformationCode = @InformationCode", new { model.State, model.IsHandled, model.InformationCode });
                // History is written only when the update reports an affected row, so an unknown
                // code leaves no entry. The remark is null.
                if (count > 0)
                    AddHistory(db, model.InformationCode, model.State, null);
                return count;
            }
        }

        public int CheckState(HotInformationModel model)
        {
            // CheckStateAndIsHandle never returns null, so an unknown code yields the State of a
            // new, empty model.
            return CheckStateAndIsHandle(model).State;
        }

        public HotInformationModel CheckStateAndIsHandle(HotInformationModel model)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<HotInformationModel>("select State, IsHandled from HotInformation where InformationCode = @InformationCode", new { model.InformationCode }) ?? new HotInformationModel();
        }

        /// <summary>
        /// 复制产品（基本信息、图片、行程），新产品为新建状态
        /// </summary>
        public string CopyProduct(HotInformationModel model)
        {
            using (var db = DBTools.Open())
            {
                // The new code is built as in AddProductBaseInfo, from the same sequence. It is
                // drawn before the source is known to exist, so a missing source still uses up one
                // sequence value.
                var code = "CP" + db.ExecuteScalar<long>("select nextval(HotInformationSeq)").ToString("000000");
                // One parameter object serves every statement below: code is the new product,
                // InformationCode is the source, and now is a single timestamp for all copied
                // rows.
                var args = new { code, model.InformationCode, now = DateTime.Now };
                // The insert-select copies the shared columns plus VideoPath and WarningEmail,
                // resets State to 1 and IsHandled to 0, and stamps now. Columns not listed take
                // their table defaults. Zero rows means the source code does not exist, and null
                // is returned before any child rows are written.
                if (db.Execute("insert into HotInformation (InformationCode, " + InfoColumns + ", VideoPath, WarningEmail, State, IsHandled, CreateByName, CreateDate) select @code, " + InfoColumns + ", VideoPath, WarningEmail, 1, 0, CreateByName, @now from HotInformation where InformationCode = @InformationCode", args) == 0)
                    return null;
                // Copying in PictureId order gives the new auto-increment ids the same order,
                // which SearchProductPictures then reproduces by sorting on PictureId.
                db.Execute("insert into HotPicture (InofrmationNum, PictureName, PircturePath, Type, CreateDate) select @code, PictureName, PircturePath, Type, @now from HotPicture where InofrmationNum = @InformationCode order by PictureId", args);
                // The source's travel rows are read into a list first. Each one is then reused for
                // the copy with a new XC code from HotTravelSeq (the same six-digit padding) and
                // the new product code.
                foreach (var travel in db.Query<HotTravelModel>("select * from HotTravel where InformationNum = @InformationCode", args).ToList())
                {
                    travel.TravelCode = "XC" + db.ExecuteScalar<long>("select nextval(HotTravelSeq)").ToString("000000");
                    travel.InformationNum = code;
                    db.Execute("insert into HotTravel (TravelCode, InformationNum, Days, Title, Content) values (@TravelCode, @InformationNum, @Days, @Title, @Content)", travel);
                }
                // The history entry uses state 1 to match the state given to the copy.
                AddHistory(db, code, 1, "复制自产品 " + model.InformationCode);
                return code;
            }
        }

        /// <summary>
        /// 删除产品及其图片、行程、备注
        /// </summary>
        public int DeleteProduct(HotInformationModel model)
        {
            using (var db = DBTools.Open())
            {
                // Child rows are deleted first and the product row last. The returned count covers
                // only HotInformation rows, so 0 means no product matched.
                db.Execute("delete from HotPicture where InofrmationNum = @InformationCode", new { model.InformationCode });
                db.Execute("delete from HotTravel where InformationNum = @InformationCode", new { model.InformationCode });
                db.Execute("delete from HotInformationRemarks where InformationCode = @InformationCode", new { model.InformationCode });
                return db.Execute("delete from HotInformation where InformationCode = @InformationCode", new { model.InformationCode });
            }
        }

        /// <summary>
        /// 按条件分页查询产品。CurrentProductState：1 待审查（已提交、未处理），2 名下产品（全部），3 已处理
        /// </summary>
        public HotInformationQModel GetInfoByCondition(HotInformationQModel model, int pagedIndex, int pagedSize, string dictPath)
        {
            // A null Info means no filters: a new model's default values switch every clause off.
            var info = model.Info ?? new HotInformationModel();
            // Every optional filter is written as "parameter empty or matching", so the SQL text
            // never changes. CurrentProductState 1 keeps only State 12 rows with IsHandled 0, and
            // 3 keeps rows with IsHandled 1. Any other value, such as 2, adds no condition,
            // because both "@Current <> 1" and "@Current <> 3" are then true.
            model.InfoList = DBTools.QueryPaged<HotInformationModel>(
                "select * from HotInformation where (@InformationCode is null or @InformationCode = '' or InformationCode like concat('%', @InformationCode, '%'))" +
                " and (@InformationName is null or @InformationName = '' or InformationName like concat('%', @InformationName, '%'))" +
                " and (@State = 0 or State = @State) and (@Type = 0 or Type = @Type) and (@Departcity is null or @Departcity = '' or Departcity = @Departcity)" +
                " and (@Current <> 1 or (State = 12 and IsHandled = 0)) and (@Current <> 3 or IsHandled = 1)",
                new { info.InformationCode, info.InformationName, info.State, info.Type, info.Departcity, Current = model.CurrentProductState },
                "CreateDate desc, InformationId desc", pagedIndex, pagedSize);
            // State and type are looked up by their number as text, and departure city by its
            // stored code. Only the rows of the current page are looked up.
            var tool = new XMLTools(dictPath);
            foreach (var item in model.InfoList)
            {
                item.StateValue = tool.GetDictionary("HotInfoState", item.State.ToString());
                item.TypeValue = tool.GetDictionary("ProductType", item.Type.ToString());
                item.DepartcityValue = tool.GetDictionary("Departcity", item.Departcity);
            }
            // The page index is taken from the paged result; the page size comes from the
            // argument.
            model.PagedSetting.PagedIndex = model.InfoList.PagedIndex;
            model.PagedSetting.PagedSize = pagedSize;
            model.PagedSetting.PagedCount = model.InfoList.PageCount;
            return model;
        }

        /// <summary>
        /// 操作记录（产品的记录带上状态名称）
        /// </summary>
        public List<HotInformationOperateHistoryModel> SearchOperateHistorys(HotInformationOperateHistoryQModel model, string dictPath)
        {
            var list = new HotInformationOperateHistoryService().SearchOperateHistorys(model, dictPath);
            // Only product records (Type equal to HistoryType) get state names, because for them
            // Pstate holds the product state written by AddHistory.
            if (model.Type == HistoryType)
            {
                var tool = new XMLTools(dictPath);
                foreach (var item in list)
                    item.PstateValue = tool.GetDictionary("HotInfoState", item.Pstate.ToString());
            }
            return list;
        }
    }
}
