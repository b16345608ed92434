/*
 * Returns every named image as a newly made blank 1×1 bitmap. Code that expects picture resources
 * therefore gets a valid Image for backgrounds and icons without loading any image data.
 */
using System.Drawing;

namespace Mixi8Resources
{
    /// <summary>
    /// 图片资源：均为空白占位图
    /// </summary>
    public class ImageResources
    {
        /// <summary>
        /// Allocates a new Bitmap on every call and caches nothing. Two reads of the same property
        /// give two distinct objects, and each one holds a GDI+ handle until it is disposed or
        /// collected.
        /// </summary>
        private static Image Blank()
        {
            return new Bitmap(1, 1);
        }

        /// <summary>
        /// Every property below delegates to Blank and differs only by name. A control that
        /// stretches one of these as its background scales a single pixel to its own size.
        /// Assigning a property to the same control again swaps in yet another new object.
        /// </summary>
        public static Image SuccessMsg { get { return Blank(); } }
        public static Image ErrorMsg { get { return Blank(); } }
        public static Image ErrorMsg1 { get { return Blank(); } }
        public static Image left_nameimg { get { return Blank(); } }
        public static Image left_footerbgimg { get { return Blank(); } }
        public static Image left_footer_flushimg { get { return Blank(); } }
        public static Image left_footer_flushimg1 { get { return Blank(); } }
        public static Image left_footer_duiimg { get { return Blank(); } }
        public static Image left_footer_cuoimg { get { return Blank(); } }
        public static Image qiantaishouyin { get { return Blank(); } }
        public static Image jianpan_bgimg { get { return Blank(); } }
        public static Image jianpan_dabg { get { return Blank(); } }
        /// <summary>
        /// Normal and hover pairs, such as jianpan_dabg and jianpan_dabg_hover, return the same
        /// blank content, so swapping them on mouse events changes nothing on screen.
        /// </summary>
        public static Image jianpan_dabg_hover { get { return Blank(); } }
        public static Image jianpan_xiaobg { get { return Blank(); } }
        public static Image jianpan_xiaobg_hover { get { return Blank(); } }
        public static Image jianpan_shanchu_hover { get { return Blank(); } }
        public static Image jianpan_shanchu { get { return Blank(); } }
        public static Image jianpan_queding_hover { get { return Blank(); } }
        public static Image jianpan_queding { get { return Blank(); } }
        public static Image jianpan_top_hover { get { return Blank(); } }
        public static Image jianpan_top { get { return Blank(); } }
        public static Image diancanbao { get { return Blank(); } }
        public static Image zizhudiancan { get { return Blank(); } }
        public static Image dianzicaipu { get { return Blank(); } }
        public static Image arrow1 { get { return Blank(); } }
        public static Image arrow2 { get { return Blank(); } }
        public static Image issue_img { get { return Blank(); } }
        public static Image issue_img1 { get { return Blank(); } }
        public static Image minimize_img { get { return Blank(); } }
        public static Image minimize_img1 { get { return Blank(); } }
        public static Image close_img { get { return Blank(); } }
        public static Image close_img1 { get { return Blank(); } }
        public static Image qiantai_img { get { return Blank(); } }
        public static Image qiantai_img_hover { get { return Blank(); } }
        public static Image houtai_img { get { return Blank(); } }
        public static Image houtai_img_hover { get { return Blank(); } }
        public static Image zhineng_img { get { return Blank(); } }
        public static Image zhineng_img_hover { get { return Blank(); } }
        public static Image diancan_img { get { return Blank(); } }
        public static Image diancan_img_hover { get { return Blank(); } }
        public static Image zizhu_img { get { return Blank(); } }
        public static Image zizhu_img_hover { get { return Blank(); } }
        public static Image caipu_img { get { return Blank(); } }
        public static Image caipu_img_hover { get { return Blank(); } }
        public static Image topbgimg { get { return Blank(); } }
        public static Image CloudAccountBound_top { get { return Blank(); } }
        public static Image InPut_1 { get { return Blank(); } }
        public static Image InPut_2 { get { return Blank(); } }
    }
}
