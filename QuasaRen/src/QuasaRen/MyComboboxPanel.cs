/*
 * Builds a scrollable server drop-down. MyComboboxPanel holds the rows, and each MyComboboxItem
 * row either selects itself through the panel's SelectItem or removes itself from its parent. A
 * text click reaches SelectItem, which stores the text and raises the panel's own TextChanged
 * event. The panel's VerticalScroll is a small adapter over AutoScrollPosition. MyMenustrip is a
 * one-item menu that calls its FrmMain host before normal click handling.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuasaRen
{
    /// <summary>
    /// 服务器下拉列表：选中一项时设置 Text 并触发 TextChanged
    /// </summary>
    public class MyComboboxPanel : Panel
    {
        public delegate void TextChangedHandler(object sender, EventArgs e);
        /// <summary>
        /// Hides Control.TextChanged: handlers attached through a MyComboboxPanel reference fire
        /// only from SelectItem, not on every Text change.
        /// </summary>
        public new event TextChangedHandler TextChanged;

        private PanelScroll scroll;

        public MyComboboxPanel()
        {
            scroll = new PanelScroll(this);
        }

        //同 .NET：AutoScroll 时设置 Minimum/Maximum 不起作用（Mono 会改滚动条的范围，之后 Value = 0 出错）
        public new PanelScroll VerticalScroll
        {
            get { return scroll; }
        }

        public class PanelScroll
        {
            private MyComboboxPanel panel;

            public PanelScroll(MyComboboxPanel panel)
            {
                this.panel = panel;
            }

            public int Value
            {
                // AutoScrollPosition.Y is negative when scrolled, so it is negated: 40 pixels down
                // gives Y = -40 and Value = 40. The setter takes the positive offset.
                get { return -panel.AutoScrollPosition.Y; }
                set { panel.AutoScrollPosition = new Point(0, value); }
            }

            public int Minimum
            {
                get { return 0; }
                set { }
            }

            public int Maximum
            {
                // Reports the full content height rather than a scroll limit, and Minimum is fixed
                // at 0; assignments to either are ignored.
                get { return panel.DisplayRectangle.Height; }
                set { }
            }
        }

        //选中一项
        public void SelectItem(string text)
        {
            this.Text = text;
            if (TextChanged != null)
            {
                TextChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// 下拉列表的一项：点文字选中，点 × 移除
    /// </summary>
    public class MyComboboxItem : UserControl
    {
        public string UserText = null;
        public int ControlIndex = 0;
        private Label lbText = new Label();
        private Label lbDel = new Label();

        public MyComboboxItem(string text, int index)
        {
            UserText = text;
            ControlIndex = index;
            this.Size = new Size(180, 25);
            this.BackColor = Color.White;
            lbText.Text = text;
            lbText.Dock = DockStyle.Fill;
            lbText.TextAlign = ContentAlignment.MiddleLeft;
            lbText.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            lbText.Cursor = Cursors.Hand;
            lbText.Click += new EventHandler(lbText_Click);
            lbText.MouseEnter += delegate (object sender, EventArgs e) { BackColor = Color.FromArgb(230, 244, 220); };
            lbText.MouseLeave += delegate (object sender, EventArgs e) { BackColor = Color.White; };
            lbDel.Text = "×";
            lbDel.Dock = DockStyle.Right;
            lbDel.Width = 25;
            lbDel.TextAlign = ContentAlignment.MiddleCenter;
            lbDel.Cursor = Cursors.Hand;
            lbDel.Click += new EventHandler(lbDel_Click);
            // Docking is laid out from the last-added control first, so lbDel claims its 25-pixel
            // strip on the right before lbText fills what is left.
            Controls.Add(lbText);
            Controls.Add(lbDel);
        }

        private void lbText_Click(object sender, EventArgs e)
        {
            // Selection works only when the row sits directly in a MyComboboxPanel; under any
            // other parent the click does nothing.
            MyComboboxPanel panel = Parent as MyComboboxPanel;
            if (panel != null)
            {
                panel.SelectItem(UserText);
            }
        }

        private void lbDel_Click(object sender, EventArgs e)
        {
            if (Parent != null)
            {
                // Only detaches the row; no selection or TextChanged event is raised.
                Parent.Controls.Remove(this);
            }
        }
    }

    /// <summary>
    /// 问号下拉菜单
    /// </summary>
    public class MyMenustrip : MenuStrip
    {
        public ToolStripMenuItem 设置ToolStripMenuItem = new ToolStripMenuItem();

        public MyMenustrip()
        {
            this.Dock = DockStyle.None;
            this.AutoSize = false;
            this.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            设置ToolStripMenuItem.Text = "设置";
            设置ToolStripMenuItem.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            Items.Add(设置ToolStripMenuItem);
        }

        //点菜单项后收起菜单
        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            FrmMain frm = FindForm() as FrmMain;
            if (frm != null)
            {
                frm.Hidepbissue_img();
            }
            // Hidepbissue_img runs before the base call, so it happens ahead of the ItemClicked
            // handlers that the base method raises. It is skipped when the strip is not on a
            // FrmMain.
            base.OnItemClicked(e);
        }
    }
}
