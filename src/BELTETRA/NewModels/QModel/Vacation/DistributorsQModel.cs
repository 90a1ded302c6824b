/*
 * Holds customer data for the list, detail and add-child pages. It carries one customer, a paged
 * customer list, the ancestors nearest first, the parent organization, filters and an optional
 * member for the call center lookup.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.Model.Member;
using BELTETRA.Model.System;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class DistributorsQModel
    {
        public DistributorsQModel()
        {
            PagedSetting = new PagedSetting();
            // The nested OrganModel is created as well, so Distributor.OrganModel is not null
            // right after construction.
            Distributor = new CrmDistributorsModel { OrganModel = new VacationOrganModel() };
            DistributorList = new PagedList<CrmDistributorsModel>();
            ParentDistributorList = new List<CrmDistributorsModel>();
            // This top-level OrganModel is a different type from the VacationOrganModel inside
            // Distributor; both start as new empty objects.
            OrganModel = new OrganModel();
        }

        public CrmDistributorsModel Distributor { get; set; }
        public PagedList<CrmDistributorsModel> DistributorList { get; set; }
        /// <summary>上级客户（由近到远）</summary>
        public List<CrmDistributorsModel> ParentDistributorList { get; set; }
        /// <summary>添加下级时的上级机构</summary>
        public OrganModel OrganModel { get; set; }
        /// <summary>只看我添加的</summary>
        public bool IsMe { get; set; }
        /// <summary>有审核权限时为非 0</summary>
        public int IsBoss { get; set; }
        public PagedSetting PagedSetting { get; set; }
        /// <summary>呼叫中心按姓名查会员</summary>
        public MemberModel Member { get; set; }
    }
}
