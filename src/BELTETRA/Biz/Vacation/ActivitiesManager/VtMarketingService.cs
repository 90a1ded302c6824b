/*
 * Manages marketing activities in VtMarketing: listing, reading, adding, editing and checking that
 * a type is unique. Reads that show text pass through FillValues, which uses Label to turn the
 * MarketType, OutCity and IsOpen codes into labels from the XML dictionary; VtSeckillQuotaService
 * also uses Label. SaveMarketing takes a new activity's code from a database sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELTETRA.Core;
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Biz.Vacation.ActivitiesManager
{
    /// <summary>
    /// 营销活动
    /// </summary>
    public class VtMarketingService
    {
        /// <summary>
        /// 全部营销活动，新的在前，带字典文字
        /// </summary>
        public List<VtMarketingModel> SearchMarketings(string xml)
        {
            List<VtMarketingModel> list;
            // The connection is closed before labels are filled. The dictionary is then built once
            // and reused for the whole list.
            using (var db = DBTools.Open())
                list = db.Query<VtMarketingModel>("select * from VtMarketing order by CreateDate desc, Id desc").ToList();
            var dictionary = new XMLTools(xml);
            foreach (var model in list)
                FillValues(model, dictionary);
            return list;
        }

        public VtMarketingModel GetMarketingById(long id)
        {
            using (var db = DBTools.Open())
                return db.QueryFirstOrDefault<VtMarketingModel>("select * from VtMarketing where Id = @id", new { id });
        }

        public VtMarketingModel GetMarketingByCode(VtMarketingModel model, string xml)
        {
            VtMarketingModel found;
            // Only model.MarketCode is read from the argument.
            using (var db = DBTools.Open())
                found = db.QueryFirstOrDefault<VtMarketingModel>("select * from VtMarketing where MarketCode = @MarketCode", new { model.MarketCode });
            // Labels are filled only when a row is found; otherwise null is returned.
            if (found != null)
                FillValues(found, new XMLTools(xml));
            return found;
        }

        /// <summary>
        /// 添加营销活动，返回新的活动编号
        /// </summary>
        public string SaveMarketing(VtMarketingModel model)
        {
            // CreateDate comes from the application clock, not the database.
            model.CreateDate = DateTime.Now;
            using (var db = DBTools.Open())
            {
                // The sequence value is padded to six digits, so 42 gives "YX000042"; values above
                // 999999 just get longer. The code is set on the model before the insert, so the
                // insert and the return value use the same code.
                model.MarketCode = "YX" + db.ExecuteScalar<long>("select nextval(VtMarketingSeq)").ToString("000000");
                db.Execute("insert into VtMarketing (MarketCode, MarketName, MarketType, OutCity, StartDate, EndDate, IsOpen, OrderDetailType, Content, CreateDate) values (@MarketCode, @MarketName, @MarketType, @OutCity, @StartDate, @EndDate, @IsOpen, @OrderDetailType, @Content, @CreateDate)", model);
            }
            return model.MarketCode;
        }

        public int ModifyMarketing(VtMarketingModel model)
        {
            // Rows are matched by MarketCode; CreateDate keeps its first value.
            using (var db = DBTools.Open())
                return db.Execute("update VtMarketing set MarketName = @MarketName, MarketType = @MarketType, OutCity = @OutCity, StartDate = @StartDate, EndDate = @EndDate, IsOpen = @IsOpen, OrderDetailType = @OrderDetailType, Content = @Content where MarketCode = @MarketCode", model);
        }

        /// <summary>
        /// 另一个营销活动已是这个类型
        /// </summary>
        public bool CheckMarketingTypeIsExists(VtMarketingModel model)
        {
            // A null MarketCode, as on an unsaved activity, becomes "". MarketCode <> null is
            // never true and would count nothing; with "" every stored activity of the type
            // counts. For example, if one type-2 activity exists, checking a new type-2 activity
            // gives true, and checking that same activity by its own code gives false.
            using (var db = DBTools.Open())
                return db.ExecuteScalar<int>("select count(*) from VtMarketing where MarketType = @MarketType and MarketCode <> @MarketCode", new { model.MarketType, MarketCode = model.MarketCode ?? "" }) > 0;
        }

        private static void FillValues(VtMarketingModel model, XMLTools dictionary)
        {
            // Numeric codes are converted to strings before the lookup.
            model.MarketTypeValue = Label(dictionary, "MarketType", model.MarketType.ToString());
            model.OutCityValue = Label(dictionary, "Departcity", model.OutCity);
            model.IsOpenValue = Label(dictionary, "IsOpen", model.IsOpen.ToString());
        }

        internal static string Label(XMLTools dictionary, string group, string key)
        {
            var item = dictionary.GetDictionary(group, key);
            // A key with no dictionary entry is shown as the raw key itself.
            return item == null ? key : item.Value;
        }
    }
}
