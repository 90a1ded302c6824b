/*
 * Gathers a supplier and its related data for the list and detail pages: suppliers, contacts,
 * contracts, operation records, related resources and the paging settings. The constructor creates
 * every list, so each one starts empty. Supplier, SupplierCode and ContractModel stay null until a
 * caller assigns them.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class CrmSupplierQModel
    {
        public CrmSupplierQModel()
        {
            PagedSetting = new PagedSetting();
            SupplierList = new PagedList<CrmSupplierModel>();
            LinkManList = new PagedList<CrmSupplierLinkManModel>();
            ContractList = new PagedList<CommContractModel>();
            // RecordList is a plain List rather than a PagedList, so it carries no paging
            // information of its own.
            RecordList = new List<HotInformationOperateHistoryModel>();
            RelationResourcesList = new PagedList<HotResourcesModel>();
        }

        public CrmSupplierModel Supplier { get; set; }
        /// <summary>详细页分页时提交的供应商编号</summary>
        public string SupplierCode { get; set; }
        public PagedList<CrmSupplierModel> SupplierList { get; set; }
        public PagedList<CrmSupplierLinkManModel> LinkManList { get; set; }
        public PagedList<CommContractModel> ContractList { get; set; }
        public List<HotInformationOperateHistoryModel> RecordList { get; set; }
        public PagedList<HotResourcesModel> RelationResourcesList { get; set; }
        public PagedSetting PagedSetting { get; set; }

        public CommContractModel ContractModel { get; set; }
    }
}
