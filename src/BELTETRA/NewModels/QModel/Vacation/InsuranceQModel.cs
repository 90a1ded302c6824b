namespace BELTETRA.NewModels.QModel.Vacation
{
    /// <summary>
    /// 保险查询条件
    /// </summary>
    public class InsuranceQModel
    {
    }
}
