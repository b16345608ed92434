/*
 * Supplies images and an icon as static properties. Each getter creates a new 16×16 bitmap on
 * every access, so every caller gets a separate instance.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ZalroRia
{
    /// <summary>
    /// 图片资源：原图缺失，均为空白占位图
    /// </summary>
    public class ImageResources
    {
        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        public static Icon MyLogo { get { return Icon.FromHandle(Blank().GetHicon()); } }

        /// <summary>
        /// 启动中的 gif 动画
        /// </summary>
        public static Image qidong2
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                Blank().Save(ms, ImageFormat.Gif);
                // The bitmap is first saved as GIF into the stream. The stream is left open
                // because Image.FromStream needs it for the whole lifetime of the image.
                return Image.FromStream(ms);
            }
        }

        public static Image bg1 { get { return Blank(); } }
        public static Image xiao { get { return Blank(); } }
        public static Image xiao1 { get { return Blank(); } }
        public static Image guan { get { return Blank(); } }
        public static Image guan1 { get { return Blank(); } }
        public static Image FrontDesk_ico { get { return Blank(); } }
        public static Image Bg_Open { get { return Blank(); } }
        public static Image Bg_Stop { get { return Blank(); } }
    }
}
