using Mixi8Control;

namespace QuasaRen
{
    partial class MyCloudAccountBound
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyCloudAccountBound));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.myPanel3 = new MyPanel();
            this.lbVersion = new System.Windows.Forms.Label();
            this.pbclose_img = new Mixi8Control.ImageButton();
            this.pbminimize_img = new Mixi8Control.ImageButton();
            this.myPanel4 = new MyPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.myPanel5 = new MyPanel();
            this.btnGetCode = new Mixi8Control.MyButton();
            this.btnOK = new Mixi8Control.MyButton();
            this.tbCode = new Mixi8Control.WaterTextBox();
            this.tbUser = new Mixi8Control.WaterTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lbInfo2 = new Mixi8Control.LabelTx(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lbInfo1 = new Mixi8Control.LabelTx(this.components);
            this.myPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbclose_img)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbminimize_img)).BeginInit();
            this.myPanel4.SuspendLayout();
            this.myPanel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // myPanel3
            // 
            this.myPanel3.Controls.Add(this.lbVersion);
            this.myPanel3.Controls.Add(this.pbclose_img);
            this.myPanel3.Controls.Add(this.pbminimize_img);
            this.myPanel3.Location = new System.Drawing.Point(0, 0);
            this.myPanel3.Name = "myPanel3";
            this.myPanel3.Size = new System.Drawing.Size(840, 118);
            this.myPanel3.TabIndex = 213;
            // 
            // lbVersion
            // 
            this.lbVersion.AutoSize = true;
            this.lbVersion.BackColor = System.Drawing.Color.Transparent;
            this.lbVersion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbVersion.ForeColor = System.Drawing.Color.White;
            this.lbVersion.Location = new System.Drawing.Point(5, 6);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(0, 17);
            this.lbVersion.TabIndex = 213;
            // 
            // pbclose_img
            // 
            this.pbclose_img.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.pbclose_img.TabIndex = 212;
            this.pbclose_img.TabStop = false;
            this.pbclose_img.Tag = "5";
            this.pbclose_img.TextAlignment = 1;
            this.pbclose_img.Click += new System.EventHandler(this.pbclose_img_Click);
            // 
            // pbminimize_img
            // 
            this.pbminimize_img.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.pbminimize_img.TabIndex = 211;
            this.pbminimize_img.TabStop = false;
            this.pbminimize_img.Tag = "5";
            this.pbminimize_img.TextAlignment = 1;
            this.pbminimize_img.Click += new System.EventHandler(this.pbminimize_img_Click);
            // 
            // myPanel4
            // 
            this.myPanel4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("myPanel4.BackgroundImage")));
            this.myPanel4.Controls.Add(this.label3);
            this.myPanel4.Controls.Add(this.label4);
            this.myPanel4.Location = new System.Drawing.Point(0, 118);
            this.myPanel4.Name = "myPanel4";
            this.myPanel4.Size = new System.Drawing.Size(840, 43);
            this.myPanel4.TabIndex = 214;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(101, 181, 45);
            this.label3.Location = new System.Drawing.Point(129, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 24);
            this.label3.TabIndex = 7;
            this.label3.Text = "立即注册";
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label4.Location = new System.Drawing.Point(12, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(118, 24);
            this.label4.TabIndex = 6;
            this.label4.Text = "还没有账号，";
            // 
            // myPanel5
            // 
            this.myPanel5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("myPanel5.BackgroundImage")));
            this.myPanel5.Controls.Add(this.btnGetCode);
            this.myPanel5.Controls.Add(this.btnOK);
            this.myPanel5.Controls.Add(this.tbCode);
            this.myPanel5.Controls.Add(this.tbUser);
            this.myPanel5.Controls.Add(this.label5);
            this.myPanel5.Controls.Add(this.lbInfo2);
            this.myPanel5.Controls.Add(this.label2);
            this.myPanel5.Controls.Add(this.label1);
            this.myPanel5.Controls.Add(this.lbInfo1);
            this.myPanel5.Location = new System.Drawing.Point(0, 161);
            this.myPanel5.Name = "myPanel5";
            this.myPanel5.Size = new System.Drawing.Size(840, 439);
            this.myPanel5.TabIndex = 215;
            // 
            // btnGetCode
            // 
            this.btnGetCode.BackColor = System.Drawing.Color.FromArgb(101, 181, 45);
            this.btnGetCode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnGetCode.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(101, 181, 45);
            this.btnGetCode.FlatAppearance.BorderSize = 0;
            this.btnGetCode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(113, 204, 51);
            this.btnGetCode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(113, 204, 51);
            this.btnGetCode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGetCode.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnGetCode.ForeColor = System.Drawing.Color.White;
            this.btnGetCode.Location = new System.Drawing.Point(574, 141);
            this.btnGetCode.Name = "btnGetCode";
            this.btnGetCode.Size = new System.Drawing.Size(120, 44);
            this.btnGetCode.TabIndex = 10013;
            this.btnGetCode.Text = "获取验证码";
            this.btnGetCode.UseVisualStyleBackColor = false;
            this.btnGetCode.Click += new System.EventHandler(this.btnGetCode_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(101, 181, 45);
            this.btnOK.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(101, 181, 45);
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(113, 204, 51);
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(113, 204, 51);
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(252, 288);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(315, 50);
            this.btnOK.TabIndex = 10012;
            this.btnOK.Text = "开始绑定";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // tbCode
            // 
            this.tbCode.EnterImage = null;
            this.tbCode.LeaveImage = null;
            this.tbCode.Location = new System.Drawing.Point(252, 217);
            this.tbCode.MaxLength = 6;
            this.tbCode.Name = "tbCode";
            this.tbCode.PasswordChar = '\0';
            this.tbCode.ReadOnly = false;
            this.tbCode.Size = new System.Drawing.Size(316, 44);
            this.tbCode.TabIndex = 212;
            this.tbCode.WaterFont = new System.Drawing.Font("微软雅黑", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tbCode.WaterText = null;
            this.tbCode.WBackColor = System.Drawing.Color.White;
            this.tbCode.WKeyPress += new Mixi8Control.WaterTextBox.TbKeyPressEventHandle(this.tbCode_WKeyPress);
            // 
            // tbUser
            // 
            this.tbUser.EnterImage = null;
            this.tbUser.LeaveImage = null;
            this.tbUser.Location = new System.Drawing.Point(252, 140);
            this.tbUser.MaxLength = 11;
            this.tbUser.Name = "tbUser";
            this.tbUser.PasswordChar = '\0';
            this.tbUser.ReadOnly = false;
            this.tbUser.Size = new System.Drawing.Size(316, 44);
            this.tbUser.TabIndex = 211;
            this.tbUser.WaterFont = new System.Drawing.Font("微软雅黑", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tbUser.WaterText = "请输入注册人手机号";
            this.tbUser.WBackColor = System.Drawing.Color.White;
            this.tbUser.WKeyPress += new Mixi8Control.WaterTextBox.TbKeyPressEventHandle(this.tbUser_WKeyPress);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label5.ForeColor = System.Drawing.Color.FromArgb(101, 181, 45);
            this.label5.Location = new System.Drawing.Point(0, 40);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(840, 56);
            this.label5.TabIndex = 210;
            this.label5.Text = "绑定餐厅";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbInfo2
            // 
            this.lbInfo2.BackColor = System.Drawing.Color.Transparent;
            this.lbInfo2.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbInfo2.ForeColor = System.Drawing.Color.Red;
            this.lbInfo2.LineDistance = 5;
            this.lbInfo2.Location = new System.Drawing.Point(252, 264);
            this.lbInfo2.Name = "lbInfo2";
            this.lbInfo2.Size = new System.Drawing.Size(383, 0);
            this.lbInfo2.TabIndex = 209;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label2.Location = new System.Drawing.Point(140, 220);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 24);
            this.label2.TabIndex = 206;
            this.label2.Text = "验证码：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.Location = new System.Drawing.Point(158, 144);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 24);
            this.label1.TabIndex = 205;
            this.label1.Text = "账号：";
            // 
            // lbInfo1
            // 
            this.lbInfo1.BackColor = System.Drawing.Color.Transparent;
            this.lbInfo1.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbInfo1.ForeColor = System.Drawing.Color.Red;
            this.lbInfo1.LineDistance = 5;
            this.lbInfo1.Location = new System.Drawing.Point(252, 187);
            this.lbInfo1.Name = "lbInfo1";
            this.lbInfo1.Size = new System.Drawing.Size(383, 0);
            this.lbInfo1.TabIndex = 4;
            // 
            // MyCloudAccountBound
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.myPanel4);
            this.Controls.Add(this.myPanel3);
            this.Controls.Add(this.myPanel5);
            this.Name = "MyCloudAccountBound";
            this.Size = new System.Drawing.Size(840, 600);
            this.myPanel3.ResumeLayout(false);
            this.myPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbclose_img)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbminimize_img)).EndInit();
            this.myPanel4.ResumeLayout(false);
            this.myPanel4.PerformLayout();
            this.myPanel5.ResumeLayout(false);
            this.myPanel5.PerformLayout();
            this.ResumeLayout(false);
        }

        public Mixi8Control.LabelTx lbInfo1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Timer timer1;
        public Mixi8Control.LabelTx lbInfo2;
        public Mixi8Control.ImageButton pbclose_img;
        public Mixi8Control.ImageButton pbminimize_img;
        public MyPanel myPanel3;
        private MyPanel myPanel4;
        private MyPanel myPanel5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lbVersion;
        private Mixi8Control.WaterTextBox tbUser;
        private Mixi8Control.WaterTextBox tbCode;
        private Mixi8Control.MyButton btnOK;
        private Mixi8Control.MyButton btnGetCode;
    }
}
