/*
 * Holds one supplier contact, tied to a supplier by SupplierCode, with type, phones, email,
 * validity and creator. SupplierName and LinkManTypeValue are display texts filled in at query
 * time. Here IsAvlid 0 means valid, the reverse of CommTermModel.IsValid.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 供应商联系人
    /// </summary>
    public class CrmSupplierLinkManModel
    {
        public string SupplierLinkManCode { get; set; }
        public string SupplierCode { get; set; }
        public string LinkManName { get; set; }
        /// <summary>联系人类型（字典 LinkManType）</summary>
        public int LinkManType { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
        /// <summary>0 有效，1 无效</summary>
        public int IsAvlid { get; set; }
        public Guid CreateBy { get; set; }
        public DateTime CreateDate { get; set; }

        /// <summary>供应商名称（查询时带出）</summary>
        public string SupplierName { get; set; }
        /// <summary>联系人类型名称（查询时带出）</summary>
        public string LinkManTypeValue { get; set; }

        /// <summary>电话、手机（即 Phone、Mobile）</summary>
        public string LinkManTel { get; set; }
        /// <summary>
        /// A string field alongside LinkManTel, set independently of Phone and Mobile.
        /// </summary>
        public string LinkManPhone { get; set; }
    }
}
