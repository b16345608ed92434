namespace QuasaRen
{
    partial class FrmMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.pnl3 = new System.Windows.Forms.Panel();
            this.lbInfo1 = new Mixi8Control.LabelTx(this.components);
            this.pnlFooter = new System.Windows.Forms.Panel();
            this.tbIp = new System.Windows.Forms.TextBox();
            this.imageButton1 = new Mixi8Control.ImageButton();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnzhineng = new Mixi8Control.ImageButton();
            this.lbVersion = new System.Windows.Forms.Label();
            this.btnCaiPu = new Mixi8Control.ImageButton();
            this.pbclose_img = new Mixi8Control.ImageButton();
            this.pbminimize_img = new Mixi8Control.ImageButton();
            this.pbissue_img = new Mixi8Control.ImageButton();
            this.btnzizhu = new Mixi8Control.ImageButton();
            this.btndiancan = new Mixi8Control.ImageButton();
            this.btnqiantai = new Mixi8Control.ImageButton();
            this.btnhoutai = new Mixi8Control.ImageButton();
            this.myMenustrip1 = new MyMenustrip();
            this.myPanel1 = new MyComboboxPanel();
            this.myYunFuWu1 = new QuasaRen.Mixi8Main.Control.MyYunFuWu();
            this.pnl3.SuspendLayout();
            this.pnlFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnzhineng)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCaiPu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbclose_img)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbminimize_img)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbissue_img)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnzizhu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btndiancan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnqiantai)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnhoutai)).BeginInit();
            this.SuspendLayout();
            // 
            // pnl3
            // 
            this.pnl3.Controls.Add(this.lbInfo1);
            this.pnl3.Location = new System.Drawing.Point(0, 119);
            this.pnl3.Name = "pnl3";
            this.pnl3.Size = new System.Drawing.Size(575, 42);
            this.pnl3.TabIndex = 11;
            // 
            // lbInfo1
            // 
            this.lbInfo1.BackColor = System.Drawing.Color.Transparent;
            this.lbInfo1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);
            this.lbInfo1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lbInfo1.LineDistance = 5;
            this.lbInfo1.Location = new System.Drawing.Point(17, 9);
            this.lbInfo1.Name = "lbInfo1";
            this.lbInfo1.Size = new System.Drawing.Size(530, 0);
            this.lbInfo1.TabIndex = 5;
            // 
            // pnlFooter
            // 
            this.pnlFooter.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlFooter.Controls.Add(this.tbIp);
            this.pnlFooter.Controls.Add(this.imageButton1);
            this.pnlFooter.Controls.Add(this.label1);
            this.pnlFooter.Controls.Add(this.pictureBox2);
            this.pnlFooter.Controls.Add(this.pictureBox1);
            this.pnlFooter.Location = new System.Drawing.Point(0, 562);
            this.pnlFooter.Name = "pnlFooter";
            this.pnlFooter.Size = new System.Drawing.Size(575, 38);
            this.pnlFooter.TabIndex = 12;
            // 
            // tbIp
            // 
            this.tbIp.BackColor = System.Drawing.Color.White;
            this.tbIp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbIp.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tbIp.ForeColor = System.Drawing.Color.Black;
            this.tbIp.Location = new System.Drawing.Point(45, 10);
            this.tbIp.Name = "tbIp";
            this.tbIp.ReadOnly = true;
            this.tbIp.Size = new System.Drawing.Size(147, 19);
            this.tbIp.TabIndex = 1;
            // 
            // imageButton1
            // 
            this.imageButton1.BorderColor = System.Drawing.Color.Empty;
            this.imageButton1.ClickImage = null;
            this.imageButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imageButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.imageButton1.Font = new System.Drawing.Font("宋体", 12F);
            this.imageButton1.Location = new System.Drawing.Point(42, 7);
            this.imageButton1.MouseDownImage = null;
            this.imageButton1.MouseUpImage = null;
            this.imageButton1.MouseUpImageName = null;
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Size = new System.Drawing.Size(180, 26);
            this.imageButton1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imageButton1.TabIndex = 27;
            this.imageButton1.TabStop = false;
            this.imageButton1.Tag = "5";
            this.imageButton1.TextAlignment = 1;
            this.imageButton1.Click += new System.EventHandler(this.imageButton1_Click);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(256, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(247, 20);
            this.label1.TabIndex = 23;
            this.label1.Text = "前台服务不可用，请到服务管理开启！";
            this.label1.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Location = new System.Drawing.Point(232, 10);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(19, 19);
            this.pictureBox2.TabIndex = 25;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Location = new System.Drawing.Point(9, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(20, 22);
            this.pictureBox1.TabIndex = 24;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click_1);
            // 
            // timer2
            // 
            this.timer2.Enabled = false;
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnzhineng);
            this.panel1.Controls.Add(this.lbVersion);
            this.panel1.Controls.Add(this.btnCaiPu);
            this.panel1.Controls.Add(this.pbclose_img);
            this.panel1.Controls.Add(this.pbminimize_img);
            this.panel1.Controls.Add(this.pbissue_img);
            this.panel1.Controls.Add(this.btnzizhu);
            this.panel1.Controls.Add(this.btndiancan);
            this.panel1.Controls.Add(this.btnqiantai);
            this.panel1.Controls.Add(this.btnhoutai);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(840, 119);
            this.panel1.TabIndex = 9;
            // 
            // btnzhineng
            // 
            this.btnzhineng.BorderColor = System.Drawing.Color.Empty;
            this.btnzhineng.ClickImage = null;
            this.btnzhineng.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnzhineng.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnzhineng.Font = new System.Drawing.Font("宋体", 12F);
            this.btnzhineng.Location = new System.Drawing.Point(208, 26);
            this.btnzhineng.MouseDownImage = null;
            this.btnzhineng.MouseUpImage = null;
            this.btnzhineng.MouseUpImageName = null;
            this.btnzhineng.Name = "btnzhineng";
            this.btnzhineng.Size = new System.Drawing.Size(104, 93);
            this.btnzhineng.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnzhineng.TabIndex = 27;
            this.btnzhineng.TabStop = false;
            this.btnzhineng.Tag = "3";
            this.btnzhineng.TextAlignment = 1;
            this.btnzhineng.Click += new System.EventHandler(this.btn_Click);
            // 
            // lbVersion
            // 
            this.lbVersion.AutoSize = true;
            this.lbVersion.BackColor = System.Drawing.Color.Transparent;
            this.lbVersion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbVersion.ForeColor = System.Drawing.Color.White;
            this.lbVersion.Location = new System.Drawing.Point(28, 6);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(0, 17);
            this.lbVersion.TabIndex = 20;
            // 
            // btnCaiPu
            // 
            this.btnCaiPu.BorderColor = System.Drawing.Color.Empty;
            this.btnCaiPu.ClickImage = null;
            this.btnCaiPu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCaiPu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCaiPu.Font = new System.Drawing.Font("宋体", 12F);
            this.btnCaiPu.Location = new System.Drawing.Point(520, 24);
            this.btnCaiPu.MouseDownImage = null;
            this.btnCaiPu.MouseUpImage = null;
            this.btnCaiPu.MouseUpImageName = null;
            this.btnCaiPu.Name = "btnCaiPu";
            this.btnCaiPu.Size = new System.Drawing.Size(104, 93);
            this.btnCaiPu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnCaiPu.TabIndex = 25;
            this.btnCaiPu.TabStop = false;
            this.btnCaiPu.Tag = "6";
            this.btnCaiPu.TextAlignment = 1;
            this.btnCaiPu.Click += new System.EventHandler(this.btn_Click);
            // 
            // pbclose_img
            // 
            this.pbclose_img.BorderColor = System.Drawing.Color.Empty;
            this.pbclose_img.ClickImage = null;
            this.pbclose_img.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbclose_img.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbclose_img.Font = new System.Drawing.Font("宋体", 12F);
            this.pbclose_img.Location = new System.Drawing.Point(804, 0);
            this.pbclose_img.MouseDownImage = null;
            this.pbclose_img.MouseUpImage = null;
            this.pbclose_img.MouseUpImageName = null;
            this.pbclose_img.Name = "pbclose_img";
            this.pbclose_img.Size = new System.Drawing.Size(36, 30);
            this.pbclose_img.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbclose_img.TabIndex = 23;
            this.pbclose_img.TabStop = false;
            this.pbclose_img.Tag = "5";
            this.pbclose_img.TextAlignment = 1;
            this.pbclose_img.Click += new System.EventHandler(this.pbclose_img_Click);
            // 
            // pbminimize_img
            // 
            this.pbminimize_img.BorderColor = System.Drawing.Color.Empty;
            this.pbminimize_img.ClickImage = null;
            this.pbminimize_img.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbminimize_img.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbminimize_img.Font = new System.Drawing.Font("宋体", 12F);
            this.pbminimize_img.Location = new System.Drawing.Point(768, 0);
            this.pbminimize_img.MouseDownImage = null;
            this.pbminimize_img.MouseUpImage = null;
            this.pbminimize_img.MouseUpImageName = null;
            this.pbminimize_img.Name = "pbminimize_img";
            this.pbminimize_img.Size = new System.Drawing.Size(36, 30);
            this.pbminimize_img.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbminimize_img.TabIndex = 22;
            this.pbminimize_img.TabStop = false;
            this.pbminimize_img.Tag = "5";
            this.pbminimize_img.TextAlignment = 1;
            this.pbminimize_img.Click += new System.EventHandler(this.pbminimize_img_Click);
            // 
            // pbissue_img
            // 
            this.pbissue_img.BorderColor = System.Drawing.Color.Empty;
            this.pbissue_img.ClickImage = null;
            this.pbissue_img.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbissue_img.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbissue_img.Font = new System.Drawing.Font("宋体", 12F);
            this.pbissue_img.Location = new System.Drawing.Point(732, 0);
            this.pbissue_img.MouseDownImage = null;
            this.pbissue_img.MouseUpImage = null;
            this.pbissue_img.MouseUpImageName = null;
            this.pbissue_img.Name = "pbissue_img";
            this.pbissue_img.Size = new System.Drawing.Size(36, 30);
            this.pbissue_img.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbissue_img.TabIndex = 21;
            this.pbissue_img.TabStop = false;
            this.pbissue_img.Tag = "5";
            this.pbissue_img.TextAlignment = 1;
            this.pbissue_img.Click += new System.EventHandler(this.pbissue_img_Click);
            // 
            // btnzizhu
            // 
            this.btnzizhu.BorderColor = System.Drawing.Color.Empty;
            this.btnzizhu.ClickImage = null;
            this.btnzizhu.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnzizhu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnzizhu.Font = new System.Drawing.Font("宋体", 12F);
            this.btnzizhu.Location = new System.Drawing.Point(416, 24);
            this.btnzizhu.MouseDownImage = null;
            this.btnzizhu.MouseUpImage = null;
            this.btnzizhu.MouseUpImageName = null;
            this.btnzizhu.Name = "btnzizhu";
            this.btnzizhu.Size = new System.Drawing.Size(104, 93);
            this.btnzizhu.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnzizhu.TabIndex = 19;
            this.btnzizhu.TabStop = false;
            this.btnzizhu.Tag = "5";
            this.btnzizhu.TextAlignment = 1;
            this.btnzizhu.Click += new System.EventHandler(this.btn_Click);
            // 
            // btndiancan
            // 
            this.btndiancan.BorderColor = System.Drawing.Color.Empty;
            this.btndiancan.ClickImage = null;
            this.btndiancan.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btndiancan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btndiancan.Font = new System.Drawing.Font("宋体", 12F);
            this.btndiancan.Location = new System.Drawing.Point(312, 26);
            this.btndiancan.MouseDownImage = null;
            this.btndiancan.MouseUpImage = null;
            this.btndiancan.MouseUpImageName = null;
            this.btndiancan.Name = "btndiancan";
            this.btndiancan.Size = new System.Drawing.Size(104, 93);
            this.btndiancan.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btndiancan.TabIndex = 18;
            this.btndiancan.TabStop = false;
            this.btndiancan.Tag = "4";
            this.btndiancan.TextAlignment = 1;
            this.btndiancan.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnqiantai
            // 
            this.btnqiantai.BorderColor = System.Drawing.Color.Empty;
            this.btnqiantai.ClickImage = null;
            this.btnqiantai.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnqiantai.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnqiantai.Font = new System.Drawing.Font("宋体", 12F);
            this.btnqiantai.Location = new System.Drawing.Point(0, 26);
            this.btnqiantai.MouseDownImage = null;
            this.btnqiantai.MouseUpImage = null;
            this.btnqiantai.MouseUpImageName = null;
            this.btnqiantai.Name = "btnqiantai";
            this.btnqiantai.Size = new System.Drawing.Size(104, 93);
            this.btnqiantai.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnqiantai.TabIndex = 16;
            this.btnqiantai.TabStop = false;
            this.btnqiantai.Tag = "2";
            this.btnqiantai.TextAlignment = 1;
            this.btnqiantai.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnhoutai
            // 
            this.btnhoutai.BorderColor = System.Drawing.Color.Empty;
            this.btnhoutai.ClickImage = null;
            this.btnhoutai.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnhoutai.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnhoutai.Font = new System.Drawing.Font("宋体", 12F);
            this.btnhoutai.Location = new System.Drawing.Point(104, 26);
            this.btnhoutai.MouseDownImage = null;
            this.btnhoutai.MouseUpImage = null;
            this.btnhoutai.MouseUpImageName = null;
            this.btnhoutai.Name = "btnhoutai";
            this.btnhoutai.Size = new System.Drawing.Size(104, 93);
            this.btnhoutai.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnhoutai.TabIndex = 15;
            this.btnhoutai.TabStop = false;
            this.btnhoutai.Tag = "1";
            this.btnhoutai.TextAlignment = 1;
            this.btnhoutai.Click += new System.EventHandler(this.btn_Click);
            // 
            // myMenustrip1
            // 
            this.myMenustrip1.BackColor = System.Drawing.Color.White;
            this.myMenustrip1.Location = new System.Drawing.Point(390, 239);
            this.myMenustrip1.Name = "myMenustrip1";
            this.myMenustrip1.Size = new System.Drawing.Size(110, 140);
            this.myMenustrip1.TabIndex = 26;
            this.myMenustrip1.设置ToolStripMenuItem.Click += new System.EventHandler(this.设置ToolStripMenuItem_Click);
            // 
            // myPanel1
            // 
            this.myPanel1.AutoScroll = true;
            this.myPanel1.BackColor = System.Drawing.Color.White;
            this.myPanel1.Location = new System.Drawing.Point(125, 316);
            this.myPanel1.Name = "myPanel1";
            this.myPanel1.Size = new System.Drawing.Size(180, 200);
            this.myPanel1.TabIndex = 24;
            this.myPanel1.Visible = false;
            this.myPanel1.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.myPanel1_ControlRemoved);
            // 
            // myYunFuWu1
            // 
            this.myYunFuWu1.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.myYunFuWu1.ForeColor = System.Drawing.Color.Red;
            this.myYunFuWu1.Location = new System.Drawing.Point(575, 119);
            this.myYunFuWu1.Name = "myYunFuWu1";
            this.myYunFuWu1.Size = new System.Drawing.Size(265, 481);
            this.myYunFuWu1.TabIndex = 25;
            // 
            // FrmMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(840, 600);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlFooter);
            this.Controls.Add(this.myYunFuWu1);
            this.Controls.Add(this.myMenustrip1);
            this.Controls.Add(this.myPanel1);
            this.Controls.Add(this.pnl3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "餐饮系统";
            this.pnl3.ResumeLayout(false);
            this.pnlFooter.ResumeLayout(false);
            this.pnlFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imageButton1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnzhineng)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCaiPu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbclose_img)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbminimize_img)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbissue_img)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnzizhu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btndiancan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnqiantai)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnhoutai)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel panel1;
        private Mixi8Control.ImageButton btnzizhu;
        private Mixi8Control.ImageButton btndiancan;
        private Mixi8Control.ImageButton btnqiantai;
        private Mixi8Control.ImageButton btnhoutai;
        private System.Windows.Forms.Panel pnl3;
        private System.Windows.Forms.Panel pnlFooter;
        public Mixi8Control.LabelTx lbInfo1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbVersion;
        private Mixi8Control.ImageButton pbissue_img;
        private Mixi8Control.ImageButton pbclose_img;
        private Mixi8Control.ImageButton pbminimize_img;
        private System.Windows.Forms.Timer timer2;
        private Mixi8Control.ImageButton btnCaiPu;
        private System.Windows.Forms.TextBox tbIp;
        private MyComboboxPanel myPanel1;
        private QuasaRen.Mixi8Main.Control.MyYunFuWu myYunFuWu1;
        private Mixi8Control.ImageButton imageButton1;
        private MyMenustrip myMenustrip1;
        private Mixi8Control.ImageButton btnzhineng;
    }
}
