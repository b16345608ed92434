/*
 * Runs the cloud-account sign-up form: phone number, SMS code and password boxes, a get-code
 * button with a 60-second countdown, and a register button. btnGetCode_Click validates the number,
 * locks the button, starts timer1 and requests a code; if the request fails, StopGetCode unlocks
 * the button at once. btnOK_Click validates all three fields in order and sends the registration.
 * On status 200 it stops the countdown and passes the trimmed values to the parent
 * MyCloudAccountBound's QuickBound. Init clears the fields and the message and sets the boxes'
 * images.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mixi8Common;
using Mixi8Control;
using Mixi8Resources;

namespace QuasaRen
{
    /// <summary>
    /// 注册云账号：注册成功后把手机号、验证码和密码交给绑定页（MyCloudAccountBound.QuickBound）
    /// </summary>
    public class MyRegister : UserControl
    {
        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
        private WaterTextBox tbUser = new WaterTextBox();
        private WaterTextBox tbCode = new WaterTextBox();
        private WaterTextBox tbPwd = new WaterTextBox();
        private MyButton btnGetCode = new MyButton();
        private MyButton btnOK = new MyButton();
        private LabelTx lbInfo;
        private Timer timer1;
        /// <summary>
        /// Seconds left on the countdown; StopGetCode puts it back to 60.
        /// </summary>
        private int second = 60;

        public MyRegister()
        {
            lbInfo = new LabelTx(components);
            timer1 = new Timer(components);
            this.Size = new Size(840, 439);
            Label lbTitle = AddLabel("注册账号", 0, 30);
            lbTitle.AutoSize = false;
            lbTitle.Size = new Size(840, 56);
            lbTitle.TextAlign = ContentAlignment.MiddleCenter;
            lbTitle.ForeColor = Color.FromArgb(101, 181, 45);
            lbTitle.Font = new Font("微软雅黑", 36F, FontStyle.Regular, GraphicsUnit.Pixel);
            AddLabel("账号：", 158, 114);
            AddLabel("验证码：", 140, 174);
            AddLabel("密码：", 158, 234);
            // Maximum lengths are 11 for the phone number, matching the check in CheckMobile, 6
            // for the code and 20 for the password.
            AddBox(tbUser, "请输入手机号", 11, 110);
            AddBox(tbCode, "请输入验证码", 6, 170);
            AddBox(tbPwd, "请设置密码", 20, 230);
            tbCode.Width = 200;
            tbPwd.PasswordChar = '●';
            btnGetCode.Text = "获取验证码";
            btnGetCode.Location = new Point(458, 170);
            btnGetCode.Size = new Size(110, 44);
            btnGetCode.Click += new EventHandler(btnGetCode_Click);
            lbInfo.ForeColor = Color.Red;
            lbInfo.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Pixel);
            lbInfo.Location = new Point(252, 280);
            lbInfo.Size = new Size(383, 0);
            btnOK.Text = "立即注册";
            btnOK.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
            btnOK.Location = new Point(252, 320);
            btnOK.Size = new Size(315, 50);
            btnOK.Click += new EventHandler(btnOK_Click);
            timer1.Interval = 1000;
            timer1.Tick += new EventHandler(timer1_Tick);
            Controls.Add(btnGetCode);
            Controls.Add(lbInfo);
            Controls.Add(btnOK);
        }

        private Label AddLabel(string text, int x, int y)
        {
            Label lb = new Label();
            lb.Text = text;
            lb.AutoSize = true;
            lb.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Pixel);
            lb.Location = new Point(x, y);
            Controls.Add(lb);
            return lb;
        }

        private void AddBox(WaterTextBox tb, string waterText, int maxLength, int y)
        {
            tb.WaterFont = new Font("微软雅黑", 20F, FontStyle.Regular, GraphicsUnit.Pixel);
            tb.WBackColor = Color.White;
            tb.WaterText = waterText;
            tb.MaxLength = maxLength;
            tb.Location = new Point(252, y);
            tb.Size = new Size(316, 44);
            Controls.Add(tb);
        }

        public void Init()
        {
            tbUser.Text = "";
            tbCode.Text = "";
            tbPwd.Text = "";
            lbInfo.Text = "";
            tbUser.LeaveImage = ImageResources.InPut_1;
            tbUser.EnterImage = ImageResources.InPut_2;
            tbCode.LeaveImage = ImageResources.InPut_1;
            tbCode.EnterImage = ImageResources.InPut_2;
            tbPwd.LeaveImage = ImageResources.InPut_1;
            tbPwd.EnterImage = ImageResources.InPut_2;
        }

        private bool CheckMobile()
        {
            long n;
            // Requires exactly 11 characters after trimming that also parse as a long. For
            // example, 12345678901 passes, a 10-digit number fails on length and 1234567890a fails
            // to parse.
            if (tbUser.Text.Trim().Length != 11 || !long.TryParse(tbUser.Text.Trim(), out n))
            {
                lbInfo.Text = "请输入注册人手机号";
                tbUser.Focus();
                return false;
            }
            return true;
        }

        private void btnGetCode_Click(object sender, EventArgs e)
        {
            if (!CheckMobile())
            {
                return;
            }
            lbInfo.Text = "";
            btnGetCode.BackColor = ColorTranslator.FromHtml("#e4e4e4");
            btnGetCode.Enabled = false;
            // The countdown starts before the request, so the button stays locked while the
            // request runs; the failure branch below undoes this.
            timer1.Enabled = true;
            string Url = GetMixi8Link.createMixi8Link(Forms.Instance().getIdentifyingCodeUrl + "?identifyingCodeType=1&terminalType=1&mobile=" + tbUser.Text.Trim());
            RestInfo myRestInfo = GetServiceIP.Instance().GetUrlRestInfo(Url, 10);
            if (myRestInfo.statusCode != "200")
            {
                StopGetCode();
                lbInfo.Text = myRestInfo.message;
            }
        }

        private void StopGetCode()
        {
            // Resets every part of the countdown state, so a later click starts again from 60.
            second = 60;
            timer1.Enabled = false;
            btnGetCode.Text = "获取验证码";
            btnGetCode.BackColor = ColorTranslator.FromHtml("#65b52d");
            btnGetCode.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            second--;
            // Decrements first, so the first tick after a click shows 59. PadLeft keeps two
            // digits, so 9 shows as 09.
            btnGetCode.Text = "重新获取(" + second.ToString().PadLeft(2, '0') + ")";
            // After 60 one-second ticks the count reaches 0 and the button is unlocked.
            if (second == 0)
            {
                StopGetCode();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!CheckMobile())
            {
                return;
            }
            // Checks run phone, then code, then password, and stop at the first failure, showing
            // its message and focusing that box.
            if (tbCode.Text.Trim() == "")
            {
                lbInfo.Text = "请输入验证码";
                tbCode.Focus();
                return;
            }
            if (tbPwd.Text.Trim() == "")
            {
                lbInfo.Text = "请设置密码";
                tbPwd.Focus();
                return;
            }
            lbInfo.Text = "";
            // Code and password are escaped for the query and sent trimmed, the same trimmed
            // values later passed to QuickBound.
            string Url = GetMixi8Link.createMixi8Link(Forms.Instance().getRegisterUrl + "?mobile=" + tbUser.Text.Trim()
                + "&mobileCode=" + Uri.EscapeDataString(tbCode.Text.Trim()) + "&pwd=" + Uri.EscapeDataString(tbPwd.Text.Trim()));
            RestInfo myRestInfo = GetServiceIP.Instance().GetUrlRestInfo(Url, 10);
            if (myRestInfo.statusCode != "200")
            {
                // On failure the countdown is left running and only the server's message is shown.
                lbInfo.Text = myRestInfo.message;
                return;
            }
            StopGetCode();
            // The hand-off needs this form to sit directly in a MyCloudAccountBound; under any
            // other parent, registration succeeds with no further step.
            MyCloudAccountBound bound = Parent as MyCloudAccountBound;
            if (bound != null)
            {
                bound.QuickBound(tbUser.Text.Trim(), tbCode.Text.Trim(), tbPwd.Text.Trim());
            }
        }
    }
}
