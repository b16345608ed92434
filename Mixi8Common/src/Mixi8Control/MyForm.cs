/*
 * Gives borderless WinForms dialogs a shared look. MyForm draws a 40-pixel green title label
 * docked at the top, with a clickable close mark at its right end. FrmMsgYes and FrmMsgYesOrNo
 * place a message and buttons on it and end through DialogResult. FrmDiv is a half-transparent
 * black form laid over an owner's bounds to shade it while a dialog is shown. MyPanel only presets
 * a transparent, stretched background.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Mixi8Control
{
    /// <summary>
    /// 无边框窗体：顶部绿色标题栏，右侧关闭按钮
    /// </summary>
    public class MyForm : Form
    {
        private Label lbTitle = new Label();
        private Label lbClose = new Label();

        public MyForm()
        {
            // Without a border the system caption and close box are gone, so the title label and
            // the × label take their place.
            this.FormBorderStyle = FormBorderStyle.None;
            this.BackColor = Color.White;
            this.ShowInTaskbar = false;
            lbTitle.Dock = DockStyle.Top;
            lbTitle.Height = 40;
            lbTitle.BackColor = Color.FromArgb(101, 181, 45);
            lbTitle.ForeColor = Color.White;
            lbTitle.Font = new Font("微软雅黑", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            lbTitle.TextAlign = ContentAlignment.MiddleLeft;
            lbClose.Dock = DockStyle.Right;
            lbClose.Width = 40;
            lbClose.Text = "×";
            lbClose.TextAlign = ContentAlignment.MiddleCenter;
            lbClose.Cursor = Cursors.Hand;
            lbClose.Click += new EventHandler(lbClose_Click);
            // The close label is a child of the title label, so right docking puts it inside the
            // bar's right end.
            lbTitle.Controls.Add(lbClose);
            this.Controls.Add(lbTitle);
        }

        /// <summary>
        /// 标题为空时显示窗体的 Text
        /// </summary>
        public void Init(string title)
        {
            // Call this after Text is set, because the label copies Text at this moment and does
            // not follow later changes. For example, Init("") on a form whose Text is 提示 shows 提示.
            lbTitle.Text = title == "" ? this.Text : title;
        }

        private void lbClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }

    public class MyPanel : Panel
    {
        public MyPanel()
        {
            this.BackColor = Color.Transparent;
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }
    }

    /// <summary>
    /// 半透明遮罩，盖住所属窗体
    /// </summary>
    public class FrmDiv : Form
    {
        public FrmDiv(Form owner)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.BackColor = Color.Black;
            this.Opacity = 0.5;
            // The bounds are copied once, so the shade does not follow the owner if it moves or
            // resizes afterwards.
            this.Bounds = owner.Bounds;
        }
    }

    /// <summary>
    /// 提示框：确定返回 Yes
    /// </summary>
    public class FrmMsgYes : MyForm
    {
        protected Label lbMsg = new Label();
        protected MyButton btnYes = new MyButton();

        public FrmMsgYes(string msg)
        {
            this.Text = "提示";
            this.ClientSize = new Size(400, 220);
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            lbMsg.Text = msg;
            lbMsg.ForeColor = Color.Black;
            lbMsg.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Pixel);
            lbMsg.Location = new Point(20, 55);
            lbMsg.Size = new Size(360, 100);
            lbMsg.TextAlign = ContentAlignment.MiddleCenter;
            btnYes.Text = "确定";
            btnYes.Size = new Size(100, 40);
            btnYes.Location = new Point(150, 165);
            // Clicking the button sets the form's DialogResult to Yes, which ends a modal
            // ShowDialog. AcceptButton makes Enter do the same.
            btnYes.DialogResult = DialogResult.Yes;
            this.Controls.Add(lbMsg);
            this.Controls.Add(btnYes);
            this.AcceptButton = btnYes;
            // Runs last so the title label picks up the Text set above.
            Init("");
        }
    }

    /// <summary>
    /// 询问框：确定返回 Yes，取消返回 No
    /// </summary>
    public class FrmMsgYesOrNo : FrmMsgYes
    {
        protected MyButton btnNo = new MyButton();

        public FrmMsgYesOrNo(string msg) : base(msg)
        {
            // Moves the inherited Yes button left so the two 100-wide buttons sit side by side at
            // x 80 and 220 in the 400-wide client area.
            btnYes.Location = new Point(80, 165);
            btnNo.Text = "取消";
            btnNo.Size = new Size(100, 40);
            btnNo.Location = new Point(220, 165);
            btnNo.BackColor = Color.FromArgb(189, 189, 189);
            btnNo.DialogResult = DialogResult.No;
            this.Controls.Add(btnNo);
            // CancelButton makes Esc return No.
            this.CancelButton = btnNo;
        }
    }
}
