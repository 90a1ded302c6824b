namespace BELTETRA.NewModels.QModel.Vacation
{
    public class ResourceQModel
    {
        public string QuotaCode { get; set; }
    }
}
