/*
 * Wraps one CCIPSubNumberModel together with a paged list of them and their paging settings.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class CCIPSubNumberQModel
    {
        /// <summary>
        /// Creates the paging settings and the list, and leaves the single model null.
        /// </summary>
        public CCIPSubNumberQModel()
        {
            PagedSetting = new PagedSetting();
            CCIPSubNumberModelList = new PagedList<CCIPSubNumberModel>();
        }

        public CCIPSubNumberModel CCIPSubNumberModel { get; set; }
        public PagedList<CCIPSubNumberModel> CCIPSubNumberModelList { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
