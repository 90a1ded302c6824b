/*
 * Holds one contract with either a supplier or a customer. ContractType decides which, and
 * DistributorsCode holds that party's code. The int fields store dictionary keys, while
 * DistributorsName and the SysDictionary properties carry display data filled in at query time.
 * The bank and account fields give settlement details.
 */
using System;
using BELTETRA.Core.Tools;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 合同（供应商合同或客户合同）
    /// </summary>
    public class CommContractModel
    {
        public string ContractCode { get; set; }
        public string ContractName { get; set; }
        /// <summary>供应商编号或客户编号</summary>
        public string DistributorsCode { get; set; }
        /// <summary>1 供应商合同，2 客户合同</summary>
        public int ContractType { get; set; }
        /// <summary>结算方式（字典 RecType）</summary>
        public int RecType { get; set; }
        /// <summary>币种（字典 Currency）</summary>
        public int Currency { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>合同附件地址</summary>
        public string ContractPath { get; set; }
        /// <summary>0 有效，1 无效；查询时 2 表示全部</summary>
        public int State { get; set; }
        public DateTime CreateDate { get; set; }

        /// <summary>供应商或客户名称（查询时带出）</summary>
        public string DistributorsName { get; set; }
        /// <summary>
        /// These are the dictionary entries matching RecType and Currency. They are independent of
        /// the int codes, so setting one does not update the other.
        /// </summary>
        public SysDictionary RecTypeValue { get; set; }
        public SysDictionary CurrencyValue { get; set; }

        /// <summary>结算方式：字典 SettledType</summary>
        public int SettledType { get; set; }
        /// <summary>
        /// The dictionary entry for SettledType, which is a separate field from RecType despite the
        /// similar meaning.
        /// </summary>
        public SysDictionary SettledType_Value { get; set; }
        /// <summary>对账邮箱</summary>
        public string RecName { get; set; }
        /// <summary>开户银行</summary>
        public string BankAccount { get; set; }
        /// <summary>结算户名</summary>
        public string SettledAccount { get; set; }
        /// <summary>结算账号</summary>
        public string SettledNum { get; set; }
    }
}
