/*
 * Members run from 1 to 5, so the default value 0 matches none of them.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// OP 查询的订单范围
    /// </summary>
    public enum B2COrderState
    {
        AlreadyBooked = 1,
        Complete = 2,
        Finished = 3,
        Pigeonhole = 4,
        Abandon = 5
    }
}
