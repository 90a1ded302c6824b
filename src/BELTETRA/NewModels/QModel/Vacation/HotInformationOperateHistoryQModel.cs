namespace BELTETRA.NewModels.QModel.Vacation
{
    public class HotInformationOperateHistoryQModel
    {
        public string InformationCode { get; set; }
        public int Type { get; set; }
    }
}
