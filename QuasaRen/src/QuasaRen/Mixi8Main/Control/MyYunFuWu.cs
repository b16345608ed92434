/*
 * Shows the cloud-service status of the selected restaurant as three text labels under a fixed
 * title: the restaurant name, whether a cloud account is bound and whether data is synced.
 * InitData puts the panel in its disconnected state. Connect fills the labels from
 * Forms.Instance().SelRestInfo as it stands at call time, and Disconnect blanks them again, so the
 * caller switches between the two as the server connection changes.
 */
using System.Drawing;
using System.Windows.Forms;
using Mixi8Common;

namespace QuasaRen.Mixi8Main.Control
{
    /// <summary>
    /// 云服务面板：所连服务器餐厅（Forms.SelRestInfo）的云账号和数据同步状态
    /// </summary>
    public class MyYunFuWu : UserControl
    {
        private Label lbTitle = new Label();
        private Label lbRestName = new Label();
        private Label lbBand = new Label();
        private Label lbSyn = new Label();

        public MyYunFuWu()
        {
            this.BackColor = Color.FromArgb(245, 245, 245);
            lbTitle.Text = "云服务";
            lbTitle.ForeColor = Color.FromArgb(51, 51, 51);
            lbTitle.Font = new Font("微软雅黑", 20F, FontStyle.Bold, GraphicsUnit.Pixel);
            lbTitle.Location = new Point(20, 30);
            lbTitle.AutoSize = true;
            lbRestName.Location = new Point(20, 90);
            lbRestName.Size = new Size(230, 50);
            lbBand.Location = new Point(20, 150);
            lbBand.Size = new Size(230, 25);
            lbSyn.Location = new Point(20, 185);
            lbSyn.Size = new Size(230, 25);
            Controls.Add(lbTitle);
            Controls.Add(lbRestName);
            Controls.Add(lbBand);
            Controls.Add(lbSyn);
        }

        public void InitData()
        {
            Disconnect();
        }

        //已连接服务器：显示餐厅的云状态
        public void Connect()
        {
            // Read on each call, so calling Connect again after another restaurant is selected
            // refreshes every label.
            RestInfo info = Forms.Instance().SelRestInfo;
            lbRestName.Text = info.restName;
            lbRestName.ForeColor = Color.FromArgb(51, 51, 51);
            // Only the exact string "0" means unbound; any other value, including null, shows the
            // account as bound in green.
            if (info.isBandCloudAccount == "0")
            {
                lbBand.Text = "未绑定云账号";
                lbBand.ForeColor = Color.Red;
            }
            else
            {
                lbBand.Text = "已绑定云账号";
                lbBand.ForeColor = Color.FromArgb(101, 181, 45);
            }
            // This test is the opposite of the binding test: only "1" counts as synced, so null or
            // any other value shows the red "not synced" text.
            if (info.synDatabaseStatus == "1")
            {
                lbSyn.Text = "云端数据已同步";
                lbSyn.ForeColor = Color.FromArgb(101, 181, 45);
            }
            else
            {
                lbSyn.Text = "云端数据未同步";
                lbSyn.ForeColor = Color.Red;
            }
        }

        //未连接服务器
        public void Disconnect()
        {
            lbRestName.Text = "未连接服务器";
            // Restores the control's own ForeColor, undoing the dark grey that Connect sets.
            lbRestName.ForeColor = ForeColor;
            lbBand.Text = "";
            lbSyn.Text = "";
        }
    }
}
