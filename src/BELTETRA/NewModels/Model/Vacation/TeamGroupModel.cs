/*
 * One tour group for a product and departure date. Besides its stored fields it carries many
 * helper fields, used as query filters or filled for display, such as counts, dictionary names and
 * per-channel quotas.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团队：GroupCode 为 产品编号_出发日期(yyMMdd)，一个产品的一个出发日期一个团
    /// </summary>
    public class TeamGroupModel
    {
        /// <summary>
        /// The product code and departure date are joined by an underscore, so the same product on
        /// two dates gives two groups.
        /// </summary>
        public string GroupCode { get; set; }
        /// <summary>团号</summary>
        public string TramNum { get; set; }
        /// <summary>团名</summary>
        public string TramName { get; set; }
        /// <summary>产品编号</summary>
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        /// <summary>出团日期</summary>
        public DateTime? LeaveDate { get; set; }
        /// <summary>线路类别（产品 ProductType，字典 LineClass）：3、4 出境</summary>
        public int RouteType { get; set; }
        /// <summary>团队状态（字典 TeamState）</summary>
        public int TeamState { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>订单数、人数（不存储）</summary>
        public int OrderCount { get; set; }
        /// <summary>
        /// Like OrderCount, this is filled by queries and stays 0 on a new object.
        /// </summary>
        public int PeopleCount { get; set; }
        /// <summary>领队人数（不存储）</summary>
        public string Leader { get; set; }
        /// <summary>
        /// The LineClass name for RouteType, which copies the product's ProductType rather than its
        /// Type.
        /// </summary>
        public BELTETRA.Core.Tools.SysDictionary RouteTypeValue { get; set; }
        public BELTETRA.Core.Tools.SysDictionary TeamStateValue { get; set; }
        /// <summary>是否成团（字典 TramState）：0 未处理 1 成团 2 外拼 3 不成团</summary>
        public int? TramState { get; set; }
        /// <summary>外拼说明</summary>
        public string Remark { get; set; }
        /// <summary>最少成团人数</summary>
        public int MinClusteringNum { get; set; }
        /// <summary>回团日期（出团日期加行程天数减一，不存储）</summary>
        public DateTime? StopDate { get; set; }
        /// <summary>
        /// Used to work out StopDate: leaving on day 10 of a month with 3 travel days returns on
        /// day 12.
        /// </summary>
        public int TravelDays { get; set; }
        /// <summary>查询条件：产品类型（产品 Type，字典 ProductType）、订单数下限、产品经理、出团与回团日期范围</summary>
        public int? ProductType { get; set; }
        public int? OrdersNum { get; set; }
        public int? IsPManage { get; set; }
        public string PManageUserName { get; set; }
        /// <summary>
        /// StateDate and EndDate bound the leave date, while BackStateDate and BackEndDate bound
        /// the return date. Any bound left null is simply unset.
        /// </summary>
        public DateTime? StateDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? BackStateDate { get; set; }
        public DateTime? BackEndDate { get; set; }
        /// <summary>出团日期各渠道的库存（不存储）</summary>
        public System.Collections.Generic.List<HotChannelsModel> HotChannels { get; set; }
        public BELTETRA.Core.Tools.SysDictionary TramStateValue { get; set; }
        public BELTETRA.Core.Tools.SysDictionary DepartcityValue { get; set; }
        public BELTETRA.Core.Tools.SysDictionary LineClassValue { get; set; }
        public BELTETRA.Core.Tools.SysDictionary TypeValue { get; set; }
        public string ArriveCityName { get; set; }
        /// <summary>核算审核状态（字典 ApprovalStatus）</summary>
        public int? ApprovalStatus { get; set; }
        /// <summary>改状态前的审核状态（不存储）</summary>
        public int? ApprovalStatusAgo { get; set; }
        public int? IsProductManage { get; set; }
        /// <summary>是否代收（1 是）</summary>
        public int IsGathering { get; set; }
        /// <summary>核算审核人、成团操作日期</summary>
        public string CheckName { get; set; }
        public DateTime? ClusteringOperDate { get; set; }
        /// <summary>核算已打印（1 是）</summary>
        public int IsPrint { get; set; }
        /// <summary>
        /// Department holds the code and DepartmentValue holds its name.
        /// </summary>
        public string Department { get; set; }
        public BELTETRA.Core.Tools.SysDictionary DepartmentValue { get; set; }
        public BELTETRA.Core.Tools.SysDictionary ApprovalStatusValue { get; set; }
    }
}
