/*
 * One word of the segmentation dictionary, with an int WordId and a string category.
 */
namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 分词词库中的词
    /// </summary>
    public class CommTermWordModel
    {
        public int WordId { get; set; }
        public string Word { get; set; }
        /// <summary>分词类型</summary>
        public string WordCategory { get; set; }
    }
}
