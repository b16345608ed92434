/*
 * Binds a restaurant account to a phone number that has been checked with an SMS code, and can
 * switch to a register panel that sits in the same spot. Requesting a code checks the number,
 * disables the button, starts a one-second countdown and sends the request on a thread-pool
 * thread. Failures are sent back to the UI thread, which resets the countdown. Binding asks the
 * server for the restaurants tied to the phone and code, then has the user confirm or pick one. It
 * then shows a bind dialog and, on success, asks the main form to hide this control. QuickBound
 * fills both fields and runs the same bind path.
 */
using Mixi8Common;
using Mixi8Control;
using Mixi8Resources;
using GarbeFen;
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace QuasaRen
{
    public partial class MyCloudAccountBound : UserControl
    {
        /// <summary>
        /// Created in the constructor at the same location as myPanel5, so the two overlap;
        /// label3_Click decides which one is in front.
        /// </summary>
        private MyRegister pnlMyRegister = null;
        /// <summary>
        /// Seconds left in the code countdown; timer1_Tick decrements it and StopGetCode sets it
        /// back to 60.
        /// </summary>
        private int second = 60;
        /// <summary>
        /// Set by QuickBound and cleared to empty whenever label3 switches panels.
        /// </summary>
        private string pwd = "";

        public MyCloudAccountBound()
        {
            InitializeComponent();

            myPanel3.BackgroundImage = ImageResources.CloudAccountBound_top;
            lbVersion.Text = Mixi8Config.SofteWareName + " V" + Mixi8Config.VersionNum;
            lbVersion.Visible = false;
            btnOK.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FFF");
            btnGetCode.ForeColor = System.Drawing.ColorTranslator.FromHtml("#FFF");
            tbUser.LeaveImage = ImageResources.InPut_1;
            tbUser.EnterImage = ImageResources.InPut_2;
            tbCode.LeaveImage = ImageResources.InPut_1;
            tbCode.EnterImage = ImageResources.InPut_2;
            // Init runs before the panel is added; SendToBack below keeps the bind form visible
            // when the control first shows.
            pnlMyRegister = new MyRegister();
            pnlMyRegister.Init();
            pnlMyRegister.Location = new System.Drawing.Point(0, 161);
            Controls.Add(pnlMyRegister);
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            UpdateStyles();
            pnlMyRegister.SendToBack();
        }
        /// <summary>
        /// 获得控件焦点
        /// </summary>
        public void GetFocus()
        {
            // Making tbUser first in tab order before focusing it means tabbing starts from the
            // phone field.
            tbUser.TabIndex = 0;
            tbUser.Focus();
            Focus();
        }
        /// <summary>
        /// 开始绑定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The trimmed phone must be exactly 11 characters; "1380013800" (10 chars) is rejected
            // here.
            if (tbUser.Text.Trim() == "" || tbUser.Text.Trim().Length != 11)
            {
                lbInfo1.Visible = true;
                lbInfo1.Text = "请输入注册人手机号";
                tbUser.Focus();
                return;
            }
            else
            {
                try
				{
                    // Paste can bring non-digits into the field past the key filter, so parsing is
                    // the digit check; "1380013800a" throws and is reported like a bad length.
                    Int64.Parse(tbUser.Text.Trim());
                }
				catch
				{
                    lbInfo1.Visible = true;
                    lbInfo1.Text = "请输入注册人手机号";
                    tbUser.Focus();
                    return;
                }
            }
            if (tbCode.Text.Trim() == "")
            {
                lbInfo2.Visible = true;
                lbInfo2.Text = "请输入验证码";
                tbCode.Focus();
                return;
            }
            // Old error messages are hidden before the request so only the result of this attempt
            // shows.
            lbInfo1.Visible = false;
            lbInfo2.Visible = false;
            string Url =Forms.Instance().getCloudRestUrl + "?mobile=" + tbUser.Text.Trim() + "&mobileCode=" + tbCode.Text.Trim();
            Url = GetMixi8Link.createMixi8Link(Url);
            bool blValue = false;
            string Result="";
            // On false, Result holds the text that is shown in lbInfo2.
            blValue = GetServiceIP.Instance().AsynchronousGetUrlInfo(Url, ref Result, true,10);
            if (!blValue)
            {
                lbInfo2.Visible = true;
                lbInfo2.Text = Result;
                return;
            }
            RestInfo myRestInfo;
            myRestInfo = new RestInfo();
            DataTable dtRestInfo = new DataTable();
            // Fills both the status object and the table of restaurants (restName, restId columns)
            // from the response.
            GetJson.GetAllRest(Result, ref myRestInfo, ref dtRestInfo,Url);
            // A non-200 status or an empty restaurant list both end here with the server's
            // message.
            if (myRestInfo.statusCode != "200"||dtRestInfo.Rows.Count==0)
            {
                lbInfo2.Visible = true;
                lbInfo2.Text = myRestInfo.message;
                return;
            }
            string RestId = "";
            // One restaurant only needs a yes/no confirmation; RestId is taken only when the
            // dialog returns OK.
            if (dtRestInfo.Rows.Count == 1)
            {
                // Each Displaydiv result is closed by CloseDiv after its dialog; these calls must
                // stay paired.
                System.Windows.Forms.Form myForm = Forms.Instance().Displaydiv(Forms.Instance().MyFrmMain);
                using (FrmIsBandCloudAccount frm = new FrmIsBandCloudAccount(dtRestInfo.Rows[0]["restName"].ToString()))
                if (frm.ShowDialog(Forms.Instance().MyFrmMain) == DialogResult.OK)
                {
                    RestId = dtRestInfo.Rows[0]["restId"].ToString();
                }
                Forms.Instance().CloseDiv(myForm);
            }
			else
			{
                System.Windows.Forms.Form myForm = Forms.Instance().Displaydiv(Forms.Instance().MyFrmMain);
                frmSelectRest frmSelectRest = new frmSelectRest(dtRestInfo);
                frmSelectRest.ShowDialog(Forms.Instance().MyFrmMain);
                Forms.Instance().CloseDiv(myForm);
                // RestId is read before Dispose because the form is not used after that.
                RestId = frmSelectRest.RestId;
                frmSelectRest.Dispose();
            }
            // An empty RestId means nothing was confirmed or chosen, so binding does not start.
            if (RestId != "")
            {
                System.Windows.Forms.Form myForm = Forms.Instance().Displaydiv(Forms.Instance().MyFrmMain);
                using (FrmBindCloudAccount frm = new FrmBindCloudAccount(tbUser.Text.Trim(), RestId, tbCode.Text.Trim(), ""))
                if (frm.ShowDialog(this)==DialogResult.OK)
                {
                    // Passing RestId lets the main form carry on with the bound restaurant.
                    Forms.Instance().MyFrmMain.HideCloudAccountBound(RestId);
                }
                Forms.Instance().CloseDiv(myForm);
               
            }
        }
        /// <summary>
        /// 是否可发送验证码
        /// </summary>
        /// <param name="blEnable"></param>
        public void getCodeEnable(bool blEnable)
        {
            // Passing true leaves the button as it is; only false greys it out and disables it.
            if (!blEnable)
            {
                btnGetCode.BackColor = ColorTranslator.FromHtml("#e4e4e4");
                btnGetCode.Enabled = false;
                return;
            }
        }

        private void btnGetCode_Click(object sender, EventArgs e)
        {
            // Same phone check as in btnOK_Click.
            if (tbUser.Text.Trim().Length != 11)
            {
                lbInfo1.Visible = true;
                lbInfo1.Text = "请输入注册人手机号";
                tbUser.Focus();
                return;
            }
            try
			{
                Int64.Parse(tbUser.Text.Trim());
            }
            catch
            {
                lbInfo1.Visible = true;
                lbInfo1.Text = "请输入注册人手机号";
                tbUser.Focus();
                return;
            }
            lbInfo1.Visible = false;
            // The button is disabled and the countdown started before the request, so further
            // clicks cannot queue more requests while it runs.
            btnGetCode.BackColor = ColorTranslator.FromHtml("#e4e4e4");
            btnGetCode.Enabled = false;
            timer1.Enabled = true;
            // The request runs off the UI thread so the form stays responsive during the network
            // call.
            ThreadPool.QueueUserWorkItem((m) =>
            {
                GetCodeMethod();
            });
            return;
        }
        private void GetCodeMethod()
        {
            // The mobile number is appended to the fixed query of type and terminal parameters.
            string Url = Forms.Instance().getIdentifyingCodeUrl
                + "?identifyingCodeType=1&terminalType=1&mobile=" + tbUser.Text;
            Url = GetMixi8Link.createMixi8Link(Url);
            bool blValue = false;
            string Result = "";
            blValue = GetServiceIP.Instance().AsynchronousGetUrlInfo(Url, ref Result, true,10);
            if (!blValue)
            {
                // Controls may only be touched on the UI thread, so the reset and message are
                // marshalled with Invoke.
                this.Invoke(new MethodInvoker(delegate ()
                {
                    StopGetCode();
                    lbInfo1.Visible = true;
                    lbInfo1.Text = Result;

                }));
                return;
            }
            RestInfo myRestInfo;
            myRestInfo = new RestInfo();
            GetJson.GetTransformData(Result, ref myRestInfo, Url);
            // With no status at all nothing is shown, and the countdown runs on until it reaches
            // zero.
            if (myRestInfo.statusCode == null)
            {
                return;
            }
            if (myRestInfo.statusCode != "200")
            {
                this.Invoke(new MethodInvoker(delegate ()
                {
                    StopGetCode();
                    lbInfo1.Visible = true;
                    lbInfo1.Text = myRestInfo.message;

                }));
            }
        }
        private void StopGetCode()
        {

            // Restores the label, count, colour and enabled state so a new code can be requested.
            btnGetCode.Text = "获取验证码";
            btnGetCode.Refresh();
            second = 60;
            timer1.Enabled = false;
            btnGetCode.BackColor = ColorTranslator.FromHtml("#65b52d");
            btnGetCode.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs every 1000 ms; after the first tick second is 59 and the text shows "(59)". At
            // 9 it shows "(09)" because of PadLeft, and after the 60th tick it reaches 0 and
            // resets.
            second--;
            btnGetCode.Text = "获取验证码(" + second.ToString().PadLeft(2, '0') + ")";
            btnGetCode.Refresh();
            if (second == 0)
            {
                StopGetCode();
            }
        }

        private void pbminimize_img_Click(object sender, EventArgs e)
        {
            // Minimise and close are forwarded to the main form, which owns the window.
            Forms.Instance().MyFrmMain.pbminimize_img_Click(sender, e);
        }

        private void pbclose_img_Click(object sender, EventArgs e)
        {
            Forms.Instance().MyFrmMain.pbclose_img_Click(sender, e);
        }

        private void tbUser_WKeyPress(object sender, KeyPressEventArgs e)
        {
            // Spaces are swallowed and Enter moves on to the code box.
            if (e.KeyChar == ' ')
            {
                e.Handled = true;
            }
            else if (e.KeyChar == 13)
            {
                tbCode.Focus();
                return;
            }
            else if (!char.IsNumber(e.KeyChar) && e.KeyChar != (char)8 && e.KeyChar != (char)22)
            {
                e.Handled = true;
            }
        }

        private void tbCode_WKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                // Enter in the code box starts binding; the handler does not use its arguments, so
                // nulls are passed.
                btnOK_Click(null, null);
            }
        }

        private void label3_Click(object sender, EventArgs e)
        {
            pwd = "";
            // The label's own text serves as the state that decides which panel is shown. The
            // label moves so it follows the longer or shorter text of label4.
            if (label3.Text == "立即注册")
            {
                label3.Text = "立即绑定！";
                label3.Location = new System.Drawing.Point(170, 10);
                label4.Text = "已有智慧餐厅账号,";
                pnlMyRegister.BringToFront();
            }
            else
            {
                label3.Text = "立即注册";
                label3.Location = new System.Drawing.Point(129, 10);
                label4.Text = "还没有账号，";
                pnlMyRegister.SendToBack();
            }
        }

       public void QuickBound(string userName,string userCode,string pwd)
        {
            // Resets to the bind view and fills the fields, then runs the full bind path,
            // including validation and dialogs.
            this.pwd = pwd;
            label3.Text = "立即注册";
            label3.Location = new System.Drawing.Point(129, 10);
            label4.Text = "还没有账号，";
            pnlMyRegister.SendToBack();
            tbUser.Text = userName;
            tbCode.Text = userCode;
            btnOK_Click(null, null);
        }
    }
}
