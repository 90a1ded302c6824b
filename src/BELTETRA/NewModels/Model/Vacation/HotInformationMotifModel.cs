/*
 * A personal tag that a product lists in its MotifModels, held as an id and a display name.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 个性化标签
    /// </summary>
    public class HotInformationMotifModel
    {
        public int MotifId { get; set; }
        public string TagName { get; set; }
    }
}
