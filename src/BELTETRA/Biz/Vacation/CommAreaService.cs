/*
 * Reads and adds CommArea rows, which form a tree: ParentCode points at another row's Code, and
 * Type tells the kind of area. DestinationSql joins each destination d to its parent p and
 * grandparent r. The public foreign and inland methods only fix the type (13 or 14) and pass on to
 * GetDestinationByArea, IsNameUsed or QueryDestinationByValue.
 */
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 地区与目的地
    /// </summary>
    public class CommAreaService
    {
        /// <summary>
        /// The left joins keep destinations with no parent or grandparent, with null names. The
        /// text ends without an order clause so callers can append conditions.
        /// </summary>
        private const string DestinationSql = "select d.*, p.AreaName ParentName, r.AreaName RegionName from CommArea d left join CommArea p on p.Code = d.ParentCode left join CommArea r on r.Code = p.ParentCode where d.Type = @type";

        /// <summary>
        /// 某一类型的全部地区
        /// </summary>
        public IList<CommAreaModel> GetAreaByType(CommAreaModel model)
        {
            // Only model.Type is used.
            using (var db = DBTools.Open())
                return db.Query<CommAreaModel>("select * from CommArea where Type = @Type order by Code", model).ToList();
        }

        /// <summary>
        /// 某一地区下某一类型的地区
        /// </summary>
        public IList<CommAreaModel> GetAreaByType(int type, string parentCode)
        {
            // A null parentCode matches no row, since ParentCode = null is never true, so the list
            // is empty.
            using (var db = DBTools.Open())
                return db.Query<CommAreaModel>("select * from CommArea where Type = @type and ParentCode = @parentCode order by Code", new { type, parentCode }).ToList();
        }

        /// <summary>
        /// 编号对应的地区名称（Key 编号，Value 名称）；找不到时 Value 为 null
        /// </summary>
        public SysDictionary GetCommAreaByCode(CommAreaModel model)
        {
            // A null Code skips the query and returns a pair whose Key and Value are both null.
            using (var db = DBTools.Open())
                return new SysDictionary { Key = model.Code, Value = model.Code == null ? null : db.QueryFirstOrDefault<string>("select AreaName from CommArea where Code = @Code", new { model.Code }) };
        }

        /// <summary>
        /// 国内区域下的省份
        /// </summary>
        public IList<CommAreaModel> GetBackDestination(string code)
        {
            return GetAreaByType(12, code);
        }

        /// <summary>
        /// 添加地区（区域、国家、目的地），返回新的编号
        /// </summary>
        public string AddForeignArea(CommAreaModel model)
        {
            using (var db = DBTools.Open())
            {
                // The code is the sequence value padded to six digits with no prefix, so 123 gives
                // "000123". It is written to model.Code before the insert. Type and ParentCode
                // come from the caller, so any kind of area can be added here.
                model.Code = db.ExecuteScalar<long>("select nextval(CommAreaSeq)").ToString("000000");
                db.Execute("insert into CommArea (Code, AreaName, Type, ParentCode, DistrictCode, PinYin) values (@Code, @AreaName, @Type, @ParentCode, @DistrictCode, @PinYin)", model);
            }
            return model.Code;
        }

        /// <summary>
        /// 国外目的地：level 1 全部，2 code 为区域，3 code 为国家
        /// </summary>
        public PagedList<CommAreaModel> GetForeignDestinationByArea(string code, int level, int pagedIndex, int pagedSize)
        {
            return GetDestinationByArea(13, code, level, pagedIndex, pagedSize);
        }

        /// <summary>
        /// 国内目的地：level 1 全部，2 code 为区域，3 code 为省份
        /// </summary>
        public PagedList<CommAreaModel> GetInlandDestinationByArea(string code, int level, int pagedIndex, int pagedSize)
        {
            return GetDestinationByArea(14, code, level, pagedIndex, pagedSize);
        }

        private static PagedList<CommAreaModel> GetDestinationByArea(int type, string code, int level, int pagedIndex, int pagedSize)
        {
            // Level 1 matches every destination of the type. Level 2 matches by grandparent code
            // and level 3 by direct parent code; any other level matches nothing. For example,
            // level 3 with code "000123" lists destinations whose parent is 000123, highest codes
            // first.
            return DBTools.QueryPaged<CommAreaModel>(DestinationSql + " and (@level = 1 or (@level = 2 and r.Code = @code) or (@level = 3 and p.Code = @code))",
                new { type, code, level }, "d.Code desc", pagedIndex, pagedSize);
        }

        /// <summary>
        /// 国外目的地名称未被使用时为 true
        /// </summary>
        public bool ProvingAreaName(string value)
        {
            return !IsNameUsed(13, value);
        }

        /// <summary>
        /// 国内目的地名称未被使用时为 true
        /// </summary>
        public bool ProvingInlandAreaName(string value)
        {
            return !IsNameUsed(14, value);
        }

        private static bool IsNameUsed(int type, string value)
        {
            // The name must match exactly within one type, so the same name under the other type
            // does not count. A null value matches nothing and is reported as unused.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from CommArea where Type = @type and AreaName = @value", new { type, value }) > 0;
        }

        /// <summary>
        /// 名称或拼音包含 value 的国外目的地
        /// </summary>
        public PagedList<CommAreaModel> QueryForeignAreaByValue(string value)
        {
            return QueryDestinationByValue(13, value);
        }

        /// <summary>
        /// 名称或拼音包含 value 的国内目的地
        /// </summary>
        public PagedList<CommAreaModel> QueryInlandAreaByValue(string value)
        {
            return QueryDestinationByValue(14, value);
        }

        private static PagedList<CommAreaModel> QueryDestinationByValue(int type, string value)
        {
            using (var db = DBTools.Open())
            {
                // A null value becomes "", and like '%%' then matches every destination of the
                // type that has a non-null name or pinyin.
                var list = db.Query<CommAreaModel>(DestinationSql + " and (d.AreaName like concat('%', @value, '%') or d.PinYin like concat('%', @value, '%')) order by d.Code desc", new { type, value = value ?? "" }).ToList();
                // All matches are returned at once; the PagedList is built from the full list
                // rather than from a page query.
                return new PagedList<CommAreaModel>(list, 1, list.Count, list.Count);
            }
        }
    }
}
