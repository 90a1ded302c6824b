namespace BELTETRA.Biz.Vacation
{
    /// <summary>
    /// 出行人签证
    /// </summary>
    public class VTTravellerVisaService
    {
    }
}
