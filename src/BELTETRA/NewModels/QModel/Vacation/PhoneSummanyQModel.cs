/*
 * Serves the phone-summary pages. PhoneSummany is both the search filter and the summary being
 * edited. Results come back either as a PagedList for paged display or as a plain list. The
 * constructor creates all four objects, so none starts null.
 */
using System.Collections.Generic;
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class PhoneSummanyQModel
    {
        public PhoneSummanyQModel()
        {
            PagedSetting = new PagedSetting();
            PhoneSummany = new CrmPhoneSummanyModel();
            PhoneSummanyList = new PagedList<CrmPhoneSummanyModel>();
            SummanyIList = new List<CrmPhoneSummanyModel>();
        }

        /// <summary>查询条件或要修改的小结</summary>
        public CrmPhoneSummanyModel PhoneSummany { get; set; }
        public PagedList<CrmPhoneSummanyModel> PhoneSummanyList { get; set; }
        public List<CrmPhoneSummanyModel> SummanyIList { get; set; }
        public string phonePageId { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
