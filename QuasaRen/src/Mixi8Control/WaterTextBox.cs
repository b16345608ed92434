/*
 * Wraps a borderless TextBox in a UserControl, with a grey placeholder label that shows only while
 * the box is empty and a placeholder is set. The control's background image switches between two
 * supplied images as the inner box gains and loses focus. The inner KeyPress is raised again with
 * this control as sender. Most properties pass straight through to the inner box, and layout is
 * recomputed on resize and on font change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mixi8Control
{
    /// <summary>
    /// 带水印文字的输入框：获得焦点时背景为 EnterImage，离开时为 LeaveImage
    /// </summary>
    public class WaterTextBox : UserControl
    {
        public delegate void TbKeyPressEventHandle(object sender, KeyPressEventArgs e);
        public event TbKeyPressEventHandle WKeyPress;

        private TextBox tb = new TextBox();
        private Label lbWater = new Label();
        private Image enterImage;
        private Image leaveImage;

        public WaterTextBox()
        {
            this.BackgroundImageLayout = ImageLayout.Stretch;
            tb.BorderStyle = BorderStyle.None;
            lbWater.ForeColor = Color.DarkGray;
            lbWater.AutoSize = true;
            lbWater.Cursor = Cursors.IBeam;
            // A click on the placeholder is passed to the text box so typing can start there.
            lbWater.Click += delegate (object sender, EventArgs e) { tb.Focus(); };
            tb.TextChanged += delegate (object sender, EventArgs e) { ShowWater(); };
            tb.Enter += delegate (object sender, EventArgs e) { BackgroundImage = enterImage; };
            tb.Leave += delegate (object sender, EventArgs e) { BackgroundImage = leaveImage; };
            tb.KeyPress += delegate (object sender, KeyPressEventArgs e)
            {
                if (WKeyPress != null)
                {
                    // The subscriber gets the same event arguments, so setting e.Handled still
                    // stops the character from reaching the inner box.
                    WKeyPress(this, e);
                }
            };
            // Added before the box, so the label sits in front of it in z-order.
            Controls.Add(lbWater);
            Controls.Add(tb);
        }

        public Image EnterImage
        {
            get { return enterImage; }
            // Applied at once only if it matches the current focus state; otherwise it waits for
            // the next Enter or Leave.
            set { enterImage = value; if (tb.Focused) BackgroundImage = value; }
        }

        public Image LeaveImage
        {
            get { return leaveImage; }
            set { leaveImage = value; if (!tb.Focused) BackgroundImage = value; }
        }

        public string WaterText
        {
            get { return lbWater.Text; }
            set { lbWater.Text = value; ShowWater(); }
        }

        public Font WaterFont
        {
            get { return tb.Font; }
            // Both fonts are set and then the layout is recomputed, because a new font changes the
            // box height used for vertical centring.
            set { tb.Font = value; lbWater.Font = value; LayoutBox(); }
        }

        public Color WBackColor
        {
            get { return tb.BackColor; }
            set { tb.BackColor = value; lbWater.BackColor = value; BackColor = value; }
        }

        public int MaxLength
        {
            get { return tb.MaxLength; }
            set { tb.MaxLength = value; }
        }

        public char PasswordChar
        {
            get { return tb.PasswordChar; }
            set { tb.PasswordChar = value; }
        }

        public bool ReadOnly
        {
            get { return tb.ReadOnly; }
            set { tb.ReadOnly = value; }
        }

        /// <summary>
        /// Reads and writes the inner box, so setting Text also fires its TextChanged and refreshes
        /// the placeholder.
        /// </summary>
        public override string Text
        {
            get { return tb.Text; }
            set { tb.Text = value; }
        }

        /// <summary>
        /// Hides Control.Focus so callers focus the inner box. A call made through a Control-typed
        /// reference still reaches the base method.
        /// </summary>
        public new bool Focus()
        {
            return tb.Focus();
        }

        private void ShowWater()
        {
            lbWater.Visible = tb.Text == "" && !string.IsNullOrEmpty(lbWater.Text);
        }

        private void LayoutBox()
        {
            // For example, Height 40 and a 21-pixel box give y 9. The box keeps 10 pixels of
            // margin on each side, and the placeholder starts 2 pixels further left.
            tb.Location = new Point(10, (Height - tb.Height) / 2);
            tb.Width = Width - 20;
            lbWater.Location = new Point(8, (Height - lbWater.Height) / 2);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutBox();
        }
    }
}
