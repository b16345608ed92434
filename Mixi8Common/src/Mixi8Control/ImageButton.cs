/*
 * A PictureBox-based button with two display modes chosen by BackColor. When BackColor is
 * Transparent, it swaps images on mouse events. Otherwise it paints a raised bevelled box whose
 * fore and back colors swap while the mouse button is held. OnPaint draws either the current Image
 * stretched over the client area or the bevel, then the Text centered on top. MouseDown saves the
 * colors in FontBColor and BackBColor and MouseUp restores them from there, so the two handlers
 * rely on running in that order.
 */
namespace Mixi8Control
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    //   带有鼠标经过特效的ImageButton
    public class ImageButton : System.Windows.Forms.PictureBox
    {
        //图片容器
        private System.ComponentModel.Container components = null;

        //声明即构造体中全局变量

        private System.Drawing.Color FontBColor;

        /// <summary>
        /// Together with FontBColor, holds the colors saved by MouseDown; until MouseDown runs,
        /// both are the default Color value.
        /// </summary>
        private System.Drawing.Color BackBColor;

        // 文图位置；默认居中
        public new System.Drawing.ContentAlignment TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

        // 图文位置
        public System.Drawing.ContentAlignment ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;

        // 文字对齐方式
        public int TextAlignment = 1;

        // Fields
        private System.Drawing.Color _BorderColor; // 边框颜色
        private string _MouseUpImageName;
        //以下是为了解决问题时添加的新属性


        private System.Drawing.Image _MouseDownImage; // 鼠标按下时的图片属性
        private System.Drawing.Image _MouseUpImage; // 鼠标经过时的图片属性
        private System.Drawing.Image _ClickImage; // 点击按钮后的图片属性

        // 边框颜色属性

        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Color BorderColor
        {
            get
            {
                return this._BorderColor;
            }

            set
            {
                // Invalidates only on an actual change, so assigning the same color causes no
                // repaint.
                if (this._BorderColor != value)
                {
                    this._BorderColor = value;
                    this.Invalidate();
                }
            }
        }

        //去除无用本类属性

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)]
        public new System.Windows.Forms.FlatStyle FlatStyle
        {
            get
            {
                // Always reports Flat and the setter discards its value; the attributes hide the
                // property from the designer and from IntelliSense.
                return FlatStyle.Flat;
            }

            set
            {
            }
        }

        //定义鼠标图片经过现象属性
        [System.ComponentModel.Category("Appearance")]
        public string MouseUpImageName
        {
            get
            {
                return this._MouseUpImageName;
            }

            set
            {
                this._MouseUpImageName = value;
            }

        }

        /// <summary>
        /// PictureBox hides Text and Font from the designer, and these overrides only add Browsable
        /// and EditorBrowsable so both can be set there; their behavior stays the base one.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public override string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                base.Text = value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public override System.Drawing.Font Font
        {
            set
            {
                base.Font = value;
            }
            get
            {
                return base.Font;
            }

        }

        //以下是自定义属性

        // 确定鼠标按下时的图片 


        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Image MouseDownImage
        {
            get
            {
                return this._MouseDownImage;
            }

            // Unlike MouseUpImage and ClickImage, setting this leaves the displayed Image
            // unchanged; it appears only on MouseMove and MouseDown.
            set
            {
                if (this._MouseDownImage != value)
                {
                    this._MouseDownImage = value;
                }
            }
        }
        [System.ComponentModel.Category("Appearance")]

        public System.Drawing.Image MouseUpImage
        {
            get
            {
                return this._MouseUpImage;
            }
            set
            {
                if (this._MouseUpImage != value)
                {
                    this._MouseUpImage = value;
                    // Also displays the new image at once, so whichever of MouseUpImage and
                    // ClickImage was assigned last is shown first.
                    this.Image = value;
                }
            }
        }

        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Image ClickImage
        {
            get
            {
                return this._ClickImage;
            }
            set
            {
                if (this._ClickImage != value)
                {
                    this._ClickImage = value;
                    this.Image = value;
                }
            }
        }


        public bool UseVisualStyleBackColor = true;

        // 构造函数
        public ImageButton()
            : base()
        {
            // Sets the default font to 宋体 12 pt, and StretchImage scales any Image to the control
            // size.
            this.Font = new Font("宋体", 12);
            this.Cursor = Cursors.Default;
            this.SizeMode = PictureBoxSizeMode.StretchImage;
            // With UserPaint, AllPaintingInWmPaint and DoubleBuffer, all drawing happens in
            // OnPaint off screen, which avoids flicker. ResizeRedraw repaints the whole control on
            // resize, which the bevel needs because it is computed from Width and Height.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            this.MouseMove += new MouseEventHandler(this.ImageButton_MouseMove);
            this.MouseLeave += new EventHandler(this.ImageButton_MouseLeave);
            this.MouseUp += new MouseEventHandler(this.ImageButton_MouseUp);
            this.MouseDown += new MouseEventHandler(this.ImageButton_MouseDown);
            this.UpdateStyles();
        }

        private void ImageButton_MouseLeave(object sender, EventArgs e)
        {
            // Acts only in transparent mode with a MouseUpImage, restoring ClickImage if one is
            // set and MouseUpImage otherwise.
            if (this.BackColor == Color.Transparent && MouseUpImage != null)
            {
                if (ClickImage != null)
                {
                    this.Image = this.ClickImage;
                }
                else
                {
                    this.Image = MouseUpImage;
                }
            }
        }

        private void ImageButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Every move over a transparent button shows MouseDownImage, so that image serves as
            // the hover image as well as the pressed one.
            if (this.BackColor == Color.Transparent && MouseDownImage != null)
            {
                this.Image = this.MouseDownImage;
            }
        }

        // 主要部分，销毁部分
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (this.components != null) this.components.Dispose();
            base.Dispose(disposing);
        }

        //文件图片容器
        protected override void OnPaint(PaintEventArgs pe)
        {
            //grap 画图容器
            base.OnPaint(pe);
            System.Drawing.Graphics g = pe.Graphics;
            // Transparent with an Image: only the stretched image is drawn, with no bevel.
            if (this.BackColor == Color.Transparent && Image != null)
            {
                g.DrawImage(Image, this.ClientRectangle);
            }
            else
            {
                if (this.BackColor == Color.Transparent && Image == null && ClickImage == null)
                {
                    // Changes the control's real BackColor, so the image handlers, which all test
                    // for Transparent, stop swapping images from then on.
                    this.BackColor = Color.Silver;
                }
                // A 10-pixel pen centered on each edge puts about 5 pixels of back color inside
                // the border, and the bevel lines are drawn over it.
                Pen pen = new Pen(this.BackColor, 10);
                g.DrawLine(pen, new Point(0, 0), new Point(this.Width, 0));

                g.DrawLine(pen, new Point(0, 0), new Point(0, this.Height));

                g.DrawLine(pen, new Point(0, this.Height), new Point(this.Width, this.Height));

                g.DrawLine(pen, new Point(this.Width, 0), new Point(this.Width, this.Height));
                pen.Dispose();

                // Three white columns on the left, two white rows on top, and four black rows and
                // columns on the bottom and right give the raised look. On a 30-pixel-high button,
                // for example, the black bottom rows are y 26 to 29.
                g.DrawLine(Pens.White, 0, 0, 0, this.Height);
                g.DrawLine(Pens.White, 1, 1, 1, this.Height - 1);
                g.DrawLine(Pens.White, 2, 2, 2, this.Height - 2);
                g.DrawLine(Pens.White, 2, 1, this.Width - 1, 1);
                g.DrawLine(Pens.White, 1, 0, this.Width, 0);

                g.DrawLine(Pens.Black, 1, this.Height - 1, this.Width, this.Height - 1);
                g.DrawLine(Pens.Black, 2, this.Height - 2, this.Width, this.Height - 2);
                g.DrawLine(Pens.Black, 3, this.Height - 3, this.Width, this.Height - 3);
                g.DrawLine(Pens.Black, 4, this.Height - 4, this.Width, this.Height - 4);
                g.DrawLine(Pens.Black, this.Width - 1, 1, this.Width - 1, this.Height - 1);
                g.DrawLine(Pens.Black, this.Width - 2, 2, this.Width - 2, this.Height - 2);
                g.DrawLine(Pens.Black, this.Width - 3, 3, this.Width - 3, this.Height - 3);
                g.DrawLine(Pens.Black, this.Width - 4, 4, this.Width - 4, this.Height - 4);
            }
            // Text is drawn last so that it lies over the image or the bevel, centered both ways;
            // MeasureTrailingSpaces makes trailing spaces count when the text is centered.
            if (Text != null)
            {
                System.Drawing.StringFormat textFormat = new StringFormat();
                try
                {
                    // SetTextAlignment使用StringAlignment类对象水平设置字符串，
                    // 使用LineAlignment类对象垂直设置文本行和字符串
                    textFormat.Alignment = StringAlignment.Center;
                    textFormat.LineAlignment = StringAlignment.Center;

                    // Set the flags to get the desired text appearance
                    textFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;

                    // Draw the formatted text
                    using (SolidBrush brush = new SolidBrush(this.ForeColor))
                    g.DrawString(this.Text, this.Font, brush, new RectangleF(0, 0, this.ClientSize.Width, this.ClientSize.Height), textFormat);
                }
                finally
                {
                    if (textFormat != null)
                    {
                        textFormat.Dispose();
                    }
                }
            }
        }

        // 鼠标按下时的事件控制



        [System.ComponentModel.Category("Appearance")]
        private void ImageButton_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // With a solid BackColor, pressing saves both colors and then swaps them, so black
            // text on white becomes white on black until release. In transparent mode it shows
            // MouseDownImage, which clears Image if none is set.
            if (this.BackColor != Color.Transparent)
            {
                this.FontBColor = this.ForeColor;
                this.BackBColor = this.BackColor;
                this.BackColor = this.FontBColor;
                this.ForeColor = this.BackBColor;
            }
            else
            {
                this.Image = MouseDownImage;
            }

        }

        /// <summary>
        /// Undoes MouseDown by restoring the saved colors, or in transparent mode by showing
        /// ClickImage and falling back to MouseUpImage.
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        private void ImageButton_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (this.BackColor != Color.Transparent)
            {
                this.BackColor = this.BackBColor;
                this.ForeColor = this.FontBColor;
            }
            else
            {
                if (ClickImage != null)
                {
                    this.Image = this.ClickImage;
                }
                else
                {
                    this.Image = MouseUpImage;
                }
            }

        }
    }
}
