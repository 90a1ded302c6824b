/*
 * The values match HotPictureModel.Type, where 1 marks the main picture.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 图片类型
    /// </summary>
    public enum PictureType
    {
        Main = 1,
        Other = 2
    }
}
