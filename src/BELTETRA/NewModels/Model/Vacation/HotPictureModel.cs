/*
 * A picture of one product, tied by InofrmationNum to HotInformationModel.InformationCode. Type
 * takes the PictureType values: 1 for the main picture and 2 for the others.
 */
using System;

namespace BELTETRA.NewModels.Model.Vacation
{
    /// <summary>
    /// 产品图片
    /// </summary>
    public class HotPictureModel
    {
        public int PictureId { get; set; }
        /// <summary>产品编号</summary>
        public string InofrmationNum { get; set; }
        public string PictureName { get; set; }
        public string PircturePath { get; set; }
        /// <summary>PictureType</summary>
        public int Type { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
