using BELTETRA.Model.System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 客户所在的机构
    /// </summary>
    public class VacationOrganModel : OrganModel
    {
    }
}
