using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 团队：GroupCode 为 产品编号_出发日期(yyMMdd)，一个产品的一个出发日期一个团
    /// </summary>
    public class TeamGroupModel
    {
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
        public int PeopleCount { get; set; }
        /// <summary>领队人数（不存储）</summary>
        public string Leader { get; set; }
        public BELTETRA.Core.Tools.SysDictionary RouteTypeValue { get; set; }
        public BELTETRA.Core.Tools.SysDictionary TeamStateValue { get; set; }
    }
}
