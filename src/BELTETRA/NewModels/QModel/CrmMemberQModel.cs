/*
 * Bundles what a member view binds to: one member, distributor, employee and consult record, plus
 * paged member and consult lists and a points list.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.CrmMember;
using BELTETRA.NewModels.Model.Vacation;
using System.Collections.Generic;

namespace BELTETRA.NewModels.QModel
{
    public class CrmMemberQModel
    {
        /// <summary>
        /// Creates the paging settings and all three lists, so views can enumerate them without
        /// null checks. The single models are left null.
        /// </summary>
        public CrmMemberQModel()
        {
            PagedSetting = new PagedSetting();
            CrmMemberList = new PagedList<CrmMemberModel>();
            CrmMemberIntegralList = new List<CrmMemberIntegralModel>();
            CrmMemberConsultList = new PagedList<CrmMemberConsultModel>();
        }

        public CrmMemberModel CrmMember { get; set; }
        public CrmDistributorsModel CrmDistributorsInfo { get; set; }
        public EmployeeModel EmployeeInfo { get; set; }
        public PagedList<CrmMemberModel> CrmMemberList { get; set; }
        public List<CrmMemberIntegralModel> CrmMemberIntegralList { get; set; }
        public PagedList<CrmMemberConsultModel> CrmMemberConsultList { get; set; }
        public CrmMemberConsultModel CrmMemberConsultInfo { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
