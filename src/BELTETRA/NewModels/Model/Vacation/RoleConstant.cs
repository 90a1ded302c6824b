namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 订单台领用时记下的角色
    /// </summary>
    public static class RoleConstant
    {
        /// <summary>同业跟单专员</summary>
        public const string BtobBusiness = "5D0C2A3B-8E7F-4A61-9B2C-0F1E2D3C4B5A";
    }
}
