/*
 * Carries the area data for one page. It holds a parent code and a name used when adding a nation,
 * six single area models split into foreign and inland levels, two paged destination lists and the
 * paging settings. The constructor creates every reference property, so none of them starts null.
 * ParentCode and Value stay null until a caller sets them.
 */
using BELTETRA.Core;
using BELTETRA.NewModels.Model.Vacation;

namespace BELTETRA.NewModels.QModel.Vacation
{
    public class CommAreaQModel
    {
        /// <summary>
        /// Creates each area model and list empty, so reading a level or a list before it is
        /// assigned gives an empty object instead of null.
        /// </summary>
        public CommAreaQModel()
        {
            PagedSetting = new PagedSetting();
            ForeignAreaModel = new CommAreaModel();
            ForeignNation = new CommAreaModel();
            ForeignDestination = new CommAreaModel();
            InlandAreaModel = new CommAreaModel();
            InlandProvinceModel = new CommAreaModel();
            InlandDestination = new CommAreaModel();
            ForeignDestinationList = new PagedList<CommAreaModel>();
            InlandDestinationList = new PagedList<CommAreaModel>();
        }

        /// <summary>添加国家时的区域编号</summary>
        public string ParentCode { get; set; }
        /// <summary>添加国家时的国家名称</summary>
        public string Value { get; set; }
        public CommAreaModel ForeignAreaModel { get; set; }
        public CommAreaModel ForeignNation { get; set; }
        public CommAreaModel ForeignDestination { get; set; }
        public CommAreaModel InlandAreaModel { get; set; }
        public CommAreaModel InlandProvinceModel { get; set; }
        public CommAreaModel InlandDestination { get; set; }
        public PagedList<CommAreaModel> ForeignDestinationList { get; set; }
        public PagedList<CommAreaModel> InlandDestinationList { get; set; }
        public PagedSetting PagedSetting { get; set; }
    }
}
