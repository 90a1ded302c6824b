/*
 * Holds one product with its dictionary-coded fields, its pictures and its personal tags, plus a
 * SysDictionary for each coded field to carry the display name. The raw codes are what is stored,
 * while MinPrice and the SysDictionary properties are filled for display or search. Type, not
 * ProductType, is keyed to dictionary ProductType, and ProductType holds the line class.
 */
using System;
using System.Collections.Generic;
using BELTETRA.Core.Tools;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品
    /// </summary>
    public class HotInformationModel
    {
        public int InformationId { get; set; }
        /// <summary>
        /// Other models use this key as InformationNum, InofrmationNum or ProductCode to point back
        /// at this product.
        /// </summary>
        public string InformationCode { get; set; }
        /// <summary>列表页查询条件中的产品编号</summary>
        public string InformationCodeS { get; set; }
        public string InformationName { get; set; }
        /// <summary>产品类型（字典 ProductType）</summary>
        public int Type { get; set; }
        /// <summary>线路类型（字典 LineClass）</summary>
        public int ProductType { get; set; }
        /// <summary>目的地（字典 Departcity）</summary>
        public string Departcity { get; set; }
        /// <summary>出发城市（字典 Schedule）</summary>
        public string Schedule { get; set; }
        public int PaymentType { get; set; }
        public string TopicsTags { get; set; }
        /// <summary>部门（字典 LineDepartment）</summary>
        public string Department { get; set; }
        /// <summary>
        /// Urgency and RecommendLevel are nullable, so null means not chosen rather than level 0.
        /// </summary>
        public int? Urgency { get; set; }
        public int? RecommendLevel { get; set; }
        public bool IsHot { get; set; }
        public bool IsSpecials { get; set; }
        public int TravelDays { get; set; }
        public string Features { get; set; }
        public string VideoPath { get; set; }
        /// <summary>状态（字典 HotInfoState）</summary>
        public int State { get; set; }
        /// <summary>最晚出团提前天数</summary>
        public int AdvanceDays { get; set; }
        /// <summary>出境口岸、入境口岸</summary>
        public string ExitPort { get; set; }
        public string EntryPort { get; set; }
        /// <summary>线路类别名称（字典 LineClass）</summary>
        public string ProductTypeErea { get; set; }
        public int? IsHandled { get; set; }
        /// <summary>查看次数</summary>
        public int Attention { get; set; }
        /// <summary>提醒产品人员的邮箱</summary>
        public string WarningEmail { get; set; }
        public string CreateByName { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>保存后的去向：EditActionType</summary>
        public int CurrentOperatorType { get; set; }
        /// <summary>渠道今后有余位的最低成人价（预订搜索，不存储）</summary>
        public decimal? MinPrice { get; set; }

        /// <summary>
        /// Pictures are matched by HotPictureModel.InofrmationNum. Both lists stay null unless a
        /// caller fills them, so check for null before looping.
        /// </summary>
        public List<HotPictureModel> PictureModels { get; set; }
        public List<HotInformationMotifModel> MotifModels { get; set; }

        /// <summary>
        /// Each SysDictionary below pairs with the coded field of the same stem, such as
        /// DepartcityValue with Departcity. LineClassValue is the exception and pairs with
        /// ProductType.
        /// </summary>
        public SysDictionary DepartcityValue { get; set; }
        public SysDictionary ScheduleValue { get; set; }
        public SysDictionary TypeValue { get; set; }
        public SysDictionary PaymentTypeValue { get; set; }
        public SysDictionary TopicsTagsValue { get; set; }
        public SysDictionary IsHotValue { get; set; }
        public SysDictionary IsSpecialsValue { get; set; }
        public SysDictionary LineClassValue { get; set; }
        public SysDictionary RecommendLevelValue { get; set; }
        public SysDictionary DepartmentValue { get; set; }
        public SysDictionary UrgencyValue { get; set; }
        public SysDictionary StateValue { get; set; }
    }
}
