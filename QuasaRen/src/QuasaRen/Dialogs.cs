/*
 * Three dialogs for linking to a server. FrmIsBandCloudAccount asks the user to confirm a
 * restaurant name and returns OK or Cancel. FrmBindCloudAccount, once shown, sends the phone
 * number, restaurant, code and password to the local server's bind path. It closes with OK on
 * status 200, or otherwise shows the returned message with a Close button. FrmSetServerIP saves a
 * typed address through Forms; on closing it shows the main form again and reloads its server list
 * from that address after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mixi8Common;
using Mixi8Control;

namespace QuasaRen
{
    /// <summary>
    /// 确认绑定餐厅：确定返回 OK
    /// </summary>
    public class FrmIsBandCloudAccount : FrmMsgYesOrNo
    {
        public FrmIsBandCloudAccount(string restName) : base("确定绑定餐厅“" + restName + "”吗？")
        {
            // The base class returns Yes and No; these lines replace them so callers test for OK
            // and Cancel instead.
            btnYes.DialogResult = DialogResult.OK;
            btnNo.DialogResult = DialogResult.Cancel;
            Init("绑定餐厅");
        }
    }

    /// <summary>
    /// 通过本机服务器把餐厅绑定到云账号：绑定成功返回 OK，失败显示原因
    /// </summary>
    public class FrmBindCloudAccount : MyForm
    {
        private string mobile;
        private string restId;
        private string mobileCode;
        private string pwd;
        private Label lbMsg = new Label();
        private MyButton btnClose = new MyButton();

        public FrmBindCloudAccount(string mobile, string restId, string mobileCode, string pwd)
        {
            this.mobile = mobile;
            this.restId = restId;
            this.mobileCode = mobileCode;
            this.pwd = pwd;
            this.Text = "绑定餐厅";
            this.ClientSize = new Size(400, 160);
            this.StartPosition = FormStartPosition.CenterParent;
            lbMsg.Text = "正在绑定餐厅，请稍候…";
            lbMsg.Font = new Font("微软雅黑", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            lbMsg.TextAlign = ContentAlignment.MiddleCenter;
            lbMsg.Location = new Point(20, 45);
            lbMsg.Size = new Size(360, 60);
            btnClose.Text = "关闭";
            btnClose.Location = new Point(150, 110);
            btnClose.Size = new Size(100, 40);
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Visible = false;
            Controls.Add(lbMsg);
            Controls.Add(btnClose);
            CancelButton = btnClose;
            Init("");
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Lets the waiting message paint before the request starts on the UI thread. The
            // request also handles UI messages while it waits, for up to 20 seconds.
            Application.DoEvents();
            // Each value is escaped with Uri.EscapeDataString, so characters such as & or + in a
            // password cannot split the query. LocalUrl and bindCloudAccount are joined as they
            // are, and bindCloudAccount already begins with the configured port.
            string url = "http://" + Forms.Instance().LocalUrl + Forms.Instance().bindCloudAccount + "?mobile=" + Uri.EscapeDataString(mobile)
                + "&restId=" + Uri.EscapeDataString(restId) + "&mobileCode=" + Uri.EscapeDataString(mobileCode) + "&pwd=" + Uri.EscapeDataString(pwd);
            RestInfo info = GetServiceIP.Instance().GetUrlRestInfo(url, 20);
            // A failed request leaves statusCode empty, so it takes the same path as a refusal
            // from the server and shows its message.
            if (info.statusCode == "200")
            {
                // Setting DialogResult on a modal form closes it.
                DialogResult = DialogResult.OK;
                return;
            }
            lbMsg.Text = info.message;
            btnClose.Visible = true;
        }
    }

    /// <summary>
    /// 设置服务器地址，保存到 config.xml 并连接
    /// </summary>
    public class FrmSetServerIP : MyForm
    {
        private TextBox tbIp = new TextBox();
        private Label lbInfo = new Label();

        public FrmSetServerIP()
        {
            this.Text = "设置服务器地址";
            this.ClientSize = new Size(400, 220);
            this.StartPosition = FormStartPosition.CenterScreen;
            Font font = new Font("微软雅黑", 16F, FontStyle.Regular, GraphicsUnit.Pixel);
            Label lb = new Label();
            lb.Text = "服务器地址：";
            lb.Font = font;
            lb.AutoSize = true;
            lb.Location = new Point(30, 75);
            tbIp.Font = font;
            tbIp.Location = new Point(130, 72);
            tbIp.Size = new Size(230, 28);
            tbIp.Text = Forms.Instance().SelServerIP;
            lbInfo.ForeColor = Color.Red;
            lbInfo.Font = font;
            lbInfo.AutoSize = true;
            lbInfo.Location = new Point(130, 110);
            MyButton btnOK = new MyButton();
            btnOK.Text = "确定";
            btnOK.Location = new Point(90, 160);
            btnOK.Size = new Size(100, 40);
            btnOK.Click += new EventHandler(btnOK_Click);
            MyButton btnCancel = new MyButton();
            btnCancel.Text = "取消";
            btnCancel.BackColor = Color.FromArgb(189, 189, 189);
            btnCancel.Location = new Point(210, 160);
            btnCancel.Size = new Size(100, 40);
            btnCancel.DialogResult = DialogResult.Cancel;
            Controls.Add(lb);
            Controls.Add(tbIp);
            Controls.Add(lbInfo);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Init("");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only a blank entry is refused; the text is not otherwise checked as an address.
            if (tbIp.Text.Trim() == "")
            {
                lbInfo.Text = "请输入服务器地址";
                tbIp.Focus();
                return;
            }
            // UpdateServerIP writes config.xml straight away, before the dialog closes.
            Forms.Instance().UpdateServerIP(tbIp.Text.Trim());
            DialogResult = DialogResult.OK;
        }

        //关闭后显示主窗口；保存了地址时连接该服务器
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            FrmMain frm = Forms.Instance().MyFrmMain;
            if (frm != null)
            {
                frm.Visible = true;
                // OK is set only by the confirm button after saving. Cancel and the title close
                // leave other results, and in that case no reload happens.
                if (DialogResult == DialogResult.OK)
                {
                    // The trimmed text equals the value that was just saved.
                    frm.LoadServerList(tbIp.Text.Trim());
                }
            }
        }
    }
}
