/*
 * A login panel: a user name box, a password box and a button check the credentials against a
 * server at the selected address, then open a browser on a report page. Enter in the user box
 * moves focus to the password box, and Enter in the password box runs the button's click handler
 * directly. The handler builds a check URL from Forms.Instance().SelIp and PortValue and fetches
 * it with a 20 timeout. It parses the reply into a RestInfo, shows the server's message on a
 * non-"200" status, and otherwise launches the browser and disables the button for two seconds. If
 * the request fails, it shows an error text and calls ShowInfo1 on the main form.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Mixi8Common;
using System.Threading;
using Mixi8Control;
using System.Data;
using GarbeFen;

namespace QuasaRen
{
    public class MyZhiNeng : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox tbUser;
        private TextBox tbPwd;
        public LabelTx lbInfo1;
        private Label lbInfo;
        private MyButton button1;

        public MyZhiNeng()
        {
            InitializeComponent();
            // ResizeRedraw repaints the whole control on each resize, and AllPaintingInWmPaint
            // with DoubleBuffer draws through an off-screen buffer; UpdateStyles applies the new
            // styles at once.
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer, true);
            this.UpdateStyles();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tbUser = new TextBox();
            this.tbPwd = new TextBox();
            this.lbInfo1 = new LabelTx(this.components);
            this.lbInfo = new Label();
            this.button1 = new MyButton();
            this.SuspendLayout();
            // 
            // tbUser
            // 
            this.tbUser.BorderStyle = BorderStyle.None;
            this.tbUser.Font = new Font("微软雅黑", 15F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.tbUser.Location = new Point(213, 118);
            this.tbUser.Name = "tbUser";
            this.tbUser.Size = new Size(188, 20);
            this.tbUser.TabIndex = 201;
            this.tbUser.KeyPress += new KeyPressEventHandler(this.tbUser_KeyPress);
            // 
            // tbPwd
            // 
            this.tbPwd.BorderStyle = BorderStyle.None;
            this.tbPwd.Font = new Font("微软雅黑", 15F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.tbPwd.Location = new Point(214, 161);
            this.tbPwd.Name = "tbPwd";
            this.tbPwd.PasswordChar = '●';
            this.tbPwd.Size = new Size(187, 20);
            this.tbPwd.TabIndex = 1;
            this.tbPwd.KeyPress += new KeyPressEventHandler(this.tbPwd_KeyPress);
            // 
            // lbInfo1
            // 
            this.lbInfo1.BackColor = Color.Transparent;
            this.lbInfo1.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lbInfo1.ForeColor = SystemColors.ControlDark;
            this.lbInfo1.LineDistance = 5;
            this.lbInfo1.Location = new Point(15, 325);
            this.lbInfo1.Name = "lbInfo1";
            this.lbInfo1.Size = new Size(530, 0);
            this.lbInfo1.TabIndex = 4;
            // 
            // lbInfo
            // 
            this.lbInfo.AutoSize = true;
            this.lbInfo.BackColor = Color.Transparent;
            this.lbInfo.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.lbInfo.ForeColor = Color.Red;
            this.lbInfo.Location = new Point(182, 218);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new Size(159, 20);
            this.lbInfo.TabIndex = 6;
            this.lbInfo.Text = "用户名和密码错误！！";
            this.lbInfo.Visible = false;
            // 
            // button1
            // 
            this.button1.BackColor = Color.FromArgb(101, 181, 45);
            this.button1.Cursor = Cursors.Hand;
            this.button1.FlatAppearance.BorderColor = Color.FromArgb(101, 181, 45);
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = Color.FromArgb(113, 204, 51);
            this.button1.FlatAppearance.MouseOverBackColor = Color.FromArgb(113, 204, 51);
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(176, 250);
            this.button1.Name = "button1";
            this.button1.Size = new Size(231, 45);
            this.button1.TabIndex = 10014;
            this.button1.Text = "登录";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // MyZhiNeng
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.lbInfo1);
            this.Controls.Add(this.tbPwd);
            this.Controls.Add(this.tbUser);
            this.Name = "MyZhiNeng";
            this.Size = new Size(574, 401);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public void GetFocus()
        {
            // Puts tbUser first in the tab order before focusing it.
            tbUser.TabIndex = 0;
            tbUser.Focus();
            this.Focus();
        }

        private async void button1_Click(object sender, EventArgs e)
        {
            // A blank field only receives focus and no request is sent; the password is trimmed
            // just for this test and is sent untrimmed.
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
                // PortValue is joined straight after the IP, so any ':' separator has to be part
                // of PortValue; EscapeDataString keeps characters such as '&' or '=' in the
                // credentials from breaking the query.
                string address = "http://" + Forms.Instance().SelIp + Forms.Instance().PortValue + "/canyin-main/login/clientLogin?u=" + Uri.EscapeDataString(tbUser.Text.Trim()) + "&p=" + Uri.EscapeDataString(tbPwd.Text) + "&type=check&to=main";
                string result = "";

                // Returns whether the request succeeded and fills result by reference.
                if (GetServiceIP.Instance().AsynchronousGetUrlInfo(address, ref result, isHandlerMsg:true,timeout:20))
                {
                    RestInfo restModel = new RestInfo();
                    GetJson.GetTransformData<RestInfo>(result, ref restModel, address);
                    // Any status code other than "200", including an empty one, shows the server's
                    // message in place of the default text.
                    if (restModel.statusCode != "200")
                    {
                        this.lbInfo.Text = restModel.message;
                        this.lbInfo.Visible = true;
                    }
                    else
                    {
                        string url = "http://" + Forms.Instance().SelIp + Forms.Instance().PortValue + "/canyin-main/login/urlLogin?u=" + Uri.EscapeDataString(tbUser.Text.Trim()) + "&p=" + Uri.EscapeDataString(tbPwd.Text) + "&to=report";
                        lbInfo.Visible = false;
                        // The await hands the UI thread back, so the window stays responsive while
                        // clicks on the disabled button are ignored for 2000 ms.
                        button1.Enabled = false;
                        Forms.Instance().OpenBrower(url);

                        await System.Threading.Tasks.Task.Delay(2000);
                        button1.Enabled = true;
                    }
                }
                else
                {
                    lbInfo.Text = "后台服务不可用，请到服务管理开启！";
                    lbInfo.Visible = true;

                    Forms.Instance().ShowInfo1(Forms.Instance().MyFrmMain, 2);
                }
            }
        }

        private void tbUser_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 32 is a space, which is swallowed so it never enters the user name; 13 is Enter.
            if (e.KeyChar == 32)
            {
                e.Handled = true;
            }

            if (e.KeyChar == 13)
            {
                tbPwd.Focus();
            }
        }
        private void tbPwd_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                // Null sender and args are acceptable because the handler reads neither.
                button1_Click(null, null);
            }
        }
    }
}
