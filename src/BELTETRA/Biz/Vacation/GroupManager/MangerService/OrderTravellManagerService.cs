/*
 * Loads a team through TeamOPManagerService, then adds the display text for its TramState, looked
 * up in the XML dictionary at dictPath.
 */
using BELTETRA.Core.Tools;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.Biz.Vacation.GroupManager.MangerService
{
    /// <summary>
    /// 团的订单与旅客（团队保险）
    /// </summary>
    public class OrderTravellManagerService
    {
        /// <summary>
        /// 团（按团号），带订单数、人数、线路类别与是否成团
        /// </summary>
        public TeamGroupModel GetTeamModel(TeamGroupModel model, string dictPath)
        {
            var team = new TeamOPManagerService().GetTeamModel(model, dictPath);
            // TramState's string form is the dictionary key; a null team would throw here.
            team.TramStateValue = new XMLTools(dictPath).GetDictionary("TramState", team.TramState.ToString());
            return team;
        }
    }
}
