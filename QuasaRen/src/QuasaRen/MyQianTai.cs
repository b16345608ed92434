/*
 * Provides the front-desk login panel and a shared QR-code page layout. MyQianTai lays out a user
 * name box, a password box and an on-screen keypad. Every keypad button goes to key_Click, which
 * acts according to the button's Tag and writes into tbCurrent, the box last entered or chosen
 * with the switch key. Login checks both boxes and sends a check request to the selected server.
 * On status 200 it opens the browser on the server's login URL; otherwise it shows the error under
 * the boxes. MyQrPanel places a caption and a 200×200 picture box for its three subclasses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mixi8Common;
using Mixi8Control;
using GarbeFen;

namespace QuasaRen
{
    /// <summary>
    /// 后台管理（未用）
    /// </summary>
    public class MyHouTai : UserControl
    {
    }

    /// <summary>
    /// 前台收银：用户名、密码和小键盘（panel1，Tag 0 大键 1 小键 2 删除 3 确定 4 切换），登录后打开前台页面
    /// </summary>
    public class MyQianTai : UserControl
    {
        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
        private TextBox tbUser = new TextBox();
        private TextBox tbPwd = new TextBox();
        /// <summary>
        /// The box the keypad writes into. Each box's Enter handler and the switch key keep it up
        /// to date, and it starts on the user name box.
        /// </summary>
        private TextBox tbCurrent = null;
        private Label lbInfo = new Label();
        public LabelTx lbInfo1;
        public Panel panel1 = new Panel();

        public MyQianTai()
        {
            lbInfo1 = new LabelTx(components);
            Font font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
            AddLabel("用户名：", 40, 100, font);
            AddLabel("密  码：", 40, 150, font);
            tbUser.Font = font;
            tbUser.Location = new Point(120, 97);
            tbUser.Size = new Size(170, 30);
            tbUser.KeyPress += new KeyPressEventHandler(tbUser_KeyPress);
            tbUser.Enter += delegate (object sender, EventArgs e) { tbCurrent = tbUser; };
            tbPwd.Font = font;
            tbPwd.Location = new Point(120, 147);
            tbPwd.Size = new Size(170, 30);
            tbPwd.PasswordChar = '●';
            tbPwd.KeyPress += new KeyPressEventHandler(tbPwd_KeyPress);
            tbPwd.Enter += delegate (object sender, EventArgs e) { tbCurrent = tbPwd; };
            tbCurrent = tbUser;
            lbInfo.AutoSize = true;
            lbInfo.BackColor = Color.Transparent;
            lbInfo.ForeColor = Color.Red;
            lbInfo.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Pixel);
            lbInfo.Location = new Point(40, 200);
            lbInfo.Visible = false;
            lbInfo1.BackColor = Color.Transparent;
            lbInfo1.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Pixel);
            lbInfo1.ForeColor = SystemColors.ControlDark;
            lbInfo1.Location = new Point(15, 330);
            lbInfo1.Size = new Size(545, 0);
            panel1.BackColor = Color.Transparent;
            panel1.BackgroundImageLayout = ImageLayout.Stretch;
            panel1.Location = new Point(320, 30);
            panel1.Size = new Size(225, 275);
            for (int i = 1; i <= 9; i++)
            {
                // Lays digits 1–9 in a 3×3 grid with 75-pixel columns and 55-pixel rows. For the
                // digit 5, i - 1 = 4 gives x = (4 % 3) × 75 = 75 and y = (4 / 3) × 55 = 55.
                AddKey(i.ToString(), "1", ((i - 1) % 3) * 75, ((i - 1) / 3) * 55, 70);
            }
            // The bottom rows use double-width keys: 0 and 确定 are 145 wide, covering two 70-pixel
            // columns plus the 5-pixel gap.
            AddKey("0", "0", 0, 165, 145);
            AddKey("删除", "2", 150, 165, 70);
            AddKey("切换", "4", 0, 220, 70);
            AddKey("确定", "3", 75, 220, 145);
            Controls.Add(tbUser);
            Controls.Add(tbPwd);
            Controls.Add(lbInfo);
            Controls.Add(lbInfo1);
            Controls.Add(panel1);
        }

        private void AddLabel(string text, int x, int y, Font font)
        {
            Label lb = new Label();
            lb.Text = text;
            lb.AutoSize = true;
            lb.BackColor = Color.Transparent;
            lb.Font = font;
            lb.Location = new Point(x, y);
            Controls.Add(lb);
        }

        private void AddKey(string text, string tag, int x, int y, int width)
        {
            ImageButton key = new ImageButton();
            key.Text = text;
            key.Tag = tag;
            key.Font = new Font("微软雅黑", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
            key.ForeColor = Color.FromArgb(51, 51, 51);
            key.Cursor = Cursors.Hand;
            key.Location = new Point(x, y);
            key.Size = new Size(width, 50);
            key.Click += new EventHandler(key_Click);
            panel1.Controls.Add(key);
        }

        public void GetFocus()
        {
            tbUser.TabIndex = 0;
            tbUser.Focus();
        }

        private void key_Click(object sender, EventArgs e)
        {
            ImageButton key = (ImageButton)sender;
            // The Tag, not the caption, picks the action, so digits (Tag "1") and zero (Tag "0")
            // share the append branch.
            switch (key.Tag.ToString())
            {
                case "0":
                case "1":
                    tbCurrent.Text += key.Text;
                    break;
                case "2":
                    // Delete on an empty box is ignored instead of calling Substring with a
                    // negative length.
                    if (tbCurrent.Text.Length > 0)
                    {
                        tbCurrent.Text = tbCurrent.Text.Substring(0, tbCurrent.Text.Length - 1);
                    }
                    break;
                case "3":
                    Login();
                    // Returns before the refocus below, so the focus Login chooses is kept.
                    return;
                case "4":
                    // Toggles between the two boxes; it changes only the target, not the text.
                    tbCurrent = tbCurrent == tbUser ? tbPwd : tbUser;
                    break;
            }
            tbCurrent.Focus();
            // Puts the caret after the last character, so keyboard typing continues where the
            // keypad left off.
            tbCurrent.SelectionStart = tbCurrent.Text.Length;
        }

        //校验用户名密码，通过后打开前台页面
        private void Login()
        {
            // Checks run in order and stop at the first blank box, focusing it. The password is
            // tested trimmed but sent as typed, while the user name is trimmed in both places.
            if (tbUser.Text.Trim() == "")
            {
                tbUser.Focus();
            }
            else if (tbPwd.Text.Trim() == "")
            {
                tbPwd.Focus();
            }
            else if (Forms.Instance().SelIp != "")
            {
                // Reached only when a server is selected; with SelIp empty, Login does nothing.
                // Both values go through Uri.EscapeDataString, so characters such as & or spaces
                // stay inside their query parameter.
                string address = "http://" + Forms.Instance().SelIp + Forms.Instance().PortValue + "/canyin-main/login/clientLogin?u=" + Uri.EscapeDataString(tbUser.Text.Trim()) + "&p=" + Uri.EscapeDataString(tbPwd.Text) + "&type=check&to=main";
                string result = "";
                if (GetServiceIP.Instance().AsynchronousGetUrlInfo(address, ref result, true, 20))
                {
                    RestInfo restModel = new RestInfo();
                    GetJson.GetTransformData<RestInfo>(result, ref restModel, address);
                    // Any status other than the string "200" counts as a rejection, and the
                    // server's message is shown as is.
                    if (restModel.statusCode != "200")
                    {
                        lbInfo.Text = restModel.message;
                        lbInfo.Visible = true;
                    }
                    else
                    {
                        lbInfo.Visible = false;
                        // The browser URL carries the same credentials as the check request but
                        // uses the urlLogin path and has no type=check.
                        Forms.Instance().OpenBrower("http://" + Forms.Instance().SelIp + Forms.Instance().PortValue + "/canyin-main/login/urlLogin?u=" + Uri.EscapeDataString(tbUser.Text.Trim()) + "&p=" + Uri.EscapeDataString(tbPwd.Text) + "&to=main");
                    }
                }
                else
                {
                    // When the request call returns false, the message says the front-desk service
                    // is unavailable and ShowInfo1 is called on the main form.
                    lbInfo.Text = "前台服务不可用，请到服务管理开启！";
                    lbInfo.Visible = true;
                    Forms.Instance().ShowInfo1(Forms.Instance().MyFrmMain, 1);
                }
            }
        }

        private void tbUser_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 32 is a space; marking it handled keeps spaces out of the user name.
            if (e.KeyChar == 32)
            {
                e.Handled = true;
            }
            // Enter (13) moves on to the password box, where a further Enter starts Login.
            if (e.KeyChar == 13)
            {
                tbPwd.Focus();
            }
        }

        private void tbPwd_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                Login();
            }
        }
    }

    /// <summary>
    /// 带二维码的功能页：说明文字 lbInfo1，二维码 pictureBox1
    /// </summary>
    public class MyQrPanel : UserControl
    {
        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
        public LabelTx lbInfo1;
        public PictureBox pictureBox1 = new PictureBox();

        public MyQrPanel()
        {
            lbInfo1 = new LabelTx(components);
            pictureBox1.Location = new Point(187, 50);
            pictureBox1.Size = new Size(200, 200);
            pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox1.BackColor = Color.White;
            lbInfo1.BackColor = Color.Transparent;
            lbInfo1.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Pixel);
            lbInfo1.ForeColor = SystemColors.ControlDark;
            lbInfo1.Location = new Point(15, 290);
            lbInfo1.Size = new Size(545, 0);
            Controls.Add(pictureBox1);
            Controls.Add(lbInfo1);
        }
    }

    //点餐宝
    public class MyDianCan : MyQrPanel
    {
    }

    //自助点餐
    public class MyZiZhu : MyQrPanel
    {
    }

    //电子菜谱
    public class MyCaiPu : MyQrPanel
    {
    }
}
