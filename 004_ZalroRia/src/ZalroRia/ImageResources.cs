using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ZalroRia
{
    /// <summary>
    /// 图片资源：原图缺失，均为占位图（背景、启动动画为纯色，最小化、关闭为字符，其余空白）
    /// </summary>
    public class ImageResources
    {
        private static Bitmap Fill(Color color, int size)
        {
            Bitmap bmp = new Bitmap(size, size);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(color);
            g.Dispose();
            return bmp;
        }

        private static Bitmap Glyph(string text)
        {
            Bitmap bmp = Fill(Color.Transparent, 16);
            Graphics g = Graphics.FromImage(bmp);
            g.DrawString(text, new Font("宋体", 9F), Brushes.White, 1, 1);
            g.Dispose();
            return bmp;
        }

        public static Icon MyLogo { get { return Icon.FromHandle(Fill(Color.FromArgb(101, 181, 45), 16).GetHicon()); } }

        /// <summary>
        /// 启动中的 gif 动画
        /// </summary>
        public static Image qidong2
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                Fill(Color.FromArgb(51, 102, 153), 16).Save(ms, ImageFormat.Gif);
                return Image.FromStream(ms);
            }
        }

        public static Image bg1 { get { return Fill(Color.FromArgb(51, 102, 153), 600); } }
        public static Image xiao { get { return Glyph("－"); } }
        public static Image xiao1 { get { return Glyph("－"); } }
        public static Image guan { get { return Glyph("×"); } }
        public static Image guan1 { get { return Glyph("×"); } }
        public static Image FrontDesk_ico { get { return Fill(Color.Transparent, 16); } }
        public static Image Bg_Open { get { return Fill(Color.White, 600); } }
        public static Image Bg_Stop { get { return Fill(Color.White, 600); } }
    }
}
