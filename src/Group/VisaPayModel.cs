/*
 * View model for a group's visa payment page: two dropdown option lists, the team group, one
 * resource check and its list of resource balance entries.
 */
using System.Collections.Generic;
using BELTETRA.NewModels.Model.Vacation;
using System.Web.Mvc;

namespace Vacation.Controllers.Group
{
    public class VisaPayModel
    {
        public IEnumerable<SelectListItem> ResourceCheckType { get; set; }

        public IEnumerable<SelectListItem> JieSuanType { get; set; }

        public TeamGroupModel TeamGroupModel { get; set; }

        public VtResourceCheckModel ResourceCheck { get; set; }

        public IList<VtResourceBalanceModel> resourceBalanceList { get; set; }
    }
}
