// Stand-in for the CSkin skin library (CCWin): the skinned form and the gif box that ZalroRia's
// FrmMain uses, as plain WinForms subclasses with the members it sets.
using System.Drawing;
using System.Windows.Forms;

namespace CCWin
{
    public enum TitleType
    {
        None
    }

    /// <summary>
    /// 皮肤窗体：Back 为窗体背景图，其余外观设置只是记下
    /// </summary>
    public class CCSkinMain : Form
    {
        public bool CanResize = true;
        public TitleType EffectCaption = TitleType.None;
        public bool ShowDrawIcon = true;
        public Color ShadowColor = Color.Black;
        public int ShadowWidth = 4;
        public bool Special = true;
        public bool BackShade = true;
        public Size CloseBoxSize = new Size(32, 18);
        public Size MiniSize = new Size(32, 18);

        public Image Back
        {
            get { return this.BackgroundImage; }
            set
            {
                this.BackgroundImage = value;
                this.BackgroundImageLayout = ImageLayout.Stretch;
            }
        }
    }
}

namespace CCWin.SkinControl
{
    /// <summary>
    /// 显示 gif 动画的图片框
    /// </summary>
    public class GifBox : PictureBox
    {
        public Color BorderColor = Color.Transparent;
    }
}
