/*
 * Makes a JPEG thumbnail from an image stream and returns it in a new MemoryStream rewound to the
 * start. The decoded source image is disposed here; the caller must dispose the returned stream.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Vacation.Tools
{
    /// <summary>
    /// 图片处理
    /// </summary>
    public static class ImageTools
    {
        /// <summary>
        /// 生成缩略图（JPEG）。mode：HW 指定宽高（可能变形），W 指定宽、高按比例，H 指定高、宽按比例
        /// </summary>
        public static Stream CreateMiniImage(Stream source, int width, int height, string mode)
        {
            using (var original = Image.FromStream(source))
            {
                // Only W and H recompute a side; HW or any other mode string uses width and height
                // as given. Multiplying before dividing keeps integer precision: an 800x600 image
                // in mode W with width 200 gets height 600*200/800 = 150, with any remainder
                // truncated.
                if (mode == "W")
                    height = original.Height * width / original.Width;
                else if (mode == "H")
                    width = original.Width * height / original.Height;
                var result = new MemoryStream();
                using (var bitmap = new Bitmap(width, height))
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    // The canvas is filled white before drawing, so transparent parts of the
                    // source come out white in the JPEG, which has no alpha channel.
                    graphics.Clear(Color.White);
                    // The whole source is scaled into the full target rectangle, so with both
                    // sides given the aspect ratio can change.
                    graphics.DrawImage(original, new Rectangle(0, 0, width, height), new Rectangle(0, 0, original.Width, original.Height), GraphicsUnit.Pixel);
                    bitmap.Save(result, ImageFormat.Jpeg);
                }
                // Save leaves the position at the end of the stream; rewinding lets the caller
                // read the image from its first byte.
                result.Position = 0;
                return result;
            }
        }
    }
}
