// Stand-in, until the call-centre area is merged, for its screen-pops (CallCenter/CallsScreen and
// CallCenterDis/InitPage), which put the caller into the session keys the booking screens read:
// OnLineMember (a member) and OnLineDistributor (a customer). Delete this file when those screens are in.
using System.Web.Mvc;
using BELTETRA.Core;
using BELTETRA.Model.Member;
using BELTETRA.NewModels.Model.Vacation;
using Dapper;

namespace BELTETRA.Web.Vacation.Controllers
{
    public class ScreenPopStandInController : Controller
    {
        public ActionResult Member(MemberModel model)
        {
            Session["OnLineMember"] = model;
            return Content(model.CnName);
        }

        public ActionResult Distributor(string code)
        {
            using (var db = DBTools.Open())
                Session["OnLineDistributor"] = db.QueryFirstOrDefault<CrmDistributorsModel>("select d.*, o.OrganName from CrmDistributors d left join Organ o on o.OrganId = d.OrganId where d.DistributorsCode = @code", new { code });
            return Content(code);
        }
    }
}
