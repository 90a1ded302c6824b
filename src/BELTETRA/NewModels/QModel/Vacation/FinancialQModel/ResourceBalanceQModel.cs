/*
 * Carries what the supplier payment page shows: the payment record, the order with its detail
 * lines, resource checks, the supplier with its contacts and contract, the team group with its
 * check data, and four team money totals. The constructor creates only the paging setting and
 * three lists. Every other reference starts null.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;
using BELTETRA.NewModels.QModel.Vacation.GroupQModel;

namespace BELTETRA.NewModels.QModel.Vacation.FinancialQModel
{
    /// <summary>
    /// 供应商付款单查询与查看
    /// </summary>
    public class ResourceBalanceQModel
    {
        public ResourceBalanceQModel()
        {
            PagedSetting = new PagedSetting();
            VtOrdersDetailModelList = new List<VtOrdersDetailModel>();
            ResourceCheckList = new List<VtResourceCheckModel>();
            LinkManList = new PagedList<CrmSupplierLinkManModel>();
        }

        public PagedSetting PagedSetting { get; set; }
        public VtResourceBalanceModel ResourceBalanceModel { get; set; }
        /// <summary>查看页返回的列表：1 月结付款</summary>
        public int back { get; set; }
        public VtOrdersModel VtOrdersModel { get; set; }
        public IList<VtOrdersDetailModel> VtOrdersDetailModelList { get; set; }
        public List<VtResourceCheckModel> ResourceCheckList { get; set; }
        public CrmSupplierModel Supplier { get; set; }
        public PagedList<CrmSupplierLinkManModel> LinkManList { get; set; }
        public CommContractModel ContractModel { get; set; }
        public TeamGroupModel TeamGroupModel { get; set; }
        public TeamGroupDetailModel TeamGroupDetailModel { get; set; }
        public TeamCheckQModel TeamCheckQModel { get; set; }
        /// <summary>
        /// These four totals are plain fields that default to 0; nothing in this class computes
        /// them from the lists.
        /// </summary>
        public decimal TeamTotalAccounts { get; set; }
        public decimal TeamTotalPaid { get; set; }
        public decimal TeamTotalPayable { get; set; }
        public decimal TeamTotalPocket { get; set; }
    }
}
