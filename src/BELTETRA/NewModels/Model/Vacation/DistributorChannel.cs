namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 客户渠道
    /// </summary>
    public enum DistributorChannel
    {
        /// <summary>度假大客户</summary>
        Vacation = 2
    }
}
