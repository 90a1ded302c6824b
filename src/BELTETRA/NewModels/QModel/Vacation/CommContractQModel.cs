/*
 * Holds a contract search: one contract, a supplier or customer name, a paged contract list and
 * the paging settings.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class CommContractQModel
    {
        public CommContractQModel()
        {
            PagedSetting = new PagedSetting();
            ContractList = new PagedList<CommContractModel>();
        }

        /// <summary>
        /// The constructor does not create this, so it stays null until a caller assigns it, unlike
        /// the list and the paging object.
        /// </summary>
        public CommContractModel Contract { get; set; }
        /// <summary>供应商或客户名称</summary>
        public string Name { get; set; }
        public PagedList<CommContractModel> ContractList { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
