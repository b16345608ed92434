namespace ZalroRia
{
    partial class FrmMain
    {
        private System.ComponentModel.IContainer components = null;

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
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiOpenTormetec = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiStopService = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRestartService = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmExit = new System.Windows.Forms.ToolStripMenuItem();
            this.lbVersion = new System.Windows.Forms.Label();
            this.cbAutoRunUpdate = new System.Windows.Forms.CheckBox();
            this.lbInfo2 = new System.Windows.Forms.Label();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.pb1 = new System.Windows.Forms.Panel();
            this.plFrontdesk = new MyPanel();
            this.btnFrontDeskState = new MyButton();
            this.label3 = new System.Windows.Forms.Label();
            this.myPanel1 = new MyPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.lbIpAddress = new System.Windows.Forms.Label();
            this.rtbLog = new System.Windows.Forms.Label();
            this.btnClose = new ImageButton();
            this.btnMin = new ImageButton();
            this.contextMenuStrip1.SuspendLayout();
            this.pb1.SuspendLayout();
            this.plFrontdesk.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMin)).BeginInit();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon1.BalloonTipText = "服务管理";
            this.notifyIcon1.BalloonTipTitle = "服务管理";
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Text = "服务管理";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiOpenTormetec,
            this.tsmiStopService,
            this.tsmiRestartService,
            this.tsmiUpdate,
            this.tsmExit});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 114);
            // 
            // tsmiOpenTormetec
            // 
            this.tsmiOpenTormetec.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tsmiOpenTormetec.Name = "tsmiOpenTormetec";
            this.tsmiOpenTormetec.Size = new System.Drawing.Size(124, 22);
            this.tsmiOpenTormetec.Text = "打开";
            this.tsmiOpenTormetec.Click += new System.EventHandler(this.tsmiOpenTormetec_Click);
            // 
            // tsmiStopService
            // 
            this.tsmiStopService.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tsmiStopService.Name = "tsmiStopService";
            this.tsmiStopService.Size = new System.Drawing.Size(124, 22);
            this.tsmiStopService.Text = "停止服务";
            this.tsmiStopService.Visible = false;
            // 
            // tsmiRestartService
            // 
            this.tsmiRestartService.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tsmiRestartService.Name = "tsmiRestartService";
            this.tsmiRestartService.Size = new System.Drawing.Size(124, 22);
            this.tsmiRestartService.Text = "重启服务";
            this.tsmiRestartService.Click += new System.EventHandler(this.tsmiRestartService_Click);
            // 
            // tsmiUpdate
            // 
            this.tsmiUpdate.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tsmiUpdate.Name = "tsmiUpdate";
            this.tsmiUpdate.Size = new System.Drawing.Size(124, 22);
            this.tsmiUpdate.Text = "检查更新";
            this.tsmiUpdate.Click += new System.EventHandler(this.lbVersion_Click);
            // 
            // tsmExit
            // 
            this.tsmExit.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tsmExit.Name = "tsmExit";
            this.tsmExit.Size = new System.Drawing.Size(124, 22);
            this.tsmExit.Text = "退出";
            this.tsmExit.Click += new System.EventHandler(this.tsmExit_Click);
            // 
            // lbVersion
            // 
            this.lbVersion.AutoSize = true;
            this.lbVersion.BackColor = System.Drawing.Color.Transparent;
            this.lbVersion.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbVersion.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel);
            this.lbVersion.ForeColor = System.Drawing.Color.White;
            this.lbVersion.Location = new System.Drawing.Point(7, 406);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(0, 20);
            this.lbVersion.TabIndex = 1;
            this.lbVersion.Click += new System.EventHandler(this.lbVersion_Click);
            // 
            // cbAutoRunUpdate
            // 
            this.cbAutoRunUpdate.AutoSize = true;
            this.cbAutoRunUpdate.BackColor = System.Drawing.Color.Transparent;
            this.cbAutoRunUpdate.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbAutoRunUpdate.ForeColor = System.Drawing.Color.White;
            this.cbAutoRunUpdate.Location = new System.Drawing.Point(427, 410);
            this.cbAutoRunUpdate.Name = "cbAutoRunUpdate";
            this.cbAutoRunUpdate.Size = new System.Drawing.Size(15, 14);
            this.cbAutoRunUpdate.TabIndex = 0;
            this.cbAutoRunUpdate.UseVisualStyleBackColor = false;
            this.cbAutoRunUpdate.CheckedChanged += new System.EventHandler(this.cbAutoRunUpdate_CheckedChanged);
            // 
            // lbInfo2
            // 
            this.lbInfo2.BackColor = System.Drawing.Color.Transparent;
            this.lbInfo2.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbInfo2.ForeColor = System.Drawing.Color.White;
            this.lbInfo2.Location = new System.Drawing.Point(40, 405);
            this.lbInfo2.Name = "lbInfo2";
            this.lbInfo2.Size = new System.Drawing.Size(538, 23);
            this.lbInfo2.TabIndex = 2;
            this.lbInfo2.Text = "服务启动大约需要1至3分钟，请耐心等待！";
            this.lbInfo2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbInfo2.Visible = false;
            // 
            // timer2
            // 
            this.timer2.Enabled = true;
            this.timer2.Interval = 3000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // pb1
            // 
            this.pb1.BackColor = System.Drawing.Color.Transparent;
            this.pb1.Controls.Add(this.plFrontdesk);
            this.pb1.Location = new System.Drawing.Point(30, 59);
            this.pb1.Name = "pb1";
            this.pb1.Size = new System.Drawing.Size(522, 293);
            this.pb1.TabIndex = 19;
            this.pb1.Visible = false;
            // 
            // plFrontdesk
            // 
            this.plFrontdesk.Controls.Add(this.btnFrontDeskState);
            this.plFrontdesk.Controls.Add(this.label3);
            this.plFrontdesk.Controls.Add(this.myPanel1);
            this.plFrontdesk.Controls.Add(this.label2);
            this.plFrontdesk.Location = new System.Drawing.Point(0, 80);
            this.plFrontdesk.Name = "plFrontdesk";
            this.plFrontdesk.Size = new System.Drawing.Size(520, 141);
            this.plFrontdesk.TabIndex = 29;
            // 
            // btnFrontDeskState
            // 
            this.btnFrontDeskState.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(186)))), ((int)(((byte)(16)))));
            this.btnFrontDeskState.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnFrontDeskState.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(186)))), ((int)(((byte)(16)))));
            this.btnFrontDeskState.FlatAppearance.BorderSize = 0;
            this.btnFrontDeskState.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(8)))), ((int)(((byte)(167)))), ((int)(((byte)(1)))));
            this.btnFrontDeskState.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(8)))), ((int)(((byte)(167)))), ((int)(((byte)(1)))));
            this.btnFrontDeskState.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFrontDeskState.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnFrontDeskState.ForeColor = System.Drawing.Color.White;
            this.btnFrontDeskState.Location = new System.Drawing.Point(194, 97);
            this.btnFrontDeskState.Name = "btnFrontDeskState";
            this.btnFrontDeskState.Size = new System.Drawing.Size(100, 32);
            this.btnFrontDeskState.TabIndex = 29;
            this.btnFrontDeskState.Text = "重试";
            this.btnFrontDeskState.UseVisualStyleBackColor = false;
            this.btnFrontDeskState.Click += new System.EventHandler(this.btnFrontDeskState_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(28, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 20);
            this.label3.TabIndex = 28;
            this.label3.Text = "前台收银";
            // 
            // myPanel1
            // 
            this.myPanel1.Location = new System.Drawing.Point(10, 10);
            this.myPanel1.Name = "myPanel1";
            this.myPanel1.Size = new System.Drawing.Size(12, 14);
            this.myPanel1.TabIndex = 27;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.label2.Location = new System.Drawing.Point(6, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(432, 27);
            this.label2.TabIndex = 26;
            this.label2.Text = "前台服务包括：前台收银; 前台服务默认为开机自动开启服务。";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.ForeColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(443, 406);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 20);
            this.label1.TabIndex = 21;
            this.label1.Text = "自动检测新版本";
            // 
            // timer3
            // 
            this.timer3.Enabled = true;
            this.timer3.Interval = 60000;
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // lbIpAddress
            // 
            this.lbIpAddress.BackColor = System.Drawing.Color.Transparent;
            this.lbIpAddress.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbIpAddress.ForeColor = System.Drawing.Color.White;
            this.lbIpAddress.Location = new System.Drawing.Point(26, 359);
            this.lbIpAddress.Name = "lbIpAddress";
            this.lbIpAddress.Size = new System.Drawing.Size(524, 23);
            this.lbIpAddress.TabIndex = 23;
            this.lbIpAddress.Text = "IP";
            // 
            // rtbLog
            // 
            this.rtbLog.BackColor = System.Drawing.Color.Transparent;
            this.rtbLog.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.rtbLog.ForeColor = System.Drawing.Color.White;
            this.rtbLog.Location = new System.Drawing.Point(28, 360);
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.Size = new System.Drawing.Size(533, 44);
            this.rtbLog.TabIndex = 3;
            this.rtbLog.Visible = false;
            // 
            // btnClose
            // 
            this.btnClose.BorderColor = System.Drawing.Color.Empty;
            this.btnClose.ClickImage = null;
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("宋体", 12F);
            this.btnClose.Location = new System.Drawing.Point(542, 3);
            this.btnClose.MouseDownImage = null;
            this.btnClose.MouseUpImage = null;
            this.btnClose.MouseUpImageName = null;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(36, 30);
            this.btnClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnClose.TabIndex = 13;
            this.btnClose.TabStop = false;
            this.btnClose.TextAlignment = 1;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnMin
            // 
            this.btnMin.BorderColor = System.Drawing.Color.Empty;
            this.btnMin.ClickImage = null;
            this.btnMin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnMin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMin.Font = new System.Drawing.Font("宋体", 12F);
            this.btnMin.Location = new System.Drawing.Point(505, 3);
            this.btnMin.MouseDownImage = null;
            this.btnMin.MouseUpImage = null;
            this.btnMin.MouseUpImageName = null;
            this.btnMin.Name = "btnMin";
            this.btnMin.Size = new System.Drawing.Size(36, 30);
            this.btnMin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnMin.TabIndex = 12;
            this.btnMin.TabStop = false;
            this.btnMin.TextAlignment = 1;
            this.btnMin.Click += new System.EventHandler(this.btnMin_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(581, 433);
            this.CloseBoxSize = new System.Drawing.Size(36, 36);
            this.ControlBox = false;
            this.Controls.Add(this.pb1);
            this.Controls.Add(this.lbInfo2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lbIpAddress);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rtbLog);
            this.Controls.Add(this.cbAutoRunUpdate);
            this.Controls.Add(this.btnMin);
            this.EffectCaption = CCWin.TitleType.None;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MiniSize = new System.Drawing.Size(36, 36);
            this.Name = "FrmMain";
            this.ShadowWidth = 10;
            this.ShowDrawIcon = false;
            this.Special = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "服务管理";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.pb1.ResumeLayout(false);
            this.plFrontdesk.ResumeLayout(false);
            this.plFrontdesk.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnMin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmiOpenTormetec;
        private System.Windows.Forms.ToolStripMenuItem tsmiStopService;
        private System.Windows.Forms.ToolStripMenuItem tsmiRestartService;
        private System.Windows.Forms.ToolStripMenuItem tsmiUpdate;
        private System.Windows.Forms.ToolStripMenuItem tsmExit;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.CheckBox cbAutoRunUpdate;
        private ImageButton btnMin;
        private ImageButton btnClose;
        private System.Windows.Forms.Label lbInfo2;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Label rtbLog;
        private System.Windows.Forms.Panel pb1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer timer3;
        private System.Windows.Forms.Label lbIpAddress;
        private System.Windows.Forms.Label label2;
        private MyPanel plFrontdesk;
        private System.Windows.Forms.Label label3;
        private MyPanel myPanel1;
        private MyButton btnFrontDeskState;
    }
}
