/*
 * Holds one customer: identity and organization, channel and classification codes, contacts, audit
 * state, validity, blacklist flag and creator. The fields after CreateDate carry display data:
 * dictionary texts, organization and creator names, and the caller's phone and location when no
 * customer matched. Blacklist uses 1 and 2, so an unset 0 is neither value. PayType is nullable.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 客户（同业分销商、大客户、门店）
    /// </summary>
    public class CrmDistributorsModel
    {
        /// <summary>客户编号</summary>
        public string DistributorsCode { get; set; }
        /// <summary>客户所属机构</summary>
        public Guid OrganId { get; set; }
        /// <summary>上级机构</summary>
        public Guid? ParentId { get; set; }
        /// <summary>客户名称</summary>
        public string Name { get; set; }
        /// <summary>渠道：1 同业 2 大客户 3 门店</summary>
        public int Channel { get; set; }
        /// <summary>同业性质（字典 Nature）</summary>
        public int? Nature { get; set; }
        /// <summary>行业性质（字典 IndustryNature）</summary>
        public int? IndustryNature { get; set; }
        /// <summary>客户来源（字典 ClientSource）</summary>
        public int? ClientSource { get; set; }
        /// <summary>结算方式：1 现付 2 月结</summary>
        public int? PayType { get; set; }
        /// <summary>负责人</summary>
        public string ChargerName { get; set; }
        /// <summary>联系电话</summary>
        public string Phone { get; set; }
        /// <summary>地址</summary>
        public string Address { get; set; }
        /// <summary>审核状态（字典 AuditState）</summary>
        public int State { get; set; }
        /// <summary>审核意见</summary>
        public string AuditRemark { get; set; }
        /// <summary>是否有效（字典 IsAvlid）</summary>
        public int IsAvlid { get; set; }
        /// <summary>黑名单：1 否 2 是</summary>
        public int Blacklist { get; set; }
        /// <summary>合同附件地址</summary>
        public string ContractPath { get; set; }
        /// <summary>添加人（登录 Id）</summary>
        public Guid CreateBy { get; set; }
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// The organization as an object, kept alongside the OrganId Guid and the OrganName text.
        /// </summary>
        public VacationOrganModel OrganModel { get; set; }
        /// <summary>所属机构名称（不存储）</summary>
        public string OrganName { get; set; }
        public string CreateByName { get; set; }
        /// <summary>
        /// Display text for State.
        /// </summary>
        public string StateName { get; set; }
        /// <summary>
        /// Display texts that pair by name: IsAvlidValue with IsAvlid, NatureValue with Nature,
        /// IndustryNatureValue with IndustryNature, and ClientSourceValue with ClientSource.
        /// </summary>
        public string IsAvlidValue { get; set; }
        public string NatureValue { get; set; }
        public string IndustryNatureValue { get; set; }
        public string ClientSourceValue { get; set; }

        /// <summary>添加人姓名（Employee）</summary>
        public string EmployeeName { get; set; }
        /// <summary>来电号码（未找到客户时）</summary>
        public string MobilePhone { get; set; }
        /// <summary>
        /// A second phone field, followed by area, city and province, each given as a code and name
        /// pair.
        /// </summary>
        public string TelPhone { get; set; }
        public string AreaCode { get; set; }
        public string CityCode { get; set; }
        public string ProvinceCode { get; set; }
        public string AreaName { get; set; }
        public string CityName { get; set; }
        public string ProvinceName { get; set; }
        /// <summary>客户类型（字典 CustomerType）</summary>
        public int CustomerType { get; set; }
    }
}
